// Stand-in for SmoothLookAt, a camera script the project carried: turns its object to its target.
using UnityEngine;

public class SmoothLookAt : MonoBehaviour
{
	public Transform target;

	public void LateUpdate()
	{
		if (target != null)
		{
			transform.LookAt(target.position);
		}
	}
}

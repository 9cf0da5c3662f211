// Stand-in for SmoothFollow, a camera script the project carried: keeps its object behind its target,
// `height` above it, looking at it.
using UnityEngine;

public class SmoothFollow : MonoBehaviour
{
	public Transform target;
	public float distance = 10;
	public float height = 5;

	public void LateUpdate()
	{
		if (target != null)
		{
			Vector3 position = target.position - target.forward * distance;
			position.y = target.position.y + height;
			transform.position = position;
			transform.LookAt(target.position);
		}
	}
}

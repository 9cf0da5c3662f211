/*
 * Moves its GameObject along the path on "PathObject" by a fixed 0.0005 per frame, wrapping the
 * position to stay between 0.001 and 1.
 */
using System;
using Boo.Lang;
using UnityEngine;

[Serializable]
public class CamDrive : MonoBehaviour
{
	public float speed;

	private float pathpercent;

	public CamDrive()
	{
		speed = 0.0005f;
	}

	public virtual void Update()
	{
		pathpercent += speed;
		if (!(pathpercent <= 1))
		{
			pathpercent -= 1;
		}
		if (!(pathpercent >= 0.001f))
		{
			pathpercent += 1;
		}
		setCamOnPath();
	}

	public virtual void setCamOnPath()
	{
		// Looks PathObject up by name every frame, so that object must exist and carry FollowPath.
		FollowPath ThePathScriptVar = (FollowPath)GameObject.Find("PathObject").GetComponent(typeof(FollowPath));
		ThePathScriptVar.setOnPath(gameObject, pathpercent, pathpercent + 0.001f);
	}

	public virtual void Main()
	{
	}
}

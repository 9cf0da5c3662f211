/*
 * Keeps a spawned pickup on the shared path. MainScript sets its path fraction and lane, Start
 * finds the PathObject, and the first ten Updates place the pickup on the path through FollowPath.
 * Each Update also destroys it once it lies more than drivingDist behind its start, or once the
 * beetle has passed it.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class ObstacleBehaviour : MonoBehaviour
{
	private float pathpercent;
	private float startpathpercent;
	private float drivingDist = 0.11f;
	private int setPosCounter = 10;
	public GameObject obstacle;
	private GameObject PathObj;
	private int t_obstaclePos;

	public void Start()
	{
		PathObj = GameObject.Find("PathObject");
		initDestroyer();
	}

	public virtual void setObstaclePos(object getPos)
	{
		t_obstaclePos = RuntimeServices.UnboxInt32(getPos);
		Vector3 localPos = obstacle.transform.localPosition;
		localPos.x = t_obstaclePos;
		obstacle.transform.localPosition = localPos;
	}

	public virtual void setPathpercent(object getPercent)
	{
		pathpercent = RuntimeServices.UnboxSingle(getPercent);
		// Fractions past the end of the path wrap around, e.g. 0.95 + 0.14 = 1.09 becomes 0.09.
		if (!(pathpercent <= 1))
		{
			pathpercent -= 1;
		}
		startpathpercent = pathpercent;
	}

	public virtual void setDrivingdist(float getBeetleSpeed)
	{
		// Example: a beetle speed of 0.01 gives 0.07.
		drivingDist = 0.17f - getBeetleSpeed * 10;
	}

	public virtual void initDestroyer()
	{
	}

	public virtual void Update()
	{
		if (!(pathpercent >= startpathpercent - drivingDist))
		{
			UnityEngine.Object.Destroy(gameObject);
		}
		// Destroys the pickup once the beetle is more than 0.05 past it, but only when the gap is
		// under 0.5, so a wrapped pickup survives. With the beetle at 0.95 and the pickup at 0.09,
		// the gap is 0.86 and the pickup is kept.
		if (!(pathpercent >= Globals.beetlePos - 0.05f) && !(Globals.beetlePos - pathpercent >= 0.5f))
		{
			UnityEngine.Object.Destroy(gameObject);
		}
		// Placement repeats for ten frames and then stops, leaving the pickup where it was last
		// set.
		if (setPosCounter > 0)
		{
			setPosCounter--;
			setObstacleOnPath();
		}
	}

	public virtual void setObstacleOnPath()
	{
		FollowPath ThePathScriptVar = (FollowPath)PathObj.GetComponent(typeof(FollowPath));
		// The second fraction is a point 0.001 behind the pickup's own position.
		ThePathScriptVar.setOnPath(gameObject, pathpercent, pathpercent - 0.001f);
	}
}

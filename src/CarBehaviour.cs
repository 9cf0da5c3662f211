/*
 * Runs an oncoming car backwards along the shared path. Callers set lane, speed and start position
 * through the object-typed setters. Each frame Update lowers pathpercent, places the car with
 * FollowPath, and destroys it once it has covered drivingDist or passed just behind the beetle.
 */
using System;
using Boo.Lang;
using UnityEngine;

[Serializable]
public class CarBehaviour : MonoBehaviour
{
	private float speed;

	private float pathpercent;

	private float startpathpercent;

	private float drivingDist;

	public GameObject PathObj;

	public GameObject car;

	private int t_carPos;

	public CarBehaviour()
	{
		speed = 0.015f;
		drivingDist = 0.11f;
	}

	public virtual void setDrivingdist(float getBeetleSpeed)
	{
		// Faster beetles get shorter drives: a speed of 0.001 gives 0.16, and 0.007 gives 0.10.
		drivingDist = 0.17f - getBeetleSpeed * 10;
	}

	public virtual void Start()
	{
		PathObj = GameObject.Find("PathObject");
	}

	public virtual void setCarPos(object getPos)
	{
		t_carPos = Boo.Lang.Runtime.RuntimeServices.UnboxInt32(getPos);
		Vector3 localPos = car.transform.localPosition;
		localPos.x = t_carPos;
		car.transform.localPosition = localPos;
	}

	public virtual void setSpeed(object getSpeed)
	{
		speed = Boo.Lang.Runtime.RuntimeServices.UnboxSingle(getSpeed);
	}

	public virtual void setPathpercent(object getPercent)
	{
		pathpercent = Boo.Lang.Runtime.RuntimeServices.UnboxSingle(getPercent);
		startpathpercent = pathpercent;
	}

	public virtual void Update()
	{
		// At the default speed of 0.015 and a multiplier of 1, the car moves 0.0015 of the path
		// per frame.
		pathpercent -= speed * Globals.speedMultiplier / 10;
		if (!(pathpercent <= 1))
		{
			pathpercent -= 1;
			// The start is shifted along with the position so the distance driven stays correct
			// across the wrap.
			startpathpercent -= 1;
		}
		if (!(pathpercent >= 0.001f))
		{
			pathpercent += 1;
			startpathpercent += 1;
		}
		setCarOnPath();
		if (!(pathpercent >= startpathpercent - drivingDist))
		{
			UnityEngine.Object.Destroy(gameObject);
		}
		// Destroys the car once it is more than 0.05 behind the beetle but less than 0.5 behind,
		// so cars far back across the wrap are left alone.
		if (!(pathpercent >= Globals.beetlePos - 0.05f) && !(Globals.beetlePos - pathpercent >= 0.5f))
		{
			UnityEngine.Object.Destroy(gameObject);
		}
	}

	public virtual void setCarOnPath()
	{
		FollowPath ThePathScriptVar = (FollowPath)PathObj.GetComponent(typeof(FollowPath));
		// Looks slightly backwards because the car travels toward lower percentages.
		ThePathScriptVar.setOnPath(gameObject, pathpercent, pathpercent - 0.001f);
	}

	public virtual void Main()
	{
		Vector3 localPos = gameObject.transform.localPosition;
		localPos.z += 10;
		gameObject.transform.localPosition = localPos;
	}
}

/*
 * Holds the waypoint Transforms of a path and places objects along it through iTween, also drawing
 * the path as editor gizmos.
 */
using System;
using Boo.Lang;
using UnityEngine;

[Serializable]
public class FollowPath : MonoBehaviour
{
	public Transform[] path;

	public float value;

	public FollowPath()
	{
	}

	public virtual void setOnPath(GameObject getObject, float getPercents, float getLookupPercents)
	{
		// getPercents is a 0-to-1 fraction of the whole path. The object then faces the point at
		// getLookupPercents.
		iTween.PutOnPath(getObject, path, getPercents);
		getObject.transform.LookAt(iTween.PointOnPath(path, getLookupPercents));
	}

	public virtual void OnDrawGizmos()
	{
		iTween.DrawPath(path);
	}

	public virtual void Main()
	{
	}
}

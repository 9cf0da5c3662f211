// Stand-in for iTween, the tweening script the project carried: MoveTo, RotateTo and AudioTo as components
// that run frame by frame on the engine's simulated time, and a smooth curve through a path's transforms.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	private string kind;
	private Hashtable args;
	private float startTime;
	private Vector3 from;
	private Vector3 to;

	// Keys x, y, z, islocal, time, transition, oncomplete, oncompletetarget.
	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, "move", args);
	}

	// Keys as MoveTo, in euler angles.
	public static void RotateTo(GameObject target, Hashtable args)
	{
		Launch(target, "rotate", args);
	}

	// Keys pitch, volume and time, on the object's AudioSource.
	public static void AudioTo(GameObject target, Hashtable args)
	{
		Launch(target, "audio", args);
	}

	// A new tween of a kind replaces the one running on the object.
	private static void Launch(GameObject target, string kind, Hashtable args)
	{
		foreach (iTween running in target.GetComponents(typeof(iTween)))
		{
			if (running.kind == kind)
			{
				running.enabled = false;
				Destroy(running);
			}
		}
		iTween tween = (iTween)target.AddComponent(typeof(iTween));
		tween.kind = kind;
		tween.args = args;
		tween.startTime = Time.time;
		tween.from = tween.Current();
		tween.to = kind == "audio"
			? new Vector3(Number(args, "pitch", tween.from.x), Number(args, "volume", tween.from.y), 0)
			: new Vector3(Number(args, "x", tween.from.x), Number(args, "y", tween.from.y), Number(args, "z", tween.from.z));
	}

	private static float Number(Hashtable args, string key, float otherwise)
	{
		return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : otherwise;
	}

	private bool IsLocal()
	{
		return args.ContainsKey("islocal") && (bool)args["islocal"];
	}

	private Vector3 Current()
	{
		if (kind == "audio")
		{
			return new Vector3(gameObject.audio.pitch, gameObject.audio.volume, 0);
		}
		if (kind == "rotate")
		{
			return transform.localEulerAngles;
		}
		return IsLocal() ? transform.localPosition : transform.position;
	}

	public void Update()
	{
		float duration = Number(args, "time", 1);
		float t = duration > 0 ? Math.Min(1, (Time.time - startTime) / duration) : 1;
		Vector3 value = from + (to - from) * Ease(t);
		if (kind == "audio")
		{
			gameObject.audio.pitch = value.x;
			gameObject.audio.volume = value.y;
		}
		else if (kind == "rotate")
		{
			transform.localEulerAngles = value;
		}
		else if (IsLocal())
		{
			transform.localPosition = value;
		}
		else
		{
			transform.position = value;
		}
		if (t >= 1)
		{
			enabled = false;
			Destroy(this);
			if (args.ContainsKey("oncomplete"))
			{
				((GameObject)(args["oncompletetarget"] ?? gameObject)).SendMessage((string)args["oncomplete"]);
			}
		}
	}

	// easeOutExpo unless the transition says easeInOutExpo.
	private float Ease(float t)
	{
		if (t >= 1)
		{
			return 1;
		}
		if ((string)args["transition"] != "easeInOutExpo")
		{
			return 1 - (float)Math.Pow(2, -10 * t);
		}
		return t < 0.5f ? (float)Math.Pow(2, 20 * t - 10) / 2 : (2 - (float)Math.Pow(2, 10 - 20 * t)) / 2;
	}

	public static void PutOnPath(GameObject target, Transform[] path, float percent)
	{
		target.transform.position = PointOnPath(path, percent);
	}

	// The point at a percentage (0 to 1) of a Catmull-Rom curve through the path's positions.
	public static Vector3 PointOnPath(Transform[] path, float percent)
	{
		int segments = path.Length - 1;
		float along = Math.Clamp(percent, 0, 1) * segments;
		int i = Math.Min((int)along, segments - 1);
		float u = along - i;
		Vector3 a = path[Math.Max(i - 1, 0)].position;
		Vector3 b = path[i].position;
		Vector3 c = path[i + 1].position;
		Vector3 d = path[Math.Min(i + 2, segments)].position;
		return (b * 2 + (c - a) * u + (a * 2 - b * 5 + c * 4 - d) * (u * u) + (b * 3 - a - c * 3 + d) * (u * u * u)) * 0.5f;
	}

	// The path's curve in short lines, for the editor.
	public static void DrawPath(Transform[] path)
	{
		int steps = path.Length * 20;
		Vector3 last = PointOnPath(path, 0);
		for (int i = 1; i <= steps; i++)
		{
			Vector3 next = PointOnPath(path, (float)i / steps);
			Gizmos.DrawLine(last, next);
			last = next;
		}
	}
}

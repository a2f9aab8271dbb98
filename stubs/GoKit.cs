// Stand-in for the GoKit tween library: linear tweens of a transform's position or angles, advanced
// by EngineHost's frames in game time; the value reaches its end when the duration has passed.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class GoKitTweens
{
	internal class Tween
	{
		public Transform target;
		public Vector3 start, end;
		public float duration, elapsed;
		public Action<Transform, Vector3> apply;
	}

	internal static List<Tween> tweens = new List<Tween>();

	/// <summary>
	/// Returns nothing here, whereas GoKit's positionTo returns the tween it starts and also takes
	/// an optional isRelative flag.
	/// </summary>
	public static void positionTo(this Transform target, float duration, Vector3 end)
	{
		Add(target, duration, target.position, end, (t, v) => t.position = v);
	}

	public static void rotationTo(this Transform target, float duration, Vector3 endEulerAngles)
	{
		Add(target, duration, target.eulerAngles, endEulerAngles, (t, v) => t.eulerAngles = v);
	}

	public static void localPositionTo(this Transform target, float duration, Vector3 end, bool isRelative)
	{
		Add(target, duration, target.localPosition, isRelative ? target.localPosition + end : end, (t, v) => t.localPosition = v);
	}

	static void Add(Transform target, float duration, Vector3 start, Vector3 end, Action<Transform, Vector3> apply)
	{
		tweens.Add(new Tween { target = target, duration = duration, start = start, end = end, apply = apply });
	}

	internal static void Advance(float deltaTime)
	{
		foreach (Tween tween in tweens.ToArray())
		{
			if (!tween.target)
			{
				tweens.Remove(tween);
				continue;
			}
			tween.elapsed += deltaTime;
			float done = tween.duration <= 0 ? 1f : Math.Min(1f, tween.elapsed / tween.duration);
			tween.apply(tween.target, tween.start + (tween.end - tween.start) * done);
			if (done >= 1f) tweens.Remove(tween);
		}
	}
}

// Stand-in for NGUI's EventDelegate (a target and a method name, run by reflection) and
// TweenPosition (plays forward or back over its duration, then runs onFinished).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
	public MonoBehaviour target;
	public string methodName;
	public object[] parameters;

	EventDelegate() { }

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		this.target = target;
		this.methodName = methodName;
	}

	public void Execute()
	{
		if (!target) return;
		MethodInfo m = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		object result = m.Invoke(target, parameters);
		if (result is IEnumerator) target.StartCoroutine((IEnumerator)result);
	}

	public static void Execute(List<EventDelegate> list)
	{
		foreach (EventDelegate d in list.ToArray()) d.Execute();
	}
}

public class TweenPosition : MonoBehaviour
{
	public Vector3 from;
	public Vector3 to;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	float factor;
	int direction;

	public void AddOnFinished(EventDelegate del) { onFinished.Add(del); }
	public void PlayForward() { Play(1); }
	public void PlayReverse() { Play(-1); }

	void Play(int dir)
	{
		direction = dir;
		enabled = true;
	}

	void Update()
	{
		// A tween enabled without PlayForward or PlayReverse stays still in this stub, unlike
		// NGUI's UITweener, which plays forward whenever it is enabled.
		if (direction == 0) return;
		factor = Mathf.Clamp01(factor + direction * Time.deltaTime / duration);
		transform.localPosition = Vector3.Lerp(from, to, factor);
		if ((direction > 0 && factor >= 1f) || (direction < 0 && factor <= 0f))
		{
			direction = 0;
			enabled = false;
			EventDelegate.Execute(onFinished);
		}
	}
}

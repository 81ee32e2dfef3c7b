// Stand-in for the Unity engine's coroutines: StartCoroutine runs to the first yield at once;
// null waits a frame, WaitForSeconds waits scaled game time, WaitForEndOfFrame the frame's end, a
// nested coroutine until it ends. Also Invoke and InvokeRepeating.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal bool done, atEndOfFrame;
		internal int frame;
		internal float until = -1f;
		internal readonly List<Coroutine> waiting = new List<Coroutine>();
	}

	internal static class Coroutines
	{
		static readonly List<Coroutine> running = new List<Coroutine>();
		static readonly List<Invocation> invokes = new List<Invocation>();

		class Invocation { public MonoBehaviour owner; public string method; public float next, rate; }

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			running.Add(c);
			Step(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			while (!c.done)
			{
				c.until = -1f;
				c.atEndOfFrame = false;
				bool more;
				try { more = c.routine.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); End(c, false); return; }
				if (!more) { End(c, true); return; }
				object current = c.routine.Current;
				if (current is IEnumerator) current = Start(c.owner, (IEnumerator)current, null);
				Coroutine child = current as Coroutine;
				if (child != null)
				{
					if (child.done) continue;
					child.waiting.Add(c);
					c.frame = int.MaxValue;
					return;
				}
				if (current is WaitForSeconds) c.until = Time.time + ((WaitForSeconds)current).seconds;
				else if (current is WaitForEndOfFrame) c.atEndOfFrame = true;
				c.frame = Time.frameCount;
				return;
			}
		}

		static void End(Coroutine c, bool resumeWaiting)
		{
			c.done = true;
			running.Remove(c);
			if (resumeWaiting) foreach (Coroutine parent in c.waiting) Step(parent);
		}

		internal static void Stop(Behaviour owner, string methodName)
		{
			foreach (Coroutine c in running.Where(c => c.owner == (object)owner && (methodName == null || c.methodName == methodName)).ToList())
				End(c, false);
		}

		internal static void Tick()
		{
			foreach (Coroutine c in running.ToList())
			{
				if (c.done || c.atEndOfFrame || c.frame >= Time.frameCount) continue;
				if (c.until >= 0f && Time.time < c.until - Time.Epsilon) continue;
				Step(c);
			}
			foreach (Invocation i in invokes.ToList())
			{
				if (!i.owner) { invokes.Remove(i); continue; }
				if (Time.time < i.next - Time.Epsilon) continue;
				i.next += Mathf.Max(i.rate, 0.0001f);
				EngineHost.Call(i.owner, i.method);
			}
		}

		internal static void EndOfFrame()
		{
			foreach (Coroutine c in running.Where(c => c.atEndOfFrame).ToList())
				if (!c.done) Step(c);
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float rate)
		{
			invokes.Add(new Invocation { owner = owner, method = method, next = Time.time + delay, rate = rate });
		}

		internal static void RemoveInvoke(MonoBehaviour owner, string method)
		{
			invokes.RemoveAll(i => i.owner == owner && i.method == method);
		}
	}
}

// Stand-in of the Unity engine: coroutines, yield instructions and Invoke timers, run by the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal object waitFor;
		internal float resumeTime;
		internal int yieldFrame;
		internal bool done;
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool done;
		public bool isDone { get { return done; } }
		/// <summary>
		/// Progress jumps straight from 0 to 1 in this stub, whereas Unity reports the progress in
		/// between. EngineLoop.Frame also loads the scene whatever allowSceneActivation holds,
		/// whereas Unity holds activation back while it is false.
		/// </summary>
		public float progress { get { return done ? 1f : 0f; } }
		public bool allowSceneActivation { get; set; } = true;
		/// <summary>
		/// Stored but never read in this stub, whereas Unity uses it to order pending async
		/// operations.
		/// </summary>
		public int priority { get; set; }
	}

	internal static class Coroutines
	{
		internal class Invocation { public MonoBehaviour owner; public string methodName; public float time, repeatRate; }

		static readonly List<Coroutine> running = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();

		internal static void Clear() { running.Clear(); invokes.Clear(); }

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			var c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			if (owner == null || !owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object is inactive!");
				c.done = true;
				return c;
			}
			running.Add(c);
			Step(c);
			return c;
		}

		internal static void Stop(Predicate<Coroutine> match)
		{
			foreach (Coroutine c in running.FindAll(match)) c.done = true;
			running.RemoveAll(c => c.done);
		}

		static void Step(Coroutine c)
		{
			try
			{
				if (!c.routine.MoveNext()) { c.done = true; return; }
			}
			catch (Exception e)
			{
				c.done = true;
				Debug.LogException(e);
				return;
			}
			object current = c.routine.Current;
			c.yieldFrame = Time.frameCount;
			if (current is WaitForSeconds w) c.resumeTime = Time.time + w.seconds;
			if (current is IEnumerator nested) current = Start(c.owner, nested, null);
			c.waitFor = current;
		}

		enum Phase { Fixed, Update, EndOfFrame }

		static bool Ready(Coroutine c, Phase phase)
		{
			switch (c.waitFor)
			{
				case WaitForFixedUpdate _: return phase == Phase.Fixed;
				case WaitForEndOfFrame _: return phase == Phase.EndOfFrame;
				case WaitForSeconds _: return phase == Phase.Update && Time.time >= c.resumeTime;
				case Coroutine other: return phase == Phase.Update && other.done;
				case AsyncOperation op: return phase == Phase.Update && op.isDone;
				case WWW www: return phase == Phase.Update && www.isDone;
				default: return phase == Phase.Update && c.yieldFrame < Time.frameCount;
			}
		}

		static void Resume(Phase phase)
		{
			foreach (Coroutine c in running.ToArray())
			{
				if (c.done) continue;
				if (c.owner == null || !c.owner.gameObject.activeInHierarchy) { c.done = true; continue; }
				if (Ready(c, phase)) Step(c);
			}
			running.RemoveAll(c => c.done);
		}

		internal static void AfterFixedUpdate() { Resume(Phase.Fixed); }
		internal static void EndOfFrame() { Resume(Phase.EndOfFrame); }

		internal static void AfterUpdate()
		{
			foreach (Invocation i in invokes.ToArray())
			{
				if (i.owner == null) { invokes.Remove(i); continue; }
				if (Time.time < i.time) continue;
				if (i.repeatRate > 0) i.time += i.repeatRate; else invokes.Remove(i);
				Messages.Invoke(i.owner, i.methodName, null, false, true);
			}
			Resume(Phase.Update);
		}
	}
}

// Stand-in of the Unity engine: MonoBehaviour, the base of the game's scripts: coroutines and Invoke.
using System;
using System.Collections;
using System.Linq;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		public bool useGUILayout { get; set; } = true;

		public Coroutine StartCoroutine(IEnumerator routine) { return Coroutines.Start(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var routine = Messages.Invoke(this, methodName, value, value != null, false) as IEnumerator;
			if (routine == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			return Coroutines.Start(this, routine, methodName);
		}
		[Obsolete] public Coroutine StartCoroutine_Auto(IEnumerator routine) { return StartCoroutine(routine); }
		public void StopCoroutine(string methodName) { Coroutines.Stop(c => c.owner == this && c.methodName == methodName); }
		public void StopCoroutine(IEnumerator routine) { Coroutines.Stop(c => c.owner == this && c.routine == routine); }
		public void StopCoroutine(Coroutine routine) { Coroutines.Stop(c => c == routine); }
		public void StopAllCoroutines() { Coroutines.Stop(c => c.owner == this); }

		public void Invoke(string methodName, float time) { Coroutines.invokes.Add(new Coroutines.Invocation { owner = this, methodName = methodName, time = Time.time + time, repeatRate = -1 }); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Coroutines.invokes.Add(new Coroutines.Invocation { owner = this, methodName = methodName, time = Time.time + time, repeatRate = repeatRate }); }
		public void CancelInvoke() { Coroutines.invokes.RemoveAll(i => i.owner == this); }
		public void CancelInvoke(string methodName) { Coroutines.invokes.RemoveAll(i => i.owner == this && i.methodName == methodName); }
		public bool IsInvoking() { return Coroutines.invokes.Any(i => i.owner == this); }
		public bool IsInvoking(string methodName) { return Coroutines.invokes.Any(i => i.owner == this && i.methodName == methodName); }

		public static void print(object message) { Debug.Log(message); }
	}
}

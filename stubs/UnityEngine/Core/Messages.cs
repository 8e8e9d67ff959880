// Stand-in of the Unity engine: finds and calls the scripts' message methods by name, as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Messages
	{
		static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		static MethodInfo[] Find(Type type, string name)
		{
			if (cache.TryGetValue((type, name), out MethodInfo[] found)) return found;
			var list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(Flags))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsAbstract && !m.ContainsGenericParameters
						&& !list.Exists(o => o.GetBaseDefinition() == m.GetBaseDefinition()))
						list.Add(m);
			return cache[(type, name)] = list.ToArray();
		}

		/// <summary>Calls the method on one script; a coroutine method is started. Returns what it returned.</summary>
		internal static object Invoke(MonoBehaviour target, string name, object value, bool hasValue, bool startCoroutine)
		{
			MethodInfo[] methods = Find(target.GetType(), name);
			if (methods.Length == 0) return null;
			MethodInfo m = Array.Find(methods, x => x.GetParameters().Length == (hasValue ? 1 : 0)) ?? methods[0];
			object[] args = m.GetParameters().Length == 0 ? null : new[] { Convert(value, m.GetParameters()[0].ParameterType) };
			object result;
			try { result = m.Invoke(target, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
			catch (ArgumentException e) { Debug.LogError("Failed to call function " + name + " of class " + target.GetType().Name + ": " + e.Message); return null; }
			if (startCoroutine && result is IEnumerator routine) return target.StartCoroutine(routine);
			return result;
		}

		static object Convert(object value, Type type)
		{
			if (value == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
			if (type.IsInstanceOfType(value)) return value;
			try { return System.Convert.ChangeType(value, type); } catch { return value; }
		}

		internal static bool Has(Behaviour b, string name) { return b is MonoBehaviour && Find(b.GetType(), name).Length > 0; }

		/// <summary>A message to every script on the object (inactive objects receive none).</summary>
		internal static bool Send(GameObject go, string name, object value, bool hasValue)
		{
			if (!go.activeInHierarchy) return false;
			bool received = false;
			foreach (Component c in go.components.ToArray())
			{
				if (c.destroyed || !(c is MonoBehaviour mb) || Find(mb.GetType(), name).Length == 0) continue;
				received = true;
				Invoke(mb, name, value, hasValue && value != null, true);
			}
			return received;
		}

		/// <summary>A lifecycle message (Awake, Start, Update…) to one script.</summary>
		internal static void Call(Behaviour b, string name)
		{
			if (b is MonoBehaviour mb && Find(mb.GetType(), name).Length > 0) Invoke(mb, name, null, false, true);
		}
	}
}

// Stand-in of the Unity engine: the loaded scene, its objects' lifecycle, Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Scene
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static int buildingAssets, deferLifecycle;
		static readonly List<(Object obj, float time)> pendingDestroy = new List<(Object, float)>();

		internal static void ComponentAdded(Component c)
		{
			if (c is Behaviour b && !c.owner.isAsset && deferLifecycle == 0 && c.owner.activeInHierarchy) Awaken(b);
		}

		internal static void Awaken(Behaviour b)
		{
			if (!b.awoken) { b.awoken = true; Messages.Call(b, "Awake"); }
			if (b.enabled && !b.enableCalled && !b.destroyed && b.gameObject.activeInHierarchy)
			{
				b.enableCalled = true;
				Messages.Call(b, "OnEnable");
			}
		}

		internal static void Disable(Behaviour b)
		{
			if (!b.enableCalled) return;
			b.enableCalled = false;
			Messages.Call(b, "OnDisable");
		}

		/// <summary>Awake and OnEnable for every script of an object tree that is now active.</summary>
		internal static void AwakenTree(GameObject root)
		{
			if (root.isAsset || deferLifecycle > 0) return;
			foreach (Behaviour b in root.GetComponentsInChildren<Behaviour>(true))
				if (b.gameObject.activeInHierarchy) Awaken(b);
		}

		internal static void ActivationChanged(GameObject go, bool nowActive)
		{
			if (go.isAsset || deferLifecycle > 0) return;
			foreach (Behaviour b in go.GetComponentsInChildren<Behaviour>(true))
			{
				if (nowActive) { if (b.gameObject.activeInHierarchy) Awaken(b); }
				else Disable(b);
			}
		}

		internal static IEnumerable<Behaviour> LiveBehaviours()
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray())
					if (c is Behaviour b && b.enabled && !b.destroyed && b.awoken) yield return b;
			}
		}

		// ---- Instantiate: a deep copy of an object tree, its scripts' serialized fields and its children.

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null) return CloneAsset(original);
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			deferLifecycle++;
			GameObject copy;
			try
			{
				copy = CloneTree(source, null, map);
				foreach (var pair in map.ToArray())
					if (pair.Key is Component from) CopyFields(from, pair.Value, map);
				copy.name = source.name + "(Clone)";
				if (position.HasValue) copy.transform.position = position.Value;
				if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			}
			finally { deferLifecycle--; }
			AwakenTree(copy);
			return original is GameObject ? copy : (Object)map[original];
		}

		static Object CloneAsset(Object original)
		{
			var copy = (Object)RuntimeHelpers.GetUninitializedObject(original.GetType());
			foreach (FieldInfo f in AllFields(original.GetType())) f.SetValue(copy, f.GetValue(original));
			copy.destroyed = false;
			return copy;
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			buildingAssets++;
			var copy = new GameObject(source.name);
			buildingAssets--;
			copy.isAsset = false;
			objects.Add(copy);
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed) continue;
				var added = (Component)Activator.CreateInstance(c.GetType(), true);
				added.owner = copy;
				copy.components.Add(added);
				map[c] = added;
			}
			if (parent != null) { copy.transform.parentValue = parent; parent.children.Add(copy.transform); }
			foreach (Transform child in source.transform.children) CloneTree(child.gameObject, copy.transform, map);
			CopyFields(source, copy, map);
			return copy;
		}

		static IEnumerable<FieldInfo> AllFields(Type type)
		{
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					yield return f;
		}

		static bool Serialized(FieldInfo f)
		{
			if (f.IsInitOnly || f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			foreach (FieldInfo f in AllFields(from.GetType()))
				if (Serialized(f)) f.SetValue(to, CopyValue(f.GetValue(from), map, 0));
		}

		static object CopyValue(object value, Dictionary<object, object> map, int depth)
		{
			switch (value)
			{
				// A null field stays null in the copy; Unity's serializer gives a field of a
				// [Serializable] class type a new instance, and a null array or List an empty one.
				case null: return null;
				case Object o: return map.TryGetValue(o, out object mapped) ? mapped : o;
				case string _: return value;
				case Array a:
					var array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
					for (int i = 0; i < a.Length; i++) array.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
					return array;
				case IList list when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>):
					var copy = (IList)Activator.CreateInstance(value.GetType());
					foreach (object item in list) copy.Add(CopyValue(item, map, depth + 1));
					return copy;
			}
			Type type = value.GetType();
			// A reference to an object whose class lacks [Serializable], or one nested more than 7
			// levels deep, becomes null in the copy; Unity leaves such a field as the copy's
			// constructor set it, and its serializer nests to a depth of 10.
			if (type.IsValueType || depth > 7 || !type.IsDefined(typeof(SerializableAttribute), false)) return type.IsValueType ? value : null;
			object clone = RuntimeHelpers.GetUninitializedObject(type);
			foreach (FieldInfo f in AllFields(type))
				f.SetValue(clone, Serialized(f) ? CopyValue(f.GetValue(value), map, depth + 1) : f.GetValue(value));
			return clone;
		}

		// ---- Destroy: at the end of the frame, or at once.

		internal static void ScheduleDestroy(Object obj, float time) { pendingDestroy.Add((obj, time)); }

		internal static void DestroyPending()
		{
			foreach (var item in pendingDestroy.ToArray())
				if (item.time <= Time.time) { pendingDestroy.Remove(item); DestroyNow(item.obj); }
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToArray()) if (c is Behaviour b) Disable(b);
				foreach (Component c in go.components.ToArray())
				{
					if (c is Behaviour b && b.awoken) Messages.Call(b, "OnDestroy");
					c.destroyed = true;
				}
				Transform parent = go.transform.parentValue;
				if (parent != null) parent.children.Remove(go.transform);
				go.destroyed = true;
				objects.Remove(go);
			}
			else if (obj is Transform) Debug.LogError("Destroying the transform component is not permitted.");
			else if (obj is Component c)
			{
				if (c is Behaviour b) { Disable(b); if (b.awoken) Messages.Call(b, "OnDestroy"); }
				c.destroyed = true;
				c.owner.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		internal static void Clear(bool everything)
		{
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.transform.parentValue == null && (everything || !go.keepOnLoad)) DestroyNow(go);
			if (everything) { objects.Clear(); pendingDestroy.Clear(); Coroutines.Clear(); }
		}
	}
}

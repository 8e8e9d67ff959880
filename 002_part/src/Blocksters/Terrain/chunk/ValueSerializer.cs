using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Blocksters.Terrain.chunk
{
	/// <summary>
	/// Turns saved values into text and back with their runtime types, the way the engine's
	/// binary formatter did: every field of an object (public or not) and no properties; objects
	/// without a parameterless constructor are made without running one.
	/// </summary>
	public static class ValueSerializer
	{
		private class FieldsOnly : DefaultContractResolver
		{
			protected override System.Collections.Generic.List<MemberInfo> GetSerializableMembers(Type objectType)
			{
				var members = new System.Collections.Generic.List<MemberInfo>();
				for (Type t = objectType; t != null && t != typeof(object); t = t.BaseType) {
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if (!f.IsNotSerialized && !typeof(Delegate).IsAssignableFrom(f.FieldType)) {
							members.Add(f);
						}
					}
				}
				return members;
			}

			protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
			{
				JsonProperty p = base.CreateProperty(member, memberSerialization);
				p.PropertyName = member.DeclaringType.Name + "." + member.Name;
				p.Readable = true;
				p.Writable = true;
				return p;
			}

			protected override JsonObjectContract CreateObjectContract(Type objectType)
			{
				JsonObjectContract c = base.CreateObjectContract(objectType);
				if (!objectType.IsValueType && objectType.GetConstructor(Type.EmptyTypes) == null && !objectType.IsAbstract) {
					c.DefaultCreator = () => RuntimeHelpers.GetUninitializedObject(objectType);
					c.DefaultCreatorNonPublic = false;
				}
				return c;
			}
		}

		private static readonly JsonSerializerSettings settings = new JsonSerializerSettings {
			TypeNameHandling = TypeNameHandling.All,
			ContractResolver = new FieldsOnly(),
			ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
			ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
			Formatting = Formatting.None
		};

		public static string Write(object value)
		{
			return JsonConvert.SerializeObject(new Box { value = value }, settings);
		}

		public static object Read(string text)
		{
			return JsonConvert.DeserializeObject<Box>(text, settings).value;
		}

		/// <summary>A copy made by writing and reading back.</summary>
		public static object Copy(object value)
		{
			return Read(Write(value));
		}

		private class Box
		{
			public object value;
		}
	}
}

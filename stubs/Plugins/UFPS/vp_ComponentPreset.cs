// Stand-in of UFPS's vp_ComponentPreset: loads a preset text from Resources into a component's public fields.
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;

public static class vp_ComponentPreset
{
	/// <summary>Reads the text asset at path: lines "ComponentType Name" and "Field value [value…]", with // comments;
	/// each named public field of the component takes its value (numbers, bools, strings, Vector2/3/4, Color).</summary>
	public static void LoadFromResources(Component component, string path)
	{
		TextAsset asset = Resources.Load(path) as TextAsset;
		if (asset == null)
		{
			Debug.LogError("Error: (vp_ComponentPreset) Failed to load preset '" + path + "'.");
			return;
		}
		foreach (string rawLine in asset.text.Split('\n'))
		{
			string line = rawLine.Trim();
			int comment = line.IndexOf("//", StringComparison.Ordinal);
			if (comment >= 0)
				line = line.Substring(0, comment).Trim();
			if (line.Length == 0)
				continue;
			string[] parts = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (parts[0] == "ComponentType")
			{
				if (parts.Length < 2 || parts[1] != component.GetType().Name)
				{
					Debug.LogError("Error: (vp_ComponentPreset) Preset '" + path + "' is for " + (parts.Length < 2 ? "no type" : parts[1]) + ", not " + component.GetType().Name + ".");
					return;
				}
				continue;
			}
			FieldInfo field = component.GetType().GetField(parts[0], BindingFlags.Public | BindingFlags.Instance);
			if (field == null)
			{
				Debug.LogWarning("Warning: (vp_ComponentPreset) " + component.GetType().Name + " has no field '" + parts[0] + "'.");
				continue;
			}
			field.SetValue(component, Parse(field.FieldType, parts));
		}
	}

	static object Parse(Type type, string[] parts)
	{
		Func<int, float> f = i => float.Parse(parts[i], CultureInfo.InvariantCulture);
		if (type == typeof(float)) return f(1);
		if (type == typeof(int)) return int.Parse(parts[1], CultureInfo.InvariantCulture);
		if (type == typeof(bool)) return bool.Parse(parts[1]);
		if (type == typeof(string)) return string.Join(" ", parts, 1, parts.Length - 1);
		if (type == typeof(Vector2)) return new Vector2(f(1), f(2));
		if (type == typeof(Vector3)) return new Vector3(f(1), f(2), f(3));
		if (type == typeof(Vector4)) return new Vector4(f(1), f(2), f(3), f(4));
		if (type == typeof(Color)) return new Color(f(1), f(2), f(3), f(4));
		if (type.IsEnum) return Enum.Parse(type, parts[1]);
		throw new NotSupportedException("vp_ComponentPreset: no reader for fields of type " + type.Name);
	}
}

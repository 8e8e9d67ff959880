/*
 * The game's JSON reader and writer (character profiles, coupon answers): objects come back as
 * Dictionary<string, object>, arrays as List<object>, whole numbers as long and others as double.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;

namespace BlockStory.MiniJSON
{
	public static class Json
	{
		/// <summary>
		/// Both null input and malformed text give null, and so does the text "null", so a caller
		/// cannot tell these apart.
		/// </summary>
		public static object Deserialize(string json)
		{
			if (json == null) return null;
			try
			{
				// The using disposes the document, so Read copies everything into dictionaries,
				// lists and strings before it returns.
				using (JsonDocument doc = JsonDocument.Parse(json)) return Read(doc.RootElement);
			}
			catch (JsonException)
			{
				return null;
			}
		}

		static object Read(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					var dict = new Dictionary<string, object>();
					// Indexer assignment means a later duplicate key overwrites an earlier one.
					foreach (JsonProperty p in e.EnumerateObject()) dict[p.Name] = Read(p.Value);
					return dict;
				case JsonValueKind.Array:
					var list = new List<object>();
					foreach (JsonElement item in e.EnumerateArray()) list.Add(Read(item));
					return list;
				case JsonValueKind.String: return e.GetString();
				// "3" gives long 3, while "3.0", "1e2" and integers beyond the long range fail
				// TryGetInt64 and come back as double.
				case JsonValueKind.Number: return e.TryGetInt64(out long l) ? (object)l : e.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				default: return null;
			}
		}

		public static string Serialize(object obj)
		{
			var sb = new StringBuilder();
			Write(obj, sb);
			return sb.ToString();
		}

		static void Write(object value, StringBuilder sb)
		{
			switch (value)
			{
				case null: sb.Append("null"); break;
				case string s: sb.Append(JsonSerializer.Serialize(s)); break;
				case bool b: sb.Append(b ? "true" : "false"); break;
				// "R" keeps enough digits to round-trip, and the invariant culture keeps '.' as
				// the decimal point.
				case float f: WriteReal(f.ToString("R", CultureInfo.InvariantCulture), sb); break;
				case double d: WriteReal(d.ToString("R", CultureInfo.InvariantCulture), sb); break;
				// Keys are written through ToString, so a non-string key becomes a JSON string.
				case IDictionary dict:
					sb.Append('{');
					bool first = true;
					foreach (DictionaryEntry entry in dict)
					{
						if (!first) sb.Append(',');
						first = false;
						sb.Append(JsonSerializer.Serialize(entry.Key.ToString())).Append(':');
						Write(entry.Value, sb);
					}
					sb.Append('}');
					break;
				case IList list:
					sb.Append('[');
					for (int i = 0; i < list.Count; i++)
					{
						if (i > 0) sb.Append(',');
						Write(list[i], sb);
					}
					sb.Append(']');
					break;
				// A char is written as a one-character string.
				case char c: sb.Append(JsonSerializer.Serialize(c.ToString())); break;
				default:
					// Other primitives such as int, long and byte are written as bare numbers;
					// enums and decimal are not primitive, so they are written as quoted ToString
					// text.
					if (value is System.IConvertible conv && value.GetType().IsPrimitive) sb.Append(conv.ToString(CultureInfo.InvariantCulture));
					else sb.Append(JsonSerializer.Serialize(value.ToString()));
					break;
			}
		}

		// A real number keeps its decimal point, so that it reads back as a real number.
		static void WriteReal(string text, StringBuilder sb)
		{
			sb.Append(text);
			// For example, 2.0 prints as "2" and becomes "2.0"; "1E+20" already has an E, and NaN
			// and Infinity contain N or I, so they are left as they are.
			if (text.IndexOfAny(new[] { '.', 'E', 'e', 'N', 'I' }) < 0) sb.Append(".0");
		}
	}
}

// Stand-in of the MiniJSON decoder that ships with Unibill (Unibill.Impl.MiniJSON), handing on to Newtonsoft.Json.
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Unibill.Impl
{
	public static class MiniJSON
	{
		/// <summary>Objects as Dictionary&lt;string, object&gt;, arrays as List&lt;object&gt;, numbers as double; null for text that is not JSON.</summary>
		public static object jsonDecode(string json)
		{
			if (json == null)
				return null;
			try
			{
				return Plain(JToken.Parse(json));
			}
			catch (JsonException)
			{
				return null;
			}
		}

		static object Plain(JToken token)
		{
			switch (token.Type)
			{
			case JTokenType.Object:
				Dictionary<string, object> table = new Dictionary<string, object>();
				foreach (JProperty p in ((JObject)token).Properties())
					table[p.Name] = Plain(p.Value);
				return table;
			case JTokenType.Array:
				List<object> list = new List<object>();
				foreach (JToken item in (JArray)token)
					list.Add(Plain(item));
				return list;
			case JTokenType.Integer:
			case JTokenType.Float:
				return token.Value<double>();
			case JTokenType.Boolean:
				return token.Value<bool>();
			case JTokenType.Null:
				return null;
			default:
				return token.Value<string>();
			}
		}
	}
}

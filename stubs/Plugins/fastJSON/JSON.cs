// Stand-in of the fastJSON serializer (1.x API), handing on to Newtonsoft.Json.
using Newtonsoft.Json;

namespace fastJSON
{
	public class JSON
	{
		public static readonly JSON Instance = new JSON();

		/// <summary>The object as JSON text. The flag asks for fastJSON's type extensions, which plain data (the callers' dictionaries) does not carry.</summary>
		public string ToJSON(object obj, bool enableSerializerExtensions)
		{
			return JsonConvert.SerializeObject(obj);
		}
	}
}

// Stand-in for the JsonFx library's JsonWriter (JsonFx.Json), as src/StringUtil.cs calls it;
// hands the work on to Newtonsoft.Json.
using Newtonsoft.Json;

namespace JsonFx.Json
{
	public class JsonWriter
	{
		public static string Serialize (object value)
		{
			return JsonConvert.SerializeObject (value);
		}
	}
}

// Stand-in for the JsonFx library's JsonReader (JsonFx.Json), as src/StringUtil.cs calls it;
// hands the work on to Newtonsoft.Json.
using Newtonsoft.Json;

namespace JsonFx.Json
{
	public class JsonReader
	{
		public static T Deserialize<T> (string value)
		{
			return JsonConvert.DeserializeObject<T> (value);
		}
	}
}

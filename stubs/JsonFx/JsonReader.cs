// Stand-in for the JsonFx library's JsonReader (JsonFx.Json), as src/StringUtil.cs calls it;
// hands the work on to Newtonsoft.Json.
using Newtonsoft.Json;

namespace JsonFx.Json
{
	public class JsonReader
	{
		// A value read replaces what the constructor set up (UserInfo's three tower teams) instead of adding to it.
		static readonly JsonSerializerSettings settings = new JsonSerializerSettings { ObjectCreationHandling = ObjectCreationHandling.Replace };

		public static T Deserialize<T> (string value)
		{
			return JsonConvert.DeserializeObject<T> (value, settings);
		}
	}
}

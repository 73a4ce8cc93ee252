// Stand-in for the JsonFx library's JsonWriter (JsonFx.Json), as src/StringUtil.cs calls it;
// hands the work on to Newtonsoft.Json.
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace JsonFx.Json
{
	public class JsonWriter
	{
		static readonly JsonSerializerSettings settings = new JsonSerializerSettings { ContractResolver = new SettableMembers() };

		public static string Serialize (object value)
		{
			return JsonConvert.SerializeObject (value, settings);
		}

		// Writes fields and the properties that can be set back; a get-only property (a computed
		// value or a copy, like CharaData.Clone) is not data and is left out.
		class SettableMembers : DefaultContractResolver
		{
			protected override JsonProperty CreateProperty (MemberInfo member, MemberSerialization memberSerialization)
			{
				JsonProperty property = base.CreateProperty (member, memberSerialization);
				if (member is PropertyInfo info && !info.CanWrite) { property.Ignored = true; }
				return property;
			}
		}
	}
}

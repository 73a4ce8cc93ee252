// Stand-in for the Unity engine's JsonUtility: writes and reads public and [SerializeField] fields, as the engine does.
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
	public static class JsonUtility
	{
		static readonly JsonSerializerSettings settings = new JsonSerializerSettings { ContractResolver = new FieldResolver() };

		public static string ToJson(object obj) { return JsonConvert.SerializeObject(obj, settings); }

		public static T FromJson<T>(string json) { return JsonConvert.DeserializeObject<T>(json, settings); }

		class FieldResolver : DefaultContractResolver
		{
			protected override List<MemberInfo> GetSerializableMembers(System.Type objectType)
			{
				var members = new List<MemberInfo>();
				// Field types are not checked for [Serializable] here, so nested classes without
				// it are still written. Unity's JsonUtility leaves such fields out.
				for (System.Type t = objectType; t != null && t != typeof(object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if ((f.Attributes & FieldAttributes.NotSerialized) == 0 && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)))
							members.Add(f);
				return members;
			}

			protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
			{
				JsonProperty p = base.CreateProperty(member, memberSerialization);
				p.Readable = p.Writable = true;
				return p;
			}
		}
	}
}

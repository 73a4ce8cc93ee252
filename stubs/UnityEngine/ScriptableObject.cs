// Stand-in for the Unity engine's ScriptableObject: a data object made by CreateInstance (Awake and OnEnable run then).
using System;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		public static ScriptableObject CreateInstance(string className)
		{
			foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = asm.GetType(className);
				if (t != null) return CreateInstance(t);
			}
			return null;
		}

		public static ScriptableObject CreateInstance(Type type)
		{
			var so = (ScriptableObject)Activator.CreateInstance(type, true);
			EngineHost.CallByName(so, "Awake", null);
			EngineHost.CallByName(so, "OnEnable", null);
			return so;
		}

		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
	}
}

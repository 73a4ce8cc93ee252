// Stand-in for the Unity engine's Resources: the assets are not here, so each load gives a blank placeholder of the asked type.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class ResourceRequest : AsyncOperation
	{
		internal Object m_asset;
		public Object asset { get { return m_asset; } }
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();

		internal static void ClearCache() { s_cache.Clear(); }

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static Object Load(string path, Type systemTypeInstance)
		{
			string key = systemTypeInstance.FullName + ":" + path;
			Object found;
			if (s_cache.TryGetValue(key, out found) && found) return found;
			found = Placeholder(path, systemTypeInstance);
			s_cache[key] = found;
			return found;
		}

		// A prefab for GameObject (and Object, which callers cast to GameObject) and components; otherwise a blank instance.
		static Object Placeholder(string path, Type type)
		{
			string name = path.Substring(path.LastIndexOf('/') + 1);
			if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				GameObject prefab = Placeholders.Make(name, Type.EmptyTypes);
				prefab.m_asset = true;
				if (type == typeof(Object) || type == typeof(GameObject)) return prefab;
				return prefab.GetComponent(type);
			}
			Object o = typeof(ScriptableObject).IsAssignableFrom(type) ? ScriptableObject.CreateInstance(type) : (Object)Activator.CreateInstance(type, true);
			o.name = name;
			return o;
		}

		public static T[] LoadAll<T>(string path) where T : Object { return new T[0]; }
		public static Object[] LoadAll(string path) { return new Object[0]; }
		public static Object[] LoadAll(string path, Type systemTypeInstance) { return (Object[])Array.CreateInstance(systemTypeInstance, 0); }

		public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }
		public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }
		public static ResourceRequest LoadAsync(string path, Type type)
		{
			var req = new ResourceRequest();
			EngineHost.AddPending(req, () => req.m_asset = Load(path, type));
			return req;
		}

		public static void UnloadAsset(Object assetToUnload) { }
		public static AsyncOperation UnloadUnusedAssets() { var op = new AsyncOperation(); op.Complete(); return op; }
	}
}

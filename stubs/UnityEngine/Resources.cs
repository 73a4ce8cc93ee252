// Stand-in for the Unity engine's Resources: a text asset is read from the project's Assets/Resources/<path>.<ext>
// when that file is there; anything else (prefabs, art, a path with no file) gives a blank placeholder of the asked type.
// LoadAll gives one asset for each file of the folder.
using System;
using System.Collections.Generic;
using System.IO;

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
			found = (Object)ReadText(path, systemTypeInstance) ?? Placeholder(path, systemTypeInstance);
			s_cache[key] = found;
			return found;
		}

		static string s_root;

		/// <summary>The project's Assets/Resources folder: the first one found upward from the working or program folder.</summary>
		static string ResourcesRoot()
		{
			if (s_root != null) return s_root;
			foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
				for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
					if (Directory.Exists(Path.Combine(d.FullName, "Assets", "Resources")))
						return s_root = Path.Combine(d.FullName, "Assets", "Resources");
			return s_root = string.Empty;
		}

		// A text asset (asked as TextAsset, or as Object which the caller casts) is the file <path>.<any extension>.
		static TextAsset ReadText(string path, Type type)
		{
			if (type != typeof(TextAsset) && type != typeof(Object)) return null;
			string root = ResourcesRoot();
			string full = Path.Combine(root, path);
			string folder = Path.GetDirectoryName(full);
			if (root.Length == 0 || !Directory.Exists(folder)) return null;
			foreach (string file in Directory.GetFiles(folder, Path.GetFileName(full) + ".*"))
			{
				if (Path.GetFileNameWithoutExtension(file) != Path.GetFileName(full)) continue;
				TextAsset text = new TextAsset(File.ReadAllText(file));
				text.name = Path.GetFileName(full);
				return text;
			}
			return null;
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

		public static T[] LoadAll<T>(string path) where T : Object { return (T[])LoadAll(path, typeof(T)); }
		public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
		// Each file directly in Assets/Resources/<path>/, loaded as Load(<path>/<file name>) does (a blank file is a placeholder of art).
		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			string root = ResourcesRoot(), folder = Path.Combine(root, path);
			var found = new List<Object>();
			if (root.Length != 0 && Directory.Exists(folder))
			{
				foreach (string file in Directory.GetFiles(folder))
				{
					found.Add(Load(path.TrimEnd('/') + "/" + Path.GetFileNameWithoutExtension(file), systemTypeInstance));
				}
			}
			Array all = Array.CreateInstance(systemTypeInstance, found.Count);
			for (int i = 0; i < found.Count; i++) all.SetValue(found[i], i);
			return (Object[])all;
		}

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

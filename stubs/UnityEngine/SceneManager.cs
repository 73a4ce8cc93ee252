// Stand-in for the Unity engine's SceneManagement: scenes are the root components the host registered per name.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single = 0, Additive = 1 }

	public struct Scene
	{
		readonly string m_name;
		internal Scene(string name) { m_name = name; }

		public string name { get { return m_name; } }
		public bool isLoaded { get { return m_name != null && SceneManager.s_loaded.Contains(m_name); } }
		public bool IsValid() { return m_name != null; }

		public static bool operator ==(Scene a, Scene b) { return a.m_name == b.m_name; }
		public static bool operator !=(Scene a, Scene b) { return a.m_name != b.m_name; }
		public override bool Equals(object o) { return o is Scene s && s == this; }
		public override int GetHashCode() { return m_name == null ? 0 : m_name.GetHashCode(); }
	}

	public static class SceneManager
	{
		internal static readonly List<string> s_loaded = new List<string>();
		static string s_active;
		static readonly List<KeyValuePair<string, LoadSceneMode>> s_pending = new List<KeyValuePair<string, LoadSceneMode>>();

		internal static string ActiveName { get { return s_active; } }

		public static Scene GetActiveScene() { return new Scene(s_active); }

		// As in Unity, a load asked for during a frame happens when the next frame begins.
		public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
		public static void LoadScene(string sceneName, LoadSceneMode mode)
		{
			if (EngineHost.InFrame) s_pending.Add(new KeyValuePair<string, LoadSceneMode>(sceneName, mode));
			else Load(sceneName, mode);
		}

		public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
		{
			var op = new AsyncOperation();
			EngineHost.AddPending(op, () => Load(sceneName, mode));
			return op;
		}

		public static bool UnloadScene(string sceneName)
		{
			if (!s_loaded.Remove(sceneName)) return false;
			foreach (GameObject g in EngineHost.SceneObjects())
				if ((object)g.transform.parent == null && g.m_scene == sceneName && !g.m_dontDestroy) EngineHost.DestroyNow(g);
			if (s_active == sceneName) s_active = s_loaded.Count > 0 ? s_loaded[0] : null;
			return true;
		}
		public static bool UnloadScene(Scene scene) { return UnloadScene(scene.name); }

		internal static void RunPendingLoads()
		{
			var pending = s_pending.ToArray();
			s_pending.Clear();
			foreach (var p in pending) Load(p.Key, p.Value);
		}

		static void Load(string name, LoadSceneMode mode)
		{
			Debug.Log("[Scene] Load " + name + " (" + mode + ")");
			if (mode == LoadSceneMode.Single)
			{
				foreach (GameObject g in EngineHost.SceneObjects())
					if ((object)g.transform.parent == null && !g.m_dontDestroy && !g.m_destroyed) EngineHost.DestroyNow(g);
				s_loaded.Clear();
				s_active = name;
			}
			if (!s_loaded.Contains(name)) s_loaded.Add(name);
			Type[] roots;
			if (EngineHost.TryGetScene(name, out roots))
				foreach (Type t in roots)
				{
					var g = new GameObject(t.Name);
					g.m_scene = name;
					g.m_placeholder = true; // the scene itself is not written
					g.AddComponent(t);
				}
			EngineHost.SendToAll("OnLevelWasLoaded", EngineHost.SceneIndex(name));
		}

		internal static void ResetState()
		{
			s_loaded.Clear();
			s_pending.Clear();
			s_active = null;
		}
	}
}

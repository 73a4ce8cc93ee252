// Stand-in for the Unity player loop: the host (start/ or a test) registers scenes and steps frames of 1/60 s.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		/// <summary>
		/// Game time advances by exactly this amount every frame. In Unity, frames last as long as
		/// they really take, so the time step varies.
		/// </summary>
		public const double FrameTime = 1.0 / 60.0;
		internal const double TimeEpsilon = 1e-5;

		static readonly List<GameObject> s_objects = new List<GameObject>();
		static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> s_invokes = new List<InvokeEntry>();
		static readonly List<KeyValuePair<Object, double>> s_destroyQueue = new List<KeyValuePair<Object, double>>();
		static readonly Dictionary<string, Type[]> s_scenes = new Dictionary<string, Type[]>();
		static readonly List<string> s_sceneOrder = new List<string>();
		static readonly Dictionary<(Type, string, int), MethodInfo> s_methods = new Dictionary<(Type, string, int), MethodInfo>();
		static readonly List<KeyValuePair<AsyncOperation, Action>> s_pendingOps = new List<KeyValuePair<AsyncOperation, Action>>();
		static bool s_inFrame;

		internal static bool InEndOfFrame { get; private set; }

		class InvokeEntry
		{
			public MonoBehaviour owner;
			public string method;
			public double due;
			public float rate;
			public bool cancelled;
		}

		// ---- host API
		public static void RegisterScene(string name, params Type[] rootComponents)
		{
			if (!s_scenes.ContainsKey(name)) s_sceneOrder.Add(name);
			s_scenes[name] = rootComponents;
		}

		internal static bool TryGetScene(string name, out Type[] roots) { return s_scenes.TryGetValue(name, out roots); }

		// The scene's build index: its place in the order the host registered the scenes.
		internal static int SceneIndex(string name) { return s_sceneOrder.IndexOf(name); }

		// A message the engine sends to every active script (OnLevelWasLoaded).
		internal static void SendToAll(string method, object value)
		{
			foreach (MonoBehaviour mb in s_behaviours.ToArray())
				if (mb.m_awoken && mb.isActiveAndEnabled) CallByName(mb, method, value);
		}

		public static void RunFrames(int count)
		{
			for (int i = 0; i < count; i++) RunFrame();
		}

		public static void Reset()
		{
			foreach (GameObject g in s_objects.ToArray())
				if (!g.m_destroyed && (object)g.transform.parent == null) DestroyNow(g);
			s_objects.Clear();
			s_behaviours.Clear();
			s_coroutines.Clear();
			s_invokes.Clear();
			s_destroyQueue.Clear();
			s_pendingOps.Clear();
			s_inFrame = false;
			InEndOfFrame = false;
			Resources.ClearCache();
			SceneManagement.SceneManager.ResetState();
			Time.Reset();
			// Random is reseeded with 0 on every reset, so each run draws the same sequence. Unity
			// seeds Random differently at each launch.
			Random.InitState(0);
			PlayerPrefs.DeleteAll();
			Application.s_platform = RuntimePlatform.WindowsPlayer;
			ResetStatics();
		}

		// As in a fresh process, the static fields of the classes outside the engine that start at their
		// defaults (a class with no static initializer) go back to them.
		static void ResetStatics()
		{
			foreach (Type t in typeof(EngineHost).Assembly.GetTypes())
			{
				if (t.IsGenericTypeDefinition || t.TypeInitializer != null || (t.Namespace != null && t.Namespace.StartsWith("UnityEngine"))) continue;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
			}
		}

		static void RunFrame()
		{
			Time.Advance(FrameTime);
			s_inFrame = true;
			try
			{
				// While allowSceneActivation is false, progress jumps straight to 0.9 here. Unity
				// raises it to 0.9 as the load proceeds and holds it there.
				foreach (var op in s_pendingOps.ToArray())
					if (op.Key.allowSceneActivation) { s_pendingOps.Remove(op); op.Value(); op.Key.Complete(); }
					else op.Key.m_progress = 0.9f;
				SceneManagement.SceneManager.RunPendingLoads();

				bool startedAny = true;
				while (startedAny)
				{
					startedAny = false;
					foreach (MonoBehaviour mb in s_behaviours.ToArray())
						if (!mb.m_started && mb.m_awoken && mb.isActiveAndEnabled)
						{
							mb.m_started = true;
							startedAny = true;
							if (Call(mb, "Start") is IEnumerator routine && mb.isActiveAndEnabled) mb.StartCoroutine(routine);
						}
				}
				foreach (MonoBehaviour mb in s_behaviours.ToArray())
					if (mb.m_started && mb.isActiveAndEnabled) Call(mb, "Update");
				foreach (Coroutine co in s_coroutines.ToArray())
					if (!co.m_endOfFrame && co.Ready) co.Step();
				foreach (InvokeEntry inv in s_invokes.ToArray())
				{
					if (inv.cancelled || Time.s_time + TimeEpsilon < inv.due) continue;
					if (inv.rate > 0f) inv.due += inv.rate; else inv.cancelled = true;
					if (!inv.owner.m_destroyed) CallByName(inv.owner, inv.method, null);
				}
				foreach (MonoBehaviour mb in s_behaviours.ToArray())
					if (mb.m_started && mb.isActiveAndEnabled) Call(mb, "LateUpdate");
				InEndOfFrame = true;
				foreach (Coroutine co in s_coroutines.ToArray())
					if (co.m_endOfFrame && co.Ready) co.Step();
				InEndOfFrame = false;
				foreach (var d in s_destroyQueue.ToArray())
					if (Time.s_time + TimeEpsilon >= d.Value)
					{
						s_destroyQueue.Remove(d);
						if (d.Key) DestroyNow(d.Key);
					}
			}
			finally
			{
				s_inFrame = false;
				InEndOfFrame = false;
				s_objects.RemoveAll(g => g.m_destroyed);
				s_behaviours.RemoveAll(b => b.m_destroyed);
				s_coroutines.RemoveAll(c => c.m_done);
				s_invokes.RemoveAll(i => i.cancelled || i.owner.m_destroyed);
			}
		}

		internal static bool InFrame { get { return s_inFrame; } }

		// Runs after the next frame begins; allowSceneActivation holds it back.
		internal static void AddPending(AsyncOperation op, Action action) { s_pendingOps.Add(new KeyValuePair<AsyncOperation, Action>(op, action)); }

		// ---- objects
		internal static void Register(GameObject g) { s_objects.Add(g); }
		internal static void Register(MonoBehaviour mb) { s_behaviours.Add(mb); }

		internal static IEnumerable<GameObject> SceneObjects()
		{
			foreach (GameObject g in s_objects.ToArray())
				if (!g.m_destroyed && !g.m_asset && !g.m_building) yield return g;
		}

		internal static int RootIndex(Transform t)
		{
			int i = 0;
			foreach (GameObject g in SceneObjects())
				if ((object)g.transform.parent == null) { if ((object)g.transform == t) return i; i++; }
			return 0;
		}

		internal static List<Object> FindAll(Type type)
		{
			var list = new List<Object>();
			foreach (GameObject g in SceneObjects())
			{
				if (!g.activeInHierarchy) continue;
				if (type.IsInstanceOfType(g)) list.Add(g);
				foreach (Component c in g.m_components) if (!c.m_destroyed && type.IsInstanceOfType(c)) list.Add(c);
			}
			return list;
		}

		internal static void QueueDestroy(Object obj, float t)
		{
			s_destroyQueue.Add(new KeyValuePair<Object, double>(obj, Time.s_time + t));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.m_destroyed) return;
			if (obj is GameObject g)
			{
				var tree = new List<GameObject>();
				g.CollectTree(tree);
				foreach (GameObject x in tree)
					foreach (Component c in x.m_components.ToArray())
						if (c is MonoBehaviour mb) Teardown(mb);
				foreach (GameObject x in tree)
				{
					foreach (Component c in x.m_components) c.m_destroyed = true;
					x.m_destroyed = true;
				}
				g.transform.SetParentRaw(null);
			}
			else if (obj is Transform)
			{
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
			}
			else if (obj is Component comp)
			{
				if (comp is MonoBehaviour mb) Teardown(mb);
				comp.m_destroyed = true;
				comp.gameObject?.m_components.Remove(comp);
			}
			else obj.m_destroyed = true;
		}

		static void Teardown(MonoBehaviour mb)
		{
			if (mb.m_destroyed) return;
			StopCoroutines(mb, c => true);
			CancelInvokes(mb, null);
			if (mb.m_enableCalled) { mb.m_enableCalled = false; Call(mb, "OnDisable"); }
			if (mb.m_awoken) Call(mb, "OnDestroy");
			mb.m_destroyed = true;
		}

		// ---- lifecycle
		internal static void Activate(MonoBehaviour mb)
		{
			if (mb.m_destroyed) return;
			if (!mb.m_awoken)
			{
				mb.m_awoken = true;
				Placeholders.Fill(mb);
				Call(mb, "Awake");
			}
			if (mb.m_enabled && !mb.m_enableCalled && !mb.m_destroyed && mb.gameObject.activeInHierarchy)
			{
				mb.m_enableCalled = true;
				Call(mb, "OnEnable");
			}
		}

		static void Deactivate(MonoBehaviour mb)
		{
			StopCoroutines(mb, c => true);
			if (mb.m_enableCalled) { mb.m_enableCalled = false; Call(mb, "OnDisable"); }
		}

		// After a change of activeSelf or parent: Awake/OnEnable where objects came alive, OnDisable where they went.
		internal static void ApplyActivation(List<GameObject> tree, List<bool> was)
		{
			for (int i = 0; i < tree.Count; i++)
			{
				GameObject g = tree[i];
				if (g.m_destroyed) continue;
				bool now = g.activeInHierarchy;
				if (now == was[i]) continue;
				foreach (Component c in g.m_components.ToArray())
					if (c is MonoBehaviour mb && !mb.m_destroyed)
					{
						if (now && g.activeInHierarchy) Activate(mb);
						else if (!now) Deactivate(mb);
					}
			}
		}

		internal static void EnabledChanged(MonoBehaviour mb)
		{
			if (mb.m_destroyed || (object)mb.gameObject == null) return;
			if (mb.m_enabled && mb.m_awoken && !mb.m_enableCalled && mb.gameObject.activeInHierarchy)
			{
				mb.m_enableCalled = true;
				Call(mb, "OnEnable");
			}
			else if (!mb.m_enabled && mb.m_enableCalled)
			{
				mb.m_enableCalled = false;
				Call(mb, "OnDisable");
			}
		}

		// ---- calling scripts by name (lifecycle, messages, Invoke)
		static MethodInfo FindMethod(Type type, string name, int argCount)
		{
			var key = (type, name, argCount);
			MethodInfo found;
			if (s_methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Object); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == argCount && !m.ContainsGenericParameters) { found = m; break; }
				if (found != null) break;
			}
			s_methods[key] = found;
			return found;
		}

		static object Invoke(Object target, MethodInfo m, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e, target); }
			catch (Exception e) { Debug.LogException(e, target); }
			return null;
		}

		internal static object Call(MonoBehaviour mb, string name)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, 0);
			return m == null ? null : Invoke(mb, m, null);
		}

		// Calls a method by name with no argument or with the one given; returns what it returned.
		internal static object CallByName(Object target, string name, object value)
		{
			TryCall(target, name, value, out object result);
			return result;
		}

		static bool TryCall(Object target, string name, object value, out object result)
		{
			result = null;
			MethodInfo one = FindMethod(target.GetType(), name, 1), none = FindMethod(target.GetType(), name, 0);
			MethodInfo m = value != null ? (one ?? none) : (none ?? one);
			if (m == null) return false;
			object[] args = null;
			if (m.GetParameters().Length == 1)
			{
				Type pt = m.GetParameters()[0].ParameterType;
				args = new[] { value ?? (pt.IsValueType ? Activator.CreateInstance(pt) : null) };
			}
			result = Invoke(target, m, args);
			return true;
		}

		internal static bool CallMessage(Component c, string name, object value)
		{
			if (!TryCall(c, name, value, out object result)) return false;
			if (result is IEnumerator routine && c is MonoBehaviour mb) mb.StartCoroutine(routine);
			return true;
		}

		// ---- coroutines and Invoke
		internal static void AddCoroutine(Coroutine co) { s_coroutines.Add(co); }

		internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
		{
			foreach (Coroutine co in s_coroutines)
				if ((object)co.m_owner == owner && !co.m_done && match(co)) co.Stop();
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
		{
			s_invokes.Add(new InvokeEntry { owner = owner, method = method, due = Time.s_time + time, rate = rate });
		}

		internal static void CancelInvokes(MonoBehaviour owner, string method)
		{
			foreach (InvokeEntry i in s_invokes)
				if ((object)i.owner == owner && (method == null || i.method == method)) i.cancelled = true;
		}

		internal static bool IsInvoking(MonoBehaviour owner, string method)
		{
			foreach (InvokeEntry i in s_invokes)
				if (!i.cancelled && (object)i.owner == owner && (method == null || i.method == method)) return true;
			return false;
		}
	}
}

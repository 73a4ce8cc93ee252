// Stand-in for the Unity engine's GameObject: components, activation, tags, finding and messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_active = true;
		internal bool m_dontDestroy;
		internal bool m_asset;      // a prefab: not in the scene, no lifecycle
		internal bool m_building;   // being copied by Instantiate
		internal bool m_placeholder; // stands for an unwritten prefab or scene object
		internal Type[] m_placeholderChain = Type.EmptyTypes;
		internal string m_scene = SceneManagement.SceneManager.ActiveName;
		Transform m_transform;

		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object", false) { }
		public GameObject(string name) : this(name, false) { }
		public GameObject(string name, params Type[] components) : this(name, false)
		{
			foreach (Type t in components) AddComponent(t);
		}
		internal GameObject(string name, bool building)
		{
			this.name = name;
			m_building = building;
			m_transform = (Transform)AddComponentRaw(typeof(Transform));
			EngineHost.Register(this);
		}

		public Transform transform { get { return m_transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return m_active; } }

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_transform; (object)t != null; t = t.parent)
				{
					GameObject g = t.gameObject;
					if (!g.m_active || g.m_asset || g.m_building || g.m_destroyed) return false;
				}
				return true;
			}
		}

		// Active along the parents, whether or not the object is in the scene (prefabs count as active).
		internal bool ActiveInTree
		{
			get { for (Transform t = m_transform; (object)t != null; t = t.parent) if (!t.gameObject.m_active) return false; return true; }
		}

		public void SetActive(bool value)
		{
			if (m_active == value || m_destroyed) return;
			var tree = new List<GameObject>();
			CollectTree(tree);
			var was = tree.ConvertAll(g => g.activeInHierarchy);
			m_active = value;
			EngineHost.ApplyActivation(tree, was);
		}

		internal void CollectTree(List<GameObject> list)
		{
			list.Add(this);
			foreach (Transform c in m_transform.ChildList) c.gameObject.CollectTree(list);
		}

		// Ends copying (Instantiate) and runs Awake/OnEnable where the new objects are active.
		internal void ActivateTree()
		{
			var tree = new List<GameObject>();
			CollectTree(tree);
			var was = tree.ConvertAll(g => false);
			foreach (GameObject g in tree) g.m_building = false;
			EngineHost.ApplyActivation(tree, was);
		}

		/// <summary>
		/// This stub only compares strings, so an undefined tag simply gives false. Unity reports
		/// an error when the tag is not defined.
		/// </summary>
		public bool CompareTag(string t) { return tag == t; }

		// ---- components
		internal Component AddComponentRaw(Type type)
		{
			Component.s_owner = this;
			Component c;
			try { c = (Component)Activator.CreateInstance(type, true); }
			finally { Component.s_owner = null; }
			c.m_gameObject = this;
			m_components.Add(c);
			if (c is MonoBehaviour mb) EngineHost.Register(mb);
			return c;
		}

		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type t in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
					if (t != null && !t.IsAbstract && FindComponent(t) == null) AddComponent(t);
			Component c = AddComponentRaw(componentType);
			if (activeInHierarchy && c is MonoBehaviour mb) EngineHost.Activate(mb);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		Component FindComponent(Type type)
		{
			foreach (Component c in m_components) if (!c.m_destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		// A placeholder gets the asked component when it holds none.
		Component PlaceholderAdd(Type type)
		{
			if (!m_placeholder || m_destroyed || type.IsAbstract || type.IsInterface || !typeof(Component).IsAssignableFrom(type)) return null;
			Component c = AddComponent(type);
			// The prefab or scene saved this component with its references; it woke when its object was
			// made active, even if a parent is off by now.
			if (c is MonoBehaviour mb && !mb.m_awoken) { if (m_active) EngineHost.Activate(mb); else Placeholders.Fill(mb); }
			return c;
		}

		/// <summary>
		/// When a placeholder object holds no matching component, one is added and returned.
		/// Unity's GetComponent never adds a component; it returns null when nothing matches.
		/// </summary>
		public Component GetComponent(Type type) { return FindComponent(type) ?? PlaceholderAdd(type); }
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public T[] GetComponents<T>() { var l = new List<Component>(); Collect(typeof(T), l); return l.ConvertAll(c => (T)(object)c).ToArray(); }

		void Collect(Type type, List<Component> list)
		{
			foreach (Component c in m_components) if (!c.m_destroyed && type.IsInstanceOfType(c)) list.Add(c);
		}

		Component GetComponentInChildren(Type type, bool includeInactive)
		{
			var l = new List<Component>();
			CollectChildren(type, includeInactive, l, true);
			// Here too a placeholder with no match gets a new component instead of null. Unity's
			// GetComponentInChildren never adds one.
			return l.Count > 0 ? l[0] : PlaceholderAdd(type);
		}
		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T), false); }
		public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }

		Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			var l = new List<Component>();
			CollectChildren(type, includeInactive, l, false);
			return l.ToArray();
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return Array.ConvertAll(GetComponentsInChildren(typeof(T), includeInactive), c => (T)(object)c); }

		bool CollectChildren(Type type, bool includeInactive, List<Component> list, bool first)
		{
			if (!includeInactive && !ActiveInTree) return false;
			foreach (Component c in m_components)
				if (!c.m_destroyed && type.IsInstanceOfType(c)) { list.Add(c); if (first) return true; }
			foreach (Transform child in m_transform.ChildList)
				if (child.gameObject.CollectChildren(type, includeInactive, list, first) && first) return true;
			return false;
		}

		Component GetComponentInParent(Type type)
		{
			for (Transform t = m_transform; (object)t != null; t = t.parent)
			{
				if (!t.gameObject.ActiveInTree) continue;
				Component c = t.gameObject.FindComponent(type);
				if (c != null) return c;
			}
			return null;
		}
		public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }
		// ---- messages
		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			Deliver(new List<GameObject> { this }, methodName, value, options);
		}

		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			var tree = new List<GameObject>();
			CollectTree(tree);
			Deliver(tree, methodName, parameter, options);
		}

		static void Deliver(List<GameObject> targets, string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (GameObject g in targets)
			{
				if (!g.activeInHierarchy) continue;
				foreach (Component c in g.m_components.ToArray())
					if (!c.m_destroyed && EngineHost.CallMessage(c, methodName, value)) received = true;
			}
			if (!received && options == SendMessageOptions.RequireReceiver && targets.Count > 0)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// ---- finding
		public static GameObject Find(string name)
		{
			if (name == null) return null;
			bool rooted = name.StartsWith("/");
			string first = name.TrimStart('/'), rest = null;
			int slash = first.IndexOf('/');
			if (slash >= 0) { rest = first.Substring(slash + 1); first = first.Substring(0, slash); }
			foreach (GameObject g in EngineHost.SceneObjects())
			{
				if (g.name != first || !g.activeInHierarchy || (rooted && rest == null && g.transform.parent != null)) continue;
				if (rest == null) return g;
				if (rooted && g.transform.parent != null) continue;
				Transform t = g.transform.Find(rest);
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}
	}
}

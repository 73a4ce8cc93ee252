// Stand-in for the Unity engine's Object: Unity's null, names, ids, Destroy, Instantiate and finding objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	[Flags]
	public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }

	public class UnityException : Exception
	{
		public UnityException() { }
		public UnityException(string message) : base(message) { }
		public UnityException(string message, Exception inner) : base(message, inner) { }
	}

	public class Object
	{
		static int s_nextId;
		int m_id = ++s_nextId;
		string m_name = "";
		internal bool m_destroyed;

		public HideFlags hideFlags;

		public virtual string name { get { return m_name; } set { m_name = value; } }

		public int GetInstanceID() { return m_id; }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public override bool Equals(object other) { return other is Object o ? this == o : (other == null && !Alive(this)); }
		public override int GetHashCode() { return m_id; }

		static bool Alive(Object o) { return (object)o != null && !o.m_destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			if ((object)a == (object)b) return true;
			if ((object)a == null) return !Alive(b);
			if ((object)b == null) return !Alive(a);
			return false;
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return Alive(o); }

		// Destroy: at the end of the current frame (or after t seconds of game time).
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (!Alive(obj)) return;
			EngineHost.QueueDestroy(obj, t);
		}
		public static void DestroyObject(Object obj) { Destroy(obj, 0f); }
		public static void DestroyObject(Object obj, float t) { Destroy(obj, t); }
		public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }
		/// <summary>
		/// allowDestroyingAssets is ignored, so any live object is destroyed at once. Unity refuses
		/// to destroy an asset unless this flag is true and logs an error instead.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
		{
			if (!Alive(obj)) return;
			EngineHost.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			// Unity honours DontDestroyOnLoad only for a root GameObject or a component on one,
			// and warns for anything else. Here a child object marks the root of its whole
			// hierarchy instead.
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if ((object)go != null) go.transform.root.gameObject.m_dontDestroy = true;
		}

		public static Object Instantiate(Object original) { return Clone(original, null, false, null, null); }
		public static Object Instantiate(Object original, Transform parent) { return Clone(original, parent, false, null, null); }
		public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) { return Clone(original, parent, instantiateInWorldSpace, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, null, true, position, rotation); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return Clone(original, parent, true, position, rotation); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, false, null, null); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Clone(original, parent, false, null, null); }
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Clone(original, parent, worldPositionStays, null, null); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Clone(original, null, true, position, rotation); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Clone(original, parent, true, position, rotation); }

		static Object Clone(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
		{
			if (!Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
			if ((object)srcGo == null)
			{
				// Objects that are neither GameObjects nor components are copied shallowly here,
				// so reference-type fields end up shared between the original and the copy. Unity
				// copies such an object's serialized data instead.
				Object copy = (Object)original.MemberwiseClone();
				copy.m_id = ++s_nextId;
				copy.m_name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<Object, Object>();
			GameObject clone = CloneHierarchy(srcGo, map);
			foreach (var pair in map)
				if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
			clone.name = srcGo.name + "(Clone)";
			Transform t = clone.transform;
			if ((object)parent != null)
			{
				t.SetParentRaw(parent);
				if (worldStays && position == null) { t.position = srcGo.transform.position; t.rotation = srcGo.transform.rotation; }
			}
			if (position != null) { t.position = position.Value; t.rotation = rotation.Value; }
			clone.ActivateTree();
			return original is GameObject ? clone : map[original];
		}

		static GameObject CloneHierarchy(GameObject src, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name, true);
			go.m_active = src.m_active;
			go.tag = src.tag;
			go.layer = src.layer;
			go.hideFlags = src.hideFlags;
			go.m_placeholder = src.m_placeholder;
			go.m_placeholderChain = src.m_placeholderChain;
			map[src] = go;
			foreach (Component c in src.m_components)
			{
				if (c.m_destroyed) continue;
				Component cc = c is Transform ? go.transform : go.AddComponentRaw(c.GetType());
				map[c] = cc;
			}
			Transform st = src.transform, ct = go.transform;
			ct.localPosition = st.localPosition; ct.localRotation = st.localRotation; ct.localScale = st.localScale;
			foreach (Transform child in st.ChildList)
			{
				if (child.gameObject.m_destroyed) continue;
				GameObject cgo = CloneHierarchy(child.gameObject, map);
				cgo.transform.SetParentRaw(ct);
			}
			return go;
		}

		// Copies the field values of a component to its copy; references into the copied hierarchy go to the copies.
		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			for (Type t = src.GetType(); t != null && !EngineBase(t); t = t.BaseType) CopyDeclared(t, src, dst, map, 0);
			if (src is Behaviour b) ((Behaviour)dst).m_enabled = b.m_enabled;
		}

		static void CopyDeclared(Type t, object src, object dst, Dictionary<Object, Object> map, int depth)
		{
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				// Every instance field that is not [NonSerialized], not readonly and not a
				// delegate is copied, private fields included. Unity's Instantiate copies only
				// serialized fields (public or [SerializeField]), so in Unity a plain private
				// field keeps its initial value in the clone, but here it carries over.
				if (f.IsNotSerialized || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
				if (CopyValue(f.FieldType, f.GetValue(src), map, depth, out object nv)) f.SetValue(dst, nv);
			}
		}

		// Plain values are kept; arrays, lists and [Serializable] objects are copied (as Unity's serializer does, 7 levels deep).
		static bool CopyValue(Type type, object v, Dictionary<Object, Object> map, int depth, out object result)
		{
			result = v;
			if (v == null || type.IsValueType || v is string) return true;
			if (v is Object o) { if (map.TryGetValue(o, out Object m)) result = m; return true; }
			if (depth >= 7) return false;
			if (v is Array arr && arr.Rank == 1)
			{
				Type et = arr.GetType().GetElementType();
				Array na = Array.CreateInstance(et, arr.Length);
				for (int i = 0; i < arr.Length; i++) { CopyValue(et, arr.GetValue(i), map, depth + 1, out object e); na.SetValue(e, i); }
				result = na;
				return true;
			}
			Type vt = v.GetType();
			if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
			{
				Type et = vt.GetGenericArguments()[0];
				var nl = (IList)Activator.CreateInstance(vt);
				foreach (object e in (IList)v) { CopyValue(et, e, map, depth + 1, out object ne); nl.Add(ne); }
				result = nl;
				return true;
			}
			if (!vt.IsSerializable || v is IEnumerable) return false;
			result = vt.GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(v, null);
			for (Type t = vt; t != null && t != typeof(object); t = t.BaseType) CopyDeclared(t, v, result, map, depth + 1);
			return true;
		}

		internal static bool EngineBase(Type t)
		{
			return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform);
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (Object o in EngineHost.FindAll(type)) return o;
			return null;
		}
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object[] FindObjectsOfType(Type type) { return EngineHost.FindAll(type).ToArray(); }
		public static T[] FindObjectsOfType<T>() where T : Object { return EngineHost.FindAll(typeof(T)).ConvertAll(o => (T)o).ToArray(); }
	}
}

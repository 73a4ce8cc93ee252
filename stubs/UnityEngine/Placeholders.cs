// Stand-in for the scene data the Unity editor would have saved: blank children for a script's unset serialized references.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	static class Placeholders
	{
		// A blank object standing for an unwritten prefab or scene object.
		internal static GameObject Make(string name, Type[] chain)
		{
			var g = new GameObject(name);
			g.m_placeholder = true;
			g.m_placeholderChain = chain;
			return g;
		}

		static bool IsReference(Type t) { return t == typeof(GameObject) || (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && (t == typeof(Transform) || !Object.EngineBase(t))); }

		// An array or list may also be of an abstract script type: the scene's objects are of its subclasses.
		static bool IsElement(Type t) { return IsReference(t) || (t.IsAbstract && typeof(MonoBehaviour).IsAssignableFrom(t)); }

		// A plain [Serializable] class that the editor would have saved inside the script.
		static bool IsSerializableClass(Type t) { return t.IsClass && !t.IsAbstract && t != typeof(string) && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null; }

		// Before Awake: each null serialized GameObject/Component field gets a blank child, a null array or list of them an empty one,
		// and a null [Serializable] class field a new instance whose fields are filled the same way.
		// A type already on the path from the first filled script is left null, so this ends.
		internal static void Fill(MonoBehaviour mb)
		{
			GameObject go = mb.gameObject;
			var chain = new List<Type>(go.m_placeholderChain) { mb.GetType() };
			FillFields(mb, typeof(MonoBehaviour), go, chain);
		}

		static void FillFields(object target, Type stop, GameObject go, List<Type> chain)
		{
			Type[] chainArray = chain.ToArray();
			for (Type t = target.GetType(); t != null && t != stop && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
					Type ft = f.FieldType;
					object current = f.GetValue(target);
					// A [Serializable] class the script already made is still overwritten by the saved data: fill its fields too.
					if (current != null) { if (IsSerializableClass(ft) && !chain.Contains(ft)) FillFields(current, typeof(object), go, new List<Type>(chain) { ft }); continue; }
					if (ft.IsArray && ft.GetArrayRank() == 1 && (IsElement(ft.GetElementType()) || IsSerializableClass(ft.GetElementType())))
						f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0));
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) && (IsElement(ft.GetGenericArguments()[0]) || IsSerializableClass(ft.GetGenericArguments()[0])))
						f.SetValue(target, Activator.CreateInstance(ft));
					else if (IsReference(ft) && !chain.Contains(ft))
					{
						GameObject child = Make(f.Name, chainArray);
						child.transform.SetParentRaw(go.transform);
						if (ft == typeof(GameObject)) f.SetValue(target, child);
						else if (ft == typeof(Transform)) f.SetValue(target, child.transform);
						else f.SetValue(target, child.AddComponent(ft));
					}
					else if (IsSerializableClass(ft) && !chain.Contains(ft))
					{
						object value = Activator.CreateInstance(ft);
						f.SetValue(target, value);
						FillFields(value, typeof(object), go, new List<Type>(chain) { ft });
					}
				}
		}
	}
}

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

		// Before Awake: each null serialized GameObject/Component field gets a blank child, a null array or list of them an empty one.
		// A component type already on the path from the first filled script is left null, so this ends.
		internal static void Fill(MonoBehaviour mb)
		{
			GameObject go = mb.gameObject;
			var chain = new List<Type>(go.m_placeholderChain) { mb.GetType() };
			Type[] chainArray = chain.ToArray();
			for (Type t = mb.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
					Type ft = f.FieldType;
					if (f.GetValue(mb) != null) continue;
					if (ft.IsArray && ft.GetArrayRank() == 1 && IsReference(ft.GetElementType()))
						f.SetValue(mb, Array.CreateInstance(ft.GetElementType(), 0));
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) && IsReference(ft.GetGenericArguments()[0]))
						f.SetValue(mb, Activator.CreateInstance(ft));
					else if (IsReference(ft) && !chain.Contains(ft))
					{
						GameObject child = Make(f.Name, chainArray);
						child.transform.SetParentRaw(go.transform);
						if (ft == typeof(GameObject)) f.SetValue(mb, child);
						else if (ft == typeof(Transform)) f.SetValue(mb, child.transform);
						else f.SetValue(mb, child.AddComponent(ft));
					}
				}
		}
	}
}

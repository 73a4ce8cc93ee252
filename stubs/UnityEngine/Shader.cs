// Stand-in for the Unity engine's Shader: found by name, one shared object a name.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Shader : Object
	{
		static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();

		/// Every shader is taken as included in the build.
		public static Shader Find(string name)
		{
			Shader s;
			if (!found.TryGetValue(name, out s) || s == null)
			{
				s = new Shader();
				s.name = name;
				found[name] = s;
			}
			return s;
		}
	}
}

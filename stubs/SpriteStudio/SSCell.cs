// Stand-in for the sprite animation middleware's cell (SpriteStudioForUnity.SSCell): a rectangle of
// a texture that parts show; only its pixel size is used.
using System;
using UnityEngine;

namespace SpriteStudioForUnity
{
	[Serializable]
	public class SSCell
	{
		public Vector2 size;
	}
}

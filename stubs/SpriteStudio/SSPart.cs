// Stand-in for the sprite animation middleware's part (SpriteStudioForUnity.SSPart): one bone or
// sprite of an SSController's hierarchy. Nothing is drawn.
using UnityEngine;

namespace SpriteStudioForUnity
{
	public class SSPart : MonoBehaviour
	{
		/// <summary>Index into the controller's cellList; -1 when the part shows no cell.</summary>
		public int cellId = -1;

		public Transform cachedTransform { get { return transform; } }
		public GameObject cachedGameObject { get { return gameObject; } }

		/// <summary>The nearest part above this one in the hierarchy, or null.</summary>
		public SSPart parent
		{
			get
			{
				var t = transform.parent;
				return t ? t.GetComponentInParent<SSPart>() : null;
			}
		}
	}
}

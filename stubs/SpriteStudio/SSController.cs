// Stand-in for the sprite animation middleware's root component (SpriteStudioForUnity.SSController):
// holds its parts, cells, player and the draw settings set on it (layer, render queue, colours,
// textures, depth, offset). Nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SpriteStudioForUnity
{
	public class SSController : MonoBehaviour
	{
		public List<SSCell> cellList = new List<SSCell>();
		/// <summary>Takes the user data strings of an animation (the data here carries none).</summary>
		public Action<string> OnStringEvent;
		public bool show = true;
		public float depth;
		public Vector3 setOffset;
		public int renderQueue;
		public Color color = Color.white;
		public Color addition = Color.clear;

		Dictionary<int, Texture2D> textures = new Dictionary<int, Texture2D>();
		List<SSPart> attachedParts = new List<SSPart>();

		public Transform cachedTransform { get { return transform; } }
		public GameObject cachedGameObject { get { return gameObject; } }

		public SSTRPlayer cachedSSTRPlayer
		{
			get
			{
				var player = GetComponent<SSTRPlayer>();
				return player ? player : gameObject.AddComponent<SSTRPlayer>();
			}
		}

		/// <summary>The parts under this controller, inactive ones too.</summary>
		public SSPart[] partList { get { return GetComponentsInChildren<SSPart>(true); } }

		public void SetLayer(int layer)
		{
			foreach (var t in GetComponentsInChildren<Transform>(true)) t.gameObject.layer = layer;
		}

		public void SetRenderQueue(int queue) { renderQueue = queue; }

		public void SetColorAndAddition(Color color, Color addition)
		{
			this.color = color;
			this.addition = addition;
		}

		public void SetTexture(int index, Texture2D tex) { textures[index] = tex; }

		/// <summary>Draws the given parts of source here, while source's player still moves them.</summary>
		public void AttachPartPlay(SSController source, SSPart[] parts)
		{
			foreach (var p in parts) if (!attachedParts.Contains(p)) attachedParts.Add(p);
		}

		/// <summary>Lets go of what a template holds: its textures, cells and attached parts.</summary>
		public void Free()
		{
			textures.Clear();
			cellList.Clear();
			attachedParts.Clear();
			OnStringEvent = null;
		}

		/// <summary>Makes a pooled controller like a new one: head of its animation, no offset, no events.</summary>
		public void RecycleInitialize()
		{
			var player = cachedSSTRPlayer;
			player.pause = false;
			player.playSpeed = 1f;
			player.SeekHead();
			setOffset = Vector3.zero;
			OnStringEvent = null;
			attachedParts.Clear();
		}
	}
}

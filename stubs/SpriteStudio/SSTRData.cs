// Stand-in for the sprite animation middleware's animation data asset (SpriteStudioForUnity.SSTRData):
// its length in seconds and its named labels. Nothing is drawn.
using System;
using UnityEngine;

namespace SpriteStudioForUnity
{
	public class SSTRData : ScriptableObject
	{
		[Serializable]
		public class LabelData
		{
			public string label;
			public float time;
		}

		/// <summary>Length of the animation in seconds.</summary>
		public float length;
		public LabelData[] labels = new LabelData[0];

		/// <summary>Time of the first label of that name (case ignored); -1 when there is none.</summary>
		public float GetLabelTime(string label)
		{
			if (string.IsNullOrEmpty(label)) return -1f;
			foreach (var l in labels)
				if (string.Compare(l.label, label, true) == 0) return l.time;
			return -1f;
		}
	}
}

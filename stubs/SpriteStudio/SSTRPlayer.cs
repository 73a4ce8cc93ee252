// Stand-in for the sprite animation middleware's player (SpriteStudioForUnity.SSTRPlayer): it plays
// the section between startLabel and endLabel of an SSTRData on the engine's frames, counts the
// plays and stops after the ordered count (0 = loop). Nothing is drawn.
using UnityEngine;

namespace SpriteStudioForUnity
{
	public class SSTRPlayer : MonoBehaviour
	{
		public enum PlayType
		{
			Normal, // plays the section playCountOrder times
			Lerp,   // stops when the section's rate reaches the lerp rate
			Sync,   // follows the sync parent's rate, pause and stop
		}

		public string startLabel = string.Empty;
		public string endLabel = string.Empty;
		public float playSpeed = 1f;
		public bool pause;
		/// <summary>Frames (of the engine's 1/60 s step) the next Play starts ahead.</summary>
		public int offsetFrame;
		/// <summary>Number of plays ordered by the last Play (0 = loop).</summary>
		public int playCountOrder;

		SSTRData data;
		PlayType playType = PlayType.Normal;
		float lerpT;
		SSTRPlayer syncParent;
		bool stopped = true;
		float time;
		float from, to;
		int played;

		/// <summary>The animation played; a player of a blank placeholder (no data given) holds a blank one of length 0.</summary>
		public SSTRData animeData { get { return data ? data : (data = ScriptableObject.CreateInstance<SSTRData>()); } }
		public bool stop { get { return stopped; } }
		/// <summary>Play position in seconds of the data.</summary>
		public float getTime { get { return time; } }
		/// <summary>Play position as a rate 0..1 of the section.</summary>
		public float getT { get { return to > from ? (time - from) / (to - from) : (stopped ? 1f : 0f); } }

		public void SetPlayType(PlayType type) { playType = type; }
		public void SetLerpT(float t) { lerpT = t; }
		public void SetSyncParent(SSTRPlayer parent) { syncParent = parent; }

		/// <summary>
		/// Plays anim (null: the data set before) from its rate startT to endT of the labelled section.
		/// randomTime starts a looping play at a random point of it.
		/// </summary>
		public void Play(SSTRData anim, int playCount, bool randomTime, float startT = 0f, float endT = 1f)
		{
			if (anim != null) data = anim;
			playCountOrder = playCount;

			float s = 0f, e = 0f;
			if (data != null)
			{
				s = Mathf.Max(data.GetLabelTime(startLabel), 0f);
				e = data.GetLabelTime(endLabel);
				if (e < 0f) e = data.length;
			}
			from = Mathf.Lerp(s, e, startT);
			to = Mathf.Lerp(s, e, endT);

			played = 0;
			stopped = false;
			time = from + offsetFrame / 60f;
			if (randomTime && playCount <= 0) time = Random.Range(from, to);
			offsetFrame = 0;
		}

		public void Stop() { stopped = true; }

		public void SeekHead()
		{
			time = from;
			played = 0;
		}

		void Update()
		{
			if (stopped) return;

			if (playType == PlayType.Sync && syncParent)
			{
				pause = syncParent.pause;
				time = Mathf.Lerp(from, to, syncParent.getT);
				if (syncParent.stop) stopped = true;
				return;
			}
			if (pause) return;

			time += Time.deltaTime * playSpeed;
			if (playType == PlayType.Lerp && getT >= lerpT)
			{
				time = Mathf.Lerp(from, to, lerpT);
				stopped = true;
				return;
			}
			while (time >= to)
			{
				++played;
				if (playCountOrder > 0 && played >= playCountOrder)
				{
					time = to;
					stopped = true;
					return;
				}
				if (to <= from)
				{
					// a looping empty section stays at its head
					time = from;
					return;
				}
				time -= to - from;
			}
		}
	}
}

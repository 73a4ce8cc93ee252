/*
 * Keeps a list of floating battle labels, each with a frame counter and a lifetime, and drives
 * them once per Update call. AddLabel prepares a label, replaces any existing label with the same
 * uniqueKey, has the label build its widgets through the factory callbacks given by the Set...Call
 * methods, and stores it in an Entry. Update advances frames, derives progress t, alpha and the
 * rising position, and passes them to the label. Entries that reach their life are destroyed. The
 * factory callbacks must be set before the first AddLabel, because Create calls them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using BattleCompute;

/// <summary>
/// バトル中に浮かび上がる数値・文字ラベルの管理クラス
/// ラベルは決まったフレーム数だけ上昇しながら表示され、最後に消える
/// </summary>
public class BattleLabelManager
{
	/// <summary>ダメージ表示に渡す値</summary>
	public class DamageParams
	{
		public bool isCritical;
		public int fromMainDamage;
		public int toMainDamage;
		public int? fromSubDamage;
		public int? toSubDamage;

		/// <summary>
		/// Copies the start and end values of a DamageResult for the main and sub counts.
		/// </summary>
		public DamageParams(DamageResult result)
		{
			isCritical = result.critical;
			fromMainDamage = result.mainS;
			toMainDamage = result.mainE;
			fromSubDamage = result.subS;
			toSubDamage = result.subE;
		}

		/// <summary>
		/// A fixed value counts from and to the same number. The sub values stay null and
		/// isCritical stays false.
		/// </summary>
		public DamageParams(int damage)
		{
			fromMainDamage = toMainDamage = damage;
		}
	}

	/// <summary>ラベルの基底</summary>
	public abstract class BaseLabel
	{
		/// <summary>HUD上に枠付きで出すラベル</summary>
		public const int WinType = 1;

		/// <summary>
		/// Base position; Update adds the upward offset to it.
		/// </summary>
		public Vector2 labelP;
		/// <summary>
		/// Total upward travel over the label's life. Passing stay to AddLabel sets it to zero.
		/// </summary>
		public float toUp;
		public float rootScale = 1.0f;
		/// <summary>負の値はパネルの設定に従う</summary>
		public int renderQueue = -1;

		/// <summary>
		/// AddLabel sets these before Create, which reads them to choose the HUD layer.
		/// </summary>
		internal bool hud;
		internal int type;

		public abstract void Create(BattleLabelManager mng);
		/// <summary>t は表示の経過割合（0～1）</summary>
		public abstract void Update(float t, Vector3 position, float alpha);
		public abstract void Destroy();
		/// <summary>同じユニットへのラベルを入れ替えるための番号（負の値なら入れ替えない）</summary>
		public virtual int uniqueKey { get { return -1; } }
	}

	/// <summary>数え上げる数値ラベル</summary>
	public class DamageLabel : BaseLabel
	{
		public int fromDamage;
		public int toDamage;
		protected DamageCountLabel label;
		protected virtual DamageCountLabel.DamageType damageType { get { return DamageCountLabel.DamageType.Damage; } }

		public override void Create(BattleLabelManager mng)
		{
			label = mng.createDCLabel(hud);
			label.SetType(damageType);
			// renderQueue is applied only when it is zero or more.
			if(0 <= renderQueue) { label.startRenderQueue = renderQueue; }
			label.cachedTransform.localScale = Vector3.one * rootScale;
			label.cachedGameObject.SetActive(true);
		}
		public override void Update(float t, Vector3 position, float alpha)
		{
			// The count runs up over the first half of the display time.
			label.SetCount(fromDamage, toDamage, Mathf.Clamp01(t * 2.0f));
			label.cachedTransform.localPosition = position;
			label.alpha = alpha;
		}
		/// <summary>
		/// The Unity null check skips the destroy when the widget was never made or is already
		/// gone.
		/// </summary>
		public override void Destroy() { if(label) { UnityEngine.Object.Destroy(label.cachedGameObject); } }
	}

	public class UniqueDamageLabel : DamageLabel
	{
		public int uniqueId;
		/// <summary>
		/// Keys are spaced by 4 per unit so a unit's main and sub labels differ: uniqueId 3 gives
		/// 12 for main and 13 for sub. The critical variants inherit these keys, so a critical main
		/// label replaces a normal main label of the same unit, and the reverse.
		/// </summary>
		public override int uniqueKey { get { return uniqueId * 4; } }
	}
	public class UniqueCriticalDamageLabel : UniqueDamageLabel
	{
		protected override DamageCountLabel.DamageType damageType { get { return DamageCountLabel.DamageType.Critical; } }
	}
	public class UniqueSubDamageLabel : UniqueDamageLabel
	{
		public override int uniqueKey { get { return uniqueId * 4 + 1; } }
		protected override DamageCountLabel.DamageType damageType { get { return DamageCountLabel.DamageType.Sub; } }
	}
	public class UniqueSubCriticalDamageLabel : UniqueSubDamageLabel
	{
		protected override DamageCountLabel.DamageType damageType { get { return DamageCountLabel.DamageType.Critical; } }
	}

	public class HealLabel : DamageLabel
	{
		/// <summary>
		/// A heal shows one fixed number, so both ends of the count are the same.
		/// </summary>
		public int heal { set { fromDamage = toDamage = value; } }
		protected override DamageCountLabel.DamageType damageType { get { return DamageCountLabel.DamageType.Heal; } }
	}

	/// <summary>文字を表示するラベル</summary>
	public class StatusLabel : BaseLabel
	{
		public string text = string.Empty;
		protected DamageCountLabel label;

		public override void Create(BattleLabelManager mng)
		{
			// Window-type labels always go on the HUD layer, even when hud is false.
			label = mng.createDCLabel(hud || type == WinType);
			label.SetType(DamageCountLabel.DamageType.Damage);
			label.SetText(text);
			if(0 <= renderQueue) { label.startRenderQueue = renderQueue; }
			label.cachedTransform.localScale = Vector3.one * rootScale;
			label.cachedGameObject.SetActive(true);
		}
		public override void Update(float t, Vector3 position, float alpha)
		{
			label.cachedTransform.localPosition = position;
			label.alpha = alpha;
		}
		public override void Destroy() { if(label) { UnityEngine.Object.Destroy(label.cachedGameObject); } }
	}

	/// <summary>攻撃が外れた時の画像ラベル</summary>
	public class MissLabel : BaseLabel
	{
		private const string cMissTexture = "battle_miss";
		private TextureString label;

		public override void Create(BattleLabelManager mng)
		{
			label = mng.createTextureString(hud);
			label.fileName = cMissTexture;
			label.SetTexture();
			label.cachedGameObject.SetActive(true);
		}
		public override void Update(float t, Vector3 position, float alpha)
		{
			label.cachedTransform.localPosition = position;
			label.color = new Color(1.0f, 1.0f, 1.0f, alpha);
		}
		public override void Destroy() { if(label) { UnityEngine.Object.Destroy(label.cachedGameObject); } }
	}

	/// <summary>ヒット数のラベル（数字と「Hits」の画像）</summary>
	public class HitsLabel : BaseLabel
	{
		public int hits;
		public Vector2 spriteP;
		private DamageCountLabel label;
		private UISprite sprite;

		public override void Create(BattleLabelManager mng)
		{
			label = mng.createDCLabel(true);
			label.SetType(DamageCountLabel.DamageType.Damage);
			label.cachedGameObject.SetActive(true);
			sprite = mng.createDCSprite();
			sprite.cachedGameObject.SetActive(true);
		}
		public override void Update(float t, Vector3 position, float alpha)
		{
			// Hits show the final number at once, without counting up.
			label.SetCount(hits, hits, 1.0f);
			// Uses labelP and spriteP directly and ignores the passed position, so a hits label
			// neither rises nor fades upward with its entry.
			label.cachedTransform.localPosition = labelP;
			label.alpha = alpha;
			sprite.cachedTransform.localPosition = spriteP;
			sprite.alpha = alpha;
		}
		public override void Destroy()
		{
			if(label) { UnityEngine.Object.Destroy(label.cachedGameObject); }
			if(sprite) { UnityEngine.Object.Destroy(sprite.cachedGameObject); }
		}
		/// <summary>
		/// Every hits label shares one key, so only the newest one is shown.
		/// </summary>
		public override int uniqueKey { get { return int.MaxValue; } }
	}

	private class Entry
	{
		public BaseLabel label;
		/// <summary>
		/// Starts negative for a delayed label and counts up to life.
		/// </summary>
		public int frame;
		public int life;
		public bool pause;
		public bool skip;
	}

	/// <summary>消え始めるまでの割合</summary>
	private const float cFadeStart = 0.7f;

	private Func<bool, DamageCountLabel> createDCLabel;
	private Func<UISprite> createDCSprite;
	private Func<bool, TextureString> createTextureString;
	private List<Entry> labels = new List<Entry>();

	public void SetCreateDCLabelCall(Func<bool, DamageCountLabel> callback) { createDCLabel = callback; }
	public void SetCreateDCSpriteCall(Func<UISprite> callback) { createDCSprite = callback; }
	public void SetCreateTextureStringCall(Func<bool, TextureString> callback) { createTextureString = callback; }

	public void Initialize()
	{
		Destroy();
	}

	/// <summary>ラベルを追加する</summary>
	/// <param name="life">表示フレーム数</param>
	/// <param name="pause">ポーズ中は止まるか</param>
	/// <param name="skip">フェーズのスキップで消えるか</param>
	/// <param name="hud">ズームしないHUD側に出すか</param>
	/// <param name="stay">上昇せずその場に出すか</param>
	/// <param name="offsetFrame">表示開始を遅らせるフレーム数（負の値で遅らせない）</param>
	public void AddLabel(BaseLabel label, int life, bool pause, bool skip, bool hud = false, bool stay = false, int offsetFrame = 0)
	{
		label.hud = hud;
		if(stay) { label.toUp = 0.0f; }

		// A unit keeps one label of each kind: a new one takes the old one's place.
		int key = label.uniqueKey;
		// Negative keys skip replacement. The loop runs backward so RemoveAt does not shift
		// entries still to be checked.
		if(0 <= key) {
			for(int i = labels.Count - 1; 0 <= i; --i) {
				if(labels[i].label.uniqueKey != key) { continue; }
				labels[i].label.Destroy();
				labels.RemoveAt(i);
			}
		}

		// Create runs after hud and toUp are set, because Create reads hud.
		label.Create(this);
		// life is at least 1 so Update's division is defined. offsetFrame 5 gives frame -5, which
		// keeps the label invisible for five updates.
		labels.Add(new Entry { label = label, life = Mathf.Max(1, life), frame = -Mathf.Max(0, offsetFrame), pause = pause, skip = skip });
	}

	public void AddLabel(BaseLabel label, int life, int type)
	{
		// type must be set before the inner AddLabel calls Create, where StatusLabel reads it.
		label.type = type;
		// These labels freeze during pause and survive phase skips, and the window type goes on
		// the HUD.
		AddLabel(label, life, true, false, type == BaseLabel.WinType);
	}

	/// <summary>全てのラベルをポーズで止めないようにする</summary>
	public void DisablePause()
	{
		foreach(Entry e in labels) { e.pause = false; }
	}

	/// <summary>スキップ可能なラベルを消す</summary>
	public void SkipPhase()
	{
		for(int i = labels.Count - 1; 0 <= i; --i) {
			if(!labels[i].skip) { continue; }
			labels[i].label.Destroy();
			labels.RemoveAt(i);
		}
	}

	public void Update()
	{
		bool paused = GameManager.instance && GameManager.instance.IsUpdatePause();
		for(int i = labels.Count - 1; 0 <= i; --i) {
			Entry e = labels[i];
			// A pausable entry keeps its frame while paused but is still redrawn with the same
			// values.
			if(!(paused && e.pause)) { ++e.frame; }
			// Checked after the increment, so a label with life 60 is drawn for frames 1 through
			// 59 and destroyed on the 60th update.
			if(e.life <= e.frame) {
				e.label.Destroy();
				labels.RemoveAt(i);
				continue;
			}

			// Negative frames clamp to t = 0.
			float t = Mathf.Clamp01((float)e.frame / e.life);
			// Alpha stays 1 until 70% of the life, then falls linearly to 0. With life 60 at frame
			// 51, t is 0.85 and alpha is 1 - 0.15 / 0.3 = 0.5.
			float alpha = t < cFadeStart ? 1.0f : 1.0f - (t - cFadeStart) / (1.0f - cFadeStart);
			Vector3 p = e.label.labelP + Vector2.up * (e.label.toUp * GameBattle.GameUtility.EaseOutCubic(t));
			// While the frame is negative, the label is kept fully transparent.
			e.label.Update(t, p, 0 <= e.frame ? alpha : 0.0f);
		}
	}

	public void Destroy()
	{
		foreach(Entry e in labels) { e.label.Destroy(); }
		labels.Clear();
	}
}

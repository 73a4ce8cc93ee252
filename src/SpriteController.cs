/*
 * Plays sprite animations through an SSController root and its SSTRPlayer. An AnimRef describes
 * one play request: the data for each facing, the start and end labels, the play count and an
 * optional effect. PlayAnimation picks the facing from the owner's reverse flag XOR
 * GameUtility.mirrorWorld, then spawns front and back effects that are synced to this player.
 * SetRoot must run before any play, layer or render-queue call, because those use root and player
 * without null checks. String events from the root go to SpriteUserSettingManager, and the hit,
 * cut-in and other callbacks are passed on to optional delegates. SpriteEffectController adds
 * label-by-label playback and color tinting, and on destroy it returns its root to a pool.
 */
using UnityEngine;
using System;
using SpriteStudioForUnity;
using System.Collections.Generic;
using System.Linq;
using GameBattle;

/// <summary>
/// スプライトを使った演出用データのラッパークラス
/// リプレイのように細かい制御が不要 且つ最もシンプルなスプライト演出用スクリプト
/// （デフォルトで値渡しなので外部から操作を行わないのであれば問題無し）
/// </summary>
public class SpriteController : MonoBehaviour, SpriteUserSettingManager.ICallObject
{
	/// <summary>使用中の演出データが何か調べる為のクラス</summary>
	public class AnimRef
	{
		public SpriteController owner;			// 所持者
		public SSTRData animation_l;			// デフォルトアニメーション
		public SSTRData animation_r;			// 反転アニメーション
		public string start;					// 開始ラベル(nullは命令無し)
		public string end;						// 終了ラベル(nullは命令無し)
		public int playCount;					// 再生回数(0で無限)
		public bool useEf;						// エフェクトを使うのか
		public string ef;						// エフェクトID
		public bool makeMotion;					// 生成モーションか

		public bool endSelect;					// 終了時に強制的にEndラベルを指定する
		public string endLabel;					// そのアニメーションで使われる終了ラベル
		public bool multiLabel;					// 複数ラベルを持つのか

		public bool playSetting;				// 再生結果を保持するか
		public float startT;					// 補間に使用する最初の経過時間（rateTに対応）

		/// <summary>
		/// Starts at 1 so a new request covers the whole interpolation range; EndLabelSetToNext
		/// resets startT and endT to 0 and 1 again.
		/// </summary>
		public float endT = 1f;					// 補間に使用する最後の経過時間（rateTに対応）

		/// <summary>演出情報作成</summary>
		/// <param name="anim">演出データ</param>
		public AnimRef(SSTRData anim)
			: this(anim, anim, null, null, 0) { }

		/// <summary>演出情報作成</summary>
		/// <param name="anim">演出データ</param>
		/// <param name="start">開始ラベル</param>
		/// <param name="end">終了ラベル</param>
		/// <param name="playount">再生回数</param>
		public AnimRef(SSTRData anim, string start, string end, int playCount)
			: this(anim, anim, start, end, playCount) { }

		/// <summary>演出情報作成</summary>
		/// <param name="anim_r">右用演出データ</param>
		/// <param name="anim_l">左用演出データ</param>
		/// <param name="start">開始ラベル</param>
		/// <param name="end">終了ラベル</param>
		/// <param name="playount">再生回数</param>
		public AnimRef(SSTRData anim_r, SSTRData anim_l, string start, string end, int playCount)
		{
			// The right-hand data comes first in the parameters. The single-data constructors pass
			// the same object for both sides, so isChangeAnimation is false for them. multiLabel
			// checks the left data first, falls back to the right, and stays false when both are
			// null.
			animation_l = anim_l;
			animation_r = anim_r;
			this.start = start;
			this.end = end;
			this.playCount = playCount;

			// 複数ラベルを持っているのか
			if (animation_l) multiLabel = animation_l.labels.Length != 0 ? true : false;
			else if (animation_r) multiLabel = animation_r.labels.Length != 0 ? true : false;
		}

		/// <summary>再生しているアニメーションデータ</summary>
		public SSTRData animation
		{
			get
			{
				if (owner)
				{
					// XOR means the two flips cancel out: reverse true with a mirrored world gives
					// false and the left data, while exactly one of them true gives the right
					// data. Before PlayAnimation assigns an owner, this always returns the left
					// data.
					bool mirror = (owner.reverse ^ GameUtility.mirrorWorld);
					return mirror ? animation_r : animation_l;
				}
				return animation_l;
			}
		}

		/// <summary>再生しているアニメーションデータ</summary>
		public SSTRData simpleAnimation
		{
			get
			{
				// Uses only the owner's reverse flag and ignores the world mirror. Hit counts and
				// end-label trimming read this one, not the mirrored one.
				if (owner) return (owner.reverse ? animation_r : animation_l);
				return animation_l;
			}
		}

		// エフェクトに渡す再生ファイル
		public string efLR
		{
			get
			{
				if (owner)
				{
					bool mirror = (owner.reverse ^ GameUtility.mirrorWorld);
					// Follows the same XOR rule as animation, so the effect side matches the
					// sprite side; for an ef of "X" a mirrored owner gives "XR". With no owner the
					// result is always the "L" name.
					return mirror ? ef + "R" : ef + "L";
				}
				return ef + "L";
			}
		}

		/// <summary>再生するアニメーションのラベル</summary>
		public SSTRData.LabelData[] labels
		{
			get
			{
				SSTRData anim = animation;
				// Returns null when no data is set, which lets GetTime and the label-stepping
				// methods return early.
				return anim != null ? anim.labels : null;
			}
		}

		/// <summary>設定したラベルを時間に変換する</summary>
		public void GetTime(out float startTime, out float endTime)
		{
			// ラベルを持っていないときの処理
			SSTRData.LabelData[] ls = labels;
			// With no data this gives a tiny 0 to 0.01 window rather than a zero-length one.
			if (ls == null)
			{
				startTime = 0;
				endTime = 0.01f;
				return;
			}

			// GetLabelTime returns -1 for an empty or unknown label. A missing start then becomes
			// 0 and a missing end becomes the full length, so start null with end "hit" at 0.8
			// gives 0 to 0.8.
			startTime = GetLabelTime(start, ls);
			endTime = GetLabelTime(end, ls);

			if (startTime < 0) startTime = 0;
			if (endTime < 0) endTime = animation.length;
		}

		// ラベル名から時間を検索
		private float GetLabelTime(string text, SSTRData.LabelData[] ls)
		{
			if (string.IsNullOrEmpty(text)) return -1;
			// Both sides are lower-cased, so the match ignores case, and the first matching label
			// wins.
			foreach (var l in ls) if (l.label.ToLower() == text.ToLower()) return l.time;
			return -1;
		}

		/// <summary>アニメーション切り替え可能か</summary>
		public bool isChangeAnimation()
		{
			// True only when the two facings hold different data objects.
			return animation_r != animation_l;
		}

		/// <summary>設定したラベルのヒット数を取得する</summary>
		public int GetHitCount()
		{
			SSTRData anim = simpleAnimation;
			var ud = SpriteUserSettingManager.GetUserDataDetail(anim);
			// Returns 0 when the manager has no user data registered for this animation.
			return ud == null ? 0 : ud.GetLabelHitCount(start, end);
		}

		/// <summary>終了ラベルのみを設定仕切れるようにラベルを加工する</summary>
		public void SetEndLabelStart()
		{
			SSTRData anim = simpleAnimation;

			// Takes the label with the greatest time, whatever its position in the array.
			var end = GetLabelEnd(anim); // 最後のラベルを取得
			if (end == null)
			{
				// ラベル無しならどちらも空
				start = this.end = string.Empty;
				return;
			}

			// ラベルの位置が最後でなければ
			const float FPS = 1f / 15f;
			// FPS is one frame at 15 fps. If the last label lies at least one frame before the
			// end, play from it to the end; otherwise treat it as the end and play up to it. For
			// length 2.0, a label at 1.5 becomes the start, while one at 1.95 (1.95 + 0.067 ≥ 2)
			// becomes the end.
			if ((end.time + FPS) < anim.length)
			{
				start = end.label;
				this.end = string.Empty;
			}
			else
			{
				start = string.Empty;
				this.end = end.label;
			}
		}
		/// <summary>
		/// Returns null for null data or an empty label array. The scan runs backwards with a
		/// strict comparison, so on equal times the label with the higher index is kept.
		/// </summary>
		static SSTRData.LabelData GetLabelEnd(SSTRData anim)
		{
			if (anim == null) return null;

			// ラベルから最後のデータを取得する
			var ls = anim.labels;
			float max = -1;
			SSTRData.LabelData end = null;
			for (int i = ls.Length - 1; 0 <= i; i--)
			{
				var l = ls[i];
				if (max < l.time)
				{
					end = l;
					max = end.time;
				}
			}
			return end;
		}

		// 終了ラベルをインクリメントする
		public void EndLabelSetToNext()
		{
			// 補間時間の代入
			startT = 0f;
			// The interpolation window is reset even when there are no labels and the method
			// returns early.
			endT = 1f;

			// 有効なアニメーションか
			var ls = labels;
			if (ls == null) return;
			int max = ls.Length;
			if (max == 0) return;

			// 次の配列を終了ラベルとして代入する
			if (string.IsNullOrEmpty(endLabel)) endLabel = ls[0].label;
			else
			{
				// 一致するラベルを探して、次のラベルを代入する
				for (int i = 0; i < max; i++)
				{
					// Compares ignoring case; if endLabel matches no label, it stays unchanged.
					if (string.Compare(ls[i].label, endLabel, true) != 0) continue;
					// The modulo wraps the last label back to the first: with three labels, an
					// endLabel equal to the third becomes the first.
					endLabel = ls[(i + 1) % max].label; // 配列内処理
					break;
				}
			}
		}

		/// <summary>ラベルを先頭のものにする</summary>
		public void SetLabelToFirst()
		{
			// 先頭は処理しない
			start = string.Empty;

			// 有効なアニメーションか
			var ls = labels;
			// The result always plays from the beginning: up to the first label, or with no end
			// label when there are none.
			if (ls == null || ls.Length == 0)
			{
				end = string.Empty;
				return;
			}

			end = ls[0].label;
		}

		/// <summary>終了ラベルを一つ前の値に下げる</summary>
		public void ChangeEndLabel()
		{
			// 有効なアニメーションか
			var ls = labels;
			if (ls == null) return;
			int max = ls.Length;
			if (max == 0) return;
			
			// 一致するラベルを探す
			int find = -1;
			if (endLabel != null)
			{
				for (int i = 0; i < max; i++)
				{
					if (string.Compare(ls[i].label, endLabel, true) == 0)
					{
						find = i;
						break;
					}
				}
			}

			// 見つかってなければ先頭を使用する
			if (find <= 0)
			{
				// Reached when endLabel is null, unknown or the first label, so the segment runs
				// from the start to the first label. Otherwise, for an endLabel at index 2, the
				// segment is label 1 to label 2. endLabel itself is not changed; EndLabelSetToNext
				// is what advances it.
				start = string.Empty;
				end = ls[0].label;
			}
			else
			{
				start = ls[find - 1].label;
				end = ls[find].label;
			}
		}
	}

	/// <summary>
	/// Assigned only by SetRoot and cleared in OnDestroy; most members below dereference both
	/// without checks.
	/// </summary>
	protected SSController root;
	protected SSTRPlayer player;
	private int _renderQueue;
	private SpriteEffectController _effect;
	private SpriteEffectController _bgEf;
	private bool showCtrl = true;
	private bool enable = true;
	/// <summary>
	/// A copy of the last request's play count; a value of 0 or less makes isPlayLoop true.
	/// </summary>
	private int lastPlayCount;
	public Vector3 makeOffset = Vector3.zero;
	private bool stopDisable;
	private bool playDestroy;
	private Action destroyEndCall;
	/// <summary>
	/// Set by PlayAnimation or SetHit, and counted down by isLastHit, which is true when the
	/// decrement reaches exactly 0.
	/// </summary>
	protected int hitCount;     // ヒットする回数
	protected bool rare;        // モーションの状態
	protected bool reverse;     // 演出データが左右で別れているときの反転状態
	protected AnimRef lastAnimation { get; private set; }

	private Func<CharacterUnit, SpriteUserSettingManager.HitType, string, bool, bool> hitCallBack;
	private Func<SpriteUserSettingManager.HitType, string, bool, bool> hitMotionCallBack;
	private Action<string, float, float> hitPlayCallBack;
	private Action cutinCallBack;
	private Action blowCallBack;
	private Action<SpriteUserSettingManager.SumiData> sumiBlurOnCallback;
	private Action sumiBlurOffCallback;
	private Action<SpriteUserSettingManager.SumiData> sumiDamageSplashCallerCallback;
	private Action<SpriteUserSettingManager.SumiData, bool> sumiDamageSplashTargetCallback;
	private Action<SpriteUserSettingManager.BossData> bossAnimationCallback;
	private Action bossDamageCallback;

	private SpriteController _parentLink;
	public SpriteController parentLink
	{
		get
		{
			return _parentLink;
		}

		set
		{
			// Refuses a link to itself; any other value, null included, is stored.
			if (value != (SpriteController)this) _parentLink = value;
		}
	}

	private string[] _voices;
	/// <summary>
	/// Null or empty arrays give null. One entry returns that entry; more entries pick one at
	/// random, since Random.Range with ints excludes the maximum. Spaces are removed from the
	/// result, so "a b" becomes "ab".
	/// </summary>
	public string getVoice { get {
		if (_voices == null) return null;
		int max = _voices.Length;
		switch (max)
		{
		case 0:	return null;
		case 1:	return _voices[0].Replace(" ", string.Empty);
		default:	return _voices[UnityEngine.Random.Range(0, max)].Replace(" ", string.Empty);
		}
	} }
	public void SetVoice(params string[] voices) { _voices = voices; }

	/// <summary>演出を表示をするか</summary>
	public bool show
	{
		get { return showCtrl; }
		// Keeps the current enable flag; SetActive does the reverse, keeping show and changing
		// enable.
		set { ShowUpdate(value, enable); }
	}
	private void ShowUpdate(bool show, bool enable)
	{
		showCtrl = show;
		this.enable = enable;
		// The root is shown only when both flags are true. Without a root, only the flags are
		// stored.
		if (root) root.show = show & enable;
	}

	// ターゲット
	private SpriteUserSettingManager.ICallObject[] targets;
	public SpriteUserSettingManager.ICallObject[] getTargets { get { return targets; } }
	public void SetTarget(params SpriteUserSettingManager.ICallObject[] target) { targets = target; }

	// 既存の配列に追加する
	public void SetOtherTarget(params SpriteUserSettingManager.ICallObject[] others)
	{
		// 無ければ登録しない
		if (others == null) return;

		// 未登録ならそのまま設定する
		if (targets == null) targets = others;
		else
		{
			// Null input is ignored. With no targets yet, the given array itself is stored.
			// Otherwise a new array holds the old targets followed by the new ones, and an empty
			// addition leaves targets as they are.
			int sub = others.Length;
			if (sub == 0) return; // 追加する物がない

			int max = targets.Length;
			var ts = new SpriteUserSettingManager.ICallObject[max + sub];
			for (int i = max - 1; 0 <= i; i--) ts[i] = targets[i];
			for (int i = sub - 1; 0 <= i; i--) ts[max + i] = others[i];
			targets = ts;
		}
	}

	// Transformと高速でアクセスするもの
	#region Transform
	private Transform _cachedTransform;
	public Transform cachedTransform
	{
		get
		{
			// Unity's null check also re-fetches the reference if the cached object was destroyed.
			if (_cachedTransform == null) _cachedTransform = transform;
			return _cachedTransform;
		}
	}

	// GameObjectと高速でアクセスするもの
	private GameObject _cachedGameObject;
	public GameObject cachedGameObject
	{
		get
		{
			if (_cachedGameObject == null) _cachedGameObject = gameObject;
			return _cachedGameObject;
		}
	}
	#endregion

	/// <summary>スプライトの再生時間を求める</summary>
	public float GetPlayTime() { return player ? player.getTime : 0; }
	/// <summary>スプライトの再生時間を求める(0 ~ 1 割合)</summary>
	public float GetPlayTimeT() { return player ? player.getT : 0; }
	/// <summary>アニメーションのポーズ</summary>
	public void Pause(bool pause) { if (player) player.pause = pause; }
	/// <summary>アニメーションを強制終了する</summary>
	public void Stop() { if (player) player.Stop(); }
	/// <summary>ポーズ中かを返す</summary>
	public bool isPause() { return player && player.pause; }
	/// <summary>再生中かを取得する</summary>
	public bool isPlay() { return player && !player.stop; }
	/// <summary>ループ中か（リプレイモード中かどうかだけ見る）</summary>
	public virtual bool isPlayLoop() { return lastAnimation != null ? lastPlayCount <= 0 : false; }

	/// <summary>再生速度を変更する</summary>
	public void SetPlaySpeed(float speed) { player.playSpeed = speed; }
	/// <summary>序盤割合で終了させるプレイヤーに変更する</summary>
	public void SetLerpPlayer(float lerpT)
	{
		// Switches the player to the Lerp play type and sets its ratio.
		player.SetPlayType(SSTRPlayer.PlayType.Lerp);
		player.SetLerpT(lerpT);
	}
	/// <summary>プレイヤーと再生を同期して停止する</summary>
	public void SetSyncPlayer(SpriteController parent)
	{
		// The parent must already have a root, because its player is read directly.
		player.SetPlayType(SSTRPlayer.PlayType.Sync);
		player.SetSyncParent(parent.player);
	}
	/// <summary>プライヤーを初期設定に戻す</summary>
	public void ResetSyncPlayer()
	{
		player.SetPlayType(SSTRPlayer.PlayType.Normal);
		player.SetSyncParent(null);
	}

	/// <summary>演出のアクティブ状態を切りかえる</summary>
	public virtual void SetActive(bool enable) { ShowUpdate(showCtrl, enable); }
	/// <summary>再生終了時に破棄するかどうか</summary>
	public void SetPlayEndDestroy(bool destroy) { playDestroy = destroy; }
	/// <summary>破棄したときに呼ばれるコールバックを設定</summary>
	public void SetDestroyEndCallback(Action callback) { destroyEndCall = callback; }
	/// <summary>終了するまでセットで呼ぶ中身が動作を行わないようにする</summary>
	public void SetStopDisable(bool disable) { stopDisable = disable; }
	/// <summary>動作中か動作中ではない</summary>
	public virtual bool isActive { get { return enable; } }

	/// <summary>現在の再生情報を取得する</summary>
	public SpriteUserSettingManager.UserDataDetail GetCurrentAnimDetail() { return SpriteUserSettingManager.GetUserDataDetail(lastAnimation.animation); }

	/// <summary>スプライトルートをセット</summary>
	public void SetRoot(SSController root)
	{
		// A null root is ignored. The previous root's GameObject is destroyed before the new one
		// is taken. String events are then wired to FunctionUserData, and the player is taken from
		// the new root.
		if (root == null) return;
		if (this.root != null) Destroy(this.root.cachedGameObject);
		this.root = root;
		root.OnStringEvent = FunctionUserData;
		player = root.cachedSSTRPlayer;
	}

	/// <summary>使用レイヤーをセットする</summary>
	public void SetLayer(int layer)
	{
		cachedGameObject.layer = layer;
		// The controller's own GameObject and the root both get the layer; CreateEffect later
		// copies this object's layer to new effects.
		root.SetLayer(layer);
	}

	/// <summary>RenderQueueを設定する</summary>
	public void SetRenderQueue(int renderQueue)
	{
		root.SetRenderQueue(renderQueue);
		// Stored so that effects created later by CreateEffect get the same queue.
		_renderQueue = renderQueue;
	}
	/// <summary>RenderQueueを取得する</summary>
	public int GetRenderQueue() { return _renderQueue; }

	/// <summary>指定した名前からボーンを取得する</summary>
	public SSPart GetBoneNode(params string[] names)
	{
		// Names are tried in the given order, and the first name that matches any part (ignoring
		// case) wins.
		foreach (var str in names) foreach (var p in root.partList) if (string.Compare(p.name, str, true) == 0) return p;
		return null;
	}
	
	/// <summary>使用可能なアニメーションラベルを取得する</summary>
	public List<string> GetAnimationNameList()
	{
		var list = new List<string>();
		// The data labels are wrapped in "_start" and "_end" entries, even when there is no data.
		list.Add("_start");
		if (player.animeData != null) foreach (var d in player.animeData.labels) list.Add(d.label);
		list.Add("_end");
		return list;
	}

	/// <summary>単純ユーザーアップデート処理</summary>
	protected void DefaultUpdate()
	{
		// 親のポーズ状態を検索
		var ch = _parentLink;
		// Walks up the parent chain, and each ancestor overwrites pause: an active one gives its
		// own pause state, an inactive one gives false. So the furthest ancestor decides; a paused
		// parent under an active, unpaused grandparent yields false. The walk stops if it comes
		// back to this object, and Pause is called only on a change.
		bool pause, lastPause;
		lastPause = pause = isPause();
		while (ch != null)
		{
			if (ch == (SpriteController)this) break;
			if (ch.isActive) pause = ch.isPause();
			else pause = false;

			ch = ch._parentLink;
		}
		if (lastPause != pause) Pause(pause);

		// 停止したらActiveを解除
		if (stopDisable && player.stop) SetActive(false);

		// 再生終了したときに消す
		if (playDestroy && player.stop) Destroy(cachedGameObject);
	}

	/// <summary>アニメーション再生</summary>
	/// <param name="animation">アニメーション設定</param>
	/// <param name="restart">既に設定しているものか</param>
	/// <param name="lastHitSet">ラストヒット検知を動作させるのか</param>
	protected void PlayAnimation(AnimRef animation, bool restart, bool lastHitSet)
	{
		// 使わないことが確定したら弾く
		if (animation == null) return;

		// 管理を取ってもらう
		animation.owner = this;
		// Owner is set before data is read so that the facing is resolved for this controller.
		var anim = animation.animation;

		// 同じものなら再生しない
		if (lastAnimation != null && lastAnimation == animation && !restart) return;

		// 強制的に次のラベルを使うように変更する
		if (animation.endSelect) animation.ChangeEndLabel();

		// 再生する
		player.startLabel = animation.start;
		// Labels are set before Play so that the new play uses them, and the play type goes back
		// to Normal, undoing any lerp or sync setting.
		player.endLabel = animation.end;
		player.SetPlayType(SSTRPlayer.PlayType.Normal);
		player.Play(anim, animation.playCount, animation.playSetting, animation.startT, animation.endT);
		root.cachedTransform.localPosition = Vector3.zero;
		// makeOffset applies only to requests marked makeMotion; all others are given a zero
		// offset.
		root.setOffset = animation.makeMotion ? makeOffset : Vector3.zero;

		// エフェクトを開放する
		if (_effect) Destroy(_effect.cachedGameObject);
		// Old effects are destroyed on every play that passes the same-request check, even when
		// the new request has no effect.
		if (_bgEf) Destroy(_bgEf.cachedGameObject);

		// エフェクトを再生する
		if (animation.useEf)
		{
			string lr = animation.efLR;
			_effect = CreateEffect(animation.ef, lr, false);
			// The back effect uses the same names with a "B" suffix. CreateEffect returns null if
			// the creator gives nothing back, so either field can end up null.
			_bgEf = CreateEffect(animation.ef + "B", lr + "B", true);
		}

		// ヒット数をセットする
		if (lastHitSet)
		{
			var data = SpriteUserSettingManager.GetUserDataDetail(anim);
			// Counts hits between the request's labels; isLastHit then counts down from this
			// number.
			hitCount = data == null ? 0 : data.GetLabelHitCount(animation.start, animation.end);
		}
		else hitCount = 0;

		// 状態を保持する
		lastAnimation = animation;
		// Stored last, so the same-request check above compares against this play.
		lastPlayCount = animation.playCount;
	}

	// エフェクト作成
	private SpriteEffectController CreateEffect(string efName, string efNameLR, bool isBack)
	{
		// The effect is made by the shared EffectSpriteCreate instance; if none is returned, the
		// method returns null without setting it up.
		var ef = SingleObject<EffectSpriteCreate>.instance.CreateUnitEffect(efName, efNameLR);
		if (!ef) return null;

		// 位置調整
		var trans = ef.cachedTransform;
		trans.parent = cachedTransform;
		// Front effects sit 100 units toward -z and back effects 100 units toward +z, both
		// parented to this transform.
		trans.localPosition = (isBack ? Vector3.forward : Vector3.back) * 100f;
		trans.localScale = Vector3.one;
		trans.localRotation = Quaternion.identity;

		// レンダーキュー調整
		ef.SetRenderQueue(_renderQueue);
		ef.SetLayer(cachedGameObject.layer);
		// Syncs the effect's player to this player, then starts it.
		ef.SetSyncPlayer(this);
		ef.PlayEffect();
		return ef;
	}

	/// <summary>演出破棄時</summary>
	protected virtual void OnDestroy()
	{
		// 参照を解除しておく
		lastAnimation = null;
		// The destroy callback runs at most once, because it is cleared right after the call.
		if (destroyEndCall != null)
		{
			destroyEndCall();
			destroyEndCall = null;
		}
		_parentLink = null;
		root = null;
		player = null;
	}

	#region Callback
	/// <summary>スプライトスタジオのユーザーデータメソッド（中継地点）</summary>
	protected virtual void FunctionUserData(string value)
	{
		// 無かったら処理しない
		if (string.IsNullOrEmpty(value)) return;

		// オブジェクトに登録されていてならば呼ばれる
		SpriteUserSettingManager.SetUserTextCall(value, this);

	}

	// ヒットコールバック設定
	public void SetHitCallBack(Func<CharacterUnit, 
		SpriteUserSettingManager.HitType, string, bool, bool> callback) 
	{ hitCallBack = callback; }
	// モーション上書き設定
	public void SetHitMotionCallBack(Func<SpriteUserSettingManager.HitType, string, bool, bool> callback)
	{ hitMotionCallBack = callback; }
	// 一時停止コールバック
	public void SetHitPlayCallBack(Action<string, float, float> callback) { hitPlayCallBack = callback; }
	// カットイン用コールバック
	public void SetCutInCallBack(Action callback) { cutinCallBack = callback; }
	// 吹き飛ばし用コールバック
	public void SetBlowCallBack(Action callback) { blowCallBack = callback; }

	// 墨ブラー起動
	public void SetSumiBlurOnCallback(Action<SpriteUserSettingManager.SumiData> callback) { sumiBlurOnCallback = callback; }
	// 墨ブラー停止
	public void SetSumiBlurOffCallback(Action callback) { sumiBlurOffCallback = callback; }
	// 墨はね発動
	public void SetSumiDamageSplashCallerCallback(Action<SpriteUserSettingManager.SumiData> callback) { sumiDamageSplashCallerCallback = callback; }
	// 墨ダメージはね起動
	public void SetSumiDamageSplashTargetCallback(Action<SpriteUserSettingManager.SumiData, bool> callback) { sumiDamageSplashTargetCallback = callback; }
	// ボス演出
	public void SetBossAnimationCallback(Action<SpriteUserSettingManager.BossData> callback) { bossAnimationCallback = callback; }
	// ボスダメージ
	public void SetBossDamageCallback(Action callback) { bossDamageCallback = callback; }

	/// <summary>
	/// Returns false when no delegate is set; otherwise it returns the delegate's own answer.
	/// </summary>
	public bool HitCallBack(CharacterUnit caller, SpriteUserSettingManager.HitType hitType, string endLabel, bool lastHit)
	{
		if (hitCallBack == null) return false;
		return hitCallBack(caller, hitType, endLabel, lastHit);
	}
	public bool HitMotionCallBack(SpriteUserSettingManager.HitType hitType, string endLabel, bool lastHit)
	{
		if (hitMotionCallBack == null) return false;
		return hitMotionCallBack(hitType, endLabel, lastHit);
	}
	public void HitPlayCallBack(string endLabel, float startTime, float stopTime) 
	{
		if (hitPlayCallBack == null) return; 
		hitPlayCallBack(endLabel, startTime, stopTime); 
	}

	// カットインコールバック済みにする
	public void CutInCallBack()
	{
		// A one-shot call: the delegate is cleared after the first call whether or not it was set.
		if (cutinCallBack != null) cutinCallBack();
		cutinCallBack = null;
	}

	// 吹き飛ばしコールバック済みにする
	public void BlowCallBack()
	{
		if (blowCallBack != null) blowCallBack();
		blowCallBack = null;
	}
	/// <summary>レア判定</summary>
	public bool isRare() { return rare; }
	/// <summary>最後のヒットか</summary>
	public bool isLastHit() { return (--hitCount) == 0; }
	/// <summary>演出データが反転しているかを決める</summary>
	public void SetReverse(bool reverse) { this.reverse = reverse; }
	/// <summary>演出データが反転しているかを取得する</summary>
	public bool GetReverse() { return reverse; }

	/// <summary>墨ブラー起動</summary>
	public void SumiBlurOnCallback(SpriteUserSettingManager.SumiData sumiData) { if (sumiBlurOnCallback != null) sumiBlurOnCallback(sumiData); }
	/// <summary>墨ブラー停止</summary>
	public void SumiBlurOffCallback() { if (sumiBlurOffCallback != null) sumiBlurOffCallback(); }
	/// <summary>墨はね発動</summary>
	public void SumiDamageSplashCallerCallback(SpriteUserSettingManager.SumiData sumiData) { if (sumiDamageSplashCallerCallback != null) sumiDamageSplashCallerCallback(sumiData); }
	/// <summary>墨ダメージはね起動</summary>
	public void SumiDamageSplashTargetCallback(SpriteUserSettingManager.SumiData sumiData, bool isFlipX) { if (sumiDamageSplashTargetCallback != null) sumiDamageSplashTargetCallback(sumiData, isFlipX); }
	/// <summary>ボス演出</summary>
	public void BossAnimationCallback(SpriteUserSettingManager.BossData bossData) { if (bossAnimationCallback != null) bossAnimationCallback(bossData); }
	/// <summary>ボスダメージ</summary>
	public void BossDamageCallback() { if (bossDamageCallback != null) bossDamageCallback(); }
	#endregion
}

/// <summary>エフェクトを制御するクラス</summary>
public class SpriteEffectController : SpriteController
{
	/// <summary>
	/// Records the count from the last effect play; 0 makes isPlayLoop true.
	/// </summary>
	private int playCount;
	public System.Nullable<Color> mulColor
	{
		set
		{
			// The three color setters share one root call, so each overwrites the others. Null
			// resets to a white multiply with no addition, and mixColor uses a black multiply plus
			// the value as the addition.
			if (value.HasValue) root.SetColorAndAddition((Color)value, Color.clear);
			else root.SetColorAndAddition(Color.white, Color.clear);
		}
	}
	public System.Nullable<Color> addColor
	{
		set
		{
			if (value.HasValue) root.SetColorAndAddition(Color.white, (Color)value);
			else root.SetColorAndAddition(Color.white, Color.clear);
		}
	}
	public System.Nullable<Color> mixColor
	{
		set
		{
			if (value.HasValue) root.SetColorAndAddition(Color.black, (Color)value);
			else root.SetColorAndAddition(Color.white, Color.clear);
		}
	}

	/// <summary>ループ中か</summary>
	public override bool isPlayLoop() { return playCount == 0; }


	/// <summary>指定したテクスチャに差し代える</summary>
	public void TextureChange(int index, Texture2D tex) { root.SetTexture(index, tex); }
	/// <summary>再生フレームをオフセットする</summary>
	public void OffsetFrame(int frame) { player.offsetFrame = frame; }

	/// <summary>今再生しているラベル区間の時間を求める</summary>
	public float GetCurrentLabelTime()
	{
		// Uses whatever labels the player currently holds, including ones set by SetIndexLabel.
		return GetLabelTime(player.startLabel, player.endLabel);
	}

	/// <summary>指定したラベルの時間を求める</summary>
	public float GetLabelTime(string startLabel, string endLabel)
	{
		// 時間取得
		var ld = player.animeData;
		float e = ld.GetLabelTime(endLabel);
		float s = ld.GetLabelTime(startLabel);
		// A missing end label counts as the full length and a missing start as 0; a start at 0.5
		// with no end label in a 2.0 animation gives 1.5.
		return (e < 0 ? ld.length : e) - (s < 0 ? 0 : s);
	}

	/// <summary>トータルタイムを求める</summary>
	public float GetTimeLength() { return player.animeData.length; }

	/// <summary>エフェクトを再生する</summary>
	public void PlayEffect() { PlayEffect(string.Empty, string.Empty, 1, false); }
	/// <summary>エフェクトを再生する</summary>
	/// <param name="loop">ループさせるかどうか</param>
	public void PlayEffect(bool loop, bool isRandomTime = false) { PlayEffect(string.Empty, string.Empty, loop ? 0 : 1, isRandomTime); }
	/// <summary>エフェクトを再生する</summary>
	public void PlayEffect(int count) { PlayEffect(string.Empty, string.Empty, count, false); }
	/// <summary>エフェクトを再生する</summary>
	public void PlayEffect(string start, string end) { PlayEffect(start, end, 1, false); }
	/// <summary>エフェクトを再生する</summary>
	/// <param name="loop">ループさせるかどうか</param>
	public void PlayEffect(string start, string end, bool loop, bool isRandomTime = false) { PlayEffect(start, end, loop ? 0 : 1, isRandomTime); }
	/// <summary>エフェクトを再生する</summary>
	public void PlayEffect(string start, string end, int count, bool isRandomTime = false)
	{
		player.startLabel = start;
		player.endLabel = end;
		// No new animation data is passed, only labels and a count, where 0 means loop.
		player.Play(null, count, isRandomTime);
		playCount = count;
	}
	/// <summary>先頭から再生する</summary>
	public void SetPlayFirst() { playCount = player.playCountOrder = 1; }

	/// <summary>レジスタのキャッシュを使わない</summary>
	public void SetNoCache() { isCache = false; }

	/// <summary>指定したラベルを一つづつ検索、再生する</summary>
	public void PlayEffectLabelNext(ref int index) { PlayEffectLabelNext(ref index, false, false); }
	/// <summary>指定したラベルを一つづつ検索、再生する</summary>
	public void PlayEffectLabelNext(ref int index, bool isLoop) { PlayEffectLabelNext(ref index, isLoop, false); }
	/// <summary>指定したラベルを一つづつ検索、再生する</summary>
	public void PlayEffectLabelNext(ref int index, bool isLoop, bool isRandomTime)
	{
		// 演出データが存在しないときはそのまま再生処理
		if (player.animeData == null)
		{
			PlayEffect(string.Empty, string.Empty, isLoop ? 0 : 1, isRandomTime);
			return;
		}

		SSTRData.LabelData[] labels = player.animeData.labels;
		int max = labels.Length;

		// ラベルが無いときはそのまま再生処理
		if (max == 0)
		{
			PlayEffect(string.Empty, string.Empty, isLoop ? 0 : 1, isRandomTime);
			return;
		}
		// An index above the label count wraps to 0. Index 0 plays from the start to label 0, k
		// plays label k-1 to label k, and max plays the last label to the end. With labels A and
		// B, indices 0 to 3 give start→A, A→B, B→end, then back to start→A.
		if (max < index) index = 0;
		player.startLabel = (index != 0 ? labels[index - 1].label : string.Empty);
		player.endLabel = (max != index ? labels[index].label : string.Empty);

		// 再生処理・次再生ラベル
		player.Play(null, isLoop ? 0 : 1, isRandomTime);
		// The count is read back from the player instead of the requested value, and then the
		// caller's index is advanced.
		playCount = player.playCountOrder;
		++index;
	}

	/// <summary>指定したラベルを時間区切りにする</summary>
	public void SetIndexLabel(int index)
	{
		if (player.animeData == null)
		{
			player.startLabel = string.Empty;
			player.endLabel = string.Empty;
			return;
		}

		SSTRData.LabelData[] labels = player.animeData.labels;
		int max = labels.Length;

		// ラベルが無いときはそのまま再生処理
		if (max == 0)
		{
			player.startLabel = string.Empty;
			player.endLabel = string.Empty;
			return;
		}
		// Uses the same index-to-segment mapping as PlayEffectLabelNext but does not play or
		// advance the index.
		if (max < index) index = 0;
		player.startLabel = (index != 0 ? labels[index - 1].label : string.Empty);
		player.endLabel = (max != index ? labels[index].label : string.Empty);
	}

	/// <summary>ヒット判定</summary>
	public void SetHit()
	{
		var data = SpriteUserSettingManager.GetUserDataDetail(player.animeData);
		// Recounts hits for the player's current labels, giving 0 when no user data exists.
		hitCount = data == null ? 0 : data.GetLabelHitCount(player.startLabel, player.endLabel);
	}

	/// <summary>ラベルデータがある？</summary>
	public bool IsLabelData() { return player.animeData != null && player.animeData.labels.Any(); }

	/// <summary>割合判定型再生に切り替える</summary>
	public void ChangePlayStyle_Lerp(float t)
	{
		// Lerp is used only when t already lies in 0..1, because Clamp01 leaves it unchanged; t =
		// 1.5 keeps Normal, though the ratio is still passed to the player.
		player.SetPlayType(Mathf.Clamp01(t) == t ? SSTRPlayer.PlayType.Lerp : SSTRPlayer.PlayType.Normal);
		player.SetLerpT(t);
	}

	/// <summary>アップデート処理</summary>
	void Update() { DefaultUpdate(); }

	/// <summary>
	/// Takes the first SSController among the children, inactive ones included.
	/// </summary>
	public void CloneSet() { SetRoot(GetComponentsInChildren<SSController>(true)[0]); }

	// レジスタのキャッシュ
	private bool isCache = true;

	/// <summary>コンポーネントから直接ルートを送る方法</summary>
	public void SendConstroller(Action<SSController> callback)
	{
		// Hands the root to the callback only when both the callback and the root exist.
		if (callback == null || root == null) return;
		callback(root);
	}

	/// <summary>
	/// Pooling has to run before base.OnDestroy, which sets root to null; it is skipped after
	/// SetNoCache or when no EffectSpriteCreate instance exists.
	/// </summary>
	protected override void OnDestroy()
	{
		// キャッシュする
		if (isCache && SingleObject<EffectSpriteCreate>.isInstance) SingleObject<EffectSpriteCreate>.instance.PoolCache(root);
		base.OnDestroy();
	}

	/// <summary>
	/// Implements GameManager.ILostData with no behaviour: each member does nothing, and LostUpdate
	/// always returns false.
	/// </summary>
	public class FadeOutEffect : GameManager.ILostData
	{
		public void UpdateReset() { }
		public bool LostUpdate() { return false; }
		public void Trash() { }
	}
}

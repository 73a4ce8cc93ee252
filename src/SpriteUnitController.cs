/*
 * Drives one battle unit's SpriteStudio animation. Each motion is the label range from "name" to
 * "name_end" inside the current anime data, cached as an AnimRef per name and rebuilt whenever the
 * anime data changes. The class also switches trans_ and base_ parts for transformation and folds
 * a StateColor bit mask into multiply and add colors. The blind-linked effect's visibility is
 * updated in BattleLateUpdate, and only after the Blind bit has changed. Bone positions fall back
 * to the unit's own transform when there is no root or no matching bone.
 */
using UnityEngine;
using System.Collections.Generic;
using SpriteStudioForUnity;

/// <summary>
/// バトルユニットのスプライト制御
/// モーションは一つの演出データの中で「モーション名」～「モーション名_end」のラベル区間として持つ
/// </summary>
public class SpriteUnitController : SpriteController
{
	private const string cStand = "stand";
	private const string cMove = "move";
	private const string cMoveStart = "move_start";
	private const string cMoveUnique = "move_unique";
	private const string cChain = "chain";
	private const string cAttack = "attack";
	private const string cAttackChain = "attack_chain";
	private const string cHit = "hit";
	private const string cExWait = "_wait";
	private const string cExMake = "_make";
	private const string cTransNode = "trans_";
	private const string cBaseNode = "base_";

	/// <summary>
	/// Each array is passed whole to GetBoneNode. When no bone is found, BoneTransform returns the
	/// unit's own transform instead.
	/// </summary>
	private static readonly string[] cHeadBones = { "head", "Head" };
	private static readonly string[] cWaistBones = { "waist", "Waist", "body" };
	private static readonly string[] cCameraBones = { "camera", "Camera" };

	public Texture2D cutInIcon;
	public Texture2D rareCutInIcon;
	public Texture2D chainIcon;

	private CharacterUnit _owner;
	private Dictionary<string, AnimRef> motions = new Dictionary<string, AnimRef>();
	private int _exId;
	private bool exCounter;
	private bool attachCtrl;
	private bool transNode;
	private StateColor stateMask = StateColor.None;
	private SpriteEffectController blindLink;
	private bool blindChanged;

	public CharacterUnit owner { get { return _owner; } }
	public SSTRData animeData { get { return player ? player.animeData : null; } }
	public int exId { get { return _exId; } }
	/// <summary>他の演出に合わせてヒットモーションを動かしているか</summary>
	public bool isAttachCtrl { get { return attachCtrl; } }

	public Vector3 headPosition { get { return BonePosition(cHeadBones); } }
	public Vector3 waistPosition { get { return BonePosition(cWaistBones); } }
	public Transform waistTransform { get { return BoneTransform(cWaistBones); } }
	public Transform cameraTransform { get { return BoneTransform(cCameraBones); } }

	public void SetOwner(CharacterUnit unit) { _owner = unit; }
	public void SetRare(bool rare) { this.rare = rare; }

	//---------------------------------------//
	//               モーション               //
	//---------------------------------------//
	private string exName { get { return (exCounter ? "counter" : "ex") + _exId; } }

	private AnimRef Motion(string name, int playCount)
	{
		AnimRef a;
		// The cache is used only if the entry was built for the current animeData. On a hit, the
		// stored playCount is kept and the argument is ignored.
		if(!motions.TryGetValue(name, out a) || a.animation_l != animeData) {
			// For example, "attack" covers the labels "attack" through "attack_end".
			motions[name] = a = new AnimRef(animeData, name, name + "_end", playCount);
		}
		return a;
	}

	private void Play(string name, int playCount, bool lastHitSet)
	{
		// Every plain motion clears attachCtrl; only the three-argument PlayHit sets it.
		attachCtrl = false;
		PlayAnimation(Motion(name, playCount), false, lastHitSet);
	}

	public void PlayStand() { Play(cStand, 0, false); }
	public void PlayMove() { Play(cMove, 0, false); }
	public void PlayMoveStart() { Play(cMoveStart, 1, false); }
	public void PlayMoveUnique() { Play(cMoveUnique, 0, false); }
	public void PlayChain() { Play(cChain, 0, false); }
	/// <summary>
	/// Attack motions pass play count 1 and lastHitSet true. Stand, move and chain pass 0 and
	/// false.
	/// </summary>
	public void PlayAttack() { Play(cAttack, 1, true); }
	public void PlayAttackChain() { Play(cAttackChain, 1, true); }
	/// <summary>
	/// With exId 2, this plays "ex2_wait"; with exCounter set it plays "counter2_wait" instead.
	/// </summary>
	public void PlayEx_Wait() { Play(exName + cExWait, 0, false); }
	public void PlayEx_Action()
	{
		attachCtrl = false;
		var ex = GetExAnimation();
		// Recomputed on every play, because SetExIndex can change which ex label range exName
		// points at.
		ex.makeMotion = isExMakeMotion();
		PlayAnimation(ex, true, true);
	}

	/// <summary>ヒットモーション（stop なら endLabel で止め、次のヒットを待つ）</summary>
	public void PlayHit(string endLabel, bool stop)
	{
		attachCtrl = false;
		var hit = Motion(cHit, 1);
		// For example, PlayHit("hit_mid", true) ends at "hit_mid", while stop false or an empty
		// label ends at "hit_end". The end is written onto the cached AnimRef and stays until the
		// next PlayHit.
		hit.end = stop && !string.IsNullOrEmpty(endLabel) ? endLabel : cHit + "_end";
		PlayAnimation(hit, true, false);
	}

	public void PlayHit(bool stop) { PlayHit(string.Empty, stop); }

	/// <summary>攻撃側の演出に合わせて、ヒットモーションの一部を再生する</summary>
	public void PlayHit(string endLabel, float startTime, float stopTime)
	{
		var hit = Motion(cHit, 1);
		hit.end = string.IsNullOrEmpty(endLabel) ? cHit + "_end" : endLabel;
		hit.startT = startTime;
		hit.endT = stopTime;
		PlayAnimation(hit, true, false);
		// The AnimRef is cached and shared, so the partial range is restored to 0 through 1 right
		// after starting. The end label is not restored.
		hit.startT = 0.0f;
		hit.endT = 1.0f;
		// Set after PlayAnimation and cleared by every other play method. It stays true only while
		// this synced hit is the latest motion.
		attachCtrl = true;
	}

	public void GetMoveTime(out float start, out float end) { Motion(cMove, 0).GetTime(out start, out end); }
	/// <summary>
	/// This reads the range of the move_start motion.
	/// </summary>
	public void GetUniqueMoveTime(out float start, out float end) { Motion(cMoveStart, 1).GetTime(out start, out end); }

	public int GetAttackHitCount() { return Motion(cAttack, 1).GetHitCount(); }
	public int GetChainAttackHitCount() { return Motion(cAttackChain, 1).GetHitCount(); }
	public int GetExAttackHitCount() { return GetExAnimation().GetHitCount(); }

	public AnimRef GetExAnimation() { return Motion(exName, 1); }

	/// <summary>使う奥義モーションの番号（0:スキル 1:奥義）</summary>
	public void SetExIndex(int index, bool exCounter)
	{
		// Together with exCounter, this picks the label prefix: "ex" plus index, or "counter" plus
		// index.
		_exId = index;
		this.exCounter = exCounter;
	}

	/// <summary>奥義が生成モーション（相手の前まで出て行う）か</summary>
	public bool isExMakeMotion()
	{
		var data = animeData;
		// A negative label time means the label is missing, so this is true only when, for
		// example, "ex1_make" exists in the data.
		return data != null && 0 <= data.GetLabelTime(exName + cExMake);
	}

	public bool isMultiLabel() { return lastAnimation != null && lastAnimation.multiLabel; }

	//---------------------------------------//
	//                 変身                  //
	//---------------------------------------//
	public void ChangeNode(bool transform) { transNode = transform; }

	/// <summary>変身状態に合わせて、変身用と通常用のパーツを切り替える</summary>
	public void SetNode()
	{
		if(!root) { return; }
		foreach(SSPart p in root.partList) {
			// Parts named trans_… show only while transformed and base_… only while not; other
			// parts are left alone. ChangeNode only stores the flag, and this method applies it.
			if(p.name.StartsWith(cTransNode)) { p.cachedGameObject.SetActive(transNode); }
			else if(p.name.StartsWith(cBaseNode)) { p.cachedGameObject.SetActive(!transNode); }
		}
	}

	//---------------------------------------//
	//              表示の状態                //
	//---------------------------------------//
	public void SetStateMask(StateColor state) { ChangeMask(stateMask | state); }
	/// <summary>
	/// Clears only the given bits; for example, removing Blind from Target|Blind leaves Target.
	/// </summary>
	public void RemoveStateMask(StateColor state) { ChangeMask(stateMask & ~state); }
	public bool IsStateMask(StateColor state) { return (stateMask & state) != 0; }
	public void StateMaskClear() { ChangeMask(StateColor.None); }

	private void ChangeMask(StateColor mask)
	{
		// A change of the blind bit is passed on to the linked effect in BattleLateUpdate.
		blindChanged |= ((stateMask ^ mask) & StateColor.Blind) != 0;
		stateMask = mask;
		UpdateColor();
	}

	private void UpdateColor()
	{
		// Without a root, the mask is stored but no color is applied until the next mask change.
		if(!root) { return; }
		Color mul = Color.white;
		Color add = Color.clear;
		// Order matters. Shadow replaces mul, Translucent then halves alpha, and Blind and
		// PauseLock scale RGB by 0.3 and 0.6. So Shadow|Translucent gives (0,0,0,0.25), and
		// Blind|PauseLock gives RGB 0.18. Target's add replaces Select's add.
		if(IsStateMask(StateColor.Shadow)) { mul = new Color(0.0f, 0.0f, 0.0f, 0.5f); }
		if(IsStateMask(StateColor.Translucent)) { mul.a *= 0.5f; }
		if(IsStateMask(StateColor.Blind)) { mul = new Color(mul.r * 0.3f, mul.g * 0.3f, mul.b * 0.3f, mul.a); }
		if(IsStateMask(StateColor.Select)) { add = new Color(0.2f, 0.2f, 0.2f, 0.0f); }
		if(IsStateMask(StateColor.Target)) { add = new Color(0.3f, 0.3f, 0.0f, 0.0f); }
		if(IsStateMask(StateColor.PauseLock)) { mul = new Color(mul.r * 0.6f, mul.g * 0.6f, mul.b * 0.6f, mul.a); }
		root.SetColorAndAddition(mul, add);
	}

	/// <summary>暗転中は一緒に隠すエフェクト</summary>
	public void SetBlindLinkEffect(SpriteEffectController effect) { blindLink = effect; }

	//---------------------------------------//
	//                 複製                  //
	//---------------------------------------//
	/// <summary>影（移動先表示）として元の向きと変身状態を写す</summary>
	public void CopyShadow(SpriteUnitController ctrl)
	{
		// Copies the facing and transformation state and reapplies the parts. It also matches the
		// render queue and layer, so the shadow draws in the same place in the order.
		reverse = ctrl.reverse;
		transNode = ctrl.transNode;
		SetNode();
		SetRenderQueue(ctrl.GetRenderQueue());
		cachedGameObject.layer = ctrl.cachedGameObject.layer;
	}

	/// <summary>元の位置・大きさ・モーションに合わせ直す</summary>
	public void CopyInit(SpriteUnitController ctrl)
	{
		// The parent is set before the local values, so the local position and scale land in the
		// original's space. The motion cache is not copied; the copy starts from stand.
		cachedTransform.parent = ctrl.cachedTransform.parent;
		cachedTransform.localPosition = ctrl.cachedTransform.localPosition;
		cachedTransform.localScale = ctrl.cachedTransform.localScale;
		reverse = ctrl.reverse;
		_exId = ctrl._exId;
		exCounter = ctrl.exCounter;
		PlayStand();
	}

	//---------------------------------------//
	//                 更新                  //
	//---------------------------------------//
	public void BattleUpdate() { DefaultUpdate(); }

	public void BattleLateUpdate()
	{
		if(!blindChanged) { return; }
		blindChanged = false;
		// Boss parts and fallen units keep their shadow hidden.
		bool view = !IsStateMask(StateColor.Blind) && isActive && !(_owner && (_owner.isBossParts || !_owner.isAlive));
		if(blindLink) { blindLink.SetActive(view); }
	}

	private Transform BoneTransform(string[] names)
	{
		SSPart p = root ? GetBoneNode(names) : null;
		// Falls back to the unit's own transform when there is no root or no matching bone.
		return p ? p.cachedTransform : cachedTransform;
	}

	private Vector3 BonePosition(string[] names) { return BoneTransform(names).position; }
}

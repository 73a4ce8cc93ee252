/*
 * Swaps a buddy pair's front and back units. The drag methods move the dragged unit's icon between
 * the two plate positions. SetChangeBuddy checks whether the pair may swap, swaps them at once and
 * starts an optional in effect. Update finishes the change once the effect is gone and a short
 * wait has passed, then calls endMountCall with the new front unit. changeUnit is the only
 * in-progress state, and it blocks a second change until Update clears it.
 */
using UnityEngine;
using System;
using Object = UnityEngine.Object;

/// <summary>
/// 前衛と後衛の入れ替えの管理クラス
/// アイコンのドラッグ表示と、入れ替えの演出を受け持つ
/// </summary>
public class BattleChangeManager
{
	/// <summary>演出が無い時に入れ替えにかける時間（秒）</summary>
	private const float cChangeTime = 0.3f;

	private Func<SpriteEffectController> inEffectCreate;
	/// <summary>
	/// Told which unit is in front once a change finishes.
	/// </summary>
	private Action<CharacterUnit> endMountCall;

	private CharacterUnit changeUnit;
	private SpriteEffectController inEffect;
	/// <summary>
	/// Counts down from cChangeTime while a change runs.
	/// </summary>
	private float wait;

	public void Initialize()
	{
		changeUnit = null;
		inEffect = null;
		wait = 0.0f;
	}

	public void SetInEffectCreateCall(Func<SpriteEffectController> callback) { inEffectCreate = callback; }
	public void SetEndMountCall(Action<CharacterUnit> callback) { endMountCall = callback; }

	/// <summary>入れ替えの演出中か</summary>
	public bool isChange() { return changeUnit != null; }

	//---------------------------------------//
	//              アイコン操作              //
	//---------------------------------------//
	public void SetDrag(GameManager.BuddyUnit buddy, bool isFront)
	{
		CharacterUnit unit = isFront ? buddy.front : buddy.back;
		// true turns the drag display on, at the unit's own plate position.
		unit.DragBuddy(isFront, true, isFront ? buddy.frontIconP : buddy.backIconP);
	}

	/// <summary>アイコンを相方の方へ rate の割合だけ寄せる</summary>
	public void Drag(GameManager.BuddyUnit buddy, bool isFront, float rate)
	{
		CharacterUnit unit = isFront ? buddy.front : buddy.back;
		Vector3 from = isFront ? buddy.frontIconP : buddy.backIconP;
		Vector3 to = isFront ? buddy.backIconP : buddy.frontIconP;
		// Example: rate 0.5 puts the icon midway between the two plates; Vector3.Lerp clamps rate
		// to the range 0 to 1.
		unit.DragBuddy(isFront, true, Vector3.Lerp(from, to, rate));
	}

	public void ResetDrag(GameManager.BuddyUnit buddy, bool isFront)
	{
		CharacterUnit unit = isFront ? buddy.front : buddy.back;
		// false turns the drag display off.
		unit.DragBuddy(isFront, false, Vector2.zero);
	}

	//---------------------------------------//
	//                入れ替え                //
	//---------------------------------------//
	/// <summary>前衛と後衛を入れ替える（入れ替え封印中は force の時だけ）</summary>
	public bool SetChangeBuddy(GameManager.BuddyUnit buddy, bool force = false)
	{
		// Both slots must be filled, and no change may be running.
		if(buddy == null || !buddy.isFront || !buddy.isBack || isChange()) { return false; }
		// A dead back unit can't come forward.
		if(!buddy.back.isAlive) { return false; }
		if(!force && buddy.front.buff.isChangeBind()) { return false; }

		// The swap itself is immediate; the rest only runs the effect and the wait.
		Swap(buddy);

		// After Swap the former back unit is in front, so it gets the effect and the end callback.
		changeUnit = buddy.front;
		wait = cChangeTime;
		inEffect = inEffectCreate != null ? inEffectCreate() : null;
		// This is Unity's object bool check, so a missing factory or a destroyed effect skips this
		// block.
		if(inEffect) {
			changeUnit.ParentLinkController(inEffect);
			inEffect.cachedTransform.localPosition = changeUnit.viewPosition.FlipY();
			// The effect destroys itself when it finishes playing, which is what Update waits for.
			inEffect.SetPlayEndDestroy(true);
			inEffect.PlayEffect();
		}
		return true;
	}

	/// <summary>演出無しで入れ替える（中断からの再開用）</summary>
	public void NoUpdateChangeBuddy(GameManager.BuddyUnit buddy)
	{
		// No effect and no end callback are involved, and changeUnit stays null.
		if(buddy == null || !buddy.front || !buddy.back) { return; }
		Swap(buddy);
	}

	private void Swap(GameManager.BuddyUnit buddy)
	{
		CharacterUnit oldFront = buddy.front;
		CharacterUnit newFront = buddy.back;

		newFront.mapPosition = oldFront.mapPosition;
		newFront.dir = oldFront.dir;
		// The mount state is read before UnMountController runs, then handed to the new front
		// unit.
		bool mounted = oldFront.isFieldMount;
		oldFront.UnMountController();
		oldFront.mapPosition = GameBattle.GameUtility.BackPosition;
		if(mounted) { newFront.MountController(); }

		buddy.front = newFront;
		buddy.back = oldFront;
		// Flips on every swap, so two swaps restore the original value.
		buddy.change = !buddy.change;

		// The plates trade places as well.
		newFront.cacheTrans.localPosition = buddy.frontIconP;
		newFront.cacheTrans.localScale = buddy.frontIconS;
		oldFront.cacheTrans.localPosition = buddy.backIconP;
		oldFront.cacheTrans.localScale = buddy.backIconS;
	}

	public void Update()
	{
		if(!isChange()) { return; }

		// The wait also runs down while the effect plays, so a long effect ends the change as soon
		// as the effect is gone.
		wait -= Time.deltaTime;
		// The change ends when the in effect has played out, or after a short time without one.
		if(inEffect || 0.0f < wait) { return; }

		CharacterUnit unit = changeUnit;
		// Cleared before the callback, so isChange is already false inside it.
		changeUnit = null;
		if(endMountCall != null) { endMountCall(unit); }
	}

	public void Destroy()
	{
		// Destroys an effect that is still playing, then resets state without calling
		// endMountCall.
		if(inEffect) { Object.Destroy(inEffect.cachedGameObject); }
		Initialize();
	}
}

/*
 * Shows one buff or debuff icon of a battle character with its remaining turn count, and builds
 * the title and turn text for it. The static GetEffectStatus reads a unit's buff state into a
 * Status. SetEffectStatus then adopts that Status, together with the unit's BuffStatus, to set the
 * sprite and the count. After that, UpdateEffectStatus re-reads the live turn count for a few buff
 * types and tells the caller when the effect has run out. GetEffectStatusTitle and
 * GetEffectStatusText format the stored Status for display. The Status object is shared with the
 * caller, so later turn updates change it in place.
 */
using UnityEngine;
using GameBattle;

public class BattleEffectStatus : MonoBehaviour
{
	/// <summary>アイコンスプライト</summary>
	[SerializeField] private UISprite iconSprite;
	/// <summary>残りのターン数</summary>
	[SerializeField] private UILabel turnLabel;

	/// <summary>
	/// Live buff holder of the unit passed to SetEffectStatus; it is null until then, and
	/// UpdateEffectStatus polls it for the current turn count.
	/// </summary>
	private BattleCompute.BuffStatus buffStatus;

	/// <summary>
	/// Chooses which localized template GetEffectStatusText formats the turn count with.
	/// </summary>
	private bool isTimer = false;
	public bool timer { get { return this.isTimer; } set { this.isTimer = value; } }

	/// <summary>
	/// Replaced by the caller's object in SetEffectStatus, so turn updates written by
	/// UpdateEffectTurn are also visible through the caller's reference.
	/// </summary>
	private Status status = new Status();
	public BattleCompute.BuffType GetBuffType() { return this.status.buffType; }
	public int GetTurn() { return this.status.turn; }

	/// <summary>
	/// Snapshot of one effect: remaining turns, a level or amount whose meaning depends on
	/// buffType, and display text used only by CircleChange.
	/// </summary>
	public class Status
	{
		public BattleCompute.BuffType buffType;
		public int turn;
		public int value;
		public string text = string.Empty;

		public Status() { }
		/// <summary>
		/// Clears the numbers and text but keeps buffType; types that GetEffectStatus gives no
		/// value keep whatever value was there before, so this is what zeroes it.
		/// </summary>
		public void Reset()
		{
			this.turn = 0;
			this.value = 0;
			this.text = string.Empty;
		}
	}

	/// <summary>
	/// Copies the turn count from the unit's buff state into status and, where the type has one,
	/// the level or amount too. For CircleChange it stores the localized circle name while the
	/// change is active, else an empty text. Types not listed only get buffType set.
	/// </summary>
	public static void GetEffectStatus(BattleCompute.BuffType buffType, CharacterUnit unit, Status status)
	{
		var a = unit.buff;
		status.buffType = buffType;
		switch (buffType)
		{
			case BattleCompute.BuffType.AtkUp:
				status.turn = a.GetAtkUpTurn();
				status.value = a.GetAtkUpIdx();
				break;
			case BattleCompute.BuffType.Protect:
				status.turn = a.GetProtectTurn();
				status.value = a.GetProtect();
				break;
			case BattleCompute.BuffType.Barrier:
				status.turn = a.GetBarrierTurn();
				status.value = a.GetBarrier();
				break;
			case BattleCompute.BuffType.ScapeGoat:
				status.turn = a.GetScapeGoatTurn();
				status.value = a.GetScapeGoatIdx();
				break;
			case BattleCompute.BuffType.CircleChange:
				status.turn = a.GetCircleChangeTurn();
				status.text = a.isCircleChange() ? ExternalData.instance.GetLanguageData(unit.attackInfo.circle.langId) : string.Empty;
				break;
			case BattleCompute.BuffType.Relief:
				status.turn = a.GetReliefTurn();
				status.value = a.GetReliefIdx();
				break;
			case BattleCompute.BuffType.SpeedUp:
				status.turn = a.GetSpeedUpTurn();
				status.value = a.GetSpeedUpIdx();
				break;
			case BattleCompute.BuffType.TurnHeal:
				status.turn = a.GetTurnHealTurn();
				status.value = a.GetTurnHealValue();
				break;
			case BattleCompute.BuffType.InvalidateAtk:
				status.turn = a.GetInvalidateAtkTurn();
				break;
			case BattleCompute.BuffType.InvalidateSklScrt:
				status.turn = a.GetInvalidateSklScrtTurn();
				break;
			case BattleCompute.BuffType.ResAtkDown:
				status.turn = a.GetResAtkDownTurn();
				status.value = a.GetResAtkDownIdx();
				break;
			case BattleCompute.BuffType.ResSlip:
				status.turn = a.GetResSlipTurn();
				status.value = a.GetResSlipIdx();
				break;
			case BattleCompute.BuffType.ResHealBind:
				status.turn = a.GetResHealBindTurn();
				status.value = a.GetResHealBindIdx();
				break;
			case BattleCompute.BuffType.ResBind:
				status.turn = a.GetResBindTurn();
				status.value = a.GetResBindIdx();
				break;
			case BattleCompute.BuffType.ResSkillBind:
				status.turn = a.GetResSkillBindTurn();
				status.value = a.GetResSkillBindIdx();
				break;
			case BattleCompute.BuffType.ResChangeBind:
				status.turn = a.GetResChangeBindTurn();
				status.value = a.GetResChangeBindIdx();
				break;
			case BattleCompute.BuffType.ResChakraBind:
				status.turn = a.GetResChakraBindTurn();
				status.value = a.GetResChakraBindIdx();
				break;
			case BattleCompute.BuffType.AtkDown:
				status.turn = a.GetAtkDownTurn();
				status.value = a.GetAtkDownIdx();
				break;
			case BattleCompute.BuffType.Slip:
				status.turn = a.GetSlipTurn();
				status.value = a.GetSlipIdx();
				break;
			case BattleCompute.BuffType.SpeedDown:
				status.turn = a.GetSpeedDownTurn();
				status.value = a.GetSpeedDownIdx();
				break;
			case BattleCompute.BuffType.HealBind:
				status.turn = a.GetHealBind();
				break;
			case BattleCompute.BuffType.Bind:
				status.turn = a.GetBind();
				break;
			case BattleCompute.BuffType.SkillBind:
				status.turn = a.GetSkillBind();
				break;
			case BattleCompute.BuffType.ChangeBind:
				status.turn = a.GetChangeBind();
				break;
			case BattleCompute.BuffType.ChakraBind:
				status.turn = a.GetChakraBind();
				break;
		}
	}

	/// <summary>
	/// Adopts status by reference and keeps the unit's buff state for polling. Icon and label are
	/// shown only when turn is above 0; turn 0 hides both while still setting the sprite and the
	/// text "0". The sprite name is looked up by the enum's integer value, so BuffIconName must
	/// list icons in BuffType order.
	/// </summary>
	public void SetEffectStatus(Status status, CharacterUnit unit)
	{
		this.status = status;
		this.buffStatus = unit.buff;
		var active = 0 < status.turn;
		this.iconSprite.enabled = active;
		this.turnLabel.enabled = active;
		this.iconSprite.spriteName = BattleCompute.BuffStatus.BuffIconName[(int)status.buffType];
		this.turnLabel.targetLanguage = GameManager.instance.cachedGameObject;
		this.turnLabel.text = status.turn.ToString();
	}

	/// <summary>
	/// Returns true when the effect has ended or there is nothing to poll. For Relief, SpeedUp,
	/// SpeedDown, Bind and SkillBind it re-reads the live turn count and ends the effect at 0 or
	/// less. Every other type returns false and keeps its turn text unchanged.
	/// </summary>
	public bool UpdateEffectStatus()
	{
		if (this.buffStatus == null)
		{
			return true;
		}
		// Set on every poll, including for types whose turn count is not re-read.
		this.turnLabel.color = GameUtility.cOrange;
		var i = this.status.buffType;
		switch (i)
		{
			case BattleCompute.BuffType.Relief:
				return this.UpdateEffectTurn(this.buffStatus.GetReliefTurn());
			case BattleCompute.BuffType.SpeedUp:
				return this.UpdateEffectTurn(this.buffStatus.GetSpeedUpTurn());
			case BattleCompute.BuffType.SpeedDown:
				return this.UpdateEffectTurn(this.buffStatus.GetSpeedDownTurn());
			case BattleCompute.BuffType.Bind:
				return this.UpdateEffectTurn(this.buffStatus.GetBind());
			case BattleCompute.BuffType.SkillBind:
				return this.UpdateEffectTurn(this.buffStatus.GetSkillBind());
		}
		return false;
	}

	/// <summary>
	/// Stores turn in both status and the label, hides only the label once it has run out, and
	/// reports expiry. Turn 2 shows "2" and returns false; turn 0 hides the label and returns true.
	/// The icon stays as it was.
	/// </summary>
	private bool UpdateEffectTurn(int turn)
	{
		this.turnLabel.text = (this.status.turn = turn).ToString();
		var active = 0 < this.status.turn;
		this.turnLabel.enabled = active;
		return !active;
	}

	/// <summary>
	/// Hides the icon and label and blanks the text, but keeps status and buffStatus, so later
	/// UpdateEffectStatus calls still poll and can show the label again.
	/// </summary>
	public void ResetEffectStatus()
	{
		this.iconSprite.enabled = false;
		this.turnLabel.enabled = false;
		this.turnLabel.text = string.Empty;
	}

	public void SetPosition(Vector3 position)
	{
		this.iconSprite.cachedTransform.localPosition = position;
	}

	/// <summary>
	/// Builds the title: the type's label plus a percentage, a raw amount or text, depending on
	/// type, or an empty string for an unlisted type. Rates are clamped at 0 before being scaled by
	/// 100 and rounded.
	/// </summary>
	public string GetEffectStatusTitle()
	{
		int percent;
		switch (this.status.buffType)
		{
			case BattleCompute.BuffType.AtkUp:
				// The rate is a multiplier, so 1 is subtracted: a rate of 1.25 gives 25％.
				percent = Mathf.RoundToInt(Mathf.Max(0.0f, BattleCompute.BuffStatus.gGetAtkUpRate(this.status.value) - 1.0f) * 100);
				return string.Format("{0} {1}％", GameUtility.AtkUpLabel, percent);
			case BattleCompute.BuffType.Protect:
				return string.Format("{0} {1}", GameUtility.ProtectLabel, this.status.value);
			case BattleCompute.BuffType.Barrier:
				return string.Format("{0} {1}", GameUtility.BarrierLabel, this.status.value);
			case BattleCompute.BuffType.ScapeGoat:
				// The rate is already the fraction itself: 0.3 gives 30％.
				percent = Mathf.RoundToInt(Mathf.Max(0.0f, BattleCompute.BuffStatus.gGetScapeGoatRate(this.status.value)) * 100);
				return string.Format("{0} {1}％", GameUtility.ScapeGoatLabel, percent);
			case BattleCompute.BuffType.CircleChange:
				return string.Format("{0} {1}", GameUtility.CircleChangeLabel, this.status.text);
			case BattleCompute.BuffType.Relief:
				percent = Mathf.RoundToInt(Mathf.Max(0.0f, BattleCompute.BuffStatus.gGetReliefRate(this.status.value)) * 100);
				return string.Format("{0} {1}％", GameUtility.ReliefLabel, percent);
			case BattleCompute.BuffType.SpeedUp:
				percent = Mathf.RoundToInt(Mathf.Max(0.0f, BattleCompute.BuffStatus.gGetSpeedUpRate(this.status.value) - 1.0f) * 100);
				return string.Format("{0} {1}％", GameUtility.SpeedUpLabel, percent);
			case BattleCompute.BuffType.TurnHeal:
				return string.Format("{0} {1}", GameUtility.TurnHealLabel, this.status.value);
			case BattleCompute.BuffType.InvalidateAtk:
				return string.Format("{0}", GameUtility.InvalidateAtkLabel);
			case BattleCompute.BuffType.InvalidateSklScrt:
				return string.Format("{0}", GameUtility.InvalidateSklScrtLabel);
			case BattleCompute.BuffType.ResAtkDown:
				percent = Mathf.RoundToInt(Mathf.Max(0.0f, BattleCompute.BuffStatus.gGetResistRate(this.status.value)) * 100);
				return string.Format("{0} {1}％", GameUtility.ResAtkDownLabel, percent);
			case BattleCompute.BuffType.ResSlip:
				percent = Mathf.RoundToInt(Mathf.Max(0.0f, BattleCompute.BuffStatus.gGetResistRate(this.status.value)) * 100);
				return string.Format("{0} {1}％", GameUtility.ResSlipLabel, percent);
			case BattleCompute.BuffType.ResHealBind:
				percent = Mathf.RoundToInt(Mathf.Max(0.0f, BattleCompute.BuffStatus.gGetResistRate(this.status.value)) * 100);
				return string.Format("{0} {1}％", GameUtility.ResHealBindLabel, percent);
			case BattleCompute.BuffType.ResBind:
				percent = Mathf.RoundToInt(Mathf.Max(0.0f, BattleCompute.BuffStatus.gGetResistRate(this.status.value)) * 100);
				return string.Format("{0} {1}％", GameUtility.ResBindLabel, percent);
			case BattleCompute.BuffType.ResSkillBind:
				percent = Mathf.RoundToInt(Mathf.Max(0.0f, BattleCompute.BuffStatus.gGetResistRate(this.status.value)) * 100);
				return string.Format("{0} {1}％", GameUtility.ResSkillBindLabel, percent);
			case BattleCompute.BuffType.ResChangeBind:
				percent = Mathf.RoundToInt(Mathf.Max(0.0f, BattleCompute.BuffStatus.gGetResistRate(this.status.value)) * 100);
				return string.Format("{0} {1}％", GameUtility.ResChangeBindLabel, percent);
			case BattleCompute.BuffType.ResChakraBind:
				percent = Mathf.RoundToInt(Mathf.Max(0.0f, BattleCompute.BuffStatus.gGetResistRate(this.status.value)) * 100);
				return string.Format("{0} {1}％", GameUtility.ResChakraBindLabel, percent);
			case BattleCompute.BuffType.AtkDown:
				// The rate is the multiplier that remains, so the shown cut is 1 minus it: 0.8
				// gives 20％.
				percent = Mathf.RoundToInt(Mathf.Max(0.0f, 1.0f - BattleCompute.BuffStatus.gGetAtkDownRate(this.status.value)) * 100);
				return string.Format("{0} {1}％", GameUtility.AtkDownLabel, percent);
			case BattleCompute.BuffType.Slip:
				percent = Mathf.RoundToInt(Mathf.Max(0.0f, BattleCompute.BuffStatus.gGetSlipRate(this.status.value)) * 100);
				return string.Format("{0} {1}％", GameUtility.SlipLabel, percent);
			case BattleCompute.BuffType.SpeedDown:
				percent = Mathf.RoundToInt(Mathf.Max(0.0f, 1.0f - BattleCompute.BuffStatus.gGetSpeedDownRate(this.status.value)) * 100);
				return string.Format("{0} {1}％", GameUtility.SpeedDownLabel, percent);
			case BattleCompute.BuffType.HealBind:
				return string.Format("{0}", GameUtility.HealBindLabel);
			case BattleCompute.BuffType.Bind:
				return string.Format("{0}", GameUtility.BindLabel);
			case BattleCompute.BuffType.SkillBind:
				return string.Format("{0}", GameUtility.SkillBindLabel);
			case BattleCompute.BuffType.ChangeBind:
				return string.Format("{0}", GameUtility.ChangeBindLabel);
			case BattleCompute.BuffType.ChakraBind:
				return string.Format("{0}", GameUtility.ChakraBindLabel);
		}
		return string.Empty;
	}

	public string GetEffectStatusText()
	{
		// The localized template receives the remaining turn count as its {0} argument.
		return string.Format(ExternalData.instance.GetLanguageData(this.isTimer ? "common_name_532" : "system_414"), this.status.turn);
	}
}

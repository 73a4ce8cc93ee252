/*
 * Holds the per-frame logic of a debug screen for granting characters, together with several small
 * pages and their serializable data. PageAddChara.Update polls text fields for id, level, ability
 * count, luck, bonus stats, ex-limit count and copy count; it parses and clamps each one, writes
 * the clamped value back, and refreshes labels, icons and charts whenever the id changes or
 * updateState is set. Each page reports the transit modes it serves through isOnTransitMode.
 * PageListExtending.Open stores its parameters before transiting, and Start then runs a coroutine
 * that issues a chain of extension requests. DataPageModBookParam lays out units 25 per page.
 */
using Net;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class DebugAPIPageManager : ManagerPageBase
{
	private partial class PageAddChara : PageBase
	{
		/// <summary>
		/// Runs every frame. Order matters: the id block must rebuild unit and charaMaxValue before
		/// the later field blocks clamp against them. A field whose text fails to parse still gets
		/// zeroed, because TryParse writes its out argument; its branch is simply skipped.
		/// </summary>
		public override void Update()
		{
			base.Update();
			// Keeps the attack and HP display live each frame once a valid unit is loaded, so
			// level or stat edits show up without a full refresh.
			if (pageAddCharaParam.inputCharaId.value != string.Empty && pageAddCharaParam.addCharaData != null && pageAddCharaParam.unit != null && pageAddCharaParam.unit.id > 0)
			{
				CharaAttackHp_Display();
			}
			if (oldInputCharaName != pageAddCharaParam.inputCharaName.value)
			{
				oldInputCharaName = pageAddCharaParam.inputCharaName.value;
			}
			// A full refresh happens when updateState is raised or when the id text no longer
			// matches the stored chara_id. Once parsing stores the new id, the texts match again,
			// so a changed id normally triggers a single rebuild.
			if (pageAddCharaParam.updateState || (pageAddCharaParam.inputCharaId.value != string.Empty && pageAddCharaParam.addCharaData.chara_id.ToString() != pageAddCharaParam.inputCharaId.value))
			{
				if (uint.TryParse(pageAddCharaParam.inputCharaId.value, out pageAddCharaParam.addCharaData.chara_id))
				{
					// An id of 0, including the zero written by a failed parse, leaves the whole
					// of Update early. The later field and auto-repeat blocks are skipped for that
					// frame and updateState stays set.
					if (pageAddCharaParam.addCharaData.chara_id < 1)
					{
						return;
					}
					Color32 color = new Color32(246, 229, 186, byte.MaxValue);
					Color32 color2 = new Color32(byte.MaxValue, 162, 62, byte.MaxValue);
					// statusMode picks which battle mode the unit is read for: Normal when false,
					// League when true. It also picks the tint of both window backgrounds and the
					// caption text.
					if (!pageAddCharaParam.statusMode)
					{
						pageAddCharaParam.unit = mpb.ed.GetUnit(pageAddCharaParam.addCharaData.chara_id, GameConfig.BattleMode.Normal);
						pageAddCharaParam.windowBg.color = color;
						pageAddCharaParam.skillWindowBg.color = Color.white;
						pageAddCharaParam.statusTypeLabel.text = "通常任務ステータス";
					}
					else
					{
						GameConfig.BattleMode battleMode = GameConfig.BattleMode.League;
						// The League lookup first resolves the Normal unit, then uses that unit's
						// chara_id to fetch the League variant. A null Normal unit therefore fails
						// here before any League lookup happens.
						CharaData targetChara = new CharaData(mpb.ed.GetUnit(pageAddCharaParam.addCharaData.chara_id, GameConfig.BattleMode.Normal));
						Unit unit = mpb.ed.GetUnit(targetChara.chara_id, battleMode);
						pageAddCharaParam.unit = unit;
						pageAddCharaParam.windowBg.color = color2;
						pageAddCharaParam.skillWindowBg.color = new Color32(byte.MaxValue, 180, 84, byte.MaxValue);
						pageAddCharaParam.statusTypeLabel.text = "忍界武闘場ステータス";
					}
					// The caution label appears when no unit was found or the unit's albumId is 0;
					// the rest of the refresh can still run in the second case.
					if (pageAddCharaParam.unit == null || pageAddCharaParam.unit.albumId == 0)
					{
						pageAddCharaParam.cautionLabel.enabled = true;
					}
					else
					{
						pageAddCharaParam.cautionLabel.enabled = false;
					}
					// Everything in this block depends on a unit with a positive id. Otherwise
					// only the caution label and updateState change.
					if (pageAddCharaParam.unit != null && pageAddCharaParam.unit.id > 0)
					{
						SetAbilityIconEnable(pageAddCharaParam.unit, pageAddCharaParam.addCharaData.ability_count);
						RadarChartDataInput();
						// Each material button is greyed out when the unit reports that the
						// matching operation is unavailable.
						pageAddCharaParam.evolveMaterialButton.ChangeGrayOutMode(!pageAddCharaParam.unit.IsEvoEnabled);
						pageAddCharaParam.exLimitMaterialButton.ChangeGrayOutMode(!pageAddCharaParam.unit.IsExLimitEnabled(new CharaData(pageAddCharaParam.unit)));
						pageAddCharaParam.rivertMaterialButton.ChangeGrayOutMode(!pageAddCharaParam.unit.IsDegEnabled);
						pageAddCharaParam.blazingEvolveMaterialButton.ChangeGrayOutMode(!pageAddCharaParam.unit.IsEvo2Enabled);
						pageAddCharaParam.charaMaxValue = new CharaData();
						pageAddCharaParam.charaMaxValue.chara_id = pageAddCharaParam.unit.id;
						// The maximum level depends on the ex-limit count, so it is computed on a
						// copy of the unit carrying the currently entered exlimit_count rather
						// than the unit's own.
						CharaData exChara = new CharaData(pageAddCharaParam.unit);
						exChara.exlimit_count = pageAddCharaParam.addCharaData.exlimit_count;
						pageAddCharaParam.charaMaxValue.chara_level = pageAddCharaParam.unit.GetMaxLevel(exChara);
						pageAddCharaParam.inputLevelMaxLabel.text = pageAddCharaParam.charaMaxValue.chara_level.ToString();
						pageAddCharaParam.charaMaxValue.ability_count = pageAddCharaParam.unit.abilityCount;
						pageAddCharaParam.inputAbilityMaxLabel.text = pageAddCharaParam.charaMaxValue.ability_count.ToString();
						// The caps for luck and the four bonus stats are looked up in GameConfig
						// tables indexed by unit.rare, so rare must be a valid index into every
						// table. The same caps later clamp the typed values.
						pageAddCharaParam.charaMaxValue.luck = GameConfig.rareLuckValues[pageAddCharaParam.unit.rare];
						pageAddCharaParam.inputLuckMaxLabel.text = pageAddCharaParam.charaMaxValue.luck.ToString();
						pageAddCharaParam.charaMaxValue.plus_s = GameConfig.rarePlusSValues[pageAddCharaParam.unit.rare];
						pageAddCharaParam.inputPlus_sMaxLabel.text = pageAddCharaParam.charaMaxValue.plus_s.ToString();
						pageAddCharaParam.charaMaxValue.plus_a = GameConfig.rarePlusAValues[pageAddCharaParam.unit.rare];
						pageAddCharaParam.inputPlus_aMaxLabel.text = pageAddCharaParam.charaMaxValue.plus_a.ToString();
						pageAddCharaParam.charaMaxValue.plus_d = GameConfig.rarePlusDValues[pageAddCharaParam.unit.rare];
						pageAddCharaParam.inputPlus_dMaxLabel.text = pageAddCharaParam.charaMaxValue.plus_d.ToString();
						pageAddCharaParam.charaMaxValue.plus_sp = GameConfig.rarePlusSPValues[pageAddCharaParam.unit.rare];
						pageAddCharaParam.inputPlus_spMaxLabel.text = pageAddCharaParam.charaMaxValue.plus_sp.ToString();
						pageAddCharaParam.charaMaxValue.exlimit_count = (ushort)pageAddCharaParam.unit.exLimitMax;
						pageAddCharaParam.inputExlimit_countMaxLabel.text = pageAddCharaParam.unit.exLimitMax.ToString();
						pageAddCharaParam.inputCountMaxLabel.text = pageAddCharaParam.countMax.ToString();
						// Refreshes the preview icon from the maximum-value data, not from the
						// values typed into the fields.
						pageAddCharaParam.unitIconBase.EditUnitData(pageAddCharaParam.charaMaxValue);
						pageAddCharaParam.noLabel.text = "ID:" + pageAddCharaParam.unit.id;
						pageAddCharaParam.charaId = pageAddCharaParam.unit.id.ToString();
						// flag records whether any type slot is non-zero. Slots with type 0 are
						// hidden and blanked, and the loop assumes charaType and unit.charaTypes
						// have at least as many entries as charaTypeLabel.
						bool flag = false;
						for (int i = 0; i < pageAddCharaParam.charaTypeLabel.Length; i++)
						{
							pageAddCharaParam.charaType[i].SetActive(value: true);
							if (pageAddCharaParam.unit.charaTypes[i] == 0)
							{
								pageAddCharaParam.charaTypeLabel[i].text = string.Empty;
								pageAddCharaParam.charaType[i].SetActive(value: false);
								continue;
							}
							UnitTypeData unitTypeDataList = mpb.ed.GetUnitTypeDataList(pageAddCharaParam.unit.charaTypes[i]);
							pageAddCharaParam.charaTypeLabel[i].text = unitTypeDataList.typeName;
							flag = true;
						}
						// If every type is 0, the first slot is shown again with a placeholder
						// text, so the type area is never fully empty.
						if (!flag)
						{
							pageAddCharaParam.charaType[0].SetActive(value: true);
							pageAddCharaParam.charaTypeLabel[0].text = "なし";
						}
						pageAddCharaParam.nameLabel.text = mpb.ed.GetLanguageData(pageAddCharaParam.unit.langId) + "/" + mpb.ed.GetLanguageData(pageAddCharaParam.unit.langId2);
						oldInputCharaName = pageAddCharaParam.inputCharaName.value;
						pageAddCharaParam.charaName = mpb.ed.GetLanguageData(pageAddCharaParam.unit.langId);
						pageAddCharaParam.charaName2 = mpb.ed.GetLanguageData(pageAddCharaParam.unit.langId2);
						pageAddCharaParam.costLabel.text = $"コスト：{pageAddCharaParam.unit.cost}";
						PassiveSkill fieldSkills = mpb.ed.GetFieldSkills(pageAddCharaParam.unit.fieldSkillId);
						string languageData = mpb.ed.GetLanguageData(fieldSkills.explanationLangId);
						string[] scriptParams = mpb.ed.GetScriptParams(fieldSkills.secondScript);
						// An empty explanation id blanks the field-skill label. Otherwise the
						// language string serves as a format pattern filled from the skill's
						// script parameters, e.g. a pattern with {0} and parameters ["10"] gives
						// the text with 10 inserted.
						if (fieldSkills.explanationLangId == string.Empty)
						{
							pageAddCharaParam.fieldSkillLabel.text = string.Empty;
						}
						else
						{
							pageAddCharaParam.fieldSkillLabel.text = string.Format(languageData, scriptParams);
						}
						PassiveSkill buddySkill = mpb.ed.GetBuddySkill(pageAddCharaParam.unit.buddySkillId);
						languageData = mpb.ed.GetLanguageData(buddySkill.explanationLangId);
						scriptParams = mpb.ed.GetScriptParams(buddySkill.secondScript);
						if (buddySkill.explanationLangId == string.Empty)
						{
							pageAddCharaParam.buddySkillLabel.text = string.Empty;
						}
						else
						{
							pageAddCharaParam.buddySkillLabel.text = string.Format(languageData, scriptParams);
						}
						// A skillId below 1 blanks the description and leaves the cost parentheses
						// empty.
						if (pageAddCharaParam.unit.skillId < 1)
						{
							pageAddCharaParam.ninjaArtLabel.text = string.Empty;
							pageAddCharaParam.ninjaArtCostLabel.text = $"忍術( )：";
						}
						else
						{
							pageAddCharaParam.ninjaArtLabel.text = mpb.ed.GetSkillInfoText(pageAddCharaParam.unit.skillId);
							pageAddCharaParam.ninjaArtCostLabel.text = $"忍術({pageAddCharaParam.unit.chakuraMax})：";
						}
						if (pageAddCharaParam.unit.sSkillId < 1)
						{
							pageAddCharaParam.hiddenSkillLabel.text = string.Empty;
							pageAddCharaParam.hiddenSkillCostLabel.text = $"奥義( )：";
						}
						else
						{
							pageAddCharaParam.hiddenSkillLabel.text = mpb.ed.GetSkillInfoText(pageAddCharaParam.unit.sSkillId);
							// The secret-technique cost shown is twice chakuraMax, e.g. chakuraMax
							// 4 shows 8.
							pageAddCharaParam.hiddenSkillCostLabel.text = $"奥義({pageAddCharaParam.unit.chakuraMax * 2})：";
						}
						// Walks the connect-skill label array, so unit.connectSkills and
						// connectSkillConditionsLabel need at least that many entries. A null
						// lookup blanks both labels for the slot. Effect and condition texts are
						// formatted with the same parameter list.
						for (int i = 0; i < pageAddCharaParam.connectSkillLabel.Length; i++)
						{
							ConnectSkill connectSkillData = mpb.ed.GetConnectSkillData(pageAddCharaParam.unit.connectSkills[i]);
							if (connectSkillData != null)
							{
								string effect = mpb.ed.GetLanguageData(connectSkillData.effectLangId);
								string[] conditionsParams = mpb.ed.GetScriptParams(connectSkillData.secondScript);
								pageAddCharaParam.connectSkillLabel[i].text = string.Format(effect, conditionsParams);
								string conditions = mpb.ed.GetLanguageData(connectSkillData.stateExplantionLangId);
								pageAddCharaParam.connectSkillConditionsLabel[i].text = string.Format(conditions, conditionsParams);
							}
							else
							{
								pageAddCharaParam.connectSkillLabel[i].text = string.Empty;
								pageAddCharaParam.connectSkillConditionsLabel[i].text = string.Empty;
							}
						}
						CharaAttackHp_Display();
						CircleData circleDatas = mpb.ed.GetCircleData(pageAddCharaParam.unit.circleNormalId);
						// The range label stays empty when no circle data exists for the unit's
						// normal circle id or when the unit cannot battle.
						pageAddCharaParam.rangeLabel.text = $"{((circleDatas == null || !pageAddCharaParam.unit.CanBattle) ? string.Empty : mpb.ed.GetLanguageData(circleDatas.langId))}";
						// In Maximum input mode, loading a new character immediately refills the
						// inputs through StatusAllInputMode_Max, so the fields follow the new
						// character's caps.
						if (pageAddCharaParam.statusAllInput_Mode == DataPageAddCharaParam.StatusAllInput_Mode.Maximum)
						{
							mpb.debugAPIPageManager.StatusAllInputMode_Max();
						}
						// Counts owned entries whose chara_id equals the unit id, rewriting the
						// label on each match. With no match the label shows 0, which is set
						// before the loop.
						Dictionary<string, CharaData> userCharas = mpb.ed.userCharas;
						int theNumberOfPossessionValue = 0;
						pageAddCharaParam.theNumberOfPossessionLabel.text = $"所持数：{theNumberOfPossessionValue}";
						foreach (CharaData value in userCharas.Values)
						{
							if (pageAddCharaParam.unit.id == value.chara_id)
							{
								theNumberOfPossessionValue++;
								pageAddCharaParam.theNumberOfPossessionLabel.text = $"所持数：{theNumberOfPossessionValue}";
							}
						}
						pageAddCharaParam.totalMaxCostLabel.text = $"総コスト：{mpb.ed.getMaxTeamCost}";
					}
					// updateState is cleared after any successful parse of an id of 1 or more,
					// even when no unit was found.
					pageAddCharaParam.updateState = false;
				}
			}
			// The level is floored at 1 and capped at GetMaxLevel for the current data, then
			// written back to the field. For example, with a maximum of 80, typing 95 leaves "80"
			// in the field and 0 becomes "1".
			if (pageAddCharaParam.addCharaData.chara_level.ToString() != pageAddCharaParam.inputLevel.value && uint.TryParse(pageAddCharaParam.inputLevel.value, out pageAddCharaParam.addCharaData.chara_level))
			{
				if (pageAddCharaParam.addCharaData.chara_level < 1)
				{
					pageAddCharaParam.addCharaData.chara_level = 1u;
				}
				CharaData charaData = new CharaData(pageAddCharaParam.unit);
				charaData.chara_level = pageAddCharaParam.addCharaData.chara_level;
				charaData.exlimit_count = pageAddCharaParam.addCharaData.exlimit_count;
				if (pageAddCharaParam.addCharaData.chara_level > pageAddCharaParam.unit.GetMaxLevel(pageAddCharaParam.addCharaData))
				{
					pageAddCharaParam.addCharaData.chara_level = pageAddCharaParam.unit.GetMaxLevel(pageAddCharaParam.addCharaData);
				}
				pageAddCharaParam.inputLevel.value = pageAddCharaParam.addCharaData.chara_level.ToString();
				CharaAttackHp_Display();
				RadarChartDataInput();
			}
			// Any change of the ability text resets abilityInitialization_State, which lets the
			// all-grey pass below run again. The count is capped at unit.abilityCount. The first
			// count icons turn white and the rest grey, e.g. 3 of 5 icons gives indices 0–2 white
			// and 3–4 grey.
			if (pageAddCharaParam.addCharaData.ability_count.ToString() != pageAddCharaParam.inputAbility.value)
			{
				pageAddCharaParam.abilityInitialization_State = 0;
				if (uint.TryParse(pageAddCharaParam.inputAbility.value, out pageAddCharaParam.addCharaData.ability_count))
				{
					if (pageAddCharaParam.addCharaData.ability_count > pageAddCharaParam.unit.abilityCount)
					{
						pageAddCharaParam.addCharaData.ability_count = (uint)pageAddCharaParam.unit.abilityCount;
					}
					pageAddCharaParam.inputAbility.value = pageAddCharaParam.addCharaData.ability_count.ToString();
					for (int num2 = 0; num2 < pageAddCharaParam.abilityList.Count; num2++)
					{
						if (num2 < int.Parse(pageAddCharaParam.inputAbility.value))
						{
							pageAddCharaParam.abilityList[num2].color = Color.white;
						}
						else
						{
							pageAddCharaParam.abilityList[num2].color = Color.gray;
						}
					}
				}
			}
			// Handles a field of "0", which the block above skips once the stored count already
			// reads 0. All icons turn grey, and setting the state to 1 keeps this from repeating
			// each frame until the text changes again.
			if (pageAddCharaParam.abilityInitialization_State == 0 && "0" == pageAddCharaParam.inputAbility.value)
			{
				for (int num3 = 0; num3 < pageAddCharaParam.abilityList.Count; num3++)
				{
					pageAddCharaParam.abilityList[num3].color = Color.gray;
				}
				pageAddCharaParam.abilityInitialization_State = 1;
			}
			// Luck and the bonus stats below follow one pattern: parse, cap at the rare-indexed
			// GameConfig value, then write back the capped number. Luck, plus_s and plus_a also
			// redraw the radar chart.
			if (pageAddCharaParam.addCharaData.luck.ToString() != pageAddCharaParam.inputLuck.value && uint.TryParse(pageAddCharaParam.inputLuck.value, out pageAddCharaParam.addCharaData.luck))
			{
				if (pageAddCharaParam.addCharaData.luck > GameConfig.rareLuckValues[pageAddCharaParam.unit.rare])
				{
					pageAddCharaParam.addCharaData.luck = GameConfig.rareLuckValues[pageAddCharaParam.unit.rare];
				}
				pageAddCharaParam.inputLuck.value = pageAddCharaParam.addCharaData.luck.ToString();
				RadarChartDataInput();
			}
			if (pageAddCharaParam.addCharaData.plus_s.ToString() != pageAddCharaParam.inputPlus_s.value && uint.TryParse(pageAddCharaParam.inputPlus_s.value, out pageAddCharaParam.addCharaData.plus_s))
			{
				if (pageAddCharaParam.addCharaData.plus_s > GameConfig.rarePlusSValues[pageAddCharaParam.unit.rare])
				{
					pageAddCharaParam.addCharaData.plus_s = GameConfig.rarePlusSValues[pageAddCharaParam.unit.rare];
				}
				pageAddCharaParam.inputPlus_s.value = pageAddCharaParam.addCharaData.plus_s.ToString();
				RadarChartDataInput();
			}
			if (pageAddCharaParam.addCharaData.plus_a.ToString() != pageAddCharaParam.inputPlus_a.value && uint.TryParse(pageAddCharaParam.inputPlus_a.value, out pageAddCharaParam.addCharaData.plus_a))
			{
				if (pageAddCharaParam.addCharaData.plus_a > GameConfig.rarePlusAValues[pageAddCharaParam.unit.rare])
				{
					pageAddCharaParam.addCharaData.plus_a = GameConfig.rarePlusAValues[pageAddCharaParam.unit.rare];
				}
				pageAddCharaParam.inputPlus_a.value = pageAddCharaParam.addCharaData.plus_a.ToString();
				RadarChartDataInput();
			}

			if (pageAddCharaParam.addCharaData.plus_d.ToString() != pageAddCharaParam.inputPlus_d.value && uint.TryParse(pageAddCharaParam.inputPlus_d.value, out pageAddCharaParam.addCharaData.plus_d))
			{
				if (pageAddCharaParam.addCharaData.plus_d > GameConfig.rarePlusDValues[pageAddCharaParam.unit.rare])
				{
					pageAddCharaParam.addCharaData.plus_d = GameConfig.rarePlusDValues[pageAddCharaParam.unit.rare];
				}
				pageAddCharaParam.inputPlus_d.value = pageAddCharaParam.addCharaData.plus_d.ToString();
			}
			if (pageAddCharaParam.addCharaData.plus_sp.ToString() != pageAddCharaParam.inputPlus_sp.value && uint.TryParse(pageAddCharaParam.inputPlus_sp.value, out pageAddCharaParam.addCharaData.plus_sp))
			{
				if (pageAddCharaParam.addCharaData.plus_sp > GameConfig.rarePlusSPValues[pageAddCharaParam.unit.rare])
				{
					pageAddCharaParam.addCharaData.plus_sp = GameConfig.rarePlusSPValues[pageAddCharaParam.unit.rare];
				}
				pageAddCharaParam.inputPlus_sp.value = pageAddCharaParam.addCharaData.plus_sp.ToString();
			}
			// The ex-limit count is capped at unit.exLimitMax. A non-zero count first sets the
			// level field to the maximum level one ex-limit step lower; a count of 0 resets the
			// stored level to 1.
			if (pageAddCharaParam.addCharaData.exlimit_count.ToString() != pageAddCharaParam.inputExlimit_count.value && ushort.TryParse(pageAddCharaParam.inputExlimit_count.value, out pageAddCharaParam.addCharaData.exlimit_count))
			{
				if (pageAddCharaParam.addCharaData.exlimit_count < 0)
				{
					pageAddCharaParam.addCharaData.exlimit_count = 0;
				}
				if (pageAddCharaParam.addCharaData.exlimit_count > pageAddCharaParam.unit.exLimitMax)
				{
					pageAddCharaParam.addCharaData.exlimit_count = (ushort)pageAddCharaParam.unit.exLimitMax;
				}
				pageAddCharaParam.inputExlimit_count.value = pageAddCharaParam.addCharaData.exlimit_count.ToString();
				CharaData charaData2 = new CharaData(pageAddCharaParam.unit);
				charaData2.chara_level = pageAddCharaParam.addCharaData.chara_level;
				if (pageAddCharaParam.addCharaData.exlimit_count != 0)
				{
					charaData2.exlimit_count = (ushort)(pageAddCharaParam.addCharaData.exlimit_count - 1);
					pageAddCharaParam.inputLevel.value = pageAddCharaParam.unit.GetMaxLevel(charaData2).ToString();
				}
				else
				{
					pageAddCharaParam.addCharaData.chara_level = 1u;
					pageAddCharaParam.inputLevel.value = 1.ToString();
				}
				// The new maximum is recomputed with the entered count. The level field ends up
				// holding that maximum, the max label shows it, and the inputs are then reset
				// through StatusAllInputMode_Minimum.
				charaData2.exlimit_count = pageAddCharaParam.addCharaData.exlimit_count;
				pageAddCharaParam.charaMaxValue.chara_level = (uint)pageAddCharaParam.unit.GetMaxLevel(charaData2);
				pageAddCharaParam.inputLevelMaxLabel.text = pageAddCharaParam.unit.GetMaxLevel(charaData2).ToString();
				pageAddCharaParam.inputLevel.value = pageAddCharaParam.charaMaxValue.chara_level.ToString();
				CharaAttackHp_Display();
				mpb.debugAPIPageManager.StatusAllInputMode_Minimum();
			}
			// The copy count is clamped into the range 1 to countMax, e.g. with countMax 10,
			// typing 25 gives "10" and 0 gives "1".
			if (pageAddCharaParam.addCharaCount.ToString() != pageAddCharaParam.inputCount.value && uint.TryParse(pageAddCharaParam.inputCount.value, out pageAddCharaParam.addCharaCount))
			{
				if (pageAddCharaParam.addCharaCount > pageAddCharaParam.countMax)
				{
					pageAddCharaParam.addCharaCount = pageAddCharaParam.countMax;
				}
				if (pageAddCharaParam.addCharaCount < 1)
				{
					pageAddCharaParam.addCharaCount = 1u;
				}
				pageAddCharaParam.inputCount.value = pageAddCharaParam.addCharaCount.ToString();
			}
			// While the right auto-repeat flag is held, an empty id is replaced with "0" so the
			// field always has a number to step from. The first frame selects right at once.
			if (mpb.debugAPIPageManager.dataPageAddCharaParam.autoRightButtonState)
			{
				if (pageAddCharaParam.inputCharaId.value == string.Empty)
				{
					pageAddCharaParam.inputCharaId.value = "0";
				}
				pageAddCharaParam.timeright -= Time.deltaTime;
				if (!pageAddCharaParam.fastOnRightState)
				{
					pageAddCharaParam.autoRightSpeed = 1f;
					mpb.debugAPIPageManager.OnClickCharaSelectRight();
					pageAddCharaParam.fastOnRightState = true;
				}
				else if (pageAddCharaParam.timeright <= 0.0)
				{
					// Each later step shrinks the interval by a factor of 0.75: 1, 0.75, 0.5625,
					// 0.42… seconds. Once the interval is at or below 0.1 it is held at 0.1; the
					// step landing just under 0.1 (about 0.075) is used once before that.
					pageAddCharaParam.autoRightSpeed = ((!(pageAddCharaParam.autoRightSpeed <= 0.1f)) ? (pageAddCharaParam.autoRightSpeed * 0.75f) : 0.1f);
					pageAddCharaParam.timeright = pageAddCharaParam.autoRightSpeed;
					mpb.debugAPIPageManager.OnClickCharaSelectRight();
				}
			}
			else
			{
				// Releasing resets the state, so the next press again selects immediately and
				// restarts the 1-second cadence.
				pageAddCharaParam.fastOnRightState = false;
				pageAddCharaParam.timeright = 1f;
			}
			// Mirrors the right-hand auto-repeat with its own timer, speed and first-press flag,
			// so both directions can run independently.
			if (mpb.debugAPIPageManager.dataPageAddCharaParam.autoLeftButtonState)
			{
				if (pageAddCharaParam.inputCharaId.value == string.Empty)
				{
					pageAddCharaParam.inputCharaId.value = "0";
				}
				pageAddCharaParam.timeleft -= Time.deltaTime;
				if (!pageAddCharaParam.fastOnLeftState)
				{
					pageAddCharaParam.autoLeftSpeed = 1f;
					mpb.debugAPIPageManager.OnClickCharaSelectLeft();
					pageAddCharaParam.fastOnLeftState = true;
				}
				else if (pageAddCharaParam.timeleft <= 0.0)
				{
					pageAddCharaParam.autoLeftSpeed = ((!(pageAddCharaParam.autoLeftSpeed <= 0.1f)) ? (pageAddCharaParam.autoLeftSpeed * 0.75f) : 0.1f);
					pageAddCharaParam.timeleft = pageAddCharaParam.autoLeftSpeed;
					mpb.debugAPIPageManager.OnClickCharaSelectLeft();
				}
			}
			else
			{
				pageAddCharaParam.fastOnLeftState = false;
				pageAddCharaParam.timeleft = 1f;
			}
		}

		/// <summary>
		/// The add-character page stays active for both the plain add mode and the ex-limit add
		/// mode.
		/// </summary>
		public override bool isOnTransitMode(TransitMode transitMode)
		{
			if (transitMode != TransitMode.Debug_AddChara)
			{
				return TransitMode.Debug_AddExLimitChara == transitMode;
			}
			return true;
		}
	}
#region PageAddExpInputWindow
	[Serializable]
	public class DataPageAddExpInputWindow
	{
		public UIInput addExpInput;

		/// <summary>
		/// Returns the input label's text, or null when no input is assigned.
		/// </summary>
		public string getInputAddExp
		{
			get
			{
				if (addExpInput != null)
				{
					return addExpInput.label.text;
				}
				return null;
			}
		}
	}

	[Serializable]
	public class PageAddExpInputWindow : PageBase
	{
		public DataPageAddExpInputWindow pageAddExpInputWindow
		{
			get
			{
				return (mpb as DebugAPIPageManager).dataPageAddExpInputWindow;
			}
		}

		/// <summary>
		/// uint.Parse throws when the text is null or not a non-negative whole number, so callers
		/// must make sure the input holds digits before reading this.
		/// </summary>
		public uint InputedAddExp
		{
			get
			{
				return uint.Parse(pageAddExpInputWindow.getInputAddExp);
			}
		}

		public PageAddExpInputWindow(ManagerPageBase mpb, Transform root)
			: base(mpb, root)
		{
		}

		public override void Start()
		{
			base.Start();
		}

		public override void End()
		{
		}

		public override void Update()
		{
			base.Update();
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.Debug_AddExpInput == transitMode;
		}

		/// <summary>
		/// Opening only requests the transit. Start runs when the page manager switches to the
		/// exp-input mode.
		/// </summary>
		public void Open()
		{
			mpb.TransitPage(TransitMode.Debug_AddExpInput);
		}
	}
#endregion

#region PageConfirmDialogWindow
	[Serializable]
	public class PageConfirmDialogWindow : PageBase
	{
		public PageConfirmDialogWindow(ManagerPageBase mpb, Transform root)
			: base(mpb, root)
		{
		}

		/// <summary>
		/// The system collider is turned on while the dialog is shown and off again in End, so each
		/// Start must be paired with an End to restore it.
		/// </summary>
		public override void Start()
		{
			base.Start();
			SingleObject<CommonManager>.instance.pageManager.dataPageCommon.SystemColliderEnable(true);
		}

		public override void End()
		{
			base.End();
			SingleObject<CommonManager>.instance.pageManager.dataPageCommon.SystemColliderEnable(false);
		}

		public override void Update()
		{
			base.Update();
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.Debug_ConfirmDialogWindow == transitMode;
		}
	}
#endregion
#region ExtendListSelect
	private class PageExtendListSelect : PageBase
	{
		public PageExtendListSelect(ManagerPageBase mpb, Transform root) : base(mpb, root){}

		public override void Start()
		{
			base.Start();
		}

		public override void End()
		{
			base.End();
		}

		public override void Update()
		{
			base.Update();
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.Debug_ListExtendSelect == transitMode;
		}
	}
#endregion
#region ListExtending
	/// <summary>
	/// Carries the request state between Open and the coroutine: how many calls remain, which API
	/// call to repeat, and the text used in messages.
	/// </summary>
	[Serializable]
	public class DataPageListExtending : CommonDialogSetting
	{
		[HideInInspector]
		public uint extendCount;
		[HideInInspector]
		public Action<Action<CommonData>> apiMethod;
		[HideInInspector]
		public string listKindText = string.Empty;
	}
	public class PageListExtending : PageBase
	{
		public DataPageListExtending dataListExtending
		{
			get
			{
				return dapm.dataPageListExtending;
			}
		}
		public PageListExtending(ManagerPageBase mpb, Transform root)
			: base(mpb, root)
		{
		}

		public override void Start()
		{
			base.Start();
			mpb.StartCoroutine(ExecuteExtend());
		}

		public override void End()
		{
		}

		public override void Update()
		{
			base.Update();
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.Debug_ListExtending == transitMode;
		}

		/// <summary>
		/// Open must run before the transit, because Start launches the coroutine, which reads
		/// extendCount, listKindText and apiMethod as stored here.
		/// </summary>
		public void Open(string kindText, uint extendLimit, Action<Action<CommonData>> callApiMethod)
		{
			// A limit of 0 shows a dialog that leads back to the selection page, and no transit to
			// the extending page happens.
			if (extendLimit < 1)
			{
				dapm.OpenConfirmDialog(string.Empty, kindText + "は\nこれ以上拡張できません", delegate
				{
					dapm.sm.TransitTo(TransitMode.Debug_ListExtendSelect);
				});
				return;
			}
			// The dialog window is created on first use and reused on later opens.
			if (dataListExtending.window == null)
			{
				dataListExtending.CreateWindow(dapm.rootPageListExtending, dapm.OnClickExtendList, null, null);
			}
			dataListExtending.SetState(string.Empty, kindText + "を拡張しています\nしばらくお待ちください", null);
			dataListExtending.UpdateUI();
			// One extension call is planned per 5 units of the limit, with the remainder dropped.
			// For example, 23 gives 4 calls, and a limit of 1 to 4 gives 0, so the coroutine
			// reports success without calling the API.
			dataListExtending.extendCount = extendLimit / (uint)5;
			dataListExtending.listKindText = kindText;
			dataListExtending.apiMethod = callApiMethod;
			mpb.TransitPage(TransitMode.Debug_ListExtending);
		}

		/// <summary>
		/// The two flags are shared with the response callbacks. canConnect allows one request at a
		/// time and connectFailed stops the sequence at the first non-OK status.
		/// </summary>
		private IEnumerator ExecuteExtend()
		{
			bool canConnect = false;
			bool connectFailed = false;
			// Before extending, a ModItem request with item id 2 sets the count to the current
			// jewel amount plus the number of planned calls.
			uint getJewelCount = dapm.ed.getPlayerJewel + dataListExtending.extendCount;
			dapm.nm.ModItem(2u, getJewelCount, delegate(CommonData res)
			{
				StatusCode statusCode = (StatusCode)res.status_code;
				if (statusCode != StatusCode.OK)
				{
					connectFailed = true;
				}
				canConnect = true;
			});
			// Waits up to two frames for that reply. If it is still pending, canConnect stays
			// false and the loop below keeps polling frame by frame until the callback sets it.
			yield return null;
			if (!canConnect)
			{
				yield return null;
			}
			if (connectFailed)
			{
				dapm.OpenConfirmDialog(string.Empty, "忍石の所持数更新に失敗しました", delegate
				{
					dapm.sm.TransitTo(TransitMode.Debug_ListExtendSelect);
				});
				yield break;
			}
			// Each pass sends one request only when the previous reply has arrived, then waits one
			// second. An OK reply lowers extendCount by one, and any failure ends the loop.
			while (dataListExtending.extendCount > 0)
			{
				if (connectFailed)
				{
					break;
				}
				if (canConnect)
				{
					canConnect = false;
					dataListExtending.apiMethod(delegate(CommonData res)
					{
						StatusCode statusCode = (StatusCode)res.status_code;
						if (statusCode != StatusCode.OK)
						{
							connectFailed = true;
						}
						else
						{
							dataListExtending.extendCount--;
						}
						canConnect = true;
					});
					yield return new WaitForSeconds(1f);
				}
				else
				{
					yield return null;
				}
			}
			// The closing dialog reports failure if any reply failed and success otherwise; either
			// choice returns to the selection page.
			string endMessage = dataListExtending.listKindText + (connectFailed ? "の拡張に失敗しました" : "を拡張しました");
			dapm.OpenConfirmDialog(string.Empty, endMessage, delegate
			{
				dapm.sm.TransitTo(TransitMode.Debug_ListExtendSelect);
			});
			yield break;
		}
	}
#endregion
#region PageMissionSupport
	private class PageMissionSupport : PageBase
	{
		public PageMissionSupport(ManagerPageBase mpb, Transform root) : base(mpb, root) {}

		public override void Start()
		{
			base.Start();
		}

		public override void End()
		{
			base.End();
		}

		public override void Update()
		{
			base.Update();
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.Debug_MissionSupport == transitMode;
		}
	}
#endregion
#region PageModBook
	[Serializable]
	public class DataPageModBookParam
	{
		public GameObject unitIconBasePrefab;

		public GameObject unitIconTextruePrefab;

		public GameObject unitIconPanel;

		public BoxCollider unitIconPanelCollider;

		public UILabel page;

		public UILabel pageMax;

		public int iconNo;

		public Transform[] unitIconParent = new Transform[25];

		public UnitIconBase[] unitIconBase = new UnitIconBase[25];

		public List<Unit> units = new List<Unit>();

		public List<bool[]> registList = new List<bool[]>();

		public readonly int iconMax = 25;

		/// <summary>
		/// startNo is the index of the first unit on the page, so the page number is startNo / 25 +
		/// 1. The page total rounds up, e.g. 51 units with startNo 25 show page 2 of 3.
		/// </summary>
		public void setPage(int startNo)
		{
			page.text = (startNo / iconMax + 1).ToString();
			pageMax.text = (units.Count / iconMax + ((units.Count % iconMax == 0) ? 0 : 1)).ToString();
			// All 25 slots are rebuilt on every call: any existing icon is disabled first, then a
			// fresh icon and texture are created in the slot's parent transform.
			for (int i = 0; i < iconMax; i++)
			{
				if (unitIconBase[i] != null)
				{
					unitIconBase[i].DisableIcon();
				}
				unitIconBase[i] = ResourceManager.CreateObject<UnitIconBase>(unitIconBasePrefab, unitIconParent[i]);
				unitIconBase[i].iconTexture = ResourceManager.CreateObject<UITexture>(unitIconTextruePrefab, unitIconBase[i].transform);
				// Slots backed by a unit show it, greyed when element 1 of that unit's registList
				// entry is false, so registList must run parallel to units with at least two flags
				// each. Slots past the end are set through SetEject(false).
				if (startNo + i < units.Count)
				{
					unitIconBase[i].EditUnitData(units[startNo + i]);
					if (!registList[startNo + i][1])
					{
						unitIconBase[i].SetDisableColor(value: true);
					}
				}
				else
				{
					unitIconBase[i].SetEject(value: false);
				}
			}
		}
	}
	private partial class PageModBook : PageBase
	{
		private DataPageModBookParam pageModBookParam
		{
			get
			{
				return dapm.dataPageModBookParam;
			}
		}

		public PageModBook(ManagerPageBase mpb, Transform root) : base(mpb, root) {}

		public override void Start()
		{
			base.Start();
		}

		public override void End()
		{
			base.End();
		}
	}
#endregion
}

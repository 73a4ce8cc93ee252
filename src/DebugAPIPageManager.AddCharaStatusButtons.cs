/*
 * Debug-page handlers for building a character to add. They cover a shortcut that starts a solo
 * mission and then posts its result, left/right stepping through the unit list under rarity,
 * attribute, battle-unit and name filters, buttons that fill the stat inputs with maximum or
 * minimum values, and rarity mask toggles. Most handlers read and write the shared
 * dataPageAddCharaParam (input fields, labels, the units list and the current index now) and
 * pageAddChara's rareMask and attrMask. ExclusionUnitButton_State picks whether stepping and hit
 * counting consider battle units (true) or non-battle units (false). When transitParam.to is 90017
 * the select buttons cycle exLimitUnits instead and the rarity buttons are hidden.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Net;

public partial class DebugAPIPageManager : ManagerPageBase
{
	/// <summary>
	/// Starts a solo run of _missionId for the unit _charaId and, once the server accepts it,
	/// reports the run finished with an empty result; nothing happens when the unit is missing or
	/// has id 0.
	/// </summary>
	public void DebugMissionClear(uint _missionId, uint _charaId)
	{
		Unit unit = this.ed.GetUnit(_charaId, GameConfig.BattleMode.Normal);
		if (unit != null && unit.id > 0u)
		{
			FriendData friendData = new FriendData();
			friendData.player_name = this.ed.GetLanguageData(unit.langId);
			friendData.chara_id = _charaId;
			int titleIndex;
			// Mission 100001 takes the first tutorial support title id, every other mission the
			// second.
			if (_missionId == 100001u)
			{
				titleIndex = 0;
			}
			else
			{
				titleIndex = 1;
			}
			friendData.rtpvp_title_id = this.ed.playerParamInfo.tutorialSupportCharaTitleId[titleIndex];
			// Only player_name, chara_id and rtpvp_title_id are set on friendData; the other
			// fields passed here keep what FriendData's constructor gives them, and luck is sent
			// plus one.
			this.nm.StartSolo(_missionId, new ushort[0], friendData.player_id, friendData.chara_id, friendData.chara_level, friendData.skill_level, friendData.ability_count, friendData.luck + 1u, 0u, delegate(CommonData res)
			{
				// A status that IsMissionResponseOk rejects ends the chain here, with no mask, no
				// stamina update and no result call.
				if (NetworkManager.IsMissionResponseOk((StatusCode)res.status_code))
				{
					// The mission info is looked up only to supply the stamina amount for the
					// header update below.
					MissionInfo missionInfo = this.ed.GetMissionInfo(_missionId);
					this.cm.SetTransitMaskCollider(true);
					// Clears the new mark for the mission id held in userInfo, read when the
					// callback runs.
					this.ed.userInfo.DeleteNewMission(this.ed.userInfo.missionId);
					this.cm.HeaderStaminaInfoUpdate(missionInfo.stamina, delegate
					{
						// Runs only inside the stamina update's callback, so the result follows
						// the header refresh; it sends userInfo.hash with empty drop and exclusion
						// arrays and ignores the reply.
						this.ed.nm.ResultSolo(this.ed.userInfo.hash, new uint[0], 0u, new ExcludeDropUnitData[0], new ExcludeDropGemData[0], delegate(CommonData resResultSolo)
						{
						});
					});
				}
			});
		}
	}

	public void DebugBeginnerAchievementClear(uint _missionId)
	{
		// Same as DebugMissionClear with the fixed character id 10013.
		this.DebugMissionClear(_missionId, 10013u);
	}

	public void OnClickDisplaySkillWindow()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		// Both skill windows are kept in step: if either is showing both are hidden, otherwise
		// both are shown.
		if (this.dataPageAddCharaParam.skillWindow.activeInHierarchy || this.dataPageModCharaParam.SkillWindow.activeInHierarchy)
		{
			this.dataPageAddCharaParam.skillWindow.SetActive(false);
			this.dataPageModCharaParam.SkillWindow.SetActive(false);
		}
		else
		{
			this.dataPageAddCharaParam.skillWindow.SetActive(true);
			this.dataPageModCharaParam.SkillWindow.SetActive(true);
		}
	}

	public void OnClickExclusionUnitButton()
	{
		// Each click flips ExclusionUnitButton_State, which the select buttons and
		// NameFilterHitCount read. Going to false sets countMax to 9999 with a green button; going
		// to true sets 99 with a yellow one.
		if (this.ExclusionUnitButton_State)
		{
			this.ExclusionUnitButtonLabel.SetLabelText("素材のみ表示");
			this.ExclusionUnitButtonLabel.SetButtonType(CommonButtonSetting.ButtonType.green, false, null);
			this.ExclusionUnitButton_State = false;
			this.dataPageAddCharaParam.countMax = 9999u;
		}
		else
		{
			this.ExclusionUnitButtonLabel.SetLabelText("素材以外表示");
			this.ExclusionUnitButtonLabel.SetButtonType(CommonButtonSetting.ButtonType.yellow, false, null);
			this.ExclusionUnitButton_State = true;
			this.dataPageAddCharaParam.countMax = 99u;
		}
	}

	/// <summary>
	/// Counts units in unitList that pass the same filters the select buttons use and whose
	/// localized name contains inputName; an empty inputName matches every name, since
	/// string.Contains returns true for an empty string.
	/// </summary>
	public int NameFilterHitCount(string inputName, List<Unit> unitList, int attrMask, int mask, bool unitState)
	{
		int num = 0;
		for (int i = 0; i < unitList.Count; i++)
		{
			// A unit counts when its battle flag equals unitState, its attribute bit is clear in
			// attrMask and its rarity bit is clear in -mask, with shift counts capped at 32.
			// Example: mask 4 (binary 100) gives -mask ...11111100, so only rare 0 or 1 passes.
			if (unitList[i].IsBattleUnit() == unitState && (1 << Mathf.Min(unitList[i].attr, 32) & attrMask) == 0 && (1 << Mathf.Min(unitList[i].rare, 32) & -mask) == 0)
			{
				string languageData = this.ed.GetLanguageData(unitList[i].langId);
				if (languageData.Contains(inputName))
				{
					num++;
				}
			}
		}
		return num;
	}

	/// <summary>
	/// Steps the selection left, wrapping from index 0 to the end, until it reaches a unit that
	/// passes the filters and the name search, then writes that unit's id into inputCharaId. There
	/// are three layers: the do-while steps one index at a time, a step may run a wrap-around scan
	/// for the next match, and the loop repeats until the chosen unit's rarity bit is set in
	/// rareMask.
	/// </summary>
	public void OnClickCharaSelectLeft()
	{
		this.dataPageAddCharaParam.nameFilterErrorLabel.enabled = false;
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		// On the 90017 screen the plain exLimitUnits list is cycled instead, with no filtering.
		if (this.ed.transitParam.to != 90017u)
		{
			int num = this.dataPageAddCharaParam.now;
			int num2 = this.pageAddChara.rareMask;
			int num3 = this.pageAddChara.attrMask;
			int num4 = 128;
			num4 = -num4 + 1;
			int num5 = 64;
			num5 -= 2;
			List<Unit> units = this.dataPageAddCharaParam.units;
			int count = units.Count;
			Unit unit = new Unit();
			string value = this.dataPageAddCharaParam.inputCharaId.value;
			string value2 = this.dataPageAddCharaParam.inputCharaName.value;
			int num6 = 0;
			// num7 and unit2 keep the starting index and unit so that a failed scan can restore
			// them.
			int num7 = num;
			Unit unit2 = units[num];
			// The five attribute buttons together set bits 2+4+8+16+32 = 62, so this guard trips
			// when every attribute is masked out. It then shows the error label and a hit count of
			// 0 and returns before resetChara.
			if (this.pageAddChara.attrMask >= num5 || this.pageAddChara.rareMask <= num4)
			{
				this.dataPageAddCharaParam.nameFilterErrorLabel.enabled = true;
				this.dataPageAddCharaParam.nameFilterHitCountLabel.text = string.Format("ヒット数：{0}", 0);
				return;
			}
			else
			{
				// The hit count is shown before any stepping, using the name text read at entry.
				num6 = this.NameFilterHitCount(value2, units, num3, num2, this.ExclusionUnitButton_State);
				this.dataPageAddCharaParam.nameFilterHitCountLabel.text = string.Format("ヒット数：{0}", num6);
				// Moves the start to the unit whose id equals the typed id. If several match, the
				// last one wins; if none match, now is kept. int.Parse throws on empty or
				// non-numeric text.
				for (int i = 0; i < units.Count; i++)
				{
					if ((long)((ulong)units[i].id) == (long)int.Parse(value))
					{
						num = i;
					}
				}
				// num8 caps the outer loop at count-2 steps. With two units or fewer it breaks at
				// once, leaving unit as the freshly constructed Unit whose id is then written.
				int num8 = 0;
				do
				{
					num8++;
					if (num8 >= count - 1)
					{
						break;
					}
					List<Unit> list = units;
					int num9;
					// One step left, wrapping 0 to count-1.
					if (0 < num)
					{
						num9 = num - 1;
					}
					else
					{
						num9 = count - 1;
					}
					int num10 = num9;
					num = num9;
					unit = list[num10];
					string languageData = this.ed.GetLanguageData(unit.langId);
					string value3 = this.dataPageAddCharaParam.inputCharaName.value;
					bool flag = false;
					// flag2 is true for any non-empty name text; the text is read again on every
					// step.
					bool flag2 = value3.Length >= 1;
					// Battle-unit mode: a unit passes when it is a battle unit and neither its
					// attribute bit nor its rarity bit is excluded.
					if (this.ExclusionUnitButton_State)
					{
						// The stepped-to unit fails the filters, so this scans down from it for
						// the first passing unit whose name contains the text; with empty text
						// that is simply the first passing unit.
						if (!unit.IsBattleUnit() || (1 << Mathf.Min(unit.attr, 32) & num3) != 0 || (1 << Mathf.Min(unit.rare, 32) & -num2) != 0)
						{
							// num11 is the scan budget. Once it falls to 1, the original unit and
							// index are restored and the error label is shown.
							int num11 = count - 1;
							Unit unit3 = new Unit();
							for (int j = num; j > 0; j--)
							{
								if (units[j].IsBattleUnit() && (1 << Mathf.Min(units[j].attr, 32) & num3) == 0 && (1 << Mathf.Min(units[j].rare, 32) & -num2) == 0)
								{
									if (unit3.id == 0u)
									{
										unit3 = units[j].Clone();
									}
									string languageData2 = this.ed.GetLanguageData(units[j].langId);
									if (languageData2.Contains(value3))
									{
										unit = units[j];
										num = j;
										// Leaves only the scan; the do-while condition then checks
										// the chosen unit's rarity bit against rareMask and may
										// step again.
										break;
									}
								}
								num11--;
								if (num11 <= 1)
								{
									unit = unit2;
									num = num7;
									this.dataPageAddCharaParam.nameFilterErrorLabel.enabled = true;
									break;
								}
								// Wrap: after index 2 is examined, j is set to count-1, and the
								// loop's decrement makes the next index count-2.
								if (j <= 2)
								{
									j = count - 1;
								}
							}
						}
						else
						{
							// The unit passes the filters. A name match, or the literal 名前入力 in
							// the name field, accepts it and leaves the do-while at once;
							// otherwise the same scan as above looks further down.
							if (flag2)
							{
								flag = languageData.Contains(value3);
								if (flag)
								{
									break;
								}
								if (value3 == "名前入力")
								{
									break;
								}
								int num12 = count - 1;
								for (int k = num; k > 0; k--)
								{
									if (units[k].IsBattleUnit() && (1 << Mathf.Min(units[k].attr, 32) & num3) == 0 && (1 << Mathf.Min(units[k].rare, 32) & -num2) == 0)
									{
										string languageData3 = this.ed.GetLanguageData(units[k].langId);
										if (languageData3.Contains(value3))
										{
											unit = units[k];
											num = k;
											break;
										}
									}
									num12--;
									if (num12 <= 1)
									{
										unit = unit2;
										num = num7;
										this.dataPageAddCharaParam.nameFilterErrorLabel.enabled = true;
										break;
									}
									if (k <= 2)
									{
										k = count - 1;
									}
								}
							}
							else if (value3 == string.Empty)
							{
								break;
							}
						}
					}
					else
					{
						// Non-battle mode mirrors the branch above with the battle test inverted;
						// its scans give up when the budget reaches 0 instead of 1.
						if (unit.IsBattleUnit() || (1 << Mathf.Min(unit.attr, 32) & num3) != 0 || (1 << Mathf.Min(unit.rare, 32) & -num2) != 0)
						{
							int num13 = count - 1;
							Unit unit4 = new Unit();
							for (int l = num; l > 0; l--)
							{
								if (!units[l].IsBattleUnit() && (1 << Mathf.Min(units[l].attr, 32) & num3) == 0 && (1 << Mathf.Min(units[l].rare, 32) & -num2) == 0)
								{
									if (unit4.id == 0u)
									{
										unit4 = units[l].Clone();
									}
									string languageData4 = this.ed.GetLanguageData(units[l].langId);
									if (languageData4.Contains(value3))
									{
										unit = units[l];
										num = l;
										break;
									}
								}
								num13--;
								if (num13 <= 0)
								{
									unit = unit2;
									num = num7;
									this.dataPageAddCharaParam.nameFilterErrorLabel.enabled = true;
									break;
								}
								if (l <= 2)
								{
									l = count - 1;
								}
							}
						}
						else
						{
							if (flag2)
							{
								flag = languageData.Contains(value3);
								if (flag)
								{
									break;
								}
								if (value3 == "名前入力")
								{
									break;
								}
								int num14 = count - 1;
								for (int m = num; m > 0; m--)
								{
									if (!units[m].IsBattleUnit() && (1 << Mathf.Min(units[m].attr, 32) & num3) == 0 && (1 << Mathf.Min(units[m].rare, 32) & -num2) == 0)
									{
										string languageData5 = this.ed.GetLanguageData(units[m].langId);
										if (languageData5.Contains(value3))
										{
											unit = units[m];
											num = m;
											break;
										}
									}
									num14--;
									if (num14 <= 0)
									{
										unit = unit2;
										num = num7;
										this.dataPageAddCharaParam.nameFilterErrorLabel.enabled = true;
										break;
									}
									if (m <= 2)
									{
										m = count - 1;
									}
								}
							}
							else if (value3 == string.Empty)
							{
								break;
							}
						}
					}
				}
				while ((1 << Mathf.Min(unit.rare, 32) & num2) == 0);
				// Stores the final index and id; the caution label is shown for a unit whose
				// albumId is 0.
				this.dataPageAddCharaParam.now = num;
				this.dataPageAddCharaParam.inputCharaId.value = unit.id.ToString();
				if (unit.albumId == 0u)
				{
					this.dataPageAddCharaParam.cautionLabel.enabled = true;
				}
				else
				{
					this.dataPageAddCharaParam.cautionLabel.enabled = false;
				}
			}
		}
		else
		{
			// Cycles left through exLimitUnits, wrapping below 0 to the last entry.
			this.dataPageAddCharaParam.exLimitNow--;
			if (this.dataPageAddCharaParam.exLimitNow < 0)
			{
				this.dataPageAddCharaParam.exLimitNow = this.dataPageAddCharaParam.exLimitUnits.Count - 1;
			}
			this.dataPageAddCharaParam.inputCharaId.value = this.dataPageAddCharaParam.exLimitUnits[this.dataPageAddCharaParam.exLimitNow].id.ToString();
		}
		// Reached on every path except the mask guard's early return.
		this.dataPageAddCharaParam.resetChara();
	}

	/// <summary>
	/// Mirror of OnClickCharaSelectLeft that steps right. The step wraps from count-1 to 0, scans
	/// run upward, and their budgets count up from 0; when a budget reaches count-1, the starting
	/// unit is restored and the error label is shown.
	/// </summary>
	public void OnClickCharaSelectRight()
	{
		this.dataPageAddCharaParam.nameFilterErrorLabel.enabled = false;
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		if (this.ed.transitParam.to != 90017u)
		{
			int num = this.dataPageAddCharaParam.now;
			int num2 = this.pageAddChara.rareMask;
			int num3 = this.pageAddChara.attrMask;
			int num4 = 128;
			num4 = -num4 + 1;
			int num5 = 64;
			num5 -= 2;
			List<Unit> units = this.dataPageAddCharaParam.units;
			int count = units.Count;
			Unit unit = new Unit();
			string value = this.dataPageAddCharaParam.inputCharaId.value;
			string value2 = this.dataPageAddCharaParam.inputCharaName.value;
			int num6 = 0;
			int num7 = num;
			Unit unit2 = units[num];
			if (this.pageAddChara.attrMask >= num5 || this.pageAddChara.rareMask <= num4)
			{
				this.dataPageAddCharaParam.nameFilterErrorLabel.enabled = true;
				this.dataPageAddCharaParam.nameFilterHitCountLabel.text = string.Format("ヒット数：{0}", 0);
				return;
			}
			else
			{
				num6 = this.NameFilterHitCount(value2, units, num3, num2, this.ExclusionUnitButton_State);
				this.dataPageAddCharaParam.nameFilterHitCountLabel.text = string.Format("ヒット数：{0}", num6);
				for (int i = 0; i < units.Count; i++)
				{
					if ((long)((ulong)units[i].id) == (long)int.Parse(value))
					{
						num = i;
					}
				}
				int num8 = 0;
				do
				{
					num8++;
					if (num8 >= count - 1)
					{
						break;
					}
					List<Unit> list = units;
					int num9;
					// One step right, wrapping count-1 to 0.
					if (count - 1 > num)
					{
						num9 = num + 1;
					}
					else
					{
						num9 = 0;
					}
					int num10 = num9;
					num = num9;
					unit = list[num10];
					Unit unit3 = unit.Clone();
					string languageData = this.ed.GetLanguageData(unit.langId);
					string value3 = this.dataPageAddCharaParam.inputCharaName.value;
					bool flag = false;
					bool flag2 = value3.Length >= 1;
					if (this.ExclusionUnitButton_State)
					{
						if (!unit.IsBattleUnit() || (1 << Mathf.Min(unit.attr, 32) & num3) != 0 || (1 << Mathf.Min(unit.rare, 32) & -num2) != 0)
						{
							int num11 = 0;
							Unit unit4 = new Unit();
							// The scan stops before index count-1. After index count-2 is
							// examined, j is reset to 0 and the loop's increment continues from 1.
							for (int j = num; j < count - 1; j++)
							{
								if (units[j].IsBattleUnit() && (1 << Mathf.Min(units[j].attr, 32) & num3) == 0 && (1 << Mathf.Min(units[j].rare, 32) & -num2) == 0)
								{
									if (unit4.id == 0u)
									{
										unit4 = units[j].Clone();
									}
									string languageData2 = this.ed.GetLanguageData(units[j].langId);
									if (languageData2.Contains(value3))
									{
										unit = units[j];
										num = j;
										break;
									}
								}
								num11++;
								if (num11 >= count - 1)
								{
									unit = unit2;
									num = num7;
									this.dataPageAddCharaParam.nameFilterErrorLabel.enabled = true;
									break;
								}
								if (j >= count - 2)
								{
									j = 0;
								}
							}
						}
						else
						{
							if (flag2)
							{
								flag = languageData.Contains(value3);
								if (flag)
								{
									break;
								}
								if (value3 == "名前入力")
								{
									break;
								}
								int num12 = 0;
								for (int k = num; k < count - 1; k++)
								{
									if (units[k].IsBattleUnit() && (1 << Mathf.Min(units[k].attr, 32) & num3) == 0 && (1 << Mathf.Min(units[k].rare, 32) & -num2) == 0)
									{
										string languageData3 = this.ed.GetLanguageData(units[k].langId);
										if (languageData3.Contains(value3))
										{
											unit = units[k];
											num = k;
											break;
										}
									}
									num12++;
									if (num12 >= count - 1)
									{
										unit = unit2;
										num = num7;
										this.dataPageAddCharaParam.nameFilterErrorLabel.enabled = true;
										break;
									}
									if (k >= count - 2)
									{
										k = 0;
									}
								}
							}
							else if (value3 == string.Empty)
							{
								break;
							}
						}
					}
					else
					{
						if (unit.IsBattleUnit() || (1 << Mathf.Min(unit.attr, 32) & num3) != 0 || (1 << Mathf.Min(unit.rare, 32) & -num2) != 0)
						{
							int num13 = 0;
							Unit unit5 = new Unit();
							for (int l = num; l < count - 1; l++)
							{
								if (!units[l].IsBattleUnit() && (1 << Mathf.Min(units[l].attr, 32) & num3) == 0 && (1 << Mathf.Min(units[l].rare, 32) & -num2) == 0)
								{
									if (unit5.id == 0u)
									{
										unit5 = units[l].Clone();
									}
									string languageData4 = this.ed.GetLanguageData(units[l].langId);
									if (languageData4.Contains(value3))
									{
										unit = units[l];
										num = l;
										break;
									}
								}
								num13++;
								if (num13 >= count - 1)
								{
									unit = unit2;
									num = num7;
									this.dataPageAddCharaParam.nameFilterErrorLabel.enabled = true;
									break;
								}
								if (l >= count - 2)
								{
									l = 0;
								}
							}
						}
						else
						{
							if (flag2)
							{
								flag = languageData.Contains(value3);
								if (flag)
								{
									break;
								}
								if (value3 == "名前入力")
								{
									break;
								}
								int num14 = 0;
								for (int m = num; m < count - 1; m++)
								{
									if (!units[m].IsBattleUnit() && (1 << Mathf.Min(units[m].attr, 32) & num3) == 0 && (1 << Mathf.Min(units[m].rare, 32) & -num2) == 0)
									{
										string languageData5 = this.ed.GetLanguageData(units[m].langId);
										if (languageData5.Contains(value3))
										{
											unit = units[m];
											num = m;
											break;
										}
									}
									num14++;
									if (num14 >= count - 1)
									{
										unit = unit2;
										num = num7;
										this.dataPageAddCharaParam.nameFilterErrorLabel.enabled = true;
										break;
									}
									if (m >= count - 2)
									{
										m = 0;
									}
								}
							}
							else if (value3 == string.Empty)
							{
								break;
							}
						}
					}
				}
				while ((1 << Mathf.Min(unit.rare, 32) & num2) == 0);
				this.dataPageAddCharaParam.now = num;
				this.dataPageAddCharaParam.inputCharaId.value = unit.id.ToString();
				if (unit.albumId == 0u)
				{
					this.dataPageAddCharaParam.cautionLabel.enabled = true;
				}
				else
				{
					this.dataPageAddCharaParam.cautionLabel.enabled = false;
				}
			}
		}
		else
		{
			// Cycles right through exLimitUnits, wrapping past the last entry to 0.
			this.dataPageAddCharaParam.exLimitNow++;
			if (this.dataPageAddCharaParam.exLimitNow > this.dataPageAddCharaParam.exLimitUnits.Count - 1)
			{
				this.dataPageAddCharaParam.exLimitNow = 0;
			}
			this.dataPageAddCharaParam.inputCharaId.value = this.dataPageAddCharaParam.exLimitUnits[this.dataPageAddCharaParam.exLimitNow].id.ToString();
		}
		this.dataPageAddCharaParam.resetChara();
	}

	/// <summary>
	/// Fills the HP, attack and speed labels as "current/max": the stat at the typed level plus the
	/// matching plus input, over the stat at the unit's max level plus the plus max label. Example:
	/// GetHp giving 1000 at the typed level with plus_s at 50 shows 1050 on the left. Each
	/// uint.Parse throws on empty, negative or non-numeric text, so every input read here must hold
	/// a number.
	/// </summary>
	public void StatusDisplay()
	{
		this.dataPageAddCharaParam.charaHpLabel.text = string.Format("{0}/{1}", this.dataPageAddCharaParam.unit.GetHp(uint.Parse(this.dataPageAddCharaParam.inputLevel.value)) + uint.Parse(this.dataPageAddCharaParam.inputPlus_s.value), this.dataPageAddCharaParam.unit.GetHp(this.dataPageAddCharaParam.unit.GetMaxLevel()) + uint.Parse(this.dataPageAddCharaParam.inputPlus_sMaxLabel.text));
		this.dataPageAddCharaParam.charaAttackLabel.text = string.Format("{0}/{1}", this.dataPageAddCharaParam.unit.GetAtk(uint.Parse(this.dataPageAddCharaParam.inputLevel.value)) + uint.Parse(this.dataPageAddCharaParam.inputPlus_a.value), this.dataPageAddCharaParam.unit.GetAtk(this.dataPageAddCharaParam.unit.GetMaxLevel()) + uint.Parse(this.dataPageAddCharaParam.inputPlus_aMaxLabel.text));
		this.dataPageAddCharaParam.charaSpLabel.text = string.Format("{0}/{1}", this.dataPageAddCharaParam.unit.GetSpeed(uint.Parse(this.dataPageAddCharaParam.inputLevel.value)) + uint.Parse(this.dataPageAddCharaParam.inputPlus_sp.value), this.dataPageAddCharaParam.unit.GetSpeed(this.dataPageAddCharaParam.unit.GetMaxLevel()) + uint.Parse(this.dataPageAddCharaParam.inputPlus_spMaxLabel.text));
	}

	/// <summary>
	/// Sets the level input to charaMaxValue.chara_level. SE_OFF silences the select sound so that
	/// the batch fillers below play none.
	/// </summary>
	public void OnClickAddCharaLevelMax(bool SE_OFF = false)
	{
		if (!SE_OFF)
		{
			SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		}
		this.dataPageAddCharaParam.inputLevel.value = this.dataPageAddCharaParam.charaMaxValue.chara_level.ToString();
	}

	public void OnClickAddCharaLevelMinimum(bool SE_OFF = false)
	{
		if (!SE_OFF)
		{
			SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		}
		this.dataPageAddCharaParam.inputLevel.value = "1";
	}

	public void OnClickAddCharaAbilityMax(bool SE_OFF = false)
	{
		if (!SE_OFF)
		{
			SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		}
		this.dataPageAddCharaParam.inputAbility.value = this.dataPageAddCharaParam.charaMaxValue.ability_count.ToString();
	}

	public void OnClickAddCharaAbilityMinimum(bool SE_OFF = false)
	{
		if (!SE_OFF)
		{
			SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		}
		this.dataPageAddCharaParam.inputAbility.value = "0";
	}

	public void OnClickAddCharaLuckMax(bool SE_OFF = false)
	{
		if (!SE_OFF)
		{
			SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		}
		this.dataPageAddCharaParam.inputLuck.value = this.dataPageAddCharaParam.charaMaxValue.luck.ToString();
	}

	public void OnClickAddCharaLuckMinimum(bool SE_OFF = false)
	{
		if (!SE_OFF)
		{
			SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		}
		this.dataPageAddCharaParam.inputLuck.value = "0";
	}

	/// <summary>
	/// Only the S, A and SP plus setters refresh the labels through StatusDisplay; the level,
	/// ability, luck and D setters leave them as they are.
	/// </summary>
	public void OnClickAddCharaPlusS_Max(bool SE_OFF = false)
	{
		if (!SE_OFF)
		{
			SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		}
		this.dataPageAddCharaParam.inputPlus_s.value = this.dataPageAddCharaParam.charaMaxValue.plus_s.ToString();
		this.StatusDisplay();
	}

	public void OnClickAddCharaPlusS_Minimum(bool SE_OFF = false)
	{
		if (!SE_OFF)
		{
			SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		}
		this.dataPageAddCharaParam.inputPlus_s.value = "0";
		this.StatusDisplay();
	}

	public void OnClickAddCharaPlusA_Max(bool SE_OFF = false)
	{
		if (!SE_OFF)
		{
			SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		}
		this.dataPageAddCharaParam.inputPlus_a.value = this.dataPageAddCharaParam.charaMaxValue.plus_a.ToString();
		this.StatusDisplay();
	}

	public void OnClickAddCharaPlusA_Minimum(bool SE_OFF = false)
	{
		if (!SE_OFF)
		{
			SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		}
		this.dataPageAddCharaParam.inputPlus_a.value = "0";
		this.StatusDisplay();
	}

	/// <summary>
	/// The D plus value has no status label, so no StatusDisplay call follows.
	/// </summary>
	public void OnClickAddCharaPlusD_Max(bool SE_OFF = false)
	{
		if (!SE_OFF)
		{
			SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		}
		this.dataPageAddCharaParam.inputPlus_d.value = this.dataPageAddCharaParam.charaMaxValue.plus_d.ToString();
	}

	public void OnClickAddCharaPlusD_Minimum(bool SE_OFF = false)
	{
		if (!SE_OFF)
		{
			SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		}
		this.dataPageAddCharaParam.inputPlus_d.value = "0";
	}

	public void OnClickAddCharaPlusSP_Max(bool SE_OFF = false)
	{
		if (!SE_OFF)
		{
			SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		}
		this.dataPageAddCharaParam.inputPlus_sp.value = this.dataPageAddCharaParam.charaMaxValue.plus_sp.ToString();
		this.StatusDisplay();
	}

	public void OnClickAddCharaPlusSP_Minimum(bool SE_OFF = false)
	{
		if (!SE_OFF)
		{
			SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		}
		this.dataPageAddCharaParam.inputPlus_sp.value = "0";
		this.StatusDisplay();
	}

	/// <summary>
	/// Always plays the sound and is not part of the batch fillers.
	/// </summary>
	public void OnClickAddCharaExLimitCount_Max()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		this.dataPageAddCharaParam.inputExlimit_count.value = this.dataPageAddCharaParam.charaMaxValue.exlimit_count.ToString();
	}

	/// <summary>
	/// Fills the seven inputs from charaMaxValue with the sound off; the exlimit count is left
	/// unchanged.
	/// </summary>
	public void OnClickAddCharaAllMax()
	{
		this.OnClickAddCharaLevelMax(true);
		this.OnClickAddCharaAbilityMax(true);
		this.OnClickAddCharaLuckMax(true);
		this.OnClickAddCharaPlusS_Max(true);
		this.OnClickAddCharaPlusA_Max(true);
		this.OnClickAddCharaPlusD_Max(true);
		this.OnClickAddCharaPlusSP_Max(true);
	}

	/// <summary>
	/// Sets the level to 1 and the other six inputs to 0, with the sound off.
	/// </summary>
	public void OnClickAddCharaAllMinimum()
	{
		this.OnClickAddCharaLevelMinimum(true);
		this.OnClickAddCharaAbilityMinimum(true);
		this.OnClickAddCharaLuckMinimum(true);
		this.OnClickAddCharaPlusS_Minimum(true);
		this.OnClickAddCharaPlusA_Minimum(true);
		this.OnClickAddCharaPlusD_Minimum(true);
		this.OnClickAddCharaPlusSP_Minimum(true);
	}

	public void OnclickRadarChart_ON_OFF()
	{
		if (this.dataPageAddCharaParam.radarChart_Frame.activeInHierarchy)
		{
			this.dataPageAddCharaParam.radarChart_Frame.SetActive(false);
		}
		else
		{
			this.dataPageAddCharaParam.radarChart_Frame.SetActive(true);
		}
	}

	public void OnclickStatusAllInput()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		// statusAllInput_Mode holds the last batch fill applied: Minimum leads to a fill with
		// maximums, anything else to minimums. The helper called after each fill switches the mode
		// and the button label, so clicks alternate.
		if (this.dataPageAddCharaParam.statusAllInput_Mode == DebugAPIPageManager.DataPageAddCharaParam.StatusAllInput_Mode.Minimum)
		{
			this.OnClickAddCharaAllMax();
			this.StatusAllInputMode_Minimum();
		}
		else
		{
			this.OnClickAddCharaAllMinimum();
			this.StatusAllInputMode_Max();
		}
	}

	/// <summary>
	/// Called after a max fill: records Maximum so that the next click fills minimums.
	/// </summary>
	public void StatusAllInputMode_Minimum()
	{
		this.dataPageAddCharaParam.statusAllInput_Mode = DebugAPIPageManager.DataPageAddCharaParam.StatusAllInput_Mode.Maximum;
		this.dataPageAddCharaParam.allInputButtonLabel.text = "一括最小";
	}

	/// <summary>
	/// Called after a min fill: records Minimum so that the next click fills maximums.
	/// </summary>
	public void StatusAllInputMode_Max()
	{
		this.dataPageAddCharaParam.statusAllInput_Mode = DebugAPIPageManager.DataPageAddCharaParam.StatusAllInput_Mode.Minimum;
		this.dataPageAddCharaParam.allInputButtonLabel.text = "一括最大";
	}

	/// <summary>
	/// Rarity button n toggles bit 1 &lt;&lt; n of rareMask (2 for the first up to 64 for the
	/// sixth) and then plays the select sound.
	/// </summary>
	public void SetRareMask1()
	{
		this.SetRareMask(2);
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
	}

	public void SetRareMask2()
	{
		this.SetRareMask(4);
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
	}

	public void SetRareMask3()
	{
		this.SetRareMask(8);
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
	}

	public void SetRareMask4()
	{
		this.SetRareMask(16);
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
	}

	public void SetRareMask5()
	{
		this.SetRareMask(32);
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
	}

	public void SetRareMask6()
	{
		this.SetRareMask(64);
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
	}

	/// <summary>
	/// XOR toggles the bit and writes the result back to pageAddChara.rareMask, then relabels every
	/// rarity button: button i-1 shows "★i" when bit i is set and "- i" when it is clear, since
	/// shift binds tighter than &amp;. Example: from 0, SetRareMask3 leaves 8, so the third button
	/// reads ★3 and the rest show dashes.
	/// </summary>
	private void SetRareMask(int mask)
	{
		int num = this.pageAddChara.rareMask ^= mask;
		// The buttons are hidden on the 90017 screen, where selection cycles exLimitUnits and
		// ignores the masks.
		bool isActive = this.ed.transitParam.to != 90017u;
		CommonButtonSetting[] rareMask = this.dataPageAddCharaParam.rareMask;
		for (int i = rareMask.Length; 0 < i; i--)
		{
			CommonButtonSetting commonButtonSetting = this.dataPageAddCharaParam.rareMask[i - 1];
			commonButtonSetting.SetLabelText(string.Format((num & 1 << i) == 0 ? "- {0}" : "★{0}", i));
			commonButtonSetting.gameObject.SetActive(isActive);
		}
	}

	/// <summary>
	/// Attribute buttons pass 2 up to 32 to SetAttrMask, then play the select sound.
	/// </summary>
	public void SetAtrrMask1()
	{
		this.SetAttrMask(2);
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
	}

	public void SetAtrrMask2()
	{
		this.SetAttrMask(4);
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
	}

	public void SetAtrrMask3()
	{
		this.SetAttrMask(8);
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
	}

	public void SetAtrrMask4()
	{
		this.SetAttrMask(16);
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
	}

	public void SetAtrrMask5()
	{
		this.SetAttrMask(32);
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
	}
}

/*
 * Shows a unit's HP, attack and speed in three labels, any of which may be unassigned and is then
 * skipped. The SetParamData overloads all reach the version that takes a level and character data.
 * SettingLabelParam has a two-argument form that styles all three labels alike and a form that
 * picks colors and gradients by comparing stats before and after a change.
 */
using UnityEngine;
using Net;

public class UnitDetailParam : MonoBehaviour
{
	/// <summary>
	/// パブリック
	/// </summary>
	public UILabel hpLabel = null;
	public UILabel atkLabel = null;
	public UILabel speLabel = null;

	/// <summary>
	/// プライベート
	/// </summary>
	private ExternalData ed {get{return SingleObject<ExternalData>.instance;}}

	/// <summary>
	/// メソッド
	/// </summary>
	public void Init() {
		// Makes each assigned label fully opaque again.
		if (hpLabel) {
			hpLabel.alpha = 1f;
		}
		if (atkLabel) {
			atkLabel.alpha = 1f;
		}
		if (speLabel) {
			speLabel.alpha = 1f;
		}
	}

	public void SettingLabelColor(Color _color) {
		if (hpLabel) {
			hpLabel.color = _color;
		}
		if (atkLabel) {
			atkLabel.color = _color;
		}
		if (speLabel) {
			speLabel.color = _color;
		}
	}
	/// <summary>
	/// Applies the same gradient flag and color to each assigned label.
	/// </summary>
	public void SettingLabelParam(bool _applyGradient, Color _color) {
		if (hpLabel) {
			hpLabel.applyGradient = _applyGradient;
		}
		if (hpLabel) {
			hpLabel.color = _color;
		}
		if (atkLabel) {
			atkLabel.applyGradient = _applyGradient;
		}
		if (atkLabel) {
			atkLabel.color = _color;
		}
		if (speLabel) {
			speLabel.applyGradient = _applyGradient;
		}
		if (speLabel) {
			speLabel.color = _color;
		}
	}
	/// <summary>
	/// When the new level equals the max level for the new data, all three labels get LevelMaxColor
	/// with no gradient. Otherwise they stay white, and a stat gets a gradient only if its computed
	/// value differs between before and after. Example: a level-up that raises HP and attack but
	/// not speed gives gradients to HP and attack only.
	/// </summary>
	public void SettingLabelParam(CharaData beforeChara, CharaData afterChara, Unit unit) {
		Color hp_color = Color.white;
		Color atk_color = Color.white;
		Color agi_color = Color.white;
		bool hp_graduation = false;
		bool atk_graduation = false;
		bool agi_graduation = false;
		if (afterChara.chara_level == unit.GetMaxLevel(afterChara)) {
			Color labelColor = UnitDetailInfo.LevelMaxColor;
			agi_color = labelColor;
			atk_color = labelColor;
			hp_color = labelColor;
		} else {
			if (UnitBase.GetHpWithPlusAndAbility(unit, beforeChara.chara_level, beforeChara) != UnitBase.GetHpWithPlusAndAbility(unit, afterChara.chara_level, afterChara)) {
				hp_graduation = true;
			}
			if (UnitBase.GetAtkWithPlusAndAbility(unit, beforeChara.chara_level, beforeChara) != UnitBase.GetAtkWithPlusAndAbility(unit, afterChara.chara_level, afterChara)) {
				atk_graduation = true;
			}
			if (UnitBase.GetAgiWithPlusAndAbility(unit, beforeChara.chara_level, beforeChara) != UnitBase.GetAgiWithPlusAndAbility(unit, afterChara.chara_level, afterChara)) {
				agi_graduation = true;
			}
		}
		if (hpLabel) {
			hpLabel.applyGradient = hp_graduation;
		}
		if (hpLabel) {
			hpLabel.color = hp_color;
		}
		if (atkLabel) {
			atkLabel.applyGradient = atk_graduation;
		}
		if (atkLabel) {
			atkLabel.color = atk_color;
		}
		if (speLabel) {
			speLabel.applyGradient = agi_graduation;
		}
		if (speLabel) {
			speLabel.color = agi_color;
		}
	}

	public void SetParamData(Unit _unit, FriendData _friendData) {
		// Friend data is turned into CharaData, and the friend's level is passed with it.
		SetParamData(_unit, _friendData.chara_level, new CharaData(_friendData));
	}

	public void SetParamData(Unit _unit, CharaData _charaData) {
		SetParamData(_unit, _charaData.chara_level, _charaData); 
	}

	public void SetParamData(Unit _unit, uint chara_level, CharaData _charaData) {
		// Units with type3 from 90 to 94 show "1" for all three stats; any other unit has its
		// stats computed with bonuses at the given level, which may differ from the level in the
		// data.
		switch (_unit.type3) {
		case 90:
		case 91:
		case 92:
		case 93:
		case 94:
			if (hpLabel) {
				hpLabel.text = "1";
			}
			if (atkLabel) {
				atkLabel.text = "1";
			}
			if (speLabel) {
				speLabel.text = "1";
			}
			break;
		default:
			if (hpLabel) {
				hpLabel.text = UnitBase.GetHpWithPlusAndAbility(_unit, chara_level, _charaData).ToString();
			}
			if (atkLabel) {
				atkLabel.text = UnitBase.GetAtkWithPlusAndAbility(_unit, chara_level, _charaData).ToString();
			}
			if (speLabel) {
				speLabel.text = UnitBase.GetAgiWithPlusAndAbility(_unit, chara_level, _charaData).ToString();
			}
			break;
		}
	}

}

/*
 * Describes a league reward and converts its unit slots into LeagueRewardUnit records. Clone
 * copies the slot array so a cloned reward owns its units.
 */
using UnityEngine;
using System.Collections.Generic;

public class LeagueRewardUnit {
	public uint uid;
	public uint ulv;
	public int uexp;
	public int uslv;

	public LeagueRewardUnit() { }

	public LeagueRewardUnit(uint unitId) {
		uid = unitId;
		ulv = 1;
		uexp = 0;
		uslv = 1;
	}

	public LeagueRewardUnit(uint unitId, uint lv) {
		uid = unitId;
		ulv = lv;
		uexp = 0;
		uslv = 1;
	}
}

[System.Serializable]
public class LeagueReward : RewardCommon {

	public LeagueReward() {
		// Fills slots 0 to 3, so units must already hold at least four elements.
		for (int i = 0; i < 4; i++) {
			units[i] = new RewardCommon.Unit();
		}
	}

	public LeagueReward(string _name) : this() {
		name = _name;
	}

	public LeagueRewardUnit[] GetUnits() {
		List<LeagueRewardUnit> ret = new List<LeagueRewardUnit>();

		foreach (var unit in units) {
			// Only slots with unitId >= 0 are kept, in slot order, each with ulv taken from
			// unitLv, uexp 0 and uslv 1.
			if (unit.unitId >= 0) {
				ret.Add(new LeagueRewardUnit(unit.unitId, unit.unitLv));
			}
		}

		return ret.ToArray();
	}

	public LeagueReward Clone() {
		LeagueReward clone = (LeagueReward)this.MemberwiseClone();
		// 配列だからシャローコピーを防ぐ
		clone.units = new RewardCommon.Unit[units.Length];
		for (int i = 0; i < units.Length; i++) {
			clone.units[i] = units[i].Clone();
		}

		return clone;
	}
}

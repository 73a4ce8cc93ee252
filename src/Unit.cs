/*
 * Holds one character's master record as loaded from assets and derives level-dependent values
 * from it. Stats are interpolated linearly between min and max, and the record also gives the
 * level cap after limit breaks, exp thresholds, ability-reduced cost, and whether evolution,
 * reversal or a limit break is possible. Some queries look up circle data, ability cost rates and
 * unit existence through the ExternalData singleton.
 */
using System;
using UnityEngine;

/// <summary>
/// ユニット（キャラクター）1 体分のマスターデータ（アセットから読む）
/// </summary>
[Serializable]
public class Unit
{
	public uint id;
	public bool enabled;
	public uint albumId;						// 図鑑番号（0 は図鑑に載らない）
	public string nameJP = string.Empty;
	public string name2 = string.Empty;
	public string langId = string.Empty;		// 名前の翻訳文字列ID
	public string langId2 = string.Empty;		// 二つ名の翻訳文字列ID
	public int rare;
	public int attr;
	public int attr2;
	public int type3;							// ExternalData.UNIT_TYPE_3_ID
	public int paramType;
	public uint[] charaTypes = new uint[0];
	public int cost;
	public int iconImageId;
	public int cardImageId;
	public uint aiid;
	public bool isBattle = true;				// 戦闘に出られる（素材ユニットは false）

	// 成長
	public uint levelMax = 1;					// 限界突破前の最大レベル
	public uint exLimitLevel;					// 限界突破 1 回で上がる最大レベル
	public int exLimitMax;						// 限界突破できる回数
	public int[] levelExps = new int[0];		// [level-1] : 次のレベルまでの経験値
	public int hpMin;
	public int hpMax;							// levelMax での値
	public int atkMin;
	public int atkMax;
	public int spdMin;
	public int spdMax;
	public int dropPlus_s;						// 素材にしたときに上がるプラス値
	public int dropPlus_a;
	public int dropPlus_sp;

	// 術・スキル
	public int start_chakura;
	public int chakuraMax;
	public int chakuraGaugeMax;
	public uint skillId;
	public uint sSkillId;
	public uint skillIdPvP;
	public uint sSkillIdPvP;
	public uint fieldSkillId;
	public uint buddySkillId;
	public uint circleNormalId;
	public uint boostSkillId;
	public uint boostSSkillId;
	public uint boostFieldSkillId;
	public uint boostBuddySkillId;
	public uint[] connectSkills = new uint[0];
	public uint abilityCount;
	public int abilityStartLevel;
	public uint[] abilityID = new uint[0];

	// ボイス
	public string attackVoice1 = string.Empty;
	public string attackVoice2 = string.Empty;
	public string skillVoice = string.Empty;
	public string sSkillVoice = string.Empty;

	// 覚醒・限界突破・反転
	public uint evoId;							// 覚醒先
	public uint[] recipe = new uint[0];			// 覚醒素材
	public uint evo2Id;							// 極醒先
	public uint[] recipe2 = new uint[0];		// 極醒素材
	public uint degId;							// 反転先
	public uint[] recipe3 = new uint[0];		// 反転素材
	public uint[] exLimitRecipe = new uint[0];	// 限界突破 1 回分の素材
	public uint nextId;							// 素材として使うときの進化先

	/// <summary>
	/// mode is left out of serialization, so a loaded record keeps its Normal initial value until
	/// code sets it.
	/// </summary>
	[NonSerialized]
	public GameConfig.BattleMode mode = GameConfig.BattleMode.Normal;

	public Unit Clone()
	{
		// MemberwiseClone copies references, so a clone shares its arrays (levelExps, recipe,
		// abilityID and the rest) with the original, and changing an element changes both.
		return (Unit)MemberwiseClone();
	}

	public bool CanBattle { get { return isBattle; } }

	public bool IsBattleUnit()
	{
		return isBattle;
	}

	public bool IsUseSkill()
	{
		return skillId > 0;
	}

	public bool IsUseSSkill()
	{
		return sSkillId > 0;
	}

	/// <summary>空きでない連携スキルの数</summary>
	public int connectSkillCount
	{
		get
		{
			int count = 0;
			// A zero entry marks an empty slot, so {12, 0, 34} counts 2.
			foreach (uint skill in connectSkills)
			{
				if (skill != 0) { count++; }
			}
			return count;
		}
	}

	/// <summary>限界突破 exLimitCount 回目までの最大レベル</summary>
	public uint GetMaxLevel(int exLimitCount = 0)
	{
		// The break count is clamped to the range 0 to exLimitMax. For example, with levelMax 70,
		// exLimitLevel 5 and exLimitMax 4, a count of 6 gives 70 + 5 * 4 = 90, and a negative
		// count gives 70.
		return levelMax + exLimitLevel * (uint)Mathf.Clamp(exLimitCount, 0, exLimitMax);
	}

	public uint GetMaxLevel(Net.CharaUnitData charaData)
	{
		return GetMaxLevel(charaData != null ? (int)charaData.exlimit_count : 0);
	}

	/// <summary>level から次のレベルまでの経験値</summary>
	public int GetExp(uint level)
	{
		// Level 1 reads levelExps[0]; any level outside the table, including level 0, gives 0.
		int index = (int)level - 1;
		return (index >= 0 && index < levelExps.Length) ? levelExps[index] : 0;
	}

	public int GetHp(uint level)
	{
		return GetLevelValue(hpMin, hpMax, level);
	}

	public int GetAtk(uint level)
	{
		return GetLevelValue(atkMin, atkMax, level);
	}

	public int GetSpeed(uint level)
	{
		return GetLevelValue(spdMin, spdMax, level);
	}

	/// <summary>
	/// レベル 1 で min、levelMax で max になる直線。限界突破で levelMax を超えたレベルも同じ傾きで伸びる。
	/// </summary>
	int GetLevelValue(int min, int max, uint level)
	{
		// This guard also keeps the division below from dividing by zero when levelMax is 1.
		if (levelMax <= 1 || level <= 1) { return min; }
		// The difference is widened to long before multiplying, and integer division truncates the
		// result. For example, min 1000, max 5000, levelMax 80 and level 40 give 1000 + 4000 * 39
		// / 79 = 2974, and level 90 keeps the same slope to give 5506.
		return min + (int)((long)(max - min) * (level - 1) / (levelMax - 1));
	}

	/// <summary>アビリティによるコスト減少を入れたコスト</summary>
	public int GetCostWithAbility(Net.CharaUnitData charaData)
	{
		int[] rates = SingleObject<ExternalData>.instance.playerParamInfo.abiCostDownRate;
		// Unlike GetMaxLevel, this reads charaData without checking it for null.
		int count = (int)Math.Min(charaData.ability_count, abilityCount);
		if (rates == null || rates.Length == 0) { return cost; }
		// The index is clamped, so counts past the end of the table reuse the last rate. For
		// example, cost 20 at rate 25 gives 15, and cost 15 at rate 10 gives 14 because 150 / 100
		// truncates to 1.
		int rate = rates[Mathf.Clamp(count, 0, rates.Length - 1)];
		return cost - cost * rate / 100;
	}

	/// <summary>攻撃範囲名の翻訳文字列ID</summary>
	public string GetRangeTypeName()
	{
		CircleData circle = SingleObject<ExternalData>.instance.GetCircleData(circleNormalId);
		return circle != null ? circle.langId : string.Empty;
	}

	public bool IsEvoEnabled { get { return evoId > 0; } }
	public bool IsEvo2Enabled { get { return evo2Id > 0; } }
	public bool IsDegEnabled { get { return degId > 0; } }

	/// <summary>極醒先のデータがあり、合成画面で極醒できる</summary>
	public bool IsEvo2MixEnabled { get { return IsEvo2Enabled && SingleObject<ExternalData>.instance.IsExistUnit(evo2Id); } }

	/// <summary>反転先のデータがあり、合成画面で反転できる</summary>
	public bool IsDegMixEnabled { get { return IsDegEnabled && SingleObject<ExternalData>.instance.IsExistUnit(degId); } }

	public bool IsExLimitEnabled(Net.CharaUnitData charaData)
	{
		// A null charaData counts as no breaks used, so any unit with exLimitMax above 0 reports
		// that it can break.
		return exLimitMax > 0 && (charaData == null || charaData.exlimit_count < exLimitMax);
	}

	public uint[] GetRecipe() { return recipe; }
	public uint[] GetRecipe2() { return recipe2; }
	public uint[] GetRecipe3() { return recipe3; }

	/// <summary>次の限界突破（charaData.exlimit_count 回目）に要る素材。もう突破できなければ空。</summary>
	public uint[] GetExLimitRecipe(Net.CharaUnitData charaData)
	{
		// When a break is still possible, this returns the record's own array rather than a copy.
		return IsExLimitEnabled(charaData) ? exLimitRecipe : new uint[0];
	}
}

/*
 * Holds the contents of one reward, shared across reward kinds, and flattens it into type and
 * value pairs. GetRewardItemTypes walks the unit slots first, then the amounts in a fixed order,
 * and skips anything zero or empty. isSetParam only asks whether that list is non-empty, so a new
 * reward field counts as present only once GetRewardItemTypes emits it.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 報酬 1 つ分の中身（リーグ・アリーナ・修練場などの報酬で共通）
/// </summary>
[Serializable]
public class RewardCommon
{
	/// <summary>報酬のユニット 1 体分</summary>
	[Serializable]
	public class Unit
	{
		public uint unitId;
		public uint unitLv = 1;
		public int unitNum = 1;
		public int ability;
		public int luck;
		public int plus_s;
		public int plus_a;
		public int plus_d;
		public int plus_sp;

		/// <summary>
		/// MemberwiseClone makes a shallow copy, and since every field here is a value type the
		/// copy shares no state with the original.
		/// </summary>
		public Unit Clone()
		{
			return (Unit)MemberwiseClone();
		}
	}

	/// <summary>報酬を種類（GameConfig.PresentItemType）と値の組にしたもの</summary>
	public class RewardItemType
	{
		public uint itemType;
		public uint value;				// ユニットは ID、ガシャチケット・限定宝石は ID、それ以外は数

		public RewardItemType(GameConfig.PresentItemType _itemType, uint _value)
		{
			itemType = (uint)_itemType;
			value = _value;
		}
	}

	public string name = string.Empty;
	public int jewel;
	public int coin;
	public int fp;
	public int gemNormal;
	public int gemRare;
	public int gemSpecial;
	public uint gem_limited_id;
	public int gem_limited_num;
	public uint g_ticket_id;
	public uint g_ticket_num;
	/// <summary>
	/// There are four unit slots, and unused slots may stay null; GetRewardItemTypes skips null
	/// slots and those with unitId 0.
	/// </summary>
	public Unit[] units = new Unit[4];

	/// <summary>入っている報酬を種類ごとに並べる（0 のものは入れない）</summary>
	public List<RewardItemType> GetRewardItemTypes()
	{
		List<RewardItemType> ret = new List<RewardItemType>();
		if (units != null) {
			foreach (Unit unit in units) {
				// Each unit yields one pair carrying its ID, so unitNum, level and the stat fields
				// are not carried into the list.
				if (unit != null && unit.unitId > 0) {
					ret.Add(new RewardItemType(GameConfig.PresentItemType.Charactor, unit.unitId));
				}
			}
		}
		// Amounts are added only when positive, so the cast to uint never sees a negative value,
		// and negative amounts drop out like zero.
		if (jewel > 0) { ret.Add(new RewardItemType(GameConfig.PresentItemType.Jewel, (uint)jewel)); }
		if (gemNormal > 0) { ret.Add(new RewardItemType(GameConfig.PresentItemType.Gem, (uint)gemNormal)); }
		if (gemRare > 0) { ret.Add(new RewardItemType(GameConfig.PresentItemType.Gem_Rare, (uint)gemRare)); }
		if (gemSpecial > 0) { ret.Add(new RewardItemType(GameConfig.PresentItemType.Gem_Special, (uint)gemSpecial)); }
		if (coin > 0) { ret.Add(new RewardItemType(GameConfig.PresentItemType.Coin, (uint)coin)); }
		if (fp > 0) { ret.Add(new RewardItemType(GameConfig.PresentItemType.FriendPoint, (uint)fp)); }
		// Tickets and limited gems need both an ID and a count above zero, but the pair carries
		// the ID, not the count; for example, g_ticket_id 5 with g_ticket_num 3 yields
		// (GashaTicket, 5).
		if (g_ticket_id > 0 && g_ticket_num > 0) { ret.Add(new RewardItemType(GameConfig.PresentItemType.GashaTicket, g_ticket_id)); }
		if (gem_limited_id > 0 && gem_limited_num > 0) { ret.Add(new RewardItemType(GameConfig.PresentItemType.Gem_Limited, gem_limited_id)); }
		return ret;
	}

	/// <summary>何か 1 つでも報酬が入っている</summary>
	public bool isSetParam()
	{
		// This builds the whole list just to test whether it is empty.
		return GetRewardItemTypes().Count > 0;
	}
}

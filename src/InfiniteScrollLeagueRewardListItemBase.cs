/*
 * Shared base for the league, title and ranking reward rows. LeagueRewardBase copies a reward info
 * into flat fields, and CreateRewardDatas turns a dictionary of infos into row data numbered by
 * position. CreateRewardItem builds an inactive row of a given subtype. Subclasses call
 * base.UpdateItem and then pass their cast data to rewardItem.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// リーグの報酬 (リーグ・称号・ランキング) リストの1行の基底: 中身 (LeagueRewardItem) を作る。
/// 報酬情報の一覧から行データを作る処理もここに置く。
/// </summary>
public class InfiniteScrollLeagueRewardListItemBase : InfiniteScrollCommonListItemBase
{
	/// <summary>
	/// 報酬1件分の情報: 見出しと、報酬の中身の写し
	/// </summary>
	[System.Serializable]
	public class LeagueRewardBase : CommonListItemDataBase
	{
		/// <summary>見出し (順位・称号名)</summary>
		public string name;
		public RewardCommon.Unit[] units;
		public int jewel;
		public int coin;
		public int fp;
		public int gemNormal;
		public int gemRare;
		public int gemSpecial;
		public uint g_ticket_id;
		public uint g_ticket_num;
		/// <summary>報酬のランキング枠 (0 は無し)</summary>
		public uint frame_id;

		public LeagueRewardBase(int _listNo, ExternalData.LeagueRewardInfo _info) : base(_listNo)
		{
			LeagueReward reward = _info.reward;
			name = _info.rewardName;
			// The array is new and each entry comes from Clone(), so this array is not the
			// reward's own array.
			units = new RewardCommon.Unit[reward.units.Length];
			for (int i = 0; i < units.Length; i++)
			{
				units[i] = reward.units[i].Clone();
			}
			jewel = reward.jewel;
			coin = reward.coin;
			fp = reward.fp;
			gemNormal = reward.gemNormal;
			gemRare = reward.gemRare;
			gemSpecial = reward.gemSpecial;
			g_ticket_id = reward.g_ticket_id;
			g_ticket_num = reward.g_ticket_num;
			frame_id = _info.frameId;
		}
	}

	/// <summary>報酬の中身</summary>
	protected LeagueRewardItem rewardItem { get { return (LeagueRewardItem)commonListItem; } }

	public override void Awake()
	{
		base.Awake();
		commonListItem = GameObjectExtension.Instantiate<LeagueRewardItem>(commonListItemPrefab, transform);
	}

	/// <summary>
	/// 報酬情報の一覧 (登録順) から、_create で行データを作る
	/// </summary>
	public static List<CommonListItemDataBase> CreateRewardDatas(Dictionary<uint, ExternalData.LeagueRewardInfo> _infos, System.Func<int, ExternalData.LeagueRewardInfo, CommonListItemDataBase> _create)
	{
		List<CommonListItemDataBase> datas = new List<CommonListItemDataBase>();
		// listNo comes from datas.Count, so rows are numbered 0, 1, 2 in the dictionary's
		// enumeration order, not by key.
		foreach (ExternalData.LeagueRewardInfo info in _infos.Values)
		{
			datas.Add(_create(datas.Count, info));
		}
		return datas;
	}

	/// <summary>行のプレハブを _table の下に作る (隠しておき、データの割り当てで表示する)</summary>
	public static T CreateRewardItem<T>(GameObject _table, GameObject _prefab) where T : InfiniteScrollLeagueRewardListItemBase
	{
		// T must be on the prefab's root object; otherwise GetComponent returns null.
		GameObject listItem = NGUITools.AddChild(_table, _prefab);
		listItem.SetActive(false);
		return listItem.GetComponent<T>();
	}
}

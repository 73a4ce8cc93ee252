/*
 * Implements a scroll-list cell that creates one reward ranking display child, deactivates itself
 * once scrolled outside a band around the visible area, and forwards its assigned reward to that
 * child. The nested type pairs an arena ranking reward's fields with a list index. rankingReward
 * must be set before SetRewardItem has anything to show.
 */
using System;
using UnityEngine;

public class InfiniteScrollRewardRankingListItem : InfiniteScrollItemBase
{
	public GameObject rewardRankingItemPrefab;
	[NonSerialized]
	public InfiniteScrollRewardRankingList scrollList;
	[NonSerialized]
	public InfiniteScrollRewardRankingListItem.RankingReward rankingReward;

	private RewardRankingItem rewardRankingItem;

	public override void Awake()
	{
		base.Awake();
		listNo = -1;
		// Created once under this transform and reused for every reward shown in this cell.
		rewardRankingItem = GameObjectExtension.Instantiate<RewardRankingItem>(rewardRankingItemPrefab, transform);
	}

	public override void Update()
	{
		if (mParentTrans == null)
		{
			return;
		}
		if (scroller == null)
		{
			// Looked up lazily on the first Update that has a parent, then cached.
			scroller = mParentTrans.GetComponent<EndlessScroller>();
		}
		Vector3 localPosition = mParentTrans.localPosition + mTrans.localPosition;
		// With cellHeight 100 and viewCount 5, the cell stays active only while y is between -500
		// and 200.
		if (localPosition.y > scroller.cellHeight * 2F || localPosition.y < scroller.cellHeight * -scroller.viewCount)
		{
			gameObject.SetActive(false);
		}
	}

	public void SetRewardItem()
	{
		// A null reward leaves the child's display unchanged.
		if (rankingReward != null)
		{
			rewardRankingItem.SetRewardItem(rankingReward);
		}
	}

	// Nested classes
	[Serializable]
	public class RankingReward : ArenaRankingReward
	{
		public int listNo;

		public RankingReward(int listNo, ArenaRankingReward arenaRankingReward)
		{
			this.listNo = listNo;
			rankingStart = arenaRankingReward.rankingStart;
			rankingEnd = arenaRankingReward.rankingEnd;
			gRankingStart = arenaRankingReward.gRankingStart;
			gRankingEnd = arenaRankingReward.gRankingEnd;
			name = arenaRankingReward.name;
			jewel = arenaRankingReward.jewel;
			coin = arenaRankingReward.coin;
			fp = arenaRankingReward.fp;
			gemNormal = arenaRankingReward.gemNormal;
			gemRare = arenaRankingReward.gemRare;
			gemSpecial = arenaRankingReward.gemSpecial;
			// The source must hold at least 4 units or the loop throws; each is taken through
			// Clone.
			units = new RewardCommon.Unit[4];
			for (int i = 0; i < 4; i++)
			{
				units[i] = arenaRankingReward.units[i].Clone();
			}
			g_ticket_id = arenaRankingReward.g_ticket_id;
			g_ticket_num = arenaRankingReward.g_ticket_num;
		}
	}
}

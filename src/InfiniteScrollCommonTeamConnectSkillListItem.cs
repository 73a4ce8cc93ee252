/*
 * Row controller for the team connect-skill list. Its nested data class carries the slot index,
 * the skill number and id, and the target unit indices and units. Awake instantiates the shared
 * row display as a child, and Update hides the row once it leaves the visible band.
 */
using UnityEngine;
using System.Collections.Generic;

public class InfiniteScrollCommonTeamConnectSkillListItem : InfiniteScrollCommonListItemBase
{
	[System.Serializable]
    public class CommonTeamConnectSkillListItemData : CommonListItemDataBase
    {
        /// <summary>総合力連携チップインデックス</summary>
        public int connectSkillNo;
		
		public uint connectSkillId;

        /// <summary>総合力連携対象ユニットインデックス</summary>
        public List<int> unitIndices;

        /// <summary>総合力連携対象ユニット</summary>
        public List<Unit> units;

        public CommonTeamConnectSkillListItemData(int listNo, int connectSkillNo,  uint connectSkillId, List<int> unitIndices, List<Unit> units)
            : base(listNo)
        {
            this.connectSkillNo = connectSkillNo;
            this.connectSkillId = connectSkillId;
            this.unitIndices = unitIndices;
            this.units = units;
        }
    }

    public override void Awake()
    {
        base.Awake();
		commonListItem = GameObjectExtension.Instantiate<CommonTeamConnectSkillListItem>( commonListItemPrefab , transform );
    }

    public override void Update()
    {
        if (mParentTrans == null)
            return;

        // The scroller is fetched from the parent on first use and reused afterwards.
        if (scroller == null)
            scroller = mParentTrans.GetComponent<EndlessScroller>();

        var pos = mParentTrans.localPosition + mTrans.localPosition;
        // Rows more than two cells above, or more than viewCount cells below, the origin are
        // deactivated; with cellHeight 100 and viewCount 5, y from -500 to 200 stays active.
        if (pos.y > scroller.cellHeight * 2 || pos.y < scroller.cellHeight * -scroller.viewCount)
            gameObject.SetActive(false);
    }
}

/*
 * Row controller for the unit list. The data class pairs a slot index with one Unit, and Awake
 * instantiates the shared unit row display as a child. Update deactivates the row when its
 * position leaves the band from two cells above to viewCount cells below.
 */
using UnityEngine;

public class InfiniteScrollCommonUnitListItem : InfiniteScrollCommonListItemBase
{
	[System.Serializable]
    public class CommonUnitListItemData : CommonListItemDataBase
    {
        public Unit unit;

        public CommonUnitListItemData(int listNo, Unit unit )
            : base(listNo)
        {
            this.unit = unit;
        }
    }

    public override void Awake()
    {
        base.Awake();
		commonListItem = GameObjectExtension.Instantiate<CommonUnitListItem>( commonListItemPrefab , transform );
    }

    public override void Update()
    {
        if (mParentTrans == null)
            return;

        if (scroller == null)
            scroller = mParentTrans.GetComponent<EndlessScroller>();

        var pos = mParentTrans.localPosition + mTrans.localPosition;
        if (pos.y > scroller.cellHeight * 2 || pos.y < scroller.cellHeight * -scroller.viewCount)
            gameObject.SetActive(false);
    }
}

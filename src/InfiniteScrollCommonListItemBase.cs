using UnityEngine;

/// <summary>
/// 共通リスト (InfiniteScrollCommonListBase) の1行の基底。行の中身 (commonListItem) を持ち、
/// リストが割り当てた行データを UpdateItem で受け取って中身に渡す。
/// </summary>
public class InfiniteScrollCommonListItemBase : InfiniteScrollItemBase
{
	/// <summary>
	/// 1行分のデータの基底
	/// </summary>
	[System.Serializable]
	public class CommonListItemDataBase
	{
		/// <summary>リストの中の番号</summary>
		public int listNo;

		public CommonListItemDataBase(int listNo)
		{
			this.listNo = listNo;
		}
	}

	/// <summary>行の中身のプレハブ</summary>
	public GameObject commonListItemPrefab;
	/// <summary>行の中身 (Awake で生成する)</summary>
	[System.NonSerialized]
	public MonoBehaviour commonListItem;

	/// <summary>表示中の行データ</summary>
	[System.NonSerialized]
	public CommonListItemDataBase itemData;

	/// <summary>
	/// 行データを割り当てる: 番号と位置を合わせ、中身に SetItemData(行データ) を送る
	/// </summary>
	public virtual void UpdateItem(CommonListItemDataBase _itemData, float _cellPitch)
	{
		itemData = _itemData;
		listNo = _itemData.listNo;
		if (mTrans == null)
		{
			mTrans = transform;
		}
		mTrans.localPosition = new Vector3(0f, -_cellPitch * listNo, 0f);
		UpdateTableItem();
		if (commonListItem != null)
		{
			commonListItem.SendMessage("SetItemData", _itemData, SendMessageOptions.DontRequireReceiver);
		}
	}
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 無限スクロールリストの1行の基底。行はテーブル (EndlessScroller) の子で、表示範囲の外に出ると自分を隠す
/// (範囲に戻るとリストが表示し直す)。並び替え・絞り込みの種類もここで定義する。
/// </summary>
public class InfiniteScrollItemBase : MonoBehaviour
{
	/// <summary>並び替えの種類</summary>
	public enum SortType
	{
		None,
		Level,
		Attribute,
	}

	/// <summary>並び順</summary>
	public enum SortOrder
	{
		Ascending,
		Descending,
	}

	/// <summary>
	/// 並び替え・絞り込みの状態 (画面ごとに UserInfo.sfStates に保存される)
	/// </summary>
	[System.Serializable]
	public class SFState
	{
		[System.Serializable]
		public class Data
		{
			/// <summary>SortType の値</summary>
			public int sortType;
			/// <summary>SortOrder の値</summary>
			public int sortOrder;
			/// <summary>ユニット種別ごとの絞り込み (true で表示)</summary>
			public bool[] filterTypes = new bool[0];
		}

		public Data data = new Data();
	}

	/// <summary>リストの中の番号 (-1 は未割り当て)</summary>
	public int listNo = -1;
	/// <summary>テーブル (親) のトランスフォーム</summary>
	public Transform mParentTrans;
	/// <summary>自分のトランスフォーム</summary>
	public Transform mTrans;
	/// <summary>リストのオブジェクト</summary>
	public GameObject manager;
	/// <summary>テーブルのスクロール</summary>
	public EndlessScroller scroller;

	/// <summary>For quick access to EXTERNAL DATA.</summary>
	public ExternalData ed { get { return SingleObject<ExternalData>.instance; } }

	public virtual void Awake()
	{
		mTrans = transform;
	}

	/// <summary>
	/// 表示範囲 (上に2行、下に viewCount 行) の外に出たら隠す
	/// </summary>
	public virtual void Update()
	{
		if (mParentTrans == null)
		{
			return;
		}
		if (scroller == null)
		{
			scroller = mParentTrans.GetComponent<EndlessScroller>();
		}
		if (!IsInView())
		{
			gameObject.SetActive(false);
		}
	}

	/// <summary>表示範囲の内か</summary>
	public bool IsInView()
	{
		Vector3 pos = mParentTrans.localPosition + mTrans.localPosition;
		return !(pos.y > scroller.cellHeight * 2f || pos.y < scroller.cellHeight * -scroller.viewCount);
	}

	/// <summary>
	/// listNo・mParentTrans を設定した後に呼ぶ: テーブルのスクロールを引き、行として表示する
	/// </summary>
	public void UpdateTableItem()
	{
		if (mTrans == null)
		{
			mTrans = transform;
		}
		scroller = mParentTrans.GetComponent<EndlessScroller>();
		name = listNo.ToString();
		gameObject.SetActive(true);
	}
}

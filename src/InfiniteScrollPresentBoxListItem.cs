/*
 * Shows one present and receives it when pressed. UpdateItem hands the row's BoxData to the
 * PresentItem made in Awake, and OnClick sends that box number to the server and moves to the
 * confirm or error page on the reply.
 */
using System.Collections.Generic;
using Net;

/// <summary>
/// プレゼントBOXの1行: 中身 (PresentItem) にプレゼントを表示し、押されたらそのプレゼントを受け取る
/// </summary>
public class InfiniteScrollPresentBoxListItem : InfiniteScrollCommonListItemBase
{
	/// <summary>プレゼント1件分</summary>
	[System.Serializable]
	public class PresentBox : CommonListItemDataBase
	{
		public BoxData boxData;

		public PresentBox(int _listNo, BoxData _boxData) : base(_listNo)
		{
			boxData = _boxData;
		}
	}

	public override void Awake()
	{
		base.Awake();
		commonListItem = GameObjectExtension.Instantiate<PresentItem>(commonListItemPrefab, transform);
	}

	public override void UpdateItem(CommonListItemDataBase _itemData, float _cellPitch)
	{
		base.UpdateItem(_itemData, _cellPitch);
		((PresentItem)commonListItem).SetState(((PresentBox)_itemData).boxData);
	}

	/// <summary>
	/// 受け取りに成功したら確認、失敗したらエラーのページへ (どちらも ed.getPresentBoxData を表示する)
	/// </summary>
	void OnClick()
	{
		BoxData boxData = ((PresentBox)itemData).boxData;
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, ed.getSEVolume);
		// Stored before the request, so whichever page opens can show the same present.
		ed.getPresentBoxData = boxData;
		ed.nm.BoxGet(new List<ulong> { boxData.box_no }, res =>
		{
			// 通信できなかったときは受け取れなかったのではないので、通信エラー (OK で起動し直す) を出す
			if ((StatusCode)res.status_code == StatusCode.ServiceUnavailable && !NetworkManager.IsConflictResponseOk((StatusCode)res.status_code)) { return; }
			// Any status other than OK that gets past the check above leads to the error page.
			SingleObject<SceneManager>.instance.TransitTo((StatusCode)res.status_code == StatusCode.OK ? TransitMode.PresentBox_Confirm : TransitMode.PresentBox_Error);
		});
	}
}

/*
 * Page for the Common_FriendDialogWindow transit mode: Start enables the shared system collider
 * and End disables it again. Its settings add, to the common dialog setting, a prefab and parent
 * for one friend item.
 */
using UnityEngine;

public partial class CommonPageManager
{
	/// <summary>
	/// フレンドを見せて はい・いいえ を聞くダイアログ
	/// </summary>
	public partial class PageFriendDialogWindow : PageBase
	{
		public PageFriendDialogWindow(ManagerPageBase mpb, Transform root) : base(mpb, root) {}

		private DataPageFriendDialogWindow pageFriendDialogWindow { get { return cpm.dataPageFriendDialogWindow; } }

		public override void Start()
		{
			base.Start();
			cpm.dataPageCommon.SystemColliderEnable(true);
		}

		public override void End()
		{
			base.End();
			cpm.dataPageCommon.SystemColliderEnable(false);
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.Common_FriendDialogWindow == transitMode;
		}
	}

	// ダイアログ設定
	[System.Serializable]
	public class DataPageFriendDialogWindow : CommonDialogSetting
	{
		public GameObject friendListItemPrefab;		// フレンドの項目のプレハブ
		public Transform friendParent;				// フレンドの項目の親

		/// <summary>
		/// Not serialized, so the reference to a created item is never stored with the scene and
		/// starts out null.
		/// </summary>
		[System.NonSerialized]
		public FriendListItem friendListItem;		// 生成したフレンドの項目
	}
}

/*
 * Clears the room ID field and opens a dialog with two button labels from language data. The first
 * callback closes the dialog and then calls _callback; the entered text is read afterwards through
 * getInputRoomId on the data.
 */
using UnityEngine;

public partial class CommonPageManager
{
	/// <summary>
	/// フレンド対戦のルーム ID を入力するダイアログ。決定で閉じてから _callback(入力は getInputRoomId)
	/// </summary>
	public class PageRoomIDInputWindow : PageCommonDialog
	{
		public PageRoomIDInputWindow(ManagerPageBase mpb, Transform root) : base(mpb, root, TransitMode.Common_RoomIDInputWindow) {}

		protected override CommonDialogSetting dialog { get { return cpm.dataPageRoomIDInputWindow; } }

		public void Open(System.Action _callback)
		{
			var data = cpm.dataPageRoomIDInputWindow;
			if (data.roomIdInput != null)
			{
				// Cleared on every Open so a previously typed ID is never shown again.
				data.roomIdInput.value = string.Empty;
			}
			data.SetState(string.Empty, string.Empty, mpb.ed.GetLanguageData("ui_other_0053"), mpb.ed.GetLanguageData("ui_other_0052"), (closeDialog) =>
			{
				closeDialog();
				if (_callback != null)
				{
					_callback();
				}
			}, null, false);
			// Unlike the one-button dialogs here, this one passes true as OpenDialog's first
			// argument, matching the two-label SetState form.
			OpenDialog(true, false);
		}
	}

	[System.Serializable]
	public class DataPageRoomIDInputWindow : CommonDialogSetting
	{
		public UIInput roomIdInput;		// ルーム ID の入力欄

		/// <summary>入力されたルーム ID</summary>
		public string getInputRoomId { get { return roomIdInput != null ? roomIdInput.value : string.Empty; } }
	}
}

/*
 * Sets up and opens the shared settings dialog. The language and push sections are shown or hidden
 * from the caller's flags, and a section with no assigned root is left untouched. The button label
 * comes from language data, and the dialog opens with the same arguments as the other one-button
 * dialogs.
 */
using UnityEngine;

public partial class CommonPageManager
{
	/// <summary>
	/// 設定ダイアログ。言語とプッシュ通知の欄は呼び出し元の指定で出し分ける。閉じてから _callback
	/// </summary>
	public class PageOtherMenuSetting : PageCommonDialog
	{
		public PageOtherMenuSetting(ManagerPageBase mpb, Transform root) : base(mpb, root, TransitMode.Common_OtherMenu_Setting) {}

		protected override CommonDialogSetting dialog { get { return cpm.dataPageOtherMenuSetting; } }

		public void Open(bool _isLanguage, bool _isPushEnabele, System.Action _callback)
		{
			var data = cpm.dataPageOtherMenuSetting;
			if (data.languageRoot != null)
			{
				data.languageRoot.SetActive(_isLanguage);
			}
			if (data.pushRoot != null)
			{
				data.pushRoot.SetActive(_isPushEnabele);
			}
			// A null _callback is allowed; pressing the button then only closes the dialog.
			data.SetState(string.Empty, string.Empty, mpb.ed.GetLanguageData("common_name_372"), (closeDialog) =>
			{
				closeDialog();
				if (_callback != null)
				{
					_callback();
				}
			}, false);
			OpenDialog(false, false);
		}
	}

	[System.Serializable]
	public class DataPageOtherMenuSetting : CommonDialogSetting
	{
		public GameObject languageRoot;		// 言語の設定欄
		public GameObject pushRoot;			// プッシュ通知の設定欄
	}
}

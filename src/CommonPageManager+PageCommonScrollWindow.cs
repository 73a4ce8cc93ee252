/*
 * Opens a one-button dialog whose long body sits in a scroll view, creating the window on the
 * first Open and reusing it afterwards. Title, body, button label and callback go through
 * SetState, the frame's title box is toggled, and only after OpenDialog is the scroll view reset
 * to the top.
 */
using UnityEngine;

public partial class CommonPageManager
{
	/// <summary>
	/// 長い本文をスクロールで見せる1ボタンのウィンドウ
	/// </summary>
	public class PageCommonScrollWindow : PageCommonDialog
	{
		public PageCommonScrollWindow(ManagerPageBase mpb, Transform root) : base(mpb, root, TransitMode.Common_CommonScrollWindow) {}

		protected override CommonDialogSetting dialog { get { return cpm.dataPageCommonScrollWindow; } }

		/// <summary>
		/// _isDefaultTitle ならウィンドウに元からある見出しのまま、_isTitleBox なら見出しの箱を出す
		/// </summary>
		public void Open(System.Action<System.Action> _callback, string _body, string _title, bool _isDefaultTitle = false, bool _isCloseNowPage = false, bool _isTitleBox = false)
		{
			var data = cpm.dataPageCommonScrollWindow;
			if (data.window == null)
			{
				// Built lazily with OnClickYes as the button handler; later opens reuse the same
				// window.
				data.CreateWindow(root, OnClickYes);
			}
			string title = _title;
			if (_isDefaultTitle && data.headerLabel != null)
			{
				// With _isDefaultTitle the passed _title is ignored and the header label's current
				// text is kept.
				title = data.headerLabel.text;
			}
			data.SetState(title, _body, mpb.ed.GetLanguageData("common_name_372"), _callback, false);

			// The as-cast yields null when the window is not a CommonWindowBase, and then the
			// title box is left unchanged.
			CommonWindowBase frame = data.window as CommonWindowBase;
			if (frame != null && frame.titleBox != null)
			{
				frame.titleBox.SetActive(_isTitleBox);
			}

			OpenDialog(false, _isCloseNowPage);

			// 本文は先頭から見せる
			if (data.scrollView != null)
			{
				data.scrollView.ResetPosition();
			}
		}
	}

	[System.Serializable]
	public class DataPageCommonScrollWindow : CommonDialogSetting
	{
		public UIScrollView scrollView;		// 本文のスクロール
	}
}

/*
 * One-button window whose contents the caller builds. Each instance gets its own
 * DataPageNestedWindow and transit mode through the constructor. The three public variants differ
 * only in which title label they pass to Open1Button, which sets the button text and callback,
 * opens the dialog, shows just that label, sizes both backgrounds and returns an emptied parent.
 * Content must be added after the call, because the next open destroys the children.
 */
using UnityEngine;

public partial class CommonPageManager
{
	/// <summary>
	/// 中身を呼び出し元が作る1ボタンのウィンドウ(重ねて開けるように2枚ある)
	/// 開くとウィンドウを指定の大きさにし、中身を置く親を返す。
	/// </summary>
	public class PageNestedWindow : PageCommonDialog
	{
		readonly DataPageNestedWindow data;

		public PageNestedWindow(ManagerPageBase mpb, Transform root, TransitMode _mode, DataPageNestedWindow _data) : base(mpb, root, _mode)
		{
			data = _data;
		}

		protected override CommonDialogSetting dialog { get { return data; } }

		public Transform Open1ButtonWithSmallTitle(int _width, int _height, string _title, string _button, System.Action<System.Action> _callback)
		{
			return Open1Button(_width, _height, data.smallTitleLabel, _title, _button, _callback);
		}

		public Transform Open1ButtonWithLargeTitle(int _width, int _height, string _title, string _button, System.Action<System.Action> _callback)
		{
			return Open1Button(_width, _height, data.largeTitleLabel, _title, _button, _callback);
		}

		public Transform Open1ButtonWithoutTitle(int _width, int _height, string _button, System.Action<System.Action> _callback)
		{
			return Open1Button(_width, _height, null, string.Empty, _button, _callback);
		}

		Transform Open1Button(int _width, int _height, UILabel _titleLabel, string _title, string _button, System.Action<System.Action> _callback)
		{
			// Title and body are passed empty because the title is written to the chosen label
			// below rather than through SetState.
			data.SetState(string.Empty, string.Empty, _button, _callback, false);
			OpenDialog(false, false);

			// 見出しは指定の大きさのものだけ出す
			foreach (UILabel label in new UILabel[] { data.smallTitleLabel, data.largeTitleLabel })
			{
				if (label != null)
				{
					// With a null _titleLabel, as in the no-title variant, both labels end up
					// hidden.
					label.gameObject.SetActive(label == _titleLabel);
				}
			}
			if (_titleLabel != null)
			{
				_titleLabel.text = _title;
			}

			if (data.windowBg != null)
			{
				// Both backgrounds get the same size; a call with 600 and 400 sets each one to
				// width 600 and height 400.
				data.windowBg.width = _width;
				data.windowBg.height = _height;
			}
			if (data.originalBg != null)
			{
				data.originalBg.width = _width;
				data.originalBg.height = _height;
			}

			// 前回の中身を消して親を返す
			Transform contents = data.contents != null ? data.contents : data.window.transform;
			if (data.contents != null)
			{
				NGUITools.DestroyChildren(contents);
			}
			return contents;
		}
	}

	[System.Serializable]
	public class DataPageNestedWindow : CommonDialogSetting
	{
		public UILabel smallTitleLabel;		// 小さい見出し
		public UILabel largeTitleLabel;		// 大きい見出し
		public Transform contents;			// 中身を置く親
	}
}

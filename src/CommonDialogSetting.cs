/*
 * Holds the text and callbacks of one shared dialog and lays its window out. The window's buttons
 * call whatever actions CreateWindow was given, and those normally forward to OnClickYes or
 * OnClickNo along with a close action. UpdateUI sizes the window from the header font, the body
 * height and the button row, then anchors the body and the buttons to it.
 */
using UnityEngine;

/// <summary>
/// 共通ダイアログ1つ分の設定 (各ページマネージャーが DataPage* として持つ)。
/// CreateWindow でウィンドウを生成し、SetState で文言とコールバックを決め、UpdateUI で表示に反映する。
/// コールバックは「ダイアログを閉じる処理」を受け取る: ボタンの処理から OnClickYes / OnClickNo に閉じ方を渡す。
/// </summary>
[System.Serializable]
public class CommonDialogSetting
{
	/// <summary>
	/// SetAnchorPoint の縦の基準
	/// </summary>
	public enum verticalPoint
	{
		top,
		center,
		bottom,
	}

	/// <summary>ウィンドウのプレハブ (CommonDialogBase 付き)</summary>
	public GameObject windowPrefab;

	/// <summary>生成したウィンドウ</summary>
	[System.NonSerialized]
	public CommonDialogBase windowObject;

	public string headerText = string.Empty;
	public string bodyText = string.Empty;
	/// <summary>
	/// When this is null, the button keeps the label text from its prefab.
	/// </summary>
	public string yesButtonText;
	public string noButtonText;

	/// <summary>はい (決定) のコールバック。引数はダイアログを閉じる処理</summary>
	public System.Action<System.Action> yesCallback;
	/// <summary>いいえのコールバック。引数はダイアログを閉じる処理</summary>
	public System.Action<System.Action> noCallback;
	/// <summary>ボタンが押されたらコールバックの前にダイアログを閉じるか</summary>
	public bool isAutoClose;

	public ExternalData ed { get { return SingleObject<ExternalData>.instance; } }

	/// <summary>生成したウィンドウ (未生成なら null)</summary>
	public CommonDialogBase window { get { return windowObject; } }

	public UISprite windowBg { get { return windowObject != null ? windowObject.windowBg : null; } }
	public UISprite originalBg { get { return windowObject != null ? windowObject.originalBg : null; } }
	public UILabel headerLabel { get { return windowObject != null ? windowObject.headerLabel : null; } }
	public UILabel bodyLabel { get { return windowObject != null ? windowObject.bodyLabel : null; } }

	/// <summary>
	/// root の下にウィンドウを生成する。_onNoClick があれば はい・いいえ の2ボタン、無ければ1ボタン。
	/// _bodyLabel を渡すとウィンドウの本文の代わりにそのラベルを本文として使う。
	/// </summary>
	public CommonDialogBase CreateWindow(Transform root, System.Action _onYesClick, System.Action _onNoClick = null, UILabel _bodyLabel = null)
	{
		// Every call builds a new window and overwrites the reference to the previous one.
		windowObject = ResourceManager.CreateObject<CommonDialogBase>(windowPrefab, root);
		if (_bodyLabel != null)
		{
			// 差し替える本文はウィンドウの中に入れる
			if (windowObject.bodyLabel != null)
			{
				windowObject.bodyLabel.gameObject.SetActive(false);
			}
			// The replacement body is moved into the window so it follows the window, and the
			// prefab's own body is hidden.
			_bodyLabel.transform.parent = windowObject.transform;
			windowObject.bodyLabel = _bodyLabel;
		}

		// Without a button prefab or any action, the window gets no buttons.
		if (windowObject.buttonPrefab != null && (_onYesClick != null || _onNoClick != null))
		{
			// The yes button always comes first.
			var buttons = windowObject.CreateButton(_onNoClick != null ? 2 : 1);
			buttons[0].callback = _onYesClick;
			if (_onNoClick != null)
			{
				buttons[1].callback = _onNoClick;
			}
		}
		return windowObject;
	}

	/// <summary>
	/// 1ボタンのダイアログの文言とコールバック
	/// </summary>
	public void SetState(string _header, string _body, string _yesButton = null, System.Action<System.Action> callback = null, bool _isAutoClose = false)
	{
		// A one-button dialog has no no-button text and no no-callback.
		SetState(_header, _body, _yesButton, null, callback, null, _isAutoClose);
	}

	/// <summary>
	/// 2ボタンのダイアログの文言とコールバック
	/// </summary>
	public void SetState(string _header, string _body, string _yesButton, string _noButton, System.Action<System.Action> _yesCallback, System.Action<System.Action> _noCallback, bool _isAutoClose)
	{
		// A null header or body becomes empty, while null button texts stay null so that UpdateUI
		// leaves those labels alone.
		headerText = _header ?? string.Empty;
		bodyText = _body ?? string.Empty;
		yesButtonText = _yesButton;
		noButtonText = _noButton;
		yesCallback = _yesCallback;
		noCallback = _noCallback;
		isAutoClose = _isAutoClose;
	}

	/// <summary>
	/// はいが押された: コールバックに閉じる処理を渡す。コールバックが無ければそのまま閉じる。
	/// </summary>
	public void OnClickYes(System.Action _closeDialog)
	{
		OnClick(yesCallback, _closeDialog);
	}

	/// <summary>
	/// いいえが押された: コールバックに閉じる処理を渡す。コールバックが無ければそのまま閉じる。
	/// </summary>
	public void OnClickNo(System.Action _closeDialog)
	{
		OnClick(noCallback, _closeDialog);
	}

	void OnClick(System.Action<System.Action> _callback, System.Action _closeDialog)
	{
		// With auto-close on, the dialog closes before the callback runs, and the callback still
		// receives the close action.
		if (isAutoClose || _callback == null)
		{
			_closeDialog();
		}
		if (_callback != null)
		{
			_callback(_closeDialog);
		}
	}

	/// <summary>
	/// 文言を表示に反映し、本文の高さに合わせてウィンドウの高さを決める。
	/// 本文は見出しの下、ボタンはウィンドウの下端に並べる。
	/// </summary>
	public void UpdateUI()
	{
		if (windowObject == null)
		{
			return;
		}
		if (headerLabel != null)
		{
			headerLabel.text = headerText;
		}
		// Space for the header is three times its font size; a size of 24 gives 72.
		int top = headerLabel != null ? headerLabel.fontSize * 3 : 0;
		if (bodyLabel != null)
		{
			bodyLabel.text = bodyText;
		}

		var buttons = windowObject.buttons;
		int buttonHeight = 0;
		for (int i = 0; i < buttons.Length; i++)
		{
			// The row height is set by the tallest button.
			buttonHeight = Mathf.Max(buttonHeight, buttons[i].originalHeight);
		}
		if (buttons.Length > 0 && yesButtonText != null)
		{
			buttons[0].label.text = yesButtonText;
		}
		if (buttons.Length > 1 && noButtonText != null)
		{
			buttons[1].label.text = noButtonText;
		}

		if (windowBg == null)
		{
			return;
		}
		int bodyHeight = bodyLabel != null ? bodyLabel.height : 0;
		// With top 72, body 100, offset 40 and button height 60, the window is 72 + 100 + 80 + 60
		// = 312.
		windowBg.height = top + bodyHeight + windowObject.buttonOffsetY * 2 + buttonHeight;
		if (originalBg != null)
		{
			originalBg.height = windowBg.height;
		}
		if (bodyLabel != null)
		{
			SetAnchorPoint(bodyLabel, windowBg.transform, bodyLabel.width, bodyLabel.height, verticalPoint.top, 0, top);
		}

		// 2つ並ぶ時は左右に振り分ける
		if (buttons.Length == 1 || buttons.Length == 2)
		{
			// Only one or two buttons are placed, so three or more keep their prefab positions.
			for (int i = 0; i < buttons.Length; i++)
			{
				// With a width of 200, the first button sits at +108 and the second at -108.
				int x = buttons.Length == 1 ? 0 : (i == 0 ? 1 : -1) * (buttons[i].originalWidth / 2 + 8);
				SetAnchorPoint(buttons[i].baseBg, windowBg.transform, buttons[i].originalWidth, buttons[i].originalHeight, verticalPoint.bottom, x, windowObject.buttonOffsetY);
			}
		}
	}

	/// <summary>
	/// _widget を _parent のウィジェットの上端・中央・下端から (_x, _y) ずらした所に _width x _height で固定する (NGUI のアンカー)。
	/// top は下向き、bottom は上向きに _y ずらす。
	/// </summary>
	public static void SetAnchorPoint(UIWidget _widget, Transform _parent, int _width, int _height, verticalPoint _point, int _x, int _y)
	{
		_widget.SetAnchor(_parent);
		// Integer halves keep the full width; for 101 the edges are at x - 50 and x + 51.
		_widget.leftAnchor.Set(0.5f, _x - _width / 2);
		_widget.rightAnchor.Set(0.5f, _x + _width - _width / 2);
		switch (_point)
		{
		case verticalPoint.top:
			// Relative 1 is the parent's top edge, and the offsets go downward from it.
			_widget.topAnchor.Set(1f, -_y);
			_widget.bottomAnchor.Set(1f, -_y - _height);
			break;
		case verticalPoint.center:
			_widget.topAnchor.Set(0.5f, _y + _height - _height / 2);
			_widget.bottomAnchor.Set(0.5f, _y - _height / 2);
			break;
		case verticalPoint.bottom:
			// Relative 0 is the parent's bottom edge, and the offsets go upward from it.
			_widget.bottomAnchor.Set(0f, _y);
			_widget.topAnchor.Set(0f, _y + _height);
			break;
		}
		// The anchors are applied at once rather than on the next update.
		_widget.UpdateAnchors();
	}
}

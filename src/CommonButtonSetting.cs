/*
 * Styles a shared button: it picks the base sprite by type, sets the label, toggles the selection
 * frame, greys the button out and resizes it. Setup runs once, on Awake or on the first public
 * call, to find the parts and save each child widget's colour so that grey-out can be undone.
 * Every entry point calls it first, because callers may use the button before Awake.
 */
using UnityEngine;

/// <summary>
/// 共通ボタンの見た目の設定: 色 (ButtonType)、ラベル、選択枠、グレーアウト、大きさ。
/// ボタンの土台のウィジェットに付ける。
/// </summary>
public class CommonButtonSetting : MonoBehaviour
{
	/// <summary>
	/// ボタンの色・形。土台のスプライト名は "common_btn_" + 名前。
	/// </summary>
	public enum ButtonType
	{
		orange,
		yellow,
		green,
		blueGray,
		Blue,
		Grapefruit,
		MENU_ON,
		MENU_OFF,
		LARGE_BLUE_NEW,
		SMALL_GRAY,
	}

	/// <summary>ボタンの土台</summary>
	public UISprite baseSprite;
	/// <summary>ボタンの文言</summary>
	public UILabel label;
	/// <summary>選択中を示す枠</summary>
	public GameObject lightFrame;

	/// <summary>現在の色・形</summary>
	public ButtonType buttonType = ButtonType.orange;

	/// <summary>グレーアウト中か</summary>
	public bool isGrayOut { get; private set; }

	BoxCollider buttonCollider;
	UIWidget[] widgets;
	Color[] widgetColors;

	/// <summary>土台の横幅</summary>
	public int width { get { Setup(); return baseSprite != null ? baseSprite.width : 0; } }

	/// <summary>土台の縦幅</summary>
	public int height { get { Setup(); return baseSprite != null ? baseSprite.height : 0; } }

	void Awake()
	{
		Setup();
	}

	/// <summary>
	/// 土台・文言・当たり判定を探しておく。Awake の前に触る時に呼ぶ。
	/// </summary>
	public void Setup()
	{
		// A filled widget array marks setup as done, so repeat calls return at once.
		if (widgets != null)
		{
			return;
		}
		if (baseSprite == null)
		{
			baseSprite = GetComponent<UISprite>();
		}
		if (label == null)
		{
			label = GetComponentInChildren<UILabel>();
		}
		buttonCollider = GetComponent<BoxCollider>();

		// グレーアウトから戻す時の元の色
		widgets = GetComponentsInChildren<UIWidget>(true);
		widgetColors = new Color[widgets.Length];
		for (int i = 0; i < widgets.Length; i++)
		{
			// Colours are captured only once, so a colour set on a widget afterwards is
			// overwritten by the next grey-out toggle.
			widgetColors[i] = widgets[i].color;
		}
	}

	/// <summary>
	/// 色・形を変える。_isSelect は選択枠の表示、_isGrayOut は値がある時だけグレーアウトを切り替える。
	/// </summary>
	public void SetButtonType(ButtonType _type, bool _isSelect = false, bool? _isGrayOut = null)
	{
		Setup();
		buttonType = _type;
		if (baseSprite != null)
		{
			// For example, green gives the sprite name common_btn_green.
			baseSprite.spriteName = "common_btn_" + _type.ToString();
		}
		SetLightFrame(_isSelect);
		if (_isGrayOut.HasValue)
		{
			ChangeGrayOutMode(_isGrayOut.Value);
		}
	}

	public void SetLabelText(string _text)
	{
		Setup();
		if (label != null)
		{
			label.text = _text;
		}
	}

	/// <summary>選択枠の表示</summary>
	public void SetLightFrame(bool _isOn)
	{
		if (lightFrame != null)
		{
			lightFrame.SetActive(_isOn);
		}
	}

	/// <summary>
	/// グレーアウト: 灰色にして押せなくする。false で元の色に戻して押せるようにする。
	/// </summary>
	public void ChangeGrayOutMode(bool _isGray)
	{
		Setup();
		isGrayOut = _isGray;
		for (int i = 0; i < widgets.Length; i++)
		{
			if (widgets[i] == null)
			{
				continue;
			}
			// Multiplying by Color.gray halves each colour channel and keeps alpha, so white
			// becomes mid grey.
			widgets[i].color = _isGray ? widgetColors[i] * Color.gray : widgetColors[i];
		}
		if (buttonCollider != null)
		{
			// Turning off the collider is what stops clicks.
			buttonCollider.enabled = !_isGray;
		}
	}

	/// <summary>
	/// 大きさを変える (当たり判定も合わせる)
	/// </summary>
	public void ResetSize(int _width, int _height)
	{
		Setup();
		if (baseSprite == null)
		{
			return;
		}
		baseSprite.width = _width;
		baseSprite.height = _height;
		if (buttonCollider != null)
		{
			// Only width and height follow the new size; depth is kept.
			buttonCollider.size = new Vector3(_width, _height, buttonCollider.size.z);
		}
	}
}

/*
 * Holds the parts of a shared dialog window and builds the buttons along its bottom edge.
 * CreateButton creates the button prefab under the window, records each button's parts and
 * starting size, wires its click to that button's own callback, and appends it to buttons.
 * CommonDialogSetting later fills those buttons in and lays them out.
 */
using UnityEngine;

/// <summary>
/// 共通ダイアログのウィンドウ (プレハブのルートに付ける): 背景、見出し、本文、下に並ぶボタン。
/// 中身の設定は CommonDialogSetting が行う。
/// </summary>
public class CommonDialogBase : MonoBehaviour
{
	/// <summary>
	/// ウィンドウの下に並ぶボタン1つ分
	/// </summary>
	public class ButtonData
	{
		public GameObject gameObject;
		public CommonButtonSetting setting;
		/// <summary>ボタンの土台</summary>
		public UISprite baseBg;
		public UILabel label;
		/// <summary>生成時の大きさ</summary>
		public int originalWidth;
		public int originalHeight;
		/// <summary>押された時の処理</summary>
		public System.Action callback;

		public void OnClick()
		{
			// A button with no callback does nothing when clicked.
			if (callback != null)
			{
				callback();
			}
		}
	}

	/// <summary>ウィンドウ本体の背景</summary>
	public UISprite windowBg;
	/// <summary>ウィンドウの後ろの覆い</summary>
	public UISprite originalBg;
	public UILabel headerLabel;
	public UILabel bodyLabel;

	/// <summary>ボタンのプレハブ (CommonButtonSetting 付き)</summary>
	public GameObject buttonPrefab;
	/// <summary>ボタンの列のウィンドウ下端からの高さ</summary>
	public int buttonOffsetY = 40;

	/// <summary>生成したボタン</summary>
	public ButtonData[] buttons = new ButtonData[0];

	/// <summary>
	/// ボタンを _count 個生成する (既にあるボタンの後ろに足す)。新しいボタンを返す。
	/// </summary>
	public ButtonData[] CreateButton(int _count)
	{
		ButtonData[] created = new ButtonData[_count];
		for (int i = 0; i < _count; i++)
		{
			GameObject obj = NGUITools.AddChild(gameObject, buttonPrefab);
			ButtonData data = new ButtonData();
			data.gameObject = obj;
			data.setting = obj.GetComponent<CommonButtonSetting>();
			// Setup fills in the base sprite and the label before they are read below.
			data.setting.Setup();
			data.baseBg = data.setting.baseSprite;
			data.label = data.setting.label;
			// The starting size is kept for the layout in UpdateUI.
			data.originalWidth = data.baseBg.width;
			data.originalHeight = data.baseBg.height;

			UIButton button = obj.GetComponent<UIButton>();
			// The callback is read at click time, so it can be assigned after creation.
			EventDelegate.Add(button.onClick, data.OnClick);

			created[i] = data;
		}

		// Existing buttons keep their order and the new ones go after them; one existing plus two
		// new gives three.
		ButtonData[] all = new ButtonData[buttons.Length + _count];
		buttons.CopyTo(all, 0);
		created.CopyTo(all, buttons.Length);
		buttons = all;
		return created;
	}
}

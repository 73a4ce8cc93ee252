using UnityEngine;

/// <summary>
/// ヘルプ説明の1要素: 本文の一区切り (ラベル) か、本文に埋め込まれた画像 (「[(2D)名前]」)
/// </summary>
public class HelpDescriptionObject
{
	public CommonPageManager.PageOtherMenuHelpDescription.ObjectType objectType;
	/// <summary>ラベルの文字列 (objectType が Label の時)</summary>
	public string labelString;
	/// <summary>画像の名前 (objectType が Sprite の時。ラベルなら null)</summary>
	public string textureName;
	/// <summary>生成した表示オブジェクト</summary>
	public GameObject gameObject;
}

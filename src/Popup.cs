/*
 * Sizes and places a tooltip-like popup. It fills both labels and grows the background to fit the
 * printed text. The position is then offset according to the current transit screen and clamped so
 * the box stays inside a 750 by 1334 layout. The first overload takes position and size from a
 * source sprite.
 */
using UnityEngine;

public class Popup : LanguageUtil
{
	#region UI

	public UIPanel panel;
	
	public UISprite Bg;
	public UILabel Title;
	public UILabel Des;
	public UISprite Dec;
	
	#endregion

	public void Initialize(string _title, string _text, UISprite _generator)
	{
		Initialize(_title, _text, _generator.transform.localPosition, _generator.width, _generator.height);
	}

	/// <summary>
	/// ポップアップの設定
	/// set parameter
	/// </summary>
	/// <param name="_title"></param>
	/// <param name="_text"></param>
	public void Initialize(string _title, string _text, Vector3 setPosition, float width, float height)
	{
		if(null == Bg || null == Title || null == Des)
			return;

		Title.text = _title;
		Des.text = _text;

		var bgWidth = 0;
		// Width follows the wider label plus the frame margin: a 150-wide title and a 200-wide
		// description give 243.
		bgWidth = (int)(Title.printedSize.x > Des.printedSize.x ? Title.printedSize.x : Des.printedSize.x);
		bgWidth += 43;		// 横幅枠左右
		Bg.width = bgWidth;

		var bgHeight = 0;
		bgHeight = (int)(Title.printedSize.y + Des.printedSize.y);
		bgHeight += 43 + 6;	// 縦幅枠上下(ちいさい奴少し間開ける)
		Bg.height = bgHeight;
		
		// フォントの本来のサイズ以上になったとき位置ずらし
		// 最終行のおバグを解消するため
		if (Des.printedSize.y > Des.fontSize) {
			// A description printed taller than its font size raises y by the excess: printed
			// height 60 with font size 24 adds 36.
			setPosition.y += (Des.printedSize.y - Des.fontSize);
		}

		// 右上と左下の座標から画面内に収めるための位置計算
		var returnPos = setPosition;
		var transitMode = (TransitMode)ed.transitParam.to;
		switch ( transitMode )
		{
            // 読み込みのは共通ボックスの位置に合わせる
		    case TransitMode.Battle_Menu:
		    case TransitMode.Battle_Continue:
		    case TransitMode.Battle_ContinueConfirm:
		    case TransitMode.Battle_GiveUp:
		    case TransitMode.Battle_CharaDetail:
		    case TransitMode.Battle_Shop_AgeConfirm:
		    case TransitMode.Battle_Shop_AgeReconfirm:
		    case TransitMode.Battle_Shop_AgeError:
		    case TransitMode.Battle_Shop_AgeRegistryComplete:
		    case TransitMode.Battle_Shop_JewellPurchase:
		    case TransitMode.Battle_Shop_JewellPaymentBonus:
		    case TransitMode.Battle_Shop_ParentAgreePaymentConfirm:
		    case TransitMode.Battle_OtherMenu_Setting:
                // These battle screens center the box on x and lift it 60 units.
                returnPos.x = returnPos.x - bgWidth / 2;
                returnPos.y = returnPos.y + 60;
		        break;
            // 追加では現在地を折り返す
		    case TransitMode.Battle_GiveUpConfirm:
            default:
		        // Other screens place the box left of the source with a 20-unit gap and below it
		        // by the source height.
		        returnPos.x = returnPos.x - bgWidth - 20;
                returnPos.y = returnPos.y - height;
		        break;
		}

		transform.localPosition = returnPos;

		// 画面内に収める
		var sWidth = 750f;
		var sHeight = 1334f;

		// World coordinates become layout units by multiplying by half the layout height, 667.
		var rightAuchor = transform.position.x * (sHeight / 2);
		var topAuchor = transform.position.y * (sHeight / 2);
		
		// A right edge past the half-width pulls the box in so it ends there; an x left of -375
		// snaps to -375.
		if (rightAuchor + bgWidth >= sWidth * 0.5)
        {
			transform.position = new Vector3((sWidth * 0.5f - bgWidth) / (sHeight / 2), transform.position.y, transform.position.z);
		} 
        else if (rightAuchor < -(sWidth * 0.5))
        {
			transform.position = new Vector3((sWidth * 0.5f) * -1 / (sHeight / 2), transform.position.y, transform.position.z);
		}
		
		// Only the top edge gets the same clamp.
		if (topAuchor + Bg.height > sHeight * 0.5)
        {
			transform.position = new Vector3(transform.position.x, (sHeight * 0.5f - Bg.height) / (sHeight / 2), transform.position.z);
		}

		if (Dec != null)
		{
			Dec.UpdateAnchors();
		}
	}
}

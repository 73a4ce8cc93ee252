/*
 * Fills the tutorial guide window from a TutorialData entry, setting the message, the speaker name
 * and the portrait. It then grows the window background and the name plate when the label text
 * makes them larger than their default sizes.
 */
using UnityEngine;

public class NaviMessageWindow : LanguageUtil
{
	public const int NaviMessageWidthLabelCount = 8;
	public const int NaviMessageLineHeight = 31;
	public const int NaviMessageDefaultLineCount = 4;	//  デフォ高さ（行数）

	public const int NaviMessageDefaultHeight = 126;	//  デフォ高さ
	public const int NaviWindowBgDefaultHeight = 230;

	public const int NaviCharaNameBgDefaultWidht = 180;	//  キャラ名SPのデフォ幅
	public const int NaviCharaNameLabelWidth = 26;
	public const int NaviCharaNameLabelDefault = 78;
	public const int NaviCharaNameDefaultCount = 3;	    //  キャラ名の文字数制限（デフォ値）

	public Transform focusParent;

	public UILabel naviMessageLabel;
	public UISprite naviWindowBg;
	public UILabel charaNameLabel;
	public UISprite charaNameBg;
	public UISprite naviCharaImage;
	public Transform naviCharaParent;
	
	public void SetNaviMessage( TutorialManager _tm, TutorialData _tutorialData ) 
	{
		//  LanguageUtilのedを使わないとリフレクションでエラー
		string message = ed.GetLanguageData( _tutorialData.navigateLangId );
		string charaName = ed.GetLanguageData( _tutorialData.naviNameLangId );

			naviMessageLabel.text = message;
			charaNameLabel.text = charaName;

		naviCharaImage.spriteName = _tutorialData.navigateImage;

		//  位置調整処理
		if( naviMessageLabel.height < NaviMessageDefaultHeight ) {
			// A label taller than the default adds its extra height to the background and moves
			// the portrait down by the same amount. For example, a label 157 high adds 31, giving
			// a background of 261 and a portrait at y -31.
			naviWindowBg.height = NaviWindowBgDefaultHeight;
			naviCharaParent.localPosition = Vector3.zero;
		} else {
			naviWindowBg.height = NaviWindowBgDefaultHeight + ( naviMessageLabel.height - NaviMessageDefaultHeight );
			naviCharaParent.localPosition = new Vector3( 0f, NaviMessageDefaultHeight - naviMessageLabel.height );
		}

		if( charaNameLabel.width < NaviCharaNameLabelDefault ) {
			// A wider name label widens the plate by the same excess: a name label 104 wide gives
			// a plate of 180 + 26 = 206.
			charaNameBg.width = NaviCharaNameBgDefaultWidht;
		}
		else {
			charaNameBg.width = NaviCharaNameBgDefaultWidht + ( charaNameLabel.width - NaviCharaNameLabelDefault );
		}
	}
}

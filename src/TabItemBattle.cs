/*
 * Sets how one tab looks for its selected state: the draw depth, a white or grey tint on the tab
 * and label, and whether its contents are shown. The caller passes the depths, so the selected tab
 * can be drawn above the others.
 */
using UnityEngine;

/// <summary>
/// バトル中のキャラ詳細のタブ
/// 選んだタブは前に出して明るく、他は後ろに下げて暗くする
/// </summary>
public class TabItemBattle : MonoBehaviour
{
	private static readonly Color cActiveColor = Color.white;
	private static readonly Color cPassiveColor = new Color(0.6f, 0.6f, 0.6f, 1.0f);

	public UISprite tab;
	public UILabel label;
	/// <summary>選択中に出す中身</summary>
	public GameObject contents;

	/// <summary>選択状態と描画の深度を設定する</summary>
	public void SetActive(bool isSelect, int tabDepth, int labelDepth)
	{
		if(tab) {
			tab.depth = tabDepth;
			tab.color = isSelect ? cActiveColor : cPassiveColor;
		}
		if(label) {
			label.depth = labelDepth;
			label.color = isSelect ? cActiveColor : cPassiveColor;
		}
		if(contents) { contents.SetActive(isSelect); }
	}
}

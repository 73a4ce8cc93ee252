using UnityEngine;

/// <summary>
/// チュートリアルの追加フォーカス枠(TutorialData.focusList の一件)
/// 位置は枠の中心、emphasis は TutorialDataAsset.FocusEmphasis の値。
/// </summary>
[System.Serializable]
public class FocusDataParam
{
	public float posX;
	public float posY;
	public float width;
	public float height;
	public int emphasis;

	/// <summary>
	/// TutorialManager.SetFocus に渡す穴(中心座標とサイズ)
	/// </summary>
	public Rect GetRect()
	{
		return new Rect( posX, posY, width, height );
	}
}

/*
 * Shows a row of footer icons, lighting or dimming each one from a single bit mask, and turns all
 * of their touch colliders on or off together; icons and iconColliders are separate Inspector
 * arrays.
 */
using UnityEngine;

/// <summary>
/// 共通フッター: 各画面へのアイコンボタンを並べる
/// </summary>
public class CommonFooter : MonoBehaviour
{
	/// <summary>暗くしたアイコンの色</summary>
	static readonly Color ICON_DISABLE_COLOR = new Color(0.5f, 0.5f, 0.5f, 1f);

	/// <summary>アイコン(左から順)</summary>
	public UISprite[] icons = new UISprite[0];
	/// <summary>アイコンのタッチ判定(icons と同じ並び)</summary>
	public BoxCollider[] iconColliders = new BoxCollider[0];

	/// <summary>
	/// アイコンを1つずつ明るく・暗くする。_iconBits の i ビット目が立っているアイコンが明るい。
	/// </summary>
	public void SetIconColorEach(int _iconBits)
	{
		for (int i = 0; i < icons.Length; i++)
		{
			if (icons[i] != null)
			{
				// Bit i controls icon i. For example, _iconBits = 5 (binary 101) makes icons 0 and
				// 2 white and icon 1 grey.
				icons[i].color = ((_iconBits >> i) & 1) != 0 ? Color.white : ICON_DISABLE_COLOR;
			}
		}
	}

	/// <summary>全アイコンを押せる・押せなくする</summary>
	public void SetIconEnabled(bool _enabled)
	{
		foreach (BoxCollider collider in iconColliders)
		{
			if (collider != null)
			{
				collider.enabled = _enabled;
			}
		}
	}
}

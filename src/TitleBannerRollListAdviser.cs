/*
 * Moves the banner roll list to the next banner every rollInterval seconds, wrapping from the last
 * to the first. The timer restarts whenever the user drags.
 */
using UnityEngine;

/// <summary>
/// タイトル画面のバナーの回転リスト: 一定時間ごとに次のバナーへ送る (最後の次は最初)
/// </summary>
public class TitleBannerRollListAdviser : RollListAdviser
{
	/// <summary>次のバナーへ送るまでの秒数</summary>
	public float rollInterval = 5f;

	private float rollTime;

	public void Update()
	{
		// Nothing turns before the list is set up or when there are fewer than two banners.
		if (!initFlag || max < 2)
		{
			return;
		}
		// 指で動かしている間は送らない
		if (scrollViewScript.isDragging)
		{
			rollTime = 0f;
			return;
		}
		rollTime += Time.deltaTime;
		if (rollTime >= rollInterval)
		{
			rollTime = 0f;
			SetCenterChild(target + 1 < max ? target + 1 : 0);
		}
	}
}

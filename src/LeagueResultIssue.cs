/*
 * Shows the heading for the stored league result. Initialize reads the result from ExternalData
 * and turns on only the matching win, lose or draw object, hiding all three for any other value.
 */
using UnityEngine;

/// <summary>
/// リーグ結果の勝敗の見出し: 今回の結果 (勝ち・負け・引き分け) の見出しだけを表示する
/// </summary>
public class LeagueResultIssue : MonoBehaviour
{
	public GameObject winObject;
	public GameObject loseObject;
	public GameObject drawObject;

	/// <summary>今回の結果に合わせて見出しを切り替える</summary>
	public void Initialize()
	{
		GameConfig.LeagueResultType result = SingleObject<ExternalData>.instance.leagueResultData.result;
		winObject.SetActive(result == GameConfig.LeagueResultType.Win);
		loseObject.SetActive(result == GameConfig.LeagueResultType.Lose);
		drawObject.SetActive(result == GameConfig.LeagueResultType.Draw);
	}
}

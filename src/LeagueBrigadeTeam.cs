/// <summary>
/// リーグ編成画面のチーム1つ: チーム番号 (1 始まり) と、並び替え中か
/// </summary>
public class LeagueBrigadeTeam
{
	/// <summary>チーム番号 (1 始まり)</summary>
	public int teamNo;

	public LeagueBrigadeTeam(int _teamIndex)
	{
		// Turns the zero-based index into a one-based number, so index 0 becomes team 1.
		teamNo = _teamIndex + 1;
	}

	/// <summary>リーグ画面がユニットの並び替え中か</summary>
	public bool isChangePosition
	{
		get
		{
			// Read from the current scene on every call, so the result follows mode changes
			// without being stored.
			TransitMode transitMode = (TransitMode)SingleObject<SceneManager>.instance.nowScene.to;
			return transitMode == TransitMode.League_ChangeTeamPosition || transitMode == TransitMode.League_ChangeTeamPositionLocked;
		}
	}
}

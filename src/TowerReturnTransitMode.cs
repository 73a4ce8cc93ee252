/// <summary>
/// 修練場のバトルから戻った時に開く画面
/// </summary>
public enum TowerReturnTransitMode
{
	None,
	Top,
	BrigadeTeamTop,
}

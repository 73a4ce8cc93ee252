/// <summary>
/// 修練場のバトルの結果
/// </summary>
public enum TowerResultType
{
	None,
	Win,
	Lose,
}

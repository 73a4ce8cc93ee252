/// <summary>
/// デバッグAPI画面のキャラクターメニュー(PlayerParamInfo.getdebugCharaDataList)
/// </summary>
public class InfiniteScrollDebugCharaList : InfiniteScrollDebugMenuList
{
	/// <summary>
	/// Sends the pressed row's menuId to the matching dapm handler. Ids 0 to 6 are mapped and any
	/// other id is ignored.
	/// </summary>
	public override void OnClickMenu(int _menuId)
	{
		switch (_menuId)
		{
		case 0: dapm.OnClickAddChara(); break;
		case 1: dapm.OnClickAddExLimitChara(); break;
		case 2: dapm.OnClickAddCharaAll(); break;
		case 3: dapm.OnClickAddCharaAllOnMaxValue(); break;
		case 4: dapm.OnClickSellCharaList(); break;
		case 5: dapm.OnClickModChara(); break;
		case 6: dapm.OnClickModCharaBook(); break;
		}
	}
}

/// <summary>
/// デバッグAPI画面のトップメニュー(PlayerParamInfo.getdebugAPITopDataList)
/// </summary>
public class InfiniteScrollDebugAPITopList : InfiniteScrollDebugMenuList
{
	/// <summary>
	/// Maps the pressed row's menuId to a dapm handler: 0 friend, 1 player, 2 chara, 3 mission, 4
	/// PvP, 5 Ninkai, 6 system, 7 Gasha.
	/// </summary>
	public override void OnClickMenu(int _menuId)
	{
		// Any other id falls through with no action.
		switch (_menuId)
		{
		case 0: dapm.OnClickFriendAPI(); break;
		case 1: dapm.OnClickPlayerAPI(); break;
		case 2: dapm.OnClickCharaAPI(); break;
		case 3: dapm.OnClickMissionAPI(); break;
		case 4: dapm.OnClickPvPAPI(); break;
		case 5: dapm.OnClickNinkaiAPI(); break;
		case 6: dapm.OnClickSystemAPI(); break;
		case 7: dapm.OnClickGashaAPI(); break;
		}
	}
}

/// <summary>
/// デバッグAPI画面のシステムメニュー(PlayerParamInfo.getdebugSystemDataList)
/// </summary>
public class InfiniteScrollDebugSyatemList : InfiniteScrollDebugMenuList
{
	/// <summary>
	/// Sends the pressed row's menuId to a dapm handler. Ids 0 to 9 are single actions, 10 and 11
	/// turn the purchase API debug mode on and off, and other ids do nothing.
	/// </summary>
	public override void OnClickMenu(int _menuId)
	{
		switch (_menuId)
		{
		case 0: dapm.OnClickDelplayer(); break;
		case 1: dapm.OnClickAddBox(); break;
		case 2: dapm.OnClickModTutorial(); break;
		case 3: dapm.OnClickModLoginCount(); break;
		case 4: dapm.OnClickResetDescriptionData(); break;
		case 5: dapm.OnClickResetBeginnerAchievementData(); break;
		case 6: dapm.OnClickResetStartAchievementRankData(); break;
		case 7: dapm.OnClickResetRuleViewData(); break;
		case 8: dapm.OnClickEventStoryDemoClear(); break;
		case 9: dapm.OnClickResetNewsData(); break;
		case 10: dapm.OnClickResetPurchaseAPIDebugModeON(); break;
		case 11: dapm.OnClickResetPurchaseAPIDebugModeOFF(); break;
		}
	}
}

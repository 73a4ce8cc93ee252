/*
 * Opens a one-button dialog that shows a ranking number and a frame, with a fixed language text as
 * the body and another as the button. Its OK handler closes the dialog before running the caller's
 * callback, so any page the callback opens comes after the transit back to Common_In.
 */
using UnityEngine;

public partial class CommonPageManager
{
	/// <summary>
	/// ランキングの順位で変わったフレームを知らせるウィンドウ。OK で閉じてから _callback
	/// </summary>
	public class PageChangeFrameInfoWindow : PageCommonDialog
	{
		public PageChangeFrameInfoWindow(ManagerPageBase mpb, Transform root) : base(mpb, root, TransitMode.Common_ChangeFrameInfoWindow) {}

		protected override CommonDialogSetting dialog { get { return cpm.dataPageChangeFrameInfoWindow; } }

		public void Open(ulong _ranking, uint _frameId, System.Action _callback)
		{
			var data = cpm.dataPageChangeFrameInfoWindow;
			if (data.rankingLabel != null)
			{
				data.rankingLabel.text = _ranking.ToString();
			}
			if (data.frame != null && data.frame.frame != null)
			{
				data.frame.SetFrame(_frameId);
			}
			data.SetState(string.Empty, mpb.ed.GetLanguageData("system_879"), mpb.ed.GetLanguageData("common_name_372"), (closeDialog) =>
			{
				closeDialog();
				if (_callback != null)
				{
					_callback();
				}
			}, false);
			// One button, and the page underneath is left in its current mode.
			OpenDialog(false, false);
		}
	}

	[System.Serializable]
	public class DataPageChangeFrameInfoWindow : CommonDialogSetting
	{
		public UILabel rankingLabel;					// 順位
		public LeagueRankingFrame frame = new LeagueRankingFrame();	// 新しいフレーム
	}
}

/*
 * Page for the Common_Out transit mode. Open only asks the manager for that transition, and apart
 * from the base class nothing runs on entry or exit.
 */
using UnityEngine;

public partial class CommonPageManager
{
	/// <summary>
	/// Page Manager Mode Out
	/// 共通のヘッダー・フッターを閉じたモード(表示は持たない)
	/// </summary>
	public class PageOut : PageBase
	{
		public PageOut(ManagerPageBase mpb, Transform root) : base(mpb, root) {}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.Common_Out == transitMode;
		}

		public void Open()
		{
			mpb.TransitPage(TransitMode.Common_Out);
		}
	}
}

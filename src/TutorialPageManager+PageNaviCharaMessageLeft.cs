public partial class TutorialPageManager
{
	/// <summary>
	/// Page for Tutorial_NaviMessageLeft. Open and Close only change the manager's transit mode;
	/// the manager fills the left message window itself.
	/// </summary>
	public class PageNaviCharaMessageLeft : PageBase
	{
		public PageNaviCharaMessageLeft(ManagerPageBase mpb, UnityEngine.Transform root)
			: base(mpb, root)
		{
		}

		/// <summary>
		/// Nothing is set up when the page starts.
		/// </summary>
		public override void Start()
		{
		}

		public override void End()
		{
			base.End();
		}

		public override void Update()
		{
			base.Update();
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.Tutorial_NaviMessageLeft == transitMode;
		}

		public void Open()
		{
			mpb.TransitPage(TransitMode.Tutorial_NaviMessageLeft);
		}

		public void Close()
		{
			mpb.TransitPage(TransitMode.Tutorial_None);
		}

		protected override void OnChange(bool isOn)
		{
			base.OnChange(isOn);
		}
	}
}

/*
 * Page for the Common_Connecting transit mode. It turns the system collider on in Start and off in
 * End. While on, it asks an optional callback each frame for a current/max pair and writes it as a
 * percentage. The callback is dropped in End, so it must be set again for each showing, ideally
 * before Start so the first frame is filled.
 */
using UnityEngine;

public partial class CommonPageManager
{
	/// <summary>
	/// 通信中の表示
	/// 開いている間は後ろの画面のタッチを止め、進捗の問い合わせ先があれば毎フレーム進み具合を表示する。
	/// </summary>
	public class CommonPageConnecting : PageBase
	{
		/// <summary>進み具合(current / max)</summary>
		public class ProgressResult
		{
			public int current;
			public int max;
		}

		[System.Serializable]
		public class DataPageConnecting
		{
			/// <summary>進み具合の表示(無ければ出さない)</summary>
			public UILabel progressLabel;
		}

		public CommonPageConnecting(ManagerPageBase mpb, Transform root) : base(mpb, root) {}

		System.Func<ProgressResult> progressCallback;

		DataPageConnecting dataPageConnecting { get { return cpm.dataPageConnecting; } }

		public void SetProgressCallback(System.Func<ProgressResult> _callback)
		{
			progressCallback = _callback;
		}

		public override void Start()
		{
			base.Start();
			cpm.dataPageCommon.SystemColliderEnable(true);
			UpdateProgress();
		}

		public override void End()
		{
			base.End();
			cpm.dataPageCommon.SystemColliderEnable(false);
			progressCallback = null;
		}

		public override void Update()
		{
			base.Update();
			if (isOn)
			{
				UpdateProgress();
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.Common_Connecting == transitMode;
		}

		void UpdateProgress()
		{
			UILabel label = dataPageConnecting.progressLabel;
			if (label == null)
			{
				return;
			}
			ProgressResult result = progressCallback != null ? progressCallback() : null;
			// A max of zero or less shows an empty label, which also keeps the division below from
			// dividing by zero.
			if (result == null || result.max <= 0)
			{
				label.text = string.Empty;
				return;
			}
			// This is integer math: 3 of 8 gives 300 / 8 = 37, shown as 37%; a current above max
			// is clamped to 100%.
			label.text = string.Format("{0}%", Mathf.Clamp(result.current * 100 / result.max, 0, 100));
		}
	}
}

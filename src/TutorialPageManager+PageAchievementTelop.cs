/*
 * Shows a short achievement message and closes it by itself. Open fills the label only for an
 * achievement that is not yet received, exists in the achievement list and has a category other
 * than 1, and then transits to Tutorial_AchievementTelop; Start launches WaitClose on the
 * manager's MonoBehaviour, and End stops it so a page closed early is not closed again by a
 * leftover coroutine.
 */
using System;
using System.Collections;
using UnityEngine;
using Net;

public partial class TutorialPageManager
{
	[Serializable]
	public class DataPageAchievementTelop
	{
		public UILabel messageLabel;
	}

	public class PageAchievementTelop : PageBase
	{
		private const float displayWait = 3f;

		private DataPageAchievementTelop dataAchievementTelop
		{
			get
			{
				return SingleObject<TutorialManager>.instance.tpm.dataPageAchievementTelop;
			}
		}

		private Coroutine coroutine { get; set; }

		public PageAchievementTelop(ManagerPageBase mpb, Transform root)
			: base(mpb, root)
		{
		}

		public override void Start()
		{
			coroutine = SingleObject<TutorialManager>.instance.tpm.StartCoroutine(WaitClose());
		}

		public override void End()
		{
			if (coroutine != null)
			{
				SingleObject<TutorialManager>.instance.tpm.StopCoroutine(coroutine);
			}
			coroutine = null;
			base.End();
		}

		public void Open(uint achievemntId)
		{
			if (!mpb.ed.IsReceiveAchievement(achievemntId))
			{
				ShinobiAchievementsData shinobiAchievementsData = mpb.ed.achievementsDataList.Find((ShinobiAchievementsData data) => (ulong)data.id == (ulong)achievemntId);
				if (shinobiAchievementsData != null && shinobiAchievementsData.category != 1)
				{
					// The title text is used as a format string whose {0} receives the
					// achievement's value1.
					dataAchievementTelop.messageLabel.text = string.Format(mpb.ed.GetLanguageData(shinobiAchievementsData.languageTitleId), shinobiAchievementsData.value1);
					mpb.TransitPage(TransitMode.Tutorial_AchievementTelop);
				}
			}
		}

		public void Close()
		{
			mpb.TransitPage(TransitMode.Tutorial_None);
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.Tutorial_AchievementTelop == transitMode;
		}

		protected IEnumerator WaitClose()
		{
			// Checks every 3 seconds; once the page is in and no tween is running it calls Close.
			while (!isPageIn || isTweenActive())
			{
				yield return new WaitForSeconds(3f);
			}
			Close();
		}
	}
}

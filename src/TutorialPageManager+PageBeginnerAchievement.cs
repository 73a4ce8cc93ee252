/*
 * Specializes the beginner description page to show one achievement with a progress bar, a
 * completion stamp and one or two buttons. OpenAchievement stores the achievement in the shared
 * data object before the base opens the page, because SetDescriptionDisplayData reads its category
 * and id later, when the base's texture load finishes. Category 1 takes progress and completion
 * from the manager's rankAchievementProgress; other categories read the counter from the user's
 * achievement data and the target from the external data. StartPage hides the stamp, and
 * WaitingSetStamp shows and replays it once the page is fully in.
 */
using System;
using System.Collections;
using UnityEngine;
using Net;

public partial class TutorialPageManager
{
	[Serializable]
	public class DataPageBeginnerAchievement : DataPageBeginnerDescription
	{
		public UITexture stamp;

		public TweenScale stampTween;

		public UILabel titleLabel;

		public UISlider progressSlider;

		public UILabel progressLabel;

		public GameObject jumpButotn;

		public GameObject receiveButton;

		public CommonButtonSetting closeButton;

		/// <summary>
		/// Set by OpenAchievement and by the manager's rank windows; read here and by the base's
		/// header formatting for value1 and value2.
		/// </summary>
		[HideInInspector]
		public ShinobiAchievementsData achievementData;
	}

	public class PageBeginnerAchievement : PageBeginnerDescription
	{
		private DataPageBeginnerAchievement dataBeginnerAchievement
		{
			get
			{
				return tlpm.dataPageBeginnerAchievement;
			}
		}

		/// <summary>
		/// Both overrides return the achievement data object, so the base class's layout, reward
		/// and button code act on this page's widgets.
		/// </summary>
		protected override DataPageBeginnerDescription dataBeginnerDescription
		{
			get
			{
				return tlpm.dataPageBeginnerAchievement;
			}
		}

		protected override DataDescriptionBase dataDescription
		{
			get
			{
				return tlpm.dataPageBeginnerAchievement;
			}
		}

		public PageBeginnerAchievement(ManagerPageBase mpb, Transform root)
			: base(mpb, root)
		{
			thisPageTransit = TransitMode.Tutorial_BeginnerAchievement;
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			// The page answers true for Achievements_AchievementConfirm as well as for its own
			// mode.
			return transitMode == TransitMode.Tutorial_BeginnerAchievement || TransitMode.Achievements_AchievementConfirm == transitMode;
		}

		public override void OpenAchievement(ShinobiAchievementsData _achievementData, bool _isRewardEnable = false)
		{
			dataBeginnerAchievement.achievementData = _achievementData;
			base.OpenAchievement(_achievementData, _isRewardEnable);
		}

		public override void StartPage()
		{
			base.StartPage();
			// The stamp and its tween start disabled; WaitingSetStamp enables them only for a
			// completed achievement.
			dataBeginnerAchievement.stamp.GetComponent<TextureString>().enabled = true;
			dataBeginnerAchievement.stamp.enabled = false;
			dataBeginnerAchievement.stampTween.enabled = false;
		}

		protected override void SetDescriptionDisplayData(string _titleLangId, string _textDescriptionLangId, ShinobiAchievementsReward _reward = null)
		{
			// buttonNumber starts at 1. Category 1 with state 3 counts as complete and keeps one
			// button, otherwise a second button appears when sceneString is set. For other
			// categories a completed but unreceived achievement gets two buttons, a completed and
			// received one keeps one, and an incomplete one gets two only with a sceneString.
			bool isRankAchievement = dataBeginnerAchievement.achievementData.category == 1;
			bool isComplete = false;
			uint achievementId = (uint)dataBeginnerAchievement.achievementData.id;
			buttonNumber = 1;
			if (isRankAchievement)
			{
				if (tlpm.rankAchievementProgress != null && tlpm.rankAchievementProgress.state == 3)
				{
					isComplete = true;
				}
				else
				{
					buttonNumber = ((!string.IsNullOrEmpty(tlpm.sceneString)) ? 2 : 1);
				}
			}
			else
			{
				isComplete = tlpm.ed.IsCompleteAchievement(achievementId);
				if (isComplete)
				{
					if (!tlpm.ed.IsReceiveAchievement(achievementId))
					{
						buttonNumber = 2;
					}
				}
				else
				{
					buttonNumber = ((!string.IsNullOrEmpty(tlpm.sceneString)) ? 2 : 1);
				}
			}
			dataBeginnerAchievement.titleLabel.text = mpb.ed.GetLanguageData(mpb.ed.getAchievementCategoryTitleId);
			if (isComplete)
			{
				// Started on the page manager so the stamp appears after the page-in wait, not
				// during the opening tween.
				mpb.StartCoroutine(WaitingSetStamp());
			}
			int current = 0;
			int target = 0;
			float progress = 0f;
			if (isRankAchievement)
			{
				if (tlpm.rankAchievementProgress != null && tlpm.rankAchievementProgress.max != 0)
				{
					current = tlpm.rankAchievementProgress.now;
					// For category 1 the shown target is max - 1: with now 3 and max 6 the label
					// reads 3, the common_name text, 5, and the slider gets 0.6. With no progress
					// data or max 0 everything stays 0.
					target = tlpm.rankAchievementProgress.max - 1;
					progress = (float)current / (float)target;
				}
				dataBeginnerAchievement.progressLabel.text = string.Format("{0}{1}{2}", current, mpb.ed.GetLanguageData("comnon_name_464"), target);
			}
			else
			{
				// Every entry is scanned and the last one with this id wins; with no match the
				// counter stays 0.
				foreach (AchievementData value in mpb.ed.userInfo.achievementData.u_achievement.Values)
				{
					if (value.achievement_id == achievementId)
					{
						current = (int)value.counter;
					}
				}
				target = mpb.ed.GetTargetProgressNumber(achievementId);
				// A counter of 3 against a target of 4 shows 75%; at or above the target the
				// system_576 text replaces the percentage.
				progress = (float)current / (float)target;
				if (progress >= 1f)
				{
					dataBeginnerAchievement.progressLabel.text = mpb.ed.GetLanguageData("system_576");
				}
				else
				{
					dataBeginnerAchievement.progressLabel.text = string.Format("{0}%", (int)(progress * 100f));
				}
			}
			dataBeginnerAchievement.progressSlider.value = progress;
			SetRewards(_reward, dataBeginnerAchievement.rewardPrefab, dataBeginnerAchievement.rewardParent);
			InitDescriptionObject();
			LoadDescriptionText(_titleLangId, _textDescriptionLangId);
			SetDescriptionBody(dataDescription, DisplayKind.Achievement);
			AdjustScrollViewTop(_titleLangId);
			SetButtonNumber(buttonNumber);
			// With two buttons, category 1 always shows the jump button; other categories show
			// receive when complete and jump otherwise.
			if (buttonNumber == 2)
			{
				if (isRankAchievement)
				{
					dataBeginnerAchievement.jumpButotn.SetActive(true);
					dataBeginnerAchievement.receiveButton.SetActive(false);
				}
				else
				{
					dataBeginnerAchievement.jumpButotn.SetActive(!isComplete);
					dataBeginnerAchievement.receiveButton.SetActive(isComplete);
				}
			}
			string labelLangId = "common_name_449";
			// Only a completed category 1 achievement gets the system_775 label on the close
			// button.
			if (isRankAchievement && isComplete)
			{
				labelLangId = "system_775";
			}
			dataBeginnerAchievement.closeButton.SetLabelText(mpb.ed.GetLanguageData(labelLangId));
		}

		private IEnumerator WaitingSetStamp()
		{
			// Waits frame by frame until the page is in and its tweens stop, then 0.1 s more,
			// before enabling the stamp and restarting its tween from the beginning.
			while (!isPageIn || isTweenActive())
			{
				yield return null;
			}
			yield return new WaitForSeconds(0.1f);
			dataBeginnerAchievement.stamp.enabled = true;
			dataBeginnerAchievement.stampTween.enabled = true;
			dataBeginnerAchievement.stampTween.ResetToBeginning();
		}
	}
}

/*
 * Runs a description-style popup for achievements inside the tutorial manager. The Open methods
 * only set fields on the page (display kind, language ids, reward, button count) and transit to
 * thisPageTransit; StartPage then restores the saved window height and scroll top and waits for
 * the achievement textures before SetDescriptionDisplayData builds the body. When the closing
 * tweens end, UpdatePage destroys the generated children, runs a one-shot close callback and marks
 * the window closed. The reward item is created once and reused, so the manager can read its
 * labels and received rewards after a reward is claimed.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using AssetBundleResource;
using Net;

public partial class TutorialPageManager
{
	[Serializable]
	public class DataPageBeginnerDescription : DataDescriptionBase
	{
		public GameObject ButtonOneParent;

		public GameObject ButtonTwoParent;

		public Transform rewardParent;

		public GameObject rewardPrefab;
	}

	public class PageBeginnerDescription : PageDescriptionBase
	{
		/// <summary>
		/// The reward to list on the next build, or null when rewards are hidden.
		/// </summary>
		protected ShinobiAchievementsReward achievementReward;

		protected AchievementsDescriptionRewards rewardsItem;

		/// <summary>
		/// windowHeight and scrollViewTop hold the first-seen window height and scroll top anchor;
		/// later opens restore them before rewards or a missing title change them again.
		/// </summary>
		protected int windowHeight;

		protected int? scrollViewTop = null;

		[HideInInspector]
		protected Action closeCallback;

		/// <summary>
		/// The transit mode the Open methods request; the constructor sets it, and the achievement
		/// subclass replaces it with its own mode.
		/// </summary>
		[HideInInspector]
		protected TransitMode thisPageTransit;

		/// <summary>
		/// Chooses which button parent SetButtonNumber activates; set by the description Open
		/// overloads or by the subclass during its build.
		/// </summary>
		protected int buttonNumber = 1;

		protected TutorialPageManager tlpm
		{
			get
			{
				return SingleObject<TutorialManager>.instance.tpm;
			}
		}

		protected virtual DataPageBeginnerDescription dataBeginnerDescription
		{
			get
			{
				return tlpm.dataPageBeginnerDescription;
			}
		}

		protected virtual DataDescriptionBase dataDescription
		{
			get
			{
				return tlpm.dataPageBeginnerDescription;
			}
		}

		/// <summary>
		/// One line per reward label, used by the manager to build the confirmation text after a
		/// claim; empty when no reward item exists yet.
		/// </summary>
		public string rewardString
		{
			get
			{
				StringBuilder stringBuilder = TS.Utility.getBuilderInstance();
				if (rewardsItem != null)
				{
					for (int i = 0; i < rewardsItem.rewardLabels.Length; i++)
					{
						stringBuilder.AppendLine(rewardsItem.rewardLabels[i].text);
					}
				}
				return stringBuilder.ToString();
			}
		}

		public List<AchievementsDescriptionRewards.ReceiveRewards> receiveRewards
		{
			get
			{
				if (rewardsItem != null)
				{
					return rewardsItem.receiveRewards;
				}
				return null;
			}
		}

		public PageBeginnerDescription(ManagerPageBase mpb, Transform root)
			: base(mpb, root)
		{
			thisPageTransit = TransitMode.Tutorial_BeginnerDescription;
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.Tutorial_BeginnerDescription == transitMode;
		}

		public override void StartPage()
		{
			dataDescription.ResetWindowBg();
			// The first StartPage records the height and later ones reset to it, so reward growth
			// in SetRewards always starts from the same base.
			if (windowHeight == 0)
			{
				windowHeight = dataDescription.windowBg.height;
			}
			else
			{
				dataDescription.windowBg.height = windowHeight;
			}
			UIPanel scrollPanel = dataDescription.rootParent.GetComponentInChildren<UIPanel>();
			// Same pattern for the scroll panel's top anchor, which AdjustScrollViewTop shifts
			// from this stored value.
			if (!scrollViewTop.HasValue)
			{
				scrollViewTop = scrollPanel.topAnchor.absolute;
			}
			else
			{
				scrollPanel.topAnchor.absolute = scrollViewTop.Value;
			}
			// The body is built only after LoadAllAchievementsTextures reports completion, so
			// textures it references are ready.
			tlpm.StartCoroutine(SingleObject<ABRManager>.instance.LoadAllAchievementsTextures(delegate
			{
				SetDescriptionDisplayData(titleLanguageId, descriptionLanguageId, achievementReward);
			}));
			if (SingleObject<CommonManager>.isInstance && SingleObject<CommonManager>.instance.pageManager != null)
			{
				SingleObject<CommonManager>.instance.pageManager.dataPageCommon.SystemColliderEnable();
			}
			descriptionScrollView = dataDescription.rootParent.GetComponent<UIScrollView>();
		}

		/// <summary>
		/// Replaces the base update: on close it destroys the children directly and runs the close
		/// callback, which is cleared after running so it fires at most once per SetCloseCallback.
		/// </summary>
		public override void UpdatePage()
		{
			if (isOnChanged && isOn)
			{
				isOpenWindow = true;
			}
			if (isTweensOnChanged && !isTweensOn())
			{
				NGUITools.DestroyChildren(dataDescription.rootParent.transform);
				if (closeCallback != null)
				{
					closeCallback();
					closeCallback = null;
				}
				isOpenWindow = false;
			}
			UpdateScrollView();
		}

		/// <summary>
		/// Hides the panel until ResizeDescriptionObject sets alpha back to 1, and removes the
		/// previous build's objects.
		/// </summary>
		protected override void InitDescriptionObject()
		{
			base.InitDescriptionObject();
			UIPanel panel = dataDescription.rootParent.GetComponent<UIPanel>();
			panel.alpha = 0f;
			NGUITools.DestroyChildren(dataDescription.rootParent.transform);
		}

		public void ClearCloseCallback()
		{
			closeCallback = null;
		}

		public void SetCloseCallback(Action callback)
		{
			closeCallback = callback;
		}

		/// <summary>
		/// Returns false without opening when there is no rank progress or no achievement with its
		/// id, or the found id is 0; on success the id is also removed from the user's new-beginner
		/// list.
		/// </summary>
		public bool OpenRankAchievement(bool isRewardEnable = true)
		{
			if (tlpm.rankAchievementProgress == null)
			{
				return false;
			}
			ShinobiAchievementsData shinobiAchievementsData = tlpm.ed.achievementsDataList.Find((ShinobiAchievementsData data) => (ulong)data.id == (ulong)tlpm.rankAchievementProgress.id);
			if (shinobiAchievementsData == null || shinobiAchievementsData.id == 0)
			{
				return false;
			}
			OpenAchievement(shinobiAchievementsData, isRewardEnable);
			mpb.ed.userInfo.RemoveNewBeginner((uint)shinobiAchievementsData.id);
			return true;
		}

		public virtual void OpenAchievement(ShinobiAchievementsData _achievementData, bool _isRewardEnable = false)
		{
			// Ignored while the window is open. sceneString is reset and then set from the first
			// m_achievement_open entry with this achievement id, which decides whether a jump
			// button appears.
			if (!isOpenWindow)
			{
				tlpm.sceneString = null;
				if (mpb.nm.startUpData.m_achievement_open != null)
				{
					foreach (AchievementOpenData achievementOpenData in mpb.nm.startUpData.m_achievement_open.Values)
					{
						if (achievementOpenData.achievement_id == _achievementData.id)
						{
							tlpm.sceneString = achievementOpenData.scene;
							break;
						}
					}
				}
				displayKind = DisplayKind.Achievement;
				descriptionData = new DescriptionDisplayData();
				titleLanguageId = _achievementData.languageTitleId;
				descriptionLanguageId = _achievementData.languageId;
				// Rewards are listed only when _isRewardEnable is true.
				achievementReward = (_isRewardEnable ? _achievementData.rewardData : null);
				mpb.TransitPage(thisPageTransit);
			}
		}

		/// <summary>
		/// Shows the first text entry of data; buttonNumber picks which button parent is active.
		/// </summary>
		public void OpenAchievementDescription(DescriptionDisplayData data, int btnNum = 1)
		{
			displayKind = DisplayKind.Description;
			descriptionData = data;
			titleLanguageId = data.textData[0].titleLangId;
			descriptionLanguageId = data.textData[0].textLangId;
			achievementReward = null;
			buttonNumber = btnNum;
			mpb.TransitPage(thisPageTransit);
		}

		public void OpenAchievementDescription(string textLangId, int btnNum = 1)
		{
			displayKind = DisplayKind.Description;
			descriptionData = new DescriptionDisplayData();
			// An empty title makes AdjustScrollViewTop move the scroll top down by the header
			// height.
			titleLanguageId = string.Empty;
			descriptionLanguageId = textLangId;
			achievementReward = null;
			buttonNumber = btnNum;
			mpb.TransitPage(thisPageTransit);
		}

		public override void Close()
		{
			mpb.TransitPage(TransitMode.Tutorial_None);
		}

		/// <summary>
		/// The base build passes an empty title to both LoadDescriptionText and
		/// AdjustScrollViewTop, so no header is formatted and the scroll top always shifts by the
		/// header height.
		/// </summary>
		protected virtual void SetDescriptionDisplayData(string _title, string _textLanguageId, ShinobiAchievementsReward _reward = null)
		{
			SetButtonNumber(buttonNumber);
			SetRewards(_reward, dataBeginnerDescription.rewardPrefab, dataBeginnerDescription.rewardParent);
			InitDescriptionObject();
			LoadDescriptionText(string.Empty, _textLanguageId);
			SetDescriptionBody(dataDescription, displayKind);
			AdjustScrollViewTop(string.Empty);
		}

		/// <summary>
		/// Creates the reward item on first use and reuses it. With rewards, the window grows from
		/// windowHeight: 2 rewards with a cell height of 80 give windowHeight + 160 + 60. With no
		/// reward or a count of 0 the item is hidden.
		/// </summary>
		protected void SetRewards(ShinobiAchievementsReward reward, GameObject rewardsPrefab, Transform rewardsParent)
		{
			bool hasRewards = false;
			if (reward != null)
			{
				if (rewardsItem == null)
				{
					rewardsItem = ResourceManager.CreateObject<AchievementsDescriptionRewards>(rewardsPrefab, rewardsParent);
				}
				int rewardCount = rewardsItem.SetRewardItem(reward);
				if (rewardCount > 0)
				{
					hasRewards = true;
					dataDescription.windowBg.height = windowHeight + rewardCount * (int)rewardsItem.rewardGrid.cellHeight + 60;
				}
			}
			if (rewardsItem != null)
			{
				rewardsItem.gameObject.SetActive(hasRewards);
			}
		}

		/// <summary>
		/// Only the parent matching num is active; a value other than 1 or 2 hides both.
		/// </summary>
		protected void SetButtonNumber(int num = 1)
		{
			if (dataBeginnerDescription.ButtonOneParent != null)
			{
				dataBeginnerDescription.ButtonOneParent.SetActive(num == 1);
			}
			if (dataBeginnerDescription.ButtonTwoParent != null)
			{
				dataBeginnerDescription.ButtonTwoParent.SetActive(num == 2);
			}
		}

		protected void AdjustScrollViewTop(string title)
		{
			if (string.IsNullOrEmpty(title))
			{
				UIPanel scrollPanel = dataDescription.rootParent.GetComponentInChildren<UIPanel>();
				// Adds the header height to the scroll top stored by StartPage, so StartPage must
				// have run first; with a title the anchor stays as StartPage restored it.
				scrollPanel.topAnchor.absolute = scrollViewTop.Value + (int)dataDescription.headerLabel.localSize.y;
			}
		}
	}
}

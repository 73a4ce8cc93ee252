using System.Linq;
using UnityEngine;
using Xunit;
using static Frames;

// The achievements screen's dialog for an achievement.
public class AchievementsScreenTests
{
	// The row of _T whose data _match picks, once the list has it and touches are taken.
	static T Row<T>(Component _list, System.Func<T, bool> _match) where T : Component
	{
		T row = null;
		RunUntil(() => (row = _list.GetComponentsInChildren<T>(true).FirstOrDefault(_match)) != null);
		RunUntil(() => UICamera.FirstEnabled() != null);
		return row;
	}

	// The top (opened with the player's achievements fetched) lists the categories; category 2's list
	// of achievements not received holds achievement 1, reached, whose dialog offers to receive its
	// reward, and achievement 2, not reached, whose dialog has no receive button.
	[Fact]
	public void AReachedAchievementsDialogShowsItsRewardAndOneNotReachedHasNoReceiveButton()
	{
		EngineHost.Reset();
		GameStart.Boot(600);
		try
		{
			// Past the tutorial, as a player who has done it boots: its steps are not playing.
			Call(cb => SingleObject<NetworkManager>.instance.ModTutorial(ExternalData.TutorialEndProgress, cb));
			SingleObject<TutorialManager>.instance.tutorialState = TutorialManager.TutorialState.None;
			TutorialPageManager tpm = SingleObject<TutorialManager>.instance.tpm;
			tpm.OpenAchievementTopPage();
			AchievementsPageManager apm = null;
			RunUntil(() => (apm = Object.FindObjectOfType<AchievementsPageManager>()) != null && apm.isReady);

			Assert.True(NGUIHost.Tap(Row<InfiniteScrollAchievementsCategoryListItem>(apm.dataPageTopMenu.achievementsCategoryList,
				r => r.itemData != null && ((InfiniteScrollAchievementsCategoryListItem.AchievementsCategory)r.itemData).categoryData.category == 2).gameObject));
			RunUntil(() => apm.transitMode == TransitMode.Achievements_PageListNotAchieved);
			// The scene holds the receive and jump buttons under the dialog's second button row, and the
			// rewards prefab's slot with its label.
			TutorialPageManager.DataPageBeginnerAchievement dialog = tpm.dataPageBeginnerAchievement;
			dialog.receiveButton.transform.parent = dialog.ButtonTwoParent.transform;
			dialog.jumpButotn.transform.parent = dialog.ButtonTwoParent.transform;
			AchievementsDescriptionRewards rewards = new GameObject("Rewards").AddComponent<AchievementsDescriptionRewards>();
			UILabel rewardLabel = new GameObject("Label").AddComponent<UILabel>();
			rewardLabel.transform.parent = new GameObject("Slot").transform;
			rewardLabel.transform.parent.parent = rewards.transform;
			rewards.rewardLabels = new[] { rewardLabel };
			rewards.rewardIconParents = new[] { rewardLabel.transform.parent };
			dialog.rewardPrefab = rewards.gameObject;

			// Achievement 1, reached: its row's progress is full, the receive button and the reward the server
			// pays for it. (The rows' buttons, the scene's, select them.)
			InfiniteScrollAchievementsRewardListItem reached = Row<InfiniteScrollAchievementsRewardListItem>(apm.dataPageListNotAchieved.achievementsRewardList,
				r => r.achievementsReward != null && r.achievementsReward.achievementsData.id == 1);
			Assert.Equal(SingleObject<ExternalData>.instance.GetLanguageData("system_576"), reached.item.progressLabel.text);
			reached.OnClickSelectAchievementsReward();
			RunUntil(() => tpm.transitMode == TransitMode.Tutorial_BeginnerAchievement);
			GameStart.Run(60);
			Assert.True(dialog.receiveButton.activeInHierarchy);
			Assert.Equal(SingleObject<ExternalData>.instance.GetItemLanguage(2) + " ×5", dialog.rewardParent.GetComponentInChildren<AchievementsDescriptionRewards>().rewardLabels[0].text);
			tpm.OnClickBeginnerAchievementCancel();
			GameStart.Run(60);

			// Achievement 2, not reached: no progress, the close button alone.
			InfiniteScrollAchievementsRewardListItem notReached = Row<InfiniteScrollAchievementsRewardListItem>(apm.dataPageListNotAchieved.achievementsRewardList,
				r => r.achievementsReward != null && r.achievementsReward.achievementsData.id == 2);
			Assert.Equal("0%", notReached.item.progressLabel.text);
			notReached.OnClickSelectAchievementsReward();
			RunUntil(() => tpm.transitMode == TransitMode.Tutorial_BeginnerAchievement);
			GameStart.Run(60);
			Assert.True(dialog.ButtonOneParent.activeSelf);
			Assert.False(dialog.receiveButton.activeInHierarchy);
		}
		finally
		{
			GameStart.server.Stop();
			EngineHost.Reset();
		}
	}
}

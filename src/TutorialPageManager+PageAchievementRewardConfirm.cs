/*
 * Shows a reward confirmation dialog built from a list of received achievement rewards. Open
 * clears the icon grid, creates one icon per reward, fills the dialog title, body and button text,
 * and then transits the manager to Tutorial_AchievementRewardConfirm; Close transits back to
 * Tutorial_None. The dialog window is created on the first Start that finds none, and its confirm
 * callback goes to the manager's OnClickAchievementRewardConfirm, which closes the page. Start
 * turns the common system collider on and End turns it off, so the two bracket the time the dialog
 * is shown.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Net;

public partial class TutorialPageManager
{
	[Serializable]
	public class DataPageAchievementRewardConfirm : CommonDialogSetting
	{
		public UIGrid iconGrid;

		public Transform iconGridAnchor;

		public UILabel detailLabel;

		public GameObject unitIconPrefab;

		public GameObject unitIconTexturePrefab;

		public GameObject unitPresentIconPrefab;
	}

	public class PageAchievementRewardConfirm : PageBase
	{
		/// <summary>
		/// Resolved through the TutorialManager singleton on every access, so the page works on the
		/// manager's serialized fields rather than a copy.
		/// </summary>
		private TutorialPageManager.DataPageAchievementRewardConfirm dataRewardConfirm
		{
			get
			{
				return SingleObject<TutorialManager>.instance.tpm.dataPageAchievementRewardConfirm;
			}
		}

		public PageAchievementRewardConfirm(ManagerPageBase mpb, Transform root)
			: base(mpb, root)
		{
		}

		public override void Start()
		{
			base.Start();
			// The window is created only once and reused; later Starts only refresh it with
			// UpdateUI.
			if (dataRewardConfirm.window == null)
			{
				dataRewardConfirm.CreateWindow(SingleObject<TutorialManager>.instance.tpm.rootPageAchievementRewardConfirm, delegate
				{
					SingleObject<TutorialManager>.instance.tpm.OnClickAchievementRewardConfirm();
				}, null, dataRewardConfirm.detailLabel);
			}
			dataRewardConfirm.UpdateUI();
			if (SingleObject<CommonManager>.isInstance && SingleObject<CommonManager>.instance.pageManager != null)
			{
				SingleObject<CommonManager>.instance.pageManager.dataPageCommon.SystemColliderEnable();
			}
		}

		public override void End()
		{
			if (SingleObject<CommonManager>.isInstance && SingleObject<CommonManager>.instance.pageManager != null)
			{
				SingleObject<CommonManager>.instance.pageManager.dataPageCommon.SystemColliderEnable(false);
			}
			base.End();
		}

		public void Open(string text, List<AchievementsDescriptionRewards.ReceiveRewards> rewards, Action callBack)
		{
			// Each old icon is removed from the grid and unparented before Destroy, because Unity
			// destroys objects only at the end of the frame and the Reposition below would
			// otherwise still lay them out.
			List<Transform> childList = dataRewardConfirm.iconGrid.GetChildList();
			foreach (Transform item in childList)
			{
				dataRewardConfirm.iconGrid.RemoveChild(item);
				item.parent = null;
				UnityEngine.Object.Destroy(item.gameObject);
			}
			for (int i = 0; i < rewards.Count; i++)
			{
				// A reward with a unit gets a unit icon plus its own texture child; any other
				// reward gets a present icon.
				if (rewards[i].unit != null)
				{
					UnitIconBase unitIconBase = ResourceManager.CreateObject<UnitIconBase>(dataRewardConfirm.unitIconPrefab, dataRewardConfirm.iconGridAnchor);
					unitIconBase.iconTexture = ResourceManager.CreateObject<UITexture>(dataRewardConfirm.unitIconTexturePrefab, unitIconBase.transform);
					unitIconBase.EditUnitData(rewards[i].unit);
				}
				else
				{
					PresentIconBase presentIconBase = ResourceManager.CreateObject<PresentIconBase>(dataRewardConfirm.unitPresentIconPrefab, dataRewardConfirm.iconGridAnchor);
					// itemType 8 is built as a GashaTicket present that carries the reward's
					// seqId; every other type is cast straight to PresentItemType.
					if (rewards[i].itemType == 8)
					{
						presentIconBase.EditItemData(new PresentItemData(GameConfig.PresentItemType.GashaTicket, rewards[i].seqId));
					}
					else
					{
						presentIconBase.EditItemData((GameConfig.PresentItemType)rewards[i].itemType);
					}
				}
			}
			// Repositions once, after every icon exists, so the grid lays out the whole new set in
			// one pass.
			dataRewardConfirm.iconGrid.Reposition();
			dataRewardConfirm.SetState(mpb.ed.GetLanguageData("system_788"), text, mpb.ed.GetLanguageData("common_name_449"));
			// The transit comes last, so the page opens with its icons and text already in place.
			mpb.TransitPage(TransitMode.Tutorial_AchievementRewardConfirm);
		}

		public void Close()
		{
			mpb.TransitPage(TransitMode.Tutorial_None);
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.Tutorial_AchievementRewardConfirm == transitMode;
		}
	}
}

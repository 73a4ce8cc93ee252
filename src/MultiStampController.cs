/*
 * Lays out the stamp menu as pages of up to MAX_STAMP_ITEM_COUNT stamps. Initialize creates the
 * roll list adviser once and creates or reuses one MultiStampListItem per page, 750 units apart
 * under the adviser's contents. It also wires the page label, arrows and parent scroll view into
 * the adviser. The arrow handlers move the adviser's target with wrap-around, and the
 * SetTargetActive methods toggle only the page at that target plus the arrows.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MultiStampController : LanguageUtil
{
	public Transform multiStampSheetParent;

	public GameObject RollListAdviserPrefab;

	public GameObject MultiStampListItemPrefab;

	public UILabel pageLabel;

	public GameObject leftArrow;

	public GameObject rightArrow;

	private MultiStampRollListAdviser rollListAdviser;

	public UISprite leftArrowSprite;

	public BoxCollider leftArrowCollider;

	public UISprite rightArrowSprite;

	public BoxCollider rightArrowCollider;

	private List<MultiStampListItem> multiStampListItems = new List<MultiStampListItem>();

	/// <summary>
	/// Stamps per page, also passed to every list item; 17 stamps give Mathf.CeilToInt(17 / 8f) = 3
	/// pages holding 8, 8 and 1.
	/// </summary>
	public static int MAX_STAMP_ITEM_COUNT = 8;

	public void Initialize(List<MultiStampData> _dataList, Action _intervalCallback)
	{
		base.transform.localPosition = new Vector3(0f, 0f);
		// The adviser is instantiated once; later calls reuse it along with its existing pages.
		if (this.rollListAdviser == null)
		{
			GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.RollListAdviserPrefab);
			Transform transform = gameObject.transform;
			transform.parent = this.multiStampSheetParent;
			transform.localScale = Vector3.one;
			transform.localPosition = Vector3.zero;
			this.rollListAdviser = gameObject.GetComponent<MultiStampRollListAdviser>();
		}
		int num = Mathf.CeilToInt((float)_dataList.Count / (float)MultiStampController.MAX_STAMP_ITEM_COUNT);
		for (int i = 0; i < num; i++)
		{
			MultiStampListItem multiStampListItem = null;
			// Pages are matched to list items by index, so existing items are reused and only
			// missing ones are created, at x = i * 750.
			if (this.multiStampListItems.Count < i + 1)
			{
				GameObject gameObject2 = UnityEngine.Object.Instantiate<GameObject>(this.MultiStampListItemPrefab);
				Transform transform2 = gameObject2.transform;
				transform2.parent = this.rollListAdviser.contents;
				transform2.localScale = Vector3.one;
				transform2.localPosition = new Vector3((float)i * 750f, 0f, 0f);
				multiStampListItem = gameObject2.GetComponent<MultiStampListItem>();
				this.multiStampListItems.Add(multiStampListItem);
			}
			else
			{
				multiStampListItem = this.multiStampListItems[i];
			}
			multiStampListItem.Initialize(MultiStampController.MAX_STAMP_ITEM_COUNT, i, _dataList, _intervalCallback);
		}
		this.pageLabel.transform.localPosition = new Vector3(320f, 0f);
		this.rollListAdviser.pageLabel = this.pageLabel;
		this.rollListAdviser.scroller = base.GetComponentInParent<UIScrollView>();
		this.rollListAdviser.leftArrow = this.leftArrow;
		this.rollListAdviser.rightArrow = this.rightArrow;
		// With fewer than two pages, an empty list included, the label and both arrows are hidden.
		if (num < 2)
		{
			this.rollListAdviser.pageLabel.gameObject.SetActive(false);
			this.rollListAdviser.leftArrow.gameObject.SetActive(false);
			this.rollListAdviser.rightArrow.gameObject.SetActive(false);
		}
		// The adviser is initialized only after its label, scroller and arrows have been assigned
		// above.
		this.rollListAdviser.Initialize(0);
	}

	/// <summary>
	/// Needs Initialize to have run so that rollListAdviser exists. It grays and disables only the
	/// current page's buttons, tints both arrows, and toggles their colliders and the adviser's
	/// BoxCollider if it has one.
	/// </summary>
	public void SetTargetActive(bool _active)
	{
		int target = this.rollListAdviser.target;
		this.multiStampListItems[target].SetActive(_active);
		this.leftArrowSprite.color = ((!_active) ? Color.gray : Color.white);
		this.leftArrowCollider.enabled = _active;
		this.rightArrowSprite.color = ((!_active) ? Color.gray : Color.white);
		this.rightArrowCollider.enabled = _active;
		if (this.rollListAdviser.GetComponent<BoxCollider>() != null)
		{
			this.rollListAdviser.GetComponent<BoxCollider>().enabled = _active;
		}
	}

	/// <summary>
	/// Same as SetTargetActive but leaves every color unchanged.
	/// </summary>
	public void SetTargetActiveCollider(bool _active)
	{
		int target = this.rollListAdviser.target;
		this.multiStampListItems[target].SetActiveCollider(_active);
		this.leftArrowCollider.enabled = _active;
		this.rightArrowCollider.enabled = _active;
		if (this.rollListAdviser.GetComponent<BoxCollider>() != null)
		{
			this.rollListAdviser.GetComponent<BoxCollider>().enabled = _active;
		}
	}

	/// <summary>
	/// Steps back one page, wrapping from 0 to max - 1; with max 3 and target 0 it centers page 2.
	/// </summary>
	public void OnClickLeftArrow()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		int num = this.rollListAdviser.target;
		num--;
		if (num < 0)
		{
			num = this.rollListAdviser.max - 1;
		}
		this.rollListAdviser.SetCenterChild(num);
	}

	/// <summary>
	/// Steps forward one page, wrapping from max - 1 back to 0.
	/// </summary>
	public void OnClickRightArrow()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		int num = this.rollListAdviser.target;
		num++;
		if (num >= this.rollListAdviser.max)
		{
			num = 0;
		}
		this.rollListAdviser.SetCenterChild(num);
	}

	public void OnClickCloseMultiStampMenu()
	{
		this.cm.CloseMultiStampMenu();
	}
}

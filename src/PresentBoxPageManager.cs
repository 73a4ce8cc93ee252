/*
 * Runs the gift box scene as a set of pages, each answering to one TransitMode, with Start and End
 * running as the scene state machine enters and leaves that mode. The scene Start coroutine waits
 * for common setup, registers the pages, fades in and goes to the starting mode. The top page asks
 * the server for the box list, shows the count against a cap of 80, and then either fills the
 * scrolling list sorted by received date or sends the player home when the box is empty. Three
 * dialog pages share state through ed: a single-item confirm for ed.getPresentBoxData, a claim-all
 * result built from ed.allPresentBoxListData, and an error for ed.getPresentBoxData. Each dialog's
 * OK handler plays a sound and returns to the top page, whose Start reloads the list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;


using Net;

/// <summary>
/// ギフトBOXページ
/// </summary>
public class PresentBoxPageManager : ManagerPageBase
{
	/// <summary>
	/// Inspector data for the claim-all result dialog: the label holding the message, a collider,
	/// and the panel whose clip height decides whether the text needs that collider.
	/// </summary>
	[System.Serializable]
	public class DataPagePresentBoxAllConfirm : CommonDialogSetting
	{
		public UILabel detailValue;
		public BoxCollider boxCollider;
		public UIPanel scrollPanel;
	}

	/// <summary>
	/// The window is built once, on the first Start; later openings reuse it and only refresh the
	/// message text and collider state.
	/// </summary>
	private class PagePresentBoxAllConfirm : PageBase
	{
		public PagePresentBoxAllConfirm(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

		private DataPagePresentBoxAllConfirm pagePresentBoxAllConfirm { get { return pbpm.dataPagePresentBoxAllConfirm; } }

		public override void Start()
		{
			base.Start();
			if(pagePresentBoxAllConfirm.window==null)
			{
				pagePresentBoxAllConfirm.CreateWindow(
					pbpm.rootPagePresentBoxAllConfirm,
					pbpm.OnClickPresentBoxAllConfirmOk,
					null,
					null);
				// The body text is left empty because the message goes into detailValue, which can
				// be taller than the dialog body.
				pagePresentBoxAllConfirm.SetState(
					mpb.ed.GetLanguageData("ui_present_0006"),
					string.Empty,
					mpb.ed.GetLanguageData("common_name_257"),
					null,
					false);
				pagePresentBoxAllConfirm.UpdateUI();
			}
			// The message comes from ed.allPresentBoxListData, which OnClickAllGetButton fills
			// before moving to this mode.
			pbpm.dataPagePresentBoxAllConfirm.detailValue.text = mpb.ed.allPresentBoxListData.message;
			// Each opening puts the label back at the same local position, so the text starts from
			// its top again.
			pbpm.dataPagePresentBoxAllConfirm.detailValue.transform.localPosition = new Vector3(0f, 320f);
			pbpm.dataPagePresentBoxAllConfirm.detailValue.autoResizeBoxCollider = true;
			// The collider is on only when the text is at least as tall as the panel's clip
			// region; for example, a label 300 high in a clip 400 high leaves it off.
			if(pbpm.dataPagePresentBoxAllConfirm.detailValue.height < pbpm.dataPagePresentBoxAllConfirm.scrollPanel.baseClipRegion.w)
			{
				pbpm.dataPagePresentBoxAllConfirm.boxCollider.enabled = false;
			}
			else
			{
				pbpm.dataPagePresentBoxAllConfirm.boxCollider.enabled = true;
			}

			// The system collider is switched on here and off again in End, for as long as this
			// dialog is open.
			SingleObject<CommonManager>.instance.pageManager.dataPageCommon.SystemColliderEnable(true);
		}

		public override void End()
		{
			base.End();
			SingleObject<CommonManager>.instance.pageManager.dataPageCommon.SystemColliderEnable(false);
		}

		public override void Update()
		{
			base.Update();
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.PresentBox_AllConfirm == transitMode;
		}
	}

	/// <summary>
	/// Only defers to PageBase, and answers PresentBox_Top just as PagePresentBoxTop does.
	/// </summary>
	private class PagePresentBoxCommon : PageBase
	{
		public PagePresentBoxCommon(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

		public override void Start()
		{
			base.Start();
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
			return TransitMode.PresentBox_Top == transitMode;
		}
	}

	/// <summary>
	/// Dialog data for one box entry: one icon anchor for units and one for items, with the prefabs
	/// used to fill them.
	/// </summary>
	[System.Serializable]
	public class DataPagePresentBoxConfirm : CommonDialogSetting
	{
		public GameObject UnitIconAnchor;
		public GameObject PresentItemIconAnchor;

		public GameObject unitIconPrefab;
		public GameObject unitIconTexturePrefab;
		private UnitIconBase unitIconBase;
		public GameObject presentItemIconPrefab;
		private PresentIconBase presentItemIconBase;

		public UILabel detailLabel;
		[System.NonSerialized] public int originalBodyWidth;	// 本文ラベルの元の幅
		[System.NonSerialized] public int originalBodyHeight;	// 本文ラベルの元の高さ

		/// <summary>
		/// Must run before SetState, which drives both icon objects; PagePresentBoxConfirm calls it
		/// once, in the same block that creates the window.
		/// </summary>
		public void InitIcon()
		{
			unitIconBase = ResourceManager.CreateObject<UnitIconBase>(unitIconPrefab, UnitIconAnchor.transform);
			unitIconBase.iconTexture = ResourceManager.CreateObject<UITexture>(unitIconTexturePrefab, unitIconBase.transform);
			presentItemIconBase = ResourceManager.CreateObject<PresentIconBase>(presentItemIconPrefab, PresentItemIconAnchor.transform);
		}

		/// <summary>
		/// A null entry returns with the dialog unchanged; null title or detail strings are
		/// replaced by empty strings on the passed BoxData object itself.
		/// </summary>
		public void SetState(BoxData _itemData)
		{
			if(_itemData == null) { return; }
			if(_itemData.message_title == null) { _itemData.message_title = string.Empty; }
			if(_itemData.message_detail == null) { _itemData.message_detail = string.Empty; }

			originalBodyWidth = detailLabel.width;
			originalBodyHeight = detailLabel.height;
			// Both anchors are hidden first so that exactly one, unit or item, is shown for this
			// entry.
			UnitIconAnchor.SetActive(false);
			PresentItemIconAnchor.SetActive(false);

			string titleStr = string.Empty;
			string bodyStr = string.Empty;
			Unit unit;

			// Type 1 takes the unit path, where the body starts with the unit's two language
			// lines; any other type shows the item icon without its count and the item's language
			// name.
			if(_itemData.type == 1)
			{
				UnitIconAnchor.SetActive(true);
				unit = ed.GetUnit(_itemData.chara_id);
				unitIconBase.EditUnitData(
					isActive: true
					, isSetOnly: true
					, isDisplayLeaderIcon: false
					, unitData: _itemData
					, is_display_num: false
					, is_display_face_feature: true
				);
				bodyStr = string.Format("{0}\n{1}", ed.GetLanguageData(unit.langId), ed.GetLanguageData(unit.langId2));
			}
			else
			{
				PresentItemIconAnchor.SetActive(true);
				presentItemIconBase.EditItemDataExceptNum(_itemData);
				bodyStr = ed.GetItemLanguage(_itemData);
			}

			string detail_message = _itemData.message_detail;
			// When the network manager holds expired ids that map to known presents, the expiry
			// text replaces the entry's detail. The list is cleared once read, so that text shows
			// on one opening only.
			ulong[] expired_present_ids = ed.nm.GetBoxExpired();
			if (expired_present_ids != null && expired_present_ids.Any())
			{
				BoxData[] expired_present_list = ed.GetPresent(expired_present_ids);
				if (expired_present_list != null && expired_present_list.Any ())
				{
					detail_message = ed.GetItemExpireLanguage(expired_present_list);
				}
				ed.nm.ClearBoxExpired();
			}

			// Body layout: the name, a space, the common_name_463 text directly followed by the
			// count, a blank line, then the detail.
			bodyStr = string.Format("{0} {1}{2}\n\n{3}"
				, bodyStr
				, ed.GetLanguageData("common_name_463"), _itemData.num
				, detail_message
			);

			titleStr = _itemData.message_title;
			// Hands the built strings to the base dialog SetState, with the same OK label as the
			// other dialogs.
			SetState(
				titleStr,
				bodyStr,
				ed.GetLanguageData("common_name_257"),
				null,
				false
				);
		}
	}

	private class PagePresentBoxConfirm : PageBase
	{
		public PagePresentBoxConfirm(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

		private DataPagePresentBoxConfirm pagePresentBoxConfirm { get { return pbpm.dataPagePresentBoxConfirm; } }

		public override void Start()
		{
			base.Start();

			// detailLabel is passed as the body label, and the icons are built in this block so
			// they are created once per window.
			if(pagePresentBoxConfirm.window==null)
			{
				pagePresentBoxConfirm.CreateWindow(
					pbpm.rootPagePresentBoxConfirm,
					pbpm.OnClickPresentBoxConfirmOk,
					null,
					pagePresentBoxConfirm.detailLabel);
				pagePresentBoxConfirm.InitIcon();
			}

			// NOTE  : 本文が隠れるので、座標を調整
			float adjustY = pagePresentBoxConfirm.windowBg.height / 2 + pagePresentBoxConfirm.detailLabel.transform.localPosition.y;

			// adjustY, taken above from the window height before this refresh, is the label's
			// distance from the window's bottom edge.
			pagePresentBoxConfirm.SetState(pbpm.ed.getPresentBoxData);
			pagePresentBoxConfirm.UpdateUI();
			{
				Vector3 pos = pagePresentBoxConfirm.detailLabel.transform.localPosition;
				// This keeps that distance after UpdateUI may change the window height. For
				// example, with height 400 and y -50, adjustY is 150; at a new height of 600, y
				// becomes -300 + 150 = -150.
				pos.y = -pagePresentBoxConfirm.windowBg.height / 2 + adjustY;
				pagePresentBoxConfirm.detailLabel.transform.localPosition = pos;
				SingleObject<CommonManager>.instance.pageManager.dataPageCommon.SystemColliderEnable(true);
			}
		}

		public override void End()
		{
			base.End();
			SingleObject<CommonManager>.instance.pageManager.dataPageCommon.SystemColliderEnable(false);
		}

		public override void Update()
		{
			base.Update();
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.PresentBox_Confirm == transitMode;
		}

		/// <summary>
		/// Entering the mode makes Start rebuild the dialog from the current ed.getPresentBoxData.
		/// </summary>
		public void Open()
		{
			mpb.sm.TransitTo(TransitMode.PresentBox_Confirm);
		}
	}

	[System.Serializable]
	public class DataPagePresentBoxError : CommonDialogSetting
	{

	}

	/// <summary>
	/// Shown for a failed claim; the body names the affected item when ed.getPresentBoxData is set.
	/// </summary>
	private class PagePresentBoxError : PageBase
	{
		public PagePresentBoxError(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

		private DataPagePresentBoxError pagePresentBoxError { get { return pbpm.dataPagePresentBoxError; } }

		public override void Start()
		{
			base.Start();

			if(pagePresentBoxError.window==null)
			{
				pagePresentBoxError.CreateWindow(
					pbpm.rootPagePresentBoxError,
					pbpm.OnClickPresentBoxErrorOk,
					null,
					null);
			}

			string detailStr = CreateBodyText(pbpm.ed.getPresentBoxData);
			pagePresentBoxError.SetState(
				mpb.ed.GetLanguageData("ui_present_0009"),
				detailStr,
				mpb.ed.GetLanguageData("common_name_257"),
				null,
				false);
			pagePresentBoxError.UpdateUI();

			SingleObject<CommonManager>.instance.pageManager.dataPageCommon.SystemColliderEnable(true);
		}

		/// <summary>
		/// A null box gives only the system_272 text; otherwise the system_277 format, filled with
		/// the item name, is added on a second line.
		/// </summary>
		private string CreateBodyText(BoxData box_data)
		{
			string front_message = mpb.ed.GetLanguageData("system_272");

			if (box_data == null)
			{
				return front_message;
			}

			string detail_message = string.Format(mpb.ed.GetLanguageData("system_277"), mpb.ed.GetItemLanguage(box_data));
			return string.Format("{0}\n{1}", front_message, detail_message);
		}

		public override void End()
		{
			base.End();
			SingleObject<CommonManager>.instance.pageManager.dataPageCommon.SystemColliderEnable(false);
		}

		public override void Update()
		{
			base.Update();
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.PresentBox_Error == transitMode;
		}
	}

	private class PagePresentBoxTop : PageBase
	{
		public PagePresentBoxTop(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

		public override void Start()
		{
			base.Start();

			// The old rows are cleared before the request, so none from an earlier visit remain
			// while the reply is awaited.
			pbpm.presentBoxList.ResetListItems ();

			// Only a status accepted by IsConflictResponseOk updates the page; any other reply
			// leaves the list empty.
			mpb.nm.BoxList(
				res => {
					if (NetworkManager.IsConflictResponseOk ((StatusCode)res.status_code))
					{
						// The shown count is capped at 80 and turns red once it reaches 80. For
						// example, 95 boxes shows 80 in red, 80 shows red, and 79 shows white.
						int present_max = 80;  // 上限値

						int present_count = Mathf.Min ((int)mpb.ed.getPresentBoxCount, present_max);  // プレゼントボックスの数
						bool is_over      = present_count >= present_max;  // 上限を超えているか

						pbpm.prensentCount.text    = present_count.ToString ();
						pbpm.prensentCount.color    = is_over ? Color.red : Color.white;  // 上限を超えていたら赤に
						pbpm.prensentCountMax.text = present_max.ToString ();

						// The uncapped count is tested; an empty box opens the no-list dialog,
						// whose close returns to the home scene.
						if (mpb.ed.getPresentBoxCount < 1)
						{
							cm.OpenConfirmDialog (
								CommonManager.ConfirmDialogType.PresentNoList,
								(closeDialog) => {
									closeDialog ();
									mpb.sm.LoadScene (SceneList.SceneHome, TransitMode.Home_Home, false);
								}
							);
						}
						else
						{
							// Rows come from userInfo.boxListData.u_box, oldest received first.
							pbpm.presentBoxList.Initialize (mpb, pbpm.GetSortedPresentBoxData (mpb.ed.userInfo.boxListData.u_box));
							pbpm.presentBoxList.SetActiveScrollBar (true);
							pbpm.presentBoxList.ResetScrollPosition ();
						}
					}
				}
			);
		}

		public override void End()
		{
			base.End();
			// The scroll bar is visible only while this page is active.
			pbpm.presentBoxList.SetActiveScrollBar(false);
		}

		public override void Update()
		{
			base.Update();
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.PresentBox_Top == transitMode;
		}
	}

	/// <summary>
	/// Shared comparison used by GetSortedPresentBoxData.
	/// </summary>
	static System.Comparison<BoxData> cdd = new System.Comparison<BoxData>((BoxData x, BoxData y) => 
	{
		return x.in_date.CompareTo(y.in_date); // 受信日時 昇順
	});

	/// <summary>
	/// A null dictionary gives an empty list. Otherwise the values are copied out and sorted by
	/// in_date, so dictionary order does not matter; entries with equal dates have no set order.
	/// </summary>
	public List<BoxData> GetSortedPresentBoxData(Dictionary<string, BoxData> presentList = null)
	{
		List<BoxData> list = new List<BoxData>();
		if(presentList == null) { return list; }
		foreach(BoxData bd in presentList.Values)
		{
			list.Add(bd);
		}

		list.Sort(cdd);
		return list;
	}

	public override void Awake()
	{
		base.Awake();
		SetParam(SceneList.ScenePresentBox);
	}

	/// <summary>
	/// Waits one frame at a time until common setup is done. The pages are registered before the
	/// fade, and the transition and isReady both wait until the fade callback.
	/// </summary>
	IEnumerator Start()
	{
		while(!SceneManager.isInitializeCommon) { yield return null; }

		pages.AddPage(new PagePresentBoxCommon(this, rootPagePresentBoxCommon));
		pages.AddPage(new PagePresentBoxTop(this, rootPagePresentBoxTop));
		pages.AddPage(new PagePresentBoxConfirm(this, rootPagePresentBoxConfirm));
		pages.AddPage(new PagePresentBoxAllConfirm(this, rootPagePresentBoxAllConfirm));
		pages.AddPage(new PagePresentBoxError(this, rootPagePresentBoxError));

		cm.ConnectClose();
		cm.SceneFadeOut(() => {
			// The start mode is PresentBox_Top unless CheckStartTransitMode picks another from
			// ed.transitParam.
			TransitPage(CheckStartTransitMode(TransitMode.PresentBox_Top, ed.transitParam));
			isReady = true;
		});
	}

	/// <summary>
	/// On enable after common setup, repeats the same fade and start transition as Start; before
	/// setup, Start handles it.
	/// </summary>
	void OnEnable()
	{
		if(SceneManager.isInitializeCommon)
		{
			cm.ConnectClose();
			cm.SceneFadeOut(() => {
				TransitPage(CheckStartTransitMode(TransitMode.PresentBox_Top, ed.transitParam));
				isReady = true;
			});
		}
	}

	/// <summary>
	/// Inspector-assigned dialog data, read by the nested pages through pbpm.
	/// </summary>
	public DataPagePresentBoxAllConfirm dataPagePresentBoxAllConfirm;
	public DataPagePresentBoxConfirm dataPagePresentBoxConfirm;
	public DataPagePresentBoxError dataPagePresentBoxError;

	public Transform rootPagePresentBoxCommon;
	public Transform rootPagePresentBoxTop;
	public Transform rootPagePresentBoxConfirm;
	public Transform rootPagePresentBoxAllConfirm;
	public Transform rootPagePresentBoxError;

	/// <summary>
	/// The scrolling list and the two count labels are filled by the top page when the box list
	/// arrives.
	/// </summary>
	public InfiniteScrollPresentBoxList presentBoxList;
	public UILabel prensentCount;
	public UILabel prensentCountMax;

	public void OnClickAllGetButton()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		ed.allPresentBoxListData = ed.getAllPresentBoxList;

		// With nothing to claim, the claim-all dialog opens at once with the message already
		// built, and no request is sent.
		if (ed.allPresentBoxListData.getList.Count == 0)
		{
			sm.TransitTo(TransitMode.PresentBox_AllConfirm);
		}
		else
		{
			// The claim request carries the snapshot's list; on a failed status nothing happens
			// and the page stays as it is.
			nm.BoxGet(ed.allPresentBoxListData.getList, (Net.CommonData res) => {
				if (NetworkManager.IsConflictResponseOk ((StatusCode)res.status_code))
				{
					// The message is made again without the presents that the reply says had expired.
					ed.allPresentBoxListData = ed.getAllPresentBoxList;
					// Clearing here keeps the single-item confirm, which reads the same expired
					// list, from reporting these presents later.
					ed.nm.ClearBoxExpired();
					sm.TransitTo (TransitMode.PresentBox_AllConfirm);
				}
			});
		}
	}

	/// <summary>
	/// All three OK handlers return to PresentBox_Top, whose Start asks the server for the list
	/// again.
	/// </summary>
	public void OnClickPresentBoxConfirmOk()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		sm.TransitTo(TransitMode.PresentBox_Top);
	}

	public void OnClickPresentBoxAllConfirmOk()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		sm.TransitTo(TransitMode.PresentBox_Top);
	}

	public void OnClickPresentBoxErrorOk()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
		sm.TransitTo(TransitMode.PresentBox_Top);
	}
}

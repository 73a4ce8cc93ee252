/*
 * Runs the character mix screen. Once common initialization is done, it registers a top page and
 * two confirmation pages, fades the scene in and moves to the starting transit mode. The start
 * button runs a chain of checks: level, favorite, ability, plus values, luck and rare materials.
 * Each check takes success and failure callbacks, so a step runs only from the previous step's
 * success callback and a decline goes back to Mix_Top. The confirmation pages keep what Open
 * receives in a data object, transit to their own mode, and pass it to the matching dialog under
 * cm.pageManager when they start. The last step sends the growth request to the network manager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Net;
using UnityEngine;

public class MixPageManager : ManagerPageBase
{
	/// <summary>
	/// Root transforms handed to the top, rare-confirm and favorite-confirm pages when Start builds
	/// them.
	/// </summary>
	public Transform rootPageMixTop;
	public Transform rootPagePageMixRareConfirm;
	public Transform rootPagePageMixFavoriteConfirm;
	public PageMixTop pageMixTop;
	public PageMixRareConfirm pageMixRareConfirm;
	public PageMixFavoriteConfirm pageMixFavoriteConfirm;
	/// <summary>
	/// Set by MixStart when the growth request is sent and cleared only by OnEnable; while it is
	/// set, OnClickSelectMaterialCharas ignores clicks.
	/// </summary>
	private bool mixStart;
	public MixPageManager.DataPageMixFavoriteConfirm dataPageMixFavoriteConfirm;
	public MixPageManager.DataPageMixRareConfirm dataPageMixRareConfirm;
	/// <summary>
	/// Scene references for the top page; PageMixTop reads them through its _dataPageMixTop
	/// property.
	/// </summary>
	public MixPageManager.DataPageMixTop dataPageMixTop;

	public override void Awake()
	{
		base.Awake();
		this.SetParam(SceneList.SceneMix);
	}

	/// <summary>
	/// Yields one frame at a time until SceneManager.isInitializeCommon is set, then registers the
	/// pages before starting the fade, so they exist when the fade callback transits.
	/// </summary>
	private IEnumerator Start()
	{
		while (!SceneManager.isInitializeCommon)
		{
			yield return null;
		}
		this.pages.AddPage(this.pageMixTop = new MixPageManager.PageMixTop(this, this.rootPageMixTop));
		this.pages.AddPage(this.pageMixRareConfirm = new MixPageManager.PageMixRareConfirm(this, this.rootPagePageMixRareConfirm));
		this.pages.AddPage(this.pageMixFavoriteConfirm = new MixPageManager.PageMixFavoriteConfirm(this, this.rootPagePageMixFavoriteConfirm));
		this.cm.ConnectClose();
		// TransitPage and isReady run only once the fade completes; the mode comes from
		// CheckStartTransitMode given Mix_Top and ed.transitParam.
		this.cm.SceneFadeOut(delegate
		{
			this.TransitPage(base.CheckStartTransitMode(TransitMode.Mix_Top, this.ed.transitParam));
			this.isReady = true;
		});
		yield break;
	}

	/// <summary>
	/// On every enable this clears mixStart and the telop suppression that MixStart sets. When
	/// common init is already done it repeats Start's close, fade and transit, so the scene lands
	/// on its start page again.
	/// </summary>
	private void OnEnable()
	{
		this.mixStart = false;
		this.ed.isDisableTelop = false;
		if (SceneManager.isInitializeCommon)
		{
			this.cm.ConnectClose();
			this.cm.SceneFadeOut(delegate
			{
				this.TransitPage(base.CheckStartTransitMode(TransitMode.Mix_Top, this.ed.transitParam));
				this.isReady = true;
			});
		}
	}

	public void OnClickChangeButton()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		this.sm.LoadScene(SceneList.SceneUnit, TransitMode.Unit_MixSelect, false, false, null);
	}

	public void OnClickMaterialAllClearButton()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		// Clears every selected material, then UpdateParam redraws the top page and re-evaluates
		// the start button's gray-out; this needs the top page's Start to have run first.
		this.ed.ClearAllSelectCharaData();
		this.pageMixTop.UpdateParam();
	}

	public void OnClickSelectMaterialCharas()
	{
		if (this.mixStart)
		{
			return;
		}
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		this.sm.LoadScene(SceneList.SceneUnit, TransitMode.Unit_MixAddMulti, false, false, null);
	}

	/// <summary>
	/// Plays the select sound again. When any favorite is selected it opens the favorite
	/// confirmation, whose single callback closes it and transits to Mix_Top, and returns false,
	/// which ends OnClickMixStartButton's chain. With an empty list it returns true.
	/// </summary>
	private bool CheckFavoriteChara()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		List<ulong> selectFavoriteCharas = this.ed.GetSelectFavoriteCharas();
		if (selectFavoriteCharas.Count > 0)
		{
			this.pageMixFavoriteConfirm.Open(selectFavoriteCharas, this.ed.GetLanguageData("common_name_248"), this.ed.GetLanguageData("system_560"), delegate
			{
				this.cm.pageManager.pageMixFavoriteConfirm.Close();
				this.sm.TransitTo(TransitMode.Mix_Top, false, false);
			});
			return false;
		}
		return true;
	}

	/// <summary>
	/// Shows the rare confirmation when _charas is non-empty, continuing with _successed on yes and
	/// _failed on no; an empty list calls _successed at once.
	/// </summary>
	private bool CheckSelectRareChara(List<CharaMaterialData> _charas, Action _successed, Action _failed)
	{
		bool result = true;
		if (_charas.Count > 0)
		{
			string title = this.ed.GetLanguageData("common_name_248");
			// The same 3 that OnClickMixStartButton passes to GetSelectRareMaterials is formatted
			// into the message.
			string body = string.Format(this.ed.GetLanguageData("system_791"), 3u);
			this.pageMixRareConfirm.Open(_charas, title, body, delegate
			{
				_successed();
			}, delegate
			{
				result = false;
				_failed();
			});
		}
		else
		{
			_successed();
		}
		// result changes only if the no callback runs before Open returns; the caller returns on
		// either value, so the flow depends on the callbacks alone.
		return result;
	}

	/// <summary>
	/// With no selected character this returns false without calling either callback, which halts
	/// the chain with no dialog.
	/// </summary>
	private bool CheckCharaAbilityMax(Action _successed, Action _failed)
	{
		if (this.ed.selectCharaData == null)
		{
			return false;
		}
		bool result = true;
		bool flag = this.ed.IsAbilityMax(this.ed.selectCharaData.chara_no);
		// &= on bool does not short-circuit, so IsOverAbilityValue runs even when IsAbilityMax is
		// false; the dialog opens only when both are true.
		flag &= this.ed.IsOverAbilityValue(this.ed.selectCharaData.chara_no);
		if (flag)
		{
			// Yes runs the dialog's own close action and then _successed; no clears result, closes
			// the dialog and calls _failed. The level and luck checks follow the same pattern.
			this.cm.OpenCommonDialog(CommonManager.CommonDialogType.AbilityMaxCharaMixConfirmation, delegate(Action yesDialog)
			{
				yesDialog.Invoke();
				_successed();
			}, delegate(Action noDialog)
			{
				result = false;
				noDialog.Invoke();
				_failed();
			}, new object[0]);
		}
		else
		{
			_successed();
		}
		return result;
	}

	/// <summary>
	/// Same shape as CheckCharaAbilityMax but driven by IsLevelMax alone; as the first step of the
	/// chain, a null selectCharaData stops the whole mix start here.
	/// </summary>
	private bool CheckCharaLevelMax(Action _successed, Action _failed)
	{
		if (this.ed.selectCharaData == null)
		{
			return false;
		}
		bool result = true;
		bool flag = this.ed.IsLevelMax(this.ed.selectCharaData.chara_no);
		if (flag)
		{
			this.cm.OpenCommonDialog(CommonManager.CommonDialogType.LvMaxCharaMixConfirmation, delegate(Action yesDialog)
			{
				yesDialog.Invoke();
				_successed();
			}, delegate(Action noDialog)
			{
				result = false;
				noDialog.Invoke();
				_failed();
			}, new object[0]);
		}
		else
		{
			_successed();
		}
		return result;
	}

	/// <summary>
	/// Chooses among eight outcomes from flag, flag2 and flag4. With none set it continues at once;
	/// each single flag and each pair has its own dialog type. For example, flag and flag4 set with
	/// flag2 clear selects HpSpeedMaxCharaMixConfirmation. These dialogs open through
	/// OpenCustumDialog rather than OpenCommonDialog.
	/// </summary>
	private bool CheckCharaPlusMax(Action _successed, Action _failed)
	{
		if (this.ed.selectCharaData == null)
		{
			return false;
		}
		bool result = true;
		bool flag;
		bool flag2;
		bool flag3;
		bool flag4;
		this.ed.IsOverPlusValue(this.ed.selectCharaData.chara_no, out flag, out flag2, out flag3, out flag4);
		if (!flag && !flag2 && !flag4)
		{
			_successed();
		}
		else if (flag && !flag2 && !flag4)
		{
			this.cm.OpenCustumDialog(CommonManager.CommonDialogType.HpMaxCharaMixConfirmation, delegate(Action yesDialog)
			{
				yesDialog.Invoke();
				_successed();
			}, delegate(Action noDialog)
			{
				result = false;
				noDialog.Invoke();
				_failed();
			}, new object[0]);
		}
		else if (!flag && flag2 && !flag4)
		{
			this.cm.OpenCustumDialog(CommonManager.CommonDialogType.PowerMaxCharaMixConfirmation, delegate(Action yesDialog)
			{
				yesDialog.Invoke();
				_successed();
			}, delegate(Action noDialog)
			{
				result = false;
				noDialog.Invoke();
				_failed();
			}, new object[0]);
		}
		else if (!flag && !flag2 && flag4)
		{
			this.cm.OpenCustumDialog(CommonManager.CommonDialogType.SpeedMaxCharaMixConfirmation, delegate(Action yesDialog)
			{
				yesDialog.Invoke();
				_successed();
			}, delegate(Action noDialog)
			{
				result = false;
				noDialog.Invoke();
				_failed();
			}, new object[0]);
		}
		else if (flag && flag2 && !flag4)
		{
			this.cm.OpenCustumDialog(CommonManager.CommonDialogType.HpPowerMaxCharaMixConfirmation, delegate(Action yesDialog)
			{
				yesDialog.Invoke();
				_successed();
			}, delegate(Action noDialog)
			{
				result = false;
				noDialog.Invoke();
				_failed();
			}, new object[0]);
		}
		else if (flag && !flag2 && flag4)
		{
			this.cm.OpenCustumDialog(CommonManager.CommonDialogType.HpSpeedMaxCharaMixConfirmation, delegate(Action yesDialog)
			{
				yesDialog.Invoke();
				_successed();
			}, delegate(Action noDialog)
			{
				result = false;
				noDialog.Invoke();
				_failed();
			}, new object[0]);
		}
		else if (!flag && flag2 && flag4)
		{
			this.cm.OpenCustumDialog(CommonManager.CommonDialogType.PowerSpeedMaxCharaMixConfirmation, delegate(Action yesDialog)
			{
				yesDialog.Invoke();
				_successed();
			}, delegate(Action noDialog)
			{
				result = false;
				noDialog.Invoke();
				_failed();
			}, new object[0]);
		}
		else
		{
			// Reached only when flag, flag2 and flag4 are all true, since every other combination
			// is matched above.
			this.cm.OpenCustumDialog(CommonManager.CommonDialogType.PlusMaxCharaMixConfirmation, delegate(Action yesDialog)
			{
				yesDialog.Invoke();
				_successed();
			}, delegate(Action noDialog)
			{
				result = false;
				noDialog.Invoke();
				_failed();
			}, new object[0]);
		}
		return result;
	}

	/// <summary>
	/// Same pattern as CheckCharaAbilityMax, using IsLuckMax and IsOverLuck.
	/// </summary>
	private bool CheckCharaLuckMax(Action _successed, Action _failed)
	{
		if (this.ed.selectCharaData == null)
		{
			return false;
		}
		bool result = true;
		bool flag = this.ed.IsLuckMax(this.ed.selectCharaData.chara_no);
		flag &= this.ed.IsOverLuck(this.ed.selectCharaData.chara_no);
		if (flag)
		{
			this.cm.OpenCommonDialog(CommonManager.CommonDialogType.LuckMaxCharaMixConfirmation, delegate(Action yesDialog)
			{
				yesDialog.Invoke();
				_successed();
			}, delegate(Action noDialog)
			{
				result = false;
				noDialog.Invoke();
				_failed();
			}, new object[0]);
		}
		else
		{
			_successed();
		}
		return result;
	}

	/// <summary>
	/// Runs the checks in order: level max, favorite, ability max, plus values, luck max, rare
	/// materials, then MixStart. Each later check starts inside the previous one's success
	/// callback, so an open dialog pauses the chain until it is answered. Every failure callback
	/// closes the rare confirmation page under cm.pageManager and transits to Mix_Top.
	/// </summary>
	public void OnClickMixStartButton()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		if (!this.CheckCharaLevelMax(delegate
		{
			// The favorite check takes no callbacks; a false return ends the chain, and its own
			// dialog handles the way back.
			if (!this.CheckFavoriteChara())
			{
				return;
			}
			if (!this.CheckCharaAbilityMax(delegate
			{
				if (!this.CheckCharaPlusMax(delegate
				{
					if (!this.CheckCharaLuckMax(delegate
					{
						// The rare materials are fetched only here, after every earlier dialog has
						// been accepted.
						List<CharaMaterialData> selectRareMaterials = this.ed.GetSelectRareMaterials(3u);
						if (this.CheckSelectRareChara(selectRareMaterials, delegate
						{
							this.MixStart();
						}, delegate
						{
							this.cm.pageManager.pageMixRareConfirm.Close();
							this.sm.TransitTo(TransitMode.Mix_Top, false, false);
						}))
						{
							// Both branches return, so the check's result does not change the flow
							// here; the same holds for each enclosing if.
							return;
						}
						return;
					}, delegate
					{
						this.cm.pageManager.pageMixRareConfirm.Close();
						this.sm.TransitTo(TransitMode.Mix_Top, false, false);
					}))
					{
						return;
					}
					return;
				}, delegate
				{
					this.cm.pageManager.pageMixRareConfirm.Close();
					this.sm.TransitTo(TransitMode.Mix_Top, false, false);
				}))
				{
					return;
				}
			}, delegate
			{
				this.cm.pageManager.pageMixRareConfirm.Close();
				this.sm.TransitTo(TransitMode.Mix_Top, false, false);
			}))
			{
				return;
			}
		}, delegate
		{
			this.cm.pageManager.pageMixRareConfirm.Close();
			this.sm.TransitTo(TransitMode.Mix_Top, false, false);
		}))
		{
			return;
		}
	}

	/// <summary>
	/// Marks the mix as started, which blocks material reselection and sets isDisableTelop. It then
	/// sends CharaGrowth with the base character, the selected character and material numbers, the
	/// mix cost and the camp growth ids.
	/// </summary>
	public void MixStart()
	{
		this.mixStart = true;
		this.ed.isDisableTelop = true;
		List<uint> list = new List<uint>();
		foreach (GrowthCampData growthCampData in this.nm.startUpData.m_camp_growth.Values)
		{
			// Null entries in m_camp_growth are skipped; the rest add their camp_growth_id in the
			// enumeration order of Values.
			if (growthCampData != null)
			{
				list.Add(growthCampData.camp_growth_id);
			}
		}
		this.nm.CharaGrowth(this.ed.selectCharaData.chara_no, this.ed.selectCharaNoList.ToArray(), this.ed.selectMaterialNoList, this.ed.getMixCost, list.ToArray(), delegate(CommonData res)
		{
			// Loads the unit detail scene in UnitDetail_Mix_UXView only when the status passes
			// IsConflictResponseOk; otherwise nothing happens and mixStart stays set.
			if (NetworkManager.IsConflictResponseOk((StatusCode)res.status_code))
			{
				this.sm.LoadScene(SceneList.SceneUnitDetail, TransitMode.UnitDetail_Mix_UXView, false, false, null);
			}
		});
	}

	/// <summary>
	/// Holds what PageMixFavoriteConfirm.Open receives until the page's Start passes it to the
	/// dialog.
	/// </summary>
	public class DataPageMixFavoriteConfirm
	{
		public List<ulong> charas = new List<ulong>();
		public string title = string.Empty;
		public string body = string.Empty;
		public Action callback;
	}

	/// <summary>
	/// Page active only in Mix_FavoriteConfirm. Start dereferences MixFavoriteConfirm, which only
	/// Open assigns, so the page must be reached through Open.
	/// </summary>
	[Serializable]
	public class PageMixFavoriteConfirm : PageBase
	{
		public MixPageManager.DataPageMixFavoriteConfirm MixFavoriteConfirm { get; set; }

		public PageMixFavoriteConfirm(ManagerPageBase mpb, Transform root) : base(mpb, root)
		{
		}

		public override void Start()
		{
			base.Start();
			// The stored callback runs before the close action handed in; for CheckFavoriteChara
			// that callback itself closes the dialog and transits to Mix_Top.
			this.mpb.cm.pageManager.pageMixFavoriteConfirm.Open(this.MixFavoriteConfirm.charas, this.MixFavoriteConfirm.title, this.MixFavoriteConfirm.body, delegate(Action closeDialog)
			{
				this.MixFavoriteConfirm.callback();
				closeDialog();
			});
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
			return TransitMode.Mix_FavoriteConfirm == transitMode;
		}

		/// <summary>
		/// Each call replaces the data object before transiting, so a second Open overwrites the
		/// first one's text and callback.
		/// </summary>
		public void Open(List<ulong> _charas, string _title, string _body, Action _callback)
		{
			this.MixFavoriteConfirm = new MixPageManager.DataPageMixFavoriteConfirm();
			this.MixFavoriteConfirm.charas = _charas;
			this.MixFavoriteConfirm.title = _title;
			this.MixFavoriteConfirm.body = _body;
			this.MixFavoriteConfirm.callback = _callback;
			this.mpb.sm.TransitTo(TransitMode.Mix_FavoriteConfirm, false, false);
		}

		/// <summary>
		/// Overrides without calling base: it records isOn, clears prevTween and pushes the state
		/// onto each tween when the list exists.
		/// </summary>
		protected override void OnChange(bool isOn)
		{
			this.isOn = isOn;
			this.prevTween = false;
			if (this.tweens != null)
			{
				foreach (Tween tween in this.tweens)
				{
					tween.isOn = this.isOn;
				}
			}
		}
	}

	/// <summary>
	/// Holds what PageMixRareConfirm.Open receives until the page's Start passes it to the dialog.
	/// </summary>
	public class DataPageMixRareConfirm
	{
		public List<CharaMaterialData> charas = new List<CharaMaterialData>();
		public string title = string.Empty;
		public string body = string.Empty;
		public Action yesCallback;
		public Action noCallback;
	}

	/// <summary>
	/// Rare-material counterpart of PageMixFavoriteConfirm, with separate yes and no callbacks;
	/// each wrapper runs the stored callback before the close action it is handed.
	/// </summary>
	[Serializable]
	public class PageMixRareConfirm : PageBase
	{
		public MixPageManager.DataPageMixRareConfirm MixRareConfirm { get; set; }

		public PageMixRareConfirm(ManagerPageBase mpb, Transform root) : base(mpb, root)
		{
		}

		public override void Start()
		{
			base.Start();
			this.mpb.cm.pageManager.pageMixRareConfirm.Open(this.MixRareConfirm.charas, this.MixRareConfirm.title, this.MixRareConfirm.body, delegate(Action closeDialogYes)
			{
				this.MixRareConfirm.yesCallback();
				closeDialogYes();
			}, delegate(Action closeDialogNo)
			{
				this.MixRareConfirm.noCallback();
				closeDialogNo();
			});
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
			return TransitMode.Mix_RareConfirm == transitMode;
		}

		public void Open(List<CharaMaterialData> _charas, string _title, string _body, Action _yesCallback, Action _noCallback)
		{
			this.MixRareConfirm = new MixPageManager.DataPageMixRareConfirm();
			this.MixRareConfirm.charas = _charas;
			this.MixRareConfirm.title = _title;
			this.MixRareConfirm.body = _body;
			this.MixRareConfirm.yesCallback = _yesCallback;
			this.MixRareConfirm.noCallback = _noCallback;
			this.mpb.sm.TransitTo(TransitMode.Mix_RareConfirm, false, false);
		}

		protected override void OnChange(bool isOn)
		{
			this.isOn = isOn;
			this.prevTween = false;
			if (this.tweens != null)
			{
				foreach (Tween tween in this.tweens)
				{
					tween.isOn = this.isOn;
				}
			}
		}
	}

	[Serializable]
	public class DataPageMixTop
	{
		public Transform unitDetailAnchor;
		public GameObject unitDetailPrefab;
		public GameObject unitDetailMixPrefab;
		public MixMaterialBoard mixMaterialBoard;
		public CommonButtonSetting CbsMixStartButton;
		public UILabel ButtonLabel;
	}

	/// <summary>
	/// Counts as on for Mix_Top and both confirmation modes, so it stays on while either
	/// confirmation page is shown.
	/// </summary>
	[Serializable]
	public class PageMixTop : PageBase
	{
		private UnitDetailInfo unitDetailObject;
		private static Action cbo;

		public MixPageManager.DataPageMixTop _dataPageMixTop
		{
			get
			{
				return this.mxpm.dataPageMixTop;
			}
		}

		public PageMixTop(ManagerPageBase mpb, Transform root) : base(mpb, root)
		{
		}

		public override void Start()
		{
			base.Start();
			// The unit detail view is created once under the anchor and reused on later starts;
			// UpdateParam uses it, so UpdateParam must not run before the first Start.
			if (this.unitDetailObject == null)
			{
				this.unitDetailObject = ResourceManager.CreateObject<UnitDetailInfo>(this._dataPageMixTop.unitDetailPrefab, this._dataPageMixTop.unitDetailAnchor);
			}
			this.UpdateParam();
		}

		/// <summary>
		/// Resets mix result data, re-initializes the detail view with the selected character in
		/// Mix mode and the material board, then sets the start button's gray-out. Clicking the
		/// detail icon reopens the unit scene in Unit_MixSelect.
		/// </summary>
		public void UpdateParam()
		{
			this.mpb.ed.ResetMixResultData();
			this.unitDetailObject.Initialize(this.mpb.ed.selectCharaData, this._dataPageMixTop.unitDetailMixPrefab, UnitDetailInfo.UnitDetailType.Mix);
			this.unitDetailObject.SetIconClickCallBack(true, delegate
			{
				SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneUnit, TransitMode.Unit_MixSelect, false, false, null);
			}, true);
			this._dataPageMixTop.mixMaterialBoard.Initialize();
			// Grayed out when no character is selected or coins are below the cost: 900 coins
			// against a cost of 1000 grays it, while exactly 1000 leaves it enabled.
			if (this.mpb.ed.selectCharaList.Count == 0 || this.mpb.ed.getPlayerCoin < this.mpb.ed.getMixCost)
			{
				this._dataPageMixTop.CbsMixStartButton.ChangeGrayOutMode(true);
			}
			else
			{
				this._dataPageMixTop.CbsMixStartButton.ChangeGrayOutMode(false);
			}
		}

		public override void Update()
		{
			base.Update();
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return transitMode == TransitMode.Mix_Top || transitMode == TransitMode.Mix_RareConfirm || TransitMode.Mix_FavoriteConfirm == transitMode;
		}
	}
}

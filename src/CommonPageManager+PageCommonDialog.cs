/*
 * Dialog pages that share one open and close flow. Each subclass supplies its CommonDialogSetting
 * and transit mode, fills in texts and callbacks with SetState, then calls OpenDialog. OpenDialog
 * builds the window once, binds the back key and transits to the page's mode. A page is on only
 * while the manager's mode equals its own, and Start and End toggle the system collider. The
 * button handlers clear the back key, play a sound and pass Close on to the setting, and closing
 * returns to Common_In.
 */
using UnityEngine;

public partial class CommonPageManager
{
	/// <summary>
	/// 共通ダイアログ1枚分のページ
	/// 自分の遷移モードの間だけ開き、開いている間は後ろの画面のタッチを止める。
	/// ボタンの処理には閉じる処理(Close)を渡す。
	/// </summary>
	public abstract class PageCommonDialog : PageBase
	{
		readonly TransitMode mode;

		public PageCommonDialog(ManagerPageBase mpb, Transform root, TransitMode _mode) : base(mpb, root)
		{
			mode = _mode;
		}

		/// <summary>このページのダイアログ設定</summary>
		protected abstract CommonDialogSetting dialog { get; }

		public override void Start()
		{
			base.Start();

			// 他の遷移画面などでディスアクティブされているので
			cpm.dataPageCommon.SystemColliderEnable(true);
		}

		public override void End()
		{
			base.End();

			// 他の遷移画面でアクティブされるかもしれないので
			cpm.dataPageCommon.SystemColliderEnable(false);
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return mode == transitMode;
		}

		/// <summary>
		/// ウィンドウが無ければ生成し、文言を反映して開く。
		/// バックキーは2ボタンならいいえ、1ボタンならはい扱い。
		/// </summary>
		protected void OpenDialog(bool _isTwoButton, bool _isCloseNowPage)
		{
			if (dialog.window == null)
			{
				// The window is built only on the first open, so the handlers passed here are the
				// ones given at that time and stay for the life of the page.
				dialog.CreateWindow(root, OnClickYes, _isTwoButton ? OnClickNo : (System.Action)null);
			}

			// 開いた後に前の画面をボタン無効化しておきたい場合は前の画面を強制アウト
			if (_isCloseNowPage)
			{
				// This runs before UpdateUI and before this page's own transit, so the page
				// underneath is already out of its mode when the dialog appears.
				mpb.sm.GetNowSceneCache().TransitPage(TransitMode.Transit_NONE);
			}

			// UpdateUI comes after any window creation, so the texts stored by SetState reach a
			// window that was just built.
			dialog.UpdateUI();

			if (_isTwoButton)
			{
				SingleObject<SceneManager>.instance.SetBackKeyCallback(OnClickNo);
			}
			else
			{
				SingleObject<SceneManager>.instance.SetBackKeyCallback(OnClickYes);
			}

			// The page's mode is set last, after the window, its texts and the back key are all
			// ready.
			mpb.TransitPage(mode);
		}

		// ダイアログを閉じる
		public void Close()
		{
			// Common_In does not match any dialog's mode, so after this transit isOnTransitMode is
			// false for the page.
			mpb.TransitPage(TransitMode.Common_In);
		}

		protected virtual void OnClickYes()
		{
			// The back key is cleared first, so it no longer points at this dialog while the
			// handler and the caller's callback run.
			SingleObject<SceneManager>.instance.ClearBackKeyCallback();
			SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, mpb.ed.getSEVolume);
			// Close is handed on here rather than called; the callbacks set in the Open methods
			// receive it as closeDialog and decide when to call it.
			dialog.OnClickYes(Close);
		}

		protected virtual void OnClickNo()
		{
			SingleObject<SceneManager>.instance.ClearBackKeyCallback();
			SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_CANCEL_AUDIO, mpb.ed.getSEVolume);
			dialog.OnClickNo(Close);
		}
	}

	/// <summary>1ボタンの確認ダイアログ</summary>
	public class PageConfirmDialogWindow : PageCommonDialog
	{
		public PageConfirmDialogWindow(ManagerPageBase mpb, Transform root) : base(mpb, root, TransitMode.Common_ConfirmDialogWindow) {}

		protected override CommonDialogSetting dialog { get { return cpm.dataPageConfirmDialogWindow; } }

		// ダイアログ設定して開く
		public void Open(string _title, string _body, string _button, System.Action<System.Action> _callback, bool _isCloseNowPage = false, CommonButtonSetting.ButtonType _buttonType = CommonButtonSetting.ButtonType.orange)
		{
			dialog.SetState(_title, _body, _button, _callback, false);
			// The window is created here, ahead of OpenDialog, because the button type must be set
			// on an existing button; OpenDialog then finds the window and does not build it again.
			if (dialog.window == null)
			{
				dialog.CreateWindow(root, OnClickYes);
			}
			// A window with no buttons skips the button type change.
			if (dialog.window.buttons.Length > 0)
			{
				dialog.window.buttons[0].setting.SetButtonType(_buttonType);
			}
			OpenDialog(false, _isCloseNowPage);
		}
	}

	/// <summary>枠付きの1ボタン確認ウィンドウ</summary>
	public class PageConfirmFrameWindow : PageCommonDialog
	{
		public PageConfirmFrameWindow(ManagerPageBase mpb, Transform root) : base(mpb, root, TransitMode.Common_ConfirmFrameWindow) {}

		protected override CommonDialogSetting dialog { get { return cpm.dataPageConfirmFrameWindow; } }

		public void Open(string _title, string _body, string _button, System.Action<System.Action> _callback, bool _isCloseNowPage = false)
		{
			dialog.SetState(_title, _body, _button, _callback, false);
			OpenDialog(false, _isCloseNowPage);
		}
	}

	/// <summary>枠付きの はい・いいえ ウィンドウ</summary>
	public class PageFrameWindow : PageCommonDialog
	{
		public PageFrameWindow(ManagerPageBase mpb, Transform root) : base(mpb, root, TransitMode.Common_FrameWindow) {}

		protected override CommonDialogSetting dialog { get { return cpm.dataPageFrameWindow; } }

		public void Open(string _title, string _body, string _yesButton, string _noButton, System.Action<System.Action> _yesCallback, System.Action<System.Action> _noCallback, bool _isCloseNowPage = false, bool _isAutoClose = false)
		{
			// Only this page passes _isAutoClose through to the setting; every other page passes
			// false.
			dialog.SetState(_title, _body, _yesButton, _noButton, _yesCallback, _noCallback, _isAutoClose);
			OpenDialog(true, _isCloseNowPage);
		}
	}

	/// <summary>はい・いいえ のダイアログ</summary>
	public class PageDialogWindow : PageCommonDialog
	{
		public PageDialogWindow(ManagerPageBase mpb, Transform root) : base(mpb, root, TransitMode.Common_DialogWindow) {}

		protected override CommonDialogSetting dialog { get { return cpm.dataPageDialogWindow; } }

		public void Open(string _title, string _body, string _yesButton, string _noButton, System.Action<System.Action> _yesCallback, System.Action<System.Action> _noCallback, bool _isCloseNowPage = false)
		{
			dialog.SetState(_title, _body, _yesButton, _noButton, _yesCallback, _noCallback, false);
			OpenDialog(true, _isCloseNowPage);
		}
	}

	/// <summary>
	/// 通常のダイアログが開いている時に重ねて開く はい・いいえ のダイアログ
	/// </summary>
	public class PageCustumDialogWindow : PageCommonDialog
	{
		public PageCustumDialogWindow(ManagerPageBase mpb, Transform root) : base(mpb, root, TransitMode.Common_CustumDialogWindow) {}

		protected override CommonDialogSetting dialog { get { return cpm.dataPageCustumDialogWindow; } }

		public void OpenCustum(string _title, string _body, string _yesButton, string _noButton, System.Action<System.Action> _yesCallback, System.Action<System.Action> _noCallback)
		{
			dialog.SetState(_title, _body, _yesButton, _noButton, _yesCallback, _noCallback, false);
			// _isCloseNowPage is always false here, so the dialog underneath keeps its mode while
			// this one is open.
			OpenDialog(true, false);
		}
	}

	/// <summary>規約の確認ダイアログ(1ボタン)</summary>
	public class PageAgreementConfirm : PageCommonDialog
	{
		public PageAgreementConfirm(ManagerPageBase mpb, Transform root) : base(mpb, root, TransitMode.Common_AgreementConfirm) {}

		protected override CommonDialogSetting dialog { get { return cpm.dataPageAgreementConfirm; } }

		public void Open(System.Action<System.Action> _callback, string _title, bool _isCloseNowPage)
		{
			// The body is empty, and the button text comes from a fixed language key.
			dialog.SetState(_title, string.Empty, mpb.ed.GetLanguageData("common_name_372"), _callback, false);
			OpenDialog(false, _isCloseNowPage);
		}
	}

	/// <summary>規約の本文を見せるダイアログ。OK で閉じてから _callback</summary>
	public class PageAgreement : PageCommonDialog
	{
		public PageAgreement(ManagerPageBase mpb, Transform root) : base(mpb, root, TransitMode.Common_Agreement) {}

		protected override CommonDialogSetting dialog { get { return cpm.dataPageAgreement; } }

		public void Open(string _text, System.Action _callback)
		{
			dialog.SetState(string.Empty, _text, mpb.ed.GetLanguageData("common_name_372"), (closeDialog) =>
			{
				closeDialog();
				if (_callback != null)
				{
					_callback();
				}
			}, false);
			OpenDialog(false, false);
		}
	}

	/// <summary>ミッションのマップギミックの説明を並べるダイアログ</summary>
	public class PageRoomGimmickWindow : PageCommonDialog
	{
		public PageRoomGimmickWindow(ManagerPageBase mpb, Transform root) : base(mpb, root, TransitMode.Common_RoomGimmickWindow) {}

		protected override CommonDialogSetting dialog { get { return cpm.dataPageRoomGimmickWindow; } }

		public void Open(uint _missionId)
		{
			var ed = mpb.ed;
			System.Text.StringBuilder body = new System.Text.StringBuilder();
			System.Collections.Generic.List<int> gimmickIds;
			// A mission with no gimmick list gives an empty body, but the dialog still opens.
			if (ed.mapGimmickListData.TryGetValue(_missionId, out gimmickIds))
			{
				var gimmicks = ed.GetGimmickDataList();
				foreach (int gimmickId in gimmickIds)
				{
					// Find returns the first entry whose typeId matches. Ids with no data are
					// skipped, and an id listed twice shows its entry twice.
					GimmickData gimmick = gimmicks.Find(g => g.typeId == gimmickId);
					if (gimmick == null)
					{
						continue;
					}
					// Entries are separated by a blank line, each written as title then text; two
					// gimmicks A and B give "A\nTextA\n\nB\nTextB".
					if (body.Length > 0)
					{
						body.Append("\n\n");
					}
					body.Append(ed.GetLanguageData(gimmick.titleLangId)).Append("\n").Append(ed.GetLanguageData(gimmick.textLangId));
				}
			}
			dialog.SetState(string.Empty, body.ToString(), ed.GetLanguageData("common_name_449"), null, false);
			OpenDialog(false, false);
		}
	}

	/// <summary>並べ替え・絞り込みのウィンドウ。決定で閉じた時だけ決定の処理を呼ぶ</summary>
	public class PageCommonSortFilterWindow : PageCommonDialog
	{
		public PageCommonSortFilterWindow(ManagerPageBase mpb, Transform root) : base(mpb, root, TransitMode.Common_SortFilterWindow) {}

		protected override CommonDialogSetting dialog { get { return cpm.dataPageCommonSortFilterWindow; } }

		System.Action decisionCallback;

		public void Open(System.Action _decisionCallback)
		{
			decisionCallback = _decisionCallback;
			dialog.SetState(string.Empty, string.Empty, mpb.ed.GetLanguageData("ui_other_0053"), mpb.ed.GetLanguageData("ui_other_0052"),
				(closeDialog) => Close(true), (closeDialog) => Close(false), false);
			OpenDialog(true, false);
		}

		public void Close(bool _isDecision)
		{
			// The callback is taken and cleared before closing, so it runs at most once per Open
			// and only after the transit to Common_In.
			System.Action callback = decisionCallback;
			decisionCallback = null;
			Close();
			if (_isDecision && callback != null)
			{
				callback();
			}
		}
	}
}

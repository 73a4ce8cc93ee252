/*
 * Turns an info string and a reward list into one body text and shows it in the common one-button
 * dialog. The button callback closes the dialog before running the caller's action, and OnClickOk
 * sends outside calls down the same yes path.
 */
using UnityEngine;
using System.Collections.Generic;
using Net;

public partial class CommonPageManager
{
	/// <summary>
	/// 購入やガチャで付いてきた報酬を知らせるダイアログ。OK で閉じてから呼び出し元の処理を呼ぶ。
	/// </summary>
	public class PagePaymentItem : PageCommonDialog
	{
		public PagePaymentItem(ManagerPageBase mpb, Transform root) : base(mpb, root, TransitMode.Common_PaymentItem) {}

		protected override CommonDialogSetting dialog { get { return cpm.dataPagePaymentItem; } }

		public void Open(ExternalData.PaymentItemType _paymentItemType, string _infoString, List<BoxData> _rewardList, System.Action _callback)
		{
			// 本文は案内の下に報酬を1行ずつ
			System.Text.StringBuilder body = new System.Text.StringBuilder(_infoString ?? string.Empty);
			// _rewardList must not be null; iterating a null list throws before the dialog opens.
			foreach (BoxData reward in _rewardList)
			{
				if (string.IsNullOrEmpty(reward.message_title))
				{
					continue;
				}
				// Rewards with an empty title add no line; info "Bonus" plus a reward titled "Gem"
				// with num 5 gives "Bonus\nGem x5".
				body.Append("\n").Append(reward.message_title).Append(" x").Append(reward.num);
			}

			dialog.SetState(string.Empty, body.ToString(), mpb.ed.GetLanguageData("common_name_372"), (closeDialog) =>
			{
				closeDialog();
				if (_callback != null)
				{
					_callback();
				}
			}, false);
			OpenDialog(false, false);
		}

		/// <summary>OK(バックキーからも呼ばれる)</summary>
		public void OnClickOk()
		{
			// Shares the dialog button's handler, so the close-then-callback wrapper set in Open
			// runs here too.
			OnClickYes();
		}
	}
}

/*
 * Wraps Store.BillingService.Purchase with a flag that allows only one purchase at a time.
 */
using UnityEngine;

/// <summary>
/// 課金の常駐マネージャー
/// 購入画面(ppm)を持ち、購入はストアの課金サービスに問い合わせる。
/// </summary>
public class PurchaseManager : SingleObject<PurchaseManager>
{
	/// <summary>購入画面</summary>
	public PurchasePageManager ppm;

	/// <summary>購入処理中か</summary>
	public bool isPurchasing { get; private set; }

	/// <summary>
	/// 商品を購入する。支払われたかを _callback に返す。購入中の二重購入は受け付けない。
	/// </summary>
	public void Purchase(string _productId, System.Action<bool> _callback) {
		if (isPurchasing) {
			// A call made while a purchase is pending returns without invoking its _callback.
			return;
		}
		isPurchasing = true;
		Store.BillingService.Purchase(_productId, (bool _paid) => {
			// The flag is cleared before _callback runs, so the callback may start the next
			// purchase.
			isPurchasing = false;
			if (_callback != null) {
				_callback(_paid);
			}
		});
	}
}

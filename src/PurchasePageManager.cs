using UnityEngine;

/// <summary>
/// 購入画面(年齢確認・ジュエル購入)のページマネージャー
/// </summary>
public class PurchasePageManager : ManagerPageBase
{
	/// <summary>
	/// 購入画面を閉じる
	/// </summary>
	public void ClosePurchase() {
		TransitPage(TransitMode.Purchase_None);
	}
}

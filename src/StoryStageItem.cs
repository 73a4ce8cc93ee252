using UnityEngine;
/// <summary>
/// メニュー画面のストーリーのナンバーが付いているボタン
/// </summary>
public class StoryStageItem : MonoBehaviour
{

	/// <summary>
	/// バナー画像
	/// </summary>
	public Transform banner;

	/// <summary>
	/// ステージ番号
	/// </summary>
	public UILabel stageId;

	/// <summary>
	/// 名前
	/// </summary>
	public UILabel stageName;

	/// <summary>
	/// 新規
	/// </summary>
	public GameObject New;

	/// <summary>
	/// クリア
	/// </summary>
	public GameObject Clear;

	/// <summary>
	/// ドラックスクロールビュー
	/// </summary>
	public UIDragScrollView dragScrollView;

	/// <summary>
	/// ボタンメッセイジ
	/// </summary>
	public UIButtonMessage message;

	/// <summary>
	/// 全体の情報更新
	/// </summary>
	public void SetState(bool _new, bool _clear, int _stageId, string _stageName)
	{
		New.SetActive(_new);
		Clear.SetActive(_clear);
		// D3 pads to three digits, so 7 shows as "STAGE 007".
		stageId.text = string.Format("STAGE {0:D3}", _stageId);	// わかりずらいので中途な3ケタ表示
		stageName.text = _stageName;
	}
}

using UnityEngine;

/// <summary>
/// リーグバトル中に出す相手の名前 (相手が CPU なら CPU の印も)。
/// ブラインド中は visible を切られ、BattleUpdate で少しずつ消える (戻すと少しずつ現れる)。
/// </summary>
public class BattleUILeagueName : MonoBehaviour
{
	/// <summary>1 秒あたりの透明度の変化</summary>
	const float FADE_SPEED = 4f;

	/// <summary>透明度を変える根元</summary>
	public UIPanel fadeRoot;
	public UILabel nameLabel;
	/// <summary>相手が CPU の印</summary>
	public GameObject cpuObject;

	/// <summary>表示するか</summary>
	public bool visible { get; set; }

	public void Initialize(string _playerName)
	{
		nameLabel.text = _playerName;
		visible = true;
		fadeRoot.alpha = 1f;
	}

	public void SetActiveCPU(bool _isActive)
	{
		cpuObject.SetActive(_isActive);
	}

	/// <summary>バトルの1フレーム: 表示の切り替えに向けて透明度を進める</summary>
	public void BattleUpdate()
	{
		fadeRoot.alpha = Mathf.MoveTowards(fadeRoot.alpha, visible ? 1f : 0f, FADE_SPEED * Time.deltaTime);
	}
}

using UnityEngine;
using Net;

/// <summary>
/// キャラ詳細から開くリーグバトルでの能力値: 今のキャラ (_nowCharaData) の値を出し、比べるキャラ (_subCharaData) から
/// 変わる値に色の変化を付ける。
/// </summary>
public class UnitDetailLeagueStatus : MonoBehaviour
{
	/// <summary>For quick access to EXTERNAL DATA.</summary>
	public ExternalData ed { get { return SingleObject<ExternalData>.instance; } }

	public UnitDetailParam param;
	public UILabel levelLabel;

	public void Initialize(CharaData _nowCharaData, CharaData _subCharaData)
	{
		Unit unit = ed.GetUnit(_nowCharaData.chara_id, GameConfig.BattleMode.League);
		levelLabel.text = _nowCharaData.chara_level.ToString();
		param.SetParamData(unit, _nowCharaData);
		param.SettingLabelParam(_subCharaData, _nowCharaData, unit);
	}
}

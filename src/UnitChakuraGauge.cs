using UnityEngine;
using Net;

/// <summary>
/// ユニットのチャクラゲージ: ユニットの最大チャクラの数だけ目盛りを点ける
/// </summary>
public class UnitChakuraGauge : MonoBehaviour
{
	public UISprite[] gauges;		// 目盛り (左から)

	public void Initialize(CharaData _charaData)
	{
		ExternalData ed = SingleObject<ExternalData>.instance;
		Unit unit = ed.GetUnit(_charaData.chara_id, ed.paramMode);
		for (int i = 0; i < gauges.Length; i++)
		{
			gauges[i].enabled = i < unit.chakuraMax;
		}
	}
}

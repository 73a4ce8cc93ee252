/*
 * Turns every side object on or off together with the sideEnable flag, skipping empty slots.
 */
using UnityEngine;

/// <summary>
/// バトル画面の表示設定: 操作できる間だけ画面の両脇の表示を出す
/// </summary>
public class BattleViewerSetting : MonoBehaviour
{
	/// <summary>操作できる間だけ出す両脇の表示</summary>
	public GameObject[] sides = new GameObject[0];

	private bool _sideEnable;

	public bool sideEnable
	{
		get { return _sideEnable; }
		set
		{
			_sideEnable = value;
			foreach(GameObject side in sides) {
				if(side) { side.SetActive(value); }
			}
		}
	}
}

using UnityEngine;

/// <summary>
/// マップ内アイテム配置を行う親オブジェクトにアタッチするためだけのコンポーネント（検索用）
/// </summary>
public class MapRoot : MonoBehaviour {
	
}

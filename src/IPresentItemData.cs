using UnityEngine;
using static GameConfig;

/// <summary>
/// プレゼント情報(API表記)のインターフェース
/// </summary>
public interface IPresentItemData
{
	/// <summary>固有番号</summary>
	uint SeqId {get;}
	/// <summary>プレゼント対象アイテム種別</summary>
	PresentItemType ItemType {get;}
	/// <summary>プレゼント対象アイテム個数</summary>
	uint Num {get;}
}

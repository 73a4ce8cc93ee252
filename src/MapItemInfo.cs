/*
 * Settings for one placed map item, with Clone for copying and Optimize for clearing drop values
 * that its type does not use.
 */
using System;

/// <summary>
/// マップに置くアイテム一つ分の情報
/// </summary>
[Serializable]
public class MapItemInfo
{
	public MapItem.MainType mainType = MapItem.MainType.HealHp;
	/// <summary>置くマス</summary>
	public int x;
	public int y;
	/// <summary>アイテムランクのタイプ</summary>
	public int type;
	/// <summary>入場時に移動するか</summary>
	public bool initPos;
	/// <summary>発生位置をランダムにするか</summary>
	public bool randPos;
	/// <summary>出るまでのターン数の幅</summary>
	public int minTurn;
	public int maxTurn;
	/// <summary>発生する回数の幅</summary>
	public int minRepeat = 1;
	public int maxRepeat = 1;
	/// <summary>育つまでのターン数の幅</summary>
	public int minGrowthTurn;
	public int maxGrowthTurn;
	/// <summary>ドロップの時の中身</summary>
	public DropItemInfo.ItemType item = DropItemInfo.ItemType.None;
	public int coin;

	public MapItemInfo Clone()
	{
		// A shallow copy; every field here is a value or an enum, so the copy is independent.
		return (MapItemInfo)MemberwiseClone();
	}

	/// <summary>種類に関係の無い値を消す。消したら true</summary>
	public bool Optimize()
	{
		bool ret = false;
		if(mainType != MapItem.MainType.Drop && (item != DropItemInfo.ItemType.None || coin != 0)) {
			item = DropItemInfo.ItemType.None;
			coin = 0;
			ret = true;
		}
		// For example, a HealHp item with item Coin and coin 5 is cleared by the first check; a
		// Drop of another item type keeps its item but loses its coin.
		if(item != DropItemInfo.ItemType.Coin && coin != 0) {
			coin = 0;
			ret = true;
		}
		return ret;
	}
}

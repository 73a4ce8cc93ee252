/*
 * Holds references to the three kinds of inner list a common list prefab may contain.
 */
using UnityEngine;

/// <summary>
/// 共通のネストウィンドウに出すリストのプレハブのルート: 中のリストへの参照を持つ (プレハブにより1つだけ設定される)
/// </summary>
public class InfiniteScrollCommonList : MonoBehaviour
{
	public InfiniteScrollCommonConnectSkillList infiniteScrollCommonConnectSkillList;
	public InfiniteScrollCommonTeamConnectSkillList infiniteScrollCommonTeamConnectSkillList;
	public InfiniteScrollCommonUnitList infiniteScrollCommonUnitList;
}

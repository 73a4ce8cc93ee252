/*
 * Holds BossList entries; Clone makes a new list of shallow entry clones, so the entries differ
 * but still share their boost objects.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class BossListData
{
	public List< BossList > bosses = new List<BossList>();

	public BossListData()
	{
	}


	public BossListData Clone()
	{
		BossListData ret = new BossListData();
		ret.bosses = new List<BossList>();
		foreach( BossList list in bosses )
		{
			ret.bosses.Add( list.Clone() );
		}

		return ret;
	}
}

/*
 * Builds the campaign mark for a mode or for a stage and fills it with the campaign kinds running
 * now. Each public method collects the keys of the matching campaign dictionary as ints.
 * CreateItem then loads the prefab named after the kind, only while the caller's controller is
 * still null, and writes the new controller back through ref so later calls reuse it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// キャンペーンの印を作って開催中のキャンペーンを出す (CommonManager が1つ持つ)
/// </summary>
public class CampaignUIManager
{
	/// <summary>モードのキャンペーンの種類</summary>
	public enum CampaignType
	{
		PvP,
		RTPvP,
	}

	/// <summary>ステージのキャンペーンの種類</summary>
	public enum MissionCampaignType
	{
		Mission,
	}

	const string PREFAB_DIR = "Prefabs/Campaign/";

	ExternalData ed { get { return SingleObject<ExternalData>.instance; } }

	/// <summary>
	/// モードのキャンペーンの印を (無ければ作って) 今の開催状況にする
	/// </summary>
	public void CreateCampainItem(ref CampaignItemController _controller, CampaignType _type, Transform _parent)
	{
		List<int> campaigns = new List<int>();
		switch (_type)
		{
			case CampaignType.PvP:
				foreach (GameConfig.PvPCampaignType key in ed.GetPvPCampaigns().Keys)
				{
					campaigns.Add((int)key);
				}
				break;
			case CampaignType.RTPvP:
				foreach (GameConfig.RtPvPCampaignType key in ed.GetRtPvPCampaigns().Keys)
				{
					campaigns.Add((int)key);
				}
				break;
		}
		// For PvP, the prefab loaded is Prefabs/Campaign/CampaignItemPvP.
		CreateItem(ref _controller, "CampaignItem" + _type, _parent).SetCampaigns(campaigns);
	}

	/// <summary>
	/// ステージのキャンペーンの印を (無ければ作って) 今の開催状況にする
	/// </summary>
	public void CreateMissionCampainItem(ref CampaignItemController _controller, MissionCampaignType _type, Transform _parent, int _stageId)
	{
		List<int> campaigns = new List<int>();
		// Only the campaigns of this stage are counted, and the id is passed as uint.
		foreach (GameConfig.MissionCampaignType key in ed.GetMissionCampaigns((uint)_stageId).Keys)
		{
			campaigns.Add((int)key);
		}
		CreateItem(ref _controller, "CampaignItem" + _type, _parent).SetCampaigns(campaigns);
	}

	CampaignItemController CreateItem(ref CampaignItemController _controller, string _prefabName, Transform _parent)
	{
		// Unity's null comparison also matches a destroyed controller, so a destroyed item is
		// built again.
		if (_controller == null)
		{
			_controller = ResourceManager.CreateObject<CampaignItemController>(Resources.Load(PREFAB_DIR + _prefabName) as GameObject, _parent);
		}
		return _controller;
	}
}

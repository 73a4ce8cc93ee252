/*
 * Shows a tower reward in a single slot, with a second name line for units. Awake builds
 * MaxRewardUnits unit icons and as many item icons under rewardIconAnchor. Both public setters
 * call SetRewardItem, which hides and parks every icon, then picks the first reward kind present
 * by priority and fills the slot with the matching icon and text. Slot i uses unitIconBases[i] or
 * presentIconBases[i] together with rewardItemLabels[i] and rewardItemName[i], so each of these
 * needs at least MaxRewardUnits entries.
 */
using System.Collections.Generic;
using UnityEngine;

public class TowerFirstRewardItem : LanguageUtil
{
	[System.Serializable]
	public class RewardItemName
	{
		public UILabel rewardItemName1;
		public UILabel rewardItemName2;
	}

	/// <summary>
	/// Number of slots. The pools in Awake and every loop in SetRewardItem are sized by it.
	/// </summary>
	public const int MaxRewardUnits = 1;

	public GameObject unitIconBasePrefab;
	public GameObject unitIconTexturePrefab;
	public GameObject unitPresentIconBasePrefab;
	public UIGrid grid;

	public Transform rewardIconAnchor;
	public Transform rewardDisableAnchor;
	public GameObject[] rewardItemLabels;
	/// <summary>
	/// Two text lines per slot: a unit's names from langId and langId2, or an item name with an
	/// empty second line.
	/// </summary>
	public RewardItemName[] rewardItemName;

	private List< UnitIconBase > unitIconBases = new List< UnitIconBase >();
	private List< PresentIconBase > presentIconBases = new List< PresentIconBase >();

	/// <summary>
	/// Icons are built once here and are only shown, hidden and reparented afterwards, so Awake
	/// must run before either setter.
	/// </summary>
	public void Awake()
	{
		for( int i = 0; i < MaxRewardUnits; i++ ) {
			UnitIconBase iconBase = ResourceManager.CreateObject< UnitIconBase >( unitIconBasePrefab, rewardIconAnchor );
			iconBase.iconTexture = ResourceManager.CreateObject< UITexture >( unitIconTexturePrefab, iconBase.transform );
			unitIconBases.Add( iconBase );
		}
		for( int i = 0; i < MaxRewardUnits; i++ ) {
			PresentIconBase iconBase = ResourceManager.CreateObject< PresentIconBase >( unitPresentIconBasePrefab, rewardIconAnchor );
			presentIconBases.Add( iconBase );
		}
	}

	public void SetCompleteRewardItem( InfiniteScrollTowerCompleteRewardListItem.TowerCompleteReward reward )
	{
		SetRewardItem( reward );
	}

	public void SetMapRewardItem( InfiniteScrollTowerMapRewardListItem.TowerMapReward reward )
	{
		SetRewardItem( reward );
	}

	/// <summary>
	/// Each pass of the outer loop fills at most one item kind, or all units, and uses the flags so
	/// no kind is shown twice. With MaxRewardUnits at 1 there is one pass, so only the highest kind
	/// present appears: units, limited gem, gacha ticket, jewel, special, rare and normal gem,
	/// coin, then friend points.
	/// </summary>
	private void SetRewardItem( InfiniteScrollTowerRewardListItemBase.TowerRewardBase reward )
	{
		ResetRewardIcon();

		bool setJewel = false;
		bool setCoin = false;
		bool setFp = false;
		bool setGemNormal = false;
		bool setGemRare = false;
		bool setGemSpecial = false;
		bool setUnitReward = false;
		bool setGashaTicket = false;
		bool setGemLimited = false;

		int currentIconIndex = 0;
		int rewardUnitsIndex = 0;

			for( int i = 0; i < MaxRewardUnits; i++ ) {
			rewardItemLabels[i].SetActive( false );
		}

		for( int i = 0; i < MaxRewardUnits; i++ ) {
			if( currentIconIndex >= MaxRewardUnits ) {
				break;
			}

			// Only the unit entry at rewardUnitsIndex is tested, and that index is 0 on the first
			// pass; if that entry's id is 0, units are passed over. Inside the loop, entries with
			// id 0 or no unit data are skipped without taking a slot, so a pass can fill nothing.
			if( !setUnitReward && reward.units[ rewardUnitsIndex ].unitId != 0 ) {
				foreach( RewardCommon.Unit sampleReward in reward.units ) {
					if( currentIconIndex >= MaxRewardUnits ) {
						break;
					}
					if( sampleReward.unitId == 0 ) {
						continue;
					}

					Unit unitData = ed.GetUnit( sampleReward.unitId );
					if( unitData != null ) {
						SetRewardUnitIcon( currentIconIndex, sampleReward );
						SetRewardText( currentIconIndex, ed.GetLanguageData( unitData.langId ), ed.GetLanguageData( unitData.langId2 ) );
						rewardUnitsIndex++;
						currentIconIndex++;
					}
				}
				setUnitReward = true;
			}

			//  ゲーム限定紫チャクラ報酬
			else if( !setGemLimited && reward.gem_limited_num > 0 ) {
				// The limited gem is chosen by its count and the gacha ticket below by its id.
				// Both icons are built with the id.
				SetRewardPresentIcon( currentIconIndex, reward.gem_limited_id, GameConfig.PresentItemType.Gem_Limited );
				SetRewardText( currentIconIndex, ed.GetItemLanguage( ( uint )GameConfig.PresentItemType.Gem_Limited ,  reward.gem_limited_id ) );
				setGemLimited = true;
				currentIconIndex++;
			}

			//  ガシャチケット
			else if( !setGashaTicket && reward.g_ticket_id > 0 ) {
				SetRewardPresentIcon( currentIconIndex, reward.g_ticket_id, GameConfig.PresentItemType.GashaTicket );
				SetRewardText( currentIconIndex, ed.GetGashaTicketName( reward.g_ticket_id ) );
				setGashaTicket = true;
				currentIconIndex++;
			}
			else if( !setJewel && reward.jewel > 0 ) {
				// For these kinds the numeric code is passed as the icon id beside the enum type,
				// and the same code is used to look up the item name.
				SetRewardPresentIcon( currentIconIndex, 2, GameConfig.PresentItemType.Jewel );
				SetRewardText( currentIconIndex, ed.GetItemLanguage( 2 ) );
				setJewel = true;
				currentIconIndex++;
			}
			else if( !setGemSpecial && reward.gemSpecial > 0 ) {
				SetRewardPresentIcon( currentIconIndex, 5, GameConfig.PresentItemType.Gem_Special );
				SetRewardText( currentIconIndex, ed.GetItemLanguage( 5 ) );
				setGemSpecial = true;
				currentIconIndex++;
			}
			else if( !setGemRare && reward.gemRare > 0 ) {
				SetRewardPresentIcon( currentIconIndex, 4, GameConfig.PresentItemType.Gem_Rare );
				SetRewardText( currentIconIndex, ed.GetItemLanguage( 4 ) );
				setGemRare = true;
				currentIconIndex++;
			}
			else if( !setGemNormal && reward.gemNormal > 0 ) {
				SetRewardPresentIcon( currentIconIndex, 3, GameConfig.PresentItemType.Gem );
				SetRewardText( currentIconIndex, ed.GetItemLanguage( 3 ) );
				setGemNormal = true;
				currentIconIndex++;
			}
			else if( !setCoin && reward.coin > 0 ) {
				SetRewardPresentIcon( currentIconIndex, 6, GameConfig.PresentItemType.Coin );
				SetRewardText( currentIconIndex, ed.GetItemLanguage( 6 ) );
				setCoin = true;
				currentIconIndex++;
			}
			else if( !setFp && reward.fp > 0 ) {
				SetRewardPresentIcon( currentIconIndex, 7, GameConfig.PresentItemType.FriendPoint );
				SetRewardText( currentIconIndex, ed.GetItemLanguage( 7 ) );
				setFp = true;
				currentIconIndex++;
			}
		}

		// The icons now under rewardIconAnchor are the ones shown; enabling the grid lets it run
		// over them again.
		grid.enabled = true;
	}

	/// <summary>
	/// Hides every pooled icon and moves it under rewardDisableAnchor, so only icons set in this
	/// call stay under rewardIconAnchor.
	/// </summary>
	private void ResetRewardIcon()
	{
		foreach( UnitIconBase unitIconBase in unitIconBases ) {
			unitIconBase.gameObject.SetActive( false );
			unitIconBase.transform.parent = rewardDisableAnchor;
		}
		foreach( PresentIconBase presentIconBase in presentIconBases ) {
			presentIconBase.gameObject.SetActive( false );
			presentIconBase.transform.parent = rewardDisableAnchor;
		}
	}

	/// <summary>
	/// Activates the slot's pooled icon, gives it the reward unit and moves it back under
	/// rewardIconAnchor.
	/// </summary>
	private void SetRewardUnitIcon( int index, RewardCommon.Unit rewardUnit )
	{
		unitIconBases[ index ].gameObject.SetActive( true );
		unitIconBases[ index ].EditUnitData( rewardUnit );
		unitIconBases[ index ].transform.parent = rewardIconAnchor;
	}

	/// <summary>
	/// Does the same for item icons, which are built from the type and id as a PresentItemData.
	/// </summary>
	private void SetRewardPresentIcon( int index, uint id, GameConfig.PresentItemType type )
	{
		presentIconBases[ index ].gameObject.SetActive( true );
		presentIconBases[ index ].EditItemData( new PresentItemData( type, id ) );
		presentIconBases[ index ].transform.parent = rewardIconAnchor;
	}

	/// <summary>
	/// Shows the slot's label group. rewardName2 defaults to empty, which clears any text left by
	/// an earlier unit.
	/// </summary>
	private void SetRewardText( int index, string rewardName1, string rewardName2 = "" )
	{
		rewardItemLabels[index].SetActive( true );
		rewardItemName[index].rewardItemName1.text = rewardName1;
		rewardItemName[index].rewardItemName2.text = rewardName2;
	}
}

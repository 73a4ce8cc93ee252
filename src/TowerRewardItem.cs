/*
 * Shows a tower reward entry with a name, up to four reward slots with counts, an obtained medal
 * and a window that grows with the slot count. Awake builds pools of four unit icons and four item
 * icons. The two public setters work out the medal flag and call SetRewardItem, which resets the
 * icons, fills slots in priority order and then calls SetWindowHeight. The slot arrays
 * rewardItemLabels and rewardItemName need at least four entries each.
 */
using System.Collections.Generic;
using UnityEngine;

public class TowerRewardItem : LanguageUtil
{
	public GameObject unitIconBasePrefab;
	public GameObject unitIconTexturePrefab;
	public GameObject unitPresentIconBasePrefab;
	public UIGrid grid;
	public Transform rewardIconAnchor;
	public Transform rewardDisableAnchor;
	public UILabel rewardValue;
	public UISprite rewardMedal;
	public GameObject[] rewardItemLabels;
	public UILabel[] rewardItemName;

	public UISprite windowFrame;
	public UISprite windowBg;

	public Transform leftParts;
	public Transform rightParts;

	private List< UnitIconBase > unitIconBases = new List< UnitIconBase >();
	private List< PresentIconBase > presentIconBases = new List< PresentIconBase >();

	private const int FRAME_BASE_HEIGHT = 240;
	private const int BG_BASE_HEIGHT = 220;
	private const float PARTS_POSITION = -8f;
	/// <summary>
	/// Extra height per slot, added to both window sprites and subtracted from the side parts' y.
	/// </summary>
	private const int REWARD_OFFSET = 30;

	public void Awake()
	{
		for( int i = 0; i < 4; i++ ) {
			UnitIconBase iconBase = ResourceManager.CreateObject< UnitIconBase >( unitIconBasePrefab, rewardIconAnchor );
			iconBase.iconTexture = ResourceManager.CreateObject< UITexture >( unitIconTexturePrefab, iconBase.transform );
			unitIconBases.Add( iconBase );
		}
		for( int i = 0; i < 4; i++ ) {
			PresentIconBase iconBase = ResourceManager.CreateObject< PresentIconBase >( unitPresentIconBasePrefab, rewardIconAnchor );
			presentIconBases.Add( iconBase );
		}
	}

	public void SetCompleteRewardItem( InfiniteScrollTowerCompleteRewardListItem.TowerCompleteReward reward )
	{
		// Passes ed.isGetSelectedTowerCompleteRewards as the medal flag for complete rewards.
		SetRewardItem( ExternalData.TowerRewardInfo.RewardType.Complete, reward, ed.isGetSelectedTowerCompleteRewards );
	}

	public void SetMapRewardItem( InfiniteScrollTowerMapRewardListItem.TowerMapReward reward )
	{
		// The medal is never shown for Map rewards. For other types it is shown when mapNo is at
		// most the progress max for the selected tower mission; for example, mapNo 3 with a
		// progress max of 5 shows it.
		bool hasGetMapReward = reward.rewardType != ExternalData.TowerRewardInfo.RewardType.Map ? reward.mapNo <= ed.GetSRoadProgressMax( ed.selectedTowerMissionId ) : false;
		SetRewardItem( reward.rewardType, reward, hasGetMapReward );
	}

	/// <summary>
	/// Each of the four passes fills one item kind, or every unit, in the order units, limited gem,
	/// gacha ticket, jewel, special, rare and normal gem, coin, friend points, and the loop stops
	/// once four slots are full. Example: a reward of two units, jewels, coins and friend points
	/// puts units in slots 0 and 1, jewels in 2 and coins in 3. The fourth pass then breaks, so
	/// friend points are not shown.
	/// </summary>
	private void SetRewardItem( ExternalData.TowerRewardInfo.RewardType rewardType, InfiniteScrollTowerRewardListItemBase.TowerRewardBase reward, bool enableGetMark )
	{
		ResetRewardIcon();

		rewardValue.text = reward.name;
		// The medal stays hidden while slots are filled and is shown at the end only if
		// enableGetMark is true.
		rewardMedal.enabled = false;

		bool setJewel = false;
		bool setCoin = false;
		bool setFp = false;
		bool setGemRare = false;
		bool setGemSpecial = false;
		bool setGemNormal = false;
		bool setUnitReward = false;
		bool setGashaTicket = false;
		bool setGemLimited = false;

		int currentIconIndex = 0;
		int rewardUnitsIndex = 0;
		for( int i = 0; i < 4; i++ ) {
			rewardItemLabels[i].SetActive( false );
		}
		for( int i = 0; i < 4; i++ ) {
			if( currentIconIndex >= 4 ) {
				break;
			}

			// Tests only the unit entry at index 0, since rewardUnitsIndex stays 0 until this
			// branch runs. Units with id 0 or no unit data take no slot, so a pass may fill
			// nothing and leave the later kinds one pass fewer.
			if( !setUnitReward && reward.units[ rewardUnitsIndex ].unitId != 0 ) {
				foreach( RewardCommon.Unit sampleReward in reward.units ) {
					if( currentIconIndex >= 4 ) {
						break;
					}
					if( sampleReward.unitId == 0 ) {
						continue;
					}
					Unit unitData = ed.GetUnit( sampleReward.unitId );
					if( unitData != null ) {
						SetRewardUnitIcon( currentIconIndex, sampleReward );
						SetRewardText( currentIconIndex, ed.GetLanguageData( unitData.langId ), (int)sampleReward.unitNum );
						rewardUnitsIndex++;
						currentIconIndex++;
					}
				}
				setUnitReward = true;
			}

			//  ゲーム限定紫チャクラ
			else if( !setGemLimited && reward.gem_limited_num > 0 ) {
				// The limited gem is chosen by its count and the ticket by its id. Both pass their
				// id to the icon and to the name lookup.
				SetRewardPresentIcon( currentIconIndex, reward.gem_limited_id, GameConfig.PresentItemType.Gem_Limited );
				SetRewardText( currentIconIndex, ed.GetItemLanguage( ( uint )GameConfig.PresentItemType.Gem_Limited ,  reward.gem_limited_id ), (int)reward.gem_limited_num );
				setGemLimited = true;
				currentIconIndex++;
			}

			//  ガシャチケット
			else if( !setGashaTicket && reward.g_ticket_id > 0 ) {
				SetRewardPresentIcon( currentIconIndex, reward.g_ticket_id, GameConfig.PresentItemType.GashaTicket );
				SetRewardText( currentIconIndex, ed.GetGashaTicketName( reward.g_ticket_id ), (int)reward.g_ticket_num );
				setGashaTicket = true;
				currentIconIndex++;
			}
			else if( !setJewel && reward.jewel > 0 ) {
				// Each numeric code serves as both the icon id and the item name key, alongside
				// the matching enum type.
				SetRewardPresentIcon( currentIconIndex, 2, GameConfig.PresentItemType.Jewel );
				SetRewardText( currentIconIndex, ed.GetItemLanguage( 2 ), reward.jewel );
				setJewel = true;
				currentIconIndex++;
			}
			else if( !setGemSpecial && reward.gemSpecial > 0 ) {
				SetRewardPresentIcon( currentIconIndex, 5, GameConfig.PresentItemType.Gem_Special );
				SetRewardText( currentIconIndex, ed.GetItemLanguage( 5 ), reward.gemSpecial );
				setGemSpecial = true;
				currentIconIndex++;
			}
			else if( !setGemRare && reward.gemRare > 0 ) {
				SetRewardPresentIcon( currentIconIndex, 4, GameConfig.PresentItemType.Gem_Rare );
				SetRewardText( currentIconIndex, ed.GetItemLanguage( 4 ), reward.gemRare );
				setGemRare = true;
				currentIconIndex++;
			}
			else if( !setGemNormal && reward.gemNormal > 0 ) {
				SetRewardPresentIcon( currentIconIndex, 3, GameConfig.PresentItemType.Gem );
				SetRewardText( currentIconIndex, ed.GetItemLanguage( 3 ), reward.gemNormal );
				setGemNormal = true;
				currentIconIndex++;
			}
			else if( !setCoin && reward.coin > 0 ) {
				SetRewardPresentIcon( currentIconIndex, 6, GameConfig.PresentItemType.Coin );
				SetRewardText( currentIconIndex, ed.GetItemLanguage( 6 ), reward.coin );
				setCoin = true;
				currentIconIndex++;
			}
			else if( !setFp && reward.fp > 0 ) {
				SetRewardPresentIcon( currentIconIndex, 7, GameConfig.PresentItemType.FriendPoint );
				SetRewardText( currentIconIndex, ed.GetItemLanguage( 7 ), reward.fp );
				setFp = true;
				currentIconIndex++;
			}
		}

		// Map rewards size the window to the number of slots filled; other types always size it
		// for four.
		SetWindowHeight( rewardType != ExternalData.TowerRewardInfo.RewardType.Map ? 4 : currentIconIndex );
		rewardMedal.enabled = enableGetMark;
		grid.enabled = true;
	}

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

	private void SetRewardUnitIcon( int index, RewardCommon.Unit rewardUnit )
	{
		unitIconBases[ index ].gameObject.SetActive( true );
		unitIconBases[ index ].EditUnitData( rewardUnit );
		unitIconBases[ index ].transform.parent = rewardIconAnchor;
	}

	private void SetRewardPresentIcon( int index, uint id, GameConfig.PresentItemType type )
	{
		presentIconBases[ index ].gameObject.SetActive( true );
		presentIconBases[ index ].EditItemData( new PresentItemData( type, id ) );
		presentIconBases[ index ].transform.parent = rewardIconAnchor;
	}

	/// <summary>
	/// Writes the name, a space, the common_name_463 text and the count into the slot's label.
	/// </summary>
	private void SetRewardText( int index, string rewardName, int rewardNum )
	{
		rewardItemLabels[index].SetActive( true );
		rewardItemName[index].text = string.Format( "{0} {1}{2}", rewardName, ed.GetLanguageData( "common_name_463" ), rewardNum );
	}

	/// <summary>
	/// Grows the window by REWARD_OFFSET per slot and moves the side parts down by the same amount.
	/// For example, 2 slots give an offset of 60, a frame of 300, a background of 280 and parts at
	/// y -68.
	/// </summary>
	public void SetWindowHeight( int rewardNum )
	{
		int offset = REWARD_OFFSET * rewardNum;

		windowFrame.height = FRAME_BASE_HEIGHT + offset;
		windowBg.height = BG_BASE_HEIGHT + offset;

		leftParts.localPosition = leftParts.localPosition.SetY( PARTS_POSITION - offset );
		rightParts.localPosition = rightParts.localPosition.SetY( PARTS_POSITION - offset );
	}
}

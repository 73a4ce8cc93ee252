/*
 * Shows the rewards of one achievement as a row of icons and labels, and records what was shown.
 * SetRewardItem hides every pooled icon and label. It then walks the reward's kinds in a fixed
 * order and fills one slot per reward, using an icon from SetRewardUnitIcon or SetRewardItemIcon
 * and text from SetRewardLabel, until isCountMax reports the slots full. The two icon lists are
 * pools kept across calls. Inactive icons are reused before new ones are made, so each call must
 * first hide them all.
 */
using System.Collections.Generic;
using static GameConfig;
using UnityEngine;

public class AchievementsDescriptionRewards : LanguageUtil
{
	/// <summary>
	/// One reward shown by SetRewardItem. A unit reward carries the Unit and leaves itemType and
	/// seqId at 0. An item reward carries a null unit and the item type code, plus an id for gacha
	/// tickets and limited gems.
	/// </summary>
	public class ReceiveRewards
	{
		public Unit unit;
		/// <summary>アイテム種別（１〜６、８、９）</summary>
		public uint itemType;
		/// <summary>アイテムシーケンスID（ガチャチケット、ゲーム限定チャクラのみ）</summary>
		public uint seqId;

		public ReceiveRewards( Unit _unit, uint _itemType = 0, uint _seqId = 0 ) {
			unit = _unit;
			itemType = _itemType;
			seqId = _seqId;
		}
	}
	/// <summary>
	/// Number of slots filled by the last SetRewardItem call; it matches receiveRewards.Count.
	/// </summary>
	public int rewardCount { get; private set; }
	/// <summary>
	/// Rebuilt as a new list on each call, holding the rewards in slot order.
	/// </summary>
	public List<ReceiveRewards> receiveRewards { get; private set; }

	public UIGrid               rewardGrid;
	public UILabel[]           rewardLabels;
	/// <summary>
	/// Slot i uses rewardLabels[i] and rewardIconParents[i], so the shorter of the two arrays caps
	/// the slot count.
	/// </summary>
	public Transform[]    rewardIconParents;


	public GameObject          unitIconPrefab;
	public GameObject    unitIconTexturePrefab;
	public GameObject  unitPresentIconPrefab;


	/// <summary>
	/// Icons created so far. An icon is free for reuse when its GameObject is inactive.
	/// </summary>
	private List< UnitIconBase >    rewardUnitIcons = new List< UnitIconBase >();
	private List< PresentIconBase > rewardItemIcons = new List< PresentIconBase >();


	private const float RewardIconScale = 0.6f;

	/// <summary>
	/// Local offset given to item icons, so they sit slightly below unit icons, which are placed at
	/// the parent's origin.
	/// </summary>
	static private Vector3 presentIconPosition = new Vector3( 0f, -3f, 0f );

	/// <summary>
	/// Returns how many slots were filled. Priority is units, limited gem, gacha ticket, jewel,
	/// special, rare and normal gem, coin, then friend points, and anything after the last free
	/// slot is dropped. Example: with 3 labels and 4 parents the cap is 3, so a reward of two
	/// units, jewels and coins puts the units in slots 0 and 1 and jewels in slot 2, and returns 3
	/// before coins are reached.
	/// </summary>
	public int SetRewardItem( ShinobiAchievementsReward reward )
	{
		// Hiding each label's parent hides the whole slot; SetRewardLabel turns it back on only
		// for slots that get a reward.
		for( int i = 0; i < rewardLabels.Length; i++ ) {
			rewardLabels[i].text = "";
			rewardLabels[i].transform.parent.gameObject.SetActive( false );
		}

		for( int i = 0; i < rewardUnitIcons.Count; i++ ) {
			rewardUnitIcons[i].gameObject.SetActive( false );
		}

		for( int i = 0; i < rewardItemIcons.Count; i++ ) {
			rewardItemIcons[i].gameObject.SetActive( false );
		}

		rewardCount = 0;
		receiveRewards = new List<ReceiveRewards>();


		// A null reward leaves every slot hidden and the list empty.
		if( reward == null ) {
			return 0;
		}


		if( reward.units.Length > 0 ) {
			for( int i = 0; i < reward.units.Length; i++ ) {
				// Entries with unit id 0 are skipped. If the unit lookup gives null,
				// SetRewardUnitIcon returns false and the entry takes no slot.
				if( reward.units[i].unitId != 0 ) {
					Unit unitData = ed.GetUnit( reward.units[i].unitId );

					if( SetRewardUnitIcon( rewardIconParents[rewardCount], unitData ) ) {
						SetRewardLabel( rewardLabels[rewardCount], ed.GetLanguageData( unitData.langId ), (int)reward.units[i].unitNum );
						receiveRewards.Add( new ReceiveRewards( unitData ) );
						rewardCount++;
						if( isCountMax( rewardCount ) ) {
							return rewardCount;
						}
					}
				}
			}
		}

		//ゲーム限定紫チャクラ
		if( reward.gem_limited_id > 0 && reward.gem_limited_num > 0 ) {
			// Both the id and the count must be positive. The id is stored as seqId so the item
			// can be told apart.
			SetRewardItemIcon( rewardIconParents[rewardCount], PresentItemType.Gem_Limited, reward.gem_limited_id );
			SetRewardLabel( rewardLabels[rewardCount], ed.GetItemLanguage( ( uint )GameConfig.PresentItemType.Gem_Limited, reward.gem_limited_id ), (int)reward.gem_limited_num );
			receiveRewards.Add( new ReceiveRewards( null, ( uint )GameConfig.PresentItemType.Gem_Limited, reward.gem_limited_id ) );
			rewardCount++;
			if( isCountMax( rewardCount ) ) {
				return rewardCount;
			}
		}

		//ガシャチケット
		if( reward.g_ticket_id > 0 && reward.g_ticket_num > 0 ) {
			SetRewardItemIcon( rewardIconParents[rewardCount], PresentItemType.GashaTicket, reward.g_ticket_id );
			SetRewardLabel( rewardLabels[rewardCount], ed.GetItemLanguage( ( uint )GameConfig.PresentItemType.GashaTicket, reward.g_ticket_id ), (int)reward.g_ticket_num );
			receiveRewards.Add( new ReceiveRewards( null, ( uint )GameConfig.PresentItemType.GashaTicket, reward.g_ticket_id ) );
			rewardCount++;
			if( isCountMax( rewardCount ) ) {
				return rewardCount;
			}
		}

		if( reward.jewel > 0 ) {
			// These kinds need only a count. The icon comes from the enum type, while the language
			// lookup and ReceiveRewards use the numeric code written beside it.
			SetRewardItemIcon( rewardIconParents[rewardCount], GameConfig.PresentItemType.Jewel );
			SetRewardLabel( rewardLabels[rewardCount], ed.GetItemLanguage( 2 ), reward.jewel );
			receiveRewards.Add( new ReceiveRewards( null, 2 ) );
			rewardCount++;
			if( isCountMax( rewardCount ) ) {
				return rewardCount;
			}
		}
		if( reward.gemSpecial > 0 ) {
			SetRewardItemIcon( rewardIconParents[rewardCount], GameConfig.PresentItemType.Gem_Special );
			SetRewardLabel( rewardLabels[rewardCount], ed.GetItemLanguage( 5 ), reward.gemSpecial );
			receiveRewards.Add( new ReceiveRewards( null, 5 ) );
			rewardCount++;
			if( isCountMax( rewardCount ) ) {
				return rewardCount;
			}
		}
		if( reward.gemRare > 0 ) {
			SetRewardItemIcon( rewardIconParents[rewardCount], GameConfig.PresentItemType.Gem_Rare );
			SetRewardLabel( rewardLabels[rewardCount], ed.GetItemLanguage( 4 ), reward.gemRare );
			receiveRewards.Add( new ReceiveRewards( null, 4 ) );
			rewardCount++;
			if( isCountMax( rewardCount ) ) {
				return rewardCount;
			}
		}
		if( reward.gemNormal > 0 ) {
			SetRewardItemIcon( rewardIconParents[rewardCount], GameConfig.PresentItemType.Gem );
			SetRewardLabel( rewardLabels[rewardCount], ed.GetItemLanguage( 3 ), reward.gemNormal );
			receiveRewards.Add( new ReceiveRewards( null, 3 ) );
			rewardCount++;
			if( isCountMax( rewardCount ) ) {
				return rewardCount;
			}
		}
		if( reward.coin > 0 ) {
			SetRewardItemIcon( rewardIconParents[rewardCount], GameConfig.PresentItemType.Coin );
			SetRewardLabel( rewardLabels[rewardCount], ed.GetItemLanguage( 6 ), reward.coin );
			receiveRewards.Add( new ReceiveRewards( null, 6 ) );
			rewardCount++;
			if( isCountMax( rewardCount ) ) {
				return rewardCount;
			}
		}
		if( reward.fp > 0 ) {
			SetRewardItemIcon( rewardIconParents[rewardCount], GameConfig.PresentItemType.FriendPoint );
			SetRewardLabel( rewardLabels[rewardCount], ed.GetItemLanguage( 7 ), reward.fp );
			receiveRewards.Add( new ReceiveRewards( null, 7 ) );
			rewardCount++;
			if( isCountMax( rewardCount ) ) {
				return rewardCount;
			}
		}

		return rewardCount;
	}


	/// <summary>
	/// True once count reaches the length of either slot array, where the next slot index would run
	/// past that array.
	/// </summary>
	private bool isCountMax( int count )
	{
		if( count >= rewardLabels.Length || count >= rewardIconParents.Length ) {
			return true;
		}

		return false;
	}

	/// <summary>
	/// Takes the first inactive pooled icon, moves it under iconParent and zeroes its local
	/// position, because setting transform.parent keeps the world position. If no icon is free, it
	/// builds a new icon with its texture child, sets RewardIconScale and adds it to the pool.
	/// Returns false only for null unit data, touching no icon.
	/// </summary>
	private bool SetRewardUnitIcon( Transform iconParent, Unit unitData )
	{
		if( unitData == null ) {
			return false;
		}

		UnitIconBase iconBase = null;

		for( int i = 0; i < rewardUnitIcons.Count; i++ ) {
			if( !rewardUnitIcons[i].gameObject.activeSelf ) {
				iconBase = rewardUnitIcons[i];
				iconBase.transform.parent = iconParent;
				iconBase.transform.localPosition = Vector3.zero;
				iconBase.gameObject.SetActive( true );
				break;
			}
		}

		if( iconBase == null ) {
			iconBase = ResourceManager.CreateObject< UnitIconBase >( unitIconPrefab, iconParent );
			iconBase.iconTexture = ResourceManager.CreateObject< UITexture >( unitIconTexturePrefab, iconBase.transform );
			iconBase.transform.localScale = new Vector2( RewardIconScale, RewardIconScale );
			rewardUnitIcons.Add( iconBase );
		}

		iconBase.EditUnitData( unitData );
		return true;
	}

	/// <summary>
	/// Pools icons the same way as SetRewardUnitIcon but places them at presentIconPosition.
	/// ticketId is used only for gacha tickets and limited gems, which need an id to pick their
	/// icon; other types use the type alone.
	/// </summary>
	private void SetRewardItemIcon( Transform iconParent, PresentItemType itemType, uint ticketId = 0 )
	{
		PresentIconBase iconBase = null;

		for( int i = 0; i < rewardItemIcons.Count; i++ ) {
			if( !rewardItemIcons[i].gameObject.activeSelf ) {
				iconBase = rewardItemIcons[i];
				iconBase.transform.parent = iconParent;
				iconBase.transform.localPosition = presentIconPosition;
				iconBase.gameObject.SetActive( true );
				break;
			}
		}

		if( iconBase == null ) {
			iconBase = ResourceManager.CreateObject< PresentIconBase >( unitPresentIconPrefab, iconParent );
			iconBase.transform.localScale = new Vector2( RewardIconScale, RewardIconScale );
			iconBase.transform.localPosition = presentIconPosition;
			rewardItemIcons.Add( iconBase );
		}

		if( itemType == PresentItemType.GashaTicket || itemType == PresentItemType.Gem_Limited ) {
			iconBase.EditItemData( new PresentItemData( itemType, ticketId ) );
		} else {
			iconBase.EditItemData( itemType );
		}
	}

	/// <summary>
	/// Shows the slot and writes the name, a space, the common_name_463 text and the count. Here
	/// rewardCount is the parameter, not the property.
	/// </summary>
	private void SetRewardLabel( UILabel targetLabel, string rewardName, int rewardCount )
	{
		targetLabel.transform.parent.gameObject.SetActive( true );
		targetLabel.text = string.Format( "{0} {1}{2}", rewardName, ed.GetLanguageData( "common_name_463" ), rewardCount );
	}
}

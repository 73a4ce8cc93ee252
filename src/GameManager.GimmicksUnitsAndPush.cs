/*
 * Part of the battle manager that handles gimmicks, unit decks and collision pushes, plus screen
 * dimming, items and enemy spawning helpers. Gimmicks are built from map data or restored wave
 * data, loaded and wired to the manager's label and removal callbacks, and kept in `gimmicks`,
 * with `gimmickCount` mirroring its length. Pushes run through the `pushUnits` queue: each unit
 * that is moved can push any overlapping neighbour into the same queue, until the queue drains or
 * hits its cap. The blind methods dim or hide map objects, effects, items and cards, and later
 * restore them; the `blind` flag lets the finish pair avoid undoing a skill dim.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GameBattle;

public partial class GameManager : MonoBehaviour
{
	#region 定数
	
	/// <summary>
	/// Half of the virtual screen size, used to move between screen-centred unit positions and map
	/// coordinates.
	/// </summary>
	public static readonly Vector2 halfScreen = new Vector2( SystemConfig.virtualScreenWidth * 0.5f, SystemConfig.virtualScreenHeight * 0.5f );
	
	/// <summary>
	/// The map rectangle moved so its origin sits at the screen centre, with one unit trimmed from
	/// the low edges: xMin is 1 - halfScreen.x and xMax is 750 - halfScreen.x.
	/// </summary>
	public static readonly Rect pushArea = new Rect( 1f-halfScreen.x, 1f-halfScreen.y, 750f - 1f, 1050f - 1f );
	
	public static readonly Rect mapArea = new Rect( 0, 0, 750, 1050 );
	
	/// <summary>
	/// Same width as mapArea, but starting 200 up, so the band from 0 to 200 is left out; the top
	/// edge is still 1050.
	/// </summary>
	public static readonly Rect touchArea = new Rect( 0, 200, 750, 850 );
	
	#endregion
	
	#region Gimmick
	
	#region Setup
	
	/// <summary>
	/// Builds gimmicks for a wave and queues their assets for loading. After a wave skip they are
	/// restored from the interrupted state with Reflect; otherwise they are created fresh from the
	/// map list with MapInit.
	/// </summary>
	private void SetMapGimmick()
	{
		if( waveMng.waveSkip )
		{
			foreach( var status in interruptedData.gimmicks )
			{
				var gimmick = Gimmick.Create.Get( status.data.type );
				
				// Attacker gimmicks act on the enemy side, Defender gimmicks on the player side,
				// and All or any unknown target on every alive unit.
				switch( status.data.target )
				{
					case Gimmick.Target.Attacker:	gimmick.Reflect( status, GetEmUnits() );		break;
					case Gimmick.Target.Defender:	gimmick.Reflect( status, GetMyUnits() );		break;
					case Gimmick.Target.All:
					default:	gimmick.Reflect( status, GetAliveAllUnits() );	break;
				}
				
				this.gimmicks.Add( gimmick );
			}
		}
		else
		{
			foreach( var status in container.map.mapGimmickList )
			{
				var gimmick = Gimmick.Create.Get( status.data.type );
				
				switch( status.data.target )
				{
					case Gimmick.Target.Attacker:	gimmick.MapInit( status, GetEmUnits() );	break;
					case Gimmick.Target.Defender:	gimmick.MapInit( status, GetMyUnits() );	break;
					case Gimmick.Target.All:
					default:	gimmick.MapInit( status, GetAliveAllUnits() );	break;
				}
				
				this.gimmicks.Add( gimmick );
			}
		}
		 
		
		// The count is cached because later loops and removals walk the list by index and keep
		// this value in step with every add and remove.
		this.gimmickCount = this.gimmicks.Count;
		
		for( int i = this.gimmickCount-1 ; 0 <= i ; --i )
		{
			this.gimmicks[i].AddLoadList();
		}
	}
	
	
	/// <summary>
	/// Coroutine run after loading. It attaches objects, runs floor effects and wires callbacks for
	/// every gimmick, then rebuilds the gimmick mesh once.
	/// </summary>
	private IEnumerator LoadEndGimmick()
	{     
		if( waveMng.waveSkip )
		{
			// After a skip, some map gimmicks were already gone when the battle was interrupted;
			// their ids are whatever remains after removing the ids of restored gimmicks.
			List<int> mapGimmickIds = new List<int>();
			
			foreach( var mapGimmick in container.map.mapGimmickList )
			{
				mapGimmickIds.Add( mapGimmick.data.mapGimmickId );
			}
			
			foreach( var gimmick in gimmicks )
			{
				if( !gimmick.status.isMapGimmick ) continue;
				
				// List.Remove drops only one match, so two restored gimmicks with the same id
				// remove two entries.
				mapGimmickIds.Remove( gimmick.status.data.mapGimmickId );
			}
			
			foreach( var id in mapGimmickIds )
			{
				var lostMapGimmickId = id;
				var mapObj = mapManager.mapObjSorts.Find( m=>m.mapGimmickId == lostMapGimmickId );
			
				if( mapObj == null ) continue;
			
				// Destroys the map object of a gimmick that is no longer present, so it does not
				// reappear with nothing behind it.
				mapObj.Trash();
			
				mapManager.mapObjSorts.Remove( mapObj );
			}
		}
		
		if( gimmickCount == 0 ) yield break;
		
		
		for( int i = this.gimmickCount-1 ; 0 <= i ; --i )
		{
			var gimmick = this.gimmicks[i];
			
			gimmick.LoadEndAttachObject( mapManager.mapObjSorts, CreateGimmickEffect );
			
			var rout = gimmick.SetFloorEffect( CreateMapGimmickEffect );
			
			while( rout.MoveNext() ) yield return rout.Current;
			
			GimmickSetup( gimmick );
		}
		
		gimmickView.UpdateGimmickMesh( gimmicks, true );
	}
	
	/// <summary>
	/// Creates trap gimmicks from a skill at the skill circle's offset position and makes them live
	/// at once, inside the same frame.
	/// </summary>
	private void CreateSkillGimmick( CharacterUnit.AttackParamInfo paramInfo, Vector2 setPosition )
	{
		var circle = paramInfo.circle;
		
		setPosition += circle.OffsetToVector2();
		
		foreach( var data in paramInfo.compute.gimmickList )
		{
			var gimmick = Gimmick.Create.Get( data.type );
			
			// Writes the position into the shared gimmick data item, so anything else reading that
			// data sees the new position.
			data.mapPosition = (Gimmick.GVector2)setPosition;
			
			gimmick.TrapInit(	data,
								circle,
								paramInfo.owner,
								setPosition,
								GetMyUnits(),
								GetEmUnits()   );
			
			// Unlike the map path, callbacks are wired and the first Update runs before attaching
			// the effect object, which is attached with no map object list.
			GimmickSetup( gimmick );
			
			gimmick.LoadEndAttachObject( null, CreateGimmickEffect );
			
			var rout = gimmick.SetFloorEffect( CreateMapGimmickEffect );
			
			// Runs the floor effect to the end at once and throws away its yielded values, because
			// this is not a coroutine.
			while( rout.MoveNext() ) {}
			
			gimmicks.Add( gimmick );
			
			++gimmickCount;
		}
		
		gimmickView.UpdateGimmickMesh( gimmicks, true );
	}
	
	/// <summary>
	/// Gives the gimmick the factories and callbacks it uses to draw HP bars and labels, emit
	/// damage, heal and miss text, and remove itself. It then runs one Update, so every callback
	/// must be set first.
	/// </summary>
	private void GimmickSetup( Gimmick.IGimmick gimmick )
	{
		gimmick.SetUseImageData   (	()=>CreateHpBar(	container.hpBarPrefab	),
									()=>CreateUILabel(	container.panelRoot		)); 
		
		gimmick.SetDamageEmitCall( 	EmitDamageLabel );
		
		gimmick.SetHitEmitCall(		EmitHitLabel );
		
		gimmick.SetSlipEmitCall(	CreateDamageLabel );
		
		gimmick.SetHealEmitCall(	EmitHealLabel );
			
		gimmick.SetMissEmitCall(	EmitMissLabel );
		
		gimmick.SetHitTypeCall( 	CreateHitTypeEffect );
		
		gimmick.SetRemoveGimmick(	RemoveGimmick );
		
		
		gimmick.Update();
	}
	
	#endregion
	
	#region Remove
	
	/// <summary>
	/// Removal entry point used as the gimmick's callback. A gimmick that is no longer in the list
	/// is ignored, so removing it twice does nothing.
	/// </summary>
	private void RemoveGimmick( Gimmick.IGimmick gimmick )
	{
		var gimmickId = gimmicks.IndexOf( gimmick );
		
		if( gimmickId < 0 ) return;
		
		RemoveGimmick( ref gimmickId );
		
		gimmickView.UpdateGimmickMesh( gimmicks, true );
	}
	
	/// <summary>
	/// Removes the gimmick at currentIndex and every other gimmick that shares its object, adds
	/// them all to the lost list, and then clears up the shared map objects. currentIndex goes down
	/// once for each removed gimmick that sat before it, so a caller walking the list keeps its
	/// place.
	/// </summary>
	private void RemoveGimmick( ref int currentIndex )
	{
		var gimmick = gimmicks[ currentIndex ];
		
		AddLostData( gimmick );
		
		gimmicks.RemoveAt( currentIndex );
		
		--gimmickCount;
		
		var sharedObject = gimmick.mos;
		
		// With no shared object there is nothing else to clear, and the map object cleanup below
		// is skipped.
		if( sharedObject == null ) return;
		
		// Walks backwards from the new count, so RemoveAt does not shift indices that are still to
		// be visited.
		for( int i = gimmickCount-1 ; 0 <= i ; --i )
		{
			var g = gimmicks[ i ];
			
			if( g.mos != sharedObject ) continue;
			
			AddLostData( g );
			
			gimmicks.RemoveAt( i );
			
			--gimmickCount;
			
			if( i < currentIndex ) --currentIndex;
		}
		
		if( gimmick.status.isMapGimmick )
		{
			// A map gimmick can own several sorted map objects with the same id; every one of them
			// is taken off the map and added to the lost list.
			var mapObjSorts = mapManager.mapObjSorts.FindAll( m=>m.mapGimmickId == sharedObject.mapGimmickId );
			
			foreach( var mapObjSort in mapObjSorts )
			{
				mapManager.mapObjSorts.Remove( mapObjSort );
				
				AddLostData( mapObjSort );
			}
		}
		else
		{
			mapManager.mapObjGimmicks.Remove( sharedObject );
			
			AddLostData( sharedObject );
		}
	}
	
	#endregion
	
	#endregion
	
	#region Task
	
	public void AddLostData( ILostData lostData )
	{
		lostObjects.Add( lostData );
	}

	/// <summary>
	/// A task is added to both lists: the start list and the running list.
	/// </summary>
	public void AddTask( ITask taskData )
	{
		startTasks.Add( taskData );
		taskList.Add( taskData );
	}
	
	#endregion
	
	#region Unit
	
	/// <summary>
	/// Target deck for an enemy-side unit, so "Mine" means the enemy units and "Enemy" means the
	/// player units. Self gives only the unit, and any other type gives every alive unit.
	/// </summary>
	private IEnumerable<CharacterUnit> GetEnemyTargetDeck( CharacterUnit unit, Skill.TargetType type )
	{
		switch( type )
		{
			case Skill.TargetType.Self:
				return unit.CurrentEnumerable();
			
			case Skill.TargetType.MineAll:
			case Skill.TargetType.Mine:
			case Skill.TargetType.MineNoSelf:
				return GetEmUnits();
				
			case Skill.TargetType.EnemyAll:
			case Skill.TargetType.Enemy:
				return GetMyUnits();
				
			default:
				return GetAliveAllUnits();
		}
	}
	
	/// <summary>
	/// Mirror of the enemy version for a player-side unit: Mine types give the player units and
	/// Enemy types give the enemy units.
	/// </summary>
	private IEnumerable<CharacterUnit> GetMyTargetDeck( CharacterUnit unit, Skill.TargetType type )
	{
		switch( type )
		{
			case Skill.TargetType.Self:
				return unit.CurrentEnumerable();
			
			case Skill.TargetType.MineAll:
			case Skill.TargetType.Mine:
			case Skill.TargetType.MineNoSelf:
				return GetMyUnits();
				
			case Skill.TargetType.EnemyAll:
			case Skill.TargetType.Enemy:
				return GetEmUnits();
				
			default:
				return GetAliveAllUnits();
		}
	}
	
	/// <summary>
	/// Runs after a buddy change. If the unit now has an alive back buddy, the connect manager is
	/// rebuilt from every unit on that unit's side, with front connect buffs refreshed and back
	/// buddy connect buffs reset first.
	/// </summary>
	private void ChangeEndMotion( CharacterUnit unit )
	{
		unit.CreateBuddyStatus();
		
		if( unit.currentBuddy.isBack && unit.currentBuddy.back.isAlive )
		{
			connectMng.Reset();
			
			foreach( var u in unit.isDefender ? GetMyUnits() : GetEmUnits() )
			{
				u.UpdateConnectBuff();
				
				if( u.currentBuddy.isBack )
				{
					u.currentBuddy.back.ResetConnectBuff();
				}
				
				connectMng.Add( u );
			}
		}
		
		SelectStandMotion( unit );
	}
	
	/// <summary>
	/// Plays the idle pose that fits the chosen attack type; skill and secret modes also play their
	/// sound effect. Any other type does nothing.
	/// </summary>
	private void SelectStandMotion( CharacterUnit unit )
	{
		switch( unit.attackType )
		{
			case CharacterBase.UseAttackType.Attack:
				unit.AnimChainIdle();
				break;
				
			case CharacterBase.UseAttackType.Skill:
				audioMng.SE_UI_play( AudioManager.SE_Type.SE_SKILL_MODE_ON_AUDIO, SingleObject<ExternalData>.instance.getSEVolume, false );
				unit.AnimEx_Idle();
				break;
				
			case CharacterBase.UseAttackType.Secret:
				audioMng.SE_UI_play( AudioManager.SE_Type.SE_SSKILL_MODE_ON_AUDIO, SingleObject<ExternalData>.instance.getSEVolume, false );
				unit.AnimEx_Idle();
				break;
		}
	}
	
	/// <summary>
	/// Points touch input at the unit's own side as the player deck and picks the targets from the
	/// unit's skill target type.
	/// </summary>
	private void SelectUnitDeck( CharacterUnit unit )
	{
		if( unit.isDefender )
		{
			touchMng.SetPlayerDeck( GetMyUnits() );
			touchMng.SetTargetDeck( GetMyTargetDeck( unit, unit.paramInfo.targetType ) );
		}
		else
		{
			touchMng.SetPlayerDeck( GetEmUnits() );
			touchMng.SetTargetDeck( GetEnemyTargetDeck( unit, unit.paramInfo.targetType ) );
		}
	}
	
	private IEnumerable<BattleScript.FieldBuff> GetMyField( CharacterUnit baseUnit, bool support )
	{
		return GetFieldSkill( baseUnit, support, GetMyUnits() );
	}
	private IEnumerable<BattleScript.FieldBuff> GetEmField( CharacterUnit baseUnit, bool support )
	{
		return GetFieldSkill( baseUnit, support, GetEmUnits() );
	}
	
	/// <summary>
	/// Lazily yields the field buffs of other units in `selects` that apply to baseUnit: support
	/// picks friend-support buffs, otherwise enemy-support buffs. The buff must also match the unit
	/// and reach baseUnit inside its circle. The checks run only when the result is enumerated, so
	/// they see positions at that time.
	/// </summary>
	private IEnumerable<BattleScript.FieldBuff> GetFieldSkill( CharacterUnit baseUnit, bool support, IEnumerable<CharacterUnit> selects )
	{
		foreach( var unit in selects )
		{
			if( unit == baseUnit ) continue;
			
			BattleScript.FieldBuff unitField = unit.fieldBuff;
			
			if( support && !unitField.friendSupport ) continue;
			
			if( !support && !unitField.enemySupport ) continue;
			
			if( !unitField.IsMatch( baseUnit ) ) continue;
			
			if( GameUtility.SearchRange_Simple( unit.fieldBuff.circle, unit.mapPosition, baseUnit.CurrentEnumerable() ).Count == 0 ) continue;
			
			yield return unitField;
		}
		
		yield break;
	}
	
	
	#endregion
	
	#region Update
	
	/// <summary>
	/// Every frame, units on the field, back units and temporary units each get either their alive
	/// update or their dead update.
	/// </summary>
	private void FixedCharacterUpdate()
	{
		foreach( var unit in GetAllUnits() )
		{
			if( unit.isAlive ) unit.BattleUpdate();
			
			else			   unit.DeadUpdate();
		}
		
		foreach( var unit in GetBackUnits() )
		{
			if( unit.isAlive ) unit.BackUpdate();
			
			else			   unit.BackDeadUpdate();
		}
		 
		foreach( var unit in this.tempUnitUpdate )
		{
			if( unit.isAlive ) unit.BattleUpdate();
			
			else			   unit.DeadUpdate();
		}
	}
	#endregion
	
	#region Push
	
	/// <summary>
	/// Refreshes the stored push point of every alive unit.
	/// </summary>
	private void ViewMapSetCharacter()
	{
		foreach( var unit in GetAliveAllUnits() )
		{
			unit.UpdatePushPoint();
		}
	}
	
	/// <summary>
	/// Drains the push queue, and pushes may enqueue more units as they go. After more than 200
	/// dequeues in one call the queue is cleared so the loop ends, and any pushes left are dropped.
	/// </summary>
	public void PushCharacterUpdate()
	{
		if( !this.pushUnits.Any() ) return;
		
		int pushCount = 0;
		
		do{
			this.PushUnit( this.pushUnits.Dequeue() );
			
			if( 200 < ++pushCount )
			{
				this.pushUnits.Clear();
			}
		}while( this.pushUnits.Any() );
	}
	
	/// <summary>
	/// With a point, raises each usable item under it, and uses it if `use` is set; every other
	/// item is lowered. With no point, every item is lowered.
	/// </summary>
	public void CheckItemPoint( Vector2? point = null, bool use = false )
	{
		if( point.HasValue )
		{
			foreach( BattleFieldItem item in itemMng )
			{
				if( item.isUseItem() && item.IsHit(point.Value) )
				{
					item.SetRiseUp(true);
					
					if( use )
					{
						item.UseItem();
					}
				}
				else
				{
					item.SetRiseUp(false);
				}
			}
			
			// Refresh runs once after the loop, so the item collection is not changed while it is
			// being walked.
			if( use ) itemMng.ItemRefresh();
		}
		else
		{
			foreach( BattleFieldItem item in itemMng )
			{
				item.SetRiseUp(false);
			}
		}
	}
	
	/// <summary>
	/// Gives the position of the first usable heal potion that is hit at its own position, or null
	/// if there is none.
	/// </summary>
	public Vector2? GetFrontPotionPoint()
	{
		foreach( BattleItemPotion item in itemMng )
		{
			if( item.potionType != BattleItemManager.PotionType.Heal ) continue;
			
			if( !item.isUseItem() ) continue;
			
			if( !item.IsHit(item.mapPosition) ) continue;
			
			return item.mapPosition;
		}
		
		return null;
	}
	
	/// <summary>
	/// Queues an exit action for every player unit, moving only x to virtualScreenHeight * 0.7 *
	/// screenRate and keeping y.
	/// </summary>
	private void ExitUnit()
	{
		foreach( var unit in this.GetMyUnits() )
		{
			var nextPos = unit.mapPosition;
			
			nextPos.x = SystemConfig.virtualScreenHeight * 0.7f * this.screenRate;
			
			unitAction.Add( new CharacterUnit.ExitUnitData( unit, unit.mapPosition, nextPos ) );
		}
	}
	
	/// <summary>
	/// Queues a move-in from the left. Start x is max(x - max, -0.6 * max); with max 1000, x 100
	/// starts at -600 and x 500 starts at -500. On arrival the unit enters the push queue to settle
	/// overlaps, then goes idle.
	/// </summary>
	private void MoveInUnit( CharacterUnit unit )
	{
		unit.MountController();
		
		var start = unit.mapPosition;
		
		var max = SystemConfig.virtualScreenHeight * this.screenRate;
		
		start.x = Mathf.Max( start.x - max, -max * 0.6f );
		
		this.moveUnits.Enqueue( new CharacterUnit.MoveUnitData( unit, start, unit.mapPosition, false, u => { this.AddPushUnit( u ); u.AnimIdle(); } ) );
	}
	
	public void StartUpStatus()
	{
		foreach( var unit in GetMyUnits() )
		{
			unit.CreateBuddyStatus();
			unit.StartUpBuffEffect();
		}
	}
	
	/// <summary>
	/// Boss parts are never put in the push queue, so they are never moved by pushes.
	/// </summary>
	public void AddPushUnit( CharacterUnit unit )
	{
		if( unit.isBossParts ) return;
		
		this.pushUnits.Enqueue( unit );
	}
	
	private void AddPushChain( CharacterUnit unit )
	{
		if( unit.isBossParts ) return;
		
		this.pushUnits.Enqueue( unit );
	}
	
	/// <summary>
	/// Applies a unit's pending push, clamped to pushArea and the map's walls. Any alive unit it
	/// then overlaps is given a push that moves it away and is queued for its own pass. The unit's
	/// position is updated last and its push is reset to zero.
	/// </summary>
	private void PushUnit( CharacterUnit unit )
	{
		if( !unit.isAlive ) return;
		
		var push = unit.push;
		
		var next = unit.mapPosition + push;
		
		// Clamping changes the push, not the position. A unit 5 inside xMin with push.x -10 gets
		// push.x -5 and lands exactly on xMin.
		if( next.x < pushArea.xMin )
		{
			push.x += ( pushArea.xMin - next.x );
		}
		
		if( next.y < pushArea.yMin )
		{
			push.y += ( pushArea.yMin - next.y );
		}
		
		if( next.x > pushArea.xMax )
		{
			push.x += ( pushArea.xMax - next.x );
		}
		
		if( next.y > pushArea.yMax )
		{
			push.y += ( pushArea.yMax - next.y );
		}
		
		// MoveCircle works in map coordinates, so the screen-centred position is shifted by
		// halfScreen plus the grid offset before the push is checked against the map.
		push = this.container.map.MoveCircle(
			unit.mapPosition + halfScreen + GameUtility.cMapGridOffset,
			push,
			unit.radius
		);
		
		foreach( var other in GetAliveAllUnits() )
		{
			if( unit == other ) continue;
			
			var move = unit.mapPosition + push - other.mapPosition;
			
			// Exactly the same spot gives no direction to push in, so the other unit is given a
			// unit push at a random angle.
			if( move == Vector2.zero )
			{
				if( this.pushUnits.Contains( other ) ) continue;
				
				other.push = GameUtility.VectorRotateRad( Vector2.up, pushRMT.NextFloat() * 2f * Mathf.PI );
				
				AddPushChain( other );
				
				continue;
			}
			
			var magnitude = move.sqrMagnitude;
			
			var radius = unit.radius + other.radius;
			
			if( magnitude < radius*radius )
			{
				// Units already queued are skipped, so a chain never pushes the same unit twice
				// while it waits.
				if( this.pushUnits.Contains( other ) ) continue;
				
				// A zero axis is nudged to ±1 at random, so units lined up on an axis still
				// separate off that line.
				if( move.x == 0 ) move.x = pushRMT.NextBool() ? 1f : -1f;
				
				if( move.y == 0 ) move.y = pushRMT.NextBool() ? 1f : -1f;
				
				var place = move.normalized;
				
				// This places the other unit exactly radius + 1 from the moved unit's new
				// position, along the line joining them. With radii 30 + 30 and move (30,40), the
				// distance is 50 < 60, place is (0.6,0.8), and push is (-6.6,-8.8), giving a
				// distance of 61.
				other.push = -place * ( radius + 1f ) + move;
				
				AddPushChain( other );
			}
		}
		
		unit.mapPosition += push;
		unit.push = Vector2.zero;
	}
	#endregion
	
	#region Sprite Ex
	
	/// <summary>
	/// Finds sprite parts under child nodes named with "front" or "back" and hands them to the
	/// front and back layer sprites, which play them alongside the controller.
	/// </summary>
	private void SSControllerMapTransfer( SpriteStudioForUnity.SSController ctrl )
	{
		var front = new List<SpriteStudioForUnity.SSPart>();
		
		var back = new List<SpriteStudioForUnity.SSPart>();
		
		GetComponentsInChildContains<SpriteStudioForUnity.SSPart>( "front", ctrl.cachedTransform, front );
		
		GetComponentsInChildContains<SpriteStudioForUnity.SSPart>( "back",  ctrl.cachedTransform, back  );
		
		if( front.Count != 0 ) this.frontSprite.AttachPartPlay( ctrl, front.ToArray() );
		
		if( back.Count  != 0 ) this.backSprite .AttachPartPlay( ctrl, back .ToArray() );
	}
	
	/// <summary>
	/// Depth-first search of the children of `parent`; the parent itself is not checked. A child
	/// whose lowercased name contains `name` gives all T components under it and is not searched
	/// again, so nothing is collected twice. `name` must be lowercase to match.
	/// </summary>
	private void GetComponentsInChildContains< T >( string name, Transform parent, List<T> list ) where T : MonoBehaviour
	{
		if( parent == null ) return;
		
		foreach( Transform child in parent )
		{
			if( child.name.ToLower().Contains( name ) )
			{
				list.AddRange( child.GetComponentsInChildren<T>() );
				continue;
			}
			
			GetComponentsInChildContains< T >( name, child, list );
		}
	}
	#endregion
	
	#region ExternalData Custome
	
	public void AddSubAchivement( GameConfig.SubMissionConditionType conditionType, int value )
	{
		ed.subMissionAchievementInfo.AddAchievementValue( conditionType, value );
	}
	
	public void SetSubAchivement( GameConfig.SubMissionConditionType conditionType, int value )
	{
		ed.subMissionAchievementInfo.SetAchievementValue( conditionType, value );
	}
	
	public void SetMaxDamage( int value )
	{
		// Keeps the largest damage seen; smaller values leave the stored value as it is.
		this.maxDamage.Value = Mathf.Max( value, maxDamage.Value );
	}
	
	#endregion
	
	#region TestMethods
	
	public int GetTargetEmUnitCount()
	{
		return waveMng.GetTargetEmUnitCount();
	}
	
	/// <summary>
	/// Only enemy parents are handled: a new wave unit is made, takes the parent's place through
	/// Change, and is reported to the map manager.
	/// </summary>
	public void ChangeEmUnit( CharacterUnit parent, uint characterId, uint level )
	{
		if( parent is CharacterEnemy )
		{
			var unit = CreateWaveUnit( characterId, level, parent.enemyType, null, x=>{
				
				x.Change( (CharacterEnemy)parent );
				
			});
			
			mapManager.ReceiveEnemyIsChange( unit );
		}
	}
	
	/// <summary>
	/// Brings back every dead enemy with this character id.
	/// </summary>
	public void ResurrectEmUnit( uint characterId )
	{
		foreach( var unit in GetAllEmUnits() )
		{
			if( unit.unitData.chara_id != characterId ) continue;
			
			if( unit.isAlive ) continue;

			ResurrectEmUnit( unit );
		}
	}
	/// <summary>
	/// The map manager is told first, then the enemy is revived, given its turn state again and put
	/// back into the enemy deck.
	/// </summary>
	public void ResurrectEmUnit( CharacterUnit enemy )
	{
		if( enemy is CharacterEnemy )
		{
			mapManager.ReceiveEnemyIsResurrect( enemy );
			((CharacterEnemy)enemy).Ressurect();
			
			enemy.WaveTurn();
			
			waveMng.EmDeckEmit( enemy );
		}
	}
	
	/// <summary>
	/// Spawns up to `max` units around an enemy parent. d is the sum of the two radii, and d+20 and
	/// d+100 are passed to Create. The attacker count is checked before each spawn, and spawning
	/// stops once it is above the limit.
	/// </summary>
	public void CreateEmUnit( CharacterUnit parent, uint characterId, uint level, uint max )
	{
		for( int i = 0 ; i < max ; ++i )
		{
			if( MapManager.maxTargetAttacker < mapManager.GetTargetAttackerCount() ) return;
			
			if( parent is CharacterEnemy )
			{
				var unit = CreateWaveUnit( characterId, level, parent.enemyType, null, x=>{
					
					var d = x.radius + parent.radius;
					
					x.Create( (CharacterEnemy)parent, d+20, d+100 );
					
				});
				
				mapManager.ReceiveEnemyIsCreate( unit );
			}
		}
	}
	
	/// <summary>
	/// Buffs every alive enemy with this character id and gives back the list of units that were
	/// buffed.
	/// </summary>
	public List<CharacterUnit> BuffEmUnit( uint characterId, int atkUpValue, int atkUpTurn, int protectValue, int protectTurn, int barrierValue, int barrierTurn )
	{
		var list = new List<CharacterUnit>();
		
		foreach( var unit in GetAllEmUnits() )
		{
			if( unit.unitData.chara_id != characterId ) continue;
			
			if( !unit.isAlive ) continue;
			
			if( !( unit is CharacterEnemy ) ) continue;
			
			((CharacterEnemy)unit).Buff( atkUpValue, atkUpTurn, protectValue, protectTurn, barrierValue, barrierTurn );
			list.Add( unit );
		}
		
		return list;
	}
	
	#endregion
	#region GameMain
	
	/// <summary>
	/// Null actions and stoppers are ignored, so the lists hold only non-null delegates.
	/// </summary>
	public void SetSyncAction( Action action )
	{
		if( action == null ) return;
		
		syncActions.Add( action );
	}
	
	public void SetSyncStopper( Func<bool> stopper )
	{
		if( stopper == null ) return;
		
		syncStopper.Add( stopper );
	}
	
	public bool ForcedChangeBuddy( BuddyUnit buddy )
	{
		return changeMng.SetChangeBuddy( buddy, force : true );
	}
	
	public void ReportUnit( CharacterUnit unit )
	{
		process.Report( unit.computeResult );
	}
	
	/// <summary>
	/// Both overloads store the step as the current value and set a fixed maximum for that load
	/// sequence; ProgressCallback reports the pair.
	/// </summary>
	private void SetProgress( ProgressStartLoad progress )
	{
		this.loadProgressCurrent = (int)progress;
		
		this.loadProgressMax = 19;
	}
	
	private void SetProgress( ProgressNextLoadMap progress )
	{
		this.loadProgressCurrent = (int)progress;
		
		this.loadProgressMax = 9;
	}
	
	private CommonPageManager.CommonPageConnecting.ProgressResult ProgressCallback()
	{
		CommonPageManager.CommonPageConnecting.ProgressResult result = new CommonPageManager.CommonPageConnecting.ProgressResult() {
			current = this.loadProgressCurrent,
			max		= this.loadProgressMax,
		};
		
		return result;
	}
	
	#endregion
	
	#region MultiStampBonus
	
	public void OpenMultiStampMenu()
	{
		// The update-under-pause flag stays set only if the stamp menu reports that it actually
		// opened.
		this.updateUnderPause = this.multiStampMenu.IsOpenMultiStampMenu();
	}

	public void CloseMultiStampMenu()
	{
		this.updateUnderPause = false;
	}
	
	#endregion
	
	/// <summary>
	/// True in every transit mode except the main battle mode.
	/// </summary>
	public bool isOpenMenuWindow{ get{ return bpMng.transitMode != TransitMode.Battle_Main; } }
	
	public void LoadRuntimeEffect( Action callback )
	{
		StartCoroutine( LoadRuntimeEffectCoroutine( callback ) );
	}
	
	/// <summary>
	/// The callback runs only after the effect load coroutine finishes; it is called without a null
	/// check.
	/// </summary>
	private IEnumerator LoadRuntimeEffectCoroutine( Action callback )
	{
		yield return StartCoroutine( srm.Load_Effect() );
		
		callback();
	}
	#region copy debug from CharaInfo
	
	/// <summary>
	/// Turns a tile-pixel position into a screen-centred position. Integer division gives tile
	/// indices offset by one, so x 96, y 64 gives tileX 2, tileY 1, posX 93.75 - width/2 and posY
	/// height/2 - tileHeight. x in 0–31 gives tileX -1.
	/// </summary>
	public Vector2 ConvertMapPosition( int x, int y )
	{
		int tileSize = 32;
		
		float tileWidth = 37.5f;
		
		float tileHeight = container.mapFieldHeight / 20f;
		
		int tileX = x / tileSize - 1;
		
		int tileY = y / tileSize - 1;
		
		float posX = tileX * tileWidth - ( SystemConfig.virtualScreenWidth * 0.5f ) + ( tileWidth * 0.5f );
		
		float posY = - tileY * tileHeight + ( SystemConfig.virtualScreenHeight * 0.5f );
		
		return new Vector2( posX, posY );
	}
	
	#endregion
	
	#region SkillBattle
	
	/// <summary>
	/// Dims the field for a skill cut-in. The `blind` flag is set here and on the process, and read
	/// by the finish blind pair.
	/// </summary>
	private void SkillBeginBlind()
	{
		blind = true;
		process.blind = true;
		
		// Color is a struct, so changing alpha below changes only this copy and not the shared
		// blind color.
		var color = GameUtility.cBlindColor;
		
		foreach( var obj in mapManager.mapObjBacks )
		{
			switch( obj.format )
			{
				case MapObj.Format.SpriteStudio:
					obj.spriteController.mulColor = color;
					break;
				case MapObj.Format.Sprite:
					obj.objTexture.color = color;
					break;
			}
		}
		foreach( var obj in mapManager.mapObjSorts )
		{
			// Boss layers keep their look. Other sorted objects take the blind tint, with alpha 1
			// for back objects and 0 for the rest.
			if( obj.layer == MapObj.Layer.FoeBoss || obj.layer == MapObj.Layer.FriendBoss ) continue;
			
			color.a = obj.isBackObj ? 1f : 0f;
			
			switch( obj.format )
			{
				case MapObj.Format.SpriteStudio:
					obj.spriteController.mulColor = color;
					break;
				case MapObj.Format.Sprite:
					obj.objTexture.color = color;
					break;
			}
		}
		foreach( var obj in mapManager.mapObjGimmicks  )
		{
			if( !obj.effect ) continue;
			
			obj.effect.show = false;
		}
		foreach( var unit in GetAllUnits() )
		{
			unit.BlindBegin();
		}
		foreach( var gimmick in gimmicks )
		{
			gimmick.BlindBegin();
		}
		foreach( BattleItemPotion item in itemMng )
		{
			item.SetView( false );
		}
		
		for( int i = cards.Count-1 ; 0 <= i ; --i )
		{
			cards[i].SetView( false );
		}

		boostMng.SetActive( false );
	}
	
	/// <summary>
	/// Undoes SkillBeginBlind. mulColor null and white texture put back the normal look, and the
	/// boss layers are left unchanged.
	/// </summary>
	private void SkillEndBlind()
	{
		blind = false;
		process.blind = false;
		
		foreach( var obj in mapManager.mapObjBacks )
		{
			switch( obj.format )
			{
				case MapObj.Format.SpriteStudio:
					obj.spriteController.mulColor = null;
					break;
				case MapObj.Format.Sprite:
					obj.objTexture.color = Color.white;
					break;
			}
		}
		foreach( var obj in mapManager.mapObjSorts     )
		{
			if( obj.layer == MapObj.Layer.FoeBoss || obj.layer == MapObj.Layer.FriendBoss ) continue;
			
			switch( obj.format )
			{
				case MapObj.Format.SpriteStudio:
					obj.spriteController.mulColor = null;
					break;
				case MapObj.Format.Sprite:
					obj.objTexture.color = Color.white;
					break;
			}
		}
		foreach( var obj in mapManager.mapObjGimmicks  )
		{
			if( !obj.effect ) continue;
			
			obj.effect.show = true;
		}
		foreach( var unit in GetAllUnits() )
		{
			unit.BlindEnd();
		}
		foreach( var gimmick in gimmicks )
		{
			gimmick.BlindEnd();
		}
		foreach( BattleItemPotion item in itemMng )
		{
			item.SetView( true );
		}
		
		for( int i = cards.Count-1 ; 0 <= i ; --i )
		{
			cards[i].SetView( true );
		}

		boostMng.SetActive( true );
	}
	
	/// <summary>
	/// Dims the field for the finish sequence with a 0.3 grey. If a skill blind is already active,
	/// items, cards and the tint of non-boss objects are left as the skill set them.
	/// </summary>
	private void FinishBeginBlind()
	{
		if( !blind )
		{
			foreach( BattleItemPotion item in itemMng )
			{
				item.SetViewFix( false );
			}
			
			for( int i = cards.Count-1 ; 0 <= i ; --i )
			{
				cards[i].SetViewFix( false );
			}
		}
		
		{
			var color = new Color( 0.3f, 0.3f, 0.3f, 1f );
			
			foreach( var obj in mapManager.mapObjSorts     )
			{
				if( obj.layer == MapObj.Layer.FoeBoss || obj.layer == MapObj.Layer.FriendBoss )
				{
					if( obj.format == MapObj.Format.SpriteStudio )
					{
						// Boss objects are not dimmed. Their SpriteStudio controllers get
						// Pause(false), and FinishEndBlind gives them Pause(true).
						obj.spriteController.Pause( false );
					}
					
					continue;
				}
				
				if( blind ) continue;
				
				color.a = obj.isBackObj ? 1f : 0f;
				
				switch( obj.format )
				{
					case MapObj.Format.SpriteStudio:
						obj.spriteController.mulColor = color;
						break;
					case MapObj.Format.Sprite:
						obj.objTexture.color = color;
						break;
				}
			}
			foreach( var obj in mapManager.mapObjGimmicks  )
			{
				if( !obj.effect ) continue;
				
				obj.effect.show = false;
			}
			foreach( var gimmick in gimmicks )
			{
				gimmick.BlindBegin();
			}
		}
	}
	
	/// <summary>
	/// Mirror of FinishBeginBlind: fix-view items and cards come back and tints are restored,
	/// except while a skill blind is still active.
	/// </summary>
	private void FinishEndBlind()
	{
		if( !blind )
		{
			foreach( BattleItemPotion item in itemMng )
			{
				item.SetViewFix( true );
			}
			
			for( int i = cards.Count-1 ; 0 <= i ; --i )
			{
				cards[i].SetViewFix( true );
			}
		}
		
		foreach( var obj in mapManager.mapObjSorts     )
		{
			if( obj.layer == MapObj.Layer.FoeBoss || obj.layer == MapObj.Layer.FriendBoss )
			{
				if( obj.format == MapObj.Format.SpriteStudio )
				{
					obj.spriteController.Pause( true );
				}
				
				continue;
			}
			
			if( blind ) continue;
			
			switch( obj.format )
			{
				case MapObj.Format.SpriteStudio:
					obj.spriteController.mulColor = null;
					break;
				case MapObj.Format.Sprite:
					obj.objTexture.color = Color.white;
					break;
			}
		}
		foreach( var obj in mapManager.mapObjGimmicks  )
		{
			if( !obj.effect ) continue;
			
			obj.effect.show = true;
		}
		foreach( var gimmick in gimmicks )
		{
			gimmick.BlindEnd();
		}
	}
	
	#endregion
	
	#region Result
	
	/// <summary>
	/// Treats the codes as bit flags and is true when they share any bit; for example 0b0011 and
	/// 0b0110 share 0b0010. A zero code never matches.
	/// </summary>
	public static bool IsResultMatch( ResultCode a, ResultCode b )
	{
		return ( (ushort)a & (ushort)b ) != 0;
	}

	#endregion
	
	#region Boss
	
	public MapObjSort GetBossMapObjSort( BossBase.Camp camp )
	{
		return this.mapManager.GetBossMapObjSort( camp );
	}
	
	public BossUnit GetBossUnit( BossBase.Camp camp )
	{
		return this.bossBattleManager.GetBossUnit( camp );
	}
	
	#endregion
}

/*
 * Handles battle touch input on character icons (buddy swap by drag, skill toggle by tap,
 * character detail by long press), the clear, give-up and continue exits, HP healing and gauge
 * setup, pause eligibility, tutorial focus and cursors, auto and speed toggles, and floating
 * battle labels. InputUpdate drives touchMng and then UnderInputUpdate. Its Touch case records the
 * touched unit, its Hold and Move cases preview a swap or count down to the detail view, and its
 * End case resolves the gesture through EndTouchAction. Across frames, touchBuddyUnit,
 * touchBuddyP, touchHoldTime, isBuddyChange and isCharaDetail carry the gesture state. Labels
 * follow one path: the Emit methods convert positions through screenMng, and the Create methods
 * build a label and pass it to labelMng.
 */
using System.Linq;
using UnityEngine;

using GameBattle;

/*
* ゲーム内状態を作る君
*/

public partial class GameManager : MonoBehaviour
{
	/// <summary>
	/// Runs once per frame unless updatePause is set, then keeps the help message in step with the
	/// front unit of the selected buddy while a selector is active.
	/// </summary>
	void InputUpdate()
	{
		if( updatePause )		return;
		bool nowBattleCharaDetail = ed.isBattleCharaDetail;
		// The touch manager is left idle while a battle character detail view is open, so touches
		// then reach only the buddy icon handling.
		if( ! nowBattleCharaDetail	)		touchMng.TouchUpdate();
		UnderInputUpdate();

		if( process.selector )	{
			BattleHelpMessage.MessageType mes = helpMsg.messageType;
			switch( mes )
			{
			case BattleHelpMessage.MessageType.SkillLack:
			case BattleHelpMessage.MessageType.SkillBind:
			case BattleHelpMessage.MessageType.ChangeBind:
				// Bind and lack messages stay up until closed; once closed, control falls into
				// default, which replaces them with the normal message.
				if( ! helpMsg.isClose )	break;
				goto default;
			default:
				var attackParamInfo = process.selectBuddy.front.paramInfo;
				// ExCounter takes precedence over the single-target Info message, and None hides
				// the message for other attacks.
				var messageType = attackParamInfo.compute.isExCounter() ? BattleHelpMessage.MessageType.ExCounter : (attackParamInfo.isSingle ? BattleHelpMessage.MessageType.Info : BattleHelpMessage.MessageType.None);
				helpMsg.ViewMessage(messageType);
				break;
			}
		}
	}

	/// <summary>
	/// Turns the current InputManager action into buddy icon gestures; state from the Touch frame
	/// is read again on later Hold, Move and End frames.
	/// </summary>
	void UnderInputUpdate()
	{
		if( updateUnderPause )	return;

		isCharaDetail = ed.isBattleCharaDetail;

		GameManager.BuddyUnit			buddy = process.selectBuddy;
		InputManager					input = InputManager.getInstance;
		InputManager.TouchAction	touchAction = input.Action;

		switch( touchAction )
		{
		case InputManager.TouchAction.Touch:
			if( touchMng.isSelectUnit )	break;
			// Touch position is centred and Y-flipped, so it matches the icon rectangles built
			// below.
			var touchP = input.TouchPos_Center.FlipY();
			// Unit transform positions are in a unit space; multiplying by half the virtual screen
			// height moves them into the touch space. For example, a height of 960 gives 480, so a
			// unit at x 0.25 shifts its icon rectangle by 120.
			var infoMoveLimit = SystemConfig.virtualScreenHeight * 0.5f;
			isBuddyChange = false;
			touchBuddyP = touchP;
			touchBuddyUnit = null;

			// Back icons are tested before front icons, so where the two overlap the back unit
			// wins.
			foreach( var backUnit in GetBackUnits() )
			{
				Rect back = backIconArea;
				var unitP = (Vector2)(Vector3)backUnit.cacheTrans.position;
				unitP *= infoMoveLimit;
				back.x += unitP.x;	back.y += unitP.y;
				if( back.Contains( touchP ) )
				{
					touchBuddyUnit = backUnit;
					// A swap preview starts only when the touched back unit belongs to the
					// selected buddy and that buddy has a back partner.
					if( IsUseBuddyCheck() && (buddy.back == touchBuddyUnit) && buddy.isBack )
						changeMng.SetDrag( touchBuddyUnit.currentBuddy, false );
					break;
				}
			}
			// Front icons are searched only when no back icon was hit.
			if( !touchBuddyUnit )	foreach( var frontUnit in GetFrontUnits() )
			{
				Rect front = frontIconArea;
				var unitP = (Vector2)(Vector3)frontUnit.cacheTrans.position;
				unitP *= infoMoveLimit;
				front.x += unitP.x;	front.y += unitP.y;
				if( front.Contains( touchP ) )
				{
					touchBuddyUnit = frontUnit;
					if( IsUseBuddyCheck() && (buddy.front == touchBuddyUnit) && buddy.isBack )
						changeMng.SetDrag( touchBuddyUnit.currentBuddy, true );
					break;
				}
			}
			// A touch must be held for 0.3 seconds before the detail view opens.
			touchHoldTime = 0.3f;
			break;

		case InputManager.TouchAction.Hold:
		case InputManager.TouchAction.Move:
			// A touch that began outside every icon is ignored until the next Touch.
			if( touchBuddyUnit == null )		break;

			if( IsUseBuddyCheck() )
			{
				if( (touchBuddyUnit == buddy.front) || (touchBuddyUnit == buddy.back) )
				{
					if( ! isCharaDetail && buddy.isBack )
					{
						// p is the finger's travel since the touch began. A front unit is dragged
						// by negative Y and a back unit by positive Y, each clamped to 0..10.
						var p = input.TouchPos_Center.FlipY() - touchBuddyP;
						float v;
						bool isFront = (buddy.front == touchBuddyUnit);
						if( isFront )	v = Mathf.Clamp( -p.y, 0f, 10f );
						else			v = Mathf.Clamp( p.y, 0f, 10f );
						// Reaching 10 commits the swap in this frame through the End handling. For
						// example, a front touch with p.y of -12 gives v 10 and a swap, while p.y
						// of -6 gives v 6 and Drag is called with 0.12.
						if( 10f <= v )
						{
							isBuddyChange = true;
							goto case InputManager.TouchAction.End;
						}
						changeMng.Drag( touchBuddyUnit.currentBuddy, isFront, v/50f );
					}
				}
			}

			/* Charadetail */
			if( tutorialMng.isCtrlMask( BattleTutorialManager.ControlMask.CharaView ) )
			{
				// The hold timer counts down every Hold or Move frame. Once it passes zero, or a
				// detail view is already open, the detail opens and the gesture ends.
				touchHoldTime -= Time.deltaTime;
				if( touchHoldTime < 0f || isCharaDetail )
				{
					touchBuddyUnit.OpenDetail( _bpMng );
					// Setting isCharaDetail here makes EndTouchAction skip the swap and skill
					// handling for this gesture.
					isCharaDetail = true;
					goto case InputManager.TouchAction.End;
				}
			}
			break;

		case InputManager.TouchAction.End:
			EndTouchAction();
			break;
		}
	}

	/// <summary>
	/// Resolves a finished gesture: it first clears any drag preview, then, unless a detail view
	/// opened, either commits a buddy swap or toggles the front unit's skill.
	/// </summary>
	void EndTouchAction()
	{
		if( touchBuddyUnit == null )		return;
		GameManager.BuddyUnit		buddy = process.selectBuddy;

		if( IsUseBuddyCheck() && buddy.isBack )
		{
			if( (buddy.front == touchBuddyUnit) )	changeMng.ResetDrag( touchBuddyUnit.currentBuddy, true );
			else if( (buddy.back == touchBuddyUnit) )	changeMng.ResetDrag( touchBuddyUnit.currentBuddy, false );
		}

		if( !isCharaDetail )
		{
			if( isBuddyChange )
			{
				// The ChangeBind message is shown before the swap attempt, and the swap sound
				// plays only when SetChangeBuddy reports success.
				if( buddy.front.buff.isChangeBind() )
					helpMsg.ViewMessage( BattleHelpMessage.MessageType.ChangeBind );

				if( changeMng.SetChangeBuddy( buddy ) )			audioMng.SE_UI_play( AudioManager.SE_Type.SE_BUDDY_CHANGE_AUDIO, SingleObject<ExternalData>.instance.getSEVolume, false );
			}
			else if( (buddy.front == touchBuddyUnit) && process.selector )	//Skill Change
			{
				// Under skill bind the attack type is forced back to Attack instead of being
				// toggled.
				if( touchBuddyUnit.buff.isSkillBind() )	//Skill封印による攻撃変更を防ぐ
				{
					 touchBuddyUnit.attackType = CharacterBase.UseAttackType.Attack;
					 helpMsg.ViewMessage( BattleHelpMessage.MessageType.SkillBind );
				}
				else if( tutorialMng.isCtrlMask( BattleTutorialManager.ControlMask.SkillChange ) )
				{
					// When UseAtkChange refuses a change and the unit is still on Attack,
					// SkillLack is shown; the ChangeSkill tutorial checkpoint passes either way.
					if( ! touchBuddyUnit.UseAtkChange() )			//攻撃一つの場合スキルボタンを押しても攻撃扱い
						if( touchBuddyUnit.attackType == CharacterBase.UseAttackType.Attack ) helpMsg.ViewMessage( BattleHelpMessage.MessageType.SkillLack );
					tutorialMng.CheckPointPass( BattleTutorialManager.CheckPoint.ChangeSkill );
				}
				// Called after either branch, so the stand pose is refreshed for both the bound
				// and the unbound case.
				SelectStandMotion( touchBuddyUnit );
			}
		}

		// Clearing the unit makes later Hold and Move frames ignore input until a new Touch.
		touchBuddyUnit = null;
	}

	/// <summary>
	/// A reduced touch handler that walks process.view entries instead of the buddy lists; it
	/// supports only a long press to open the detail view, with no swap or skill change.
	/// </summary>
	void OtherInputUpdate()
	{
		if( updatePause)				return;
		if( updateUnderPause)			return;
		InputManager input = InputManager.getInstance;
		InputManager.TouchAction touchAction = input.Action;

		switch( touchAction )
		{
		case InputManager.TouchAction.Touch:
			if( touchMng.isSelectUnit )	break;
			var touchP = input.TouchPos_Center.FlipY();
			float infoMoveLimit = SystemConfig.virtualScreenHeight * 0.5f;
			touchBuddyP = touchP;
			touchBuddyUnit = null;

			foreach( var vb in process.view )
			{
				// Entries without a back unit are skipped, because vb.back is read only when
				// isBack is true.
				if( ! vb.isBack )	continue;
				CharacterUnit backUnit = vb.back;
				Rect back = backIconArea;
				var unitP = (Vector2)(Vector3)backUnit.cacheTrans.position;
				unitP *= infoMoveLimit;
				back.x += unitP.x;	back.y += unitP.y;
				if( back.Contains( touchP ) )
				{
					touchBuddyUnit = backUnit;
					break;
				}
			}
			if( !touchBuddyUnit )
				foreach( var vb in process.view )
				{
					if( ! vb.isFront )	continue;
					CharacterUnit frontUnit = vb.front;
					Rect front = frontIconArea;
					var unitP = (Vector2)(Vector3)frontUnit.cacheTrans.position;
					unitP *= infoMoveLimit;
					front.x += unitP.x;	front.y += unitP.y;
					if( front.Contains( touchP ) )
					{
						touchBuddyUnit = frontUnit;
						break;
					}
				}
			// With a detail view already open the timer starts at 0, so the first Hold or Move
			// frame opens the next detail at once.
			touchHoldTime = ed.isBattleCharaDetail ? 0f : 0.3f;
			break;

		case InputManager.TouchAction.Hold:
		case InputManager.TouchAction.Move:
			if( !touchBuddyUnit )		break;

			// A squared move above 25, that is more than 5 units, counts as a drag and cancels the
			// long press.
			if( 25 < input.Move.sqrMagnitude )		//Drag
			{
				touchBuddyUnit = null;
				break;
			}


			/* Charadetail */
			if( tutorialMng.isCtrlMask( BattleTutorialManager.ControlMask.CharaView ) && ! blind )
			{
				touchHoldTime -= Time.deltaTime;
				if( touchHoldTime < 0f )
				{
					touchBuddyUnit.OpenDetail( _bpMng );
					touchBuddyUnit = null;
					break;
				}
			}
			break;

		case InputManager.TouchAction.End:
			break;
		}
	}

	//クリア画面でのタップ動作でゲーム終了
	void TouchClearConnect()
	{
		// Clears the next-tap prompt before handing the exit to clearMng.
		nextTap.ViewMessage( BattleHelpMessage.MessageType.None );
		clearMng.GameExit();
	}

	public	void GameGiveUpExit()
	{
		// A give-up is not sent once the game is already cleared.
		if( process.phase == Phase.GameClear )		return;
		connecter.SendGiveUp();
	}

	public bool IsGameOver()
	{
		return process.phase == Phase.GameOver;
	}

	private void GameContinue()
	{
		// Continue is accepted only from the GiveUp or GameOver phase.
		if( (process.phase != Phase.GiveUp) && (process.phase != Phase.GameOver) )		return;
		timeMng.SetTime_Failed( false );

		audioMng.SEPlay( "SE_94_continue", ed.getSEVolume, false );
		AddSubAchivement( GameConfig.SubMissionConditionType.Continue, 1 );
		// Continuing restores HP to full, refreshes every unit plate and resets action and touch
		// state before the units mount their controllers again.
		currentHP.Value = currentMaxHP.Value;
		foreach( CharacterUnit cp in GetAllMyUnitPlate() ) cp.ContinueRefresh();
		actionMng.Reset();
		touchMng.Reset();
		foreach( var my in GetMyUnits() )	my.MountController();

		// The phase becomes Recovery before failedMng.Continue runs.
		process.phase = Phase.Recovery;

		failedMng.Continue();
	}

	private	void ClearBattleExit()
	{
		// ソロ・修練場・協力はクリアをサーバーへ送り、返事(報酬)を結果画面に残してから抜ける
		if( ed.battleMode == GameConfig.BattleMode.Normal || ed.battleMode == GameConfig.BattleMode.Tower || ed.battleMode == GameConfig.BattleMode.Multi )
		{
			// The server path exits later, from the response callback; other battle modes exit
			// straight away through bpMng.
			SendResultSolo();
			return;
		}
		bpMng.ClearBattleExit();
	}

	/// <summary>
	/// ソロのクリア報告: 達成したサブミッション(1 から、ミッション情報の並び順)、ターン数、拾わなかったドロップを送る
	/// </summary>
	private	void SendResultSolo()
	{
		// isSendResult makes repeated calls send the report once; nothing here clears it.
		if( isSendResult )		return;
		isSendResult = true;
		MissionInfo mission = ed.GetMissionInfo( ed.missionId );
		var clears = new System.Collections.Generic.List<uint>();
		// With no mission info the loop does not run and an empty list is sent; indices are
		// reported 1-based, so the third sub-mission is reported as 3.
		for( int i = 0; mission != null && i < mission.subMission.Count; i++ )
		{
			MissionInfo.SubMission sub = mission.subMission[i];
			int value = ed.subMissionAchievementInfo.GetAchievementValue( sub.type );
			// 術での止めは達成したか、他は回数・量の上限以内か
			if( sub.type == GameConfig.SubMissionConditionType.SkillLastAttack ? sub.value <= value : value <= sub.value )
				clears.Add( (uint)( i + 1 ) );
		}
		// bpMng.ClearBattleExit runs only when IsMissionResponseOk accepts the response status.
		SingleObject<NetworkManager>.instance.ResultSolo( ed.userInfo.hash, clears.ToArray(), (uint)getTurn, excludeDrops, excludeGems,
			res => { if( NetworkManager.IsMissionResponseOk( (StatusCode)res.status_code ) )	bpMng.ClearBattleExit(); } );
	}
	private	bool isSendResult = false;
	private	void GiveUpBattleExit()
	{
		bpMng.GiveUpBattleExit();
	}
	private	void ContinueBattle()
	{
		bpMng.ContinueBattle();
	}
	private	void FailedBattleExit()
	{
		bpMng.FailedBattleExit();
	}
	private	void DrawBattleExit()
	{
		bpMng.DrawBattleExit();
	}

	void DamageHeal_Full()
	{
		// Heals exactly the missing HP, so HP ends at its maximum.
		DamageHeal( currentMaxHP.Value - currentHP.Value );
	}
	void DamageHeal_Map()
	{
		// Heals a map-defined share of the missing HP, rounded up. For example, 35 missing at rate
		// 0.5 gives 17.5, which becomes 18.
		DamageHeal( Mathf.CeilToInt( (currentMaxHP.Value - currentHP.Value) * container.map.GetDamageHealRate() ) );
	}
	void DamageHeal( int healValue )
	{
		// The heal label appears at the life gauge bar centre, scaled from unit space by half the
		// screen height, as a HUD label.
		CreateHealLabel( healValue, (Vector2)( _container.lifeGauge.GetGlobalBarCenterPoint() * (ScreenHeight * 0.5f) ), true, renderQueue_unitPanel );
		process.HealHPBarEffect();
		// HP is clamped so a heal never pushes it above the maximum.
		currentHP.Value = Mathf.Min( currentMaxHP.Value, currentHP.Value + healValue );

		SpriteEffectController healCharaEffect;
		// Each unit gets its own heal effect, which destroys itself when its playback ends.
		foreach( CharacterUnit unit in GetMyUnits() )
		{
			healCharaEffect = CreateHealCharaEffect();
			unit.AttachHealEffectFakeTrans( healCharaEffect );
			healCharaEffect.SetPlayEndDestroy( true );
			healCharaEffect.PlayEffect();
		}
	}

	/// <summary>
	/// Applies next-floor abilities to the units from GetMyUnits and also to the back units.
	/// </summary>
	void NextFloorAbilityUnit()
	{
		foreach( CharacterUnit unit in GetMyUnits() )
		{
			unit.NextFloorAbility();
		}
		foreach( CharacterUnit unit in GetBackUnits() )
		{
			unit.NextFloorAbility();
		}
	}

	void UpdateMapFloorLabel()
	{
		// Shows the floor as 1-based, for example mapIndex 0 of 5 maps shows "1/5".
		container.mapFloorLabel.text = (mapManager.mapIndex + 1).ToString() + "/" + mapManager.missionInfo.mapCount;
	}

	public	void OnClickExitBattle()
	{
		ClearBattleExit();
	}


	public void GameStop( float time )
	{
		// Keeps the longest requested stop, so a shorter request never cuts a running stop short.
		timeStop = Mathf.Max( timeStop, time );
	}

	private void SetPvPParamLife( EntangledInt life, EntangledInt maxLife )
	{
		// arenaHp is a percentage. For example, 150 gives 1.5, so a max of 2000 becomes 3000; life
		// is set equal to it, so the fighter starts full. The int cast truncates.
		float arenaParam = (float)ed.PvPParamData.arenaHp * 0.01f;
		life.Value = maxLife.Value = (int)( (float)maxLife.Value * arenaParam );
	}

	/// <summary>
	/// Adds to the shared currentMaxHP and returns that same object, so repeated calls accumulate
	/// into one total.
	/// </summary>
	private EntangledInt GetMaxHP( int hp )
	{
		currentMaxHP.Value += hp;
		return currentMaxHP;
	}
	/// <summary>
	/// Like GetMaxHP, this adds to the shared currentHP and returns that same object.
	/// </summary>
	private EntangledInt GetHP( int hp )
	{
		currentHP.Value += hp;
		return currentHP;
	}

	void SimulateHp( int value )
	{
		container.lifeGauge.Simulate( value );
	}

	void EmSimulateHp( int value )
	{
		container.vsLifeGauge.Simulate( value );
	}

	/// <summary>
	/// Replaces the HP references used everywhere in this class and rebinds the life gauge to them.
	/// </summary>
	private void SetSelectHP( EntangledInt newHP, EntangledInt newMaxHP )
	{
		currentHP = newHP;
		currentMaxHP = newMaxHP;
		container.lifeGauge.SetLife( newHP, newMaxHP, 0, 0 );
	}

	public bool SetGamePause( bool pause )
	{
		// Unpausing is always allowed; a pause request is refused with false unless IsSetGamePause
		// agrees.
		if( pause && ! IsSetGamePause() )	return false;
		SetUpdatePause( pause );
		return true;
	}

	/// <summary>
	/// バトルでポーズしても良い状態かどうか。
	/// 現在の状態ではバトルのポーズに影響する状態が増える度にこっそり調べて修正しておかないとポーズ不能になる。
	/// </summary>
	public	bool IsSetGamePause()		// バトルポーズに影響するかどうか
	{
		// Any single busy state blocks pausing: tutorial, loading, wipe, floor or finish effects,
		// wave, clear, failure, a buddy change, event pause, heal effect, or no battle state
		// change.
		if( tutorialMng.isTutorial )		return false;
		if( loadQueue.Any() )					return false;
		if( !wipe.isWipeOutEnd )			return false;
		if( floorEffect )						return false;
		if( finishEffect )						return false;
		if( waveMng.IsWave() )				return false;
		if( clearMng.IsClear() )				return false;
		if( failedMng.IsFailed() )				return false;
		if( changeMng.isChange() )			return false;
		if(eventPause)							return false;
		if( healEffect )						return false;
		if( !process.isBattleStateChange)	return false;

		return true;
	}

	/// <summary>
	/// Runs in a fixed order: it shows the event's help message, then applies the focus type, then
	/// the cursor type, then the ChakraMax effect if that mask is set.
	/// </summary>
	public	void TutorialOpen( BattleTutorialManager.BattleTutorialEvent tutorialEvent )
	{
		GameManager.BuddyUnit		buddy = process.selectBuddy;

		helpMsg.ViewMessage( tutorialEvent.helpType );

		switch( tutorialEvent.focus )
		{
		case BattleTutorialManager.FocusType.Target:
			// The break inside the loop means only the first enemy is focused.
			foreach( CharacterUnit unit in GetEmUnits() )
			{
				tutorialMng.AddCharaFocus( unit );
				break;
			}
			break;
		case BattleTutorialManager.FocusType.HpBar:
			foreach( CharacterUnit unit in GetEmUnits() )
			{
				// Bosses are left out of HP bar focus.
				if( unit.isBoss )			continue;
				tutorialMng.AddHPBarFocus( unit );
			}
			break;
		case BattleTutorialManager.FocusType.CurrentIcon:
			if( buddy != null )
			   tutorialMng.AddIconFocus( buddy );
			break;
		case BattleTutorialManager.FocusType.IconAttribute:
			foreach( GameManager.BuddyUnit b in process.deck )
			{
				if( ! b.isFront )			continue;
				tutorialMng.AddIconAttributeFocus( b );
			}
			foreach( CharacterUnit unit in GetEmUnits() )
			{
				if( unit.isBoss )			continue;
				tutorialMng.AddHPBarFocus( unit );
			}
			break;
		case BattleTutorialManager.FocusType.Attribute:
			tutorialMng.AddAttributeFocus( container.attributeIcon );
			break;
		}
		switch( tutorialEvent.cursor )
		{
		case BattleTutorialManager.CursorType.ToTarget:
			if( buddy!=null && buddy.isFront )
				foreach( CharacterUnit unit in GetEmUnits() )
				{
					tutorialMng.SetCursorTarget( buddy.front, unit );
					break;
				}
			break;
		case BattleTutorialManager.CursorType.ToFriend:
			if( buddy!=null && buddy.isFront )
				foreach( CharacterUnit unit in GetMyUnits() )
				{
					if( unit == buddy.front )	continue;
					tutorialMng.SetCursorTarget( buddy.front, unit );
					break;
				}
			break;
		case BattleTutorialManager.CursorType.ToSkill:
			if( buddy!=null && buddy.isFront )
			{
				Vector2 targetPoint = Vector2.zero;
				int count = 0;
				// Averages the positions of the first target enemies, and at least one. For
				// example, target 2 with enemies at (0,0) and (100,40) gives (50,20), which is
				// then offset by the skill circle and Y-flipped.
				foreach( CharacterUnit unit in GetEmUnits() )
				{
					targetPoint += unit.mapPosition;
					if( tutorialEvent.target <= (++count) )		break;
				}
				// count stays 0 only when there are no enemies, which avoids a division by zero.
				if( count != 0 ) targetPoint/= count;
				Vector2 skillPoint = targetPoint - buddy.front.paramInfo.circle.OffsetToVector2();
				tutorialMng.SetCursorTarget( buddy.front, skillPoint.FlipY() );
			}
			break;
		case BattleTutorialManager.CursorType.IconSlide:
			if( buddy!=null )
				tutorialMng.SetCursorIconSlide( buddy );
			break;
		case BattleTutorialManager.CursorType.IconTouch:
			if( buddy!=null )
				tutorialMng.SetCursorIconTouch( buddy );
			break;
		}

		if( tutorialMng.isCtrlMask( BattleTutorialManager.ControlMask.ChakraMax ) )
		{
			// In ChakraMax tutorials each own unit shows a heal effect and has its chakra filled.
			foreach( CharacterUnit unit in GetMyUnits() )
			{
				{
					SpriteEffectController healCharaEffect = CreateHealCharaEffect();
					unit.AttachHealEffectFakeTrans( healCharaEffect );
					healCharaEffect.SetPlayEndDestroy( true );
					healCharaEffect.PlayEffect();
				}
				unit.TutorialChakraMax();
			}
		}
	}
	public	void TutorialViewClose()		{ tutorialMng.ViewClose(); }

	public	bool IsAuto						{ get { return updateAuto; } }
	public	bool IsTimeSpeed				{ get { return timeMng.IsTime_Double() || timeMng.IsTime_Triple(); } }
	public	void ChangeAuto()
	{
		if( eventPause || process == null )			return;
		// XOR toggles auto only while process.isAutoMode is true; when it is false, updateAuto
		// keeps its value.
		updateAuto ^= process.isAutoMode;
		UpdateAutoIcon();
	}
	public	bool IsTimeDouble				{ get { return timeMng.IsTime_Double(); } }
	public	bool IsTimeTriple				{ get { return timeMng.IsTime_Triple(); } }
	public	void ChangeSpeed()				{ timeMng.SetTime_Double( ! timeMng.IsTime_Double() ); UpdateSpeedIcon(); }
	public	void ChangeSpeed3()				{ timeMng.SetTime_Triple( ! timeMng.IsTime_Triple() ); UpdateSpeedIcon(); }
	private	void UpdateAutoIcon()			{ UpdateAutoIcon( false ); }
	/// <summary>
	/// The auto plate shows only while auto is on and either the battle state allows change or
	/// fixedOnPlate forces it.
	/// </summary>
	private void UpdateAutoIcon( bool fixedOnPlate )
	{
		container.autoIcon.fileName = updateAuto ? "06_Auto_on" : "06_Auto_off";
		container.autoIcon.SetTexture( ResourceManager.ShaderFormat.RGBA );
		if( updateAuto && (process.isBattleStateChange || fixedOnPlate) )
			container.AutoPlayPlateObject.SetActive( true );
		else
			container.AutoPlayPlateObject.SetActive( false );
		// While auto is on the device screen is kept awake; otherwise the system sleep setting
		// applies.
		UnityEngine.Screen.sleepTimeout = updateAuto ? UnityEngine.SleepTimeout.NeverSleep : UnityEngine.SleepTimeout.SystemSetting;
	}
	private	void UpdateSpeedIcon()
	{
		// Double and triple speed share the same "on" sprite.
		bool speed = timeMng.IsTime_Double() || timeMng.IsTime_Triple();
		container.SpeedBlender.blend = speed;
		container.speedIcon.spriteName = speed ? "double_speed_btn_on" : "double_speed_btn_off";
		container.speedIcon.MakePixelPerfect();
	}

	public void StartDamageLabel()
	{
		ClearHits();
	}

	/// <summary>
	/// Ends a damage sequence: labels are released from pause and skip their current phase, and any
	/// chain effect plays "out" and destroys itself.
	/// </summary>
	public void EndDamageLabel()
	{
		DisablePauseAllLabels();
		SkipPhaseAllLabels();

		if( chainHitEf )
		{
			chainHitEf.PlayEffect( "out", string.Empty );
			chainHitEf.SetPlayEndDestroy( true );
			chainHitEf = null;
		}
	}

	void EmitHitLabel( GameUtility.IModuleAccessor attacker, GameUtility.IModuleAccessor defender )
	{
		// The counter goes up before the test, so the first hit shows no label and labels start at
		// 2 hits.
		if( ++hitCount < 2 )				return;

		CreateHitsLabel( hitCount, new Vector2(254f,445f), new Vector2(250f,470f) );

		if( attacker.isPlayer && hitCount == GameUtility.SpecialChainHit )
		{
			if( chainHitEf )		UnityEngine.Object.Destroy( chainHitEf.cachedGameObject );
			chainHitEf = CreateChainHitEffect();
			chainHitEf.PlayEffect( string.Empty, "out" );

			Vector2 defenderPosition = defender.viewPosition;
			// In a mirrored world the X of the defender position is negated before the combo
			// chakra is emitted.
			if( GameUtility.mirrorWorld )			defenderPosition.x = -defenderPosition.x;
			process.EmitComboChakra( attacker, defenderPosition );
		}
	}

	void EmitDamageLabel( BattleLabelManager.DamageParams damageParams, GameUtility.IModuleAccessor defender )
	{
		// The defender's uniqueId ties the labels to that defender.
		var id = defender.uniqueId;
		var point = defender.WaistTopPosition;
		screenMng.FollowConvertToPoint( ref point );

		if( damageParams.isCritical )
		{
			CreateUniqueCriticalDamageLabel( id, damageParams.fromMainDamage, damageParams.toMainDamage, point );
			if( damageParams.fromSubDamage.HasValue || damageParams.toSubDamage.HasValue )
			{
				// When only one end of the sub damage is set, the other end copies it. For
				// example, from null and to 120 gives a 120 to 120 label.
				var fromSubDamage = ! damageParams.fromSubDamage.HasValue ?  damageParams.toSubDamage.Value : damageParams.fromSubDamage.Value;
				var toSubDamage = ! damageParams.toSubDamage.HasValue ?  damageParams.fromSubDamage.Value : damageParams.toSubDamage.Value;
				CreateSubUniqueCriticalDamageLabel( id, fromSubDamage, toSubDamage, point );
			}
		}
		else
		{
			CreateUniqueDamageLabel( id, damageParams.fromMainDamage, damageParams.toMainDamage, point );
			if( damageParams.fromSubDamage.HasValue || damageParams.toSubDamage.HasValue  )
			{
				var fromSubDamage = ! damageParams.fromSubDamage.HasValue ?  damageParams.toSubDamage.Value : damageParams.fromSubDamage.Value;
				var toSubDamage = ! damageParams.toSubDamage.HasValue ?  damageParams.fromSubDamage.Value : damageParams.toSubDamage.Value;
				CreateSubUniqueDamageLabel( id, fromSubDamage, toSubDamage, point );
			}
		}
	}

	void EmitHealLabel( int healValue, CharacterUnit unit )
	{
		// Negative heals are ignored, while a heal of 0 still shows a label.
		if( healValue < 0 )		return;
		// Field-mounted units get a world label at the waist; other units get a HUD label at their
		// plate transform, scaled by half the screen height.
		if( unit.isFieldMount )
		{
			Vector2 point = unit.WaistTopPosition;
			screenMng.FollowConvertToPoint( ref point );
			CreateHealLabel( healValue, point, false, container.panel.startingRenderQueue + 10 );
		}
		else
		{
			CreateHealLabel( healValue, (Vector2)(Vector3)unit.cacheTrans.position * (ScreenHeight / 2f), true, renderQueue_unitPanel + 350 );
		}
		if( unit.isPlayer )		process.HealHPBarEffect();
	}

	void EmitHealLabel( int healValue, Vector2 position )
	{
		screenMng.FollowConvertToPoint( ref position );
		CreateHealLabel( healValue, position, false, container.panel.startingRenderQueue + 10 );
	}

	void EmitMissLabel( Vector2 position )
	{
		screenMng.FollowConvertToPoint( ref position );
		CreateMissLabel( position );
	}

	void CreateDamageLabel( int fromDamage, int toDamage, GameUtility.IModuleAccessor module )
	{
		bool isFieldMount = module.isFieldMount;

		var damageLabel = new BattleLabelManager.DamageLabel
		{
			fromDamage = fromDamage, toDamage = toDamage,
			rootScale = 1f, toUp = 50f,
		};
		// Field-mounted modules get a world label at the waist; others use their plate position, a
		// raised render queue, and are passed as HUD.
		if( isFieldMount )
		{
			var point = module.WaistTopPosition;
			screenMng.FollowConvertToPoint( ref point );
			damageLabel.labelP = point;
		}
		else
		{
			damageLabel.labelP = module.platePosition;
			damageLabel.renderQueue = renderQueue_unitPanel + 10;
		}
		labelMng.AddLabel( damageLabel, 60, true, false, ! isFieldMount );
	}

	void CreateUniqueDamageLabel( int uniqueId, int fromDamage, int toDamage, Vector2 position )
	{
		var label = new BattleLabelManager.UniqueDamageLabel
		{
			fromDamage = fromDamage, toDamage = toDamage,
			rootScale = 1f, toUp = 50f,
			labelP = position,
			uniqueId = uniqueId,
		};
		labelMng.AddLabel( label, 90, true, false );
	}

	void CreateUniqueCriticalDamageLabel( int uniqueId, int fromDamage, int toDamage, Vector2 position )
	{
		var label = new BattleLabelManager.UniqueCriticalDamageLabel
		{
			fromDamage = fromDamage, toDamage = toDamage,
			toUp = 50f,
			labelP = position,
			uniqueId = uniqueId,
		};
		labelMng.AddLabel( label, 60, true, false,
				true, false,	// ダミーだけど音やエフェクトはなし
				-1 );	// ダミーにつき
	}

	void CreateSubUniqueDamageLabel( int uniqueId, int fromDamage, int toDamage, Vector2 position )
	{
		var label = new BattleLabelManager.UniqueSubDamageLabel
		{
			fromDamage = fromDamage, toDamage = toDamage,
			rootScale = 0.75f, toUp = 50f,
			labelP = new Vector2( position.x + 50f ,position.y - 50f ),
			uniqueId = uniqueId,
		};
		labelMng.AddLabel( label, 90, true, false );
	}
	void CreateSubUniqueCriticalDamageLabel( int uniqueId, int fromDamage, int toDamage, Vector2 position )
	{
		var label = new BattleLabelManager.UniqueSubCriticalDamageLabel
		{
			fromDamage = fromDamage, toDamage = toDamage,
			rootScale = 0.75f,	toUp = 50f,
			labelP = new Vector2( position.x + 50f ,position.y - 50f ),
			uniqueId = uniqueId,
		};
		labelMng.AddLabel( label, 60, true, false );
	}

	void CreateHealLabel( int healValue, Vector2 position, bool labelHud, int queue )
	{
		var label = new BattleLabelManager.HealLabel
		{
			heal = healValue,
			toUp = 50f,
			labelP = position,
			renderQueue = queue,
		};
		labelMng.AddLabel( label, 60, true, false,
				labelHud );
	}

	void CreateMissLabel( Vector2 position )
	{
		labelMng.AddLabel( new BattleLabelManager.MissLabel
		{
			toUp = 100f,
			labelP = position,
		}, 60, true, false );
	}

	void CreateHitsLabel( int hitsValue, Vector2 position, Vector2 labelPos )
	{
		labelMng.AddLabel( new BattleLabelManager.HitsLabel
		{
			hits = hitsValue,
			labelP = labelPos,
			spriteP = position,
		}, 60, true, false,
		true, true,
		-1 );
	}

	private	void ClearHits()
	{
		hitCount = 0;
	}

	private void DisablePauseAllLabels()
	{
		labelMng.DisablePause();
	}

	private void SkipPhaseAllLabels()
	{
		labelMng.SkipPhase();
	}

	private void CreateStatusLabel( string text, Vector2 position )
	{
		// Status labels rise 100 units, twice the rise used by damage and heal labels.
		BattleLabelManager.StatusLabel label = new BattleLabelManager.StatusLabel();
		label.toUp = 100f;
		label.labelP = position;
		label.text = text;

		labelMng.AddLabel( label, 60, true, false );
	}

	private void CreateBuddyLabel( string text, Vector2 position )
	{
		BattleLabelManager.StatusLabel label = new BattleLabelManager.StatusLabel();
		label.toUp = 100f;
		label.labelP = position;
		label.text = text;
		// Unlike CreateStatusLabel, this uses the AddLabel overload that takes BaseLabel.WinType.
		labelMng.AddLabel( label, 60, BattleLabelManager.BaseLabel.WinType );
	}

	public void SafeZoomReset()
	{
		screenMng.ZoomReset();
	}

	public void SafeTargetFollowRoot( Transform followRoot, Transform zoomRoot )
	{
		screenMng.SetTargetFollowRoot( followRoot, zoomRoot );
	}

	public void SafeFollowTo( Vector2 followTo )
	{
		// In a mirrored world the follow target's X is negated before it reaches screenMng.
		if( GameUtility.mirrorWorld )		followTo.x = -followTo.x;
		screenMng.SetFollowTo( followTo );
	}

	public void SafeZoom( float zoomScale )
	{
		screenMng.SetZoom( zoomScale );
	}

	public void SafeFollowConvertToPoint( ref Vector2 point, bool flipY = false )
	{
		// Y is flipped before the conversion and flipped back after it, so the caller keeps its
		// own Y convention.
		if(flipY)	point.y = -point.y;
		screenMng.FollowConvertToPoint( ref point );
		if(flipY)	point.y = -point.y;
	}

	public void SafeFollowConvertToPoint( ref Vector3 point, bool flipY = false )
	{
		if(flipY)	point.y = -point.y;
		screenMng.FollowConvertToPoint( ref point );
		if(flipY)	point.y = -point.y;
	}

	public void SafePointConvertToFollow( ref Vector2 point, bool flipY )
	{
		if(flipY)	point.y = -point.y;
		screenMng.PointConvertToFollow( ref point );
		if(flipY)	point.y = -point.y;
	}

	public void SafePointConvertToFollow( ref Vector3 point, bool flipY )
	{
		if(flipY)	point.y = -point.y;
		screenMng.PointConvertToFollow( ref point );
		if(flipY)	point.y = -point.y;
	}


	bool ComboBonus( CharacterUnit unit, int combo, bool isChakra )
	{
		// Records the highest combo seen, whether or not a bonus is granted.
		maxCombo.Value = Mathf.Max( combo, maxCombo.Value );
		// Returns true and adds combo chakra only when the combo reaches SpecialChainHit and
		// isChakra is set.
		if( GameUtility.SpecialChainHit <= combo )
		{
			if( isChakra )
			{
				process.AddComboChakra( unit );
				return true;
			}
		}
		return false;
	}

	void SetMapItem()
	{
		// When a wave is skipped, item state is restored from the interrupted data instead of
		// reloading the map's potions.
		if( waveMng.waveSkip )
		{
			interruptedData.item.Reflect( itemMng );
		}
		else
		{
			foreach( MapItemInfo item in container.map.mapItemList )
			{
				itemMng.AddPotion( (BattleItemManager.ItemStatus)item );
			}
		}
	}

	private void SetGimmickLoadList()
	{
		// Queues every map point of every gimmick on the map for loading.
		foreach( Gimmick.Info gimmickNode in container.map.mapGimmickList )
		{
			foreach( Gimmick.MapPoint nodeMap in gimmickNode.maps )
			{
				esc.AddLoadGimmick( nodeMap );
			}
		}

		// Existing gimmicks add their load lists in reverse index order, from gimmickCount-1 down
		// to 0.
		for( int i = gimmickCount-1; 0<=i; --i )
		{
			gimmicks[i].AddLoadList();
		}
	}
}

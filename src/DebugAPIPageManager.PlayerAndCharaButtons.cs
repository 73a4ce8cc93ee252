/*
 * Handles the debug page's buttons for player, character, mission, PvP, account and tutorial
 * tools. Each handler either moves to an input or selection page, or sends a request through nm
 * and shows the result. The request path is mostly the same: play the select sound, read values
 * from a page window, data object or ed, call an nm method with a callback, then check the status
 * code and open a confirm dialog whose close action moves the screen state machine sm to a page.
 * The shared presentType field decides where a single added character goes: 0 sends it straight to
 * the player and 1 sends it to the present box through ExecAddBox. Bulk addition splits the
 * eligible units into batches of at most 255 and sends them one after another.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using RestAPI;

public partial class DebugAPIPageManager : ManagerPageBase
{
	/*========*/
	//忍ランク変更
	/*========*/
	public void OnClickModPlayerRankInputOk()
	{
		
		// The sound plays before the request, so it sounds even if the request later fails.
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT
            , SingleObject<ExternalData>.instance.getSEVolume);
		// The rank comes from the input window that the rank input page opened. The callback runs
		// when the server answers, not before this method returns.
		nm.ModPlayerRank( pagePlayerRankInputWindow.InputedPlayerRank , 
			(Net.CommonData res) =>
			{
				// Any status other than OK takes the failure branch, whatever the code is.
				StatusCode sc = (StatusCode) res.status_code;
				if( sc != StatusCode.OK )
				{
					
					// 失敗
					OpenConfirmDialog
						( string.Empty
						, "忍ランク更新に失敗しました"
						, ()=>
						{
							// On failure and on success alike, the screen goes back to the player
							// API page only after the dialog is closed.
							sm.TransitTo(TransitMode.Debug_PlayerAPI);
						}
						, true
						);
					
					// This return only ends the callback early. The else branch below would not
					// run anyway.
					return;
					
				}else{
	
					// 成功
					OpenConfirmDialog
						( string.Empty
						, "忍ランクを更新しました"
						, ()=>
						{
						    sm.TransitTo(TransitMode.Debug_PlayerAPI);
						}
						, true
						);
		
				}
				
			}
			);;
	}

	/*==============*/
	//プレイヤー経験値追加
	/*==============*/
	public void OnClickAddPlayerExp()
	{
		
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT
                    , SingleObject<ExternalData>.instance.getSEVolume);
		
		// The input window is opened before the page transition, so it is already open when the
		// expected-input page becomes active.
		pageAddExpInputWindow.Open();
		
		sm.TransitTo(TransitMode.Debug_AddExpInput);
		
	}
        
	public void OnClickAddPlayerExpInputOk()
	{
		
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT
            , SingleObject<ExternalData>.instance.getSEVolume);
        
		// InputedAddExp is read at the moment OK is pressed. Whatever the window holds then is
		// sent.
		nm.AddPlayerExp( pageAddExpInputWindow.InputedAddExp , 
			(Net.CommonData res) =>
			{
				StatusCode sc = (StatusCode) res.status_code;
				if( sc != StatusCode.OK )
				{
					
					// 失敗
					OpenConfirmDialog
						( string.Empty
						, "プレイヤー経験値加算に失敗しました"
						, ()=>
						{
							// Both outcomes return to the player API page and not to the input
							// page, so adding more experience starts again from
							// OnClickAddPlayerExp.
							sm.TransitTo(TransitMode.Debug_PlayerAPI);
						}
						, true
						);
					
					return;
					
				}else{
	
					// 成功
					OpenConfirmDialog
						( string.Empty
						, "プレイヤー経験値を加算しました"
						, ()=>
						{
						    sm.TransitTo(TransitMode.Debug_PlayerAPI);
						}
						, true
						);
		
				}
				
			}
			);;
				
	}

	/*=================*/
	//リスト最大値変更
	/*=================*/
	public void OnClickExtendList()
	{
		
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT
                    , SingleObject<ExternalData>.instance.getSEVolume);

		// This only selects which list to extend. The actual extension starts from
		// OnClickExtendCharaList or OnClickExtendFriendList.
		sm.TransitTo(TransitMode.Debug_ListExtendSelect);
		
	}
	
	public void OnClickExtendCharaList()
	{

		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT
                    , SingleObject<ExternalData>.instance.getSEVolume);
		
		// The page gets a title, the current extra capacity from ed, and a delegate that wraps
		// nm.ShopCharaList. The page decides when to call it and passes its own completion
		// callback as onFin.
		pageListExtending.Open( "キャラクターリスト" , 				// タイトル名
                               ed.getCharaListAddLimit ,			// 現在の増加量
                               ( Action<Net.CommonData> onFin  ) =>{ nm.ShopCharaList( onFin ); }
                              );													
		
		
	}
	
	public void OnClickExtendFriendList()
	{
		
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT
                    , SingleObject<ExternalData>.instance.getSEVolume);
		
		// This is the same shape as the character list, but it uses the friend list's current
		// extra capacity and nm.ShopFriendList.
		pageListExtending.Open( "フレンドリスト" , 				// タイトル名
                                ed.getFriendListAddLimit ,				// 現在の増加量
                                ( Action<Net.CommonData> onFin  ) =>{ nm.ShopFriendList( onFin ); }
                              );													
		
	}

	/*============*/
	//生年月日リセット
	/*============*/
	public void OnClickPlayerBitthDayReset()
	{
		
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT
                    , SingleObject<ExternalData>.instance.getSEVolume);
            
        // No server call is made here. The reset only touches ed.userInfo.
        OpenCommonDialog( string.Empty , "生年月日をリセットします\nよろしいですか？" ,
            ()=>
            {
            
                // This dialog opens before anything is reset. The reset runs in its close
                // callback.
                OpenConfirmDialog
                    ( string.Empty
                    , "生年月日をリセットしました"
                    , ()=>
                        {
                            
                            // The birthday is cleared only when the "reset done" dialog is
                            // dismissed, and the page transition follows right after.
                            ed.userInfo.ResetBirthDay();
            
                            // リセット
                            sm.TransitTo(TransitMode.Debug_PlayerAPI);

                        },false
                    );
            
            }
            ,()=>{
                 
                // Cancelling the first dialog returns to the player API page with nothing changed.
                sm.TransitTo(TransitMode.Debug_PlayerAPI);   
                
                }
            ,true
            );
		
	}
	
	/*========*/
	//キャラ追加
	/*========*/
	public void OnClickAddChara()
	{
		
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT
                    , SingleObject<ExternalData>.instance.getSEVolume);
		
		// Setting presentType to 0 makes OnClickAddCharaStart add the character directly to the
		// player instead of to the present box.
		presentType = 0;
		
		sm.TransitTo(TransitMode.Debug_AddChara);
		
	}
	
	/*============*/
	//レア上限キャラ追加
	/*============*/
	public void OnClickAddExLimitChara()
	{
		
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT
                    , SingleObject<ExternalData>.instance.getSEVolume);
		
		presentType = 0;
		
		// This uses the same direct-add mode as OnClickAddChara but goes to the page for
		// raised-rarity-limit characters.
		sm.TransitTo(TransitMode.Debug_AddExLimitChara);
		
	}	
	
	/// <summary>
	/// Adds the character chosen in dataPageAddCharaParam, addCharaCount copies of it, either
	/// directly (presentType 0) or to the present box (presentType 1). Units that can battle are
	/// sent as character incentives. Units that cannot are sent as training materials.
	/// </summary>
	public void OnClickAddCharaStart()
	{
		// ----

		Unit unit = ed.GetUnit(dataPageAddCharaParam.addCharaData.chara_id, GameConfig.BattleMode.Normal);
        // If the selected id has no Normal-mode unit in ed, nothing happens: no sound, no dialog
        // and no page change.
        if (unit == null)
        {
            return;
        }

        if (unit.CanBattle)
        {

            // The request takes a dictionary keyed by the seq value as a string. With a single
            // entry at seq 1, the key is "1".
            Dictionary<string, Net.EventInfoData> charaList = new Dictionary<string, Net.EventInfoData>();

            // The event entry starts as a copy of the chosen character data. The fields below then
            // override it.
            Net.EventInfoData eventInfo = new Net.EventInfoData(dataPageAddCharaParam.addCharaData);

            eventInfo.seq = 1;
            eventInfo.type = (uint)EventIncentiveType.EVENT_INCENTIVE_CHARACTER;
            eventInfo.num = dataPageAddCharaParam.addCharaCount;

            // A skill level or luck of 0 is raised to 1, so an entry left at default values is
            // still sent with the minimum of 1. Nonzero values pass through unchanged.
            if (eventInfo.skill_level == 0) eventInfo.skill_level = 1;
            if (eventInfo.luck == 0) eventInfo.luck = 1;

            charaList.Add(eventInfo.seq.ToString(), eventInfo);

            // A presentType other than 0 or 1 matches no case, so nothing is sent.
            switch (presentType)
            {
                case 0:

                    // キャラ追加
                    nm.AddChara(charaList
                        , (Net.CommonData res) =>
                        {
                            // シーン遷移の割り振り[ついでにOK/NG]
                            TransitMode transitMode = ed.transitParam.to == (uint)TransitMode.Debug_BonusCharaSelect
                                ? TransitMode.Debug_BonusCharaSelect
                                : TransitMode.Debug_CharaAPI;

                            StatusCode sc = (StatusCode)res.status_code;
                            if (sc != StatusCode.OK)
                            {
                                // 失敗
                                OpenConfirmDialog
                                    (string.Empty
                                    , "キャラクター追加に失敗しました"
                                    , () =>
                                    {
                                        sm.TransitTo(transitMode);
                                    }
                                    , false
                                    );

                                return;

                            }
                            else
                            {
                                // 成功
                                OpenConfirmDialog
                                    (string.Empty
                                    , "キャラクターを追加しました"
                                    , () =>
                                    {
                                        sm.TransitTo(transitMode);
                                    }
                                    , false
                                    );

                            }

                        }
                    );
                    break;
                case 1:
                    // In box mode the same one-entry dictionary goes to ExecAddBox, which returns
                    // to the add-character page afterwards.
                    ExecAddBox(charaList, TransitMode.Debug_AddChara);
                    break;
            }
        }
        else
        {
            // For units that cannot battle, the request holds one material entry, keyed by the
            // unit id as a string, with addCharaCount as its amount.
            Dictionary<string, Net.CharaMaterialData> list = new Dictionary<string, Net.CharaMaterialData>();
            Net.CharaMaterialData data = new Net.CharaMaterialData(unit.id, dataPageAddCharaParam.addCharaCount);
            list.Add(unit.id.ToString(), data);

            switch (presentType)
            {
                case 0:
                    // キャラクター修行の材料追加を行う
                    nm.ModCharaMaterial(list
                        , (Net.CommonData res) =>
                        {
                            // The return page is chosen the same way as in the battle-capable
                            // branch, so both kinds of addition return to the same place.
                            TransitMode transitMode = ed.transitParam.to == (uint)TransitMode.Debug_BonusCharaSelect
                                ? TransitMode.Debug_BonusCharaSelect
                                : TransitMode.Debug_CharaAPI;

                            StatusCode sc = (StatusCode)res.status_code;
                            if (sc != StatusCode.OK)
                            {
                                // 失敗
                                OpenConfirmDialog
                                    (string.Empty
                                    , "キャラクター追加に失敗しました"
                                    , () =>
                                    {
                                        sm.TransitTo(transitMode);
                                    }
                                    , false
                                    );

                                return;

                            }
                            else
                            {
                                // 成功
                                OpenConfirmDialog
                                    (string.Empty
                                    , "キャラクターを追加しました"
                                    , () =>
                                    {
                                        sm.TransitTo(transitMode);
                                    }
                                    , false
                                    );

                            }

                        }
                    );
                    break;

                case 1:
                    // アイテム受け取りにて、キャラクターの修行素材だった場合は、情報がないのでボックスに追加
                    ExecAddBox(new Dictionary<string, Net.EventInfoData>(), TransitMode.Debug_AddChara);
                    break;
            }
        }
	}
	
	/*============*/
	//プレゼントボックスに追加
	/*============*/
	private void ExecAddBox( Dictionary<string, Net.EventInfoData> list , TransitMode backTo )
	{
		
		// This uses the cancel sound rather than the select sound that the other handlers play.
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_CANCEL_AUDIO
                    , SingleObject<ExternalData>.instance.getSEVolume);  

		// The entries are sent as they are. On both failure and success the dialog closes to
		// backTo, the page the caller named.
		nm.AddBox( list , 
			(Net.CommonData res) =>
			{
				StatusCode sc = (StatusCode) res.status_code;
				if( sc != StatusCode.OK )
				{
					
					// 失敗
					OpenConfirmDialog
						( string.Empty
						, "プレゼントボックス追加に失敗しました"
						, ()=>
						{
							sm.TransitTo(backTo);
						}
						, true
						);
					
					return;
					
				}else{
	
					// 成功
					OpenConfirmDialog
						( string.Empty
						, "プレゼントボックスに追加しました"
						, ()=>
						{
						    sm.TransitTo(backTo);
						}
						, true
						);
		
				}
				
			}
			);;
		
	}
	
	
	/*==========*/
	//キャラ一括追加
	/*==========*/
	
	public void OnClickAddCharaAll()
	{

		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT
                    , SingleObject<ExternalData>.instance.getSEVolume);

		// The bulk add runs only if the confirmation is accepted. Declining returns to the
		// character API page.
		OpenCommonDialog( string.Empty , "全キャラ一括で追加します\nよろしいですか？" , 
						()=>{
							
							ExecuteAddCharaAll();
            
						} ,
						()=>{
							
							sm.TransitTo(TransitMode.Debug_CharaAPI);
							 
						} ,
						true);           
   		
	}	 
	
    public void OnClickAddCharaAllOnMaxValue()
    {
            SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT
                        , SingleObject<ExternalData>.instance.getSEVolume);

            OpenCommonDialog( string.Empty , "全キャラ最大値で一括追加します\nよろしいですか？" , 
                            ()=>{
                                
                                // Passing true makes every entry use the unit's maximum level,
                                // ability count and its rarity's luck and plus values, instead of
                                // the minimums.
                                ExecuteAddCharaAll( true );
                
                            } ,
                            ()=>{
                                
                                sm.TransitTo(TransitMode.Debug_CharaAPI);
                                 
                            } ,
                            true);           

    }
	
	/// <summary>
	/// Builds one character-incentive entry for each enabled, album-registered, battle-capable unit
	/// in ed.gameUnits. It splits them into dictionaries of at most 255 entries, keyed "1" to
	/// "255", and sends them in order, reporting the result through AddCharaResult.
	/// </summary>
	private void ExecuteAddCharaAll(bool isMax = false )
	{
		Net.EventInfoData eventInfo = new Net.EventInfoData();
		uint seq = 1;
		int count = 0;

		// This is the ceiling of the unit count divided by 255, counting every unit, including
		// ones that will be skipped. For example, 600 units leaves a remainder of 90, giving 2 + 1
		// = 3. With 510 units the remainder is 0, giving 2.
		int DevidingNum = (ed.gameUnits.Values.Count - (ed.gameUnits.Values.Count / 255) * 255) != 0 ?
			(ed.gameUnits.Values.Count / 255) + 1 : ed.gameUnits.Values.Count / 255;

		List<Dictionary<string, Net.EventInfoData>> charaList = new List<Dictionary<string, Net.EventInfoData>>();

		// Batch dictionaries are created up front. Skipped units only ever lower the number
		// actually filled, so count never passes the last index.
		Dictionary<string, Net.EventInfoData>[] tmpCharaList = new Dictionary<string, Net.EventInfoData>[DevidingNum];

		for(int i = 0; i < DevidingNum; i++)
		{
			tmpCharaList[i] = new Dictionary<string, Net.EventInfoData>();
		}
		
		foreach(var charadata in ed.gameUnits.Values)
		{
			// A disabled unit is skipped before the batch check, so it neither advances seq nor
			// starts a new batch.
			if(charadata.enabled != true) continue;
			
			// seq goes past 255 only after 255 entries have been added to the current batch. That
			// batch is then closed and numbering restarts at 1 in the next one.
			if(seq > 255)
			{
				seq = 1;
				charaList.Add(tmpCharaList[count]);
				count++;
			}

			// The album and battle checks come after the batch check. A skipped unit here
			// therefore never leaves a batch with more than 255 entries.
			if (charadata.albumId == 0) continue;
			if (charadata.CanBattle == false) continue;

			// A fresh object is made for every unit. If one instance were reused, every dictionary
			// value would point at the last unit's data.
			eventInfo = new Net.EventInfoData();
			eventInfo.seq = seq;        	            	
			eventInfo.num = 1;
			eventInfo.type = (uint)EventIncentiveType.EVENT_INCENTIVE_CHARACTER;
			eventInfo.chara_id = charadata.id;	   
			eventInfo.skill_level = 1;    
	        
			if (!isMax)
			{
				eventInfo.chara_level = 1;
				eventInfo.ability_count = 0;
				eventInfo.luck = 1;
				eventInfo.plus_s = 0;
				eventInfo.plus_a = 0;
				eventInfo.plus_d = 0;
			}
			else
			{
				// Each of these lookups indexes a GameConfig table by the unit's rarity, so every
				// rarity value in use needs an entry in all four tables.
				eventInfo.chara_level = charadata.GetMaxLevel();
				eventInfo.ability_count = charadata.abilityCount;
				eventInfo.luck = GameConfig.rareLuckValues[charadata.rare];
				eventInfo.plus_s = GameConfig.rarePlusSValues[charadata.rare];
				eventInfo.plus_a = GameConfig.rarePlusAValues[charadata.rare];
				eventInfo.plus_d = GameConfig.rarePlusDValues[charadata.rare];					
			}

			tmpCharaList[count].Add(seq.ToString(), eventInfo);
	      
			seq++;							
		}

		// The last batch is closed here because the loop only closes a batch when the next
		// eligible unit arrives. This is also the only close when there are 255 or fewer eligible
		// units.
		charaList.Add(tmpCharaList[count]);
		
		// Batches are sent one after another. Each request goes out only after the one before it
		// returns OK, so if a later one fails, the earlier batches stay applied on the server.
		int sent = 0;
		// The delegate is declared as null first so the lambda can refer to itself and send the
		// next batch from inside its own callback.
		Action<Net.CommonData> onAdded = null;
		onAdded = (Net.CommonData res) =>
			{
				// sent counts batches confirmed OK. With 3 batches, the replies raise it to 1 and
				// 2, which send charaList[1] and [2], and the third reply reaches 3 and reports
				// success.
				StatusCode sc = (StatusCode) res.status_code;
				
				if( sc != StatusCode.OK )
				{
					// The first failure stops the chain, and no later batch is sent.
					AddCharaResult(true, false);
					return;
				}
				else if( ++sent < charaList.Count )
				{
					nm.AddChara(charaList[sent], onAdded);
				}
				else
				{
					AddCharaResult(true, true);
				}
			};
		// The first batch starts the chain. Every later batch is sent from onAdded.
		nm.AddChara(charaList[0], onAdded);
	}
	
	/// <summary>
	/// When AddState is false, no dialog opens and the screen stays where it is. Both dialogs that
	/// do open close to the character API page.
	/// </summary>
	public void AddCharaResult(bool AddState, bool ResultState)
	{
		if(AddState) 
		{
			if(ResultState)
			{
				OpenConfirmDialog
					(string.Empty
					, "キャラクターを一括で追加しました"
					, () =>
					{
						sm.TransitTo(TransitMode.Debug_CharaAPI);
					}
					, false
					);
				return;
			}
			else
			{
				OpenConfirmDialog
					(string.Empty
					, "キャラクター一括追加に失敗しました"
					, () =>
					{
						sm.TransitTo(TransitMode.Debug_CharaAPI);
					}
					, false
					);
				return;
			}
		
		}		
	}
	
	/*========*/
	//キャラ変更
	/*========*/	
	public void OnClickModChara()
	{
		
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT
                    , SingleObject<ExternalData>.instance.getSEVolume);

		// This only opens the editing page. The values are sent later by OnClickModCharaStart.
		sm.TransitTo(TransitMode.Debug_ModChara);
		
	}
	
	/// <summary>
	/// The text fields in dataPageModCharaParam are parsed into its userUnit record, which is then
	/// sent as a one-entry dictionary keyed by chara_no.
	/// </summary>
	public void OnClickModCharaStart()
	{
		
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT
                    , SingleObject<ExternalData>.instance.getSEVolume);

		//----
		
		UInt32.TryParse(dataPageModCharaParam.level,      out dataPageModCharaParam.userUnit.chara_level);
		// UInt32.TryParse writes 0 to its output when the text is empty, negative or not a number.
		// A blank field therefore sets that stat to 0 instead of keeping its old value.
		UInt32.TryParse(dataPageModCharaParam.ability,    out dataPageModCharaParam.userUnit.ability_count);
		UInt32.TryParse(dataPageModCharaParam.luck,       out dataPageModCharaParam.userUnit.luck);
		UInt32.TryParse(dataPageModCharaParam.plus_s,     out dataPageModCharaParam.userUnit.plus_s);
		UInt32.TryParse(dataPageModCharaParam.plus_a,     out dataPageModCharaParam.userUnit.plus_a);
		UInt32.TryParse(dataPageModCharaParam.plus_d,     out dataPageModCharaParam.userUnit.plus_d);
		UInt32.TryParse(dataPageModCharaParam.plus_sp,    out dataPageModCharaParam.userUnit.plus_sp);
		
		var list = new Dictionary<string, Net.CharaData>();
		// Only this one character is sent, keyed by its chara_no as a string.
		list.Add(dataPageModCharaParam.userUnit.chara_no.ToString(), dataPageModCharaParam.userUnit);

        
		nm.ModChara( list , 
			(Net.CommonData res) =>
			{
				StatusCode sc = (StatusCode) res.status_code;
				
				if( sc != StatusCode.OK )
				{

					// 失敗
					OpenConfirmDialog
						( string.Empty
						, "キャラクター更新に失敗しました"
						, ()=>
						{
							// Both outcomes return to the editing page, so the next edit can
							// follow without choosing the character again.
							sm.TransitTo(TransitMode.Debug_ModChara);
						}
						, false
						);
					
					return;
					
				}else{
	
					// 成功
					OpenConfirmDialog
						( string.Empty
						, "キャラクターを更新しました"
						, ()=>
						{
						    sm.TransitTo(TransitMode.Debug_ModChara);
						}
						, false
						);
		
				}
				
			}
			);
		
	}
	
	
	
	/*========*/
	//図鑑変更開始
	/*========*/	
	public void OnClickModCharaBook()
	{
		
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT
                    , SingleObject<ExternalData>.instance.getSEVolume);

		// Clearing the list on entry means earlier book edits do not carry over into this session.
		bookList.Clear();
		sm.TransitTo(TransitMode.Debug_ModBook);
		
	}
	
	/*========*/
	//図鑑変更Ok
	/*========*/	
	public void OnClickModBookOk()
	{	
		
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT
                    , SingleObject<ExternalData>.instance.getSEVolume);

        // With no entries chosen the button does nothing, not even a dialog, though the sound has
        // already played.
        if (bookList == null) return;        
        if (bookList.Count == 0) return;
		
		//----
		

		nm.ModCharaBook( bookList , 
			(Net.CommonData res) =>
			{
				// The whole bookList is sent in one request. It is not cleared afterwards, so
				// pressing OK again resends the same entries.
				StatusCode sc = (StatusCode) res.status_code;
				
				if( sc != StatusCode.OK )
				{
					
					// 失敗
					OpenConfirmDialog
						( string.Empty
						, "キャラクター図鑑更新に失敗しました"
						, ()=>
						{
							sm.TransitTo(TransitMode.Debug_CharaAPI);
						}
						, false
						);
					
					return;
					
				}else{
	
					// 成功
					OpenConfirmDialog
						( string.Empty
						, "キャラクター図鑑を更新しました"
						, ()=>
						{
						    sm.TransitTo(TransitMode.Debug_CharaAPI);
						}
						, false
						);
		
				}
				
			}
			);		
		
	}

	/*===============*/
	//ミッション進捗変更
	/*===============*/	
	public void OnClickModMission()
	{
		
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT
                    , SingleObject<ExternalData>.instance.getSEVolume);

		sm.TransitTo(TransitMode.Debug_ModMissionSelect);
		
	}
	
	public void OnClickOpenNormalMission()
	{
		
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT
                    , SingleObject<ExternalData>.instance.getSEVolume);

		// Every open or close button funnels into SetModMission. Only the difficulty and flag
		// differ.
		SetModMission( 0 , 1); // 0:normal, 1:open

	}
	
	public void OnClickOpenHardMission()
	{
		
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT
                    , SingleObject<ExternalData>.instance.getSEVolume);
		
		SetModMission( 1 , 1); // 1:hard, 1:open
		
	}	
	
	public void OnClickCloseNormalMission()
	{
		
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT
                    , SingleObject<ExternalData>.instance.getSEVolume);
		
		SetModMission( 0 , 0); // 0:normal, 0:close
		
	}
	
	public void OnClickCloseHardMission()
	{
		
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT
                    , SingleObject<ExternalData>.instance.getSEVolume);

		SetModMission( 1 , 0); // 1:hard, 0:close
		
	}

	/// <summary>
	/// Updates the local clear flag of every mission whose difficulty matches, then sends ed's
	/// whole mission clear data in one request. For example, difficulty 1 with flag 0 closes every
	/// hard mission.
	/// </summary>
	public void SetModMission( int difficulty , byte setFlag )
	{
		
		// Any difficulty other than 0 is labelled Hard, and any nonzero flag is labelled open.
		string result = "ModMission : " + (difficulty == 0 ? "Normal " : "Hard ") + (setFlag != 0 ? "open"  : "close ");

		foreach( uint id in ed.missionInfoList.Keys )
		{
			
			// The compared difficulty comes from ed's mission info list. Missions with any other
			// difficulty keep their current local flag, and that flag is still included in the
			// data sent below.
			if( ed.missionInfoList[ id ].difficulty == difficulty )
			{

				// miss_info->プレイヤー所持データの構築
		        result += "[" + id + "] ";

				// プレイヤーのミッション情報を変更
				ed.UpdatePlayerMissionData( id , setFlag ); // ミッションのフラグをクリアする

			}
			
		}


		// The local data is changed before the server answers. On failure the local flags stay
		// changed while the dialog reports the error.
		nm.ModMission( ed.getPlayerMissionClearData , 
			(Net.CommonData res) =>
			{
				StatusCode sc = (StatusCode) res.status_code;
				
				if( sc != StatusCode.OK )
				{
					
					// 失敗
					OpenConfirmDialog
						( string.Empty
						, "ミッションの進捗更新に失敗しました"
						, ()=>
						{
							sm.TransitTo(TransitMode.Debug_ModMissionSelect);
						}
						, false
						);
					
					return;
					
				}else{
	
					// 成功
					OpenConfirmDialog
						( string.Empty
						, "ミッションの進捗を更新しました"
						, ()=>
						{
						    sm.TransitTo(TransitMode.Debug_ModMissionSelect);
						}
						, false
						);
		
				}
				
			}
			);
		
	}

	/*==========*/
	//助っ人ポイント
	/*==========*/	
	public void OnClickAddSupportPassive()
	{
		
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT
                    , SingleObject<ExternalData>.instance.getSEVolume);

		sm.TransitTo(TransitMode.Debug_MissionSupport);
		
	}
	
	public void OnClickAddSupportPlus5()
	{
		
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT
                    , SingleObject<ExternalData>.instance.getSEVolume);

		// The 5 and 10 buttons differ only in the amount passed to SetAddSupportPassive.
		SetAddSupportPassive( 5 );

	}

	public void OnClickAddSupportPlus10()
	{
		
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT
                    , SingleObject<ExternalData>.instance.getSEVolume);
		
		SetAddSupportPassive( 10 );
		
	}	
	
	public void SetAddSupportPassive( uint point )
	{
		
		// The request takes an array of amounts. A single press sends an array with one element.
		uint[] addPoints = { point };
		nm.AddSupportPassive( addPoints , 
			(Net.CommonData res) =>
			{
				StatusCode sc = (StatusCode) res.status_code;
				
				if( sc != StatusCode.OK )
				{
					
					// 失敗
					OpenConfirmDialog
						( string.Empty
						, "助っ人情報更新に失敗しました"
						, ()=>
						{
							sm.TransitTo(TransitMode.Debug_MissionSupport);
						}
						, false
						);
					
					return;
					
				}else{
	
					// 成功
					OpenConfirmDialog
						( string.Empty
						, "助っ人情報を付与しました\n再起動することで付与されたポイントが\n確認できます"
						, ()=>
						{
						    sm.TransitTo(TransitMode.Debug_MissionSupport);
						}
						, false
						);
		
				}
				
			}
			);
		
	}
	
	/*==========*/
	//無幻城行動力
	/*==========*/	
	public void OnClickModPvPEnergy()
	{

		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT
                                , SingleObject<ExternalData>.instance.getSEVolume);
		// The input is prefilled with the current stamina from ed, so pressing OK without editing
		// resends the same value.
		dataPagePvPEnergyInputWindow.pvpEnergyInput.value = ed.getPvPStamina.ToString();
		pagePvPEnergyInputWindow.Open();
		
		sm.TransitTo(TransitMode.Debug_PvPEnergyInput);
		
	}
	
	public void OnClickPvPEnergyInputOk()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT
                            , SingleObject<ExternalData>.instance.getSEVolume);

		// The callback runs after the server answers, while the transition to the PvP API page
		// below runs at once, before that answer arrives.
		nm.ModPvPEnergy( pagePvPEnergyInputWindow.InputedPvPEnergy , 
			(Net.CommonData res) =>
			{
				StatusCode sc = (StatusCode) res.status_code;
				
				if( sc != StatusCode.OK )
				{
					
					// 失敗
					OpenConfirmDialog
						( string.Empty
						, "無幻城行動力更新に失敗しました"
						, ()=>
						{
							sm.TransitTo(TransitMode.Debug_PvPAPI);
						}
						, true
						);
					
					return;
					
				}else{
	
					// 成功
					OpenConfirmDialog
						( string.Empty
						, "無幻城行動力を更新しました"
						, ()=>
						{
						    sm.TransitTo(TransitMode.Debug_PvPAPI);
						}
						, true
						);
		
				}
				
			}
			);;
        sm.TransitTo(TransitMode.Debug_PvPAPI);	
	}
	/*==========*/
	//無幻城ポイント
	/*==========*/	
	public void OnClickModPvPPoint()
	{
		
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT
                    , SingleObject<ExternalData>.instance.getSEVolume);
		// The input page opens only when a PvP event is open. Otherwise isPvPOpen has already
		// shown its message and queued the return to the PvP API page.
		if (isPvPOpen())
        {
            // The current point total is written into the input, so the window shows the existing
            // value to edit.
            dataPageModPvPPointInputWindow.pointInput.value = ed.getPlayerPvPPoint.ToString();
            pageModPvPPointInputWindow.Open();

            sm.TransitTo(TransitMode.Debug_ModPvPPointInput);
        }
		
	}
	
	public void OnClickPvPPointInputOk()
	{
		
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT
                    , SingleObject<ExternalData>.instance.getSEVolume);

		// The points are written to the PvP event that ed reports as open at the moment OK is
		// pressed.
		nm.ModPvPPoint( ed.getOpenPvPId , pageModPvPPointInputWindow.InputedPoint,
			(Net.CommonData res) =>
			{
				StatusCode sc = (StatusCode) res.status_code;
				
				if( sc != StatusCode.OK )
				{
					
					// 失敗
					OpenConfirmDialog
						( string.Empty
						, "無幻城ポイント更新に失敗しました"
						, ()=>
						{
							sm.TransitTo(TransitMode.Debug_PvPAPI);
						}
						, true
						);
					
					return;
					
				}else{
	
					// 成功
					OpenConfirmDialog
						( string.Empty
						, "無幻城ポイントを更新しました"
						, ()=>
						{
						    sm.TransitTo(TransitMode.Debug_PvPAPI);
						}
						, true
						);
		
				}
				
			}
			);;
	}	
	/*==========*/
	//無幻城勝敗
	/*==========*/	
	public void OnClickModPvPWinLose()
	{
		
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT
                    , SingleObject<ExternalData>.instance.getSEVolume);
		// As with points, the input page opens only while a PvP event is open.
		if(isPvPOpen())
        {
			// Both counts are prefilled from ed, so unchanged fields resend their current values.
			dataPageModPvPWinLoseInputWindow.winInput.value = ed.getPvPWinCount.ToString();
			dataPageModPvPWinLoseInputWindow.loseInput.value = ed.getPvPLoseCount.ToString();

			pageModPvPWinLoseInputWindow.Open();
			sm.TransitTo(TransitMode.Debug_ModPvPWinLoseInput);
		}
		
	}
	
	public void OnClickPvPWinLoseInputOk()
	{
		
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT
                    , SingleObject<ExternalData>.instance.getSEVolume);

		// Wins and losses go in one request for the open PvP id. As in the energy handler, the
		// transition below fires without waiting for this callback.
		nm.ModPvPWinLose( ed.getOpenPvPId, pageModPvPWinLoseInputWindow.InputedWin, pageModPvPWinLoseInputWindow.InputedLose,
			(Net.CommonData res) =>
			{
				StatusCode sc = (StatusCode) res.status_code;
				
				if( sc != StatusCode.OK )
				{
					
					// 失敗
					OpenConfirmDialog
						( string.Empty
						, "無幻城勝敗数の更新に失敗しました"
						, ()=>
						{
							sm.TransitTo(TransitMode.Debug_PvPAPI);
						}
						, true
						);
					
					return;
					
				}else{
	
					// 成功
					OpenConfirmDialog
						( string.Empty
						, "無幻城勝敗数を更新しました"
						, ()=>
						{
						    sm.TransitTo(TransitMode.Debug_PvPAPI);
						}
						, true
						);
		
				}
				
			}
			);
        sm.TransitTo(TransitMode.Debug_PvPAPI);
	}

    /// <summary>
    /// An open PvP id of 0 counts as no event. In that case a language-table message is shown, its
    /// close returns to the PvP API page, and callers skip their input window.
    /// </summary>
    private bool isPvPOpen()
    {
        if(ed.getOpenPvPId == 0)
        {
            OpenConfirmDialog
                        ( string.Empty, ed.GetLanguageData("system_550") , ()=>{sm.TransitTo(TransitMode.Debug_PvPAPI); } ,false );
			return false;
        }
		return true;
    }


	/*===========*/
	//アカウント削除
	/*===========*/	
	public void OnClickDelplayer()
	{

		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT
                    , SingleObject<ExternalData>.instance.getSEVolume);

        // Deletion happens only if the warning is accepted. Cancelling returns to the system API
        // page.
        OpenCommonDialog( string.Empty , "プレイヤーアカウントを削除します\n今までのプレイデータは失われます\nよろしいですか？" ,
            ()=>
            {
 
                 nm.DelPlayer( 
                     (Net.CommonData res) =>
                            {
				                StatusCode sc = (StatusCode) res.status_code;
				                if( sc != StatusCode.OK )
				                {
					                // 失敗
					                OpenConfirmDialog
						                ( string.Empty
						                , "アカウント削除に失敗しました"
						                , ()=>
						                {
							                sm.TransitTo(TransitMode.Debug_SystemAPI);
						                }
						                , false
						                );
					                return;
				                }
                                else
                                {
                                    
                                    // The local account data is cleared only after the server
                                    // confirms the deletion. If the server fails, the stored
                                    // account stays as it was.
                                    ed.userInfo.ResetAccountData();	// アカウント情報のローカル保存が消える
                                    ed.userInfo.Reset();			// accessTokenとudidを再び作成する
                                    
                                    // 成功
					                OpenConfirmDialog
						                ( string.Empty
						                , "アカウントを削除しました\n再起動します"
						                , ()=>
						                {
							                // The boot scene is reloaded instead of a page
							                // transition, so the game starts again with the newly
							                // created credentials.
							                sm.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);
						                }
						                , false
						                );
                                }
                            }
                        ); 

            } , ()=>
            {
                sm.TransitTo(TransitMode.Debug_SystemAPI);
            } ,
            true
            );
		
		
	}

	/*=====================*/
	//イベントストーリーデモ閲覧リセット
	/*=====================*/
	public void OnClickEventStoryDemoClear()
	{

		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT
                    , SingleObject<ExternalData>.instance.getSEVolume);

        OpenCommonDialog( string.Empty , "イベントストーリーデモ閲覧データをリセットします。\nよろしいですか？" ,
            ()=>
            {

                // Only local user data is cleared. No request is sent.
                ed.userInfo.ClearPlayedEventDemo();

                OpenConfirmDialog
                    ( string.Empty
                    , "リセットしました"
                    , ()=>
                    {
                        sm.TransitTo(TransitMode.Debug_SystemAPI);
                    }
                    , false
                    );

            } , ()=>
            {

                // Declining the confirmation shows the failure message and returns to the system
                // API page with nothing cleared.
                OpenConfirmDialog
                    ( string.Empty
                    , "リセットに失敗しました"
                    , ()=>
                    {
                        sm.TransitTo(TransitMode.Debug_SystemAPI);
                    }
                    , false
                    );

            } ,
            true
            );

	}

	/*============*/
	//プレゼントボックス追加
	/*============*/
	public void OnClickAddBox()
	{

		OnClickButton_Type = 1;

		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT
                    , SingleObject<ExternalData>.instance.getSEVolume);

		// presentType 1 makes a later OnClickAddCharaStart send its entry through ExecAddBox to
		// the present box instead of adding it directly.
		presentType = 1;

		// The item selection page is reused for the box. The character and gacha ticket choices
		// are shown and the max choice is hidden.
		dataPageModItemSelect.character.SetActive(true);
		dataPageModItemSelect.gashaTicket.SetActive(true);
		dataPageModItemSelect.max.SetActive(false);

		sm.TransitTo(TransitMode.Debug_ModItemSelect);

	}
	
	/*========*/
	//チュートリアル
	/*========*/	
	public void OnClickModTutorial()
	{

		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT
                    , SingleObject<ExternalData>.instance.getSEVolume);

		// Here the page transition comes first and the window opens after it, which is the reverse
		// of the experience and PvP input handlers.
		sm.TransitTo(TransitMode.Debug_TutorialInput);

		pageTutorialInputWindow.Open();

	}

	// 最初から
	public void OnClickTutoriaStart()
	{
		
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT
                    , SingleObject<ExternalData>.instance.getSEVolume);

		// アカウントを*一旦削除(データクリア)
		nm.DelPlayer( 
			(Net.CommonData res) =>
			{
				StatusCode sc = (StatusCode) res.status_code;
				if( sc != StatusCode.OK )
				{
					ChangeTutorialFailed();
					return;
					
				}else{
	
					ChangeTutorialSuccess();
		
				}
				
			}
			); 			

	}
	
	// ガチャを引く
	public void OnClickTutoriaGasha()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT
                    , SingleObject<ExternalData>.instance.getSEVolume);
	
		// チュートリアルをガシャ押してないのに押した状態にする
		// ジュエル追加
		
		nm.Tutorial(
			(uint)GameWebAPI.TutorialReq.StepType.TUTORIAL_GASHA
			, (Net.CommonData resTutorial) =>
			{
				StatusCode sc = (StatusCode) resTutorial.status_code;
				if( sc != StatusCode.OK )
				{
					ChangeTutorialFailed();
					return;
					
				}else{
	
					// ジュエル追加
					nm.ModItem(
						(uint)GameWebAPI.ItemSelectReq.ItemType.JEWEL
						, 5
						, (Net.CommonData resJewel) =>
						{
							StatusCode tmpsc = (StatusCode) resJewel.status_code;
							if( tmpsc != StatusCode.OK )
							{
								ChangeTutorialFailed();
								return;
								
							}else{
				
								ChangeTutorialSuccess();
					
							}
							
						}
						);
		
				}
				
			}
			);
		
	}

	// プレゼントを受け取る
	public void OnClickTutoriaPresent()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT
                    , SingleObject<ExternalData>.instance.getSEVolume);
	
		// This marks the present step as done in a single request and then reports through the
		// shared tutorial success or failure handlers.
		nm.Tutorial(
			(uint)GameWebAPI.TutorialReq.StepType.TUTORIAL_PRESENT
			, (Net.CommonData resTutorial) =>
			{
				StatusCode sc = (StatusCode) resTutorial.status_code;
				if( sc != StatusCode.OK )
				{
					ChangeTutorialFailed();
					return;
					
				}else{
	
					ChangeTutorialSuccess();
		
				}
				
			}
			);
	}

	// チュートリアル終了
	public void OnClickTutoriaEnd()
	{
		
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT
                    , SingleObject<ExternalData>.instance.getSEVolume);

		//チュートリアルのステータスを7番終了にする。
		nm.ModTutorial(
			(uint)GameWebAPI.TutorialReq.StepType.TUTORIAL_FINISH
			, (Net.CommonData res) =>
			{
				StatusCode sc = (StatusCode) res.status_code;
				if( sc != StatusCode.OK )
				{
					// 失敗
					ChangeTutorialFailed();
					return;
					
				}else{
	
					ChangeTutorialSuccess();
		
				}
				
			}
			);

	}

}

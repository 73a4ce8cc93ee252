/*
 * Loads master data assets into dictionaries and lists on this singleton, then answers queries
 * over that data. LoadMasterData reads each asset from Resources and hands it to a Set method,
 * which parses it through rm and stores the result; most lists keep the first entry when an id
 * repeats. Default buddy and field skill explanations are built from playerParamInfo and units, so
 * both must be loaded before those lists. GetUnit returns the stored unit, or a clone with league
 * overrides in league mode. Other members format remaining-time text, check banner open windows,
 * patch unit-type filter flags in userInfo, and filter achievement open data against the player's
 * achievement records.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Prime31;
using Net;
using AssetBundleResource;

public partial class ExternalData : SingleObject<ExternalData>
{
	//=========================================
	// マスターデータ

	/// <summary>
	/// ダウンローダーの代わりに、マスターデータの各アセットを Resources の同じパスから読んでそれぞれのローダーに渡す。
	/// ホームを開く前に呼ぶ。スキルの解説はユニットを引くので、ユニットを先に読む。
	/// </summary>
	public void LoadMasterData()
	{
		// lang is inserted between the two parts of the unit list path, so only the unit list and
		// the language strings are chosen per language; every other asset uses a single path.
		string lang = LanguageStringAsset.language.ToString();
		rm.LoadLanguageString( Resources.Load( LanguageStringAsset.GetDefaultLanguagePath( LanguageStringAsset.language ) ) );
		// playerParamInfo is assigned here, ahead of SetBuddySkillList and SetFieldSkillList,
		// because both pass it to the default explanation builder.
		playerParamInfo = rm.LoadPlayerParamInfo( Resources.Load( PlayerParam.GetBinName() ) );
		// Units load before every skill list because buddy and field skill explanations read
		// this.units. The true flag selects rm's binary parsing.
		SetUnitList( Resources.Load( ABRParams.unitListBinParams[0] + lang + ABRParams.unitListBinParams[1] ), true );
		SetSkillList( Resources.Load( ABRParams.skillListBinParams[0] ), true );
		connectSkillDataList = rm.LoadConnectSkillList( Resources.Load( ABRParams.connectSkillBinParams[0] ) );
		SetUnitTypeList( Resources.Load( ABRParams.unitTypeListBinParams[0] ), true );
		SetBuddySkillList( Resources.Load( ABRParams.buddySkillListBinParams[0] ), true );
		SetFieldSkillList( Resources.Load( ABRParams.fieldSkillListBinParams[0] ), true );
		abilitySkills = rm.LoadAbilitySkillList( Resources.Load( ABRParams.abilitySkillListBinParams[0] ) );
		// finished has no default value, so an empty callback is passed; the league list is filled
		// inside rm's callback rather than by this call's return.
		SetUnitLeagueDataList( Resources.Load( ABRParams.unitLeagueListBinParams[0] ), true, () => {} );
		SetCircleData( Resources.Load( ABRParams.circleDataBinParams[0] ) );
		SetAIData( Resources.Load( ABRParams.aiDataBinParams[0] ) );
		SetRankTable( Resources.Load( ABRParams.rankTableBinParams[0] ) );
		// Some paths append a fixed file name to the first entry of the parameter array, while
		// others use that entry alone as the full path.
		SetStageInfo( Resources.Load( ABRParams.stageDataBinParams[0] + "stageinfo" ) );
		SetMissionInfos( Resources.Load( ABRParams.missionDataListBinParams[0] ) );
		// Bosses are written through the indexer, so a later duplicate bossId replaces an earlier
		// one, unlike the Set methods, which keep the first.
		foreach( BossList boss in rm.LoadBossListData( Resources.Load( ABRParams.bossListParams[0] ) ).bosses ) { bosses[boss.bossId] = boss; }
		SetGimmickData( Resources.Load( ABRParams.gimmickDataBinParams[0] + "gimmickdata" ) );
		SetHelperData( Resources.Load( ABRParams.helperDataBinParams[0] + "helperdata" ) );
		SetAchievementsCategoryData( Resources.Load( ABRParams.achievementsCategoryRankParams[0] + "achievementscategoryrank" ) );
		SetAchievementsData( Resources.Load( ABRParams.achievementsDataParams[0] + "achievements" ) );
		SetTutorialData( Resources.Load( ABRParams.tutorialDataParams[0] + "tutorialdata" ) );
		SetLeagueSeasonData( Resources.Load( ABRParams.leagueSeasonDataParams[0] ) );
		SetLeagueCPUData( Resources.Load( ABRParams.leagueCPUBinParams[0] ) );
		SetLeagueParamData( Resources.Load( ABRParams.leagueParamDataParams[0] ) );
		SetHelpData( Resources.Load( ABRParams.homeHelpData2Params[0] ) );
		SetMultiStampData( Resources.Load( ABRParams.multiStampDataBinParams[0] + "multistamp" ) );
		SetGashaTicketData( Resources.Load( ABRParams.gashaTicketListParams[0] ) );
		SetGemLimitedListData( Resources.Load( ABRParams.gemLimitedListParams[0] ) );
		SetMapGimmickListData( Resources.Load( ABRParams.mapGimmickListBinParams[0] + "mapgimmicklist" ) );
		SetDescriptionDisplayData( Resources.Load( ABRParams.descriptionDisplayBinParams[0] + "descriptiondata" ) );
	}

	/// <summary>
	/// Sets the unit list (the unit master).
	/// </summary>
	/// <param name="asset">Asset.</param>
	public void SetUnitList( UnityEngine.Object asset, bool _useBin = false )
	{
		// All three dictionaries are replaced with new instances rather than cleared, so any
		// reference taken before this call still sees the old data.
		units = new Dictionary<uint, Unit>();
		gameUnits = new Dictionary<uint, Unit>();
		albumUnits = new Dictionary<uint, Unit>();

		foreach( Unit unit in rm.LoadUnitList( asset, _useBin ) )
		{
			// When an id repeats, the first unit is kept and later ones are dropped; units and
			// gameUnits hold the same Unit objects.
			if( !units.ContainsKey( unit.id ) ) {
				units.Add( unit.id, unit );
				gameUnits.Add( unit.id, unit );
				// albumUnits is the subset of units whose albumId is nonzero.
				if( unit.albumId != 0 ) { albumUnits.Add( unit.id, unit ); }
			}
		}
	}

	/// <summary>
	/// Sets the skill list (the units' skills and secrets).
	/// </summary>
	/// <param name="asset">Asset.</param>
	public void SetSkillList( UnityEngine.Object asset, bool _useBin = false )
	{
		skills = new Dictionary<uint, Skill>();

		foreach( Skill skill in rm.LoadSkillList( asset, _useBin ) )
		{
			// When a skill id repeats, only the first is kept.
			if( !skills.ContainsKey( skill.id ) ) {
				skills.Add( skill.id, skill );
			}
		}
	}

	/// <summary>
	/// Sets the buddy skill list.
	/// </summary>
	/// <param name="asset">Asset.</param>
	public void SetBuddySkillList( UnityEngine.Object asset, bool _useBin = false )
	{
		List<PassiveSkill> load_skills = rm.LoadBuddySkillList( asset, _useBin );
		this.buddySkills = new Dictionary<uint, PassiveSkill>();

		foreach( PassiveSkill load_skill in load_skills )
		{
			// The explanation below is written on the object that Clone returns, not on the entry
			// that came from rm.
			PassiveSkill skill = load_skill.Clone();

			// 解説が設定されていない場合はデフォルトから生成
			if( skill.explanation == string.Empty )
			{
				// An empty explanation is replaced by one built from the skill's script, state,
				// parameters and limit, together with playerParamInfo and units, so both must
				// already be loaded.
				skill.explanation = PassiveSkill.GetPassiveSkillDefaultExplanation(
									skill.script,
									skill.state,
									skill.stateParam,
									skill.stateParam2,
									skill.limited,
									this.playerParamInfo,
									this.units );
			}

			// dic に登録
			if( !this.buddySkills.ContainsKey( skill.id ) ) {
				// The explanation is built even for a duplicate id that is then discarded here.
				this.buddySkills.Add( skill.id, skill );
			}
		}
	}

	/// <summary>
	/// Sets the field skill list.
	/// </summary>
	/// <param name="asset">Asset.</param>
	public void SetFieldSkillList( UnityEngine.Object asset, bool _useBin = false )
	{
		// Follows the same steps as SetBuddySkillList: clone, fill a missing explanation, keep the
		// first of each id.
		List<PassiveSkill> load_skills = rm.LoadFieldSkillList( asset, _useBin );
		fieldSkills = new Dictionary<uint, PassiveSkill>();

		foreach( PassiveSkill load_skill in load_skills )
		{
			PassiveSkill	skill = load_skill.Clone();

			// 解説が設定されていない場合はデフォルトから生成
			if( skill.explanation == string.Empty )
			{
				skill.explanation = PassiveSkill.GetPassiveSkillDefaultExplanation(
									skill.script,
									skill.state,
									skill.stateParam,
									skill.stateParam2,
									skill.limited,
									this.playerParamInfo,
									this.units );
			}

			// dic に登録
			if( !fieldSkills.ContainsKey( skill.id ) ) {
				fieldSkills.Add( skill.id, skill );
			}
		}
	}


	/// <summary>
	/// Sets the unit league data list.
	/// </summary>
	/// <param name="asset">Asset.</param>
	/// <param name="_useBin">If set to <c>true</c> use bin.</param>
	/// <param name="finished">Finished.</param>
	public void SetUnitLeagueDataList( UnityEngine.Object asset, bool _useBin, System.Action finished )
	{
		// The list is rebuilt inside rm's callback, and finished runs only after the list is
		// deduplicated and sorted.
		rm.LoadLeagueUnit( asset, _useBin, (_units) => {
			// Clear empties the existing list instead of replacing it, so held references see the
			// new contents.
			unitLeagueDataList.Clear();
			foreach( UnitLeagueData unitLeagueData in _units )
			{
				// Exists scans the entries added so far, so the first entry wins for each id and
				// the check costs time quadratic in the entry count.
				if( !unitLeagueDataList.Exists(data => data.id == unitLeagueData.id ) )
				{
					unitLeagueDataList.Add( unitLeagueData );
				}
			}

			// Sorts ascending by id through subtraction; for ids 5 and 3 the comparer gives 2, so
			// 3 comes first.
			unitLeagueDataList.Sort( (a,b) => (int)(a.id - b.id) );

			finished.Invoke();
		});
	}

	//=========================================
	// スクリプト

	public	void SetEvoAbilityTree(UnityEngine.Object asset)
	{
		// The parsed tree is kept inside rm; nothing is stored on this class.
		rm.LoadEvoAbilityTree(asset);
	}

	//=========================================
	// クエスト

	/// <summary>
	/// Sets the stage info.
	/// </summary>
	/// <param name="asset">Asset.</param>
	public void SetStageInfo( UnityEngine.Object asset )
	{
		// Replaces stageInfo with whatever rm parses.
		stageInfo = rm.LoadStageInfo( asset );
	}

	/// <summary>
	/// Sets the mission list.
	/// </summary>
	/// <param name="asset">Asset.</param>
	public void SetMissionInfos( UnityEngine.Object asset )
	{
		missionInfoList = rm.LoadMissionInfos( asset );
	}

	/// <summary>
	/// Sets the mission list.
	/// </summary>
	/// <param name="asset">Asset.</param>
	/// <param name="finished">Finished.</param>
	public void SetMissionInfos( UnityEngine.Object asset, Action finished )
	{
		// This overload assigns missionInfoList only when rm calls back, then calls finished.
		rm.LoadMissionInfos( asset, datas => {
			missionInfoList = datas;
			finished.Invoke();
		});
	}

	//=========================================
	// バトル

	/// <summary>
	/// Sets the circle data.
	/// </summary>
	/// <param name="asset">Asset.</param>
	public	void SetCircleData( UnityEngine.Object asset )
	{
		List<CircleData> circles = rm.LoadCircleData(asset);

		// rm.circleDatas is cleared and refilled in place, keeping the first circle for each id.
		rm.circleDatas.Clear();

		foreach(CircleData circle in circles)
		{
			if(!rm.circleDatas.ContainsKey(circle.id)) {
				rm.circleDatas.Add(circle.id, circle);
			}
		}
	}

	/// <summary>
	/// Sets the AI data.
	/// </summary>
	/// <param name="asset">Asset.</param>
	public	void SetAIData( UnityEngine.Object asset )
	{
		List<AIPattern.AIPatternList> ai_datas = rm.LoadAIData(asset);

		// rm.aiDatas is cleared and refilled in place, keeping the first pattern for each m_id.
		rm.aiDatas.Clear();

		foreach(AIPattern.AIPatternList data in ai_datas)
		{
			if(!rm.aiDatas.ContainsKey(data.m_id)) {
				rm.aiDatas.Add(data.m_id, data);
			}
		}
	}

	/// <summary>
	/// Sets the AI data.
	/// </summary>
	/// <param name="asset">Asset.</param>
	/// <param name="finished">Finished.</param>
	public void SetAIData( UnityEngine.Object asset, Action finished )
	{
		// Same rule as the synchronous overload, except the dictionary is rebuilt inside rm's
		// callback, before finished runs.
		rm.LoadAIData( asset, datas => {
			rm.aiDatas.Clear();
			foreach( AIPattern.AIPatternList data in datas )
			{
				if( !rm.aiDatas.ContainsKey( data.m_id ) )
				{
					rm.aiDatas.Add( data.m_id, data );
				}
			}

			finished.Invoke();
		});
	}

	/// <summary>
	/// Sets the trimming card data.
	/// </summary>
	/// <param name="asset">Asset.</param>
	public	void SetTrimmingCardData(UnityEngine.Object asset)
	{
		// This setter and the few after it store rm's parse result back on rm itself rather than
		// on this class.
		rm.cardTrimmingDatas = rm.LoadCardTrimmingData(asset);
	}

	/// <summary>
	/// Sets the gasha ticket data.
	/// </summary>
	/// <param name="asset">Asset.</param>
	public	void SetGashaTicketData(UnityEngine.Object asset)
	{
		rm.gashaTicketList = rm.LoadGashaTicketList(asset);
	}

	/// <summary>
	/// Sets the gem limited list data.
	/// </summary>
	/// <param name="asset">Asset.</param>
	public	void SetGemLimitedListData(UnityEngine.Object asset)
	{
		rm.gemLimitedList = rm.LoadGemLimitedDataList(asset);
	}


	/// <summary>
	/// Nds the word data.
	/// </summary>
	/// <param name="asset">Asset.</param>
	public	void NgWordData(UnityEngine.Object asset)
	{
		// Stores the parsed word list on rm.ngWords.
		rm.ngWords = rm.LoadNgWord(asset);
	}
	
	public	void MatchBonusData(UnityEngine.Object asset)
	{
		// Stores the parsed bonus data on rm.matchBonus.
		rm.matchBonus = rm.LoadMatchBonus(asset);
	}

	/// <summary>
	/// ストーリーパネルテクスチャをセットします。
	/// </summary>
	/// <param name="asset">Asset.</param>
	public	void SetStoryTextureList(UnityEngine.Object asset)
	{
		rm.storyTextrueList = rm.LoadStoryTextureList(asset);
	}

	
	/// <summary>
	/// Sets the rank table.
	/// </summary>
	/// <param name="asset">Asset.</param>
	public	void SetRankTable(UnityEngine.Object asset)
	{
		// rankTable is the list that GetLastRank and GetRankTable search.
		rankTable = rm.LoadRankTable(asset);
	}

	/// <summary>
	/// ランク取得
	/// </summary>
	/// <returns>The rank.</returns>
	public	RankTableData GetLastRank()
	{
		// A fresh RankTableData is the fallback, for a null table, a missing rank or an exception.
		RankTableData ret = new RankTableData();

		try
		{
			// ランクの種類は配列数と一致、ランクは0スタートではない
			// ランクの最大値が配列サイズとなる
			if(rankTable != null && rankTable.Exists(p => p.rank == rankTable.Count))
			{
				// Ranks start at 1 and each appears once, so the highest rank equals Count; a
				// table of 50 entries returns the entry with rank 50.
				return rankTable.Find(p => p.rank == rankTable.Count);
			}

			return ret;
		}
		catch (Exception)
		{
			// Any exception thrown during the search also returns the blank fallback.
			return ret;
		}
	}

	/// <summary>
	/// Gets the rank table.
	/// </summary>
	/// <returns>The rank table.</returns>
	/// <param name="rank">Rank.</param>
	public	RankTableData GetRankTable(int rank)
	{
		// Callers get a new RankTableData rather than null when rankTable is null or has no entry
		// for this rank.
		RankTableData ret = new RankTableData();
		try
		{
			// ランクの種類は配列数と一致、ランクは0スタートではない
			// ランクの最大値が配列サイズとなる
			if(rankTable != null && rankTable.Exists(p => p.rank == rank))
			{
				return rankTable.Find(p => p.rank == rank);
			}

			return ret;
		}
		catch (Exception)
		{
			return ret;
		}
	}

	/// <summary>
	/// This and the texture, sprite, banner and help setters below only forward the asset to rm;
	/// nothing is stored on this class.
	/// </summary>
	public void SetTextList(UnityEngine.Object asset, ResourceManager.TextureNamesType type)
	{
		rm.LoadTextList(asset, type);
	}

	/// <summary>
	/// Sets the icon textrue.
	/// </summary>
	/// <param name="asset">Asset.</param>
	public	void SetIconTextrue(UnityEngine.Object asset)
	{
		rm.LoadIconTextrue(asset);
	}

	public void SetSpriteTextList(UnityEngine.Object asset, ResourceManager.SpriteTextType type)
	{
		rm.LoadSpriteList(asset, type);
	}

	/// <summary>
	/// Sets the home stage banner texture.
	/// </summary>
	/// <param name="asset">Asset.</param>
	public	void SetStageBannerStoryTextrue(UnityEngine.Object asset)
	{
		rm.LoadStageBannerStoryTextrue(asset);
	}

	public	void AddStageBannerStoryPath(string path)
	{
		rm.AddStageBannerStoryPath(path);
	}
	
	public	void AddStageBannerEventPath(string path)
	{
		rm.AddStageBannerEventPath(path);
	}

	public	void SetThumbnailTextrue(UnityEngine.Object asset)
	{
		rm.LoadThumbnailTextrue(asset);
	}

	public	void SetMultiStampTextrue(UnityEngine.Object asset)
	{
		rm.LoadMultiStampTextrue(asset);
	}

	public	void SetGimmickSymbolTextrue(UnityEngine.Object asset)
	{
		rm.LoadGimmickSymbolTextrue(asset);
	}

	
	/// <summary>
	/// 実績に使うキャラアイコンのテクスチャをセットして行く
	/// </summary>
	/// <param name="asset">Asset.</param>
	public void SetAchievementsCharaIconData(UnityEngine.Object asset)
	{
		rm.LoadAchievementsCharaIcons( asset );
	}

	public	void SetHelpData(UnityEngine.Object asset)
	{
		rm.LoadHelpData(asset);
	}


	public	bool IsExistUnit(uint unitId)
	{
		// A null units dictionary counts as the unit not existing.
		return ( units != null && units.ContainsKey(unitId) );
	}

	/// <summary>
	/// Runs lazily as an iterator, so units is read during enumeration rather than at the call.
	/// Null entries and unknown chara_ids are skipped, so the result can be shorter than the input.
	/// </summary>
	public	IEnumerable<int> GetIconImageIds(params Net.CharaData[] charas)
	{
		foreach( Net.CharaData chara in charas )
		{
			if(chara == null || !units.ContainsKey(chara.chara_id))
			{
				continue;
			}

			yield return units[chara.chara_id].iconImageId;
		}
	}

	public	Unit GetUnit(uint unitId, GameConfig.BattleMode _mode = GameConfig.BattleMode.Normal)
	{
		// 現在は「メモリ」上にデータがあるかどうかで判定
		// 「ダウンロード可能」かどうかでは判定すべきではない

		if(units == null || !units.ContainsKey(unitId)) {
			// A missing unit, or units not yet loaded, yields DummyUnit rather than null.
			return DummyUnit;
		}

		Unit unit = units[unitId];
		// mode is written onto the shared stored Unit, so it stays set for every other holder of
		// that object until the next GetUnit call.
		unit.mode = _mode;

		// Only League changes any data. The other listed modes, and any mode not listed, return
		// the stored unit as it is.
		switch( _mode )
		{
		case GameConfig.BattleMode.Normal:
		case GameConfig.BattleMode.PvP:
		case GameConfig.BattleMode.Multi:
		case GameConfig.BattleMode.Tower:
			break;
		case GameConfig.BattleMode.League:
		{
			UnitLeagueData Lcd = GetUnitLeagueData( unitId );

			if( Lcd != null ) {
				// League values go onto a clone, so the shared master unit keeps its normal
				// chakura, skills and ability.
				Unit cloneUnit = unit.Clone();

				// League chakura values are cast to int to fit the Unit fields.
				cloneUnit.start_chakura			= (int)Lcd.l_start_chakura;
				cloneUnit.chakuraMax 			= (int)Lcd.l_ChakuraMax;
				cloneUnit.chakuraGaugeMax 		= (int)Lcd.l_ChakuraGaugeMax;
				cloneUnit.fieldSkillId			= Lcd.l_fieldSkillId;
				cloneUnit.buddySkillId			= Lcd.l_buddySkillId;
				cloneUnit.circleNormalId		= Lcd.l_circleNormalId;
				cloneUnit.skillId				= Lcd.l_skillId;
				cloneUnit.sSkillId				= Lcd.l_sSkillId;
				cloneUnit.abilityStartLevel		= Lcd.l_abilityStartLevel;
				cloneUnit.abilityID				= Lcd.l_ability;

				cloneUnit.boostSkillId			= Lcd.l_boostSkillId;
				cloneUnit.boostSSkillId			= Lcd.l_boostSSkillId;
				cloneUnit.boostFieldSkillId		= Lcd.l_boostFieldSkillId;
				cloneUnit.boostBuddySkillId		= Lcd.l_boostBuddySkillId;
				cloneUnit.connectSkills			= Lcd.l_connectSkills;
				// When no league entry exists for this id, the stored unit is returned with only
				// its mode changed.
				unit = cloneUnit;
			}
			break;
		}
		}

		return unit;
	}

	public UnitLeagueData GetUnitLeagueData( uint _chara_id )
	{
		// Returns null when no entry matches; SetUnitLeagueDataList keeps ids unique, so at most
		// one can match.
		UnitLeagueData Lcd = unitLeagueDataList.Find( data => data.id == _chara_id );

		return Lcd;
	}

	public	void SetHomeButtons(UnityEngine.Object asset)
	{
		rm.LoadHomeButtons(asset);
	}

	public	void SetPvPNaviCharaTexture(UnityEngine.Object asset)
	{
		rm.SetPvPNaviCharaTexture(asset);
	}

	public void SetTutorialData( UnityEngine.Object asset)
	{
		rm.LoadTutorialData(asset);
		// LoadCurrentTutorialList runs right after rm has the new tutorial data.
		LoadCurrentTutorialList();
	}

	public void SetMultiStampData( UnityEngine.Object asset)
	{
		SetMultiStampDataList(rm.LoadMultiStampData(asset));
	}

	public void SetGimmickData( UnityEngine.Object asset)
	{
		SetGimmickDataList(rm.LoadGimmickData(asset));
	}

	public void SetOnDemandMissionDataList( UnityEngine.Object asset )
	{
		onDemandMissionDataList = rm.LoadOnDemandMissionDataList(asset);
	}

	public void SetDescriptionDisplayData( UnityEngine.Object asset )
	{
		List< DescriptionDisplayData > _list = rm.LoadDescriptionDisplayData( asset );
		// Sorted ascending by id before the list is published to descriptionDisplayDataList.
		_list.Sort( (a,b) => a.id - b.id );
		descriptionDisplayDataList = _list;
	}


	/// <summary>
	/// Sets the unit drop mission list data.
	/// </summary>
	/// <param name="asset">Asset.</param>
	public	void SetUnitDropMissionListData(UnityEngine.Object asset)
	{
		unitDropMissionData = rm.LoadUnitDropMissionData(asset);
	}

	/// <summary>
	/// Sets the map gimmick list data.
	/// </summary>
	/// <param name="asset">Asset.</param>
	public	void SetMapGimmickListData(UnityEngine.Object asset)
	{
		mapGimmickListData = rm.LoadMapGimmickListData(asset);
	}

	public	void SetMissionRewardData(UnityEngine.Object asset)
	{
		rewardJewelDataList = rm.LoadRewardDataList(asset); 
	}

	public void SetTransitModeData(UnityEngine.Object asset)
	{
		transitModeDataList = rm.LoadTransitModeData(asset); 
	}

	public void SetHelperData(UnityEngine.Object asset)
	{
		AssistantCharacterData c = rm.LoadSetHelperData(asset);

		// A null result from rm leaves an empty list, so assistantCharacters is not null after
		// this call.
		if (c != null)
		{
			this.assistantCharacters = c.assistantCharacterDatas;
		}
		else
		{
			this.assistantCharacters = new List<AssistantCharacter>();
		}
	}

	public void SetSRoadMapClearRewardData(UnityEngine.Object asset)
	{
		sroadMapClearRewardDataList = rm.LoadSRoadMapClearRewardData(asset);
	}

	public void SetUnitTypeList(UnityEngine.Object asset, bool _useBin = false)
	{
		unitTypeDataList = rm.LoadUnitTypeDataList(asset, _useBin);
	}


	/*
	 * 合成結果データ
	 * 
	 * 合成結果データを他シーンから参照できるように扱いやすい形にして保持しておきます
	 */
	public MixResultData mixResultData
	{
		get
		{
			// Created on first read, and recreated on the next read after null is assigned.
			if (_mixResultData == null)
			{
				ResetMixResultData();
			}
			return _mixResultData;
		}

		set
		{
			_mixResultData = value;
		}
	}

	public void ResetMixResultData()
	{
		_mixResultData = new MixResultData();
	}

	public UserInfo.OpponentPlayerData opponentPlayerData
	{
		get
		{
			// Without userInfo, each read returns a new empty object, so changes made to it are
			// not kept, and the setter does nothing.
			if( userInfo != null ) return userInfo.opponentPlayerData;
			return new UserInfo.OpponentPlayerData();
		}
		set
		{
			if( userInfo != null )
			{
				userInfo.opponentPlayerData = value;
				// Every assignment is saved immediately.
				userInfo.Save();
			}
		}
	}

	public bool isLeagueResultData
	{
		get
		{
			// A nonzero leagueResultType marks a stored league result that has not been cleared.
			return ( userInfo != null && userInfo.opponentPlayerData.leagueResultType != 0 );
		}
	}

	public void SetLeagueResultData( uint _type, uint _giveup, uint _turn, uint _combo )
	{
		if( userInfo != null )
		{
			userInfo.opponentPlayerData.leagueResultType = _type;
			userInfo.opponentPlayerData.giveupType = _giveup;
			userInfo.opponentPlayerData.turn = _turn;
			userInfo.opponentPlayerData.combo = _combo;
			// All four result fields are written before the single Save.
			userInfo.Save();
		}
	}

	public void DeleteLeagueResultData()
	{
		if( userInfo != null )
		{
			// The four fields are zeroed and then DeleteLeagueSaveData runs; this method does not
			// call userInfo.Save itself.
			userInfo.opponentPlayerData.leagueResultType = 0;
			userInfo.opponentPlayerData.giveupType = 0;
			userInfo.opponentPlayerData.turn = 0;
			userInfo.opponentPlayerData.combo = 0;

			DeleteLeagueSaveData();
		}
	}

	public void DeleteAllLeagueResultData()
	{
		if( userInfo != null )
		{
			// Unlike DeleteLeagueResultData, this leaves the opponentPlayerData fields as they are
			// and only calls DeleteLeagueSaveData.
			DeleteLeagueSaveData();
		}
	}

	public bool IsOpenDateTime( System.DateTime _openDateTime, System.DateTime _endDateTime )
	{
		// Inclusive at both ends: open when open time <= now <= end time, with TimeUtility.GetNow
		// read for each comparison.
		return ( _openDateTime <= TimeUtility.GetNow() && _endDateTime >= TimeUtility.GetNow() );
	}

	public bool IsOpenDateTime( System.DateTime _openDateTime, System.DateTime _endDateTime, System.DateTime now )
	{
		// Same inclusive check, against a now supplied by the caller.
		return ( _openDateTime <= now && _endDateTime >= now );
	}

	public bool IsCloseDateTime(System.DateTime _endDateTime, System.DateTime now)
	{
		// The span is measured from TimeUtility.GetNow.
		TimeSpan ts	= _endDateTime - TimeUtility.GetNow();
		int	day		= ts.Days;
		int hour	= ts.Hours;
		int mini	= ts.Minutes;
		int sec		= ts.Seconds;

		// True when every component is below 1, meaning the end is under one second away or
		// already past; 0.5 seconds left gives all zeros, so true.
		return ( day < 1 && hour < 1 && mini < 1 && sec < 1 );
	}

	public string GetRemainTime(System.DateTime ed_date)
	{
		// TimeSpan components are truncated parts, so 1 day 23 hours shows only the day count and
		// 1 hour 59 minutes shows 1 hour.
		TimeSpan ts	= ed_date - TimeUtility.GetNow();
		int	day		= ts.Days;
		string sRet = string.Empty;
		int hour	= ts.Hours;
		int mini	= ts.Minutes;
		int sec		= ts.Seconds;

		// The four format strings are cached on first use and shared with GetStageRemainTime.
		if(string.IsNullOrEmpty(restDayText))
		{
			restDayText = GetLanguageData("system_463");		//あと{0}日
			restHourText = GetLanguageData("system_464");		//あと{0}時間
			restMiniteText = GetLanguageData("system_465");	//あと{0}分
			restScondText = GetLanguageData("common_name_532");	//あと{0}秒
		}

		// The largest nonzero unit is chosen; lower units are dropped.
		if(day > 0)
		{
			sRet = string.Format(restDayText, day);
		}
		else if(hour > 0)
		{
			sRet = string.Format(restHourText, hour);
		}
		else if(mini > 0)
		{
			sRet = string.Format(restMiniteText, mini);
		}
		else
		{
			// Negative seconds are clamped, so a passed deadline reads as zero seconds.
			sRet = string.Format(restScondText, Mathf.Max(0, sec));
		}
		
		return sRet;
	}

	public string GetStageRemainTime(System.DateTime ed_date, System.Action _callback)
	{
		TimeSpan ts	= ed_date - TimeUtility.GetNow();
		int	day		= ts.Days;
		string sRet = string.Empty;
		int hour	= ts.Hours;
		int mini	= ts.Minutes;
		int sec		= ts.Seconds;

		if(string.IsNullOrEmpty(restDayText))
		{
			restDayText = GetLanguageData("system_463");		//あと{0}日
			restHourText = GetLanguageData("system_464");		//あと{0}時間
			restMiniteText = GetLanguageData("system_465");	//あと{0}分
			restScondText = GetLanguageData("common_name_532");	//あと{0}秒
		}

		if(day > 0)
		{
			sRet = string.Format(restDayText, day);
		}
		else if(hour > 0)
		{
			sRet = string.Format(restHourText, hour);
		}
		else if(mini > 0)
		{
			sRet = string.Format(restMiniteText, mini);
		}
		else
		{
			// _callback fires on every call made once less than one second remains, including
			// after the deadline, so a caller polling each frame gets it repeatedly.
			if(sec < 1) _callback();
			sRet = string.Format(restScondText, Mathf.Max(0, sec));
		}
		
		return sRet;
	}


	public string GetStageAgainTime(System.DateTime ed_date, System.Action _callback)
	{
		TimeSpan ts	= ed_date - TimeUtility.GetNow();
		int	day		= ts.Days;
		string sRet = string.Empty;
		int hour	= ts.Hours;
		int mini	= ts.Minutes;
		int sec		= ts.Seconds;

		// Uses its own cached strings for the reappearance texts, loaded on first use.
		if(string.IsNullOrEmpty(restGrayoutDayText))
		{
			restGrayoutDayText = GetLanguageData("system_721");		//{0}日後に再登場します
			restGrayoutHourText = GetLanguageData("system_722");		//{0}時間後に再登場します
			restGrayoutMiniteText = GetLanguageData("system_723");		//{0}分後に再登場します
			restGrayoutScondText = GetLanguageData("system_724");		//{0}秒後に再登場します
		}

		if(day > 0)
		{
			sRet = string.Format(restGrayoutDayText, day);
		}
		else if(hour > 0)
		{
			sRet = string.Format(restGrayoutHourText, hour);
		}
		else if(mini > 0)
		{
			sRet = string.Format(restGrayoutMiniteText, mini);
		}
		else
		{
			// Same firing rule as GetStageRemainTime: once under one second is left, each call
			// invokes _callback.
			if(sec < 1) _callback();
			sRet = string.Format(restGrayoutScondText, Mathf.Max(0, sec));
		}
		
		return sRet;
	}

	/// <summary>
	/// Gets the store U.
	/// </summary>
	/// <value>The get store U.</value>
	public string getStoreURL
	{
		get
		{
			// Returns an empty string until startup data has arrived.
			if(nm.startUpData != null)
			{
				return nm.startUpData.url_store;
			}
			return string.Empty;
		}
	}

	/// <summary>
	/// 商品購入時表示する数量の文字列を取得します。
	/// </summary>
	/// <param name="amount"></param>
	/// <returns></returns>
	public string getPurchaseItemAmountText( ushort _amount )
	{
		// The format text takes the amount as its {0} argument.
		return string.Format( GetLanguageData( "common_name_269" ), _amount );
	}

	/// <summary>
	/// 商品の通貨コードを取得します。
	/// </summary>
	/// <param name="_product">商品情報（購入ボタン）</param>
	/// <returns></returns>
	public string getPurchaseItemPriceCurrencyCode(IAPProduct _product)
	{
		// Returns the product's price string as it is.
		return _product.price;
	}

	private void ClearExternalData()
	{
		// Resets only the first-webview flag.
		_isFirstOpenWebview = false;
	}

	public bool IsOpenHomeBanner(BannerData openData)
	{
		// Delegates to the private condition check.
		return IsOpeHomeBannerConditions(openData);
	}

	private bool IsOpeHomeBannerConditions(BannerData bannerData)
	{
		// Only banners whose banner_division is 2 can be open.
		if (bannerData.banner_division != 2)
		{
			return false;
		}
		
		// Banners flagged for returning players stay hidden from other users.
		if (bannerData.comeback_limit_flag != 0)
		{
			if (!this.isComebackUser)
			{
				return false;
			}
		}

		// The checks run in order: weekday, hour, date range, then any linked stage. The first
		// failure closes the banner.
		if (!IsOpenWeek(bannerData))
			return false;

		if (!IsOpenHours(bannerData))
			return false;
		
		if (!IsOpenDateTime(bannerData.op_date, bannerData.ed_date))
			return false;

		// A positive mission_stage_open_id requires the linked stage's open data to exist and to
		// pass its own weekday, hour and date checks. Missing data hides the banner.
		if (bannerData.mission_stage_open_id > 0)
		{
			Net.StageOpenData stageOpenData = GetOpenStageIdData(bannerData.mission_stage_open_id);

			if (stageOpenData != null)
			{
				if (!IsOpenWeek(stageOpenData))
				{
					return false;
				}

				if (!IsOpenHours(stageOpenData))
				{
					return false;
				}

				if (!IsOpenDateTime(stageOpenData.op_date, stageOpenData.ed_date))
				{
					return false;
				}
			}
			else
			{
				return false;
			}
		}

		return true;
	}

	private bool IsOpenWeek(Net.BannerData _openData)
	{
		try
		{
			// weeks is a string of flags indexed by DayOfWeek, with Sunday as 0. For "0111110" a
			// Monday reads index 1, which is '1', so it is open. An empty string means every day.
			if (string.IsNullOrEmpty(_openData.weeks))
				return true;
			
			int week = (int)TimeUtility.GetNow().DayOfWeek;
			char[] condition = _openData.weeks.ToCharArray();
			if (week > condition.Length)
				return false;

			// Any character other than '1' at that index means closed.
			return condition[week] == '1' ? true : false;
		}
		catch (Exception)
		{
			
		}
		// Any exception thrown above ends here and counts as closed.
		return false;
	}
	
	private bool IsOpenHours(Net.BannerData _openData)
	{
		try
		{
			// hours is a string of flags indexed by hour 0–23. A '1' at index 18 opens
			// 18:00–18:59, and an empty string means all hours.
			if (string.IsNullOrEmpty(_openData.hours))
				return true;
			
			int hour = TimeUtility.GetNow().Hour;
			char[] condition = _openData.hours.ToCharArray();
			if (hour > condition.Length)
				return false;

			return condition[hour] == '1' ? true : false;
		}
		catch (Exception)
		{
			
		}
		return false;
	}

	public void UpdateUnitTypeFilters()
	{
		// Iterates over a copy of the dictionary; the copy shares the same Data objects, so
		// changes to filterTypes reach them directly.
		Dictionary<string, InfiniteScrollItemBase.SFState.Data> replace = new Dictionary<string, InfiniteScrollItemBase.SFState.Data>(userInfo.sfStates);
		foreach(KeyValuePair<string, InfiniteScrollItemBase.SFState.Data> pair in replace)
		{
			// まだリストが存在していない場合、追加する
			if(pair.Value.filterTypes.Length < 22)
			{
				// Arrays shorter than 22 are padded with true up to 22 entries, keeping existing
				// flags. A length of 20 gains true at indexes 20 and 21.
				List<bool> tmp = new List<bool>(pair.Value.filterTypes);

				for( int i = 0; i < 22; ++i )
				{
					// Indexes already present in tmp are skipped, so only the missing tail is
					// appended.
					if(( tmp.Count - 1 ) >= i )
					{
						continue;
					}
					tmp.Add(true);
				}

				pair.Value.filterTypes = tmp.ToArray();
			}
		}

		// sfStates is replaced with a new dictionary; this method does not save.
		userInfo.sfStates = new Dictionary<string, InfiniteScrollItemBase.SFState.Data>(replace);
	}

	public void ResetUnitTypeFilters()
	{
		bool needSave = false;
		// The list is read before the null checks below.
		List<UnitTypeData> work = this.getUnitTypeList;

		if (userInfo == null)
			return;

		if (playerParamInfo == null)
			return;

		if (work.Count < 1)
			return;
			
		// 復帰利用した数に変化がない = 再付与しない
		if(playerParamInfo.filterMask.unitTypeFilterVersion == userInfo.recoverUnitTypeVersion)
		{
			// An unchanged filter version means the recovery flags were already applied, so
			// nothing is done.
			return;
		}

		// 復帰ユーザ処理を再確認しないようにバージョンを保持
		uint version = playerParamInfo.filterMask.unitTypeFilterVersion;
		// The version is stored before the loop. If no type has isRevcover, needSave stays false
		// and this new version is not saved here.
		userInfo.recoverUnitTypeVersion = version;

		// リストを参照して判定を取る
		for (int i = 0; i < work.Count; i++)
		{
			uint id = work[i].id;
			// Only unit types flagged isRevcover are switched back on, in every saved filter
			// state.
			if (work[i].isRevcover)
			{
				needSave = true;
				foreach(KeyValuePair<string, InfiniteScrollItemBase.SFState.Data> pair in userInfo.sfStates)
				{
					// リストにデータが存在していない場合、スルー
					if(pair.Value.filterTypes.Length <= id)
					{
						continue;
					}

					// The filter array is indexed by the unit type id, and the length guard above
					// tests that same id, so a short array is skipped when it is no longer than id.
					pair.Value.filterTypes[(int)id] = true;
				}
			}
		}

		// 保存
		if(needSave)
		{
			// One Save after all filter states are updated.
			userInfo.Save();
		}
	}

	public int	achieveCategory
	{
		// Clamped on read only; the stored value is unchanged, so 0 reads as 1 and 12 reads as 9.
		get { return Mathf.Clamp( _achieveCategory, 1, 9 ); }
		set { _achieveCategory = value; }
	}
	public int	achieveSelect
	{
		// Clamped on read to at least 1.
		get	{ return Mathf.Clamp( _achieveSelect, 1, int.MaxValue ); }
		set { _achieveSelect = value; }
	}

	//================================================================
	/*
		実績の開示データまわり
	*/
	//================================================================
	public List<AchievementMasterOpenData> getAchievementOpenDataList
	{
		get
		{
			List<AchievementMasterOpenData> retList = new List<AchievementMasterOpenData>();

			// Rebuilt from startup data on every access, so each category or id lookup below
			// rebuilds the whole list.
			foreach( var data in nm.startUpData.m_achievement_open)
			{
				AchievementMasterOpenData master_data = new AchievementMasterOpenData( data.Value );

				// Entries that are not set up or not released are skipped.
				if( !master_data.isSettingData ) { continue; }
				if( !master_data.isRelease ) { continue; }

				uint achieveId = (uint)master_data.id;
				uint openId = master_data.openId;

				// A cleared achievement is always included, whatever its rank or chain.
				bool isClear = IsClearAchievement(achieveId);

				// クリアしている場合はすべて入れときたい
				if(!isClear) {
					// 自分のクリアフラグが立っていない場合はランクオーバーを調べる
					var ovr = CheckSpecialRuleHitIsOverRankAchievement(master_data);
					// NG excludes the entry. OK and every other result both require a chained
					// openId, when nonzero, to be cleared; an openId of 0 lets the entry through.
					switch(ovr)
					{
						case SpecialRuleHitIsOverRankType.NG:
							continue;

						case SpecialRuleHitIsOverRankType.OK:
							// 連ねてあるIDがあればそれのセット
							if(openId > 0 && !IsClearAchievement(openId)) {
								continue;
							}
							break;

						default:
						{
							// 連ねてあるIDがあればそれのセット
							if(openId > 0 && !IsClearAchievement(openId)) {
								continue;
							}
							break;
						}
					}
				}

				retList.Add( master_data );
			}

			return retList;
		}
	}

	private List<AchievementMasterOpenData> getAchievementOpenDataCategoryList
	{
		get
		{
			// Filters by the clamped achieveCategory and sorts ascending by id.
			var retList = getAchievementOpenDataList.FindAll( p => p.category == achieveCategory);

			retList.Sort( (a,b) => a.id - b.id );

			return retList;
		}
	}

	public List<AchievementMasterOpenData> GetAchievementCategoryMasterOpenDataList(int _category)
	{
		// Filters by the raw _category argument and leaves the list unsorted.
		return getAchievementOpenDataList.FindAll( p => p.category == _category );
	}

	private AchievementMasterOpenData GetAchievementStateMasterOpenData( uint _achievementId )
	{
		// Returns null when no open entry has this id.
		return getAchievementOpenDataList.Find( p => p.id == (long)_achievementId );
	}


	//================================================================
	/*
		実績マスタまわり
	*/
	//================================================================
	/// <summary>
	/// チュートリアル項目以外の実績カテゴリを取るゲッタ
	/// </summary>
	/// <value>The achievements category data list no tutorial.</value>
	public List<AchievementsCategoryRankData> achievementsCategoryDataListNoTutorial
	{
		get
		{
			// Every category except 1 is returned.
			return achievementsCategoryDataList.FindAll(data => data.category != 1);
		}
	}

	public void SetAchievementsData( UnityEngine.Object asset)
	{
		achievementsDataList = rm.LoadAchievementsData(asset);

		// The no-receive list is rebuilt only after the new achievement data is stored.
		CreateNoReceiveAchievementList();
	}

	public void SetAchievementsData(UnityEngine.Object asset, Action finished)
	{
		// rm takes two callbacks: the first stores the parsed data, and the second builds the
		// no-receive list and then calls finished.
		rm.LoadAchievementsData( asset,
			( datas ) => {
				achievementsDataList = datas;
			},
			() => {
				CreateNoReceiveAchievementList();
				finished.Invoke();
			} );
	}

	public void SetAchievementsCategoryData( UnityEngine.Object asset)
	{
		achievementsCategoryDataList = rm.LoadAchievementsCategoryData(asset);
	}

	public List<AchievementMasterOpenData> getAchievementsDataList
	{
		get
		{
			// Returns the current category's open list, sorted by id.
			return getAchievementOpenDataCategoryList;
		}
	}

	public ShinobiAchievementsData GetAchievementsData(uint _achievementId)
	{
		return achievementsDataList.Find( p => p.id == (long)_achievementId);
	}

	public List<ShinobiAchievementsData> GetAchievementsDataList(int _achieveCategory)
	{
		List<ShinobiAchievementsData> retList = new List<ShinobiAchievementsData>();

		foreach(var data in achievementsDataList )
		{
			if(data.category == _achieveCategory)
			{
				retList.Add(data);
			}
		}

		return retList;
	}

	public int[] GetAchievementsComplete(int _achieveCategory )
	{
		// Returns null when the user has no achievement records. Otherwise [0] counts open entries
		// in the category, [1] completed ones and [2] completed and received ones; 10 open, 4
		// completed and 3 of those received gives {10, 4, 3}.
		if(userInfo.achievementData.u_achievement == null) return null;

		int[] completeCount =  new int[3];

		var onCategoryAchieve = GetAchievementCategoryMasterOpenDataList(_achieveCategory);
		foreach (var achie in onCategoryAchieve)
		{
			bool completeMaster = IsCompleteAchievement((uint)achie.getSettingData.id);
			bool receiveAchieve = IsReceiveAchievement( (uint)achie.getSettingData.id );

			if (completeMaster)
			{
				// Received entries count only when they are also completed.
				if( receiveAchieve )
				{
					completeCount[2]++;
				}
				completeCount[1]++;
			}
			completeCount[0]++;
		}

		return completeCount;
	}

	public bool ExistNewAchievementInCategory(int _achieveCategory )
	{
		var achieveInCategory =  GetAchievementCategoryMasterOpenDataList(_achieveCategory);

		// Returns true at the first entry that is neither received nor marked seen by userInfo.
		for (int i=0; achieveInCategory.Count > i; i++)
		{
			var achieve = achieveInCategory[i];

			// 受け取っていない
			if(IsReceiveAchievement( (uint)achieve.id ) ) continue;

			// 最後にチェックした実績時間データがこのクエストよりも古い
			if(!userInfo.IsSawAchievements((uint)achieve.id))
			{
				return true;
			}
		}

		return false;
	}

	public bool IsCompleteAchievement(uint checkAchievementId)
	{
		// Scans every user record; any record for this id with a nonzero achieved_flag counts as
		// complete.
		if(userInfo.achievementData.u_achievement == null) return false;

		foreach (var mission in userInfo.achievementData.u_achievement.Values)
		{
			if (mission.achievement_id == checkAchievementId && mission.achieved_flag != 0)
			{
				return true;
			}
		}

		return false;
	}

	public bool IsReceiveAchievement(uint checkAchievementId)
	{
		if(userInfo.achievementData.u_achievement == null) return false;

		foreach (var mission in userInfo.achievementData.u_achievement.Values)
		{
			// Received means send_flag is exactly 1 on a record for this id.
			if (mission.achievement_id == checkAchievementId && mission.send_flag == 1)
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// SSレアドロップコンプリート実績と、
	/// レアリティに関係ない全ユニットドロップコンプリートに関しては
	/// 進捗中に表示される数のデータをセーブから生成する
	/// それ以外は実績マスタデータを参照する
	/// </summary>
	/// <returns>The target progress number.</returns>
	/// <param name="checkAchievementId">Check achievement identifier.</param>
	public int GetTargetProgressNumber( uint checkAchievementId)
	{
		ShinobiAchievementsData achieveMasterData = achievementsDataList.Find(data => data.id == (int)checkAchievementId);
        
		// Any state other than dropCompTrialState reads its target directly from value1.
		if(achieveMasterData.state != dropCompTrialState)
		{
			return achieveMasterData.value1;
		}
		else
		{
			int count = 0;
			// For drop-completion achievements, value2 is used as the mission id.
			MissionInfo info = GetMissionInfo((uint)achieveMasterData.value2);
			if( info != null &&
			    info.missionDropComplete != null )
			{
				MissionDropCompleteInfo dropInfo = info.missionDropComplete;
				// Counts drop unit slots above zero, plus one when the mission has any luck drop
				// rewards; dropUnits {5, 0, 7} with luck rewards gives 3.
				for(int i =0; i < dropInfo.dropUnits.Length;i++)
				{
					if(dropInfo.dropUnits[i] > 0) count++;
				}
				// 激レアドロップ
				if(dropInfo.luckDropRewards.Count > 0) count++;
			}

			return count;
		}
	}

	public void SetStartAchievementRank()
	{
		if(userInfo == null) { return; }

		// Goes through getAchievementsDataList, so only over-rank, released entries in the current
		// achieveCategory are marked.
		var achieveOpenData = getAchievementsDataList.FindAll( p => p.isOverRank && p.isRelease );

		foreach( var data in achieveOpenData )
		{
			if(data != null)
			{
				userInfo.SetStartAchievementRank(data.achievementOpenId);
			}
		}
	}

	public uint GetStartAchievementRank(uint _achievemnetId)
	{
		if(userInfo != null)
		{
			return userInfo.GetStartAchievementRank(_achievemnetId);
		}
		// Returns 0 when there is no userInfo.
		return 0;
	}
}

/*
 * Holds the player's whole client-side profile and persists it as a single encrypted JSON string
 * in PlayerPrefs. Server responses are stored through the Set… methods, while local "new", "seen"
 * and counter lists are kept alongside them. Most mutators call Save, which serializes the object,
 * encrypts it and writes it under an HMAC-SHA256-derived key for the current save slot. Load
 * reverses that path, falls back to a fresh Reset profile when nothing readable is stored, and
 * pulls the consumer key from a separate UserSystemData entry. SetupAfterDeserialize runs from
 * both the constructor and Deserialize so the lists it covers are non-null either way.
 */
using UnityEngine;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

using System.IO;

using Net;
using TS;
using ExitGames.Client.MultiplayCode;

[Serializable]
public class UserInfo {

    #region コンストラクタ

    /// <summary>
    /// The constructor runs the same filling step used after deserialization, so an instance built
    /// with new already has three tower teams and non-null achievement and beginner containers.
    /// </summary>
    public UserInfo(){
		SetupAfterDeserialize();
	}
	#endregion

    #region アクセサ

    public NetworkManager.ResAuth authData { get; set; }
	public NetworkManager.ResPlayer playerData { get; set; }
	public NetworkManager.ResDate dateData { get; set; }
	public NetworkManager.ResAchievementList achievementData { get; set; }
	public NetworkManager.ResBoxList boxListData { get; set; }
	/// <summary>
	/// The setter is private; the value is set only by Load from the stored UserSystemData, by
	/// SaveUserSystemData, by the lazy consumekey getter, or cleared by ResetAccountData.
	/// </summary>
	public string ckey { get; private set; }

	/// <summary>
	/// Read-only view of _pvpRanking, which only SavePvPRanking and Reset change; SavePvPRanking
	/// does not call Save.
	/// </summary>
	public int pvpRanking{ get { return _pvpRanking; } }

	/// <summary>
	/// 誕生日が設定されているかどうか
	/// </summary>
	public bool isBirthDay{
		// An empty string counts as unset, so ClearBirthDay and ResetAccountData both make this
		// false.
		get{ return !string.IsNullOrEmpty(birthDay); }
	}
	#endregion


	#region 各データ更新関数

	/// <summary>新規獲得キャラか判定する。</summary>
	/// <param name="_charaData">キャラクターデータ</param>
	public bool IsNewChara( CharaData _charaData )
	{
		// A null list or null argument answers false rather than throwing; characters are tracked
		// by chara_no, the per-instance number, not by chara_id.
		if( newCharas == null || _charaData == null )
		{
			return false;
		}

		return ( newCharas.Contains( _charaData.chara_no ) );
	}

	/// <summary>新規獲得キャラに追加する。</summary>
	/// <param name="_charaData">キャラクターデータ</param>
	public void AddNewChara( CharaData _charaData )
	{
		if( newCharas == null || _charaData == null )
		{
			newCharas = new List<ulong>();
		}

		// Duplicates are skipped, so adding the same character twice leaves a single entry.
		if( newCharas.Contains( _charaData.chara_no ) == false )
		{
			newCharas.Add( _charaData.chara_no );
		}
	}

    /// <summary>新規獲得キャラ素材か判定する。</summary>
    /// <param name="_chara_id">chara_id</param>
    public bool IsNewCharaMaterial(uint _chara_id)
    {
        // An id of 0 is treated as "no material" and returns false before the list is consulted.
        if (_chara_id < 1) return false;

        return (newCharaMaterials.Contains(_chara_id));
    }
    
    /// <summary>新規獲得キャラ素材に追加する。</summary>
    /// <param name="_charaMaterialData">キャラクター素材データ</param>
    public void AddNewCharaMaterial(CharaMaterialData _charaMaterialData)
    {   
        if (newCharaMaterials == null || _charaMaterialData == null)
        {
            newCharaMaterials = new List<uint>();
        }

        if (newCharaMaterials.Contains(_charaMaterialData.chara_id) == false)
        {
            newCharaMaterials.Add(_charaMaterialData.chara_id);
        }
    }

    /// <summary>新規獲得キャラから削除する。</summary>
    /// <param name="_charaData">キャラクターデータ</param>
    public void DeleteNewChara( CharaData _charaData )
	{
		if( newCharas == null || _charaData == null )
		{
			return;
		}

		if( newCharas.Contains( _charaData.chara_no ) )
		{
			newCharas.Remove( _charaData.chara_no );
		}
	}

    /// <summary>新規獲得キャラ素材から削除する。</summary>
    /// <param name="_charaData">キャラクターデータ</param>
    public void DeleteNewCharaMaterial(CharaData _charaData)
    {
        if (newCharaMaterials == null || _charaData == null)
        {
            return;
        }

        // Materials are keyed by chara_id, so the character's type id, not its chara_no, selects
        // the entry to drop; the work is delegated to the uint overload.
        DeleteNewCharaMaterial(_charaData.chara_id);
    }

    /// <summary>新規獲得キャラ素材から削除する。</summary>
    /// <param name="_charaMaterialData">キャラクター素材データ</param>
    public void DeleteNewCharaMaterial(CharaMaterialData _charaMaterialData)
    {
        if (newCharaMaterials == null || _charaMaterialData == null)
        {
            return;
        }

        DeleteNewCharaMaterial(_charaMaterialData.chara_id);
    }

    /// <summary>新規獲得キャラ素材から削除する。</summary>
    /// <param name="_chara_id">chara_id</param>
    public void DeleteNewCharaMaterial(uint _chara_id)
    {
        if (newCharaMaterials == null)
        {
            return;
        }

        if (newCharaMaterials.Contains(_chara_id))
        {
            newCharaMaterials.Remove(_chara_id);
        }
    }

    /// <summary>新規獲得フレンドか判定する。</summary>
    /// <param name="_friend_player_id">フレンドプレイヤーID</param>
    public bool IsNewFriend( ulong _friend_player_id )
	{
		if( newFriends == null )
		{
			return false;
		}

		return ( newFriends.Contains( _friend_player_id ) );
	}

	/// <summary>新規獲得フレンドに追加する。</summary>
	/// <param name="_friend_player_id">フレンドプレイヤーID</param>
	public bool AddNewFriend( ulong _friend_player_id )
	{
		bool result = false;

		if( newFriends == null )
		{
			newFriends = new List<ulong>();
		}

		// Returns true only when the id was actually added, so a caller can tell a first-time
		// friend from a repeat.
		if( newFriends.Contains( _friend_player_id ) == false )
		{
			newFriends.Add( _friend_player_id );
			result = true;
		}

		return result;
	}

	/// <summary>新規獲得フレンドから削除する。</summary>
	/// <param name="_friend_player_id">フレンドプレイヤーID</param>
	public void DeleteNewFriend( ulong _friend_player_id )
	{
		if( newFriends == null )
		{
			return;
		}

		if( newFriends.Contains( _friend_player_id ) )
		{
			newFriends.Remove( _friend_player_id );
		}
	}

	/// <summary>新規獲得ミッションか判定する。</summary>
	/// <param name="_mission_id">ミッションID</param>
	public bool IsNewMission( uint _mission_id )
	{
		if( newMissions == null )
		{
			return false;
		}

		if( playerData == null )
		{
			return false;
		}

		// A mission counts as new only while it is still in newMissions and the server's u_mission
		// has no entry under its id string; once the server reports it, it stops being new even if
		// the id stays in the list.
		return ( newMissions.Contains( _mission_id ) && playerData.u_mission.ContainsKey( _mission_id.ToString() ) == false );
	}

	/// <summary>新規獲得ミッションに追加する。</summary>
	/// <param name="_mission_id">ミッションID</param>
	public void AddNewMission( uint _mission_id )
	{
		if( newMissions == null )
		{
			newMissions = new List<uint>();
		}

		if( newMissions.Contains( _mission_id ) == false )
		{
			newMissions.Add( _mission_id );
		}
	}



	/// <summary>新規獲得ミッションから削除する。</summary>
	/// <param name="_mission_id">冒険のミッションID</param>
	public void DeleteNewMission( uint _mission_id )
	{
		if( newMissions == null )
		{
			return;
		}

		if( newMissions.Contains( _mission_id ) )
		{
			newMissions.Remove( _mission_id );
		}
	}


	/// <summary>サポートキャラを一枠設定する。</summary>
	/// <param name="_chara_id">キャラクターID</param>
	public void SetSupportCharas( uint _chara_id )
	{
		// Replaces the whole list with exactly one entry.
		supportCharas.Clear();
		supportCharas.Add( _chara_id );
	}

	/// <summary>サポートキャラを設定する。</summary>
	/// <param name="_charaDatas">キャラクターデータリスト</param>
	public void SetSupportCharas( List<CharaData> _charaDatas )
	{
		supportCharas.Clear();
		// The list is cleared first, then null entries are skipped and repeated chara_id values
		// are collapsed, so three datas for ids 5, 5 and 9 yield [5, 9].
		foreach( CharaData charaData in _charaDatas )
		{
			if( charaData == null )
			{
				continue;
			}

			if( supportCharas.Contains( charaData.chara_id ) == false )
			{
				supportCharas.Add( charaData.chara_id );
			}
		}
	}

	/// <summary>サポートキャラをアルバムに登録している扱いにする。</summary>
	public void AddSupportCharasToAlbum()
	{
		// Support characters are flagged as new album entries and then registered in the character
		// book with flag 0; the book overload only adds ids not already present.
		AddNewAlbums( supportCharas );
		AddCharaBookData( supportCharas, 0 );
	}

	/// <summary>新規獲得キャラか判定する。</summary>
	/// <param name="_chara_id">キャラクターID</param>
	public bool IsNewAlbum( uint _chara_id )
	{
		if( newAlbums == null )
		{
			return false;
		}

		return ( newAlbums.Contains( _chara_id ) );
	}


	/// <summary>新規獲得キャラに追加する。</summary>
	/// <param name="_chara_id">キャラクターID</param>
	public void AddNewAlbum( uint _chara_id )
	{
		if( newAlbums == null )
		{
			newAlbums = new List<uint>();
		}

		if( newAlbums.Contains( _chara_id ) == false )
		{
			newAlbums.Add( _chara_id );
		}
	}

	/// <summary>新規獲得キャラ一覧を登録する。</summary>
	/// <param name="_chara_ids">キャラクターIDリスト</param>
	public void AddNewAlbums( List<uint> _chara_ids )
	{
		// Each id goes through AddNewAlbum, so duplicates in the input or already in the list are
		// ignored.
		foreach( uint chara_id in _chara_ids )
		{
			AddNewAlbum( chara_id );
		}
	}

	/// <summary>新規獲得キャラ一覧を登録する。</summary>
	/// <param name="_charaDatas">キャラクター</param>
	public void AddNewAlbum( List<CharaData> _charaDatas )
	{
		if( newAlbums == null )
		{
			newAlbums = new List<uint>();
		}

		foreach( CharaData charaData in _charaDatas )
		{
			if( newAlbums.Contains( charaData.chara_id ) == false )
			{
				newAlbums.Add( charaData.chara_id );
			}
		}
	}

	/// <summary>新規獲得キャラ図鑑登録から削除する。</summary>
	/// <param name="_chara_id">キャラクターID</param>
	public void DeleteNewAlbum( uint _chara_id )
	{
		if( newAlbums == null )
		{
			return;
		}

		if( newAlbums.Contains( _chara_id ) )
		{
			newAlbums.Remove( _chara_id );
		}
	}
    /// <summary>新規β版実績が存在するかどうか</summary>
    public bool IsNewBeginner()
    {
        if (newBeginners == null) return false;

        return newBeginners.Count > 0;
    }
	/// <summary>新規β版実績にを登録する。</summary>
	/// <param name="_achievementIds">実績IDリスト</param>
	public void AddNewBeginner(List<uint> _achievementIds){
		if(newBeginners == null){
			newBeginners = new List<uint>();
		}

		bool isSave = false;

		foreach(uint id in _achievementIds){
			// Ids below 2000 are the beginner set kept here; ids of 2000 and above belong to
			// getAchievements, so one server list can be passed to both methods and each keeps its
			// own range.
			if(id < 2000u && !newBeginners.Contains(id)){
				newBeginners.Add(id);
				isSave = true;
			}
		}

		// Save runs once after the loop and only if at least one id was new, so repeated calls
		// with the same ids write nothing.
		if(isSave){
			Save();
		}
	}

	/// <summary>新規β版実績から削除する。</summary>
	/// <param name="_achievementId">β版実績ID</param>
	public void RemoveNewBeginner(uint _achievementId){
		if(newBeginners == null){return;}

		if(newBeginners.Contains(_achievementId)){
			newBeginners.Remove(_achievementId);
			Save();
		}
	}

	/// <summary>すべての新規β版実績から削除する。</summary>
	public void ClearNewBeginner(){
		if(newBeginners == null){	newBeginners = new List<uint>();		}
		newBeginners.Clear();
	}

	/// <summary>獲得済み実績数を取得する。</summary>
	/// <returns></returns>
	public int GetAchievementsCount(){
		if(getAchievements == null){	return 0;	}
		return getAchievements.Count;
	}

	/// <summary>獲得済み実績を登録する。</summary>
	/// <param name="_achievementIds">実績IDリスト</param>
	public void AddGetAchievements(List<uint> _achievementIds){
		if(getAchievements == null){
			getAchievements = new List<uint>();
		}

		bool isSave = false;

		foreach(uint id in _achievementIds){
			// Mirrors AddNewBeginner with the opposite range: only ids of 2000 or more are
			// recorded, e.g. [1500, 2003] adds just 2003.
			if(id >= 2000u && !getAchievements.Contains(id)){
				getAchievements.Add(id);
				isSave = true;
			}
		}

		if(isSave){
			Save();
		}
	}

	/// <summary>獲得済み実績を削除する。</summary>
	/// <param name="_achievementIds">実績IDリスト</param>
	public void RemoveGetAchievements(List<uint> _achievementIds){
		if(getAchievements == null){return;}

		bool isSave = false;

		foreach(uint item in _achievementIds){
			if(getAchievements.Contains(item)){
				getAchievements.Remove(item);
				isSave = true;
			}
		}
		if(isSave){
			Save();
		}
	}

	/// <summary>すべての獲得済み実績を削除する。</summary>
	public void ClearGetAchievements(){
		if(getAchievements == null){	getAchievements = new List<uint>();	}
		getAchievements.Clear();
	}

	/// <summary>実績を見たことがあるかどうか</summary>
	/// <param name="_achievementId">実績ID</param>
	public bool IsSawAchievements(uint _achievementId){
		if(sawAchievements == null){	return false;	}
		return sawAchievements.Contains(_achievementId);
	}

	/// <summary>実績を見たことにする。</summary>
	/// <param name="_achievementId">実績ID</param>
	public void AddSawAchievements(uint _achievementId){
		if(sawAchievements == null){
			sawAchievements = new List<uint>();
		}

		if(!sawAchievements.Contains(_achievementId)){
			sawAchievements.Add(_achievementId);
			Save();
		}
	}

	/// <summary>ジュエルショップの既読アイテムかを判定する</summary>
	/// <param name="_jewel_shop_id">ジュエルショップID</param>
	/// <returns>true:既読アイテム / false:未読アイテム</returns>
	public bool IsSawJewelShopItems( uint _jewel_shop_id )
	{
		// A null list is created, saved and reported as unseen, so the first query after loading
		// data without this list also persists the empty list.
		if( sawJewelShopItems == null )
		{
			sawJewelShopItems = new List<uint>();
			Save();
			return false;
		}

		return sawJewelShopItems.Contains( _jewel_shop_id );
	}

	/// <summary>ジュエルショップの既読アイテムにIDを登録する</summary>
	/// <param name="_jewel_shop_id">ジュエルショップID</param>
	/// <returns>true:登録した / false:既に登録されていた</returns>
	public bool AddSawJewelShopItems( uint _jewel_shop_id )
	{
		// 未初期化ならリストを作成する
		if( sawJewelShopItems == null )
		{
			sawJewelShopItems = new List<uint>();
		}

		// Unlike the query above, adding does not call Save; the caller must persist the change.
		if( sawJewelShopItems.Contains( _jewel_shop_id ) == false )
		{
			sawJewelShopItems.Add( _jewel_shop_id );
			return true;
		}

		return false;
	}

	/// <summary>ジュエルショップの限定アイテムの既読アイテムかを判定する</summary>
	/// <param name="_jewel_shop_id">ジュエルショップID</param>
	/// <returns>true:既読アイテム / false:未読アイテム</returns>
	public bool IsSawJewelLimitedShopItems( uint _jewel_shop_id )
	{
		if( sawJewelLimitedShopItems == null )
		{
			sawJewelLimitedShopItems = new List<uint>();
			Save();
			return false;
		}

		return sawJewelLimitedShopItems.Contains( _jewel_shop_id );
	}

	/// <summary>ジュエルショップの限定アイテムの既読アイテムにIDを登録する</summary>
	/// <param name="_jewel_shop_id">ジュエルショップID</param>
	/// <returns>true:登録した / false:既に登録されていた</returns>
	public bool AddSawJewelLimitedShopItems( uint _jewel_shop_id )
	{
		if( sawJewelLimitedShopItems == null )
		{
			sawJewelLimitedShopItems = new List<uint>();
		}

		if( sawJewelLimitedShopItems.Contains( _jewel_shop_id ) == false )
		{
			sawJewelLimitedShopItems.Add( _jewel_shop_id );
			return true;
		}

		return false;
	}

	public void SetStartAchievementRank( uint _achievementOpenId){

		// Records the player's current rank only the first time an id is seen and only when status
		// data exists; it does not save.
		if( startAchievementRankList.ContainsKey( _achievementOpenId.ToString() ) == false && playerData != null && playerData.u_status != null)
		{
			startAchievementRankList.Add( _achievementOpenId.ToString(), playerData.u_status.player_rank);
		}		
	}

	public uint GetStartAchievementRank( uint _achievementId){

		// On first access the current player_rank is stored and saved, so later calls return the
		// rank at that moment even after the player ranks up.
		if( startAchievementRankList.ContainsKey( _achievementId.ToString() ) == false && playerData != null && playerData.u_status != null)
		{
			startAchievementRankList.Add( _achievementId.ToString(), playerData.u_status.player_rank);
			Save();
		}
		// If no entry exists and playerData or u_status is null, nothing was added above, so this
		// indexer throws KeyNotFoundException.
		return startAchievementRankList[_achievementId.ToString()];
    }

	/// <summary>
	///  デバック用:実績を初めて更新する際のプレーヤーランク情報をリセットする
	/// </summary>
	public void DebugResetStartAchievementRank()
	{
		startAchievementRankList = new Dictionary<string,uint>();
	}

	/// <summary>
	///  デバック用: 同意TOSバージョン情報をリセットする
	/// </summary>
	public void DebugResetRuleViewData(){
		ruleDataUpdate = 0;					 // 表示日
	}

	/// <summary>初めて表示するカテゴリかを返す。未登録なら登録する。</summary>
	/// <param name="_achievementCategoryId">カテゴリID</param>
	public bool IsSawAchievementOpenRank( int _achievementCategoryId )
	{
		// A null list is created but the id is not registered and false is returned, so the next
		// call for the same id registers it and returns true.
		if( sawAchievementCategoryOpenRankList == null )
		{
			sawAchievementCategoryOpenRankList = new List<int>();
			return false;
		}

		// The return is true exactly once per category, on the call that registers it through
		// AddSawAchievementOpenRank (which saves); every later call returns false.
		bool result = sawAchievementCategoryOpenRankList.Contains( _achievementCategoryId );

		// 未登録なので登録して返す
		if( !result){
			AddSawAchievementOpenRank(_achievementCategoryId);
			return true;
		}

		return false;
	}

	/// <summary>新規獲得カテゴリを登録する。</summary>
	/// <param name="_achievementCategoryId">カテゴリID</param>
	public void AddSawAchievementOpenRank( int _achievementCategoryId )
	{
		if( sawAchievementCategoryOpenRankList == null )
		{
			sawAchievementCategoryOpenRankList = new List<int>();
		}

		if( sawAchievementCategoryOpenRankList.Contains( _achievementCategoryId) == false )
		{
			sawAchievementCategoryOpenRankList.Add( _achievementCategoryId );
			Save();
		}
	}

	/// <summary>PvPランキングを仮保存する</summary>
	/// <param name="_ranking">PvPランキング</param>
	public void SavePvPRanking( uint _ranking ){
		_pvpRanking = (int)_ranking;
	}

	/// <summary>隠しクエストが開放済みでなければ状態を設定してセーブする</summary>
	public void SetHardMissionState( HardMissionState _state ){
		// Once the state reaches IsOpen it is frozen: further calls neither change nor save it.
		if( hardMissionState != HardMissionState.IsOpen ){
			hardMissionState = _state;
			Save();	
		}
	}

	/// <summary>再参加情報をリセットします。</summary>
	public void ResetMissionHash()
	{
		hash = string.Empty;
		rejoinCount = 0;
	}

	/// <summary>遷移時に再参加情報をリセットする。</summary>
	public void TransitHomeReset(){
		ClearMissionHash();
	}

	/// <summary>再参加ハッシュキーをクリアする。</summary>
	/// <param name="autosave">自動でセーブするかどうか</param>
	public void ClearMissionHash(bool autosave = true){
		// Nothing happens, and nothing is saved, when the hash is already empty; autosave false
		// lets a caller batch the clear with a later Save.
		if(!string.IsNullOrEmpty(hash)){
			ResetMissionHash();
            if (autosave) { 
                Save();
            }
        }
	}

	/// <summary>復帰回数を1増やします。</summary>
	public void IncrementRejoinCount()
	{
		rejoinCount++;
	}

	/// <summary>前回アクセスした日をセットする。変わった場合セーブする</summary>
	public void SetLastAccessDay(){
		// Only the day of the month from TimeUtility.GetNow is compared, so the stored value is
		// 1–31 and a save happens only when it differs from the last recorded day.
		if( lastAccessDay != TimeUtility.GetNow().Day )
		{
			lastAccessDay = TimeUtility.GetNow().Day;
			Save();
		}
	}

	/// <summary>TOSの同意状態を確認する(保存済みのバージョンと異なるか)</summary>
	public bool isAgreeEula(int _nowRuleVersion){
		// Returns true when the stored version differs from the current one, including the 0 left
		// by Reset, DebugResetRuleViewData and ResetAccountData; SetRuleData stores the version
		// and makes it false.
		return ruleDataUpdate != _nowRuleVersion;
	}
	/// <summary>
	///  TOSバージョンのデータをセットして保存する
	/// </summary>
	public void SetRuleData(int _nowRuleVersion){
		ruleDataUpdate = _nowRuleVersion;
		Save();
	}
	/// <summary>playerIDを文字列に変換して返す</summary>
	public static string ToPlayerId( ulong playerId ){
		// The id is zero-padded to twelve digits, e.g. 42 becomes "000000000042"; longer ids are
		// printed in full.
		return  playerId.ToString( "D12" );
	}

	/// <summary>地域を設定しているか判別する。</summary>
	public bool IsSelectCountry(){
		return is_select_country;
	}

	/// <summary>ボイスの言語コードを設定する(未対応)</summary>
	public void SetVoiceCode( LanguageStringParams.LANGUAGE language )
	{
	}
	
	/// <summary>ボイスの言語コードを取得する</summary>
	public LanguageStringParams.LANGUAGE GetVoiceCode()
	{
		return LanguageStringParams.LANGUAGE.ja;
	}

	/// <summary>日本版はプレイヤーの地域と言語を強制的に日本のものに設定する</summary>
	public void ResetJapanCountrySetting()
	{
		// Only builds flagged isJapanRom are affected; the fields change in memory and are not
		// saved here.
		if (SystemConfig.isJapanRom) {
			// 地域
			language = 0;
			// 国コード
			country_code = "JP";
			// 地域コード
			region_code = 1;
		}
	}
	#endregion

	#region イベントムービー情報

	/// <summary>Playerが再生したイベムービーリスト</summary>
	public List<PlayedEventDemoData>	playedEventDemoData = new List<PlayedEventDemoData>();
	/// <summary>PlayerDataが再生済みのイベムービーかどうかを判定する</summary>
	/// <param name="_stageId">ステージID</param>
	/// <param name="_demoId">デモムービーID</param>
	/// <returns>true:再生済み / false:未再生</returns>
	public bool isPlayedEventDemo( uint _stageId, uint _demoId)
	{
		// Matches on both stageId and demoId, so the same demo under another stage counts as
		// unplayed.
		return ( playedEventDemoData.Find( (PlayedEventDemoData data) => {
			return data.stageId == _stageId && data.demoId == _demoId;
		})!= null );
	}

	/// <summary>PlayerDataが再生済みになったイベムービーを保存する</summary>
	/// <param name="_stageId">ステージID</param>
	/// <param name="_demoId">デモムービーID</param>
	public void AddPlayedEventDemo( uint _stageId, uint _demoId )
	{
		var data = new PlayedEventDemoData( _stageId, _demoId );
		if( !playedEventDemoData.Contains( data ))
		{
			playedEventDemoData.Add( data );
		}
	}
	
	/// <summary>PlayerDataが再生済みのイベムービーリストをクリアする(セーブファイルが破損したとき用)</summary>
	public void ClearPlayedEventDemo()
	{
		playedEventDemoData.Clear();
		Save();
	}
	#endregion
		
	#region アプリ内レビュー対象機能を開放済みかどうか

	/// <summary>アプリ内レビュー対象機能を開放済みかどうか</summary>
	public bool	isApplicationReview;

	/// <summary>アプリ内レビュー対象機能を開放済みにする</summary>
	/// <returns></returns>
	public bool OpenApplicationReview()
	{
		// Returns the previous state: false on the first call, which also sets the flag and saves,
		// and true on every call after that.
		if( isApplicationReview == false)
		{
			isApplicationReview = true;
			Save();
			return false;
		}
		return true; 
	}
	#endregion
	#region プレイヤーデータ

	/// <summary>友達がいるかどうか</summary>
	public bool isFriendData{
		// A friend entry with chara_id 0 counts as no friend, so the default FriendData set by
		// Reset reads as absent.
		get { return friendData != null && friendData.chara_id != 0; }
	}

	#region ヘルプ図鑑

	/// <summary>見たことがあるヘルプで利用カウントを追加する</summary>
	public void AddPlayDescriptionCount( int _descriptionNo, int _count = 1){

		// An existing key is incremented by one whatever _count is; a new key starts at _count.
		// The method does not save.
		if(playDescriptionCounterList.ContainsKey(_descriptionNo.ToString())){
			playDescriptionCounterList[_descriptionNo.ToString()] += 1;
		}else{
			playDescriptionCounterList.Add(_descriptionNo.ToString(),_count);
		}
	}

	/// <summary>見たことがあるお知らせで利用カウントを追加する</summary>
	public void AddPlayNewsCount(int _newsNo,int _count = 1){
		
		if(playNewsCounterList.ContainsKey(_newsNo.ToString())){
			playNewsCounterList[_newsNo.ToString()] += 1;
		}else{
			playNewsCounterList.Add(_newsNo.ToString(),_count);
		}
	}

	/// <summary>ヘルプ図鑑をみたことがあれば取得数を返す</summary>
	public int GetPlayDescriptionCount(int _descriptionNo){
		// Only description numbers recorded by SetPlayDescriptionNo report a count; a recorded
		// number with no counter entry is seeded to 1 and returned, without saving.
		if(playDescriptionNo.Contains(_descriptionNo)){
			if( !playDescriptionCounterList.ContainsKey(_descriptionNo.ToString()) ){
				playDescriptionCounterList.Add(_descriptionNo.ToString(), 1);
			}
			return playDescriptionCounterList[_descriptionNo.ToString()];
		}else{
			return 0;
		}
	}

	/// <summary>お知らせをみたことがあれば取得数を返す</summary>
	public int GetPlayNewsCount(int _newsnNo){
		// Unlike the description lookup, any news number answers, with a missing counter seeded to
		// 0 in memory.
		if( !playNewsCounterList.ContainsKey(_newsnNo.ToString()) ){
			playNewsCounterList.Add(_newsnNo.ToString(), 0);
		}
		return playNewsCounterList[_newsnNo.ToString()];
	}
	#endregion

	/// <summary>次のレベルまでに必要な経験値</summary>
	public int GetNeedExp (){
		return GetNeedExp((int)playerData.u_status.player_rank);
	}

    /// <summary>
    /// 次のレベルまでに必要な経験値
    /// </summary>
    public static int GetNeedExp(int rank)
    {
        // Looks up the row for the given rank in ExternalData and returns that row's rank field.
        return SingleObject<ExternalData>.instance.GetRankTable(rank).rank;
    }

    /// <summary>最大スタミナ計算</summary>
    public uint GetStamina()
    {
        return GetStamina((int)playerData.u_status.player_rank);
    }

    /// <summary>スタミナ取得</summary>
    /// <param name="rank"></param>
    public static uint GetStamina(int rank)
    {
        return SingleObject<ExternalData>.instance.GetRankTable(rank).stamina;
    }

    /// <summary>スタミナをすべて満たしているか</summary>
    public bool IsMaxStamina()
    {
        // Compares the rank-based maximum from the rank table with the current stamina; both
        // overloads read playerData.u_status without null checks.
        return GetStamina() == playerData.u_status.stamina;
    }

	public static int GetMaxFp (){
		return 2500;
	}

	public int GetDeckCost(){
		return GetDeckCost(playerData.u_status.player_rank);
	}

	public static int GetDeckCost(uint rank){
		// Deck cost comes from ExternalData's player parameter table for the given rank.
		return SingleObject<ExternalData>.instance.playerParamInfo.GetCost(rank);
	}

	/// <summary>スタミナを再計算</summary>
	public int UpdateStamina (int last){
		// Missing player or status data returns 0 without touching stamina.
		if (playerData == null || playerData.u_status == null) { return 0;}

		int now = TimeUtility.GetNowTime();
		// A clock behind last gives a negative difference, clamped to 0 so no stamina is taken
		// away.
		int pass = Mathf.Max (0, now - last);

		// A recovery interval of 0 would divide by zero below, so the server's next recovery time
		// is returned as-is instead.
		if (playerData.u_status.stamina_recovery_time < 1) {
			return (int)playerData.u_status.stamina_next_recovery_time;
		}

		// Integer division already floors: with an interval of 300 and 650 elapsed seconds,
		// recovery_cnt is 2.
		int recovery_cnt = Mathf.FloorToInt (pass / (int)playerData.u_status.stamina_recovery_time);
		int new_time = 0;
		//回復待ち
		if (recovery_cnt > 0) {
			playerData.u_status.stamina += (uint)recovery_cnt;
			int max = (int)GetStamina();
			// The added stamina is capped at the rank maximum from GetStamina, so 2 recovered
			// points on a full bar change nothing.
			playerData.u_status.stamina = (uint)Mathf.Min ((int)playerData.u_status.stamina, max);
			// The next recovery time advances by whole intervals, 2 × 300 = 600 in the example,
			// leaving the 50 leftover seconds to count toward the next point.
			playerData.u_status.stamina_next_recovery_time += (uint)((ulong)playerData.u_status.stamina_recovery_time * (ulong)recovery_cnt);
			new_time = (int)playerData.u_status.stamina_recovery_time;
		} else {
			// With no full interval passed, the result is the time left: interval 300 and 120
			// elapsed returns 180.
			new_time = (int)playerData.u_status.stamina_recovery_time - pass;
		}
		return new_time;
	}

	/// <summary>PvPエナジーを再計算</summary>
	public int UpdatePvPEnergy (){
		if (playerData == null || playerData.u_status == null) { return 0;}

		// The zero-interval guard comes before reading the clock here and returns the server's
		// next recovery time.
		if (playerData.u_status.pvp_energy_recovery_time < 1) return (int)playerData.u_status.pvp_energy_next_recovery_time;

		int now = TimeUtility.GetNowTime();
		// Elapsed time is measured from _pvpLastUpdate, the field this method advances, rather
		// than from a caller-supplied time.
		int pass = Mathf.Max (0, now - _pvpLastUpdate);
		int recovery_cnt = Mathf.FloorToInt (pass / (int)playerData.u_status.pvp_energy_recovery_time);

		int new_time = 0;

		if (recovery_cnt > 0) {
			playerData.u_status.pvp_energy += (uint)recovery_cnt;
			// PvP energy is capped at 3; Min is evaluated on floats and the result truncated back
			// to uint.
			playerData.u_status.pvp_energy = (uint)Mathf.Min((int)playerData.u_status.pvp_energy, 3f);
			// The last-update mark moves by whole intervals only, so partial progress carries over
			// to the next call.
			_pvpLastUpdate += (int)((ulong)playerData.u_status.pvp_energy_recovery_time * (ulong)recovery_cnt);
			new_time = (int)playerData.u_status.pvp_energy_recovery_time;
		}else{
			new_time = (int)playerData.u_status.pvp_energy_recovery_time - pass;
		}
		return new_time;
	}

	/// <summary>リーグエナジーを再計算</summary>
	public int UpdateLeagueStamina (){
		if (playerData == null || playerData.u_status == null) { return 0;}

		if (playerData.u_status.league_energy_recovery_time < 1) return (int)playerData.u_status.league_energy_next_recovery_time;

		int now = TimeUtility.GetNowTime();
		int pass = Mathf.Max (0, now - leagueLastUpdate);
		int recovery_cnt = Mathf.FloorToInt (pass / (int)playerData.u_status.league_energy_recovery_time);

		int new_time = 0;

		if (recovery_cnt > 0) {
			playerData.u_status.league_energy += (uint)recovery_cnt;
			// Same scheme as PvP energy, with leagueLastUpdate as the mark and a cap of 5.
			playerData.u_status.league_energy = (uint)Mathf.Min((int)playerData.u_status.league_energy, 5f);
			leagueLastUpdate += (int)((ulong)playerData.u_status.league_energy_recovery_time * (ulong)recovery_cnt);
			new_time = (int)playerData.u_status.league_energy_recovery_time;
		}else{
			new_time = (int)playerData.u_status.league_energy_recovery_time - pass;
		}
		return new_time;
	}
	
	/// <summary>HUDに表示するスタミナ数を増減して調整</summary>
	public void UpdateStaminaForDisplay()
	{
		if( staminaForDisplay == (int)playerData.u_status.stamina )
		{
			return;
		}

		// Moves the displayed value one step per call toward the real stamina, e.g. display 5 and
		// stamina 8 becomes 6, so repeated calls animate the HUD count.
		staminaForDisplay += ( staminaForDisplay >= (int)playerData.u_status.stamina ) ? -1 : 1;
		// The displayed value stays within 0 and the rank maximum even if real stamina exceeds it.
		staminaForDisplay = Mathf.Clamp( staminaForDisplay, 0, (int)GetStamina() );
	}

	/// <summary>スタミナを予約</summary>
	/// <param name="_stamina">スタミナ</param>
	/// <param name="_lastStaminaTime">最終スタミナ回復時刻</param>
	public void ReserveStamina( int _stamina, int _lastStaminaTime )
	{
		// Nothing is applied here; the values wait until ApplyReservedStamina copies them into the
		// status.
		isStaminaReserved = true;
		reservedStamina = _stamina;
		reservedLastStaminaTime = _lastStaminaTime;
	}

	/// <summary>予約したスタミナを反映</summary>
	public void ApplyReservedStamina()
	{
		if( isStaminaReserved )
		{
			isStaminaReserved = false;
			// The reserved values overwrite stamina and stamina_recovery_time, then the profile is
			// saved to the loaded slot; the flag is cleared first so a second call does nothing.
			playerData.u_status.stamina = (uint)reservedStamina;
			playerData.u_status.stamina_recovery_time = (uint)reservedLastStaminaTime;
			Save( saveSlot );
		}
	}
	#endregion
	#region オーバーライド

	/// <summary>安全のためにデシリアライズ後にリストの中身が空っぽの時は適度に埋める</summary>
	private void SetupAfterDeserialize()
	{
		// Fills only members that are null, creating three empty tower teams, so values already
		// read from storage are kept.
		if( towerTeams == null )
		{
			towerTeams = new List<TowerTeamData>();
			for( int i = 0 ; i < 3 ; i++ ){
				 towerTeams.Add( new TowerTeamData() );
			}
		}
		if( isGetTowerNekobaaPoint == null ){ isGetTowerNekobaaPoint = new Dictionary<string,string>(); }
		if( achievementData == null ){ achievementData = new NetworkManager.ResAchievementList(); }
		if( newBeginners == null ){ newBeginners = new List<uint>(); }
	}
	#endregion

	#region ユーザー情報

	public void ClearBirthDay(){
		birthDay = string.Empty;
	}

	/// <summary>ユーザー情報リセット後、保存する</summary>	
	public void ResetBirthDay(){
		ClearBirthDay();
		Save();
	}

	/// <summary>アカウントごと削除、保存もする</summary>
	public void ResetAccountData()
	{
		// Deletes every PlayerPrefs entry, which covers all save slots and their UserSystemData,
		// before the identity fields are cleared.
		PlayerPrefs.DeleteAll();
		FileUtility.Version.ResetUTC();

		playerId = 0;
		ckey = string.Empty;

		saveSlot = 0;
		birthDay = string.Empty;
		is_select_country = false;
		IsAgreementConfirm = false;
		language = 1;
		country_code = "00";
		region_code = 2;
		ruleDataUpdate = 0;

		// saveSlot was set to 0 above, so the cleared profile is written back to slot 0.
		Save();
	}

	public void ResetDL(){
		// Clears downloaded asset bundles and movie files; the profile itself is untouched and not
		// saved.
		UserCaching.AssetBundleCaching.CleanCache();
		CriMovieManager.DeleteAllUsm();
	}

	/// <summary>ユーザーデータをすべて初期化し、保存もする</summary>	
	public void Reset()
	{
		// Every persisted member gets a fresh default, then the final Save writes this state to
		// saveSlot, which Load sets before calling Reset.
		authData = new NetworkManager.ResAuth ();
		playerData = new NetworkManager.ResPlayer ();
		dateData = new NetworkManager.ResDate();
		achievementData = new NetworkManager.ResAchievementList();
		boxListData = new NetworkManager.ResBoxList();
		publishData = new NetworkManager.ResPublish ();
		newCharas = new List<ulong> ();
        newCharaMaterials = new List<uint>();
        newFriends = new List<ulong> ();
		newMissions = new List<uint>();
		supportCharas = new List<uint>();
		newAlbums = new List<uint>();
		newBeginners = new List<uint>();
		sawJewelShopItems = new List<uint>();
		sawJewelLimitedShopItems = new List<uint>();
		getAchievements = new List<uint>();
		sawAchievements = new List<uint>();
		sawAchievementCategoryOpenRankList = new List<int>();
		startAchievementRankList = new Dictionary<string, uint>();
		lastNekobaaVisit = DateTime.MinValue;
		pointShopFilter = new Dictionary<string, bool[]> ();
		hash = string.Empty;
		enemySets = new List<uint> ().ToArray (); // 内部で`new uint[0]`にしているのでヌルチェックの必要はないので`null`指定しない
		dropUnitsData = new List<Net.DropUnitData> ();
		dropGemsData = new List<Net.DropGemData> ();
		selectMissionData = new SelectMissionData();
		searchRoomId = string.Empty;
		inputRoomPassword = string.Empty;
		rejoinCount = 0;
		isFirstDownload = false;
		roomSetting = new RoomSettingData ();
		playActions = new List<string>();
		staminaForDisplay = 0;
		lastAccessDay = 0;
		leader = new CharaData ();
		friendData = new FriendData();
		requestCount = 0;
		unitSortNo = 0;
		unitSortOrderReverse = false;
		friendSortNo = 0;
		friendSortOrderReverse = false;

		matchingPt = 0;
		nextMatchingPt = 0;
		isStaminaReserved = false;
		reservedStamina = 0;
		reservedLastStaminaTime = 0;
		isBeginnerAchievement = false;
		isApplicationReview = false;
		stageIndex = 0;
		stageTypeIndex = 0;
		stageId = 0;
		stagePublicId = 0;
		missionId = 0;
		missionIds = new List<uint> ().ToArray ();
		missionMode = 0;

		// オプション設定--------------------
		option = 1023;
		bgm = 1.0f;
		se = 1.0f;
		voice = 1.0f;
		isPush = true;
		isStoryPlay = true;
		//-----------------------------------

		hardMissionState = HardMissionState.NotOpen;
		playedEventDemoData = new List<PlayedEventDemoData>();
		sfStates = new Dictionary<string,InfiniteScrollItemBase.SFState.Data>();
		readedMails = new HashSet<ulong>();
		lastEulaUpdate = 0;
		product_limit_lift_flag = 0;

		_pvpRanking = 0;
		_pvpLastUpdate = 0;
		// uint.MaxValue as the season makes isResetPlayerData true for the fresh opponent record.
		opponentPlayerData = new OpponentPlayerData( uint.MaxValue );
		rtpvpData = new RtPvPData();

		isMatchingHash = false;

		isTowerFirstTime = true;
		// Tower teams are rebuilt with three empty entries, the same count SetupAfterDeserialize
		// creates.
		towerTeams = new List<TowerTeamData> ();
		for( int i = 0 ; i < 3 ; i++ ){
			towerTeams.Add( new TowerTeamData() );
		}
		towerUsedTeams = new List<uint> ().ToArray ();
		towerDefeat = 0;
		isGetTowerNekobaaPoint = new Dictionary<string,string>();

		leagueLastUpdate = 0;
		leagueFrameId = 0;

		friendBattleRoomId = string.Empty;
		friendBattleSetTime = DateTime.MinValue;

		recoverUnitTypeVersion = 0;

		isLeagueOpenState = false;

		playerLucks = new Dictionary<string, uint>();

		playDescriptionNo = new List<int>();
		playDescriptionCounterList = new Dictionary<string, int>();
		playNewsCounterList = new Dictionary<string,int>();
		playHelpNo = new List<PlayHelpNumbers>();

        alertGemLimitedDate = new Dictionary<string, System.DateTime>();

        Save();
	}
	#endregion

	#region マスタデータ	

	/// <summary>シリアライズ化する</summary>
	private string Serialize()
	{
		// The whole object, including server responses and local lists, becomes one JSON string
		// that is then encrypted.
		string json = StringUtil.Serialize (this, true);
		// Encryption uses the same key and IV strings that Deserialize passes to DecryptRJ128, so
		// the two must change together or stored profiles stop loading.
		return GameStateXML.EncryptRJ128 (json, "YOUR_16CHAR_KEY!", "YOUR_16CHAR_IV!!");
	}
	
	/// <summary>デシリアライズ化する</summary>
	private static UserInfo Deserialize( string _json )
	{
		UserInfo userInfo = null;
		try
		{
			// Trailing NUL characters left by block padding are trimmed before the JSON is parsed.
			_json = GameStateXML.DecryptRJ128 ( _json, "YOUR_16CHAR_KEY!", "YOUR_16CHAR_IV!!").TrimEnd('\0');
			userInfo = StringUtil.Deserialize<UserInfo> (_json, true );
			// Deserialized data can lack members that the constructor would have filled, so the
			// same filling step runs again here.
			userInfo.SetupAfterDeserialize();
		}
		catch(System.Exception)
		{
		}

		// Any failure in decryption or parsing is swallowed and null is returned, which Load
		// treats the same as an empty slot.
		return userInfo;
	}
	
	public void Save (int? _slotId = null)
	{
		// Save has no return value and does not catch; serialization or encryption errors
		// propagate to the caller.
		string userListAsXml = Serialize();
		// This overwrites the slot's single entry with the whole serialized object. The default
		// slot is the loaded one, saveSlot.
		PlayerPrefs.SetString (ConvertSh256Hex("UserInfo", _slotId ?? saveSlot), userListAsXml);
	}
	
	/// <summary>セーブスロットのデータを読み込んで返す</summary>
	/// <param name="_slotId">スロットID</param>
	public UserInfo Load( int _slotId = 0 )
	{
		UserInfo userInfo = null;

		// The PlayerPrefs key is the hex HMAC of "UserInfo" keyed by the slot number, so each slot
		// has its own entry.
		string _userInfo = PlayerPrefs.GetString( ConvertSh256Hex("UserInfo", _slotId), string.Empty );
		if( !string.IsNullOrEmpty( _userInfo ) )
		{
			userInfo = Deserialize( _userInfo );
		}

		// Missing or unreadable data falls back to a fresh profile. Reset writes it back through
		// Save to this slot.
		if( userInfo == null )
		{
			userInfo = new UserInfo();
			userInfo.saveSlot = _slotId;
			userInfo.Reset ();
		}

		// The consumer key lives in a separate UserSystemData entry, so it is restored even when
		// the profile itself was rebuilt.
		UserSystemData user_system_data = LoadSystemData( _slotId );
		if( user_system_data != null )
		{
			userInfo.ckey = user_system_data.ckey;
		}

		// saveSlot is marked NonSerialized, so it is set again here for a profile that came from
		// storage.
		userInfo.saveSlot = _slotId;

		return userInfo;
	}

	public static string ConvertSh256Hex(string fileName, int _saveSlot)
	{
		// The slot number's decimal text is the HMAC key and the name is the message, so
		// "UserInfo" and "UserSystemData" map to different keys for the same slot.
		byte[] key = Encoding.UTF8.GetBytes (_saveSlot.ToString());

		HMACSHA256 myhmacsha256 = new HMACSHA256 (key);
		byte[] byteArray = Encoding.UTF8.GetBytes (fileName);

		byte[] hash_byte = myhmacsha256.ComputeHash (byteArray);

		StringBuilder target = TS.Utility.getBuilderInstance ();
		// Each of the 32 hash bytes becomes two lowercase hex digits, giving a 64-character key.
		foreach (byte num in hash_byte) {
			target.Append (num.ToString ("x2"));
		}
		return target.ToString ();
	}

	public bool SaveUserSystemData( string _ckey, int _slotId )
	{
		// A new UserSystemData is built from the key with 0 as its second argument, serialized to
		// XML and stored under the slot's "UserSystemData" key.
		UserSystemData user_system_data = new UserSystemData( _ckey, 0 );
		try
		{
			string xml = GameStateXML.SerializeObject ( user_system_data, typeof( UserSystemData ) );
			PlayerPrefs.SetString( ConvertSh256Hex("UserSystemData", _slotId ), xml );
			// ckey is updated only after the write succeeds; any exception leaves it unchanged and
			// returns false.
			ckey = user_system_data.ckey;
			return true;
		}
		catch
		{
		}
		return false;
	}

	protected static UserSystemData LoadSystemData( int _slotId )
	{
		UserSystemData settings = null;

		string xml = PlayerPrefs.GetString( ConvertSh256Hex("UserSystemData", _slotId ), string.Empty );
		if( !string.IsNullOrEmpty( xml ) )
		{
			try
			{
				settings = GameStateXML.DeserializeObject( xml, typeof( UserSystemData ) ) as UserSystemData;
			}
			catch {}
		}

		// An empty entry or a parse failure both yield a new UserSystemData, so callers always get
		// an object.
		if( settings == null )
		{
			settings = new UserSystemData();
		}

		return settings;
	}

    //マスタデータの取得
	public void SetAuthData( NetworkManager.ResAuth _authData ){
		authData = _authData;
		Save();
	}
    /// <summary>
    /// プレイヤーステータスをセットする
    /// </summary>
    /// <param name="_u_status"></param>
    public void SetPlayerStatusData(PlayerStatusData _u_status)
    {
        // Without player data the new status is dropped and nothing is saved.
        if (playerData == null) return;

        playerData.u_status = _u_status;
        Save();
    }

    /// <summary>
    /// プレイヤー購入ボーナス情報を反映させる
    /// </summary>
    /// <param name="u_product_bonus"></param>
    public void SetPlayerPurchaseBonusData(Dictionary<string, ProductBonusData> u_product_bonus)
    {
        if (playerData == null) return;

        // Entries are upserted by key: missing bonuses are added and existing ones replaced, while
        // bonuses absent from the input are kept.
        foreach (KeyValuePair<string, ProductBonusData> kvp in u_product_bonus)
        {
            if (!playerData.u_product_bonus.ContainsKey(kvp.Key))
            {
                playerData.u_product_bonus.Add(kvp.Key, kvp.Value);
            }
            else
            {
                playerData.u_product_bonus[kvp.Key] = kvp.Value;
            }
        }
        Save();
    }

    /// <summary>
    /// プレイヤー購入ボーナス残数を取得する
    /// -1  : 上限解放
    /// 0   : 上限到達
    /// 0 < : 残数
    /// </summary>
    /// <param name="_u_product_bonus_id">購入ボーナスID</param>
    /// <returns>購入ボーナス残数</returns>
    public int GetPlayerPurchaseBonusData(ushort _u_product_bonus_id, ProductBonusMasterData _bonusMasterData)
    {
        if (playerData == null || playerData.u_product_bonus == null) return 0;

        // A master get_count below 1 means no limit and returns -1.
        if (_bonusMasterData.get_count < 1) return -1;

        if (playerData.u_product_bonus.ContainsKey(_u_product_bonus_id.ToString()))
        {
            // Remaining count is master limit minus the player's used count: limit 3 with 1 used
            // returns 2; a bonus the player has no record of returns the full limit.
            return (_bonusMasterData.get_count - (int)(playerData.u_product_bonus[_u_product_bonus_id.ToString()].get_count));
        }
        return _bonusMasterData.get_count;
    }


	public void SetPlayerData( NetworkManager.ResPlayer _playerData ){
		playerData = _playerData;
		Save();
	}

	public void SetPlayerData( NetworkManager.ResDate _dateData ){
		dateData = _dateData;
		Save();
	}

	public void SetPublishData( NetworkManager.ResPublish _publishData ){
		publishData = _publishData;
		Save();
	}

	/// <summary>
	/// アイテム交換の後処理
	/// </summary>
	/// <param name="_data"></param>
	public void SetItemSaveInfoData( ItemSaveInfoData _data )
	{
		// The steps run in order — status, new characters, materials, deletions, book entries from
		// the received book and characters, tickets — and a single Save follows them all.
		playerData.u_status = _data.u_status;
		AddCharaData( _data.u_chara );
		AddCharaMaterialData(_data.u_chara_material);
		DeleteCharaData( _data.delete_chara_no_list );
		AddCharaBookData( _data.u_chara_book, _data.u_chara );
		AddGashaTicket( _data.u_g_ticket );
		Save();
	}	

	/// <summary>キャラデータ追加</summary>
	/// <param name="_charaData"></param>
	public void AddCharaData( Dictionary<string, CharaData> _charaData ){

		foreach( CharaData data in _charaData.Values ){
			// Characters are keyed by chara_no; unseen ones are flagged new before insertion,
			// known ones are overwritten in place.
			if( !playerData.u_chara.ContainsKey( data.chara_no.ToString() ) ){
				AddNewChara( data );
				playerData.u_chara.Add( data.chara_no.ToString(), data );
			}else{
				playerData.u_chara[data.chara_no.ToString()] = data;
			}
		}
	}
	
    /// <summary>キャラ素材データ追加</summary>
	/// <param name="_charaMaterialData"></param>
    public void AddCharaMaterialData(Dictionary<string, CharaMaterialData> _charaMaterialData)
    {
        foreach (CharaMaterialData data in _charaMaterialData.Values)
        {
            // Materials are keyed by chara_id; first-time materials are flagged through
            // AddNewCharaMaterial.
            if (!playerData.u_chara_material.ContainsKey(data.chara_id.ToString()))
            {
                AddNewCharaMaterial(data);
                playerData.u_chara_material.Add(data.chara_id.ToString(), data);
            }
            else
            {
                playerData.u_chara_material[data.chara_id.ToString()] = data;
            }
        }
    }

    /// <summary>チケット追加</summary>
    /// <param name="_gashaData"></param>
	public void AddGashaTicket( Dictionary<string,GashaTicketPossessData> _gashaData ){

		// A null ticket dictionary is accepted and ignores the call; otherwise entries are
		// upserted by ticket id.
		if( _gashaData == null ){return;}

		foreach( GashaTicketPossessData data in _gashaData.Values ){
			string key = data.g_ticket_id.ToString();
			if( !playerData.u_g_ticket.ContainsKey( key ) ){
				playerData.u_g_ticket.Add( key, data );
			}else{
				playerData.u_g_ticket[ key ] = data;
			}
		}
	}
    
    /// <summary>
    /// ガチャキャンペーン確認日をセット
    /// </summary>
    /// <param name="_limited_id"></param>
    /// <param name="_dateTime"></param>
    public void SetAlertGemLimitedDate(uint _limited_id, System.DateTime _dateTime)
    {
        // Stores or overwrites the date for the campaign id and always saves.
        if (alertGemLimitedDate.ContainsKey(_limited_id.ToString()))
        {
            alertGemLimitedDate[_limited_id.ToString()] = _dateTime;
        }
        else
        {
            alertGemLimitedDate.Add(_limited_id.ToString(), _dateTime);
        }
        Save();
    }

    /// <summary>
    /// ガチャキャンペーン確認日を取得
    /// </summary>
    /// <param name="_limited_id"></param>
    /// <param name="_dateTime"></param>
    public System.DateTime GetAlertGemLimitedDate(uint _limited_id, System.DateTime _dateTime)
    {
        if (alertGemLimitedDate.ContainsKey(_limited_id.ToString()))
        {
            return alertGemLimitedDate[_limited_id.ToString()];
        }
        // On first query for an id the supplied date is stored, saved and returned, so later calls
        // return that first date rather than the argument.
        alertGemLimitedDate.Add(_limited_id.ToString(), _dateTime);
        Save();
        return _dateTime;
    }

    /// <summary>キャラ合成のあとの削除</summary>
    /// <param name="_delete_chara_no_list"></param>
    public void DeleteCharaData( ulong[] _delete_chara_no_list ){

		// The key list is copied before any removals so membership checks use the state before
		// this call.
		List<string> charaKey = new List<string>( playerData.u_chara.Keys );
		foreach( ulong chara in _delete_chara_no_list ){
			if( charaKey.Contains( chara.ToString() ) )
			{
				// The new-character flag is cleared only when ExternalData exists, because its
				// player data supplies the CharaData; otherwise the character is removed but stays
				// in newCharas.
				if( SingleObject<ExternalData>.isInstance )
				{
					DeleteNewChara( SingleObject<ExternalData>.instance.GetPlayerCharaData( chara ) );
				}
				playerData.u_chara.Remove( chara.ToString() );
			}
		}
	}

	/// <summary>
	/// フレンドのキャラデータを追加
	/// フレンドの持っている図鑑登録にするため、ここで追加しています。
	/// </summary>
	/// <param name="_charaIds"></param>
	public void AddCharaBookData( List<uint> _charaIds, byte _flag){
		if (_charaIds != null) {
			foreach (uint id in _charaIds) {
				// Only ids missing from the book are added, each also flagged as a new album
				// entry, with the caller's flag stored on the book record.
				if (!playerData.u_chara_book.ContainsKey (id.ToString ())) {
					AddNewAlbum(id);
					playerData.u_chara_book.Add (id.ToString (), new CharaBookData (id, _flag));
				}
			}
		}
	}

	/// <summary>キャラ図鑑情報を更新する。（フレンドのデータを渡された）</summary>
	/// <param name="_charaBookData">キャラ図鑑データ</param>
	/// <param name="_u_chara">所持キャラデータ</param>
	public void AddCharaBookData( Dictionary<string, CharaBookData> _charaBookData, Dictionary<string, CharaData> _u_chara )
	{
		// Received book entries are added first, and then any owned character still missing from
		// the book gets an entry with flag 1.
		foreach( CharaBookData data in _charaBookData.Values )
		{
			if( playerData.u_chara_book.ContainsKey( data.chara_id.ToString() ) == false )
			{
				AddNewAlbum( data.chara_id );
				playerData.u_chara_book.Add( data.chara_id.ToString(), data );
			}
		}

		if( _u_chara != null
		   )
		{
			foreach( CharaData data in _u_chara.Values )
			{
				if( playerData.u_chara_book.ContainsKey( data.chara_id.ToString() ) == false )
				{
					AddNewAlbum( data.chara_id );
					playerData.u_chara_book.Add( data.chara_id.ToString(), new CharaBookData( data.chara_id, 1 ) );
				}
			}
		}
	}
	#endregion

	#region ネットワーク
	public string deviceType
	{
		get{
			RuntimePlatform deviceType=Application.platform;
			// Any platform other than Android, including the editor and desktop, reports "ios".
			switch( deviceType )
			{
			case RuntimePlatform.Android:
				return "android";
			default:
				return "ios";
			}
		}
	}

	public string consumekey
	{
		get
		{
			// The cached key is returned when set; otherwise one is derived once from the device
			// id and persisted.
			if( !string.IsNullOrEmpty( ckey ) ){

				return ckey;
			}
	
			// The device id is hashed and reformatted, then written both to UserSystemData and to
			// the profile for the current slot.
			ckey = DeviceOptions.getDeviceID();
			ckey = consumeKeyFormat(ckey);

			SaveUserSystemData( ckey, saveSlot );
			Save(saveSlot);
			return ckey;
		}
	}

	static private string ByteToString(byte[] buff, string _format){
		string sbinary = "";
		for ( int i = 0; i < buff.Length; i++) {
			// Appends each byte formatted with _format; with "X2" a 16-byte hash becomes 32
			// uppercase hex digits.
			sbinary += buff[i].ToString(_format);
		}
		return sbinary;
	}

	static private string consumeKeyFormat(string deviceId){
		byte[] byteSource = System.Text.Encoding.UTF8.GetBytes(deviceId);

		// MD5 of the UTF-8 device id gives 16 bytes, which become 32 uppercase hex digits.
		System.Security.Cryptography.MD5 md5 =System.Security.Cryptography.MD5.Create();
		byte[] b = md5.ComputeHash(byteSource);

		string s = ByteToString(b, "X2");

		// Each insert accounts for the dashes before it: positions 8, 13, 18 and 23 split the text
		// into 8-4-4-4-12 groups, 36 characters in all.
		s = s.Insert(8, "-");
		s = s.Insert(13, "-");
		s = s.Insert(18, "-");
		s = s.Insert(23, "-");

		return s;
	}
    #endregion

    /// <summary>
    /// 現在のいるチームの幸運値DropしたDictionary を　空に初期化
    /// </summary>
    public void ResetCurrentTeamLuck()
    {
        // The new dictionary holds only the local player's id with luck 0 and replaces any
        // previous team entries.
        Dictionary<string, UInt32> keyValues = new Dictionary<string, UInt32>();

        // ローカルプレイヤーの数値を先に代入し
        keyValues.Add(this.playerId.ToString(), 0);

        playerLucks = keyValues;
    }

    /// <summary>
    /// 現在のいるチームの幸運値Dropを保存
    /// </summary>
    public void SaveCurrentTeamLuck(TransitMode transitMode)
    {
        // The team's luck values are taken as a whole from ExternalData for the given transit
        // mode.
        playerLucks = SingleObject<ExternalData>.instance.GetCurrentTeamLucks(transitMode);
    }

    /// <summary>
    /// 退出したプレイヤーの幸運値を除外する
    /// </summary>
    public void DecideCurrentTeamLuckDropRate()
    {
        List<string> leftPlayerIdList = new List<string>();

        // Departed player ids are converted to strings because playerLucks is keyed by the id
        // text.
        foreach (ulong key in SingleObject<MultiplayManager>.instance.leftPlayerIdList)
        {
            leftPlayerIdList.Add(key.ToString());
        }

        // 現在処理しているPlayerKeyがLeftPlayerKeyに含まれている場合は削除
        {
            // Keys are gathered first and removed in a second loop, since removing from a
            // dictionary while enumerating its keys throws.
            List<string> deleteList = new List<string>();
            foreach (string key in playerLucks.Keys)
            {
                if (leftPlayerIdList.Contains(key))
                {
                    deleteList.Add(key);
                }
            }

            foreach (string deleteKey in deleteList)
            {
                playerLucks.Remove(deleteKey);
            }
        }
    }

    /// <summary>
    /// 現在のチームの幸運値によるドロップ率
    /// </summary>
    public int getCurrentTeamLuckDropRate
    {
        get {
            int sum = 0;

            // Each remaining player's luck is converted through ExternalData.GetLuckDropRate and
            // the rates are summed; with no entries the rate is 0.
            foreach (UInt32 luck in playerLucks.Values)
            {
                sum += ExternalData.GetLuckDropRate(luck);
            }

            return sum;
        }
    }

    /// <summary>
    /// ヘルプを見たことがあるかどうか
    /// </summary>
    /// <param name="index"></param>
    public void SetPlayDescriptionNo(int index){

		if(index < 1){return;}
		int plusCount = 1;
		// A first view records the number and passes 1; a repeat passes 2, but
		// AddPlayDescriptionCount adds only 1 to an existing counter, so successive views give 1,
		// 2, 3.
		if(!playDescriptionNo.Contains(index)){
			playDescriptionNo.Add(index);
		}else{
			plusCount = 2;
		}

		AddPlayDescriptionCount(index, plusCount);
		Save();
	}
    /// <summary>
    /// お知らせを見たことがあるかどうか
    /// </summary>
    /// <param name="index"></param>
	public void SetPlayNewsNo(int index){
		if(index < 1){return;}

		int plusCount = 1;
		// Same counting as descriptions, using playNewsNo and the news counter; numbers below 1
		// are ignored.
		if(!playNewsNo.Contains(index)){
			playNewsNo.Add(index);
		}else{
			plusCount = 2;
		}

		AddPlayNewsCount(index,plusCount);
		Save();
	}

	/// <summary>
	/// ヘルプの対象番号の何番を読んだかを保存
	/// </summary>
	public void SetPlayHelpNo(int mainIdx,int subIdx){
		if( mainIdx < 0 ){ return;}
		if( subIdx  < 0 ){ return;}

		// Read help is grouped per main index; a sub index is appended to that group's list once,
		// and Save runs only when something was added.
		if( playHelpNo.Exists( delegate(PlayHelpNumbers helpNo ){
			return helpNo.key == mainIdx;
		})){
			List<int> indexes = playHelpNo.Find( delegate(PlayHelpNumbers helpNo ){
				return helpNo.key == mainIdx;
			}).value;
			if(!indexes.Contains(subIdx)){
				indexes.Add(subIdx);
				Save();
			}

		}else{
			playHelpNo.Add(new PlayHelpNumbers(mainIdx,subIdx));
			Save();
		}
	}

	/// <summary>
	/// タワー初回オープンが終わったことを保存する
	/// </summary>
	public void OpenedTowerFirstTimeWarning(){
		// Saves only on the first call, when the flag flips to false.
		if(isTowerFirstTime){
			isTowerFirstTime = false;
			Save();
		}
	}

	/// <summary>
	/// にゃこばポイントを獲得済として記録する
	/// </summary>
	public void GetTowerNekobaaPoint(uint missionId, uint mapId){
		String key = missionId.ToString ();
		if(isGetTowerNekobaaPoint == null){ isGetTowerNekobaaPoint = new Dictionary<string, string>(); }
		if(!isGetTowerNekobaaPoint.ContainsKey(key)){ isGetTowerNekobaaPoint.Add (key, string.Empty); }

		// The read-state is stored per mission as comma-separated map ids, e.g. "3,7"; adding map
		// 9 rewrites it to "3,7,9". Empty pieces are dropped, so the initial empty string parses
		// to no ids.
		string[] value = isGetTowerNekobaaPoint [key].Split (',');
		List<UInt32> values = value.Where(x => !string.IsNullOrEmpty(x)).Select<string, uint>(uint.Parse)
				.ToList();
		// A map id already recorded leaves the string unchanged; this method does not save.
		if(!values.Contains(mapId)){
			values.Add(mapId);
			isGetTowerNekobaaPoint [key] = string.Join(",", values.Select(x => x.ToString()).ToArray());
		}

	}

	/// <summary>
	/// にゃこばポイントを取れたかどうか
	/// </summary>
	public bool IsGetTowerNekobaaPoint(uint missionId, uint mapId){
		String key = missionId.ToString ();
		if(isGetTowerNekobaaPoint == null){isGetTowerNekobaaPoint = new Dictionary<string, string>(); }

		// A mission with no entry reports false; otherwise the stored list is parsed the same way
		// as when recording.
		if( isGetTowerNekobaaPoint.ContainsKey (key)){
			string[] value = isGetTowerNekobaaPoint [key].Split (',');
			List<UInt32> values = value.Where(x => !string.IsNullOrEmpty(x)).Select<string, uint>(uint.Parse)
				.ToList();
			return values.Contains(mapId);
		}else{
			return false;
		}
	}

	/// <summary>
	/// ヘルプ図鑑を消す
	/// </summary>
	public void ResetPlayDescriptionNo(){

		if(playDescriptionNo == null){
			playDescriptionNo = new List<int>();
		}
		// Both the seen list and its counters are emptied and saved.
		playDescriptionNo.Clear();
		playDescriptionCounterList.Clear();
		Save();
	}
	/// <summary>
	/// ニュースを見たリストを消す
	/// </summary>
	public void ResetPlayNewsNo(){
		// Only the news counters are cleared; the playNewsNo list of seen news is kept.
		playNewsCounterList.Clear();
		Save();
	}

	/// <summary>
	/// リーグの最後のフレームを記録する
	/// 
	/// Returnは更新したかどうか
	/// </summary>
	public bool UpdateLeagueFrameId( UInt32 frameId ){
		// Returns true and saves only when the frame id differs from the stored one.
		bool isLeagueFrameUpdate = (leagueFrameId != frameId);
		if( isLeagueFrameUpdate ){
			leagueFrameId = frameId;
			Save ();
		}
		return isLeagueFrameUpdate;
	}

	/// <summary>
	/// 隠しクエストの状態を取得する。
	/// </summary>
	public enum HardMissionState{
		NotOpen  = 0,  // 未解放
		OpenNow  = 1,  // 解放解放演出済
		IsOpen   = 2,  // 解放済
	}

	/// <summary>
	/// 対戦相手の情報を残す
	/// </summary>
	[Serializable]
	public class OpponentPlayerData{
		/// <summary>
		/// Season uint.MaxValue marks a reset record through isResetPlayerData; the UserInfo field
		/// and Reset both create one that way.
		/// </summary>
		public UInt32 seasonId;

		public UInt64 opponentId;

		public UInt32 opponentCharaId;			// ! 0 : 有効なプレイヤー
		public UInt32 opponentCharaLv;			// ! 0 : 有効なプレイヤー

		public UInt32 opponentSkillLevel;		// リーグモードの時、相手のSkillLevelを渡す場合がある

		public UInt32 opponentAbilityCount;
		public UInt32 opponentLuck;

		public UInt32 opponentPlusS;
		public UInt32 opponentPlusA;
		public UInt32 opponentPlusD;
		public UInt32 opponentPlusSP;

		public UInt16 opponentExlimitCount;


		public UInt32 leagueResultType;			// GameConfig.LeagueResultType の値を代入してください
		public UInt32 giveupType;

		// ユーザーが情報を保存、戦いが終了したらクライアントが参照
		public UInt32 turn;
		public UInt32 combo;

		public OpponentPlayerData(){
			seasonId = 0;

			opponentId = 0;

			opponentCharaId = 0;
			opponentCharaLv = 0;

			opponentSkillLevel = 0;

			opponentAbilityCount = 0;
			opponentLuck = 0;
						
			opponentPlusS = 0;
			opponentPlusA = 0;
			opponentPlusD = 0;
			opponentPlusSP = 0;
			
			opponentExlimitCount = 0;

			leagueResultType = 0;
			giveupType = 0;

			turn = 0;
			combo = 0;
		}

		/// <summary>
		/// This constructor sets only season, id, character, result and turn fields; the rest keep
		/// their type defaults of 0.
		/// </summary>
		public OpponentPlayerData(UInt32 _seasonId){
			seasonId = _seasonId;

			opponentId = 0;

			opponentCharaId = 0;
			opponentCharaLv = 0;

			leagueResultType = 0;
			giveupType = 0;

			turn = 0;
			combo = 0;
		}
		
		/// <summary>
		/// プレイヤー情報をモンスター情報で上書きする。
		/// </summary>
		public void SetCharaData(CharaData _charaData){
			opponentCharaId = _charaData.chara_id;
			opponentCharaLv = _charaData.chara_level;
			opponentSkillLevel = _charaData.skill_level;
			opponentAbilityCount = _charaData.ability_count;
			opponentLuck = _charaData.luck;
			opponentPlusS = _charaData.plus_s;
			opponentPlusA = _charaData.plus_a;
			opponentPlusD = _charaData.plus_d;
			opponentPlusSP = _charaData.plus_sp;
			opponentExlimitCount = _charaData.exlimit_count;
		}

		/// <summary>
		/// プレイヤー情報をモンスター情報として返す。
		/// </summary>
		public CharaData GetCharaData(){
			CharaData charaData = new CharaData();
			charaData.chara_id = opponentCharaId;
			charaData.chara_level = opponentCharaLv;
			charaData.skill_level = opponentSkillLevel;
			charaData.ability_count = opponentAbilityCount;
			charaData.luck = opponentLuck;
			charaData.plus_s = opponentPlusS;
			charaData.plus_a = opponentPlusA;
			charaData.plus_d = opponentPlusD;
			charaData.plus_sp = opponentPlusSP;
			charaData.exlimit_count = opponentExlimitCount;
			return charaData;
		}

		/// <summary>
		/// プレイヤーリセット情報か判定
		/// </summary>
		public bool isResetPlayerData{
			get{
				return seasonId == uint.MaxValue;
			}
		}

		public bool isExistPlayerData{
			get{
				// A record counts as a real opponent only when the id, character id and character
				// level are all non-zero.
				return (opponentId > 0) && (opponentCharaId > 0) && (opponentCharaLv != 0);
			}
		}

		public void SetLeagueResultData(GameConfig.LeagueResultType _type){
			// The enum value is cast through int so the stored number matches its declared value.
			leagueResultType = (uint)(int)_type;
		}

		public OpponentPlayerData Clone {
			// MemberwiseClone gives a shallow copy, and since every field is a number the copy is
			// fully independent.
			get { return this.MemberwiseClone () as OpponentPlayerData; }
		}
	}

	#region ユーザーマッチデータ
	/// <summary>
	///  ポイントショップのフィルタ状態
	/// </summary>
	///
	public Dictionary<string, bool[]> pointShopFilter;

	#endregion
	public bool isMatchingHash;

	#region タワーデータ
	/// <summary>
	/// タワー系、最初のデータを開いたか
	/// </summary>
	public bool isTowerFirstTime;

	/// <summary>
	/// チーム分けしたデータ
	/// </summary>
	public List<TowerTeamData> towerTeams;
	/// <summary>
	/// タワー系の使用済みチーム
	/// </summary>
	public uint[]   	towerUsedTeams;

	/// <summary>
	/// 進行した階層
	/// </summary>
	public uint 		towerDefeat;
	#endregion

	/// <summary>
	/// にゃこば
	/// </summary>
	public Dictionary<string,string> isGetTowerNekobaaPoint;
	/// <summary>
	/// Reset sets this to DateTime.MinValue.
	/// </summary>
	public DateTime 	lastNekobaaVisit;	

	/// <summary>
	/// リーグ状態系
	/// </summary>
	public int   leagueLastUpdate;
	/// <summary>
	/// Compared and updated by UpdateLeagueFrameId.
	/// </summary>
	public UInt32 leagueFrameId;

	public System.UInt32 leagueBenefitSeasonId;

	public uint recoverUnitTypeVersion;

	public bool isLeagueOpenState;

	/// <summary>
	/// フレンド対戦
	/// </summary>
	public string friendBattleRoomId = string.Empty;
	public DateTime friendBattleSetTime = DateTime.MinValue;

	public string birthDay;					// 誕生日(GMT)
	public int lastAccessDay;
	public HardMissionState hardMissionState;	// 隠しクエスト開放状態

	public UInt64 playerId;
	public int matchingPt;
	public int nextMatchingPt;

	/// <summary>同意書同意チェック</summary>
	public bool IsAgreementConfirm;
	public bool is_select_country;				//　地域を選択した？

	#region 保存データ
	public NetworkManager.ResPublish publishData;
	/// <summary>
	/// A non-empty value marks rejoin data; ResetMissionHash empties it and zeroes rejoinCount.
	/// </summary>
	public string hash;
	public uint[] enemySets;
	public List<Net.DropUnitData> dropUnitsData;
	public List<Net.DropGemData> dropGemsData;
	public string searchRoomId;
	public string inputRoomPassword;
	public uint rejoinCount;
	public RoomSettingData roomSetting;
	public List<string> playActions;
	public int staminaForDisplay;
	public byte product_limit_lift_flag;
	/// <summary>
	/// Private, so how it is stored depends on the serializer; Reset sets it to 0.
	/// </summary>
	private int _pvpRanking;
	public int _pvpLastUpdate;

	public int stageIndex;
	public int stageTypeIndex;
	public int stageId;
	public int stagePublicId;
	public uint missionId;
	public uint[] missionIds;
	public ushort missionMode;
	public bool isFirstDownload;
	public bool isBeginnerAchievement;
	public CharaData leader;
	public FriendData friendData;
	public int requestCount;
	public int unitSortNo;
	public bool unitSortOrderReverse;
	public int friendSortNo;
	public bool friendSortOrderReverse;
	/// <summary>
	/// Marked NonSerialized; Load and the fresh-profile path assign it, and Save uses it when no
	/// slot is passed.
	/// </summary>
	[NonSerialized]
	public int saveSlot;
	public int lastEulaUpdate;
	/// <summary>
	/// The agreed terms version; 0 means none, which isAgreeEula treats as differing from any
	/// non-zero version.
	/// </summary>
	public int ruleDataUpdate;

	public List<ulong> newCharas = new List<ulong>();
	public List<uint> newCharaMaterials = new List<uint>();
	public List<ulong> newFriends = new List<ulong>();
	public List<uint> newMissions = new List<uint>();
	public List<uint> supportCharas = new List<uint>();
	public List<uint> newAlbums = new List<uint>();
	public List<uint> newBeginners = new List<uint>();
	public List<uint> sawJewelShopItems = new List<uint>();
	public List<uint> sawJewelLimitedShopItems = new List<uint>();
	public List<uint> getAchievements = new List<uint>();
	public List<uint> sawAchievements = new List<uint>();
	public List<int> sawAchievementCategoryOpenRankList = new List<int>();
	/// <summary>
	/// Keyed by achievement id text, holding the player rank recorded when that achievement was
	/// first queried.
	/// </summary>
	public Dictionary<string, uint> startAchievementRankList = new Dictionary<string, uint>();
	public OpponentPlayerData opponentPlayerData = new OpponentPlayerData();
	public RtPvPData rtpvpData = new RtPvPData();
	public SelectMissionData selectMissionData = new SelectMissionData();
	#endregion

	/// <summary>
	/// A stage and demo pair stored in playedEventDemoData; isPlayedEventDemo matches on both
	/// fields.
	/// </summary>
	[Serializable]
	public class PlayedEventDemoData
	{
		public uint stageId;
		public uint demoId;

		public PlayedEventDemoData()
		{
			stageId = 0;
			demoId  = 0;
		}
		
		public PlayedEventDemoData( uint _stageId, uint _demoId )
		{
			stageId = _stageId;
			demoId  = _demoId;
		}
	}

	public bool isStaminaReserved;			// その他メニューで更新したスタミナ値を保存してるかどうか
	public int reservedStamina;				// 更新されたスタミナ
	public int reservedLastStaminaTime;		// 更新された最終スタミナ回復時刻

	public int language = 1;				// 地域
	public string country_code = "00";		// 国コード
	public int region_code = 2;				// 地域コード

	public int option = 1023;				// オプション設定
	public float bgm = 1.0f;				// OPで使われる
	public float se = 1.0f;					// OPで使われる
	public float voice = 1.0f;				// OPで使われる
	public bool isPush = true;
	public bool isStoryPlay = true;			// ストーリ再生（ストーリプレイできる設定で使われる）

	public List<int> playDescriptionNo = new List<int>(); 			// 読んだヘルプ
	public Dictionary<string,int> playDescriptionCounterList = new Dictionary<string,int>(); // 読んだことのある回数
	public List<int> playNewsNo = new List<int>();					// 読んだお知らせ
	public Dictionary<string,int> playNewsCounterList = new Dictionary<string,int>();		  // 読んだことのあるニュースカウンター
	public List<PlayHelpNumbers> playHelpNo = new List<PlayHelpNumbers>();	    // 読んだヘルプ番号

    #region ステートフルル(ソートやフィルタなどデータベースに投げるものではないもの全般)
    public Dictionary<string, InfiniteScrollItemBase.SFState.Data> sfStates = new Dictionary<string, InfiniteScrollItemBase.SFState.Data>();
    #endregion

    #region プレーヤーラック
    public Dictionary<string, uint> playerLucks = new Dictionary<string, uint>();	// 同じゲームをプレイしている人達の運ステータス
    #endregion

    #region メール
    public HashSet<UInt64> readedMails = new HashSet<UInt64>();				// 既読のメール
    #endregion

    #region ガチャキャンペーン
    public Dictionary<string,System.DateTime> alertGemLimitedDate = new Dictionary<string,System.DateTime>();		// ガチャ告知演出を表示した日付
    #endregion
}

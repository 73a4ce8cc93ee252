/*
 * Holds the state of a battle in progress so it can resume after the app stops: map progress,
 * buddies, enemies, items, gimmicks and the starting teams. Callers fill the parts through their
 * Record methods, then Save writes the whole object as JSON, encrypted with EncryptRJ128, into
 * PlayerPrefs under a hashed key. Load reads it back, replaces data saved under another version
 * with a fresh object, and always runs Initialize so that no array or part is null. A league
 * report is kept under a second key with its own record, reflect and reset calls.
 */
using System;
using UnityEngine;

namespace Net
{
	/// <summary>
	/// 中断したバトルの復帰用データ
	/// バトル中にターン毎に保存し、アプリが落ちて途切れたバトルをここから再開する
	/// </summary>
	[Serializable]
	public class BattleInterruptedData
	{
		/// <summary>
		/// Both names pass through ConvertSh256Hex before they are used as PlayerPrefs keys, in
		/// Write, Read and ResetReport alike.
		/// </summary>
		private const string cSaveName = "BattleInterruptedData";
		private const string cReportName = "BattleInterruptedReport";
		private const string cKey = "YOUR_16CHAR_KEY!";
		private const string cIV = "YOUR_16CHAR_IV!!";

		/// <summary>再開に使うデータか（false の時は開始時の編成だけを渡す）</summary>
		public bool useInterruption;
		/// <summary>保存したアプリのバージョン</summary>
		public string version = string.Empty;

		public int waveCount;
		public int[] dropsFloor = new int[0];
		public int[] drops = new int[0];
		/// <summary>
		/// Sized to cRarityMax up front, so indexes 0 to 98 are valid; Initialize restores this
		/// size when a loaded copy is shorter.
		/// </summary>
		public int[] raritys = new int[cRarityMax];
		public InterruptedMap map = new InterruptedMap();
		public int selectIndex;
		public int selectDeck;
		public bool gimmickDead;
		public int currentTurn;
		public int turnRand = -1;
		public int maxCombo;
		public int maxDamage;
		public uint[] towerUsedTeams = new uint[0];
		public uint towerDefeat;
		/// <summary>倒したボスのエネミー</summary>
		public int deadBossId;
		/// <summary>最後のマップID</summary>
		public int lastMapId;
		public BossBoostData.MileStone bossBoost = new BossBoostData.MileStone();
		public InterruptedBuddy[] deck = new InterruptedBuddy[0];
		/// <summary>
		/// One slot per condition type; Initialize regrows a shorter loaded copy to cSubMissionMax.
		/// </summary>
		public int[] subMissions = new int[cSubMissionMax];
		public CharacterUnit.InterruptedUnit[] enemies = new CharacterUnit.InterruptedUnit[0];
		public BattleItemManager.MileStone item = new BattleItemManager.MileStone();
		public Gimmick.Status[] gimmicks = new Gimmick.Status[0];

		/// <summary>開始時の味方の編成</summary>
		public CharaData[] startUnits = new CharaData[0];
		/// <summary>開始時の相手の編成</summary>
		public CharaData[] startEnemies = new CharaData[0];
		/// <summary>対戦の残りターン</summary>
		public int turn;
		public string enemyPlayerName;

		/// <summary>ドロップのレア度の数</summary>
		private const int cRarityMax = 99;
		/// <summary>サブミッション条件の数（GameConfig.SubMissionConditionType の 0～17）</summary>
		private const int cSubMissionMax = 18;

		#region 中断データの部品

		/// <summary>
		/// マップの進行
		/// 再開時は同じ seed で CreateWaveList した後に Reflect で重ねる
		/// </summary>
		[Serializable]
		public class InterruptedMap
		{
			public uint missionId;
			public int mapIndex;
			public int seed;
			/// <summary>まだ出ていない敵（マップの敵編成の何番目か）</summary>
			public int[] waitWaves = new int[0];
			public int turnCount;
			public int deadBossCount;

			public void Record( MapManager manager )
			{
				// With no missionInfo the previous missionId stays in place rather than being
				// cleared.
				if( manager.missionInfo != null ) { missionId = manager.missionInfo.id; }
				mapIndex = manager.mapIndex;
				seed = manager.seed;
				// The out parameters replace waitWaves with whatever array the manager returns.
				manager.GetInterruption( out waitWaves, out turnCount, out deadBossCount );
			}

			public void Reflect( MapManager manager )
			{
				// Only the progress fields go back; missionId, mapIndex and seed are not applied
				// here.
				manager.SetInterruption( waitWaves, turnCount, deadBossCount );
			}
		}

		/// <summary>
		/// バディ一組
		/// ユニットは開始時の前衛・後衛の順（デッキを読む順）で残し、位置は今その場所に居るユニットのものにする。
		/// 再開時は入れ替わっていれば (change) 読み込んだ後に入れ替えて今の並びに戻す
		/// </summary>
		[Serializable]
		public class InterruptedBuddy
		{
			public bool change;
			public CharacterUnit.InterruptedUnit front = new CharacterUnit.InterruptedUnit();
			public CharacterUnit.InterruptedUnit back = new CharacterUnit.InterruptedUnit();

			public void Record( GameManager.BuddyUnit buddy )
			{
				change = buddy.change;
				// The unit comes from the starting slot while the position comes from the unit now
				// in that slot; a slot with no starting unit leaves its part at default values.
				if( buddy.startFront ) { front.Record( buddy.startFront, buddy.front.mapPosition ); }
				if( buddy.startBack ) { back.Record( buddy.startBack, buddy.back.mapPosition ); }
			}

			public CharacterUnit.InterruptedUnit GetUnit( bool isFront )
			{
				return isFront ? front : back;
			}
		}

		#endregion

		/// <summary>
		/// 記録の前に呼ぶ。読み込んだデータで欠けている入れ物を作り直す
		/// （敵とギミックの配列は長さが同じなら使い回す）
		/// </summary>
		public void Initialize()
		{
			if( dropsFloor == null ) { dropsFloor = new int[0]; }
			if( drops == null ) { drops = new int[0]; }
			// A shorter array is swapped for a fresh full-size one, so its counts are not carried
			// over; a longer one is kept as is.
			if( raritys == null || raritys.Length < cRarityMax ) { raritys = new int[cRarityMax]; }
			if( map == null ) { map = new InterruptedMap(); }
			if( bossBoost == null ) { bossBoost = new BossBoostData.MileStone(); }
			if( deck == null ) { deck = new InterruptedBuddy[0]; }
			// The same length rule as raritys, with cSubMissionMax as the minimum.
			if( subMissions == null || subMissions.Length < cSubMissionMax ) { subMissions = new int[cSubMissionMax]; }
			if( enemies == null ) { enemies = new CharacterUnit.InterruptedUnit[0]; }
			if( item == null ) { item = new BattleItemManager.MileStone(); }
			if( gimmicks == null ) { gimmicks = new Gimmick.Status[0]; }
			if( startUnits == null ) { startUnits = new CharaData[0]; }
			if( startEnemies == null ) { startEnemies = new CharaData[0]; }
		}

		/// <summary>デッキのバディを記録する</summary>
		public void SetSelectBuddys( GameManager.BuddyUnit[] buddys )
		{
			// The deck is rebuilt at the new length each time, and a null buddy still gets an
			// empty entry so indexes match the caller's array.
			deck = new InterruptedBuddy[buddys.Length];
			for( int i = 0; i < buddys.Length; ++i )
			{
				deck[i] = new InterruptedBuddy();
				if( buddys[i] != null ) { deck[i].Record( buddys[i] ); }
			}
		}

		public void BossBoostRecord( BossBoostData data )
		{
			// bossBoost is non-null here because of the field initializer, or because Initialize
			// ran after a load.
			bossBoost.Record( data );
		}

		public void BossBoostReflect( BossBoostData data )
		{
			bossBoost.Reflect( data );
		}

		#region 保存

		/// <summary>
		/// UserInfo と同じく JSON を RJ128 で暗号化して PlayerPrefs に残す
		/// （中断データの部品は [Serializable] のフィールドだけで出来ているので JsonUtility で書く）
		/// </summary>
		public void Save()
		{
			// Save does not set version itself, so it must be filled before saving or Load will
			// not accept the data.
			Write( cSaveName, this );
		}

		/// <summary>
		/// 保存したデータを読む。無い時、読めない時、別のバージョンで保存された時は空のデータを返す
		/// </summary>
		public static BattleInterruptedData Load()
		{
			BattleInterruptedData data = Read<BattleInterruptedData>( cSaveName );
			// A missing, unreadable or other-version save becomes a fresh object, so a new build
			// never resumes older data.
			if( data == null || data.version != SingleObject<ProjectManager>.instance.versionInfo.Version )
			{
				data = new BattleInterruptedData();
			}
			// Runs on both the loaded and the fresh object, so callers never get null containers.
			data.Initialize();
			return data;
		}

		/// <summary>リーグ戦の結果報告を中断に備えて残す</summary>
		public static void RecordReport( ExternalData.LeagueBattleReport report )
		{
			Write( cReportName, report );
		}

		/// <summary>残しておいたリーグ戦の結果報告があれば report に戻す</summary>
		public static void ReflectReport( ref ExternalData.LeagueBattleReport report )
		{
			ExternalData.LeagueBattleReport saved = Read<ExternalData.LeagueBattleReport>( cReportName );
			// When nothing is saved or it cannot be read, report keeps the value the caller passed
			// in.
			if( saved != null ) { report = saved; }
		}

		/// <summary>残しておいたリーグ戦の結果報告を消す</summary>
		public static void ResetReport()
		{
			// The same hashed key Write uses for cReportName, built with the same second argument.
			PlayerPrefs.DeleteKey( UserInfo.ConvertSh256Hex( cReportName, 0 ) );
		}

		private static void Write( string _name, object _value )
		{
			// JsonUtility writes only the serializable fields, so the nested parts are saved
			// through their public fields.
			string json = JsonUtility.ToJson( _value );
			PlayerPrefs.SetString( UserInfo.ConvertSh256Hex( _name, 0 ), GameStateXML.EncryptRJ128( json, cKey, cIV ) );
		}

		private static T Read<T>( string _name ) where T : class
		{
			string text = PlayerPrefs.GetString( UserInfo.ConvertSh256Hex( _name, 0 ), string.Empty );
			// A missing key gives null, the same result as an unreadable value below.
			if( string.IsNullOrEmpty( text ) ) { return null; }
			// Any failure in decrypting or parsing becomes null, so a corrupt save behaves like no
			// save.
			try
			{
				// 暗号の埋めの '\0' を除いてから読む
				return JsonUtility.FromJson<T>( GameStateXML.DecryptRJ128( text, cKey, cIV ).TrimEnd( '\0' ) );
			}
			catch( Exception )
			{
				return null;
			}
		}

		#endregion
	}
}

/*
 * Defines the tunable league match parameters (goal and start points, turn limits with warning
 * timers, alert thresholds, sounds and items) and keeps them as a component on
 * LeagueParamDataAsset. The Clone members of LeagueParamData and its nested classes rebuild arrays
 * so that a copy can be edited without touching the source.
 */
using UnityEngine;

/// <summary>
/// Asset生成用データ
/// </summary>
[System.Serializable]
public class LeagueParamData{

	// カウント
	public int waitTurn = 1000;
	public int goalPoint = 15000;

	// 現状追加要素 : 要素数は先頭から勝者敗者CPUの順で変更不可。追加は可
	public int[] startPointList = new int[]{ 10000, 5000, 0 };

	[System.Serializable]
	public class Limit{
		public int countDown = 5;

		// 先頭から２０ターン、１５ターン、３０ターンで1秒の順に変更不可。追加は可
		[System.Serializable]
		public class Warning{
			public int turn;
			public float clock;

			public Warning Clone {
				get { return this.MemberwiseClone() as Warning; }
			}

		}

		public Warning[] warningList = new Warning[0];

		public Limit Clone {
			get { 
				Limit result = this.MemberwiseClone() as Limit; 

				// The warning array is rebuilt and each Warning cloned, so edits to the copy's
				// timers stay off the source.
				result.warningList = new Warning[warningList.Length];
				for(int i = warningList.Length-1; 0 <= i ; i--){
					result.warningList[i] = warningList[i].Clone;
				}

				return result;
			}
		}

		/// <summary>
		/// 現在ターン時点で、または、そのターンからのタイマー
		/// -1はタイマー無し
		/// </summary>
		public float GetTimer(int turn){

			int length 		= warningList.Length;

			// データが無しはタイマー無し
			if( length == 0 ){
				return -1;
			}

			// 限界ターンを計算
			turn = warningList[length -1].turn - turn;

			float result = -1;
			for( int i = length-1; 0 <= i; i-- ){
				if( warningList[i].turn < turn ){	// 限界より多いので終了する
					break;
				}
				result = warningList[i].clock;
			}
			return result;
		}

		public bool isTurnLimit( int turn ){

			int length 		= warningList.Length;

			// データが無しは制限無し
			if( length == 0 ){
				return false;
			}

			// True only once turn passes the last entry's turn: with a last turn of 30, turn 30
			// gives false and 31 gives true.
			return (warningList[length -1].turn < turn);
		}


		public int GetWarningClock(){

			// 無し
			if( warningList.Length == 0 ){
				return 0;
			}

			// 一つ目は切り上げて毎秒を表示する
			return Mathf.CeilToInt(warningList[0].clock);
		}

		public int GetLastTurn(int turn){
			int length 		= warningList.Length;
			
			// データが無しは制限無し
			if( length == 0 ){
				return 0;
			}
			
			// The assignment changes only the local parameter. The result is the number of turns
			// left before the last entry, for example 30 - 12 = 18, and it goes negative past that
			// entry.
			return (turn = warningList[length -1].turn - turn);
		}


		public int GetWarningTurn(){

			if( warningList.Length == 0 ){
				return 0;
			}

			return (warningList[0].turn);
		}

	}
	public Limit limit = new Limit();

	// サウンド
	[System.Serializable]
	public class Sound{
		public string SpeedMeterGoalSE_Chara = string.Empty;
		public string SpeedMeterGoalSE_Enemy = string.Empty;
		public string SpeedMeterGoalSE_Item = string.Empty;

        public string RemainDownSE_From = string.Empty;
        public string RemainDownSE_To = string.Empty;

        public string GetGoalSE(bool isPlayer ){
			return isPlayer ? SpeedMeterGoalSE_Chara : SpeedMeterGoalSE_Enemy;
		}
		
		public Sound Clone {
			get { return this.MemberwiseClone() as Sound; }
		}

	}

	// 警報音残り時間
	public int alertClock = 10;

	// 警報音残り距離
	public int alertLife = 10000;

    // アイテム
    public BattleItemLeagueData itemData = new BattleItemLeagueData();

	public Sound sound = new Sound();
	
	
	public LeagueParamData Clone() {
		LeagueParamData result = this.MemberwiseClone() as LeagueParamData; 
		
		// Limit and sound get their own copies through their Clone properties, so the result
		// doesn't share them with the source. startPointList is copied element by element.
		result.limit = limit.Clone;
		result.sound = sound.Clone;
        result.itemData = itemData.Clone;

        result.startPointList = new int[startPointList.Length];
		for(int i = startPointList.Length-1; 0 <= i ; i--){
			result.startPointList[i] = startPointList[i];
		}

		return result;
	}

}

/// <summary>
/// 開発用バイナリーファイルから読み込んだデータ格納
/// </summary>
[System.Serializable]
public class LeagueParamDataBin
{
    public LeagueParamData leagueParamData = new LeagueParamData();

    public LeagueParamDataBin(){}

    public LeagueParamDataBin(LeagueParamDataAsset asset)
    {
        if (asset != null)
        {
            // Keeps a reference to the asset's own data object, so a change made through either
            // side is seen by both. A null asset leaves the fresh default in place.
            leagueParamData = asset.leagueParamData;
        }
    }
}


/// <summary>
/// 実行中 開発Resource 両用データ格納
/// </summary>
[System.Serializable]
public class LeagueParamDataAsset : MonoBehaviour
{
	// アセット便利
	public static string GetAssetPath()
	{
		// GetAssetName already carries the .prefab extension, so the path is
		// Assets/SourceResources/LeagueData/LeagueParamData.prefab.
		return GetAssetDir() + GetAssetName();
	}
	
	public static string GetAssetDir()
	{
		return "Assets/SourceResources/LeagueData/";
	}
	
	public static string GetAssetName()
	{
		return "LeagueParamData.prefab";
	}
	
	public static string GetBinSavePath()
	{
		return GetBinDir() + GetBinName();
	}
	
	public static string GetBinDir()
	{
		return "Assets/ImportAssets/LeagueDataBin/";
	}
	
	public static string GetBinName()
	{
		return "LeagueParamData.bytes";
	}
	
	public static string GetResourcePath()
	{
		return GetResourceDir() + GetResourceName();
	}
	
	public static string GetResourceDir()
	{
		return "LeagueDataBin/";
    }

    public static string GetResourceName()
    {
        return "LeagueParamData.bytes";
    }


	public LeagueParamData leagueParamData = new LeagueParamData();
   
}

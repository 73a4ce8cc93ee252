using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ストーリーリスト
/// </summary>
[System.Serializable]
public class StoryList : MonoBehaviour
{
	/// <summary>
	/// Serialized pair that maps a key string to a colour.
	/// </summary>
	[System.Serializable]
	public class ColorList
	{
        /// <summary>
        /// キー
        /// </summary>
		public string key;

        /// <summary>
        /// カラー
        /// </summary>
		public Color color;
	}

    /// <summary>
    /// Serialized pair that maps a key string to a text speed.
    /// </summary>
    [System.Serializable]
    public class TextSpeedList
    {
        /// <summary>
        /// キー
        /// </summary>
        public string key;

        /// <summary>
        /// スピード
        /// </summary>
        public int speed;
    }

    /// <summary>
    /// Serialized pair that maps a key to an x and y value; used for both positions and scales.
    /// </summary>
    [System.Serializable]
    public class PositionList
    {
        /// <summary>
        /// キー
        /// </summary>
        public string key;

        /// <summary>
        /// X座標
        /// </summary>
        public float x;

        /// <summary>
        /// Y座標
        /// </summary>
        public float y;
    }


    /// <summary>
    /// デフォルトで使用するUIAtlas
    /// </summary>
    public UIAtlas defaultAtlas;

    /// <summary>
    /// デフォルトで使用するフォント
    /// </summary>
    public Font defaultFont;

    /// <summary>
    /// デフォルトのフォントサイズ
    /// </summary>
    public int defaultFontSize;
	/// <summary>
    /// ストーリーのデータ
    /// </summary>
	public List<StoryDataList> storyDataList = new List<StoryDataList>();
	/// <summary>
    /// ストーリーのデフォルト値
    /// </summary>
	public List<StoryDefaultDataList> storyDefaultData = new List<StoryDefaultDataList>();
    /// <summary>
    /// カラーリスト
    /// </summary>
	public List<ColorList> colorList = new List<ColorList>();
    /// <summary>
    /// テキストスピードリスト
    /// </summary>
	public List<TextSpeedList> textSpeedList = new List<TextSpeedList>();
    /// <summary>
    /// 座標のデフォルト値リスト
    /// </summary>
    public List<PositionList> defaultPosition = new List<PositionList>();
    /// <summary>
    /// 拡縮率のデフォルト値リスト
    /// </summary>
    public List<PositionList> defaultScale = new List<PositionList>();

    /// <summary>
    /// リソースフォルダへのパスの取得
    /// </summary>
    /// <returns>リソースフォルダへのパス</returns>
    public static string GetResourcesPath()
    {
        return "Assets/SourceResources/Story/";
	}

    /// <summary>
    /// ストーリーリストパスの取得
    /// </summary>
    /// <returns>ストーリーリストパス</returns>
	public static string GetAssetPath()
    {
        return "Prefabs/Story/";
	}


    /// <summary>
    /// ストーリーリスト出力先パスを返す
    /// </summary>
    /// <returns>ストーリーリスト出力先パス</returns>
    public static string GetAssetDir()
    {
        // The Resources-relative path with the editor folder in front, so the two stay in step.
        return "Assets/Resources/" + GetAssetPath();
    }

    /// <summary>
    /// AssetBinフォルダへのパスを取得
    /// </summary>
    /// <returns>AssetBinフォルダへのパス</returns>
    public static string GetAssetBinDir()
    {
        // Note this builds on the Resources-relative path, not on GetAssetDir.
        return GetAssetPath() + "&StoryBin/";
    }

    /// <summary>
    /// バンドルパスの取得
    /// </summary>
    /// <param name="_story_id">ストーリーID</param>
    /// <returns>バンドルパス</returns>
    public static string GetBundlePath (uint _story_id)
	{
		// For example story id 12 gives "story/mission_story_12.prefab"; GetBundleName is the same
		// without the folder.
		return string.Format ("story/mission_story_{0}.prefab",_story_id);
	}

	public static string GetBundleName (uint _story_id)
	{
		return string.Format ("mission_story_{0}.prefab",_story_id);
	}

	public static string GetPrefixList ()
	{
		// Appended to GetAssetPath to load "Prefabs/Story/Storys" through Resources.Load.
		return "Storys";
	}
	/// <summary>
    /// ストーリーデータリストのディープコピー
    /// </summary>
    /// <returns>ストーリーデータリスト</returns>
	public List<StoryDataList> Clone ()
	{
		// Each entry is cloned, so edits to the returned list do not reach the serialized data.
		List<StoryDataList> retList = new List<StoryDataList> ();
		for (int i = 0; i < storyDataList.Count; i++) {
			retList.Add (storyDataList [i].Clone ());
		}
		return (retList);
	}
}

/// <summary>
/// ストーリーのデフォルト値
/// </summary>
[System.Serializable]
public class StoryDefaultDataList
{
	[System.Serializable]
	public class DefaultParam
	{
		public string type = string.Empty;
		public List<StoryDefaultParam> param = new List<StoryDefaultParam>();
	}

	public string name = string.Empty;
	public string type = string.Empty;

	public List<DefaultParam> m_defaultDataParam = new List<DefaultParam>();

	/// <summary>
	/// Returns the first param list whose type equals the key, or null when none match.
	/// </summary>
	public List<StoryDefaultParam> this[string key]
	{
		get
		{
			for (int i = 0; i < m_defaultDataParam.Count; i++)
			{
				if (m_defaultDataParam[i].type == key)	return m_defaultDataParam[i].param;
			}
			return (null);
		}
		set 
		{
            for (int i = 0; i < m_defaultDataParam.Count; i++)
            {
				// Setting an existing key is ignored; only the first list added for a key is kept.
				if (m_defaultDataParam [i].type == key) {
					return;
				}
			}

			DefaultParam m_dp = new DefaultParam ();
			m_dp.type = key;
			m_dp.param = value;

			m_defaultDataParam.Add (m_dp);
		}
	}
}

/// <summary>
/// デフォルトのストーリーのパラメーター
/// </summary>
[System.Serializable]
public class StoryDefaultParam
{
	[SerializeField]
	public string type;

	[SerializeField]
	public List<int> m_time;
	/// <summary>
    /// パラメータ
    /// </summary>
	[SerializeField]
	public List<float> m_param;
	/// <summary>
    /// 到着時の傾き
    /// </summary>
    [SerializeField]
    public List<float> m_inTangent;
    /// <summary>
    /// 出発時の傾き
    /// </summary>
	[SerializeField]
	public List<float> m_outTangent;
    /// <summary>
    /// デフォルトストーリー用パラメータ取得
    /// </summary>
	public StoryDefaultParam ()
	{
		// Every constructor starts all four lists with one zero key so that index 0 always exists.
		m_time = new List<int> ();
		m_time.Add (0);

		m_param = new List<float> ();
		m_param.Add (0.0f);

		m_inTangent = new List<float> ();
		m_inTangent.Add (0.0f);

		m_outTangent = new List<float> ();
		m_outTangent.Add (0.0f);
	}

    /// <summary>
    /// デフォルトストーリー用パラメータ取得
    /// </summary>
    /// <param name="stime">時間</param>
    /// <param name="sparam">パラメータ</param>
	public StoryDefaultParam (int stime, float sparam)
	{
		m_time = new List<int> ();
		m_time.Add (0);

		m_param = new List<float> ();
		m_param.Add (0.0f);

		m_inTangent = new List<float> ();
		m_inTangent.Add (0.0f);

		m_outTangent = new List<float> ();
		m_outTangent.Add (0.0f);

		// Overwrites the first key instead of adding one, so the curve has a single point.
		m_time [0] = stime;
		m_param [0] = sparam;
	}
    /// <summary>
    /// デフォルトストーリー用パラメータ取得
    /// </summary>
    /// <param name="stime">時間</param>
    /// <param name="etime">終了時間</param>
    /// <param name="sparam">パラメータ</param>
    /// <param name="eparam">終了パラメータ</param>
	public StoryDefaultParam (int stime, int etime, float sparam, float eparam)
	{
		m_time = new List<int> ();
		m_time.Add (0);

		m_param = new List<float> ();
		m_param.Add (0.0f);

		m_inTangent = new List<float> ();
		m_inTangent.Add (0.0f);

		m_outTangent = new List<float> ();
		m_outTangent.Add (0.0f);

		m_time [0] = stime;
		m_param [0] = sparam;

		// Gives a two-key curve, for example (0, 1.0) to (30, 2.0) when stime=0, sparam=1,
		// etime=30, eparam=2.
		Add (etime, eparam);
	}
    /// <summary>
    /// 追加
    /// </summary>
    /// <param name="time">時間</param>
    /// <param name="param">パラメータ</param>
	public void Add (int time, float param)
	{
		// The four lists are kept the same length; each key adds one entry to every list.
		m_time.Add (time);
		m_param.Add (param);
		m_inTangent.Add (0.0f);
		m_outTangent.Add (0.0f);
	}

    /// <summary>
    /// 追加
    /// </summary>
    /// <param name="time">時間</param>
    /// <param name="param">パラメータ</param>
    /// <param name="inTangent">到着時の傾き</param>
    /// <param name="outTangent">出発の傾き</param>
	public void Add (int time, float param, float inTangent, float outTangent)
	{
		m_time.Add (time);
		m_param.Add (param);
		m_inTangent.Add (inTangent);
		m_outTangent.Add (outTangent);
	}
    /// <summary>
    /// 時間、出発時、到着時の初期化
    /// </summary>
	public void Clear ()
	{
		// After Clear every list is empty, so reading index 0 fails until a key is added.
		m_time.Clear ();
		m_param.Clear ();
		m_inTangent.Clear ();
		m_outTangent.Clear ();
	}

	/// <summary>
    /// 長さ
    /// </summary>
	public int Length
	{
		get {
			// Counts keys by the time list, which is valid only while all four lists stay the same
			// length.
			return (m_time.Count);
		}
	}

	/// <summary>
    /// 時間
    /// </summary>
	public List<int> time
	{
		get {
			return (m_time);
		}
	}
	/// <summary>
    /// パラメータ
    /// </summary>
	public List<float> param
	{
		get {
			return (m_param);
		}
	}
	/// <summary>
    /// 到着時の傾き
    /// </summary>
	public List<float> inTangent
	{
		get {
			return (m_inTangent);
		}
	}
	/// <summary>
    /// 出発時の傾き
    /// </summary>
	public List<float> outTangent
	{
		get {
			return (m_outTangent);
		}
	}
}

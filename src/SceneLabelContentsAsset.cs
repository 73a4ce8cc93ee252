/*
 * Holds the header settings for one screen: the text key, the label color, the back destination,
 * the help target, and flags for the back button, the back key and redisplay. Most constructors
 * chain down to the (langId, transitParam) constructor. Each one then overwrites only the fields
 * it takes, so every other field keeps its initializer default. Constructors that take a help
 * object go through SetHelp, which also copies its description id. The character constructors take
 * the header key from that character's unit rather than from a literal key.
 */
using UnityEngine;
using Net;

/// <summary>
/// 1画面分のヘッダーラベルの設定: 表示する文言キー、ラベルの色、戻り先、ヘルプの向き先。
/// SceneLabelContentsData.getData が遷移モードごとに作る。
/// </summary>
public class SceneLabelContentsAsset
{
	/// <summary>
	/// ラベルの色。StageType は SceneLabelContentsData.GetData が現在のステージ種別の色に置き換える。
	/// </summary>
	public enum LabelColor
	{
		Normal,
		White,
		Blue,
		Red,
		Yellow,
		Violet,
		StageType,
	}

	/// <summary>ヘッダーの文言キー (空ならヘッダーを出さない)</summary>
	public string langId = string.Empty;
	/// <summary>ラベルの色</summary>
	public LabelColor color = LabelColor.Normal;
	/// <summary>戻るボタン・戻るキーでの遷移先 (to が 0 なら戻り履歴を使う)</summary>
	public TransitParam transitParam;
	/// <summary>ヘルプボタンの向き先</summary>
	public TransitParamHelp transitParamHelp = new TransitParamHelp();
	/// <summary>説明文ID</summary>
	public int description_id;
	/// <summary>戻るボタンを出すか</summary>
	public bool isBackButton = true;
	/// <summary>この画面に入る時に表示中のラベルを消して出し直すか</summary>
	public bool isChange = true;
	/// <summary>戻るキーで transitParam に戻れるか</summary>
	public bool isBackKey = true;

	/// <summary>
	/// Leaves langId at its empty default, so this screen has a back destination but no header
	/// text.
	/// </summary>
	public SceneLabelContentsAsset(TransitParam _transitParam)
	{
		transitParam = _transitParam;
	}

	public SceneLabelContentsAsset(string _langId, TransitParam _transitParam)
	{
		langId = _langId;
		transitParam = _transitParam;
	}

	public SceneLabelContentsAsset(string _langId, TransitParam _transitParam, TransitParamHelp _transitParamHelp)
		: this(_langId, _transitParam)
	{
		SetHelp(_transitParamHelp);
	}

	public SceneLabelContentsAsset(string _langId, LabelColor _color, TransitParam _transitParam)
		: this(_langId, _transitParam)
	{
		color = _color;
	}

	public SceneLabelContentsAsset(string _langId, LabelColor _color, TransitParam _transitParam, TransitParamHelp _transitParamHelp)
		: this(_langId, _color, _transitParam)
	{
		SetHelp(_transitParamHelp);
	}

	public SceneLabelContentsAsset(bool _isBackButton, string _langId, LabelColor _color, TransitParam _transitParam)
		: this(_langId, _color, _transitParam)
	{
		isBackButton = _isBackButton;
	}

	public SceneLabelContentsAsset(string _langId, bool _isBackButton, TransitParam _transitParam)
		: this(_langId, _transitParam)
	{
		isBackButton = _isBackButton;
	}

	/// <summary>
	/// 戻り先を持たない画面 (戻るキーも効かない)
	/// </summary>
	public SceneLabelContentsAsset(string _langId, bool _isBackButton, bool _isChange)
		: this(_langId, _isBackButton, _isChange, false, new TransitParam())
	{
	}

	/// <summary>
	/// Passes isBackKey as true. The three-argument overload passes false together with an empty
	/// TransitParam.
	/// </summary>
	public SceneLabelContentsAsset(string _langId, bool _isBackButton, bool _isChange, TransitParam _transitParam)
		: this(_langId, _isBackButton, _isChange, true, _transitParam)
	{
	}

	/// <summary>
	/// Every constructor that takes flags ends here: it sets the key and destination through the
	/// chained constructor, then overwrites all three flags.
	/// </summary>
	public SceneLabelContentsAsset(string _langId, bool _isBackButton, bool _isChange, bool _isBackKey, TransitParam _transitParam)
		: this(_langId, _transitParam)
	{
		isBackButton = _isBackButton;
		isChange = _isChange;
		isBackKey = _isBackKey;
	}

	/// <summary>
	/// キャラ詳細: ヘッダーにはキャラの名前を出す
	/// </summary>
	public SceneLabelContentsAsset(bool _isBackButton, CharaData _charaData, TransitParam _transitParam)
	{
		// Does not chain to another constructor, so color stays Normal and isChange and isBackKey
		// stay true.
		SetCharacterLabelData(_charaData, _isBackButton, _transitParam);
	}

	/// <summary>
	/// 詳細表示中のキャラ (ExternalData.getDatailCharaData) の名前と戻り先を設定し直す
	/// </summary>
	public void SetCharacterLabelData(bool _isBackButton, TransitParam _transitParam)
	{
		// Reads the character currently shown in detail from the ExternalData singleton at call
		// time, so it picks up whichever character is set there at that moment.
		SetCharacterLabelData(SingleObject<ExternalData>.instance.getDatailCharaData, _isBackButton, _transitParam);
	}

	void SetCharacterLabelData(CharaData _charaData, bool _isBackButton, TransitParam _transitParam)
	{
		isBackButton = _isBackButton;
		transitParam = _transitParam;
		// Cleared before the null checks. A missing character or unit therefore leaves an empty
		// key instead of the previous character's name.
		langId = string.Empty;
		if (_charaData == null)
		{
			return;
		}
		ExternalData ed = SingleObject<ExternalData>.instance;
		// The unit is looked up with ExternalData's current paramMode, not with a fixed mode.
		Unit unit = ed.GetUnit(_charaData.chara_id, ed.paramMode);
		if (unit != null)
		{
			langId = unit.langId;
		}
	}

	void SetHelp(TransitParamHelp _transitParamHelp)
	{
		// null はヘルプ無し
		transitParamHelp = _transitParamHelp ?? new TransitParamHelp();
		// Always read from the stored object, so a null argument gives the description id of a
		// default TransitParamHelp.
		description_id = transitParamHelp.descriptionId;
	}
}

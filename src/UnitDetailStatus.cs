/*
 * Fills the status section of a unit's detail view from a CharaData: level and max level, the
 * experience gauge, cost, normal and league parameters, range, connect skill count and luck.
 * Initialize must run first because it stores the unit that SetParamFromLevel needs; until then
 * SetParamFromLevel returns without changing anything. Initialize reaches SetParamFromLevel
 * through ColorChangeStatus, so the level label ends up with the level-based text and colors. The
 * callback runs after everything is set. The luck shimmer depends on a flag that a mix transition
 * sets when luck changed.
 */
using UnityEngine;

using Net;

/// <summary>
/// ユニット詳細：ステータス
/// </summary>
public class UnitDetailStatus : MonoBehaviour
{
	/// <summary>
	/// Used for the level label at max level with no limit breaks left, and for the luck label when
	/// luck equals the rare's value in GameConfig.rareLuckValues.
	/// </summary>
	public	static readonly Color		levelMax_Color			= new Color32(255, 239, 55, 255);
	public	static readonly Color		PlusvalueNotMax_Color	= new Color32(0, 255, 255, 255);

	// ========================================================================
	
	public GameObject			unitChakuraGaugePrefab;

	public	UILabel				levelSlash;
	public	UILabel				level;
	public	UILabel				maxLevel;
	
	public	UnitDetailParam		normalParam;								//条件なしの時のパラメーター
	public	UnitDetailParam		leagueParam;								//リーグバトル用のパラメーター
	public	UISprite			luckIcon;
	public	UILabel				luckString;
	public	UILabel				luck;
	public TweenAlpha			LuckTweenAlpha;
	
	public	UILabel				cost;
	public	UILabel				range;
	public	UILabel				connectSkillNumLabel;
	
	public	UnitExp				expGauge;

	public	Transform			unitIconParent;

	/// <summary>
	/// Created from unitChakuraGaugePrefab under unitIconParent on the first Initialize and reused
	/// afterward.
	/// </summary>
	private	UnitChakuraGauge	unitChakura;
	private	Unit				baseUnit;
	/// <summary>
	/// Set by Initialize according to the transition mode; the page-jump mode keeps the value from
	/// the previous call.
	/// </summary>
	private	bool				luckMaxEnabled;

	/// <summary>
	/// Both positions are captured from the level label on the first Initialize, detected by
	/// levelDefaultPosition still being zero.
	/// </summary>
	[HideInInspector]
	public	Vector3				levelDefaultPosition	= Vector3.zero;
	[HideInInspector]
	public	Vector3				levelMaxOnlyPosition	= Vector3.zero;

	/// <summary>
	/// Never changed here, so the shimmer follows luckMaxEnabled alone.
	/// </summary>
	private	bool				tweenEnabled			= true;
	
	// ========================================================================

	public ExternalData ed
	{
		get { return SingleObject<ExternalData>.instance; }
	}

	// ========================================================================

	void Awake(){}

	// ========================================================================

	void Start(){}

	// ========================================================================

	/// <summary>
	/// 初期化
	/// </summary>
	public void Initialize(CharaData _charaData, System.Action _callback)
	{
		if (unitChakura == null)
		{
			unitChakura = ResourceManager.CreateObject<UnitChakuraGauge>(unitChakuraGaugePrefab, unitIconParent);
		}
		
		unitChakura.Initialize(_charaData);
		
		Unit charaUnit							= ed.GetUnit(_charaData.chara_id, ed.paramMode);
		baseUnit								= charaUnit;
		
		// Turns off the gauge's BoxCollider so the gauge takes no clicks here.
		unitChakura.GetComponent<BoxCollider>().enabled = false;

		uint level								= 1;
		if (levelDefaultPosition == Vector3.zero)
		{
			levelDefaultPosition				= this.level.transform.localPosition;
			levelMaxOnlyPosition				= this.level.transform.localPosition;
		}
		
		level									= _charaData.chara_level;
		
		uint levelMax							= charaUnit.GetMaxLevel(_charaData);
		// At or above max level, the label shows a language entry instead of the number.
		string lvText							= level < levelMax ? level.ToString() : ed.GetLanguageData("system_576");
		this.level.text							= lvText;
	
		maxLevel.text							= levelMax.ToString();
		// At max level the gauge is set full (1 of 1); otherwise it shows chara_exp against GetExp
		// for the current level.
		if (level >= levelMax)
		{
			expGauge.Initialize(1, 1);
		}
		else
		{
			expGauge.Initialize((int)_charaData.chara_exp, charaUnit.GetExp(level));
		}
		
		ed.SetUnitCost(cost, charaUnit, _charaData);

		//ステータス
		normalParam.SetParamData(charaUnit, _charaData);
		leagueParam.SetParamData(charaUnit, _charaData);
		


		CircleData circle						= ed.GetCircleData(charaUnit.circleNormalId);
		// Shows a dash when there is no circle data or the unit can't battle.
		range.text = (circle != null && charaUnit.CanBattle) ? ed.GetLanguageData(circle.langId) : "-";
		if (connectSkillNumLabel)
		{
			connectSkillNumLabel.text				= baseUnit.connectSkillCount.ToString();
		}
		// Rewrites the level label, cost and parameters through SetParamFromLevel and colors the
		// luck label.
		ColorChangeStatus(_charaData, level, charaUnit);
		
		
		// Luck below 1 is shown as 1.
		luck.text								= _charaData.luck >= 1 ? _charaData.luck.ToString(): "1";
		luck.color								= Color.white;
		luckIcon.color							= Color.white;
		luckString.color						= Color.white;
		switch (ed.transitParam.to)
		{
		case (int)TransitMode.UnitDetail_Status_Mix:	// 合成強化
			bool isMaxLuck;
			var mixResult						= ed.mixResultData;
			var oldCharaData					= mixResult.oldCharaData;
			var newCharaData					= mixResult.newCharaData;
			
			// Luck counts as changed only when both old and new data exist and their luck values
			// differ.
			if (oldCharaData != null && newCharaData != null && oldCharaData.luck != newCharaData.luck)
			{
				isMaxLuck						= true;
			}
			else
			{
				isMaxLuck						= false;
			}
			
			luckMaxEnabled							= isMaxLuck;
			break;
		
		// Shows a gray dash and leaves luckMaxEnabled as it was.
		case (int)TransitMode.UnitDetail_StatusPageJump:
			luck.text							= "-";							//図鑑の場合幸運が0になるのを防ぐ
			luck.color							= Color.gray;
			luckIcon.color						= Color.gray;
			luckString.color					= Color.gray;
			break;
		
		default:
			luckMaxEnabled						= false;
			break;
		}

		//幸運MAX時きらめき処理
		LuckTweenAlpha.enabled					= tweenEnabled && luckMaxEnabled;
		// Called synchronously at the end, so it needs a non-null callback.
		_callback.Invoke();
	}

	// ========================================================================

	/// <summary>
	/// ユニットパラメータを指定のレベルベースで表示
	/// </summary>
	public void SetParamFromLevel(CharaData _charaData, uint _level)
	{
		// Returns if Initialize has not yet stored a unit.
		if (baseUnit == null)	return;
		
		bool levelMax							= (_level >= baseUnit.GetMaxLevel(_charaData));
		// True when exLimitMax minus exlimit_count is above zero, that is, while limit breaks
		// remain.
		bool isMaxbreakMax						= baseUnit.exLimitMax - _charaData.exlimit_count > 0;
		
		levelSlash.enabled						= true;
		maxLevel.enabled						= true;
		// Restores the two-label layout first, so the single-label layout below lasts only while
		// its condition holds.
		level.transform.localPosition			= levelDefaultPosition;
		
		level.text								= _level.ToString();
		ed.SetUnitCost(cost, baseUnit, _charaData);
		
		if (levelMax)
		{
			if (isMaxbreakMax == false)
			{
				// The word replaces the number only when no limit breaks remain.
				level.text						= ed.GetLanguageData("system_576");
			}
			//MAX、LV表記をLVMAXのLV部分にかぶせる
			if (_level == 1)
			{
				levelSlash.enabled				= false;
				maxLevel.enabled				= false;
				level.transform.localPosition	= levelMaxOnlyPosition;
			}
		}
		
		// Fetches the unit again for the current paramMode rather than reusing baseUnit.
		Unit unit								= ed.GetUnit(baseUnit.id, ed.paramMode);
		normalParam.SetParamData(unit, _level, _charaData);
		leagueParam.SetParamData(unit, _level, _charaData);
		
		bool isExlimited					= false;
		if (_charaData.exlimit_count > 0)
		{
			isExlimited						= true;
		}
		
		// Limit-broken units get their colors from UnitDetailInfo; the slash is passed true and
		// the two numbers false.
		if (isExlimited)
		{
			UnitDetailInfo.ColorChangeCharacStatus_ExLimit(_charaData, levelSlash, true);
			UnitDetailInfo.ColorChangeCharacStatus_ExLimit(_charaData, level, false);
			UnitDetailInfo.ColorChangeCharacStatus_ExLimit(_charaData, maxLevel, false);
		}
		else
		{
			levelSlash.color					= Color.white;
			maxLevel.color						= Color.white;
			// Gold only at max level with no limit breaks left; white otherwise.
			level.color							= levelMax && isMaxbreakMax == false ? levelMax_Color : Color.white;
		}
	}

	// ========================================================================

	/// <summary>
	/// ステータス各パラメータの横に出る増分の色変化
	/// </summary>
	public void ColorChangeStatus(CharaData _charaData, uint _afterLavel, Unit _unit)
	{
		SetParamFromLevel(_charaData, _afterLavel);
		
		// Compares as strings, so luck matches when its text equals the text of the rare's entry
		// in GameConfig.rareLuckValues.
		luck.color								= _charaData.luck.ToString() == GameConfig.rareLuckValues[_unit.rare].ToString() ? levelMax_Color : Color.white;
	}
}

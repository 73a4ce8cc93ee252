/*
 * Pairs an optional scene transition with help menu ids or a description id and derives which kind
 * of help button to show. Unset help ids are -1 and an unset description id is 0, and
 * helpButton_state reads those markers.
 */
using UnityEngine;

/// <summary>
/// シーン遷移時に使用するパラメータ
/// </summary>
public class TransitParamHelp
{
	/// <summary>
	/// 遷移パラメータ情報
	/// </summary>
	public TransitParam		transitParam;
	/// <summary>
	/// 遷移先ヘルプメニューのメイン番号
	/// </summary>
	public int				helpMaineId	;
	/// <summary>
	/// 遷移先ヘルプメニューの番号
	/// </summary>
	public int				helpSubId	;
	/// <summary>
	/// 説明文ID
	/// </summary>
	public int				descriptionId;


	/// <summary>
	/// コンストラクタ
	/// </summary>
	public TransitParamHelp (){
		transitParam  = null;
		helpMaineId   = -1;
		helpSubId	  = -1;

		descriptionId = 0;
	}

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public TransitParamHelp (int _descriptionId )
	{
		transitParam  = null;
		helpMaineId   = -1;
		helpSubId	  = -1;
		descriptionId = _descriptionId;
	}

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public TransitParamHelp(int _helpMaineId, int _helpSubId){
		transitParam  = null;
		helpMaineId   = _helpMaineId;
		helpSubId	  = _helpSubId;

		descriptionId = 0;
	}

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public TransitParamHelp(SceneList _scene		, TransitMode _to ,
							int _helpMaineId	= -1, int _helpSubId = -1,
							int _descriptionId	= 0 )
	{
		// The default constructor supplies zero mode and type, and the scene default is then
		// overwritten.
		transitParam = new TransitParam ();
		transitParam.scene = EnumExtensions.ToStringFromEnum(_scene);
		transitParam.to = (uint)_to;
		transitParam.data = 0;
		helpMaineId   = _helpMaineId;
		helpSubId	  = _helpSubId;
		descriptionId = _descriptionId;
	}

	/// <summary>
	/// ヘルプボタン状態
	/// </summary>
	public TransitModeParamData.HelpType helpButton_state {
		get{
			// Both help ids must be set; this case wins even when a description id is also set.
			if (helpMaineId > -1 && helpSubId > -1) {
				return TransitModeParamData.HelpType.Help;
			}

			// Only positive description ids count, so 0 or a negative id falls through to Non.
			if (descriptionId > 0) {
				return TransitModeParamData.HelpType.Description;
			}

			return TransitModeParamData.HelpType.Non;
		}
	}
}

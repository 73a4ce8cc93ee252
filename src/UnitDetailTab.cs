/*
 * Renders one tab of the unit detail view in one of two looks. SetActive picks the active look,
 * with label, frame and background at the origin and an orange background, or the passive look,
 * with all three moved down by ACTIVE_OFFSET_Y and a green background. Depth places the label and
 * frame one level above the background.
 */
using UnityEngine;

/// <summary>
/// ユニット詳細タブ用スクリプト
/// </summary>
public class UnitDetailTab : MonoBehaviour
{
	public	const string			ACTIVE_COLOR_TRUE				= "#993300";	//オレンジ色
	public	const string			ACTIVE_COLOR_FALSE				= "#557733";	//黄緑色
	/// <summary>
	/// Passive tabs move down 5 units; active tabs sit at the origin.
	/// </summary>
	public	const int				ACTIVE_OFFSET_Y					= -5;			//アクティブ状態でのオフセットY値
	
	public	UISprite				frame;					//フレーム
	public	UISprite				bg;						//フレーム1つ後の背景
	public	UILabel					label;					//表示ラベル
	
	/// <summary>
	/// アクティブ状態・パッシブ状態に切り替えます
	/// </summary>
	public void SetActive(bool _isActive)
	{
		if (_isActive)
		{
			Active();
		}
		else
		{
			Passive();
		}
	}
	
	/// <summary>
	/// アクティブ状態に
	/// </summary>
	private void Active()
	{
		label.transform.localPosition	= Vector2.zero;
		frame.transform.localPosition	= Vector2.zero;
		bg.transform.localPosition		= Vector2.zero;
		
		Color	_color;
		// The color strings are parsed again on every switch.
		ColorUtility.TryParseHtmlString(ACTIVE_COLOR_TRUE, out _color);
		bg.color							= _color;
	}
	
	/// <summary>
	/// パッシブ状態に
	/// </summary>
	private void Passive()
	{
		label.transform.localPosition	= new Vector3(0, ACTIVE_OFFSET_Y);
		frame.transform.localPosition	= new Vector3(0, ACTIVE_OFFSET_Y);
		bg.transform.localPosition		= new Vector3(0, ACTIVE_OFFSET_Y);
		
		Color	_color;
		ColorUtility.TryParseHtmlString(ACTIVE_COLOR_FALSE, out _color);
		bg.color							= _color;
	}
	
	/// <summary>
	/// タブ全体の深度を決める
	/// </summary>
	public void Depth(int depth)
	{
		// Label and frame share depth+1, so the background always draws beneath them. Example:
		// depth 10 gives 11, 11 and 10.
		label.depth							= depth + 1;
		frame.depth							= depth + 1;
		bg.depth							= depth;
	}
}

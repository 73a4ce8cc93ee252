/*
 * Shows one material character in the help list: SetMaterial looks up the unit in Normal battle
 * mode and fills the icon and localized name, and GetUIWidget returns the background widget that
 * sets the row height.
 */
using UnityEngine;

/// <summary>
/// ヘルプ表示(素材の入手先の説明)に並べる素材キャラ
/// キャラのアイコンと名前を出す。縦並べの大きさは背景ウィジェットで決まる。
/// </summary>
public class DescriptionEvolveMaterial : MonoBehaviour
{
	public UIWidget baseWidget;

	public UnitIconBase unitIcon;

	public UILabel nameLabel;

	private ExternalData ed { get { return SingleObject<ExternalData>.instance; } }

	public void SetMaterial( uint _charaId )
	{
		Unit unit = ed.GetUnit( _charaId, GameConfig.BattleMode.Normal );
		// An unknown ID only blanks the name; the icon keeps whatever it showed before.
		if( unit == null ) {
			nameLabel.text = string.Empty;
			return;
		}
		unitIcon.EditUnitData( unit );
		nameLabel.text = ed.GetLanguageData( unit.langId );
	}

	public UIWidget GetUIWidget()
	{
		return baseWidget;
	}
}

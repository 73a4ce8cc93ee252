/*
 * Shows one team button's number, counted from 1 via teamIndex, and its member count, drawn red
 * when the count is 0, along with the selection highlight.
 */
using UnityEngine;

public class TowerChangeTeamButton : MonoBehaviour {
	public int teamIndex;
	public UILabel teamNoLabel;
	public UILabel teamNumLabel;
	public UILabel teamMaxLabel;
	public UISprite teamSelectSprite;
	
	public void SetTeamNum( int num, bool isSelected ) {
		Color color = num == 0 ? Color.red : Color.black;
		teamNoLabel.text = string.Format( SingleObject< ExternalData >.instance.GetLanguageData( "common_name_564" ), ( teamIndex + 1 ).ToString() );
		teamNumLabel.color = color;
		teamNumLabel.text = num.ToString();
		teamSelectSprite.enabled = isSelected;
	}
}

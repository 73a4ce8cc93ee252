/*
 * One row of a league result breakdown; SetState writes the given title and value text into its
 * two labels.
 */
using UnityEngine;

/// <summary>
/// リーグ結果の内訳の1行: 項目名と値
/// </summary>
public class LeagueResultDetailItem : MonoBehaviour
{
	public UILabel titleLabel;
	public UILabel valueLabel;

	public void SetState(string _title, string _value)
	{
		titleLabel.text = _title;
		valueLabel.text = _value;
	}
}

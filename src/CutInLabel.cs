using UnityEngine;

/// <summary>
/// スキル・奥義のカットインで技名を出すラベル
/// </summary>
public class CutInLabel : MonoBehaviour
{
	public UILabel label;
}

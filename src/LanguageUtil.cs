using UnityEngine;

/// <summary>
/// 文言を表示する部品の基底クラス: ExternalData (文言データ) への近道を持つ
/// </summary>
public class LanguageUtil : MonoBehaviour
{
	/// <summary>For quick access to EXTERNAL DATA.</summary>
	public ExternalData ed { get { return SingleObject<ExternalData>.instance; } }
}

using UnityEngine;

/// <summary>
/// 文言を表示する部品の基底クラス: ExternalData (文言データ) への近道を持つ
/// </summary>
public class LanguageUtil : MonoBehaviour
{
	/// <summary>For quick access to EXTERNAL DATA.</summary>
	public ExternalData ed { get { return SingleObject<ExternalData>.instance; } }
	public UIManager um { get { return SingleObject<UIManager>.instance; } }
	public SceneManager sm { get { return SingleObject<SceneManager>.instance; } }
	public CommonManager cm { get { return SingleObject<CommonManager>.instance; } }

	/// <summary>
	/// タップの UI 効果音を鳴らす
	/// </summary>
	public void SE() {
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, ed.getSEVolume);
	}
}

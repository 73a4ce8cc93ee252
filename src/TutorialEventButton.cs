using UnityEngine;

/// <summary>
/// チュートリアルを進めるボタン
/// チュートリアル中に押されると次のイベントへ進める。同じ手順で二度進めないよう、進めた手順
/// (ExternalData.tutorialIndex)を覚えておく。手順の番号は進行度ごとに 0 から振り直されるので、
/// 進行度の区切り(チュートリアル終了イベント)で Reset する。
/// </summary>
public class TutorialEventButton : MonoBehaviour
{
	private static int playedIndex = -1;

	public static void Reset()
	{
		playedIndex = -1;
	}

	void OnClick()
	{
		if( !SingleObject<TutorialManager>.isInstance ) {
			return;
		}
		TutorialManager tm = SingleObject<TutorialManager>.instance;
		if( tm.tutorialState != TutorialManager.TutorialState.Play ) {
			return;
		}

		// A tap while the message window is still opening is refused by the step and is not counted.
		int index = SingleObject<ExternalData>.instance.tutorialIndex;
		if( index == playedIndex || tm.tpm == null || !tm.tpm.isTouchEvent() ) {
			return;
		}
		playedIndex = index;

		tm.PlayNextEvent();
	}
}

using System.Collections;
using UnityEngine;

/// <summary>
/// ブートシーン (SceneBoot) のマネージャー。アプリの最初と、通信エラーなどでやり直す時に読まれる。
/// プロジェクトが持つ共通マネージャーを立ち上げ、スタートアップ通信をしてからホームへ進む。
/// </summary>
public class BootPageManager : ManagerPageBase
{
	public override void Awake()
	{
		base.Awake();
		SetParam(SceneList.SceneBoot);
	}

	private IEnumerator Start()
	{
		// 端末に保存したユーザー情報を読む (無ければ新しく作る)
		ed.userInfo = ed.userInfo.Load();
		// ダウンローダーの代わりにマスターデータと翻訳文字列を読む
		ed.LoadMasterData();

		// 全許可 / プレバトル >>> コモン の順に立ち上げる (すでにあれば作らない)
		ProjectManager pm = SingleObject<ProjectManager>.instance;
		pm.CreateCommonManager();
		pm.CreateSystemTextManager();
		pm.CreatePurchaseManager();
		pm.CreateTutorialManager();
		pm.CreateCriAudioManager();
		pm.CreateWebviewManager();

		while (!SceneManager.isInitializeCommon)
		{
			yield return null;
		}

		nm.StartUp(res => {
			// 失敗時はエラーダイアログからブートをやり直す
			if (NetworkManager.IsStartUpConflictResponseOk((StatusCode)res.status_code))
			{
				sm.LoadScene(SceneList.SceneHome, TransitMode.Home_Home);
			}
		});
	}
}

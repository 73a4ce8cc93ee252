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
		// 再起動では前のセッションの状態 (マッチング・リーグの編成・戦闘モード・結果・選択) を捨てる
		ed.RestartExternalDataInfo();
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
		// 常駐のチュートリアルマネージャーは前の状態を持ち越さず、プレイヤーの記録の進行度に従う
		SingleObject<TutorialManager>.instance.tutorialState = TutorialManager.TutorialState.None;
		if (SingleObject<TutorialManager>.instance.tpm != null) SingleObject<TutorialManager>.instance.CloseTutorialEvent();
		pm.CreateCriAudioManager();
		pm.CreateWebviewManager();

		while (!SceneManager.isInitializeCommon)
		{
			yield return null;
		}

		Connect();
	}

	/// <summary>
	/// 認証 (プレイヤー ID と ssid) >>> スタートアップ >>> プレイヤー >>> 日付 の順に通信してホームへ進む。
	/// 失敗時はエラーダイアログからブートをやり直す
	/// </summary>
	private void Connect()
	{
		nm.Auth(auth => {
			if (!NetworkManager.IsStartUpConflictResponseOk((StatusCode)auth.status_code)) { return; }
			nm.StartUp(res => {
				if (!NetworkManager.IsStartUpConflictResponseOk((StatusCode)res.status_code)) { return; }
				nm.Player(player => {
					if (!NetworkManager.IsStartUpConflictResponseOk((StatusCode)player.status_code)) { return; }
					nm.Date(date => {
						if (NetworkManager.IsStartUpConflictResponseOk((StatusCode)date.status_code))
						{
							// タイトルと同じく、今日のログインを数えたのでアクセス日を今日にする (ホームへの遷移で日付変更にしない)
							ed.userInfo.SetLastAccessDay();
							sm.LoadScene(SceneList.SceneHome, TransitMode.Home_Home);
						}
					});
				});
			});
		});
	}

	/// <summary>
	/// エラーダイアログからのやり直しは同じシーン・同じ遷移なのでページが開き直されるだけ: 通信からやり直す
	/// </summary>
	public override void TransitPage(TransitMode _transitMode)
	{
		base.TransitPage(_transitMode);
		if (_transitMode == TransitMode.Boot_Top)
		{
			Connect();
		}
	}
}

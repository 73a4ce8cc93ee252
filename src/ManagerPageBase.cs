/*
 * Base for a scene's page manager. It registers itself with SceneManager under the scene's name,
 * keeps the scene's pages and switches them between transit modes. TransitPage records the mode
 * and lets PageList close pages leaving the mode before opening those entering it. The IsAll
 * checks let callers wait for pages and tweens to finish.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 各シーンのページマネージャーの基底クラス
/// シーンのルートに置かれ、SetParam でシーン名を名乗って SceneManager にキャッシュされる。
/// TransitPage で遷移モードを切り替えると、そのモードのページだけが開く。
/// </summary>
public partial class ManagerPageBase : MonoBehaviour
{
	/// <summary>
	/// シーンが持つページの一覧
	/// </summary>
	public class PageList : List<PageBase>
	{
		public void AddPage(PageBase _page) {
			Add(_page);
		}

		/// <summary>
		/// 遷移モードを全ページに伝える。閉じるページの End を先に、開くページ(と開いたまま Start し直すページ)の Start を後に呼ぶ。
		/// </summary>
		public void TransitPage(TransitMode _transitMode) {
			// 途中でページが追加されても良いようにコピーしてから回す
			PageBase[] list = ToArray();
			foreach (PageBase page in list) {
				// First pass closes: it touches only pages that are on now and off in the new
				// mode.
				if (page.isOn && !page.isOnTransitMode(_transitMode)) {
					page.SetTransitMode(_transitMode);
				}
			}
			foreach (PageBase page in list) {
				// Second pass opens: it skips pages already on that stay on, unless
				// isStartOnEachMode asks them to start again.
				if ((!page.isOn || page.isStartOnEachMode) && page.isOnTransitMode(_transitMode)) {
					page.SetTransitMode(_transitMode);
				}
			}
		}

		public void Update() {
			PageBase[] list = ToArray();
			foreach (PageBase page in list) {
				page.Update();
			}
		}

		/// <summary>
		/// 指定モードで閉じるページが全て閉じ終わったか
		/// </summary>
		public bool IsAllPageOut(TransitMode _transitMode) {
			foreach (PageBase page in this) {
				// Pages that stay on in the mode are ignored here; every other page must have
				// finished going out.
				if (!page.isOnTransitMode(_transitMode) && !page.isPageOut) {
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// 開いているページが全て開き終わったか
		/// </summary>
		public bool IsAllPageIn() {
			foreach (PageBase page in this) {
				// Pages that are off do not hold this up.
				if (page.isOn && !page.isPageIn) {
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// 動いている演出が一つも無いか
		/// </summary>
		public bool IsAllTweenDeactive() {
			foreach (PageBase page in this) {
				if (page.isTweenActive()) {
					return false;
				}
			}
			return true;
		}
	}

	/// <summary>シーンのカメラ(入力の仮想解像度を持つ)</summary>
	public Camera mainCamera;

	public PageList pages = new PageList();

	/// <summary>現在の遷移モード</summary>
	public TransitMode transitMode = TransitMode.Transit_NONE;

	/// <summary>このシーンで辿った遷移モード</summary>
	public Stack<TransitMode> transitStacks = new Stack<TransitMode>();

	/// <summary>最初のページが開いたか</summary>
	public bool isReady = false;

	public ExternalData ed { get { return ExternalData.instance; } }
	public NetworkManager nm { get { return NetworkManager.instance; } }
	public SceneManager sm { get { return SceneManager.instance; } }
	public CommonManager cm { get { return CommonManager.instance; } }
	public SystemTextManager stm { get { return SystemTextManager.instance; } }
	public AudioManager am { get { return AudioManager.instance; } }
	public ResourceManager rm { get { return ResourceManager.instance; } }

	public virtual void Awake() {
		// シーンを単体で起動した時も SceneManager(と ProjectManager)を立ち上げる
		if (!SceneManager.isInstance) {
			SingleObject<SceneManager>.SetInstance();
		}
	}

	protected virtual void Update() {
		pages.Update();
	}

	/// <summary>
	/// シーン名を名乗り、SceneManager にシーンキャッシュとして登録する
	/// </summary>
	public void SetParam(SceneList _scene) {
		// The name set here is what CheckStartTransitMode compares against, so SetParam must run
		// first.
		name = _scene.ToStringFromEnum();
		sm.SetSceneObject(this);
	}

	/// <summary>
	/// ページを遷移する
	/// </summary>
	public virtual void TransitPage(TransitMode _transitMode) {
		transitMode = _transitMode;
		// Every mode is pushed, including repeats of the current one; nothing here pops the stack.
		transitStacks.Push(_transitMode);
		pages.TransitPage(_transitMode);
	}

	/// <summary>
	/// 開いているページが全て開き終わったか
	/// </summary>
	public bool IsAllPageIn() {
		return pages.IsAllPageIn();
	}

	/// <summary>
	/// 開始モードを決める。遷移パラメータがこのシーン宛てならそのモード、でなければ _default。
	/// </summary>
	public TransitMode CheckStartTransitMode(TransitMode _default, TransitParam _param) {
		// For example, a param whose scene equals this name and whose to is non-zero starts in
		// that mode; a param for another scene, or with to 0, falls back to _default.
		if (_param != null && _param.scene == name && _param.to != 0) {
			return (TransitMode)_param.to;
		}
		return _default;
	}
}

using UnityEngine;

/// <summary>
/// 1ページ分の基底クラス
/// ManagerPageBase の遷移モードが自分のモードの間だけ root を表示し、開閉を Tween で演出する。
/// </summary>
public partial class PageBase
{
	/// <summary>このページを持つページマネージャー</summary>
	public ManagerPageBase mpb;
	/// <summary>ページのルート(null のページは表示を持たずモードだけを追う)</summary>
	public Transform root;
	/// <summary>ルート以下の開閉演出</summary>
	public Tween[] tweens;

	/// <summary>現在の遷移モードでこのページが開いているか</summary>
	public bool isOn = false;
	/// <summary>直前の Update から isOn が変わったか</summary>
	public bool isOnChanged = false;
	/// <summary>直前の Update から isTweensOn() が変わったか</summary>
	public bool isTweensOnChanged = false;

	/// <summary>直前の Update の isTweensOn()</summary>
	protected bool prevTween = false;
	bool prevOn = false;

	public CommonManager cm { get { return CommonManager.instance; } }

	public PageBase(ManagerPageBase _mpb, Transform _root) {
		mpb = _mpb;
		root = _root;
		if (root != null) {
			tweens = root.GetComponentsInChildren<Tween>(true);
			// 閉じた状態から始める
			root.gameObject.SetActive(false);
		}
	}

	/// <summary>ページが開いた時に呼ばれる</summary>
	public virtual void Start() {
	}

	/// <summary>ページが閉じた時に呼ばれる</summary>
	public virtual void End() {
	}

	/// <summary>
	/// 毎フレーム、開いていないページも含めて呼ばれる。
	/// isOnChanged と isTweensOnChanged はここで更新されるので、継承先は base.Update() の後に見ること。
	/// </summary>
	public virtual void Update() {
		isOnChanged = (isOn != prevOn);
		prevOn = isOn;

		bool tweensOn = isTweensOn();
		isTweensOnChanged = (tweensOn != prevTween);
		prevTween = tweensOn;

		// 閉じる演出が終わったらルートを非表示にする
		if (root != null && !isOn && !tweensOn && root.gameObject.activeSelf) {
			root.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// ページ切り替えの際に、このページを開くモードかを返して下さい。
	/// </summary>
	public virtual bool isOnTransitMode(TransitMode transitMode) {
		return false;
	}

	/// <summary>開いたまま遷移モードが変わった時も Start を呼び直すページか(タブの選択を追うヘッダーなど)</summary>
	public virtual bool isStartOnEachMode {
		get { return false; }
	}

	/// <summary>
	/// 開閉が切り替わった。演出は最初から再生し直す。
	/// </summary>
	protected virtual void OnChange(bool isOn) {
		this.isOn = isOn;
		if (tweens != null) {
			foreach (Tween tween in tweens) {
				if (isOn) {
					tween.SetStartIn(tween.type);
				} else {
					tween.SetStartOut(tween.type);
				}
			}
		}
	}

	/// <summary>
	/// 遷移モードを受け取り、開閉が変わる時だけ OnChange と Start / End を呼ぶ。開いたままなら Start だけを呼び直す。
	/// </summary>
	public void SetTransitMode(TransitMode transitMode) {
		bool on = isOnTransitMode(transitMode);
		if (on == isOn) {
			if (on) {
				Start();
			}
			return;
		}
		if (on && root != null) {
			root.gameObject.SetActive(true);
		}
		OnChange(on);
		if (on) {
			Start();
		} else {
			End();
		}
	}

	/// <summary>開いている、または閉じる演出がまだ残っているか</summary>
	public bool isTweensOn() {
		if (isOn) {
			return true;
		}
		if (tweens != null) {
			foreach (Tween tween in tweens) {
				if (tween.isOn || tween.getPhase > 0f) {
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>演出が動いているか</summary>
	public bool isTweenActive() {
		if (tweens != null) {
			foreach (Tween tween in tweens) {
				if (tween.IsActive) {
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>開いていて、開く演出が終わったか</summary>
	public bool isPageIn {
		get { return isOn && !isTweenActive(); }
	}

	/// <summary>閉じていて、閉じる演出が終わったか</summary>
	public bool isPageOut {
		get { return !isOn && !isTweenActive(); }
	}
}

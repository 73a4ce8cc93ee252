/*
 * Reads the left mouse button or first touch once per frame and turns it into one action, a
 * position and a per-frame delta. Create makes a single instance that survives scene loads. SetVR
 * supplies the VirtualResolution that maps raw positions; without one, raw screen pixels are used.
 */
using UnityEngine;

/// <summary>
/// タッチ入力マネージャー
/// 毎フレーム、1本目のタッチ(マウスの左ボタン)の状態と位置を仮想解像度の座標で保持する。
/// </summary>
public class InputManager : MonoBehaviour
{
	public enum TouchAction {
		None,	//!< 触れていない
		Touch,	//!< 触れた瞬間
		Hold,	//!< 触れたまま止まっている
		Move,	//!< 触れたまま動いた
		End,	//!< 離した瞬間
	}

	static InputManager _instance;

	/// <summary>無い時は null</summary>
	public static InputManager getInstance {
		get { return _instance; }
	}

	VirtualResolution vr;

	public TouchAction Action { get; private set; }
	/// <summary>タッチ位置(仮想座標、左下原点)</summary>
	public Vector2 TouchPos { get; private set; }
	/// <summary>前フレームからの移動量</summary>
	public Vector2 Move { get; private set; }

	/// <summary>タッチ位置(仮想画面の中心原点)</summary>
	public Vector2 TouchPos_Center {
		get {
			Vector2 half = (vr != null) ? vr.virtualHalfScreen : new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
			return TouchPos - half;
		}
	}

	public static void Create() {
		if (_instance != null) {
			return;
		}
		GameObject go = new GameObject("InputManager");
		_instance = go.AddComponent<InputManager>();
		DontDestroyOnLoad(go);
	}

	public static void Delete() {
		if (_instance != null) {
			Destroy(_instance.gameObject);
		}
		// Cleared even when no instance existed; OnDestroy also clears it when the object is
		// destroyed some other way.
		_instance = null;
	}

	/// <summary>座標変換に使う仮想解像度を設定する</summary>
	public void SetVR(VirtualResolution _vr) {
		vr = _vr;
	}

	/// <summary>まだ仮想解像度が無い時だけ設定する</summary>
	public void SetVRIsNull(VirtualResolution _vr) {
		if (vr == null) {
			vr = _vr;
		}
	}

	public bool isTouch_None() {
		return Action == TouchAction.None;
	}

	void Update() {
		Vector2 pos = (vr != null) ? (Vector2)vr.GetMousePosition(Input.mousePosition) : (Vector2)Input.mousePosition;
		if (Input.GetMouseButtonDown(0)) {
			Action = TouchAction.Touch;
			Move = Vector2.zero;
		} else if (Input.GetMouseButton(0)) {
			// TouchPos still holds last frame's position here, so moving from (100, 200) to (103,
			// 200) gives Move (3, 0) and the action Move.
			Move = pos - TouchPos;
			Action = (Move == Vector2.zero) ? TouchAction.Hold : TouchAction.Move;
		} else if (Input.GetMouseButtonUp(0)) {
			Move = pos - TouchPos;
			Action = TouchAction.End;
		} else {
			Action = TouchAction.None;
			Move = Vector2.zero;
		}
		// Updated every frame, touching or not, so the first held frame measures from where the
		// press began.
		TouchPos = pos;
	}

	void OnDestroy() {
		if (_instance == this) {
			_instance = null;
		}
	}
}

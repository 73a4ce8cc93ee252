/*
 * Fits a fixed-size virtual screen inside the real one and converts positions into its
 * coordinates, with the origin at the bottom left. Both conversions use the centre of the screen
 * as the shared reference point. Subclasses may report a different integer size.
 */
using UnityEngine;

/// <summary>
/// 仮想解像度
/// virtualWidth x virtualHeight の仮想画面が実画面に丸ごと収まるように合わせ、
/// 画面座標やワールド座標を仮想画面の座標(左下原点)に変換する。
/// </summary>
public class VirtualResolution : MonoBehaviour, IVirtualResolution
{
	public float virtualWidth = 1000f;
	public float virtualHeight = 1700f;

	public virtual int VirtualWidthInt { get { return (int)virtualWidth; } }
	public virtual int VirtualHeightInt { get { return (int)virtualHeight; } }

	/// <summary>仮想画面の半分の大きさ(中心の座標)</summary>
	public Vector2 virtualHalfScreen {
		get { return new Vector2(virtualWidth * 0.5f, virtualHeight * 0.5f); }
	}

	/// <summary>実画面 1 ピクセルあたりの仮想座標の大きさ</summary>
	public float screenToVirtualScale {
		// Taking the larger ratio makes the whole virtual screen fit. For example, 1000x1700 on
		// 1080x1920 gives max(0.926, 0.885) = 0.926 virtual units per pixel.
		get { return Mathf.Max(virtualWidth / Screen.width, virtualHeight / Screen.height); }
	}

	/// <summary>
	/// ワールド座標を仮想座標にする。このオブジェクトのローカル空間を仮想画面の中心原点とみなす。
	/// </summary>
	public Vector3 TransformToVirtual(Vector3 gp) {
		Vector3 local = transform.InverseTransformPoint(gp);
		// The depth is dropped; z is always 0.
		return new Vector3(local.x + virtualWidth * 0.5f, local.y + virtualHeight * 0.5f, 0f);
	}

	/// <summary>
	/// 画面座標(マウス・タッチ位置)を仮想座標にする。画面の中心は仮想画面の中心に合わせる。
	/// </summary>
	public Vector3 GetMousePosition(Vector3 _screenPosition) {
		float scale = screenToVirtualScale;
		return new Vector3(
			(_screenPosition.x - Screen.width * 0.5f) * scale + virtualWidth * 0.5f,
			(_screenPosition.y - Screen.height * 0.5f) * scale + virtualHeight * 0.5f,
			0f);
	}
}

/*
 * Places a map effect texture from EnvEff data and, for moving effects, scrolls its UV rect every
 * frame, wrapping the offsets into 0 to 1.
 */
using UnityEngine;

/// <summary>
/// マップの環境エフェクト（霧・水面の揺らぎなど、テクスチャを流す板）
/// </summary>
public class EnvEffect : MonoBehaviour
{
	public UITexture texture;

	private EnvEff info;
	private Vector2 uvSpeed;

	public EnvEff envEff { get { return info; } }

	/// <summary>配置情報に合わせて置く</summary>
	public void Setup(EnvEff info)
	{
		this.info = info;
		// info.y is negated, so a larger y places the effect lower.
		transform.localPosition = new Vector3(info.x, -info.y, 0.0f);
		// scale is a percentage: 150 gives 1.5, and zero or negative falls back to 1.
		float scale = info.scale <= 0 ? 1.0f : info.scale * 0.01f;
		transform.localScale = new Vector3(scale, scale, 1.0f);

		if(!texture) { texture = gameObject.GetComponent<UITexture>(); }
		if(texture) {
			texture.SetDimensions(Mathf.Max(texture.minWidth, info.w), Mathf.Max(texture.minHeight, info.h));
			texture.color = info.color;
			texture.uvRect = new Rect(info.vu * 0.01f, info.vv * 0.01f, 1.0f, 1.0f);
		}
		// Moving effects scroll their texture by mtx, mty per second (in 1/100 of the texture).
		uvSpeed = info.isMove ? new Vector2(info.mtx, info.mty) * 0.01f : Vector2.zero;
	}

	void Update()
	{
		if(info == null || !texture || uvSpeed == Vector2.zero) { return; }
		Rect r = texture.uvRect;
		// Mathf.Repeat wraps the offset, so 0.95 plus 0.1 becomes 0.05 and the value stays bounded
		// over long runs.
		r.x = Mathf.Repeat(r.x + uvSpeed.x * Time.deltaTime, 1.0f);
		r.y = Mathf.Repeat(r.y + uvSpeed.y * Time.deltaTime, 1.0f);
		texture.uvRect = r;
	}
}

/*
 * Drives a life bar and its labels toward the life held in an EntangledInt, easing the bar each
 * frame. SetLife binds the values and snaps the bar. Simulate adds a preview change that shows at
 * once and is taken back as the real life catches up. SetMinLife sets a floor for both bar and
 * text.
 */
using UnityEngine;

/// <summary>
/// チーム（またはボス）の体力ゲージ
/// 表示は実際の体力へ時間をかけて追いつき、先に見せたダメージ（Simulate）は実際の変化と相殺する
/// </summary>
public class LifeGaugeAnimator : MonoBehaviour
{
	/// <summary>1秒で動く割合</summary>
	private const float cSpeed = 2.0f;

	public UISprite bar;
	public UILabel lifeLabel;
	public UILabel maxLabel;
	/// <summary>残りのゲージ数（ボスの数）</summary>
	public UILabel countLabel;

	protected EntangledInt life;
	protected EntangledInt maxLife;
	private int minLife;
	private int lastLife;
	private int simulated;
	private float view = 1.0f;
	private int barWidth;

	private GameObject _cachedGameObject;
	public GameObject cachedGameObject { get { if(_cachedGameObject == null) { _cachedGameObject = gameObject; } return _cachedGameObject; } }

	public virtual void SetLife(EntangledInt life, EntangledInt maxLife, int restCount, int totalCount)
	{
		this.life = life;
		this.maxLife = maxLife;
		lastLife = life.Value;
		simulated = 0;
		view = Rate(lastLife);
		// The bar's width is captured on the first call only, and later widths scale from it.
		if(bar && barWidth == 0) { barWidth = bar.width; }
		if(countLabel) {
			countLabel.cachedGameObject.SetActive(1 < totalCount);
			countLabel.text = restCount.ToString();
		}
		UpdateView();
	}

	/// <summary>表示する体力の下限</summary>
	public void SetMinLife(int value) { minLife = value; }

	/// <summary>実際の体力より先に変化を見せる</summary>
	public void Simulate(int value) { simulated += value; }

	/// <summary>ゲージの中央のワールド座標</summary>
	public Vector3 GetGlobalBarCenterPoint()
	{
		if(!bar) { return transform.position; }
		return bar.cachedTransform.TransformPoint(bar.localRect.center);
	}

	private float Rate(int value)
	{
		int max = maxLife != null ? maxLife.Value : 0;
		// For example, with max 200, minLife 0 and value 50 the rate is 0.25; a max of 0 or less
		// gives an empty bar instead of a division.
		return max <= 0 ? 0.0f : Mathf.Clamp01((float)Mathf.Max(minLife, value) / max);
	}

	void Update()
	{
		if(life == null) { return; }

		// A real change already shown by Simulate is taken off the preview, so it counts once.
		int d = life.Value - lastLife;
		lastLife = life.Value;
		if(d != 0 && simulated != 0 && (d < 0) == (simulated < 0)) {
			// The preview shrinks toward zero but never crosses it: simulated -30 followed by a
			// real drop of 20 leaves -10, while a drop of 50 leaves 0.
			simulated = d < 0 ? Mathf.Min(0, simulated - d) : Mathf.Max(0, simulated - d);
		}

		// With cSpeed 2, a full bar takes at least half a second to move.
		view = Mathf.MoveTowards(view, Rate(lastLife + simulated), cSpeed * Time.deltaTime);
		UpdateView();
	}

	private void UpdateView()
	{
		int shown = Mathf.Max(minLife, lastLife + simulated);
		if(maxLife != null) { shown = Mathf.Min(shown, maxLife.Value); }
		if(lifeLabel) { lifeLabel.text = Mathf.Max(0, shown).ToString(); }
		if(maxLabel && maxLife != null) { maxLabel.text = maxLife.Value.ToString(); }
		if(bar) { bar.width = Mathf.Max(bar.minWidth, Mathf.RoundToInt(barWidth * view)); }
	}
}

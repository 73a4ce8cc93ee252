/*
 * Base for items floating on the battle map. It holds the sprite, panel, shadow and particle
 * passed to SetResource, and its Update animates them every frame. Update drives a looping bob, a
 * rise between two heights set by SetRiseUp, a fade controlled by SetActive, a separate view blend
 * controlled by SetView and a one-shot rank-up scale. It then writes alpha and positions to the
 * sprite, shadow and particle. Subclasses supply use, turn and hit-test logic. SetDestroy only
 * flags the item; SafeDestroy or Destroy removes its objects.
 */
using UnityEngine;
using GameBattle;
using System;

public abstract class BattleFieldItem : MarkerManager.IMarkerPoint, BattleSpeedIcon.IconAccessor
{
	protected UISprite image;
	protected UIPanel panel;
	protected SpriteEffectController shadow;
	protected GameManager gm;
	/// <summary>
	/// Phase of the bobbing loop in [0, 1], advanced by half a unit per second, so one up-and-down
	/// cycle takes two seconds.
	/// </summary>
	private float lerpT;

	/// <summary>
	/// Height of the sprite above its map point, eased between cOffsetYStart (35) and cOffsetYEnd
	/// (135) as the item rises.
	/// </summary>
	private float offsetY = cOffsetYStart;
	private const float cOffsetYCircle = 5.0f;
	private const float cOffsetYStart = cOffsetYCircle * 7.0f;
	private const float cOffsetYEnd = cOffsetYCircle * 27.0f;

	public Vector2 mapPosition = Vector2.zero;//マップ上の移動に影響する座標
	/// <summary>
	/// Point where the sprite appears: mapPosition (100, 200) with offsetY 35 gives (100, 165).
	/// </summary>
	public Vector2 mapViewPosition { get { return this.mapPosition - (Vector2.up * this.offsetY); } }
	public Vector2 imagePosition { get { return (Vector2)(this.image ? this.image.cachedTransform.position : Vector3.zero); } }
	Vector2 MarkerManager.IMarkerPoint.getMarkerTransPosition { get { return this.imagePosition; } }
	public UIWidget getIcon { get { return this.image; } }

	public abstract void UseItem();
	public abstract bool isUseItem();
	public abstract void TurnUpdate();
	public abstract bool IsHit(Vector2 point);

	/// <summary>
	/// _active is the state the fade has reached and active is the target. While they differ,
	/// Update moves _alpha toward the target at 2 per second, so a full fade takes 0.5 s.
	/// </summary>
	private bool _active = true;
	private bool active = true;
	private float _alpha = 1.0f;

	/// <summary>
	/// SetView blend: _bTime counts from 1 to 0 over 0.3 s while _blend goes from _bFrom to _bTo.
	/// The sprite alpha is _alpha times _blend.
	/// </summary>
	private float _blend = 1.0f;
	private float _bTo = 1.0f;
	private float _bFrom = 0.0f;
	private float _bTime = 0.0f;

	public virtual void Destroy()
	{
		if (this.image)
		{
			MonoBehaviour.Destroy(this.image.cachedGameObject);
		}
		if (this.panel)
		{
			MonoBehaviour.Destroy(this.panel.cachedGameObject);
		}
		if (this.shadow)
		{
			MonoBehaviour.Destroy(this.shadow.cachedGameObject);
		}
		if (this.particle)
		{
			MonoBehaviour.Destroy(this.particle.cachedGameObject);
		}
	}

	protected BattleParticle.CustomParticle riseCP = new BattleParticle.CustomParticle();
	protected BattleParticle.CustomParticle fallCP = new BattleParticle.CustomParticle();

	protected void ResetCustomData()
	{
		this.riseCP.maxDist = cOffsetYStart;
		this.riseCP.minSize = 30.0f;
		this.riseCP.maxSize = 50.0f;
		this.riseCP.minScalar = 0.0f;
		this.riseCP.maxScalar = 3.0f;
		this.riseCP.emitType = BattleParticle.ParticleType.RiseUp;

		this.fallCP.maxDist = 20.0f;
		this.fallCP.minDist = 0.0f;
		this.fallCP.minSize = 25.0f;
		this.fallCP.maxSize = 30.0f;
		this.fallCP.minScalar = 0.0f;
		this.fallCP.maxScalar = 1.5f;
		this.fallCP.alpha = cAlphaFallMulti;
		this.fallCP.emitType = BattleParticle.ParticleType.RiseUp;
	}

	protected const float cAlphaFallMulti = 0.2f;

	public void SetResource(UISprite image, UIPanel panel, SpriteEffectController shadow, Func<BattleParticle> particleCall)
	{
		this.image = image;
		this.panel = panel;
		this.shadow = shadow;
		this.gm = GameManager.instance;
		this.particle = particleCall.Invoke();
		this.ResetCustomData();
	}

	/// <summary>
	/// Recording the old target in _active makes it differ from the new one, which starts the fade
	/// in Update; the call also blends the view back to full.
	/// </summary>
	protected void SetActive(bool enable)
	{
		if (this.active != enable) { this._active = this.active; }
		this.SetView(true);
		this.active = enable;
	}
	protected bool SetActiveCheck(bool enable)
	{
		this.SetActive(enable);
		// True once the fade has finished in the requested direction.
		return !enable ? this._alpha <= 0.0f : 1.0f <= this._alpha;
	}

	public void SetView(bool view)
{
		this._bFrom = this._blend;
		this._bTo = !view ? 0.0f : 1.0f;
		this._bTime = 1.0f;
	}

	/// <summary>
	/// Update runs at once, which advances all animations by one frame. A blend still running from
	/// SetView overwrites the fixed value in that Update.
	/// </summary>
	public void SetViewFix(bool view)
	{
		this._blend = !view ? 0.0f : 1.0f;
		this.Update();
	}

	private bool riseUp = false;
	private float riseT = 0.0f;
	private float _riseT = 0.0f;
	public void SetRiseUp(bool riseUp)
	{
		this.riseUp = riseUp;
	}

	private bool destroy = false;
	public void SetDestroy(bool destroy) { this.destroy = destroy; }
	/// <summary>
	/// Destroys the resources only after SetDestroy(true), and returns the flag either way.
	/// </summary>
	public bool SafeDestroy()
	{
		if (this.destroy)
		{
			this.Destroy();
		}
		return this.destroy;
	}
	public bool IsDestroy() { return this.destroy; }

	private bool rankUp = false;
	private float rankUpT = 0.0f;
	protected void RankUpMotion()
	{
		if (!this.rankUp)
		{
			this.rankUp = true;
			this.rankUpT = 0.0f;
		}
	}
	private const float cRankUpMulTime = 2.0f;
	private const float cRankUpMulScale = 0.5f;

	protected BattleParticle particle;

	private const float cShadowScale = 0.5f;
	private static readonly Vector3 cShadowOffset = Vector3.forward * 100.0f;
	protected virtual void TransUpdate(Vector2 position)
	{
		if (this.image == null) { return; }
		Vector3 p;
		p.x = position.x;
		p.y = -position.y;
		p.z = p.y * this.gm.invHeight * 100.0f;
		this.image.cachedTransform.localPosition = p;
	}

	public virtual void Update()
	{
		if (this.image == null) { return; }

		const float cBlendMulTime = 1.0f / 0.3f;
		const float cCircleMulTime = 0.5f;
		const float cAlphaMulTime = 2.0f;
		const float cRiseUpMulTime = 5.0f;

		var deltaTime = Time.deltaTime;
		this.lerpT = this.lerpT + (deltaTime * cCircleMulTime);
		while (1.0f < this.lerpT) { --this.lerpT; }

		// Moves 5 per second toward 1 while riseUp is set and toward 0 otherwise, so a full rise
		// takes 0.2 s. offsetY is only recomputed when riseT has changed.
		this.riseT = Mathf.Clamp01(this.riseT + ((!this.riseUp ? -1 : 1) * deltaTime * cRiseUpMulTime));
		if (this._riseT != this.riseT)
		{
			this.offsetY = Mathf.Lerp(cOffsetYStart, cOffsetYEnd, GameUtility.EaseOutCubic(this.riseT));
			this._riseT = this.riseT;
		}

		// Alpha from before this frame's fade step; if it was 0, this frame only turns the objects
		// on, and drawing resumes on the next frame.
		var alpha = this._alpha;
		if (this._active != this.active)
		{
			this._alpha = Mathf.Clamp01(this._alpha + ((!this.active ? -1.0f: 1.0f) * deltaTime * cAlphaMulTime));
			if (this._alpha <= 0.0f)
			{
				this.image.cachedGameObject.SetActive(false);
				if (this.shadow) { this.shadow.SetActive(false); }
				this._active = false;
			}
			else
			{
				this.image.cachedGameObject.SetActive(true);
				if (this.shadow) { this.shadow.SetActive(true); }
				if (1.0f <= this._alpha)
				{
					this._active = true;
				}
			}
		}

		if (0.0f < this._bTime)
		{
			this._bTime = Mathf.Max(0.0f, this._bTime - (deltaTime * cBlendMulTime));
			this._blend = this._bTo + ((this._bFrom - this._bTo) * this._bTime);
		}

		if (alpha <= 0.0f) { return; }

		var c = this._alpha * this._blend;
		this.image.alpha = c;
		if (this.shadow)
		{
			var cc = Color.white;
			cc.a = c;
			this.shadow.mulColor = cc;
		}
		if (this.particle)
		{
			if (c <= 0.0f)
			{
				this.particle.Stop();
			}
			else
			{
				this.particle.Play(true);
			}
			if (1.0f <= this.riseT)
			{
				this.particle.customData = this.riseCP;
			}
			else
			{
				this.particle.customData = this.fallCP;
			}
		}

		Vector3 pp;
		if (this.rankUp)
		{
			this.rankUpT = Mathf.Min(this.rankUpT + (deltaTime * cRankUpMulTime), 1.0f);
			this.image.cachedTransform.localScale = GameUtility.RankUpLerpToVec3(this.rankUpT);
			if (1.0f <= this.rankUpT) { this.rankUp = false; }
		}

		pp.x = !GameUtility.mirrorWorld ? this.mapPosition.x : -this.mapPosition.x;
		pp.y = -this.mapPosition.y;
		pp.z = pp.y * this.gm.invHeight * 100.0f;
		const float cOffsetY = cOffsetYCircle;
		var s2 = Mathf.Sin(this.lerpT * (Mathf.PI * 2.0f));
		var newOffset = offsetY + (s2 * cOffsetY);
		if (this.shadow)
		{
			this.shadow.cachedTransform.localPosition = pp + cShadowOffset;
			// The shadow stays on the ground and shrinks as the item rises or bobs up: riseT 1
			// with the bob at its middle gives scale 0.25.
			this.shadow.cachedTransform.localScale = ((Vector3.one * (1.0f - (this.riseT * 0.5f) - (s2 * 0.2f))) * cShadowScale);
		}
		pp.y += newOffset;
		this.image.cachedTransform.localPosition = pp;
		if (this.particle)
		{
			// The emit point lies in the z = 0 plane, while the particle object is placed at the
			// sprite's depth plus 0.1.
			var z = pp.z + 0.1f;
			pp.z = 0.0f;
			this.particle.emitPoint = pp;
			this.particle.cachedTransform.localPosition = Vector3.forward * z;
		}
	}
}

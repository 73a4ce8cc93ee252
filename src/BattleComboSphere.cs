/*
 * Drives a particle burst that flies into a gauge and then reports a value through a callback.
 * Collect creates one tracked particle whose collect point follows the owner unit on each Update
 * until all emission stops, and Destroy then removes it. LostEmit fires an untracked burst that
 * destroys itself when it ends.
 */
using UnityEngine;

public class BattleComboSphere
{
	private int value;
	private BattleParticle bp;
	private System.Func<BattleParticle> bpCall;
	private System.Action<int> catchCall;
	private CharacterUnit owner;
	private GameManager gm;
	private BattleParticle.CustomParticle cp = new BattleParticle.CustomParticle();
	private Vector2 v2 = Vector2.zero;
	
	public BattleComboSphere(System.Func<BattleParticle> bpCall, CharacterUnit owner, System.Action<int> catchCall)
	{
		this.bpCall = bpCall;
		this.owner = owner;
		this.catchCall = catchCall;
		// Destroy here only clears bp, which is still null; the particle settings below are shared
		// by every particle this sphere creates.
		gm = GameManager.instance;

		Destroy();
		cp.emitType = BattleParticle.ParticleType.Splash;
		cp.circleType = BattleParticle.AddCircleType.YUp;
		cp.endScale = 2;
		cp.minDist = 0;
		cp.maxDist = 10;
		cp.minSize = 25;
		cp.maxSize  = 50;
		cp.minScalar = 4;
		cp.maxScalar = 7;
		cp.minWait = 0.0f;	cp.maxWait = 0.1f;
		cp.minTime = 0.5f;	cp.maxTime = 0.55f;
		cp.accelerate = Vector2.zero;
	}

	/// <summary>
	/// 球がゲージに吸い込まれているか
	/// </summary>
	/// <returns><c>true</c> if this instance is collect; otherwise, <c>false</c>.</returns>
	public bool IsCollect()
	{
		// Uses Unity's object-to-bool conversion, so a destroyed particle also counts as not
		// collecting.
		return bp;
	}

	/// <summary>
	/// 回復量とパーティクルを出すUnitを渡して、ゲージに吸い込む
	/// </summary>
	/// <param name="value">Value.</param>
	/// <param name="emitPoint">Emit point.</param>
	public void Collect(int value, Vector2 emitPoint)
	{
		this.value = value;
		if (!bp)
		{
			bp = Create();
			bp.emitPoint = emitPoint;
			// The callback reads this.value when it fires, so a later UpdateValue or a repeated
			// Collect changes the reported amount; a repeated Collect while a particle exists
			// spawns no second one.
			bp.SetCollectCallback(	() => { catchCall(this.value); });
			bp.Play();
			// The owner's position scaled by half the screen height, then passed through
			// SafeFollowConvertToPoint, becomes the point the particles are drawn to.
			v2 = owner.cacheTrans.position * gm.ScreenHeight * 0.5f;
			gm.SafeFollowConvertToPoint(ref v2);
			bp.collectP = v2;
		}
	}

	public void LostEmit(Vector2 emitPoint)
	{
		BattleParticle bp = Create();
		bp.emitPoint = emitPoint;
		bp.Play();
		bp.SetPlayEndDestroy(true);
	}

	private BattleParticle Create()
	{
		BattleParticle bp = bpCall();
		bp.texType = BattleParticle.TextureType.Chakra;
		bp.cachedTransform.localPosition = Vector3.zero;
		bp.cachedTransform.localScale = Vector3.one;
		bp.customData = cp;
		bp.maxEmit = 10;
		bp.stopEmitNum = 1;
		return bp;
	}

	public void UpdateValue(int value)
	{
		this.value = value;
	}

	/// <summary>
	/// パーティクルが消えるまで、Unitの位置を更新し続ける
	/// </summary>
	public void Update()
	{
		if (bp)
		{
			if (!bp.isAllStop())
			{
				v2 = owner.cacheTrans.position * gm.ScreenHeight * 0.5f;
				gm.SafeFollowConvertToPoint(ref v2);
				bp.collectP = v2;
			}
			else
			{
				Destroy();
			}
		}
	}

	public void Destroy()
	{
		if (bp)
		{
			GameObject.Destroy(bp.cachedGameObject);
		}
		bp = null;
	}

}

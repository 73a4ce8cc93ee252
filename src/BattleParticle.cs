/*
 * Runs a lightweight particle effect. Play emits a round of maxEmit particles with a random start
 * offset, speed, size, wait and duration taken from customData, and Update moves them every frame.
 * When every particle of a round is gone, another round is emitted until stopEmitNum rounds have
 * been made, unless looping. If a collect point and a callback are both set, finished particles
 * travel to that point, and the callback fires once after the last round has been collected. One
 * texture is kept statically for sharing until Free unloads it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// バトル用の簡易パーティクル
/// 発生点から粒を出し、回収点があればそこへ集める
/// </summary>
public class BattleParticle : MonoBehaviour
{
	/// <summary>粒の動き方</summary>
	public enum ParticleType
	{
		None,		//!< 発生点に留まる
		Splash,		//!< 周囲へ飛び散る
		Emit,		//!< 発生点から流れ出る
		RiseUp,		//!< 立ち上る
	}

	/// <summary>飛び散る方向の制限</summary>
	public enum AddCircleType
	{
		Circle,		//!< 全方向
		YUp,		//!< 上半分
		YDown,		//!< 下半分
	}

	/// <summary>粒の絵（共有テクスチャを縦に並べたもの）</summary>
	public enum TextureType
	{
		Chakra,
		Flash,
		Dark,
		Fire,
		BlueFlame,
		Clean,
		FireFly,
		Poison,
		Max,
	}

	/// <summary>粒の出し方の設定</summary>
	public class CustomParticle
	{
		public ParticleType emitType = ParticleType.Splash;
		public AddCircleType circleType = AddCircleType.Circle;
		public float endScale = 1.0f;
		public float minDist = 0.0f;
		public float maxDist = 10.0f;
		public float minSize = 10.0f;
		public float maxSize = 20.0f;
		public float minScalar = 1.0f;
		public float maxScalar = 1.0f;
		public float minWait = 0.0f;
		public float maxWait = 0.0f;
		public float minTime = 0.5f;
		public float maxTime = 0.5f;
		public Vector2 accelerate = Vector2.zero;
		/// <summary>粒の不透明度</summary>
		public float alpha = 1.0f;
	}

	private class Particle
	{
		public Vector2 position;
		public Vector2 velocity;
		public float size;
		public float wait;
		public float time;
		/// <summary>
		/// Progress of the particle's own motion from 0 to 1. At 1 it is either removed or starts
		/// collecting.
		/// </summary>
		public float t;
		public bool collected;
	}

	/// <summary>回収にかかる時間（秒）</summary>
	private const float cCollectTime = 0.4f;

	// 粒の絵を共有するテクスチャ
	private static Texture2D gSharedTexture;

	[NonSerialized] public CustomParticle customData = new CustomParticle();
	[NonSerialized] public TextureType texType = TextureType.Chakra;
	[NonSerialized] public Vector2 emitPoint;
	[NonSerialized] public int maxEmit = 1;
	/// <summary>出し終わるまでの回数（0なら Stop まで出し続ける）</summary>
	[NonSerialized] public int stopEmitNum = 1;
	[NonSerialized] public int renderQueue;

	private Vector2? _collectP;
	private Action collectCall;
	private Texture2D texture;
	private List<Particle> particles = new List<Particle>();
	private bool playing;
	private bool loop;
	private int emitCount;
	private bool playEndDestroy;

	private Transform _cachedTransform;
	public Transform cachedTransform { get { if(_cachedTransform == null) { _cachedTransform = transform; } return _cachedTransform; } }
	private GameObject _cachedGameObject;
	public GameObject cachedGameObject { get { if(_cachedGameObject == null) { _cachedGameObject = gameObject; } return _cachedGameObject; } }

	/// <summary>粒を集める位置（設定すると粒はそこへ向かう）</summary>
	public Vector2 collectP { set { _collectP = value; } }

	/// <summary>共有テクスチャを開放する</summary>
	public static void Free()
	{
		if(gSharedTexture) { Resources.UnloadAsset(gSharedTexture); }
		gSharedTexture = null;
	}

	public void SetTexture(Texture2D tex)
	{
		texture = tex;
		// Only the first texture becomes the shared one; later calls keep their own texture
		// without replacing it.
		if(!gSharedTexture) { gSharedTexture = tex; }
	}

	public void SetCollectCallback(Action callback) { collectCall = callback; }
	public void SetPlayEndDestroy(bool destroy) { playEndDestroy = destroy; }

	public void Play(bool loop = false)
	{
		this.loop = loop;
		playing = true;
		emitCount = 0;
		Emit();
	}

	/// <summary>新しい粒を出すのを止める（出た粒は最後まで動く）</summary>
	public void Stop()
	{
		playing = false;
		loop = false;
	}

	public bool isAllStop() { return !playing && particles.Count == 0; }

	private void Emit()
	{
		CustomParticle cp = customData;
		for(int i = 0; i < maxEmit; ++i) {
			var p = new Particle();
			float rot = UnityEngine.Random.Range(0.0f, Mathf.PI * 2.0f);
			Vector2 dir = new Vector2(Mathf.Cos(rot), Mathf.Sin(rot));
			switch(cp.circleType) {
				// Folding y keeps the random direction on one half of the circle.
				case AddCircleType.YUp: dir.y = Mathf.Abs(dir.y); break;
				case AddCircleType.YDown: dir.y = -Mathf.Abs(dir.y); break;
			}
			switch(cp.emitType) {
				// None puts every particle on the emit point with no velocity, and RiseUp sends
				// all of them straight up.
				case ParticleType.None: dir = Vector2.zero; break;
				case ParticleType.RiseUp: dir = Vector2.up; break;
				// The random direction is tilted toward up and normalized, so speed still comes
				// only from the scalar range.
				case ParticleType.Emit: dir = (dir + Vector2.up).normalized; break;
			}
			p.position = emitPoint + dir * UnityEngine.Random.Range(cp.minDist, cp.maxDist);
			p.velocity = dir * UnityEngine.Random.Range(cp.minScalar, cp.maxScalar) * 60.0f;
			p.size = UnityEngine.Random.Range(cp.minSize, cp.maxSize);
			p.wait = UnityEngine.Random.Range(cp.minWait, cp.maxWait);
			// The 0.01 floor keeps dt / p.time in Update finite when both times are zero.
			p.time = Mathf.Max(0.01f, UnityEngine.Random.Range(cp.minTime, cp.maxTime));
			particles.Add(p);
		}
		++emitCount;
	}

	void Update()
	{
		float dt = Time.deltaTime;
		bool collecting = _collectP.HasValue && collectCall != null;

		for(int i = particles.Count - 1; 0 <= i; --i) {
			Particle p = particles[i];
			// A waiting particle does not move, and its round cannot end until it has run.
			if(0.0f < p.wait) { p.wait -= dt; continue; }

			if(collecting && 1.0f <= p.t) {
				// After its own motion a particle flies on to the collect point.
				p.position = Vector2.MoveTowards(p.position, _collectP.Value, (p.position - _collectP.Value).magnitude * dt / cCollectTime + 1.0f);
				if(p.position == _collectP.Value) { p.collected = true; particles.RemoveAt(i); }
				continue;
			}

			p.t = Mathf.Min(1.0f, p.t + dt / p.time);
			p.velocity += customData.accelerate * dt;
			// Motion is scaled by 1 - t, so a particle slows to a stop as its time runs out.
			p.position += p.velocity * dt * (1.0f - p.t);
			p.size *= Mathf.Lerp(1.0f, customData.endScale, dt / p.time);
			// Without collecting, a particle is removed once its time is up. With collecting, it
			// stays for the collect step.
			if(!collecting && 1.0f <= p.t) { particles.RemoveAt(i); }
		}

		// A new round starts when the last one is out, until stopEmitNum rounds have been made.
		if(playing && particles.Count == 0) {
			// A stopEmitNum of 0 or less keeps emitting rounds until Stop.
			if(loop || stopEmitNum <= 0 || emitCount < stopEmitNum) { Emit(); }
			else {
				playing = false;
				// Cleared after the call so the callback runs only once.
				if(collecting) { collectCall(); collectCall = null; }
			}
		}

		// Destroys the object only after emission has ended and the last particle is gone.
		if(playEndDestroy && isAllStop()) { Destroy(cachedGameObject); }
	}
}

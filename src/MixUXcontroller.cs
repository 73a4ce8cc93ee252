/*
 * Plays a named UX effect for playTime seconds on one child object, can cross-fade two plates
 * under a mask, then hides the child and calls back. Every Play method starts a PlayCoroutine on
 * this component, so the object must be active. All effects share one child, which is renamed to
 * the effect being played. StartUp builds that child on demand and stops any effect in progress.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 演出 (UX) の再生: リーグの昇格・昇格戦・降格・ランクアップなどの演出を子の演出オブジェクトに出して playTime 秒流し、
/// 終わったら隠してコールバックを呼ぶ。実行中に付けられても動くよう、演出オブジェクトは StartUp で自分の子に作る
/// </summary>
public class MixUXcontroller : MonoBehaviour
{
	/// <summary>演出1回の長さ (秒)</summary>
	public float playTime = 2f;

	GameObject effectObject;
	Transform _cachedTransform;
	GameObject _cachedGameObject;

	public Transform cachedTransform { get { if (_cachedTransform == null) { _cachedTransform = transform; } return _cachedTransform; } }
	public GameObject cachedGameObject { get { if (_cachedGameObject == null) { _cachedGameObject = gameObject; } return _cachedGameObject; } }

	/// <summary>演出オブジェクトを用意する (流れている演出は止める)</summary>
	public void StartUp()
	{
		// Stopping the coroutines here also drops the end callback of any effect that was still
		// playing.
		StopAllCoroutines();
		if (effectObject == null)
		{
			effectObject = new GameObject("UXEffect");
			effectObject.transform.parent = cachedTransform;
			effectObject.transform.localPosition = Vector3.zero;
			effectObject.transform.localScale = Vector3.one;
		}
		effectObject.SetActive(false);
	}

	/// <summary>昇格戦の開始演出 (_isLeaguePromotion ならリーグ昇格戦、でなければ称号昇格戦)</summary>
	public void PlayPromotionUX(bool _isLeaguePromotion, Action _onEnd)
	{
		StartCoroutine(PlayCoroutine(_isLeaguePromotion ? "LeaguePromotion" : "TitlePromotion", null, null, null, _onEnd));
	}

	/// <summary>
	/// 昇格成功の演出: マスクを出し、_afterPlate があれば _beforePlate から入れ替える
	/// </summary>
	public void PlayLeaguePromotionSuccessUX(UIWidget _beforePlate, UIWidget _afterPlate, UIWidget _mask, Action _onEnd)
	{
		StartCoroutine(PlayCoroutine("PromotionSuccess", _beforePlate, _afterPlate, _mask, _onEnd));
	}

	/// <summary>降格の演出</summary>
	public void PlayRelegationUX(Action _onEnd)
	{
		StartCoroutine(PlayCoroutine("Relegation", null, null, null, _onEnd));
	}

	/// <summary>昇格戦に挑めるようになった演出 (終わりを待たない)</summary>
	public void PlayPromotionChallengeUX()
	{
		StartCoroutine(PlayCoroutine("PromotionChallenge", null, null, null, null));
	}

	/// <summary>ランクアップの演出</summary>
	public void PlayRankUpUX(Action _onEnd)
	{
		StartCoroutine(PlayCoroutine("RankUp", null, null, null, _onEnd));
	}

	IEnumerator PlayCoroutine(string _effectName, UIWidget _beforePlate, UIWidget _afterPlate, UIWidget _mask, Action _onEnd)
	{
		if (effectObject == null)
		{
			// Playing an effect before StartUp builds the child at that point.
			StartUp();
		}
		effectObject.name = _effectName;
		effectObject.SetActive(true);
		if (_mask != null)
		{
			_mask.alpha = 1f;
		}

		// Time advances by frame delta, so the loop ends after about playTime seconds. With
		// playTime at 0 or less, no frame is waited.
		for (float time = 0f; time < playTime; time += Time.deltaTime)
		{
			if (_afterPlate != null)
			{
				// プレートを入れ替える
				float rate = Mathf.Clamp01(time / playTime);
				_beforePlate.alpha = 1f - rate;
				_afterPlate.alpha = rate;
			}
			yield return null;
		}
		// The last frame can stop short of rate 1, so the final alphas are set exactly here.
		if (_afterPlate != null)
		{
			_beforePlate.alpha = 0f;
			_afterPlate.alpha = 1f;
		}

		if (_mask != null)
		{
			_mask.alpha = 0f;
		}
		effectObject.SetActive(false);
		if (_onEnd != null)
		{
			_onEnd();
		}
	}
}

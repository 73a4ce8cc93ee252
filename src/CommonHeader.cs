/*
 * Shows the player's name, rank, jewels, coins and stamina, reading them again every frame from
 * the shared ExternalData instance. Stamina is the only value that animates. While StaminaInfo
 * counts toward a target, the per-frame refresh leaves the stamina label alone, so the animation
 * is not overwritten.
 */
using UnityEngine;

/// <summary>
/// 共通ヘッダー: プレイヤーの名前・ランク・所持ジュエル・コインとスタミナを表示する
/// </summary>
public class CommonHeader : MonoBehaviour
{
	/// <summary>
	/// スタミナの表示。使った分を数フレームかけて減らして見せる。
	/// </summary>
	[System.Serializable]
	public class StaminaInfo
	{
		/// <summary>減らし切るまでの時間(秒)</summary>
		const float ANIME_TIME = 0.5f;

		public UILabel staminaLabel;

		/// <summary>表示中の値</summary>
		public int displayStamina;

		int fromStamina;
		int toStamina;
		float animeTime = -1f;
		System.Action animeCallback;

		public bool isAnime { get { return animeTime >= 0f; } }

		/// <summary>
		/// 表示中の値から _addStamina だけ動かす。動き終わったら _callback
		/// </summary>
		public void StartStaminaAnime(int _addStamina, System.Action _callback)
		{
			fromStamina = displayStamina;
			// _addStamina can be negative: from 30 with -10 the target is 20. Starting again in
			// the middle of an animation begins from the value on screen and replaces the old
			// callback without calling it.
			toStamina = displayStamina + _addStamina;
			animeTime = 0f;
			animeCallback = _callback;
		}

		/// <summary>動きを止め、行き先の値にする(コールバックは呼ばない)</summary>
		public void StopAnimetion()
		{
			if (isAnime)
			{
				SetStamina(toStamina);
			}
			animeTime = -1f;
			animeCallback = null;
		}

		public void SetStamina(int _stamina)
		{
			displayStamina = _stamina;
			if (staminaLabel != null)
			{
				staminaLabel.text = _stamina.ToString();
			}
		}

		public void Update(float _deltaTime)
		{
			if (!isAnime)
			{
				return;
			}
			animeTime += _deltaTime;
			// t runs from 0 to 1 over ANIME_TIME. From 30 to 20, after 0.25 s t is 0.5 and the
			// label shows 25; a long frame clamps t to 1 and ends the animation at once.
			float t = Mathf.Clamp01(animeTime / ANIME_TIME);
			SetStamina(Mathf.RoundToInt(Mathf.Lerp(fromStamina, toStamina, t)));
			if (t >= 1f)
			{
				// State is cleared before the callback runs, so a callback that calls
				// StartStaminaAnime gets a fresh animation that is not wiped out here.
				System.Action callback = animeCallback;
				animeTime = -1f;
				animeCallback = null;
				if (callback != null)
				{
					callback();
				}
			}
		}
	}

	public UILabel nameLabel;
	public UILabel rankLabel;
	public UILabel jewelLabel;
	public UILabel coinLabel;

	public StaminaInfo staminaInfo = new StaminaInfo();

	/// <summary>
	/// プレイヤーの情報を表示し直す
	/// </summary>
	public void UpdateInfo()
	{
		ExternalData ed = SingleObject<ExternalData>.instance;
		if (nameLabel != null) nameLabel.text = ed.getPlayerName;
		if (rankLabel != null) rankLabel.text = ed.getPlayerRank.ToString();
		if (jewelLabel != null) jewelLabel.text = ed.getPlayerJewel.ToString();
		if (coinLabel != null) coinLabel.text = ed.getPlayerCoin.ToString();
		if (!staminaInfo.isAnime) staminaInfo.SetStamina((int)ed.getStamina);
	}

	void Update()
	{
		UpdateInfo();
		staminaInfo.Update(Time.deltaTime);
	}
}

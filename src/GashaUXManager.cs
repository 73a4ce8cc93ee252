using UnityEngine;

/// <summary>
/// ガチャを回した時の演出: StartPlay で演出を出して playTime 秒流し、流し終わるかタップで飛ばすと isEnd になる。
/// End で演出を隠す。
/// </summary>
public class GashaUXManager : MonoBehaviour
{
	/// <summary>演出の親</summary>
	public GameObject effectRoot;
	/// <summary>演出の長さ (秒)</summary>
	public float playTime = 5f;

	bool isPlaying;
	bool isFinished;
	float elapsed;

	/// <summary>演出を始める</summary>
	public void StartPlay()
	{
		effectRoot.SetActive(true);
		elapsed = 0f;
		isFinished = false;
		isPlaying = true;
	}

	/// <summary>演出が終わったか</summary>
	public bool isEnd()
	{
		return isFinished;
	}

	/// <summary>演出を隠す</summary>
	public void End()
	{
		isPlaying = false;
		effectRoot.SetActive(false);
	}

	void Update()
	{
		if (!isPlaying)
		{
			return;
		}
		elapsed += Time.deltaTime;
		if (elapsed >= playTime)
		{
			Finish();
		}
	}

	/// <summary>タップで演出を飛ばす</summary>
	void OnClick()
	{
		if (isPlaying)
		{
			Finish();
		}
	}

	void Finish()
	{
		isPlaying = false;
		isFinished = true;
	}
}

/*
 * Plays a story by advancing a frame counter at 60 frames per real second and applying it to every
 * child StoryDataSprite. Play collects the children, including inactive ones, and takes the
 * largest endFrame as the length. Update stops playback and calls the callback once the frame
 * reaches that length. Children added after Play are not driven.
 */
using UnityEngine;

/// <summary>
/// ストーリー 1 本。子の StoryDataSprite をフレームごとに動かし、最後のキーまで進んだら終わる
/// </summary>
public class StoryDataList : MonoBehaviour
{
	public delegate void setFinishCallBack();

	/// <summary>ストーリーID</summary>
	public int id;

	protected StoryDataSprite[] sprites = new StoryDataSprite[0];
	protected setFinishCallBack finishCallBack;
	protected bool isPlaying = false;
	protected float frame = 0f;
	protected int endFrame = 0;

	/// <summary>フレームの速さ(1 秒あたり)</summary>
	const float FramePerSecond = 60f;

	/// <summary>複製(元のオブジェクトを消しても残る)</summary>
	public StoryDataList Clone()
	{
		return Instantiate(this);
	}

	/// <summary>アトラスの無いスプライトにストーリーのアトラスを持たせる</summary>
	public void SetStoryAtlas(UIAtlas _atlas)
	{
		foreach (StoryDataSprite sprite in GetComponentsInChildren<StoryDataSprite>(true))
		{
			if (sprite.atlas == null) { sprite.atlas = _atlas; }
		}
	}

	/// <summary>最初から再生する。終わると _callBack を呼ぶ</summary>
	public void Play(setFinishCallBack _callBack)
	{
		finishCallBack = _callBack;
		sprites = GetComponentsInChildren<StoryDataSprite>(true);
		endFrame = 0;
		foreach (StoryDataSprite sprite in sprites)
		{
			// For example, sprite ends of 120 and 300 give 300, which is about 5 seconds.
			endFrame = Mathf.Max(endFrame, sprite.endFrame);
		}
		frame = 0f;
		isPlaying = true;
		// Applied immediately so that frame 0 shows before the first Update.
		ApplyFrame();
	}

	public bool IsPlaying()
	{
		return isPlaying;
	}

	void Update()
	{
		if (!isPlaying) { return; }
		frame += Time.deltaTime * FramePerSecond;
		ApplyFrame();
		// The final apply may be past endFrame, and curves then hold their last value. With no
		// keys at all, endFrame is 0 and playback stops on the first Update.
		if (frame >= endFrame)
		{
			isPlaying = false;
			// isPlaying is cleared before the callback, so the callback can call Play again.
			if (finishCallBack != null) { finishCallBack(); }
		}
	}

	void ApplyFrame()
	{
		foreach (StoryDataSprite sprite in sprites)
		{
			if (sprite != null) { sprite.Apply(frame); }
		}
	}
}

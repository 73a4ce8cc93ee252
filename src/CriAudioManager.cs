/*
 * Keeps one pause flag per AudioCategory in an array sized from the enum's value count. SetPause
 * and IsPause index it by the enum's int value, so a value outside the enum throws an index error.
 */
using UnityEngine;

/// <summary>
/// 音声ミドルウェアの再生カテゴリを束ねる常駐マネージャー
/// ProjectManager がプレハブから生成する。音は鳴らさず、カテゴリごとの一時停止状態だけを持つ。
/// </summary>
public class CriAudioManager : SingleObject<CriAudioManager>
{
	/// <summary>再生カテゴリ</summary>
	public enum AudioCategory {
		BGM,
		SE,
		Voice,
	}

	/// <summary>
	/// Three slots for BGM 0, SE 1 and Voice 2, all starting false.
	/// </summary>
	bool[] pauses = new bool[System.Enum.GetValues(typeof(AudioCategory)).Length];

	/// <summary>カテゴリを一時停止・再開する</summary>
	public void SetPause(AudioCategory _category, bool _pause) {
		pauses[(int)_category] = _pause;
	}

	/// <summary>カテゴリが一時停止中か</summary>
	public bool IsPause(AudioCategory _category) {
		return pauses[(int)_category];
	}
}

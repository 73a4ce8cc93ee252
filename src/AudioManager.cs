using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// BGM と SE の再生を受け持つ常駐マネージャー
/// 音そのものは鳴らさず、いま流れている BGM と再生した SE のキューを保持する。
/// </summary>
public class AudioManager : SingleObject<AudioManager>
{
	/// <summary>
	/// UI 用の SE。キュー名は種類名そのもの。
	/// </summary>
	public enum SE_Type {
		SE_SELECT,
		SE_CANCEL_AUDIO,
		SE_MODE_CHANGE_AUDIO,
		SE_TAB_CHOICE,
		SE_GET_HEAL_ITEM_AUDIO,
		SE_GAUGE_AUDIO,
		SE_MATCHING_NG,
		SE_BUDDY_CHANGE_AUDIO,
		SE_SSKILL_MODE_ON_AUDIO,
		SE_SKILL_MODE_ON_AUDIO,
		SE_SELECT_ENTRY_AUDIO,
		SE_RANK_UP_AUDIO,
		SE_LOGIN_MARK,
		SE_FIELDSKILL_ON_AUDIO,
		SE_FIELDSKILL_OFF_AUDIO,
		SE_CONNECTSKILL_NOTICE_AUDIO,
		SE_CHAEA_TAP_AUDIO,
		SE_CHAEA_ACTIVE_AUDIO,
		SE_BOSS_AWAKE_AUDIO,
		SE_BOSS_AVOID_AUDIO,
	}

	/// <summary>覚えておく SE の数。超えたら古いものから忘れる。</summary>
	const int SE_PLAY_MAX = 8;

	/// <summary>再生中の BGM のキュー名(止まっている時は null)</summary>
	public string bgmName { get; private set; }
	public float bgmVolume { get; private set; }
	public bool isBgmLoop { get; private set; }

	/// <summary>直近に再生した SE のキュー名(古い順)</summary>
	public List<string> playingSE = new List<string>();
	/// <summary>ループ再生中の SE のキュー名</summary>
	public List<string> loopSE = new List<string>();
	/// <summary>最後に再生したボイスのキュー名</summary>
	public string voiceName { get; private set; }
	/// <summary>一時停止中のカテゴリ</summary>
	HashSet<CriAudioManager.AudioCategory> pauseCategories = new HashSet<CriAudioManager.AudioCategory>();

	/// <summary>ロックオンの SE のキュー名</summary>
	const string SE_LOCK_ON = "SE_LOCK_ON_AUDIO";

	// インスタンス先をシーンに追加
	public static AudioManager Create() {
		if (isInstance) {
			return instance;
		}
		GameObject go = new GameObject("AudioManager");
		go.AddComponent<AudioManager>();
		DontDestroyOnLoad(go);
		SetInstance();
		return instance;
	}

	/// <summary>
	/// BGM を再生する。同じ BGM が流れている時は頭から流し直さず音量だけ合わせる。
	/// </summary>
	public void BGMPlay(string _name, float _volume, bool _loop = true) {
		if (bgmName != _name) {
			bgmName = _name;
			isBgmLoop = _loop;
		}
		bgmVolume = _volume;
	}

	/// <summary>
	/// SE を再生する。音量が 0 なら鳴らさない。
	/// </summary>
	public void SEPlay(string _name, float _volume = 1f, bool _loop = false) {
		if (string.IsNullOrEmpty(_name) || _volume <= 0f) {
			return;
		}
		if (_loop) {
			if (!loopSE.Contains(_name)) {
				loopSE.Add(_name);
			}
			return;
		}
		playingSE.Add(_name);
		if (playingSE.Count > SE_PLAY_MAX) {
			playingSE.RemoveAt(0);
		}
	}

	/// <summary>
	/// SE を音程を変えて再生する (音程は鳴らす時だけのもの)。
	/// </summary>
	public void SEPlay(string _name, float _volume, float _pitch) {
		SEPlay(_name, _volume, false);
	}

	/// <summary>
	/// ボイスを再生する。音量が 0 なら鳴らさない。
	/// </summary>
	public void VoicePlay(string _name, float _volume) {
		if (string.IsNullOrEmpty(_name) || _volume <= 0f) {
			return;
		}
		voiceName = _name;
	}

	/// <summary>
	/// カテゴリの再生を一時停止・再開する(CriAudioManager が居ればそちらのカテゴリも止める)
	/// </summary>
	public void SetPause(CriAudioManager.AudioCategory _category, bool _pause) {
		if (_pause) {
			pauseCategories.Add(_category);
		} else {
			pauseCategories.Remove(_category);
		}
		if (CriAudioManager.isInstance) {
			CriAudioManager.instance.SetPause(_category, _pause);
		}
	}

	/// <summary>カテゴリが一時停止中か</summary>
	public bool IsPause(CriAudioManager.AudioCategory _category) {
		return pauseCategories.Contains(_category);
	}

	/// <summary>
	/// ロックオンの SE を再生する
	/// </summary>
	public void SELockOn(float _volume) {
		SEPlay(SE_LOCK_ON, _volume);
	}

	/// <summary>
	/// UI の SE を再生する
	/// </summary>
	public void SE_UI_play(SE_Type _type, float _volume, bool _loop = false) {
		SEPlay(_type.ToString(), _volume, _loop);
	}
}

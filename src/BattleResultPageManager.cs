using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// バトル結果画面 (SceneBattleResult) のマネージャー: 報酬の数え上げ表示と、一緒に遊んだ相手へのフレンド申請
/// </summary>
public class BattleResultPageManager : ManagerPageBase
{
	/// <summary>数え上げにかけるフレーム数</summary>
	const int COUNT_UP_FRAMES = 30;

	public override void Awake()
	{
		base.Awake();
		SetParam(SceneList.SceneBattleResult);
	}

	private IEnumerator Start()
	{
		while (!SceneManager.isInitializeCommon)
		{
			yield return null;
		}
		cm.SceneFadeOut(() =>
		{
			TransitPage(CheckStartTransitMode(TransitMode.Transit_NONE, ed.transitParam));
			isReady = true;
		});
	}

	protected override void Update()
	{
		if (!isReady)
		{
			return;
		}
		base.Update();
	}

	/// <summary>
	/// 一緒に遊んだ相手へのフレンド申請を確認して送る
	/// </summary>
	public void OpenFriendRequestConfirmWindow(FriendListItem _friendListItem, bool _isOK)
	{
		if (_isOK)
		{
			FriendPageManager.OpenFriendRequest(this, _friendListItem);
		}
	}

	/// <summary>
	/// 報酬の数え上げを 1 フレーム進める: _now を _from から _to へ進め (_isAddTotal なら _total も同じだけ増やし)、
	/// ラベルに書く。進めた時は _onCount、_to に着いた時は _onFinish を呼んで true を返す。_isSkip なら一度に _to まで進める。
	/// </summary>
	public static bool countUpRewardLabel(bool _isSkip, int _from, ref int _now, int _to, ref int _total, string _format, UILabel _nowLabel, UILabel _totalLabel, bool _isAddTotal, Action _onCount, Action _onFinish)
	{
		int step = Mathf.Max(1, Mathf.Abs(_to - _from) / COUNT_UP_FRAMES);
		int next = _isSkip ? _to : (_to >= _now ? Mathf.Min(_now + step, _to) : Mathf.Max(_now - step, _to));
		if (next != _now)
		{
			if (_isAddTotal)
			{
				_total += next - _now;
			}
			_now = next;
			if (_onCount != null)
			{
				_onCount();
			}
		}
		_nowLabel.text = FormatValue(_format, _now);
		if (_totalLabel != null)
		{
			_totalLabel.text = FormatValue(_format, _total);
		}
		if (_now != _to)
		{
			return false;
		}
		if (_onFinish != null)
		{
			_onFinish();
		}
		return true;
	}

	static string FormatValue(string _format, int _value)
	{
		return string.IsNullOrEmpty(_format) ? _value.ToString() : string.Format(_format, _value);
	}
}

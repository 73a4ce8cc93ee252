/*
 * Shows one achievement in a pop-up with its category title, category progress, header text and
 * reward, and animates the window in and out with the tweens array. Either Open overload hides the
 * window, resets the tweens and stores optional start and end transforms; the numeric overload
 * then fills the labels and buttons through UpdateAchievementData. Update moves a state kept in
 * ed.beginnerPopupState through before, opening, opened, closing and closed, and it uses whether
 * any tween is still enabled to tell when a forward or reverse play has ended. Close plays the
 * same tweens in reverse, and Update hides the window once they stop. The click handlers jump to
 * the achievement's scene, open the achievement window, or close the pop-up.
 */
using System;
using UnityEngine;
using System.Linq;
using Net;

public class AchievementsPopup : LanguageUtil
{
    public GameObject windowBody;

    public UILabel titleLabel;
    public UILabel progressLabel;
    public UILabel headerLabel;
    public AchievementsDescriptionRewards rewardItem;

    public GameObject ButtonOneParent;
    public GameObject ButtonTwoParent;

    public GameObject jumpButotn;
    public GameObject receiveButton;

    public UITweener[] tweens;
    private ShinobiAchievementsData achievementsData;

    /// <summary>
    /// Seconds given to every tween by InitTweens and Close. Update sets each tween's duration to 0
    /// when the window is deactivated while the state is opened.
    /// </summary>
    private static float tweenDuration = 0.5f;

    /// <summary>
    /// Set by InitTweens but read only when Update reaches the before state, so SetTweens uses the
    /// localPosition these transforms have at show time, not at the time Open was called.
    /// </summary>
    private Transform startTransform;
    private Transform endTransform;

    private NetworkManager nm
    {
        get
        {
            return SingleObject<NetworkManager>.instance;
        }
    }

    private TutorialManager tm
    {
        get
        {
            return SingleObject<TutorialManager>.instance;
        }
    }

    void Update()
    {
        // The whole state machine is frozen until um reports that home pop-up actions are
        // finished, so no state changes while this flag is false.
        if (!um.isEndHomePopupAction)
        {
            return;
        }

        switch (ed.beginnerPopupState)
        {
            case ExternalData.AchievementPopupState.before:
                // 各画面のチュートリアルが起動している時は開かない
                if (tm != null && (tm.IsOpenAchievementPage() || tm.IsOpenAchievementRewardConfirm()))
                {
                    return;
                }

                // The window is reactivated here after Open hid it. A null transform is passed on
                // as null, and SetTweens then falls back to Vector3.zero for that end of the move.
                windowBody.SetActive(true);

                SetTweens(startTransform != null ? startTransform.localPosition : (Vector3?)null, endTransform != null ? endTransform.localPosition : (Vector3?)null);
                ed.beginnerPopupState = ExternalData.AchievementPopupState.opening;
                break;

            case ExternalData.AchievementPopupState.opening:
                // SetTweens enabled every tween through PlayForward, so the state stays opening
                // until no tween is enabled any more, which marks the end of the forward play.
                if (!this.isTweensEnabled())
                {
                    ed.beginnerPopupState = ExternalData.AchievementPopupState.opened;
                }
                break;

            case ExternalData.AchievementPopupState.opened:
                // If the window was deactivated while the state is opened, durations are zeroed
                // and the state is reset so the next Update can start over from before. Otherwise
                // an enabled tween, such as one started by Close's PlayReverse, moves the state to
                // closing.
                if (!windowBody.activeSelf)
                {
                    foreach (var _tween in tweens)
                    {
                        _tween.duration = 0f;
                    }
                    ed.ResetBeginnerPopupState();
                }
                else if (this.isTweensEnabled())
                {
                    ed.beginnerPopupState = ExternalData.AchievementPopupState.closing;
                }
                break;

            case ExternalData.AchievementPopupState.closing:
                // Same test as opening: closed is reached once the reverse play has disabled every
                // tween.
                if (!this.isTweensEnabled())
                {
                    ed.beginnerPopupState = ExternalData.AchievementPopupState.closed;
                }
                break;

            case ExternalData.AchievementPopupState.closed:
                // closed stays set, and the window stays hidden, until UpdateAchievementData
                // resets the state for a different achievement id.
                if (windowBody.activeSelf)
                {
                    windowBody.SetActive(false);
                }
                break;
        }
    }

    /// <summary>
    /// ポップアップを開く
    /// </summary>
    /// <param name="achievementId">達成項目ID</param>
    /// <param name="startTf">ポップアップ開始時の座標設定</param>
    /// <param name="endTf">ポップアップ終了時の座標設定</param>
	public bool Open(uint achievementId, Transform startTf = null, Transform endTf = null)
    {
        // 既に報酬を受け取った時は開かない
        if (ed.IsReceiveAchievement(achievementId))
        {
            return false;
        }

        // The window is hidden while the tweens are reset, and Update shows it again when the
        // state is before. If the id lookup fails, the method returns false with the window left
        // hidden.
        windowBody.SetActive(false);

        this.InitTweens(startTf, endTf);

        if (!UpdateAchievementData(achievementId))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// ポップアップを開く(暫定的に起動する時用)
    /// </summary>
    /// <param name="Title"></param>
    /// <param name="header"></param>
    /// <param name="startPosition"></param>
    /// <param name="endPosition"></param>
    public void Open(string Title, string header, Transform startPosition = null, Transform endPosition = null)
    {
        // This overload sets the labels from the given strings without looking up any achievement.
        // It leaves achievementsData and the pop-up state unchanged, shows only ButtonOneParent
        // and hides the reward.
        windowBody.SetActive(false);

        this.InitTweens(startPosition, endPosition);

        titleLabel.text = Title;
        progressLabel.text = string.Empty;
        headerLabel.text = header;
        ButtonOneParent.SetActive(true);
        ButtonTwoParent.SetActive(false);
        rewardItem.gameObject.SetActive(false);
    }

    /// <summary>
    /// ポップアップ表示データを更新します
    /// </summary>
    /// <param name="achievementId">達成項目ID</param>
    public bool UpdateAchievementData(uint achievementId)
    {
        // 対象の達成項目
        this.achievementsData = ed.achievementsDataList.Find(
            data => data.id == achievementId
        );

        // An id missing from achievementsDataList returns false before any label or state is
        // changed.
        if (this.achievementsData == null)
        {
            return false;
        }
        // 開くべきポップアップのIDが異なる場合は再オープンする
        if (ed.beginnerPopupState == ExternalData.AchievementPopupState.closed && achievementId != ed.beginnerPopupId)
        {
            ed.ResetBeginnerPopupState();
        }
        // The id is recorded in every case, so the next call compares against this one.
        ed.beginnerPopupId = achievementId;

        // 表示カテゴリ
        var targetCategory = this.achievementsData.category;
        // 称号
        var rankData = ed.achievementsCategoryDataList.Find(
            data => data.category == targetCategory
        );
        if (rankData != null)
        {
            titleLabel.text = ed.GetLanguageData(rankData.categoryLangID);
        }
        // カテゴリの進捗
        var achievementsProgress = ed.getAchievementProgress(targetCategory);
        // 進捗
        var progress_now = 0;
        var progress_max = 0;
        // Progress falls back to 0 and 0 when there is no progress data or max is 0. Otherwise it
        // shows now and max minus 1: now 3 and max 6 display as 3 and 5, between two localized
        // texts.
        if (achievementsProgress != null && achievementsProgress.max != 0)
        {
            progress_now = achievementsProgress.now;
            progress_max = achievementsProgress.max - 1;
        }
        progressLabel.text = string.Format("{0} {1}{2}{3}", ed.GetLanguageData("system_774"), progress_now, ed.GetLanguageData("comnon_name_464"), progress_max);

        // 達成項目完了のヘッダー
        this.headerLabel.text = ed.GetLanguageData(this.achievementsData.languageTitleId);

        // 達成済みなら受取ボタンを表示する
        bool isCompleteAchievement = false;

        // A completed achievement shows ButtonTwoParent with the receive button. An incomplete one
        // shows ButtonTwoParent with the jump button only if its first matching m_achievement_open
        // entry has a non-empty scene. In every other case ButtonOneParent is shown.
        var isJumpEnabled = false;
        if (ed.IsCompleteAchievement(achievementId))
        {
            isCompleteAchievement = true;
            isJumpEnabled = true;
        }
        else
        {
            foreach (var data in nm.startUpData.m_achievement_open.Values)
            {
                if (data.achievement_id == achievementId)
                {
                    if (!String.IsNullOrEmpty(data.scene))    // シーンが空の場合は飛ばせない
                    {
                        isJumpEnabled = true;
                    }
                    break;
                }
            }
        }
        ButtonOneParent.SetActive(!isJumpEnabled);
        ButtonTwoParent.SetActive(isJumpEnabled);
        if (isJumpEnabled)
        {
            jumpButotn.SetActive(!isCompleteAchievement);
            receiveButton.SetActive(isCompleteAchievement);
        }

        // The reward item is reactivated here because the string overload of Open hides it.
        rewardItem.gameObject.SetActive(true);
        // 報酬
        rewardItem.SetRewardItem(achievementsData.rewardData);

        return true;
    }

    /// <summary>
    /// Tweenの初期化
    /// </summary>
    /// <param name="startTf">開始位置</param>
    /// <param name="endTf">終了位置</param>
    private void InitTweens(Transform startTf, Transform endTf)
    {
        // Tweenの初期化
        foreach (var _tween in tweens)
        {
            // Disabling every tween makes isTweensEnabled false until SetTweens plays them.
            // Restoring the duration undoes the 0 that Update may have set.
            _tween.enabled = false;
            _tween.duration = tweenDuration;
        }

        startTransform = startTf;
        endTransform = endTf;
    }

    /// <summary>
    /// Tween設定
    /// </summary>
    /// <param name="startPosition"></param>
    /// <param name="endPosition"></param>
    private void SetTweens(Vector3? startPosition, Vector3? endPosition)
    {
        // Every tween is configured by its concrete type, so a tween can match more than one
        // branch only if its type derives from several of them. Alpha runs from 0 to 1, scale from
        // 0.01 to 1 with z at 0, and position from the start point to the end point.
        foreach (var _tween in tweens)
        {
            // TweenAlpha
            var tweenAlpha = _tween as TweenAlpha;
            if (tweenAlpha != null)
            {
                tweenAlpha.from = 0f;
                tweenAlpha.to = 1f;
            }

            // TweenScale
            var tweenScale = _tween as TweenScale;
            if (tweenScale != null)
            {
                tweenScale.from = new Vector3(0.01f, 0.01f, 0f);
                tweenScale.to = new Vector3(1f, 1f, 0f);
            }
            // TweenPosition
            var tweenPosition = _tween as TweenPosition;
            if (tweenPosition != null)
            {
                tweenPosition.from = startPosition == null ? Vector3.zero : (Vector3)startPosition;

                if (endPosition != null)
                {
                    Vector3 _pos = (Vector3)endPosition;
                    // A positive end x is moved to 0 and y and z are kept. For example, (120, -40,
                    // 0) becomes (0, -40, 0), while (-120, -40, 0) is used unchanged.
                    if (_pos.x > 0)
                    {
                        tweenPosition.to = new Vector3(0f, _pos.y, _pos.z);
                    }
                    else
                    {
                        tweenPosition.to = (Vector3)endPosition;
                    }

                }
                else
                {
                    tweenPosition.to = Vector3.zero;
                }
            }

            // PlayForward enables the tween, and that is what Update's opening state waits on to
            // clear.
            _tween.PlayForward();
        }
    }

    /// <summary>
    /// ポップアップを閉じる
    /// </summary>
    public void Close()
    {
        for (int i = 0; i < tweens.Length; i++)
        {
            // The duration is restored before the reverse play because Update may have zeroed it.
            // Once tweens are enabled during the opened state, Update switches to closing.
            tweens[i].duration = tweenDuration;
            tweens[i].PlayReverse();
        }
    }

    public bool isTweensEnabled()
    {
        // Returns true as soon as one tween is enabled. An empty tweens array gives false.
        for (int i = 0; i < tweens.Length; i++)
        {
            if (tweens[i].enabled)
            {
                return true;
            }
        }
        return false;
    }

    public void OnClickAchievementPopupJump()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);

		// 達成項目に対応するシーンへ遷移する
		foreach (var v in nm.startUpData.m_achievement_open.Values)
		{
			// Uses achievementsData from the last successful UpdateAchievementData and loads the
			// scene of the first m_achievement_open entry with that id. With no matching entry,
			// nothing is loaded.
			if (v.achievement_id == achievementsData.id)
			{
                um.LoadSceneFromString(v.scene);
				break;
			}
		}
    }

    public void OnClickAchievementPopupOpenWindow()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        um.OpenBeginnerAchievement();
    }

    public void OnClickAchievementPopupClose()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_CANCEL_AUDIO, SingleObject<ExternalData>.instance.getSEVolume, false);
        // Only starts the reverse tweens; Update deactivates the window after they finish.
        Close();
    }
}

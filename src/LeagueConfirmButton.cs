/*
 * Controls the league start button. It greys out and disables input when no league is selected or
 * when the lock state is NotAchieved. It picks the caption texture from the lock state and the
 * promotion flags, and it shows the winning-streak label. Initialize stores the click handler and
 * fills in the button. Update compares ed.leagueLockState against the state recorded by the last
 * UpdateButton and rebuilds the button when they differ.
 */
using UnityEngine;
using System.Collections.Generic;

public class LeagueConfirmButton : MonoBehaviour
{
    public enum ConfirmStringType
    {
        Tutorial,
        Normal,
        TitlePromoted,
        LeaguePromoted,
    }

    public UISprite bgSprite;
    public UITexture labelTexture;
    public TextureString labelStringTexture;

    public UILabel streakLabel;
    public BoxCollider buttonCollider;
    public TweenColor buttonTween;

    public GameObject promotedEffectPrefab;
    public Transform promotedEffectAnchor;

    public GameObject descriptionButton;
    [HideInInspector]
    public ConfirmStringType stringType = ConfirmStringType.Normal;

    /// <summary>
    /// Whether the button is usable; computed in Start and again whenever the lock state changes.
    /// </summary>
    private bool isOpend;
    private System.Action onClickHandler;
    /// <summary>
    /// Lock state recorded at the last UpdateButton; a mismatch in Update triggers a refresh.
    /// </summary>
    private ExternalData.LeagueLockState preState;
    private ExternalData ed { get { return SingleObject<ExternalData>.instance; } }
    private SceneManager sm { get { return SingleObject<SceneManager>.instance; } }

    /// <summary>
    /// Caption texture file name for each ConfirmStringType; every enum value has an entry, so the
    /// lookup in UpdateButton always finds one.
    /// </summary>
    private static readonly Dictionary<ConfirmStringType, string> labelStringName;

    static LeagueConfirmButton()
    {
        labelStringName = new Dictionary<ConfirmStringType, string> {
			{ ConfirmStringType.Tutorial, "ninkai_practice_title" },
			{ ConfirmStringType.Normal, "ninkai_battle_txt" },
			{ ConfirmStringType.TitlePromoted, "ninkai_title_txt" },
			{ ConfirmStringType.LeaguePromoted, "ninkai_grade_title_txt" },
		};
    }

    public void Start()
    {
        // Openness is read at Start and again when the lock state changes. Update reapplies it
        // each frame, so colours or the collider changed elsewhere are put back.
        isOpend = ed.isExistSelectedLeague && (ed.leagueLockState != ExternalData.LeagueLockState.NotAchieved);
        SetEnabled(isOpend);
    }

    private void Update()
    {
        UpdateEnabled(isOpend);

        if (preState != ed.leagueLockState)
        {
            isOpend = ed.isExistSelectedLeague && (ed.leagueLockState != ExternalData.LeagueLockState.NotAchieved);
            SetEnabled(isOpend);
            // UpdateButton also records the new state, so this block runs once per change.
            UpdateButton();
        }
    }

    private void OnDestroy()
    {
        if (promotedEffectAnchor != null)
        {
            // Removes the promotion effects that UpdateButton instantiated under the anchor.
            NGUITools.DestroyChildren(promotedEffectAnchor);
        }
    }

    public void Initialize(System.Action clickHandler)
    {
        onClickHandler = clickHandler;
        buttonCollider.gameObject.layer = this.transform.parent.gameObject.layer;
        UpdateButton();
    }

    public void UpdateButton()
    {
        // Hidden first; only the NotAchieved case can show it again.
        descriptionButton.SetActive(false);

        // レーティング開始前のことはいい感じに決め打ちにする
        switch (ed.leagueLockState)
        {
            case ExternalData.LeagueLockState.NotAchieved:
                stringType = ConfirmStringType.Tutorial;
                // Whether the description button appears depends on the transition target in
                // ed.transitParam.
                if (ed.transitParam.to == 3738u)
                {
                    // 説明ボタンを表示
                    descriptionButton.SetActive(true);
                }
                break;

            case ExternalData.LeagueLockState.Achievement:
            case ExternalData.LeagueLockState.Locked:
                stringType = ConfirmStringType.Tutorial;
                break;

            case ExternalData.LeagueLockState.Unlock:
            case ExternalData.LeagueLockState.Open:
                // 昇級
                if (ed.isSelectedLeagueTitlePromotedBattle)
                {
                    // 昇格
                    if (ed.isSelectedLeagueLeaguePromotedBattle)
                    {
                        stringType = ConfirmStringType.LeaguePromoted;
                    }
                    else
                    {
                        stringType = ConfirmStringType.TitlePromoted;
                    }
                    // An effect is created under the anchor on every call that reaches this
                    // branch.
                    ResourceManager.CreateObject(promotedEffectPrefab, promotedEffectAnchor);
                }
                else
                {
                    // ノーマル
                    stringType = ConfirmStringType.Normal;
                }
                break;
        }

        // Lock states outside the switch keep the previous stringType.
        labelStringTexture.fileName = labelStringName[stringType];
        preState = ed.leagueLockState;

        // 連勝ラベル
        uint wins = ed.selectedLeagueWinningStreak;
        // Shown only from two wins upward; a single win still gets its text but stays hidden, and
        // zero wins clears the text.
        streakLabel.gameObject.SetActive(wins > 1);
        streakLabel.text = (wins != 0) ? string.Format(ed.GetLanguageData("common_name_734"), wins) : string.Empty;
    }

    public void OnClickLeagueConfirm()
    {
        if (onClickHandler != null)
        {
            onClickHandler();
        }
    }

    public void OnClickDescription()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume);
        sm.tm.OpenDescriptionDialog(TransitMode.League_TopNotAchievedDescription);
    }

    private void SetEnabled(bool enabled)
    {
        // The background colour is set only here, while UpdateEnabled, which runs every frame,
        // covers the label colour, the collider and the tween.
        bgSprite.color = enabled ? Color.white : Color.gray;
        UpdateEnabled(enabled);
    }

    private void UpdateEnabled(bool enabled)
    {
        // Unity's object check skips references that are unassigned or destroyed.
        if (labelTexture)
        {
            labelTexture.color = enabled ? Color.white : Color.gray;
        }
        if (buttonCollider)
        {
            buttonCollider.enabled = enabled;
        }
        if (buttonTween)
        {
            buttonTween.enabled = enabled;
        }
    }
}

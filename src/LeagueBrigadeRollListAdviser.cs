/*
 * Drives the looping team carousel, in which a fixed set of list items is reused while the scroll
 * offset spans every league team. The adviser turns the panel's clip offset into the current team
 * number stored in ExternalData. Update waits for Initialize, lays out all items once the team
 * count is known, and then, each frame, tracks whether scrolling has stopped. When the centred
 * team changes, it reassigns which team each item shows. SetCenterTeam positions items around the
 * centre team, and the centre helpers wrap indexes with a modulo made non-negative.
 */
using UnityEngine;
using System.Collections.Generic;
using Net;

public class LeagueBrigadeRollListAdviser : RollListAdviser
{
    [SerializeField]
    private UICenterOnChild uiCenterOnChild;

    public float rate;

    //車戦ユニット編成
    private bool isPrevStatic;
    /// <summary>
    /// Clip offset x as of the last frame in which it moved.
    /// </summary>
    private float scrollPrevOffset;
    /// <summary>
    /// Number of consecutive frames with an unchanged clip offset, counted up to 2.
    /// </summary>
    private int scrollStopCount;

    [System.NonSerialized]
    public ManagerPageBase mpb;

    /// <summary>
    /// Set once ResetAllItems has run, so the full layout happens only on the first eligible Update
    /// after Initialize.
    /// </summary>
    private bool isResetAll;

    public LeagueBrigadeRollListAdviser()
    {
    }

    //車戦ユニット編成
    public float defaultWidth
    {
        get;
        set;
    }

    //車戦ユニット編成
    public bool isRollListStatic
    {
        get
        {
            // isPrevStatic is true while the clip offset is changing and becomes false after two
            // still frames, so this reads true during scrolling.
            return (isPrevStatic);
        }
    }

    public override void Awake()
    {
        base.Awake();
    }

    public override void Start()
    {
        base.Start();
        defaultWidth = scrollView.localPosition.x;

        // Teams per unit of item width.
        this.rate = (float)ed.leagueTeamCount / this.itemSize;
        this.max = this.contents.childCount;
    }

    public override void Initialize(int _setIndex = 0)
    {
        this.max = this.contents.childCount;
        this.isResetAll = false;
        // Update does nothing until this flag is set.
        initFlag = true;
    }

    public void Update()
    {
        if (!initFlag)
        {
            return;
        }

        // Waits until ExternalData reports at least one team before laying out items.
        if (!this.isResetAll && ed.leagueTeamCount > 0)
        {
            ResetAllItems();
        }
        UpdateCurrentTeamNo();
    }

    private void UpdateCurrentTeamNo(bool isReset = false)
    {
        if (ed.leagueTeamCount == 0)
        {
            return;
        }

        //スクロール監視
        if (Mathf.Approximately(this.scrollPrevOffset, this.panel.clipOffset.x))
        {
            // The offset must stay unchanged for two frames in a row before the list counts as
            // stopped.
            if (this.scrollStopCount < 2)
            {
                if (++this.scrollStopCount >= 2)
                {
                    if (this.isPrevStatic)
                    {
                        this.isPrevStatic = false;
                    }
                }
            }
        }
        else
        {
            if (!this.isPrevStatic)
            {
                this.isPrevStatic = true;
            }
            this.scrollPrevOffset = this.panel.clipOffset.x;
            this.scrollStopCount = 0;
        }

        int teamCount = ed.leagueTeamCount;
        // Offset measured in items, rounded to one decimal.
        double offset = System.Math.Round(panel.clipOffset.x / itemSize, 1);
        // Integer division keeps only whole laps: with 3 teams and an offset of 4.0, (int)5 / 3 *
        // 3 = 3.
        double prevOffset = (int)(offset + ((offset < 0) ? -1 : 1)) / teamCount * teamCount;
        double currentOffset = ed.currentLeagueTeamNo - 1;
        if (offset < 0)
        {
            // For a negative offset, the stored team is expressed as a negative distance: with 3
            // teams, team 2 gives -(2 % 3) = -2 and team 1 gives 0.
            currentOffset = -((teamCount - currentOffset) % teamCount);
        }

        // A change is accepted only once the offset is at least one item away from the stored
        // team's position; for example, offset 4.0 with 3 laps and team 2 gives 4 - 4 = 0, so
        // nothing changes.
        bool isDiffOffset = System.Math.Abs(offset - (prevOffset + currentOffset)) >= 1;
        // The team comes from the centre-on-child target, so it reflects where the list will
        // settle; a target x of -450 with item size 225 and 3 teams gives -2, which is shifted to
        // 1, meaning team 2.
        int teamIndex = (int)System.Math.Round(System.Math.Round(uiCenterOnChild.GetTargetPos().x, 1) / itemSize) % teamCount;
        if (teamIndex < 0)
        {
            teamIndex += teamCount;
        }

        //チーム番号更新
        if ((isDiffOffset && (ed.currentLeagueTeamNo - 1) != teamIndex) || isReset)
        {
            int teamNo = teamIndex + 1;

            ed.SetCurrentLeagueTeamNo(teamNo);

            List<LeagueBrigadeListItem> brigadeListItems = this.mpb.leaguePageManager.brigadeListItems;
            if (brigadeListItems.Count > 0)
            {
                int centerItemIndex = (int)System.Math.Round(System.Math.Round(uiCenterOnChild.GetTargetPos().x, 1) / itemSize) % brigadeListItems.Count;
                if (centerItemIndex < 0)
                {
                    centerItemIndex += brigadeListItems.Count;
                }

                for (int i = 0; i < brigadeListItems.Count; ++i)
                {
                    int tmp = (brigadeListItems[i].itemIndex - centerItemIndex) % brigadeListItems.Count;
                    if (tmp < 0)
                    {
                        tmp += brigadeListItems.Count;
                    }

                    // Each item's distance from the centre item picks its team, and the last item
                    // wraps to the team before the centre; with 3 items, 5 teams and team index 4
                    // centred on item 0, the items show teams 4, 0 and 3.
                    int plus = (tmp < (brigadeListItems.Count - 1)) ? 0 : brigadeListItems.Count;
                    int setTeamIndex = (teamIndex + tmp + teamCount - plus) % teamCount;
                    brigadeListItems[i].SetItem(setTeamIndex);
                }
            }
        }
    }

    public System.Collections.IEnumerator SetTeamOffsetIndex(System.Action callback)
    {
        // Waits at most one frame while the spring or scrolling is active; it does not loop until
        // they stop.
        if (this.springPanel.enabled || this.isPrevStatic)
        {
            yield return null;
        }

        int teamCount = ed.leagueTeamCount;
        double offset = System.Math.Round(panel.clipOffset.x / itemSize, 1);
        double currentOffset = ed.currentLeagueTeamNo - 1;
        if (offset < 0)
        {
            currentOffset = -((teamCount - currentOffset) % teamCount);
        }

        // The cast truncates toward zero before the modulo, and negative results are then shifted
        // into range.
        int teamIndex = (int)offset % teamCount;
        if (teamIndex < 0)
        {
            teamIndex += teamCount;
        }
        int teamNo = teamIndex + 1;
        ed.SetCurrentLeagueTeamNo(teamNo);

        if (callback != null)
        {
            // The callback runs after the current team has been stored.
            callback();
        }
    }

    //車戦ユニット編成
    public int GetTeamIndex()
    {
        // Refreshes the team from the scroll position first, so the returned zero-based index is
        // current.
        UpdateCurrentTeamNo();

        int teamIndex = ed.currentLeagueTeamNo - 1;
        return (teamIndex);
    }

    public override void SetCenterChild(int _setIndex = 0)
    {
        if (this.contents.childCount < 1)
        {
            return;
        }

        // Wraps in both directions: index -1 with 3 children centres child 2.
        int targetIndex = _setIndex % this.contents.childCount;
        if (targetIndex < 0)
        {
            targetIndex += this.contents.childCount;
        }
        centerOnChild.CenterOn(this.contents.GetChild(targetIndex));
    }

    public void SetCenterTeam(int _setTeamIndex = 0)
    {
        int teamCount = ed.leagueTeamCount;
        // The centre team is read from the panel's clip offset.
        double offset = System.Math.Round(panel.clipOffset.x / itemSize, 1);
        int teamIndex = (int)offset % teamCount;
        if (teamIndex < 0)
        {
            teamIndex += teamCount;
        }
        int teamNo = teamIndex + 1;
        ed.SetCurrentLeagueTeamNo(teamNo);

        List<LeagueBrigadeListItem> brigadeListItems = this.mpb.leaguePageManager.brigadeListItems;
        if (brigadeListItems.Count > 0)
        {
            for (int i = 0; i < brigadeListItems.Count; ++i)
            {
                int tmp = (brigadeListItems[i].itemIndex - teamIndex) % brigadeListItems.Count;
                if (tmp < 0)
                {
                    tmp += brigadeListItems.Count;
                }

                int plus = (tmp < (brigadeListItems.Count - 1)) ? 0 : brigadeListItems.Count;
                int setTeamIndex = (teamIndex + tmp + teamCount - plus) % teamCount;
                Vector3 setPosition = brigadeListItems[i].transform.localPosition;
                int modIndex = (setTeamIndex - teamIndex) % teamCount;
                // modIndex is folded so that the item one team before the centre sits just left of
                // it: with 5 teams and team index 4, team 3 gives -1 (x = 3 items) and team 0
                // gives -4 + 5 = 1 (x = 5 items).
                if (modIndex >= (teamCount - 1))
                {
                    modIndex -= teamCount;
                }
                else if (modIndex <= ((teamCount - 1) * -1))
                {
                    modIndex += teamCount;
                }
                setPosition.x = (teamIndex + modIndex) * itemSize;
                brigadeListItems[i].transform.localPosition = setPosition;
                brigadeListItems[i].SetItem(setTeamIndex);

                if (!brigadeListItems[i].transform.gameObject.activeSelf)
                {
                    brigadeListItems[i].transform.gameObject.SetActive(true);
                }
            }

            // Centres the item now showing the centre team; if no item received that team, nothing
            // is centred.
            LeagueBrigadeListItem centerItem
            = brigadeListItems.Find((LeagueBrigadeListItem data) =>
            {
                return (data.teamIndex == teamIndex);
            });

            if (centerItem != null)
            {
                centerOnChild.CenterOn(centerItem.transform);
            }
        }
    }

    public int GetCenterItemIndex()
    {
        double offset = System.Math.Round(panel.clipOffset.x / itemSize, 1);
        // Returns a child slot, not a team: an offset of 4.0 with 3 children returns 1.
        int centerItemIndex = (int)offset % this.contents.childCount;
        if (centerItemIndex < 0)
        {
            centerItemIndex += this.contents.childCount;
        }
        return (centerItemIndex);
    }

    public void ResetAllItems()
    {
        int teamIndex = ed.currentLeagueTeamNo - 1;
        Vector3 pos = panel.transform.localPosition;
        Vector2 clipOffset = panel.clipOffset;
        // Panel position and clip offset move by opposite amounts, which puts the stored team at
        // the offset that SetCenterTeam then reads back.
        clipOffset.x = teamIndex * itemSize;
        pos.x = -1 * clipOffset.x;
        panel.clipOffset = clipOffset;
        panel.transform.localPosition = pos;

        int teamCount = teamIndex % this.max;
        SetCenterTeam(teamIndex);
        this.isResetAll = true;
    }
}

/*
 * Runs the unit menu scene, which has a single top page. The Start coroutine waits for common
 * initialization and then registers PageUnitMenuTop. After the scene fade-out it transitions to
 * the starting mode and sets isReady. OnEnable repeats the fade and transition when the object is
 * re-enabled after initialization. When the page turns on, it rebuilds the unit list from player
 * data, shows and resets the scroll bar, and clears the mission play mode. When it ends, it hides
 * the scroll bar.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class UnitMenuPageManager : ManagerPageBase {

    public Transform rootPageUnitMenuTop; 

    public PageUnitMenuTop pageUnitMenuTop; 

    [System.Serializable]
    public class DataPageUnitMenu { 

        public InfiniteScrollUnitMenuList list;
    };

    public DataPageUnitMenu dataPageUnitMenu;

    [System.Serializable]
    public class PageUnitMenuTop : PageBase { 

        DataPageUnitMenu pageUnitMenu { get { return umpm.dataPageUnitMenu; } }

        //========================================================
        public PageUnitMenuTop(ManagerPageBase mpb, Transform root)
                : base(mpb, root){
        }

        //========================================================

        public override void Start() {
            base.Start();
            // Entering this page always resets the battle mode to Normal.
            mpb.ed.battleMode = GameConfig.BattleMode.Normal;
        }

        //========================================================
        public override void End() {
            pageUnitMenu.list.SetActiveScrollBar(false);
        }

        //========================================================
        public override void Update() {

            base.Update();

            // The list is rebuilt only on the update where isOnChanged and isOn are both true, not
            // on every frame.
            if (isOnChanged && isOn) {

                //リストの生成
                pageUnitMenu.list.table.SetMoving(!mpb.ed.isTutorialOpen);
                pageUnitMenu.list.Initialize(mpb.ed.playerParamInfo.getUnitMenuDataList);
                pageUnitMenu.list.SetActiveScrollBar(true);
                pageUnitMenu.list.ResetScrollPosition();

                //ロビーでは開いた際にMissionFriendをリセットしておく
                mpb.ed.SetMissionPlayMode(ExternalData.MissionPlayMode.None);
            }

            if(isTweensOnChanged && !isTweensOn()){

            }
        }

        //========================================================

        //指定されたモードのpageか判別する
        public override bool isOnTransitMode(TransitMode transitMode) {
            // This page answers only for UnitMenu_Top.
            return (TransitMode.UnitMenu_Top == transitMode);
        }

        //========================================================

        public void Open() {
            // Requests the UnitMenu_Top transition without the two optional flags.
            mpb.sm.TransitTo(TransitMode.UnitMenu_Top, false, false);
        }

		//========================================================
        //アクティブな状態が変化した時に元に戻す
        protected override void OnChange(bool isOn) {

            //再度アクティブ化されたときにアニメが再生されない問題に対処する
            this.isOn = isOn;
            // Clearing prevTween and copying isOn into every tween lets the open animation play
            // again on the next activation.
            prevTween = false; //再アクティブになった時に再度アニメを再生する
            if (tweens != null) {
                foreach (Tween tween in tweens) {
                    tween.isOn = this.isOn;
                }
            }
        }

    }



    //========================================================
    public System.Collections.IEnumerator Start() {


        //初期化が終わったらスタート
        while (!SceneManager.isInitializeCommon) {
            // Checks once per frame until common initialization has finished.
            yield return null;
        }

        // The page is created here, not in Awake, so pageUnitMenuTop stays null until
        // initialization finishes.
        pages.AddPage(pageUnitMenuTop = new PageUnitMenuTop(this, rootPageUnitMenuTop));
        cm.ConnectClose();
        // isReady becomes true only inside the fade-out callback, after the transition has been
        // requested.
        cm.SceneFadeOut(() => {
            TransitPage(CheckStartTransitMode(TransitMode.UnitMenu_Top, ed.transitParam));
            isReady = true;
        });

        yield break;
    }

    void OnEnable() {

        // Before common initialization, OnEnable does nothing and the Start coroutine performs the
        // first transition.
        if(SceneManager.isInitializeCommon){
            cm.ConnectClose();
            cm.SceneFadeOut(() => {
                TransitPage(CheckStartTransitMode(TransitMode.UnitMenu_Top, ed.transitParam));
                isReady = true;
            });
        }
    }

    //========================================================
    public override void Awake() {
        base.Awake();
        // Registers this manager as the SceneUnitMenu scene.
        SetParam(SceneList.SceneUnitMenu);
    }

    //========================================================
    protected override void Update() {
        base.Update();
    }


}

/*
 * Runs the gacha result scene's pages. The Start coroutine waits until common scene setup is
 * finished, enables the footer collider and registers one PageGashaResult built around the drop
 * view. After the scene fade-out it transits to the start mode and marks the manager ready.
 * OnEnable repeats the fade-out and transit when common setup is already done. The page wires the
 * drop view's tap label and exit callback in its constructor, initializes the view when it starts,
 * and accepts only the GashaResult_Result mode.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Net;


public class GashaResultPageManager : ManagerPageBase
{

    /// \name 識別名
    /// \{
    public Transform rootPageGashaResult;            /// ガチャ結果
    public DropViewController dropView; //< 戦闘結果系のドロップビュー
    /// \}

    /// ページのデータ欄
    [Serializable]
    public class DataPageGashaResult
    {
        public GameObject GashaTapLabel;  //結果確認ボタン周りの余計なラベル
    }
    public DataPageGashaResult dataPageGashaResult;

    private IEnumerator Start()
    {
        // Yields one frame per check, so nothing below runs before common setup is done.
        while (!SceneManager.isInitializeCommon)
        {
            yield return null;
        }
        cm.pageManager.dataPageCommon.FooterColliderEnable(true);
        // The page is added before the fade-out so that the transit in the callback has a page
        // that accepts GashaResult_Result.
        pages.AddPage(new PageGashaResult(this, rootPageGashaResult, dropView));
        cm.SceneFadeOut(() =>
            {
                TransitPage(CheckStartTransitMode(TransitMode.GashaResult_Result, ed.transitParam));
                // isReady is set only after the transit, inside the fade-out callback.
                isReady = true;
            });
    }

    private void OnEnable()
    {
        // When common setup is not yet done, nothing happens here and Start performs the fade-out
        // and transit instead.
        if (SceneManager.isInitializeCommon)
        {
            cm.SceneFadeOut(() =>
                {
                    TransitPage(CheckStartTransitMode(TransitMode.GashaResult_Result, ed.transitParam));
                    isReady = true;
                });
        }
    }

    public override void Awake()
    {
        base.Awake();
        SetParam(SceneList.SceneGachaResult);
    }

    protected override void Update()
    {
        base.Update();
    }

    /// <summary>
    /// ガチャ結果.
    /// </summary>
	public class PageGashaResult : PageBase
	{
        private DropViewController dvc;

        public PageGashaResult(ManagerPageBase mpb, Transform root, DropViewController dvc)
            : base(mpb, root)
        {
            this.dvc = dvc;
            this.dvc.SetFirstExit(true);

            // The label comes from the serialized data, so dataPageGashaResult must be assigned
            // before this page is built; the label starts hidden.
            this.dvc.tapLabelObject = _pageGashaResult.GashaTapLabel;
            this.dvc.tapLabelObject.SetActive(false);

            // ExitGashaEvent is called before the drop view is closed.
            dvc.SetExitCallback(() => 
                {
                    mpb.um.ExitGashaEvent();
                    dvc.Close();
                });
        }

        private GashaResultPageManager.DataPageGashaResult _pageGashaResult
        {
            get { return grpm.dataPageGashaResult; }
        }

        #region データ反映

        public override void Start()
        {
            base.Start();
            SingleObject<AudioManager>.instance.BGMPlay("bgm_1_menu_home", SingleObject<ExternalData>.instance.getBgmVolume, true);
            
            dvc.Initialize();
            cm.pageManager.dataPageCommon.FooterColliderEnable(true);
        }

        /// <summary>
        /// このページが終了するときの処理(ページ遷移のEndではない).
        /// </summary>
        public override void End()
        {
            base.End();
        }

        public override void Update()
        {
            base.Update();

            if (isOnChanged)
            {
                if (isOn)
                {
                }
            }
            if (isTweensOnChanged)
            {
                if (!isTweensOn())
                {
                }
            }
        }
            #endregion

            #region トランジションモード指定

            /// <summary>
            /// Returns true only for GashaResult_Result; every other mode is refused.
            /// </summary>
            public override bool isOnTransitMode(TransitMode transitMode)
            {
                switch (transitMode)
                {
                    case TransitMode.GashaResult_Result:
                        return true;
                }
                return false;
            }

        #endregion
    }
}

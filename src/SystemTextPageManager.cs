/*
 * Shows the system text header and footer as pages driven by TransitMode. Each page reports
 * through isOnTransitMode which modes it belongs to: SystemText_Top covers the top, header and
 * footer pages, SystemText_Header the top and header, SystemText_Footer the top and footer, and
 * SystemText_None only the empty page. OpenHeader and OpenFooter pick a mode from the current one
 * and the label data for the destination in ed.transitParam.to, while CloseFooter and
 * IsCloseHeader step back down. Awake creates the label contents, and Start registers the pages
 * once SceneManager finishes initializing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SystemTextPageManager : ManagerPageBase
{
    public class PageNone : PageBase
    {
        public PageNone( ManagerPageBase _mpb , Transform _root ) : base( _mpb , _root ){}
        public override void Start(){}
        public override void End(){ base.End(); }
        public override void Update(){ base.Update(); }
        public override bool isOnTransitMode(TransitMode _transitMode)
        {
            return TransitMode.SystemText_None == _transitMode;
        }
        protected override void OnChange(bool _isOn)
        {
            base.OnChange(_isOn);
        }
    }

    public class PageTop : PageBase
    {
        public PageTop( ManagerPageBase _mpb , Transform _root ) : base( _mpb , _root ){}
        public override void Start(){}
        public override void End(){ base.End(); }
        public override void Update(){ base.Update(); }
        public override bool isOnTransitMode(TransitMode _transitMode)
        {
            return TransitMode.SystemText_Top == _transitMode ||
                   TransitMode.SystemText_Header == _transitMode ||
                   TransitMode.SystemText_Footer == _transitMode;
        }
        public void Open()
        {
            mpb.TransitPage(TransitMode.SystemText_Top);
        }
        public void Close()
        {
            mpb.TransitPage(TransitMode.SystemText_None);
        }
        protected override void OnChange(bool _isOn)
        {
            base.OnChange(_isOn);
        }
    }

    public class PageHeader : PageBase
    {
        public PageHeader( ManagerPageBase _mpb , Transform _root ) : base( _mpb , _root ){}
        public override void Start()
        {
            // Sets the header label for the destination mode, converting ed.transitParam.to
            // through int to TransitMode.
            stpm.systemTextPageManager.labelContents.SetSceneLabel((TransitMode)(int)mpb.ed.transitParam.to);
        }
        public override void End(){ base.End(); }
        public override void Update(){ base.Update(); }
        public override bool isOnTransitMode(TransitMode _transitMode)
        {
            return TransitMode.SystemText_Top == _transitMode ||
                   TransitMode.SystemText_Header == _transitMode;
        }
        protected override void OnChange(bool _isOn)
        {
            base.OnChange(_isOn);
        }
    }

    public class PageFooter : PageBase
    {
        public PageFooter( ManagerPageBase _mpb , Transform _root ) : base( _mpb , _root ){}
        public override void Start()
        {
        }
        public override void End(){ base.End(); }
        public override void Update(){ base.Update(); }
        public override bool isOnTransitMode(TransitMode _transitMode)
        {
            return TransitMode.SystemText_Top == _transitMode ||
                   TransitMode.SystemText_Footer == _transitMode;
        }
        protected override void OnChange(bool _isOn)
        {
            base.OnChange(_isOn);
        }
    }

    public GameObject       labelContentsPrefab;
    public SceneLabelContents   labelContents;

    public Transform        rootPageTop;
    public Transform        rootPageHeader;
    public Transform        rootPageFooter;
    public Transform        rootPageNone;

    public PageTop          pageTop;
    public PageHeader       pageHeader;
    public PageFooter       pageFooter;
    public PageNone         pageNone;

    public TransitParam     helpTransitParam    = new TransitParam();

    /// <summary>
    /// 初期化
    /// </summary>
    /// <returns>リターン</returns>
    private IEnumerator Start()
    {
        // Pages are registered only once SceneManager reports it is initialized. Until then
        // pageTop is null, and OpenAll and CloseAll do nothing.
        while (!SceneManager.isInitialize)
        {
            yield return null;
        }
        pages.AddPage(pageTop   = new PageTop  ( this , rootPageTop ));
        pages.AddPage(pageHeader= new PageHeader( this , rootPageHeader ));
        pages.AddPage(pageFooter= new PageFooter( this , rootPageFooter ));
        pages.AddPage(pageNone  = new PageNone ( this , rootPageNone ));

        // Starts with no header or footer shown, then flags the manager as ready.
        TransitPage(TransitMode.SystemText_None);
        isReady = true;
        yield break;
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        // Created in Awake under the header root, so labelContents exists before Start and before
        // any call to OpenHeader, IsCloseHeader or GetLabelContentsData.
        labelContents = ResourceManager.CreateObject<SceneLabelContents>(labelContentsPrefab, rootPageHeader);
        labelContents.labelContentsData = new SceneLabelContentsData();
    }

    protected override void Update()
    {
        base.Update();
    }

    public SceneLabelContentsAsset GetLabelContentsData(TransitMode _mode)
    {
        return labelContents.GetLabelContentsData(_mode);
    }

    public void OpenHeader()
    {
        // Runs only when the SystemTextManager singleton exists and stm is set. With no label data
        // for the destination mode, the current pages are left alone.
        if (SingleObject<SystemTextManager>.isInstance &&
            stm != null)
        {
            SceneLabelContentsAsset labelContentsData = labelContents.GetLabelContentsData((TransitMode)(int)ed.transitParam.to);
            if (labelContentsData != null)
            {
                // Label text is reset only when the data asks for a change while the current mode
                // is Transit_NONE.
                if (labelContentsData.isChange && transitMode == TransitMode.Transit_NONE)
                {
                    labelContents.ResetLabelText();
                }

                bool helpButtonState  = true;
                // HelpButtonState also stores the help transit parameter and selects the help page
                // as a side effect. Only HelpType.Non hides the button and its texture.
                switch(HelpButtonState())
                {
                case TransitModeParamData.HelpType.Non:          helpButtonState = false; break;
                case TransitModeParamData.HelpType.Help:         break;
                case TransitModeParamData.HelpType.Description: break;
                }
                labelContents.helpButton.SetActive(helpButtonState);
                labelContents.helpTextureString.enabled = helpButtonState;

                // A disabled header turns every page off. Otherwise the header mode is requested
                // only when the header text changes, and unchanged text leaves the current mode as
                // is.
                if (labelContents.IsDisableHeader(labelContentsData))
                {
                    TransitPage(TransitMode.Transit_NONE);
                }
                else
                {
                    if (labelContents.IsChangeHeaderText(labelContentsData))
                    {
                        TransitPage(TransitMode.SystemText_Header);
                    }
                }
            }
        }
    }

    public TransitModeParamData.HelpType HelpButtonState()
    {
        // Looks the destination mode up again, so calling this directly also updates
        // helpTransitParam and the help page selection. With no data it returns Non and changes
        // nothing.
        SceneLabelContentsAsset labelContentsData = labelContents.GetLabelContentsData((TransitMode)(int)ed.transitParam.to);
        if(labelContentsData != null)
        {
            helpTransitParam = labelContentsData.transitParamHelp.transitParam;
            ed.SetSelectHelpPage(labelContentsData.transitParamHelp);
            return labelContentsData.transitParamHelp.helpButton_state;
        }
        return TransitModeParamData.HelpType.Non;
    }

    public bool IsCloseHeader(TransitMode _transitMode)
    {
        if (SingleObject<SystemTextManager>.isInstance &&
            stm != null)
        {
            // There are three outcomes. Data with changed header text turns the pages off and
            // returns true, and missing data turns them off and returns false. Data with unchanged
            // text returns false without a transition.
            SceneLabelContentsAsset labelContentsData = labelContents.GetLabelContentsData(_transitMode);
            if (labelContentsData != null)
            {
                if ( labelContents.IsChangeHeaderText(labelContentsData) )
                {
                    TransitPage(TransitMode.Transit_NONE);
                    return true;
                }
            }
            else
            {
                TransitPage(TransitMode.Transit_NONE);
                return false;
            }
        }

        return false;
    }

    public void OpenFooter()
    {
        // Footer open adds the footer to the current mode: None goes to Footer, Header goes to
        // Top, Top and Footer stay as they are.
        switch ( transitMode )
        {
        // Modes outside these four, such as Transit_NONE, match no case and leave the pages as
        // they are.
        case TransitMode.SystemText_Top:    TransitPage( TransitMode.SystemText_Top ); break;
        case TransitMode.SystemText_None:   TransitPage( TransitMode.SystemText_Footer ); break;
        case TransitMode.SystemText_Header: TransitPage( TransitMode.SystemText_Top ); break;
        case TransitMode.SystemText_Footer: TransitPage( TransitMode.SystemText_Footer ); break;
        }
    }

    public void CloseFooter()
    {
        // Removes the footer from the current mode: Top drops to Header and Footer drops to None,
        // while Header and None request their own mode again. Any other mode matches no case and
        // does nothing.
        switch ( transitMode )
        {
        case TransitMode.SystemText_Top:    TransitPage( TransitMode.SystemText_Header ); break;
        case TransitMode.SystemText_None:   TransitPage( TransitMode.SystemText_None ); break;
        case TransitMode.SystemText_Header: TransitPage( TransitMode.SystemText_Header ); break;
        case TransitMode.SystemText_Footer: TransitPage( TransitMode.SystemText_None ); break;
        }
    }

    public void OpenAll()
    {
        // Goes through the top page, so OpenAll requests SystemText_Top, which shows all three
        // visible pages, and CloseAll returns to SystemText_None.
        if ( pageTop != null ) pageTop.Open();
    }

    public void CloseAll()
    {
        if ( pageTop != null ) pageTop.Close();
    }
}

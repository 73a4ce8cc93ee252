/*
 * Runs the gacha view scene. Once common scene setup is complete, it registers a single top page,
 * then runs the scene fade and, in its callback, transits to the page chosen from the transit
 * parameter and marks the manager ready. The page starts the gacha presentation when it switches
 * on. Once the presentation reports it has ended, the page loads the gacha result scene a single
 * time.
 */
using UnityEngine;
using System.Collections;

public class GashaViewPageManager : ManagerPageBase {

	/*--- public ---*/
	public Transform rootPageGashaViewTop;
	public GashaUXManager gashaUXManager;

	/*===========================================================================*/
	/*===========================================================================*/
	IEnumerator Start() {
		// Polls once per frame until common initialization is complete.
		while( !SceneManager.isInitializeCommon ) {
			yield return null;
		}
		
		pages.AddPage( new PageGashaViewTop(this, rootPageGashaViewTop) );

		//############ スプラッシュフェードアウト終了後動作させる
		cm.SceneFadeOut( () => {
			TransitPage( CheckStartTransitMode(TransitMode.GashaView_Top, ed.transitParam) );
			isReady = true;
			return;
		});
	}
	/// <summary>
	/// When common setup is already done at enable time, runs the same fade and transit as Start.
	/// </summary>
	void OnEnable() {
		if (SceneManager.isInitializeCommon) {
			cm.SceneFadeOut( () => {
				TransitPage( CheckStartTransitMode(TransitMode.GashaView_Top, ed.transitParam) );
				isReady = true;
				return;
			});
		}
	}

	public override void Awake() {
		base.Awake();
		SetParam( SceneList.SceneGashaView );
	}

	protected override void Update() {
		base.Update();
	}
	
	/**
	 *  ※ページ毎に継承して下さい
	 *  **/
	public class PageGashaViewTop : PageBase
	{
		/// <summary>
		/// Latches after the result scene load is requested, so it is requested once while the
		/// presentation stays ended.
		/// </summary>
		private bool isEnd = false;
		GashaUXManager _gasha;

		private GashaUXManager gasha
		{
			get
			{
				// Resolved on first use and cached; the Unity object check also treats a destroyed
				// manager as missing.
				if (!_gasha) {
					_gasha = gvpm.gashaViewPageManager.gashaUXManager;
				}
				return _gasha;
			}
		}
		
		public PageGashaViewTop(ManagerPageBase mpb, Transform root ) : base(mpb, root)
		{
		}
		
		public override void Start( ) {
			base.Start( );
			
			// Creates the input manager only if none exists, and hands it the main camera's
			// VirtualResolution.
			if ( !InputManager.getInstance ) {
				InputManager.Create();
				InputManager.getInstance.SetVR(mpb.mainCamera.GetComponent<VirtualResolution>());
			}
			cm.pageManager.dataPageCommon.FooterColliderEnable( true );
			mpb.ed.isDisableBeginnerAchievement = false;
		}
		public override void End( ) {
			base.End( );
			gasha.End();
			cm.pageManager.dataPageCommon.FooterColliderEnable( false );
        }

		public override void Update( ) {
			base.Update( );
			if (gasha.isEnd() && !isEnd) {
				isEnd = true;
				/*----- ガシャ演出終了 -----*/
				SingleObject<SceneManager>.instance.LoadScene( SceneList.SceneGachaResult ,  TransitMode.GashaResult_Result);
			}
			// Starts playback on the update in which the page switches on.
			if ( isOnChanged && isOn ) {
				gasha.StartPlay();
			}
		}

		
		/* -------------------------------------------------------------------------------- */
		public override bool isOnTransitMode( TransitMode transitMode )
		{
			return( transitMode == TransitMode.GashaView_Top );
		}
	}
}

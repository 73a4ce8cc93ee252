/*
 * A player-vs-player battle character that keeps a floating HP bar in sync and animates being
 * pushed back along the speed line. HP values reach the bar only when hp differs from lastHP, and
 * mounting or unmounting resets lastHP to -1 to force a refresh. ReplaceSpeedIcon queues a
 * LineBack task on the game manager. That task reads the process given to SetSpeedProcess and
 * moves its position back by lineBack, stopping at 0. Each update the bar follows the shadow, and
 * it is hidden during blind and after death once its progress animation has finished.
 */
using UnityEngine;
using GameBattle;

using CLerp = GameBattle.GameUtility.CLerp;

public class CharacterPvP : CharacterUnit
{
	private HpBar			hpBar			= null;
	private int				lastHP			= 0;
	private bool			isControl		= false;
	/// <summary>
	/// Taken from the first down effect that is passed in, then reused for every later LineBack
	/// task.
	/// </summary>
	private System.Nullable<float>	downEffectTime	= null;
	private int back = 0;
	private BattleSpeedManager.ProcessModule process;

	/// <summary>
	/// Negative values are clamped to 0, and at 0 ReplaceSpeedIcon returns without queuing
	/// anything.
	/// </summary>
	public override int		lineBack		{ get { return back; } set { back = Mathf.Max( 0, value ); } }
	public override bool	isPlayerControl	{ get { return this.isControl; } }

	public override void SetControlPlayer( bool isControl ) {
		this.isControl = isControl;
	}
	public override void SetHpBar( System.Func<HpBar> hpBarCall, int alert ) {
		// Seeding lastHP with the current hp stops BattleUpdate from redrawing the bar until hp
		// changes; for example, hp 300 of maxHp 1200 gives a progress of 0.25.
		this.lastHP = this.hp;
		int _hp = this.maxHp;
		this.hpBar = hpBarCall();
		this.hpBar.ChangeLayout_League( this.isControl );
		this.hpBar.SetProgress( (float)this.lastHP/_hp );
		this.hpBar.SetHp( this.lastHP );
		this.hpBar.SetMaxHp( _hp );
		this.hpBar.SetAlertHP( alert );
		this.hpBar.SetAttributeName( this.info.unit.attr );
		this.SetHpBarReceiveCall( this.hpBar );
	}
	public override void SetSpeedProcess( BattleSpeedManager.ProcessModule process ) {
		this.process = process;
	}
	public override void ReplaceSpeedIcon( SpriteEffectController downEffect ) {
		if ( this.back == 0 )
			return;
		if ( !this.downEffectTime.HasValue )
			this.downEffectTime = downEffect.GetCurrentLabelTime();
		this.gm.AddTask( new LineBack( this, this.downEffectTime.Value ) );
	}
	class LineBack : GameManager.ITask
	{
		private CharacterPvP owner;
		private CLerp lerp;
		private BattleSpeedIcon icon;
		private BattleSpeedManager.ProcessModule process;
		private float position;
		private float arrival;

		public bool isEnd { get { return this.lerp.isEnd; } }

		public LineBack( CharacterPvP owner, float time )
		{
			this.owner = owner;
			this.lerp = time;
		}
		public void Setup()
		{
			this.process = this.owner.process;
			this.position = this.process.getPosition;
			// The position never goes below 0: a position of 5 with back 8 gives an arrival of 0,
			// not -3.
			this.arrival = Mathf.Max( 0, this.position - owner.back );
			this.icon = this.process.getIcon;
			this.lerp.start = 0;
			this.lerp.next = 1;
		}
		public void UpdateReset()
		{
		}
		public void Update()
		{
			this.lerp.time = 1;
			float value = this.lerp;
			// Scale follows a round-trip ease of the lerp value. Position moves from the start
			// toward arrival with EaseOutQuad applied to that same value.
			this.icon.SetLocalScale( GameUtility.EaseQuadRoundTrip( value ) );
			this.process.SimulateLineBack(
				Mathf.Lerp( this.position, this.arrival, GameUtility.EaseOutQuad( value ) ) );
		}
		public void Final()
		{
			// Restores the icon scale that Update changed.
			this.icon.ResetLocalScale();
		}
	}
	public override void MountController()
	{
		base.MountController();
		if ( this.hpBar )
			this.hpBar.cachedGameObject.SetActive( true );
		// For any non-negative hp, -1 never matches, so the next BattleUpdate or DeadUpdate pushes
		// fresh values to the bar.
		this.lastHP = -1;
	}
	public override void UnMountController()
	{
		base.UnMountController();
		if ( this.hpBar )
			this.hpBar.cachedGameObject.SetActive( false );
		this.lastHP = -1;
	}
	public override void RemoveSpriteController()
	{
		base.RemoveSpriteController();
		if ( this.hpBar )
			GameObject.Destroy( this.hpBar.cachedGameObject );
	}
	public override void BattleUpdate()
	{
		base.BattleUpdate();
		if ( this.hpBar ) {
			// The bar snaps to the shadow's world position and is then shifted by the view offset
			// in local space.
			this.hpBar.cachedTransform.position = this.shadow.cachedTransform.position;
			this.hpBar.cachedTransform.localPosition += GameUtility.cHpBarViewOffset;
			if ( this.lastHP != this.hp ) {
				this.lastHP = this.hp;
				float progress = (float)this.lastHP / this.maxHp;
				this.hpBar.SetProgress( progress );
				this.hpBar.SetHp( this.lastHP );
			}
		}
	}
	public override void DeadUpdate()
	{
		base.DeadUpdate();
		if ( this.lastHP != this.hp ) {
			this.lastHP = this.hp;
			float progress = (float)this.lastHP / this.maxHp;
			if ( this.hpBar ) {
				this.hpBar.SetProgress( progress );
				this.hpBar.SetHp( this.lastHP );
			}
		}
		// After death the bar stays visible until its progress animation ends, then it is hidden.
		if ( this.hpBar && this.hpBar.cachedGameObject.activeInHierarchy && !this.hpBar.isUpdateProgress() )
			this.hpBar.cachedGameObject.SetActive( false );
	}
	public override void BlindBegin()
	{
		base.BlindBegin();
		if ( this.hpBar )
			this.hpBar.cachedGameObject.SetActive( false );
	}
	public override void BlindEnd()
	{
		base.BlindEnd();
		if ( this.hpBar )
			this.hpBar.cachedGameObject.SetActive( true );
	}
	public override void SetPlateSprite(System.Func<TextureString> spriteCreate)
	{
		if(!this.hudSprite)
			this.hudSprite = spriteCreate();
		// The plate texture is chosen by indexing cPlayerRankingList with the player number.
		this.hudSprite.fileName = CharacterUnit.cPlayerRankingList[this._playerNumber];
		this.hudSprite.SetTexture( ResourceManager.ShaderFormat.RGBA );
		this.hudSprite.pivot = UIWidget.Pivot.Bottom;
		this.hudSprite.cachedGameObject.SetActive( this.controller.isActive );
	}
}

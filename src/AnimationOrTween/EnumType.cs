namespace AnimationOrTween
{
	/// <summary>
	/// The values are signed so that a direction can be used directly as a sign, for example to
	/// flip a tween. Toggle (0) carries no sign of its own.
	/// </summary>
	public enum Direction
	{
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}

	// What to do if the target game object is currently disabled
	public enum EnableCondition
	{
		DoNothing = 0,
		EnableThenPlay = 1,
		IgnoreDisabledState = 2,
	};

	// What to do with the target game object after the animation completes
	public enum DisableCondition
	{
		/// <summary>
		/// The sign matches Direction. -1 disables after the reverse play and 1 after the forward
		/// play.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	};

	public enum Trigger
	{
		OnClick,
		OnHover,
		OnPress,
		OnHoverTrue,
		OnHoverFalse,
		OnPressTrue,
		OnPressFalse,
		OnActivate,
		OnActivateTrue,
		OnActivateFalse,
		OnDoubleClick,
		OnSelect,
		OnSelectTrue,
		OnSelectFalse,
	}
}

/// <summary>
/// ヘルプリスト種別の定義
/// </summary>
public enum HelpListType
{
	Main,
	Sub,
}
/// <summary>
/// ロード用フェーズ
/// 外部から使用される場合があるので、MAX_はナシ
/// </summary>
public enum LoadingHelpPhase
{
	/// <summary>
	/// Error is below zero, apart from the real phases.
	/// </summary>
	Error	= -1,

	Wait	= 0,
	Loading	= 1,
	Unload	= 2,
}
/// <summary>
/// ステージ種別定義
/// </summary>
public enum StageType2
{
	Story = 0,
	Event = 1
}
/// <summary>
/// 依頼地を放棄するタイプ
/// </summary>
public enum MissionGiveUpType
{
	/// <summary>
	/// Values start at 1, so a default of 0 matches no member.
	/// </summary>
	Menu = 1,
	Continue = 2,
	Rejoin = 3,
}

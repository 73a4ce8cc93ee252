/// <summary>
/// UIManager と、シーンキャッシュ(ManagerPageBase)から各シーンのページマネージャーを引くショートカット
/// 別シーンの時は null
/// </summary>
public partial class ManagerPageBase
{
	/// <summary>
	/// Returns the shared UIManager, not anything owned by this page manager.
	/// </summary>
	public UIManager um { get { return UIManager.instance; } }

	/// <summary>
	/// Each of these casts this object with as, so it returns the manager itself when it is that
	/// type and null otherwise; for example, leaguePageManager is non-null only on a
	/// LeaguePageManager.
	/// </summary>
	public AchievementsPageManager achievementsPageManager { get { return this as AchievementsPageManager; } }
	public ArenaPageManager arenaPageManager { get { return this as ArenaPageManager; } }
	public BattleResultPageManager battleResultPageManager { get { return this as BattleResultPageManager; } }
	public DebugAPIPageManager debugAPIPageManager { get { return this as DebugAPIPageManager; } }
	public FriendPageManager friendPageManager { get { return this as FriendPageManager; } }
	public GashaViewPageManager gashaViewPageManager { get { return this as GashaViewPageManager; } }
	public LeaguePageManager leaguePageManager { get { return this as LeaguePageManager; } }
	public LeagueResultPageManager leagueResultPageManager { get { return this as LeagueResultPageManager; } }
	public NekobaaPageManager nekobaaPageManager { get { return this as NekobaaPageManager; } }
	public SystemTextPageManager systemTextPageManager { get { return this as SystemTextPageManager; } }
}

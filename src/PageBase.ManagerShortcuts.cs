/// <summary>
/// 各シーンのページから自分のページマネージャーを引くショートカット
/// </summary>
public partial class PageBase
{
	/// <summary>
	/// Each shortcut casts mpb with `as`, so it returns null instead of throwing when mpb is a
	/// different manager type. Callers must null-check it whenever the page can live under another
	/// scene's manager.
	/// </summary>
	public CommonPageManager cpm { get { return mpb as CommonPageManager; } }
	public SystemTextPageManager stpm { get { return mpb as SystemTextPageManager; } }
	public AchievementsPageManager ampm { get { return mpb as AchievementsPageManager; } }
	public DebugAPIPageManager dapm { get { return mpb as DebugAPIPageManager; } }
	/// <summary>
	/// dapim is the same cast as dapm; both give DebugAPIPageManager.
	/// </summary>
	public DebugAPIPageManager dapim { get { return mpb as DebugAPIPageManager; } }
	public GashaPageManager gpm { get { return mpb as GashaPageManager; } }
	public GashaResultPageManager grpm { get { return mpb as GashaResultPageManager; } }
	public GashaViewPageManager gvpm { get { return mpb as GashaViewPageManager; } }
	public LeaguePageManager lgpm { get { return mpb as LeaguePageManager; } }
	public LeagueResultPageManager lrpm { get { return mpb as LeagueResultPageManager; } }
	public NekobaaPageManager nbpm { get { return mpb as NekobaaPageManager; } }
	public PresentBoxPageManager pbpm { get { return mpb as PresentBoxPageManager; } }
	public UnitMenuPageManager umpm { get { return mpb as UnitMenuPageManager; } }
	public MixPageManager mxpm { get { return mpb as MixPageManager; } }
}

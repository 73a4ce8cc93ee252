/// <summary>
/// ストーリーステージのバナー
/// </summary>
public class BannerStoryStageBase : BannerStageBase
{
	/// <summary>
	/// バナーの準備
	/// </summary>
	public void Initialize(uint _imageId)
	{
		// Must be set before base.Initialize, since SetUV reads textureCombiner.
		textureCombiner = ed.rm.stageBannerStoryTextureCombiner;
		base.Initialize(_imageId);
		// Applied after the base setup, so the story banner always draws at depth 20.
		SetDepth(20);
		
	}
}

/*
 * A pair of bundle path and asset name that identifies one loaded asset.
 */
namespace AssetBundleResource
{
	/// <summary>
	/// 読み込んだ資産がどのバンドルのどの資産か(LoadCallback で結果と一緒に渡す)
	/// </summary>
	public class AssetBundleAssetData
	{
		public string bundlePath;
		public string assetName;

		public AssetBundleAssetData(string _bundlePath, string _assetName)
		{
			bundlePath = _bundlePath;
			assetName = _assetName;
		}
	}
}

using System;
using AssetBundleResource;
using UnityEngine;

namespace AssetBundleResource
{
    // ロード結果を通知するコールバック
    public delegate void LoadCallback(ExternalData ed, UnityEngine.Object asset, Action finished, AssetBundleAssetData assetData = null );
}

using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// リソースの生成と解放を受け持つ常駐マネージャー
/// プレハブ(またはそのパス)からの生成、テクスチャからのマテリアル生成、読み込んだアトラスの解放を行う。
/// </summary>
public class ResourceManager : SingleObject<ResourceManager>
{
	/// <summary>マテリアルのシェーダー形式</summary>
	public enum ShaderFormat {
		RGBA,	//!< 透過あり
		RGB,	//!< 透過なし
	}

	const string SHADER_RGBA = "Unlit/Transparent Colored";
	const string SHADER_RGB = "Unlit/Texture";

	/// <summary>アセットバンドルから読み込んだアトラス(番号ごと)</summary>
	Dictionary<int, List<Material>> assetbundledAtlases = new Dictionary<int, List<Material>>();

	#region 生成
	/// <summary>
	/// Resources のパスにあるプレハブから生成する
	/// </summary>
	public static T CreateObject<T>(string _path) where T : Component {
		return CreateObject<T>(Resources.Load(_path) as GameObject);
	}

	/// <summary>
	/// プレハブから生成して T を返す。_parent があればその子にして位置 0・拡大 1 に揃える。
	/// </summary>
	public static T CreateObject<T>(GameObject _prefab, Transform _parent = null) where T : Component {
		return CreateObject(_prefab, _parent).GetComponent<T>();
	}

	public static T CreateObject<T>(GameObject _prefab, Transform _parent, Vector3 _localPosition) where T : Component {
		T obj = CreateObject<T>(_prefab, _parent);
		obj.transform.localPosition = _localPosition;
		return obj;
	}

	public static T CreateObject<T>(GameObject _prefab, Transform _parent, Vector3 _localPosition, Vector3 _localScale) where T : Component {
		T obj = CreateObject<T>(_prefab, _parent, _localPosition);
		obj.transform.localScale = _localScale;
		return obj;
	}

	/// <summary>
	/// プレハブから生成する。_parent があればその子にして位置 0・拡大 1・親のレイヤーに揃える。
	/// </summary>
	public static GameObject CreateObject(GameObject _prefab, Transform _parent = null) {
		GameObject obj = (GameObject)Instantiate(_prefab);
		if (_parent != null) {
			obj.transform.parent = _parent;
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localScale = Vector3.one;
			obj.layer = _parent.gameObject.layer;
		}
		return obj;
	}
	#endregion

	#region マテリアル
	/// <summary>
	/// テクスチャを貼ったマテリアルを作る
	/// </summary>
	public static Material CreateMaterial(Texture _texture, ShaderFormat _format = ShaderFormat.RGBA) {
		Material material = new Material(Shader.Find(_format == ShaderFormat.RGB ? SHADER_RGB : SHADER_RGBA));
		material.mainTexture = _texture;
		return material;
	}

	/// <summary>
	/// 透過なしのマテリアルを作る
	/// </summary>
	public static Material CreateMaterialRGB(Texture _texture) {
		return CreateMaterial(_texture, ShaderFormat.RGB);
	}
	#endregion

	#region 解放
	/// <summary>
	/// アセットバンドルから読み込んだアトラスを番号に登録する(UnloadAssetbundledAtlases で解放される)
	/// </summary>
	public void AddAssetbundledAtlas(int _atlasId, Material _material) {
		List<Material> list;
		if (!assetbundledAtlases.TryGetValue(_atlasId, out list)) {
			list = new List<Material>();
			assetbundledAtlases.Add(_atlasId, list);
		}
		list.Add(_material);
	}

	/// <summary>
	/// 番号のアトラスを全て解放する
	/// </summary>
	public void UnloadAssetbundledAtlases(int _atlasId) {
		List<Material> list;
		if (assetbundledAtlases.TryGetValue(_atlasId, out list)) {
			foreach (Material material in list) {
				UnloadAssetBundleMaterial(material);
			}
			assetbundledAtlases.Remove(_atlasId);
		}
	}

	/// <summary>
	/// アセットバンドルから読み込んだマテリアルをテクスチャごと解放する
	/// </summary>
	public void UnloadAssetBundleMaterial(Material _material) {
		if (_material == null) {
			return;
		}
		if (_material.mainTexture != null) {
			Resources.UnloadAsset(_material.mainTexture);
		}
		Destroy(_material);
	}

	/// <summary>
	/// 参照されていないアセットを解放する
	/// </summary>
	public void UnloadUnusedAssets() {
		Resources.UnloadUnusedAssets();
	}
	#endregion
}

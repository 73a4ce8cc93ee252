/*
 * Carries a scene transition as a scene name and four unsigned numbers, built from enums, raw
 * values or a URL query. GetSceneJumpParam takes the text after the first '?' and hands it to
 * DeployURLParam, which reads scene, to, data, mode and type from key=value pairs. A URL without a
 * scene key yields null rather than an object.
 */
using UnityEngine;

/// <summary>
/// シーン遷移時に使用するパラメータ
/// </summary>
[System.Serializable]
public class TransitParam
{
	/// <summary>
	/// シーン
	/// </summary>
	public string scene;
	/// <summary>
	/// 遷移先
	/// </summary>
	public uint to;
	/// <summary>
	/// データ型(通常は0。友人一覧モードで友人一覧かお知らせ一覧なのかの識別に使っている)
	/// </summary>
	public uint data;
	/// <summary>
	/// モード指定(主にデバイスがセットアップをしているかいないかの判定結果が入ったり入らなかったりする)
	/// </summary>
	public uint mode;
	/// <summary>
	/// 汎用型；検索時の条件識別に用いている。
	/// </summary>
	public uint type;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public TransitParam (){
		// Default points at the SceneList.Back scene with every number zero.
		scene = EnumExtensions.ToStringFromEnum(SceneList.Back);
		to = 0;
		data = 0;
		mode = 0;
		type = 0;
	}

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public TransitParam( SceneList _scene, TransitMode _to, ExternalData.FriendListType _friend, ExternalData.PresentIconType _present )
	{
		scene = EnumExtensions.ToStringFromEnum(_scene);
		to = (uint)_to;
		data = (uint)_friend;
		mode = 0;
		type = 0;
	}

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public TransitParam( SceneList _scene, TransitMode _to ){
		scene = EnumExtensions.ToStringFromEnum(_scene);
		to = (uint)_to;
		data = 0;
		mode = 0;
		type = 0;
	}

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public TransitParam(string _scene, uint _to, uint _data, uint _mode, uint _type){
		scene = _scene;
		to = _to;
		data = _data;
		mode = _mode;
		type = _type;
	}

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public TransitParam( string _scene, TransitMode _to , uint _data = 0, uint _mode = 0, uint _type = 0){
		scene = _scene;
		to = (uint)_to;
		data = _data;
		mode = _mode;
		type = _type;
	}

	/// <summary>
	/// URLからパラメータ生成
	/// </summary>
	public static TransitParam DeployURLParam( string _urlQuery ){
		// Strips every '?', not only a leading one, before splitting on '&'.
		string param = _urlQuery.Replace ("?", string.Empty);

		string[] paramArray = param.Split (new char[1]{ '&' });

		string scene	= string.Empty;
		uint to		= 0;
		uint data		= 0;
		uint mode		= 0;
		uint type		= 0;

		for (int i = 0; i < paramArray.Length; i++) {

			// Only the first two pieces are kept, so "to=1=2" reads as "1"; a piece without '='
			// leaves the key empty and the switch ignores it.
			string[] splitData = paramArray [i].Split ( new char[1]{'='} );

			string key = string.Empty;
			string val = string.Empty;

			if( splitData.Length > 1 ){
				key = splitData[0];
				val = splitData[1];
			}

			switch(key){
				case "scene": scene = val; break;
				case "to":
					// TryParse writes 0 on failure, so a bad or negative number becomes 0; a
					// repeated key keeps its last value.
					if( !uint.TryParse(val, out to) ){
					}
					break;
				case "data":
					if( !uint.TryParse(val, out data) ){
					}
					break;
				case "mode":
					if( !uint.TryParse(val, out mode) ){
					}
					break;
				case "type":
					if( !uint.TryParse(val, out type) ){
					}
					break;
			}
		}

		//sceneが存在していないのであれば nuul
		if (scene == string.Empty) {
			return null;
		}

		TransitParam ret	= new TransitParam( scene, to, data, mode ,type );

		return ret;
	}

	/// <summary>
	/// シーン遷移 URL を取得
	/// </summary>
	public static TransitParam GetSceneJumpParam( string _url ){
		// Text after the first '?' is used; with no '?' the whole string is read as the query, and
		// anything after a second '?' is dropped.
		string[] strArray = _url.Split (new char[1]{ '?' });

		return DeployURLParam (strArray.Length > 1 ? strArray [1] : strArray [0]);
	}
}

using System;
using System.Collections.Generic;

namespace Net{
	/// <summary>
	/// アセット情報.
	/// </summary>
	[System.Serializable]
	public class AssetData
	{
		/// <summary>
		/// アセットのパス.
		/// </summary>
		public string path;
		
		/// <summary>
		/// アセット名.
		/// </summary>
		public string name;
		
		/// <summary>
		/// 更新日時.
		/// </summary>
		public int mtime;
		
		/// <summary>
		/// コンストラクタ.
		/// </summary>
		public AssetData()
		{
			// Strings start empty, so ToString never prints null.
			Initialize();
		}
		
		/// <summary>
		/// 情報確認用の文字列.
		/// </summary>
		/// <returns>The string.</returns>
		public override string ToString()
		{
			return string.Format("path={0}, name={1}, mtime={2}", this.path, this.name, this.mtime);
		}
		
		/// <summary>
		/// リスト表示用の情報を返す.
		/// </summary>
		/// <returns>The string.</returns>
		/// <param name="assets">Assets.</param>
		public static string ToStringList(List<AssetData> assets)
		{
			// The builder comes from a shared helper. Its contents are read back with ToString
			// before the method returns.
			var builder = TS.Utility.getBuilderInstance();
			// Each asset becomes one line indented by four spaces. An empty list returns whatever
			// the builder already held, and a null list throws.
			foreach (AssetData asset in assets)
			{
				builder.Append("    ");
				builder.AppendLine(asset.ToString());
			}
			return builder.ToString();
		}
		
		/// <summary>
		/// メンバ変数の初期化.
		/// </summary>
		public void Initialize()
		{
			path = string.Empty;
			name = string.Empty;
			mtime = 0;
		}
	};
}

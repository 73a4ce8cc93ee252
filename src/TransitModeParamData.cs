/// <summary>
/// 遷移モードごとの設定 (マスターデータの1行)。
/// ExternalData.GetTransitModeDataList で遷移先のモードから引かれ、ヘルプの向き先とステージデータのリセットを決める。
/// </summary>
[System.Serializable]
public class TransitModeParamData
{
	/// <summary>
	/// ヘッダーのヘルプボタンの状態
	/// </summary>
	public enum HelpType
	{
		Non,            //!< ヘルプ無し
		Help,           //!< ヘルプ画面 (メイン番号・サブ番号)
		Description,    //!< 説明文 (説明文ID)
	}

	/// <summary>遷移モード (TransitMode の値)</summary>
	public uint transitMode;
	/// <summary>ヘルプの種類 (1:ヘルプ画面 2:説明文 それ以外:シーンラベルの既定のまま)</summary>
	public int pageHelpType;
	/// <summary>ヘルプ画面のメイン番号</summary>
	public int mainId = -1;
	/// <summary>ヘルプ画面のサブ番号</summary>
	public int subId = -1;
	/// <summary>説明文ID</summary>
	public int description_id;
	/// <summary>この画面に入る時にステージデータをリセットするか</summary>
	public bool isResetStageData;
}

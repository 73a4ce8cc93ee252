/// <summary>
/// セーブスロットごとに別に保存する端末の認証情報
/// </summary>
[System.Serializable]
public class UserSystemData
{
	/// <summary>サーバーとの認証キー</summary>
	public string ckey = string.Empty;
	/// <summary>データの版</summary>
	public int version = 0;

	/// <summary>
	/// Leaves an empty key and version 0.
	/// </summary>
	public UserSystemData()
	{
	}

	/// <summary>
	/// Sets both values at once.
	/// </summary>
	public UserSystemData(string _ckey, int _version)
	{
		ckey = _ckey;
		version = _version;
	}
}

/// <summary>
/// "1.2.3" 形式のバージョン文字列の比較
/// </summary>
public static class VersionUtility
{
	/// <summary>
	/// _version が _required 以上なら true。先頭から _count 個の数を比べ、足りない数や数でない所は 0 とする。
	/// _required が空なら条件無しで true。
	/// </summary>
	public static bool CompareTo(string _required, string _version, int _count)
	{
		if (string.IsNullOrEmpty(_required))
		{
			return true;
		}
		string[] required = _required.Split('.');
		string[] version = (_version ?? string.Empty).Split('.');
		for (int i = 0; i < _count; i++)
		{
			int r = GetNumber(required, i);
			int v = GetNumber(version, i);
			if (v != r)
			{
				return v > r;
			}
		}
		return true;
	}

	private static int GetNumber(string[] _parts, int _index)
	{
		int number = 0;
		if (_index < _parts.Length)
		{
			int.TryParse(_parts[_index].Trim(), out number);
		}
		return number;
	}
}

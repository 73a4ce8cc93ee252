using System.Collections.Generic;

/// <summary>
/// プレゼントを一括で受け取るときの、受け取る番号の一覧と確認画面の文言
/// </summary>
public class GetAllPresentBoxData
{
	public List<ulong> getList = new List<ulong>();		// 受け取る box_no
	public string message = string.Empty;					// 受け取る中身を並べた文言
}

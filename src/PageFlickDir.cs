/// <summary>
/// ページ送り（フリック）方向
/// </summary>
public enum PageFlickDir
{
	/// <summary>
	/// None is -1, so Down, Right, Up and Left take 0 to 3.
	/// </summary>
	None = -1,
	Down,
	Right,
	Up,
	Left,
}

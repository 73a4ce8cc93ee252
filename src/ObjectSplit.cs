/// <summary>
/// Holds two string constants, the extension "bytes" and the identifier "split".
/// </summary>
public static class ObjectSplit
{
	public const string Extension = "bytes";

	public const string Identifier = "split";
}

/// <summary>
/// An int kept in memory only as its value xor a key chosen per instance, so the plain number
/// never sits in memory; Value reads and writes it as a normal int.
/// </summary>
[System.Serializable]
public class EntangledInt
{
	static System.Random gKeySource = new System.Random();

	int key;
	int entangled;

	public EntangledInt() : this(0) { }

	public EntangledInt(int value)
	{
		key = gKeySource.Next();
		Value = value;
	}

	public int Value
	{
		get { return entangled ^ key; }
		set { entangled = value ^ key; }
	}

	public override string ToString()
	{
		return Value.ToString();
	}
}

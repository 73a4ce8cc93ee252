// Stand-in for the NGUI widget kit: BetterList<T>, a list whose buffer may be longer than its size.
using System.Collections.Generic;

public class BetterList<T>
{
	public T[] buffer;
	public int size = 0;

	public T this[int i]
	{
		get { return buffer[i]; }
		set { buffer[i] = value; }
	}

	public IEnumerator<T> GetEnumerator()
	{
		for (int i = 0; i < size; ++i) yield return buffer[i];
	}

	void AllocateMore()
	{
		T[] newList = new T[buffer != null ? System.Math.Max(buffer.Length << 1, 32) : 32];
		if (buffer != null && size > 0) System.Array.Copy(buffer, newList, size);
		buffer = newList;
	}

	/// <summary>Empties the list and keeps its buffer.</summary>
	public void Clear() { size = 0; }

	/// <summary>Empties the list and drops its buffer.</summary>
	public void Release() { size = 0; buffer = null; }

	public void Add(T item)
	{
		if (buffer == null || size == buffer.Length) AllocateMore();
		buffer[size++] = item;
	}

	public int IndexOf(T item)
	{
		if (buffer == null) return -1;
		EqualityComparer<T> comp = EqualityComparer<T>.Default;
		for (int i = 0; i < size; ++i) if (comp.Equals(buffer[i], item)) return i;
		return -1;
	}

	public bool Contains(T item) { return IndexOf(item) != -1; }

	/// <summary>Trims the buffer to the list's size and returns it; null when the list is empty.</summary>
	public T[] ToArray()
	{
		if (size == 0) { buffer = null; return null; }
		if (size < buffer.Length) System.Array.Resize(ref buffer, size);
		return buffer;
	}

	public bool Remove(T item)
	{
		int index = IndexOf(item);
		if (index == -1) return false;
		RemoveAt(index);
		return true;
	}

	public void RemoveAt(int index)
	{
		if (buffer == null || index < 0 || index >= size) return;
		--size;
		System.Array.Copy(buffer, index + 1, buffer, index, size - index);
		buffer[size] = default(T);
	}
}

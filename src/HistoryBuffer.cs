/*
 * Keeps the most recent values, up to a fixed size, in a ring buffer whose array is rounded up to
 * a power of two so that indexes wrap with a bit mask. Add writes at tail and drops the oldest
 * value from head once count exceeds size. The indexer and Head count from the oldest value, and
 * Tail counts from the newest.
 */
using UnityEngine;

public class HistoryBuffer <T>
{
	// Buffer
	T[] buffer;
	
	int head;
	
	int tail;
	
	int size;
	
	int mask;
	
	int count;
	
	public HistoryBuffer( int size )
	{
		int pow = Pow2( (uint)size );
		buffer = new T[pow];
		head = 0;
		tail = 0;
		this.size = size;
		mask = pow - 1;
		count = 0;
	}
	
	public T this[int i]
	{
		get { return buffer[(head + i) & mask]; }
		set { buffer[(head + i) & mask] = value; }
	}
	
	public int Count()
	{
		return count;
	}
		
	public int Size()
	{
		return size;
	}
	
	public T Head( int offset = 0 )
	{
		return buffer[(head + offset) & mask];
	}
	
	public T Tail( int offset = 0 )
	{
		// tail points one past the newest element, so offset 0 is the latest Add.
		return buffer[(tail - 1 + offset) & mask];
	}
	
	public void Head( T value , int offset = 0 )
	{
		buffer[(head + offset) & mask] = value;
	}
	
	public void Tail( T value , int offset = 0 )
	{
		buffer[(tail - 1 + offset) & mask] = value;
	}
	
	// ２のべき乗を取得
	static int Pow2( uint n )
	{
		// Rounds up by setting every bit below the highest set bit of n - 1: 5 gives 4, then 7,
		// returned as 8, and 8 stays 8.
		--n;
		int rv = 0;
		for(; n != 0; n >>= 1) {
			rv = (rv << 1) + 1;
		}
		
		return rv + 1;
	}

	// 追加
	public void Add( T elem )
	{
		buffer[tail] = elem;
		
		tail = ( tail + 1 ) & mask;
		
		++count;
		
		if ( count > size ) {
			Remove();
		}
	}
	
	public void Remove( )
	{
		if ( count > 0 ) {
			head = ( head + 1 ) & mask;
			--count;
		}
	}
	
	public void Clear( )
	{
		head = tail = count = 0;
	}
}

/*
 * Keeps a growable array of structs whose used length is separate from its capacity. Add and
 * AddCopy grow the array through AddSize with Array.Resize, and AddCopy appends a copy of an
 * earlier run of elements. ToArray trims capacity to the used length and hands back the backing
 * array.
 */
using UnityEngine;

public class ResizableArray<T> where T : struct {
	
	private int useSize;
	/// <summary>
	/// Capacity as set by the constructor and AddSize; Array.Resize keeps it equal to array.Length.
	/// </summary>
	private int nowSize;
	private int addSize;
	private T[] array;
	
	public ResizableArray( int size , int addSize ) {
		useSize  = 0;
		nowSize  = size;
		this.addSize = addSize;
		array    = new T[size];
	}

	/// <summary>
	/// Checks bounds only against capacity, so indexes between Length and capacity read leftover or
	/// default values.
	/// </summary>
	public T this[int index] {
		get{ return array[index]; }
		set{ array[index] = value; }
	}
	
	public int Length {
		get{ return useSize; }
	}
	
	public void Add( T value ) {		
		if ( useSize >= array.Length ) {
			AddSize( addSize );
		}
		array[useSize++] = value;
	}

	/// <summary>
	/// Appends count elements taken from position index onward. Example: capacity 10, Length 8 and
	/// count 5 give Length 13, so the array grows by the larger of addSize and 3.
	/// </summary>
	public void AddCopy( int index , int count ) {		
		int s = index;
		int d = useSize;
		useSize += count;
		if ( useSize >= array.Length ) {
			AddSize( System.Math.Max( addSize , useSize - array.Length ) );
		}
		// Copies in unrolled blocks of 64, then the remainder one at a time, always front to back.
		// A source that runs past the old end rereads freshly copied values: index 6, Length 8 and
		// count 4 write elements 6, 7, 6, 7 into 8 to 11.
		int ui = count / 64;
		int mm = count % 64;
        for ( ; ui > 0; ui-- ) {
            array[d++] = array[s++];array[d++] = array[s++];array[d++] = array[s++];array[d++] = array[s++];
            array[d++] = array[s++];array[d++] = array[s++];array[d++] = array[s++];array[d++] = array[s++];
            array[d++] = array[s++];array[d++] = array[s++];array[d++] = array[s++];array[d++] = array[s++];
            array[d++] = array[s++];array[d++] = array[s++];array[d++] = array[s++];array[d++] = array[s++];
            array[d++] = array[s++];array[d++] = array[s++];array[d++] = array[s++];array[d++] = array[s++];
            array[d++] = array[s++];array[d++] = array[s++];array[d++] = array[s++];array[d++] = array[s++];
            array[d++] = array[s++];array[d++] = array[s++];array[d++] = array[s++];array[d++] = array[s++];
            array[d++] = array[s++];array[d++] = array[s++];array[d++] = array[s++];array[d++] = array[s++];
            array[d++] = array[s++];array[d++] = array[s++];array[d++] = array[s++];array[d++] = array[s++];
            array[d++] = array[s++];array[d++] = array[s++];array[d++] = array[s++];array[d++] = array[s++];
            array[d++] = array[s++];array[d++] = array[s++];array[d++] = array[s++];array[d++] = array[s++];
            array[d++] = array[s++];array[d++] = array[s++];array[d++] = array[s++];array[d++] = array[s++];
            array[d++] = array[s++];array[d++] = array[s++];array[d++] = array[s++];array[d++] = array[s++];
            array[d++] = array[s++];array[d++] = array[s++];array[d++] = array[s++];array[d++] = array[s++];
            array[d++] = array[s++];array[d++] = array[s++];array[d++] = array[s++];array[d++] = array[s++];
            array[d++] = array[s++];array[d++] = array[s++];array[d++] = array[s++];array[d++] = array[s++];
        }
        for ( ; mm > 0; mm-- ) {
			array[d++] = array[s++];
		}
	}
	
	private void AddSize( int size ) {
		nowSize += size;
		System.Array.Resize<T>( ref array , nowSize );
	}
	
	private void AdjustSize() {
		nowSize = useSize;
		System.Array.Resize<T>( ref array , nowSize );
	}	
	
	/// <summary>
	/// Returns the backing array itself after trimming, so writes through the indexer show up in it
	/// until a later Add grows and replaces the array.
	/// </summary>
	public T[] ToArray() {
        AdjustSize();
        return array;
	}
}

using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

namespace MsgPack
{
	/// <summary>
	/// MessagePack's packer (serializer) by using boxing
	/// declaretions of return values are type of System.Object
	/// </summary>
	public class BoxingPacker
	{
		/// <summary>
		/// stores System.Collections.Generic.KeyValuePair's geneic type definition (open type)
		/// </summary>
		static Type KeyValuePairDefinitionType;

		static BoxingPacker ()
		{
			// Open generic definition, so arrays of any KeyValuePair<K,V> match the map case
			// below.
			KeyValuePairDefinitionType = typeof (KeyValuePair<object, object>).GetGenericTypeDefinition ();
		}

		/// <summary>
		/// serializes particular object o into the MessagePack format, writes into strm
		/// </summary>
		public void Pack (Stream strm, object o) {
			MsgPackWriter w = new MsgPackWriter (strm);
			this.Pack (w, o);
		}

		/// <summary>
		/// serializes particular object o into the MessagePack format, and returns serialized bytes array
		/// </summary>
		public byte [] Pack (object o)
		{
			using (var mem = new MemoryStream ())
			{
				this.Pack (mem, o);
				return mem.ToArray ();
			}
		}

		void Pack (MsgPackWriter writer, object o)
		{
			if ( o == null )
			{
				writer.WriteNil ();
				return;
			}

			// check if it is primitive type
			var t = o.GetType();
			if ( t.IsPrimitive )
			{
				// do casts! : "the binding-time types of the operands determine method selection"
				if ( t.Equals(typeof(Int32)) )
					writer.Write ((Int32)o);
				else if (t.Equals(typeof(UInt32)))
					writer.Write ((UInt32)o);
				else if (t.Equals(typeof(Single)))
					writer.Write ((Single)o);
				else if (t.Equals(typeof(Double)))
					writer.Write ((Double)o);
				else if (t.Equals(typeof(Int64)))
					writer.Write ((Int64)o);
				else if (t.Equals(typeof(UInt64)))
					writer.Write ((UInt64)o);
				else if (t.Equals(typeof(Boolean)))
					writer.Write ((Boolean)o);
				else if (t.Equals(typeof(Byte)))
					writer.Write ((Byte)o);
				else if (t.Equals(typeof(SByte)))
					writer.Write ((SByte)o);
				else if (t.Equals(typeof(Int16)))
					writer.Write ((Int16)o);
				else if (t.Equals(typeof(UInt16)))
					writer.Write ((UInt16)o);
				else
					throw new NotSupportedException();

				return;
			}

			if ( o is string )
			{
				writer.Write ((string)o);
				return;
			}

			// Dictionaries are checked before arrays. The count is written first, then key and
			// value pairs in enumeration order.
			if ( o is IDictionary )
			{
				var d = (IDictionary)o;
				writer.WriteMapHeader(d.Count);
				IDictionaryEnumerator iter1 = d.GetEnumerator ();
				try
				{
					while( iter1.MoveNext () )
					{
						DictionaryEntry entry = (DictionaryEntry)iter1.Current;
						this.Pack (writer, entry.Key);
						this.Pack (writer, entry.Value);
					}
				}
				finally
				{
					IDisposable e;
					if (( e = (iter1 as IDisposable) ) != null )
					{
						e.Dispose ();
					}
				}

				return;
			}

			// An array of KeyValuePair is written as a map. Key and Value are read by reflection
			// because the element type is known only at runtime.
			if ( t.IsArray ) { // arrays and generic dictionaries which implement IEnumerable<KeyValuePair<(TKey),(TValue)>>
				var arr = ((Array)o);
				var elmT = t.GetElementType();
				// special case for IDictionary<TKey,TValue>
				if ( elmT.IsGenericType && elmT.GetGenericTypeDefinition().Equals(KeyValuePairDefinitionType) )
				{
					var keyProp = elmT.GetProperty("Key");
					var valProp = elmT.GetProperty("Value");

					writer.WriteMapHeader(arr.Length);
					for ( int i=0; i < arr.Length; i++)
					{
						var e = arr.GetValue(i);
						this.Pack (writer, keyProp.GetValue(e, null));
						this.Pack (writer, valProp.GetValue(e, null));
					}

					return;
				}

				// common cases
				writer.WriteArrayHeader(arr.Length);
				for ( int i=0; i < arr.Length; i++)
				{
					this.Pack(writer, arr.GetValue(i));
				}

				return;
			}

			throw new NotSupportedException ();
		}

		/// <summary>
		/// unpack stream ( assuming that strm is in the MessagePack format )
		/// </summary>
		public object Unpack (Stream strm)
		{
			var reader = new MsgPackReader (strm);

			return this.Unpack(reader, strm);
		}

		/// <summary>
		/// unpack bytes array ( assuming that the array is in the MessagePack format )
		/// </summary>
		public object Unpack (byte [] buf, int offset, int size)
		{
			using (var m = new MemoryStream (buf, offset, size))
			{
				return this.Unpack (m);
			}
		}

		/// <summary>
		/// unpack bytes array ( assuming that the array is in the MessagePack format )
		/// </summary>
		public object Unpack (byte [] buf)
		{
			// buf must not be null.
			return this.Unpack (buf, 0, buf.Length);
		}

		 object Unpack (MsgPackReader reader)
		{
			// With no stream, CheckLength can only check the range, not the remaining bytes.
			return this.Unpack (reader, null);
		}

		/// <summary>
		/// Rejects lengths that are negative, above int.MaxValue, or larger than the bytes left in
		/// a seekable stream. A corrupt header cannot force a huge allocation. If 10 bytes remain
		/// and a header claims 1000, a FormatException is thrown.
		/// </summary>
		static void CheckLength (Stream strm, long length)
		{
			if ( length < 0 || length > int.MaxValue )
				throw new FormatException ();
			if ( strm != null && strm.CanSeek && length > strm.Length - strm.Position )
				throw new FormatException ();
		}

		object Unpack (MsgPackReader reader, Stream strm)
		{
			// MUST
			if ( !reader.Read() )
				throw new FormatException ();

			switch ( reader.Type )
			{
			case TypePrefixes.PositiveFixNum:
			case TypePrefixes.NegativeFixNum:
			case TypePrefixes.Int8:
			case TypePrefixes.Int16:
			case TypePrefixes.Int32:
				// Encoded widths up to 32 bits all come back through ValueSigned, so callers get
				// one boxed type for them.
				return reader.ValueSigned;
			case TypePrefixes.Int64:
				return reader.ValueSigned64;
			case TypePrefixes.UInt8:
			case TypePrefixes.UInt16:
			case TypePrefixes.UInt32:
				return reader.ValueUnsigned;
			case TypePrefixes.UInt64:
				return reader.ValueUnsigned64;
			case TypePrefixes.True:
				return true;
			case TypePrefixes.False:
				return false;
			case TypePrefixes.Float:
				return reader.ValueFloat;
			case TypePrefixes.Double:
				return reader.ValueDouble;
			case TypePrefixes.Nil:
				return null;
			case TypePrefixes.FixRaw:
			case TypePrefixes.Raw16:
			case TypePrefixes.Raw32:
			{
				CheckLength (strm, (long)reader.Length);
				// Raw data is returned as bytes. No text decoding happens here.
				byte[] raw = new byte[(int)reader.Length];
				reader.ReadValueRaw(raw, 0, raw.Length);
				return raw;
			}
			case TypePrefixes.FixArray:
			case TypePrefixes.Array16:
			case TypePrefixes.Array32:
			{
				CheckLength (strm, (long)reader.Length);
				var arraylen = (int)reader.Length;
				var arr = new List<object> ();
				for (int i=0; i<arraylen; i++)
				{
					// recusive unpacking
					arr.Add (this.Unpack (reader, strm));
				}

				// Arrays come back as object[], whatever their element types.
				return arr.ToArray ();
			}
			case TypePrefixes.FixMap:
			case TypePrefixes.Map16:
			case TypePrefixes.Map32:
			{
				CheckLength (strm, (long)reader.Length);
				var map = new Dictionary<object,object>();
				int maplen = (int)reader.Length;
				for ( int i = 0; i < maplen; i++ )
				{
					object k = this.Unpack (reader, strm); // recusive unpacking
					object v = this.Unpack (reader, strm);
					// A repeated key makes Add throw ArgumentException. A nil key throws
					// ArgumentNullException.
					map.Add (k, v);
				}

				return map;
			}
			}

			// Any type prefix not handled above is treated as malformed input.
			throw new FormatException ();
		}
	}
}

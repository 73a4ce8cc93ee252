// Stand-in for the MessagePack library's writer that src/MsgPack/BoxingPacker.cs calls. Writes
// the MessagePack wire format (big-endian, smallest encoding that holds the value) straight to
// the stream.
using System;
using System.IO;
using System.Text;

namespace MsgPack
{
	public class MsgPackWriter
	{
		Stream strm;
		byte[] buf = new byte[9];

		public MsgPackWriter (Stream strm)
		{
			this.strm = strm;
		}

		public void WriteNil ()
		{
			strm.WriteByte ((byte)TypePrefixes.Nil);
		}

		public void Write (bool x)
		{
			strm.WriteByte ((byte)(x ? TypePrefixes.True : TypePrefixes.False));
		}

		public void Write (byte x) { Write ((uint)x); }
		public void Write (ushort x) { Write ((uint)x); }
		public void Write (sbyte x) { Write ((int)x); }
		public void Write (short x) { Write ((int)x); }

		public void Write (uint x)
		{
			if (x < 0x80)
				strm.WriteByte ((byte)x);
			else if (x <= byte.MaxValue)
				WriteBE (TypePrefixes.UInt8, x, 1);
			else if (x <= ushort.MaxValue)
				WriteBE (TypePrefixes.UInt16, x, 2);
			else
				WriteBE (TypePrefixes.UInt32, x, 4);
		}

		public void Write (int x)
		{
			if (x >= 0)
				Write ((uint)x);
			else if (x >= -32)
				strm.WriteByte ((byte)(sbyte)x);
			else if (x >= sbyte.MinValue)
				WriteBE (TypePrefixes.Int8, (ulong)x, 1);
			else if (x >= short.MinValue)
				WriteBE (TypePrefixes.Int16, (ulong)x, 2);
			else
				WriteBE (TypePrefixes.Int32, (ulong)x, 4);
		}

		public void Write (ulong x)
		{
			if (x <= uint.MaxValue)
				Write ((uint)x);
			else
				WriteBE (TypePrefixes.UInt64, x, 8);
		}

		public void Write (long x)
		{
			if (x >= int.MinValue && x <= uint.MaxValue)
			{
				if (x < 0) Write ((int)x); else Write ((uint)x);
			}
			else
				WriteBE (TypePrefixes.Int64, (ulong)x, 8);
		}

		public void Write (float x)
		{
			WriteBE (TypePrefixes.Float, (uint)BitConverter.SingleToInt32Bits (x), 4);
		}

		public void Write (double x)
		{
			WriteBE (TypePrefixes.Double, (ulong)BitConverter.DoubleToInt64Bits (x), 8);
		}

		/// <summary>A string goes out as raw bytes of its UTF-8 form.</summary>
		public void Write (string x)
		{
			byte[] raw = Encoding.UTF8.GetBytes (x);
			if (raw.Length < 32)
				strm.WriteByte ((byte)((byte)TypePrefixes.FixRaw | raw.Length));
			else if (raw.Length <= ushort.MaxValue)
				WriteBE (TypePrefixes.Raw16, (ulong)raw.Length, 2);
			else
				WriteBE (TypePrefixes.Raw32, (ulong)raw.Length, 4);
			strm.Write (raw, 0, raw.Length);
		}

		public void WriteArrayHeader (int count)
		{
			WriteHeader (count, TypePrefixes.FixArray, 16, TypePrefixes.Array16, TypePrefixes.Array32);
		}

		public void WriteMapHeader (int count)
		{
			WriteHeader (count, TypePrefixes.FixMap, 16, TypePrefixes.Map16, TypePrefixes.Map32);
		}

		void WriteHeader (int count, TypePrefixes fix, int fixLimit, TypePrefixes t16, TypePrefixes t32)
		{
			if (count < 0)
				throw new ArgumentOutOfRangeException ("count");
			if (count < fixLimit)
				strm.WriteByte ((byte)((byte)fix | count));
			else if (count <= ushort.MaxValue)
				WriteBE (t16, (ulong)count, 2);
			else
				WriteBE (t32, (ulong)count, 4);
		}

		// prefix byte, then the low 'size' bytes of x, most significant first
		void WriteBE (TypePrefixes prefix, ulong x, int size)
		{
			buf[0] = (byte)prefix;
			for (int i = size; i > 0; i--, x >>= 8)
				buf[i] = (byte)x;
			strm.Write (buf, 0, size + 1);
		}
	}
}

// Stand-in for the MessagePack library's reader that src/MsgPack/BoxingPacker.cs calls. Read()
// takes the next format byte and its fixed-size value or length from the stream; raw bytes are
// taken afterwards with ReadValueRaw. A format byte it doesn't know is left in Type for the caller
// to refuse.
using System;
using System.IO;

namespace MsgPack
{
	public class MsgPackReader
	{
		Stream strm;
		byte[] buf = new byte[8];

		public MsgPackReader (Stream strm)
		{
			this.strm = strm;
		}

		public TypePrefixes Type { get; private set; }
		public int ValueSigned { get; private set; }
		public long ValueSigned64 { get; private set; }
		public uint ValueUnsigned { get; private set; }
		public ulong ValueUnsigned64 { get; private set; }
		public float ValueFloat { get; private set; }
		public double ValueDouble { get; private set; }
		/// <summary>Byte count of a raw, element count of an array, pair count of a map.</summary>
		public uint Length { get; private set; }

		/// <summary>Reads the next value's header; false when the stream has ended before it.</summary>
		public bool Read ()
		{
			int b = strm.ReadByte ();
			if (b < 0)
				return false;

			if (b <= 0x7f) { Type = TypePrefixes.PositiveFixNum; ValueSigned = b; return true; }
			if (b >= 0xe0) { Type = TypePrefixes.NegativeFixNum; ValueSigned = (sbyte)b; return true; }
			if (b <= 0x8f) { Type = TypePrefixes.FixMap; Length = (uint)(b & 0x0f); return true; }
			if (b <= 0x9f) { Type = TypePrefixes.FixArray; Length = (uint)(b & 0x0f); return true; }
			if (b <= 0xbf) { Type = TypePrefixes.FixRaw; Length = (uint)(b & 0x1f); return true; }

			Type = (TypePrefixes)b;
			switch (Type)
			{
			case TypePrefixes.UInt8: ValueUnsigned = (uint)ReadBE (1); break;
			case TypePrefixes.UInt16: ValueUnsigned = (uint)ReadBE (2); break;
			case TypePrefixes.UInt32: ValueUnsigned = (uint)ReadBE (4); break;
			case TypePrefixes.UInt64: ValueUnsigned64 = ReadBE (8); break;
			case TypePrefixes.Int8: ValueSigned = (sbyte)ReadBE (1); break;
			case TypePrefixes.Int16: ValueSigned = (short)ReadBE (2); break;
			case TypePrefixes.Int32: ValueSigned = (int)ReadBE (4); break;
			case TypePrefixes.Int64: ValueSigned64 = (long)ReadBE (8); break;
			case TypePrefixes.Float: ValueFloat = BitConverter.Int32BitsToSingle ((int)ReadBE (4)); break;
			case TypePrefixes.Double: ValueDouble = BitConverter.Int64BitsToDouble ((long)ReadBE (8)); break;
			case TypePrefixes.Raw16:
			case TypePrefixes.Array16:
			case TypePrefixes.Map16: Length = (uint)ReadBE (2); break;
			case TypePrefixes.Raw32:
			case TypePrefixes.Array32:
			case TypePrefixes.Map32: Length = (uint)ReadBE (4); break;
			}
			return true;
		}

		/// <summary>Reads count bytes of the current raw value into buf.</summary>
		public int ReadValueRaw (byte[] buf, int offset, int count)
		{
			ReadFully (buf, offset, count);
			return count;
		}

		ulong ReadBE (int size)
		{
			ReadFully (buf, 0, size);
			ulong x = 0;
			for (int i = 0; i < size; i++)
				x = (x << 8) | buf[i];
			return x;
		}

		// a value cut short by the end of the stream is malformed input
		void ReadFully (byte[] dst, int offset, int count)
		{
			while (count > 0)
			{
				int n = strm.Read (dst, offset, count);
				if (n <= 0)
					throw new FormatException ();
				offset += n;
				count -= n;
			}
		}
	}
}

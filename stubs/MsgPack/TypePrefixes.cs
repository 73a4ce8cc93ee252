// Stand-in for the MessagePack library's type prefix list that src/MsgPack/BoxingPacker.cs
// switches on. Values are the first byte of each format in the MessagePack wire format (raw
// names of the original spec: FixRaw/Raw16/Raw32 for byte strings).
namespace MsgPack
{
	public enum TypePrefixes : byte
	{
		PositiveFixNum = 0x00, // 0x00 - 0x7f
		FixMap = 0x80,         // 0x80 - 0x8f
		FixArray = 0x90,       // 0x90 - 0x9f
		FixRaw = 0xa0,         // 0xa0 - 0xbf
		Nil = 0xc0,
		False = 0xc2,
		True = 0xc3,
		Float = 0xca,
		Double = 0xcb,
		UInt8 = 0xcc,
		UInt16 = 0xcd,
		UInt32 = 0xce,
		UInt64 = 0xcf,
		Int8 = 0xd0,
		Int16 = 0xd1,
		Int32 = 0xd2,
		Int64 = 0xd3,
		Raw16 = 0xda,
		Raw32 = 0xdb,
		Array16 = 0xdc,
		Array32 = 0xdd,
		Map16 = 0xde,
		Map32 = 0xdf,
		NegativeFixNum = 0xe0, // 0xe0 - 0xff
	}
}

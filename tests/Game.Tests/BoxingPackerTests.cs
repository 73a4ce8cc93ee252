/*
 * Checks that BoxingPacker round-trips nested maps and arrays of boxed values, refuses cut-short
 * input with FormatException, and refuses a value it has no packed form for with
 * NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MsgPack;
using Xunit;

public class BoxingPackerTests
{
	[Fact]
	public void PacksAndUnpacksNestedMap()
	{
		var packer = new BoxingPacker();
		var input = new Dictionary<object, object>
		{
			{ "name", "ナビ" },
			{ "numbers", new object[] { (sbyte)-5, (byte)200, (short)-300, (ushort)60000, -70000, 4000000000u,
				-5000000000L, 18000000000000000000UL, 1.5f, -2.25d, true, null } },
			{ "inner", new Dictionary<object, object> { { 7, new object[] { "x", new string('y', 40) } } } },
		};

		var map = (Dictionary<object, object>)packer.Unpack(packer.Pack(input));

		// Strings come back as their UTF-8 bytes, integers up to 32 bits as int or uint.
		var byName = map.ToDictionary(kv => Encoding.UTF8.GetString((byte[])kv.Key), kv => kv.Value);
		Assert.Equal(3, byName.Count);
		Assert.Equal("ナビ", Encoding.UTF8.GetString((byte[])byName["name"]));
		// Each element must match in type as well as value: sbyte and short come back as int, byte
		// and ushort as uint, while 64-bit integers, float, double, bool and null keep their form.
		Assert.Equal(new object[] { -5, 200u, -300, 60000u, -70000, 4000000000u,
			-5000000000L, 18000000000000000000UL, 1.5f, -2.25d, true, null }, (object[])byName["numbers"]);
		// The literal key 7 finds its entry only because the key comes back as a boxed int that
		// equals it.
		var inner = (object[])((Dictionary<object, object>)byName["inner"])[7];
		Assert.Equal(new[] { "x", new string('y', 40) }, inner.Select(s => Encoding.UTF8.GetString((byte[])s)));
	}

	[Fact]
	public void RefusesTruncatedInput()
	{
		var packer = new BoxingPacker();
		byte[] packed = packer.Pack(new object[] { 1, 100000, "abc" });

		// Dropping the last byte, or keeping only the first four, must throw rather than return a
		// partial value.
		Assert.Throws<FormatException>(() => packer.Unpack(packed.Take(packed.Length - 1).ToArray()));
		Assert.Throws<FormatException>(() => packer.Unpack(packed.Take(4).ToArray()));
	}

	[Fact]
	public void RefusesAValueItHasNoFormFor()
	{
		var packer = new BoxingPacker();

		Assert.Throws<NotSupportedException>(() => packer.Pack(new Dictionary<object, object> { { "list", new List<int> { 1 } } }));
	}
}

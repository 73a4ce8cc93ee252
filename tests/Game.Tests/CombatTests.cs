using Xunit;

public class CombatTests
{
	[Fact]
	public void RandomMTGivesReferenceSequenceForDefaultSeed()
	{
		// MT19937 seeded with 5489 (the reference default seed) starts with these outputs.
		var mt = new Utility.RandomMT(5489u);
		Assert.Equal(3499211612u, mt.GenrandInt32());
		Assert.Equal(581869302u, mt.GenrandInt32());
		Assert.Equal(3890346734u, mt.GenrandInt32());
		Assert.Equal(3586334585u, mt.GenrandInt32());
		Assert.Equal(545404204u, mt.GenrandInt32());
	}
}

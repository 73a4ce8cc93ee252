using Xunit;

// The engine stand-in is one process-wide player loop, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Frames the tests run until what they wait for has happened.
public static class Frames
{
	// Runs frames until the condition holds (or a limit passes).
	public static void RunUntil(System.Func<bool> _done, int _limit = 2000)
	{
		for (int i = 0; i < _limit && !_done(); i++) { GameStart.Run(1); }
		Assert.True(_done());
	}

	// Makes a call and runs frames until its answer is in; the answer is OK.
	public static void Call(System.Action<System.Action<Net.CommonData>> _call)
	{
		Net.CommonData res = null;
		_call(r => res = r);
		RunUntil(() => res != null);
		Assert.Equal((int)StatusCode.OK, res.status_code);
	}
}

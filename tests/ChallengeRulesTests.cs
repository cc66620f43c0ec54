using Xunit;

// One collection, so that the tests share one engine in one order.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

[Collection("Game")]
public class ChallengeRulesTests
{
	[Fact]
	public void StarsCountTheGoalsPassed()
	{
		var data = new ChallengeData("w0-1") { g1 = 100, g2 = 200, g3 = 300 };
		Assert.Equal(0, data.StarsEarned(99));
		Assert.Equal(1, data.StarsEarned(100));
		Assert.Equal(2, data.StarsEarned(250));
		Assert.Equal(3, data.StarsEarned(300));
	}
}

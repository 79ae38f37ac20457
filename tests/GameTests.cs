using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests {
	[Fact]
	public void Builds () {
		Program.Start();
		Assert.StartsWith("frame", Program.Step("1"));
	}
}

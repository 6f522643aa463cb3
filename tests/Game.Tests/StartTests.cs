using UnityEngine;
using Xunit;

public class StartTests : World
{
	[Fact]
	public void SplashRunsThroughBootToTitle()
	{
		PlayerLoop.LoadScene(Scenes.First);
		RunUntilScene("BOOT", 600);
		PlayerLoop.Step();
		Assert.Contains(log, line => line.Contains("'title'"));
		Assert.Empty(PlayerLoop.Errors);
	}
}

using Xunit;

public class SmokeTests : GameTest
{
	[Fact]
	public void LoaderStarts()
	{
		Run("frames 5");
		Assert.Contains("Download cache", Text("Loader/CacheText"));
	}
}

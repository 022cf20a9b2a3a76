using Xunit;

public class SmokeTests
{
    [Fact]
    public void InitOpensTheMenu() => Assert.Equal("menu", new Play().Do("wait 0.5")["scene"]);
}

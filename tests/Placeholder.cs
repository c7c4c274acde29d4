using Xunit;

public class BuildTests
{
    [Fact]
    public void AssemblyLoads() { Assert.NotNull(typeof(BuildTests).Assembly); }
}

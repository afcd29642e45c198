using Xunit;

namespace ShogiExplorer.Tests
{
    public class SmokeTests
    {
        [Fact]
        public void Builds()
        {
            Assert.True(true);
        }
    }
}

using Xunit;

namespace ZenviNia.Tests
{
    public class StartTests
    {
        [Fact]
        public void PlugInLoads()
        {
            Assert.Contains("Load ggPluginAssembly {02916f47-2a5b-4c6a-ae08-e739c66000b8}: Success", HostRun.Main());
        }
    }
}

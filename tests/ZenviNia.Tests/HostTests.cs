using Xunit;

namespace ZenviNia.Tests
{
    public class HostTests
    {
        [Fact]
        public void AreaFromOutlineReachesItsAllocator()
        {
            string run = HostRun.Definition("slab fensaNoCreateArea Outline=0,0,0/6,0,0/6,4,0/0,4,0/0,0,0 Name=S1");
            Assert.Contains("slab (fensaNoCreateArea)\n  ZenviNia: (none)\n  Nodes: (none)\n  error: Unable to allocate SAP Area for area S1\n", run.Replace("\r", ""));
        }
    }
}

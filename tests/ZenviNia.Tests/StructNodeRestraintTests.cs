using Xunit;
using ZenviNia.Structure;

namespace ZenviNia.Tests
{
    public class StructNodeRestraintTests
    {
        [Fact]
        public void PinHoldsTranslationsOnly()
        {
            StructNodeRestraint pin = StructNodeRestraint.Pin();
            Assert.Equal("TTTFFF", pin.ToString());
            Assert.Equal(new[] { true, true, true, false, false, false }, pin.ToArray());
            Assert.Equal("TTTTTT", StructNodeRestraint.Encastre().Duplicate().ToString());
        }
    }
}

/*
 * Solves small component definitions through HostRun.Definition and checks the console text they
 * print. Each check strips "\r" so the expected "\n"-joined lines match whatever line endings the
 * output uses. In that text, a component's name and type head its block, and its outputs and
 * errors follow, indented two spaces.
 */
using CSiAPIv1;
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

        [Fact]
        public void FrameAndShapeFromPlainInputs()
        {
            // Each string is one component line; "a.Node" wires the Node output of component a
            // into From.
            string run = HostRun.Definition("a ggCreateOrFindPoint Point=0,0,0", "b ggCreateOrFindPoint Point=4,0,3", "beam ggCreateFrame From=a.Node To=b.Node").Replace("\r", "");
            Assert.Contains("beam (ggCreateFrame)\n  Frame: ", run);
            Assert.DoesNotContain("Frame: (none)", run);
            run = HostRun.Definition("open ggCreateFrameSectionDesignerShapePolygon 0=0,0,0/6,0,0/6,4,0").Replace("\r", "");
            Assert.Contains("open (ggCreateFrameSectionDesignerShapePolygon)\n  ggCreateFrameSectionDesignerShapePropName: (none)\n  error: ggCreateFrameSectionDesignerShPolygonErrPL\nSettings saved: ", run);
        }

        [Fact]
        public void BakeMenuStartsANewModelAndRefusesIfc()
        {
            cOAPI before = new Helper().GetObject("");
            string run = HostRun.Definition("bake fensaNoBakeModel", "menu bake \"New SAP Model\"", "menu bake \"Write to Industry Foundation Class (IFC) File>IFC 4\"");
            cOAPI started = new Helper().GetObject("");
            // A different object after the run shows that the "New SAP Model" menu replaced the
            // earlier instance.
            Assert.NotSame(before, started);
            Assert.True(started.IsVisible);
            // The IFC menu item runs after the new model starts, and its refusal is printed as an
            // exception under that menu line.
            Assert.Contains("menu bake Write to Industry Foundation Class (IFC) File>IFC 4\n  Exception: " + LoadTests.Refused, run.Replace("\r", ""));
        }
    }
}

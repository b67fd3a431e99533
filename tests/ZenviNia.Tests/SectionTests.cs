using System.Linq;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Rhino.Geometry;
using Xunit;
using ZenviNia.GH.Structure;
using ZenviNia.Ifc;
using ZenviNia.Structure.Props;
using ZenviNia.Structure.SAP;

namespace ZenviNia.Tests
{
    public class SectionTests
    {
        /// <summary>
        /// Starts the program, then solves one component in a document of its own with the given
        /// inputs (null leaves an input empty) and gives back its error messages.
        /// </summary>
        internal static string Solve(GH_Component component, params object[] inputs)
        {
            HostRun.Main();
            GH_Document doc = new GH_Document();
            doc.AddObject(component, false);
            for (int i = 0; i < inputs.Length; i++)
                if (inputs[i] != null)
                {
                    Param_GenericObject source = new Param_GenericObject();
                    source.SetPersistentData(inputs[i]);
                    doc.AddObject(source, false);
                    component.Params.Input[i].AddSource(source);
                }
            Instances.DocumentServer.AddDocument(doc);
            doc.NewSolution(false);
            Instances.DocumentServer.RemoveDocument(doc);
            return string.Join("\n", component.RuntimeMessages(GH_RuntimeMessageLevel.Error));
        }

        [Fact]
        public void ColdFormedProfilesGiveTheirIfcProfiles()
        {
            string run = HostRun.Definition(
                "z ggGenerateColdFormedZ h1=200 b=75 r2=3 d=20 r1=5 t=2",
                "zifc ggSectionProfileToIFC Property=z.SectionProfile L=1",
                "c ggGenerateColdFormedC 0=200 1=75 2=20 3=2 4=3",
                "cifc ggSectionProfileToIFC Property=c.0 L=0.001");
            Assert.Contains("SectionProfile: Z h=200, b=75, tw=2, tf=2", run);
            Assert.Contains("\"type\": \"IfcZShapeProfileDef\"", run);
            Assert.Contains("\"Depth\": 200.0", run);
            Assert.Contains("\"WebThickness\": 2.0", run);
            Assert.Contains("\"FilletRadius\": 3.0", run);
            Assert.Contains("C == 200X75X2X2", run);
            Assert.Contains("\"type\": \"IfcCShapeProfileDef\"", run);
            Assert.Contains("\"Width\": 0.075", run);
            Assert.Contains("\"Girth\": 0.02", run);
            Assert.Contains("\"InternalFilletRadius\": 0.003", run);
            Assert.DoesNotContain("error", run);
        }

        [Fact]
        public void IfcProfileJsonReadsBackAsTheSameSection()
        {
            StructBaseProperties[] sections =
            {
                new StructColdZProperties("", 200, 75, 2, 3, 20, 90), new StructRHSProperties("", 0.2, 0.1, 0.01, 0.01, 0.02, 0.01),
                new StructRectCircProperties("", 0.3, 0.2, 0.05), new StructCProperties("", 200, 75, 20, 2, 3),
                new StructIProperties("", 0.3, 0.15, 0.007, 0.01, 0.015), new StructRectProperties("", 0.3, 0.2), new StructCHSProperties("", 0.2, 0.01)
            };
            foreach (StructBaseProperties section in sections)
                Assert.Equal(section.ToString(), StructBaseProperties.Parse(section.GetIFC(new DatabaseIfc(), 1).ToJSON()).ToString());
        }

        /// <summary>The area of the section face the profile shape draws.</summary>
        static double FaceArea(StructBaseProperties section)
        {
            return AreaMassProperties.Compute(new GH_StructProfileShape(section).mBrep).Area;
        }

        [Fact]
        public void SectionConstantsAndFacesAgree()
        {
            StructBaseProperties rect = StructBaseProperties.Parse("{\"type\": \"IfcRectangleProfileDef\", \"XDim\": 0.2, \"YDim\": 0.3}");
            rect.computeAttributes();
            Assert.Equal(0.06, rect.A, 12);
            Assert.Equal(0.2 * 0.027 / 12, rect.Iyy, 12);
            Assert.Equal(0.3 * 0.008 / 12, rect.Izz, 12);
            Assert.Equal(0.06, FaceArea(rect), 9);

            StructBaseProperties[] sections =
            {
                new StructIProperties("", 0.3, 0.15, 0.007, 0.01, 0), new StructIProperties("", 0.3, 0.15, 0.007, 0.01, 0.015),
                new StructRHSProperties("", 0.2, 0.1, 0.01, 0.01, 0.02, 0.01), new StructWeldedBox("", 0.3, 0.2, 0.01, 0.02, 0),
                new StructCHSProperties("", 0.2, 0.01), new StructZProperties("", 0.2, 0.15, 0.01, 0.01, 0, 0),
                new StructTaperProperties("", 0.3, 0.2, 0.1), new StructTapAngProperties("", 0.1, 0.1, 0.01, 0.01, 0.01)
            };
            foreach (StructBaseProperties section in sections)
            {
                section.computeAttributes();
                Assert.Equal(section.A, FaceArea(section), 9);
            }
            // Two flanges and the web: 2·150·10 + 7·280 mm².
            Assert.Equal(0.00496, sections[0].A, 12);
            // Each root fillet adds r²(1 − π/4).
            Assert.Equal(0.00496 + 0.015 * 0.015 * (4 - System.Math.PI), sections[1].A, 12);
            // A double channel draws both channels.
            Assert.Equal(2 * FaceArea(new StructChannelProperties("", 0.2, 0.075, 0.0085, 0.0115)), FaceArea(new StructChannelDoubleProperties("", 0.2, 0.075, 0.0085, 0.0115, 0, 0, 0.01)), 9);
        }
    }
}

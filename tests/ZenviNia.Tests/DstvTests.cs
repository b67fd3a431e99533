using System.Collections.Generic;
using System.IO;
using System.Linq;
using CSiAPIv1;
using Rhino.Geometry;
using Xunit;
using ZenviNia.DSTV;
using ZenviNia.Structure;
using ZenviNia.Structure.Design;
using ZenviNia.Structure.Props;

namespace ZenviNia.Tests
{
    public class DstvTests
    {
        /// <summary>A member written to a file reads back with its number, nodes, third node, sections and material.</summary>
        [Fact]
        public void ElementReadsBackAsWritten()
        {
            DatabaseDSTV db = new DatabaseDSTV();
            Vertex a = new Vertex(db, 1, 0, 0, 0), b = new Vertex(db, 2, 4, 0, 0), k = new Vertex(db, 3, 0, 1, 0);
            SubStructure sub = new SubStructure(db, 1, SubStructureTypeEnum.THREE_DIM, "S1", a, b, k);
            List<Node> nodes = new List<Node> { new Node(db, 1, sub, a), new Node(db, 2, sub, b) };
            Cross_Section section = new Cross_Section(db, "IPE200");
            Element element = new Element(db, 7, ElementTypeEnum.TRUSS, nodes, section, section, new Material(db, "S355")) { K = k };
            string file = Path.GetTempFileName();
            try
            {
                db.WriteFile(file);
                Element back = new DatabaseDSTV(file).OfType<Element>().Single();
                Assert.Equal(element.StringSTEP(), back.StringSTEP());
                Assert.Equal(7, back.NR);
                Assert.Equal(nodes.Select(n => n.StepId), back.N.Select(n => n.StepId));
                Assert.Equal(k.StepId, back.K.StepId);
                Assert.Equal("IPE200", back.CS1.BEZ);
                Assert.Equal("S355", back.MAT.BEZ);
            }
            finally
            {
                File.Delete(file);
            }
        }

        /// <summary>The cold-formed Eurocode sends its national annex in the program's numbering, CEN Default being 1.</summary>
        [Fact]
        public void ColdFormedEurocodeSendsTheChosenCountry()
        {
            cSapModel sap = new cSapModel();
            SAPDesignColdFormedEurocode code = new SAPDesignColdFormedEurocode();
            List<double> sent = new List<double>();
            foreach (SAPDesignColdFormedEurocode.Country country in new[] { SAPDesignColdFormedEurocode.Country.United_Kingdom, SAPDesignColdFormedEurocode.Country.Sweden })
            {
                code.mCountry = country;
                code.initialize(sap, new SAPDesignCode.SAPDesignInputs());
                sent.Add((double)sap.Table("Design")["ColdFormed"].Get("Preference.EuroCold06.1")[0]);
            }
            Assert.Equal(new[] { 2.0, 7.0 }, sent);
        }

        /// <summary>A member's solid runs from its start extension before the start to its end extension past the end.</summary>
        [Fact]
        public void ExtrusionSpansTheMemberAndItsExtensions()
        {
            StructureAnalysisModel model = SolveTests.SmallModel();
            StructPropSec prop = model.mData.mSections[1];
            prop.mSectionOptions.mExtendStart = 0.5;
            prop.mSectionOptions.mExtendEnd = 0.25;
            double scale = SolviFen.SolviFen.mScaleToCAD;
            BoundingBox box = model.mData.mFrames[1].extrusionBrep(5, null, null, false, 0.001).GetBoundingBox(true);
            Assert.Equal(-0.5 * scale, box.Min.X, 6);
            Assert.Equal(5.25 * scale, box.Max.X, 6);
        }
    }
}

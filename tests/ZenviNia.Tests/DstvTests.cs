/*
 * Tests the DSTV database by building entities inside a DatabaseDSTV, writing it to a temporary
 * file and reading that file into a new database. Each round-trip test then takes the one entity
 * of the tested type from the new database and compares its STEP text and fields with the
 * originals. The temporary file is deleted in a finally block. One test instead converts a
 * cold-formed C section and checks the STEP text it produces and the property object it was made
 * from.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;
using ZenviNia.DSTV;

namespace ZenviNia.Tests
{
    public class DstvTests
    {
        /// <summary>A member written to a file reads back with its number, nodes, third node, sections and material.</summary>
        [Fact]
        public void ElementReadsBackAsWritten()
        {
            // Nothing is added to db explicitly: each entity receives db in its constructor, and
            // that is how the element comes to be written and found again.
            DatabaseDSTV db = new DatabaseDSTV();
            // k lies at (0,1,0), off the line from a to b, and serves both as the substructure's
            // third vertex and as the element's K.
            Vertex a = new Vertex(db, 1, 0, 0, 0), b = new Vertex(db, 2, 4, 0, 0), k = new Vertex(db, 3, 0, 1, 0);
            SubStructure sub = new SubStructure(db, 1, SubStructureTypeEnum.THREE_DIM, "S1", a, b, k);
            List<Node> nodes = new List<Node> { new Node(db, 1, sub, a), new Node(db, 2, sub, b) };
            Cross_Section section = new Cross_Section(db, "IPE200") { REIHE = "IPE" };
            Element element = new Element(db, 7, ElementTypeEnum.TRUSS, nodes, section, section, new Material(db, "S355")) { K = k };
            // GetTempFileName creates the file, and the finally block removes it even when an
            // assertion fails.
            string file = Path.GetTempFileName();
            try
            {
                db.WriteFile(file);
                // Single throws unless the file yields exactly one Element.
                Element back = new DatabaseDSTV(file).OfType<Element>().Single();
                Assert.Equal(element.StringSTEP(), back.StringSTEP());
                Assert.Equal(7, back.NR);
                // Nodes and K are compared by StepId, because reading the file creates new objects
                // that could never match by reference.
                Assert.Equal(nodes.Select(n => n.StepId), back.N.Select(n => n.StepId));
                Assert.Equal(k.StepId, back.K.StepId);
                Assert.Equal("IPE200", back.CS1.BEZ);
                Assert.Equal("IPE", back.CS1.REIHE);
                Assert.Equal("S355", back.MAT.BEZ);
            }
            finally
            {
                File.Delete(file);
            }
        }

        /// <summary>A cold-formed C section made into a DSTV section is written with its dimensions and keeps its own girth.</summary>
        [Fact]
        public void ColdFormedSectionKeepsItsGirth()
        {
            // Of the arguments 200, 75, 20, 2 and 3, the written text shows 200., 75., 2. and 3.
            // with $ for the places left unset, while 20 does not appear in that span.
            Structure.Props.StructCProperties c = new Structure.Props.StructCProperties("", 200, 75, 20, 2, 3);
            Cross_Section section = Cross_Section.Create(new DatabaseDSTV(), new Structure.Props.StructPropSec() { StructProperty = c });

            Assert.Contains("($,C,$,'',$,200.,75.,2.,$,3.,$,", section.StringSTEP());
            // Converting the section must not change the C properties: mGirth stays at 20.
            Assert.Equal(20, c.mGirth);
        }

        /// <summary>A support written to a file reads back with its fixed directions and spring values.</summary>
        [Fact]
        public void BoundaryConditionReadsBackAsWritten()
        {
            DatabaseDSTV db = new DatabaseDSTV();
            Vertex a = new Vertex(db, 1, 0, 0, 0), b = new Vertex(db, 2, 4, 0, 0), k = new Vertex(db, 3, 0, 1, 0);
            Node node = new Node(db, 1, new SubStructure(db, 1, SubStructureTypeEnum.THREE_DIM, "S1", a, b, k), a);
            // The restraint fixes the first two directions and leaves UZ free, and the support's
            // third value, 2.5, is read back as UZ.
            Structure.StructNode structNode = new Structure.StructNode() { Restraint = new Structure.StructNodeRestraint(true, true, false, false, false, false), Support = new Structure.StructNodeSupport(0, 0, 2.5, 0, 0, 0) };
            Boundary_Condition bc = Boundary_Condition.FromStructNode(db, structNode, node);
            string file = Path.GetTempFileName();
            try
            {
                db.WriteFile(file);
                // Single throws unless the file yields exactly one Boundary_Condition, so the
                // node, substructure and vertices written with it must not be read back as extra
                // conditions.
                Boundary_Condition back = new DatabaseDSTV(file).OfType<Boundary_Condition>().Single();
                Assert.Equal(bc.StringSTEP(), back.StringSTEP());
                Assert.Equal(new[] { true, true, false }, new[] { back.ConstrainedUX, back.ConstrainedUY, back.ConstrainedUZ });
                Assert.Equal(2.5, back.UZ);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}

using System.Collections.Generic;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using Xunit;
using ZenviNia.GH.Structure;
using ZenviNia.Ifc;
using ZenviNia.Structure.Props;
using ZenviNia.Structure.SAP;
using static ZenviNia.Tests.LoadTests;

namespace ZenviNia.Tests
{
    public class SectionTests
    {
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
            // A section drawn from a closed outline has the outline's area.
            Assert.Equal(0.06, FaceArea(new StructGeoPerim(new Polyline(new[] { new Point3d(0, 0, 0), new Point3d(0.2, 0, 0), new Point3d(0.2, 0.3, 0), new Point3d(0, 0.3, 0), new Point3d(0, 0, 0) }))), 9);
            // A copy of a channel with sloped flanges draws the same face.
            StructChannelProperties sloped = new StructChannelProperties("", 0.2, 0.075, 0.0085, 0.0115, 0.0115, 0.006, 8);
            StructBaseProperties copy = sloped.Duplicate();
            Assert.Equal(FaceArea(sloped), FaceArea(copy), 9);
            // Scaled twice as large, it draws four times the face.
            Assert.Equal(4 * FaceArea(sloped), FaceArea(sloped.scale(2)), 9);
        }

        [Fact]
        public void ChannelsInterpolateTheirDepthAndWidth()
        {
            StructBaseProperties between = new StructChannelProperties("", 0.2, 0.075, 0.0085, 0.0115).extrapSect2d(new StructChannelProperties("", 0.3, 0.1, 0.0085, 0.0115), 0.4);
            Assert.Equal(0.24, ((StructChannelProperties)between).h, 12);
            Assert.Equal(0.085, ((StructChannelProperties)between).b, 12);
        }

        [Fact]
        public void TeeIsSentWithItsWebThickness()
        {
            ZenviNia.Structure.StructureAnalysisModel model = SolveTests.SmallModel();
            model.mData.mSections[1].mStructProperty = new StructTapTeeProperties("", 0.3, 0.2, 0.01, 0.01, 0.015);
            CSiAPIv1.cSapModel sap = SolveTests.Send(model);
            string file = "", material = "", notes = "", guid = "";
            double t3 = 0, t2 = 0, tf = 0, tw = 0;
            int colour = 0;
            sap.PropFrame.GetTee("R300x200", ref file, ref material, ref t3, ref t2, ref tf, ref tw, ref colour, ref notes, ref guid);
            ZenviNia.Structure.StructureAnalysisModel.closeAnalysisProgram();
            Assert.Equal(new[] { 0.3, 0.015, 0.01 }, new[] { t3, tf, tw });
        }

        [Fact]
        public void ProfilesReadInMillimetresKeepTheirRadii()
        {
            try
            {
                SolviFen.SolviFen.setScales(Rhino.UnitSystem.Millimeters);
                Assert.Equal(0.003, ((StructCProperties)StructBaseProperties.Parse(new StructCProperties("", 200, 75, 20, 2, 3).GetIFC(new DatabaseIfc(), 1).ToJSON())).r, 12);
                StructChannelProperties channel = (StructChannelProperties)StructBaseProperties.Parse(new StructChannelProperties("", 200, 75, 8.5, 11.5, 12, 6).GetIFC(new DatabaseIfc(), 1).ToJSON());
                Assert.Equal(new[] { 0.012, 0.006 }, new[] { channel.r, channel.er });
            }
            finally
            {
                SolviFen.SolviFen.setScales(Rhino.UnitSystem.Meters);
            }
        }

        [Fact]
        public void ProfileShapeCastsToItsFace()
        {
            IGH_Goo shape = new GH_StructProfileShape(new StructRectProperties("", 0.3, 0.2));
            Brep face;
            Assert.True(shape.CastTo(out face));
            Assert.Equal(0.06, AreaMassProperties.Compute(face).Area, 9);
        }

        [Fact]
        public void ParseReadsDesignations()
        {
            StructIProperties ipe = (StructIProperties)StructBaseProperties.Parse("IPE200x6x100x10");
            ipe.computeAttributes();
            Assert.Equal(new[] { 0.22, 0.1, 0.006, 0.01 }, new[] { ipe.h, ipe.b, ipe.tw, ipe.tf });
            Assert.Equal(0.0032, ipe.A, 12);
            StructAngleProperties angle = (StructAngleProperties)StructBaseProperties.Parse("L100x50x10");
            Assert.Equal(new[] { 0.1, 0.05, 0.01, 0.01 }, new[] { angle.h, angle.b, angle.tw, angle.tf });
            Assert.Equal(0.05, ((StructAngleProperties)StructBaseProperties.Parse("L50.0x5.0")).b, 12);
            StructChannelProperties channel = (StructChannelProperties)StructBaseProperties.Parse("U200x75x8");
            Assert.Equal(new[] { 0.2, 0.075, 0.008, 0.008 }, new[] { channel.h, channel.b, channel.tw, channel.tf });
            StructRectProperties rect = (StructRectProperties)StructBaseProperties.Parse("R300x200");
            Assert.Equal(0.06, rect.h * rect.b, 12);
            StructRectProperties step = (StructRectProperties)StructBaseProperties.Parse("#1=IFCRECTANGLEPROFILEDEF(.AREA.,'R',$,0.2,0.3);");
            Assert.Equal(new[] { 0.3, 0.2 }, new[] { step.h, step.b });
            Assert.Null(StructBaseProperties.Parse("nonsense"));
        }

        [Fact]
        public void ParseReadsADiameterBeforeCHS()
        {
            Assert.Equal(0.1, ((StructCircProperties)StructBaseProperties.Parse("100 CHS")).d, 12);
        }

        [Fact]
        public void FramePropertiesStopAtTheLicence()
        {
            GH_StructMaterial steel = new GH_StructMaterial();
            Assert.Contains(Refused, Solve(new ggCreatePropFrame(), "R300x200", "Beam", steel).Messages);
            Assert.Contains(Refused, Solve(new ggCreateSectionTube(), "Tube", steel, 0.3, 0.01, 0.01, 0.02).Messages);
            Assert.Contains(Refused, Solve(new ggCreateSectionGeneral(), "Gen", steel, 0.01, 1e-5, 0.0, 1e-4, 1e-4, 0.005, 0.005, 1e-3, 1e-3, 1e-3, 1e-3, 1e-3, 0.1, 0.1).Messages);
            Assert.Contains(Refused, Solve(new fensaNoCreatePropCable(), "Cable", 0.001, steel, 1.0, 1.0, 1.0, "").Messages);
            Assert.Contains(Refused, Solve(new fensaNoCreatePropTendon(), "Tendon", 0.001, steel, false).Messages);

            GH_StructPropSec a = new GH_StructPropSec(new SAPSect(1, "A")), b = new GH_StructPropSec(new SAPSect(2, "B"));
            Assert.Contains("the same length", Solve(new ggCreateSectionPropNonPrismatic(), "NP", null, new object[] { a, b }, b).Messages);
            Assert.Contains(Refused, Solve(new ggCreateSectionPropNonPrismatic(), "NP", null, a, b).Messages);
            Assert.Contains("at least 2", Solve(new fensaNoAutoSelect(), "AS", a).Messages);
            Assert.Contains("Invalid license", Solve(new fensaNoAutoSelect(), "AS", new object[] { a, b }).Messages);
        }

        [Fact]
        public void ShellAndDesignerPropertiesStopAtTheLicence()
        {
            string run = HostRun.Definition(
                "layer ggCreateShellPropLayer 0=L1 1=0.1 2=0 3=1 4=2 5=C30 6=0 7=true 8=0 9=0 10=0",
                "layered ggCreateProp2dLayers 0=Layered 1=layer.0",
                "shell ggCreatePropShell 0=Slab 1=0.2 2=C30 4=0 5=false",
                "c ggGenerateColdFormedC 0=200 1=75 2=20 3=2 4=3",
                "sd ggCreateFrameSectionDesignerShape 0=c.0 1=SD1",
                "find ggFindSectionProperty N=IPE200").Replace("\r", "");
            Assert.Contains("layer (ggCreateShellPropLayer)\n  Shell Material Layer [ShellLayer]: Shell Reinforcement Layers\n", run);
            Assert.Equal(3, Count(run, "error: " + Refused));
            Assert.Contains("IPE200 unable to find", run);
            SapShellMaterialLayer layer = ((GH_ShellMaterialLayer)Solve(new ggCreateShellPropLayer(), "L1", 0.05, 0.1, 1, null, "C30")[0]).Value;
            Assert.Equal(new object[] { 0.1, 0.05, SapShellMaterialLayer.ShellType.Membrane }, new object[] { layer.Distance, layer.Thickness, layer.Type });

            PolylineCurve square = new PolylineCurve(new[] { new Point3d(0, 0, 0), new Point3d(1, 0, 0), new Point3d(1, 1, 0), new Point3d(0, 1, 0), new Point3d(0, 0, 0) });
            Assert.Contains(Refused, Solve(new ggCreateFrameSectionDesignerShapePolygon(), square, "Poly").Messages);
            GH_SectDesignerShape shape = new GH_SectDesignerShape(new SAPSectDesignerShape(new SAPSect(1, "S"), 0, 0, 0));
            Assert.Contains(Refused, Solve(new ggCreateFrameSectionDesignerProperty(), shape, "SD", new GH_StructMaterial()).Messages);
        }

        [Fact]
        public void LinkAndHingePropertiesStopAtTheLicence()
        {
            string run = HostRun.Definition(
                "gapdir ggLinkPropDirParamsGap 0=1 1=0 2=true 3=1 4=0",
                "gap ggCreateLinkGapProperty 0=Gap 1=gapdir.0",
                "mldir ggLinkPropDirParamsMultiLinear 0=1 1=0 2=true 3=-1;0;1 4=-1;0;1",
                "ml ggCreateLinkMultiLinearProperty 0=ML 2=mldir.0",
                "link ggCreateLinkProperty 0=Lk 1=1 2=1 3=1 4=1 5=1 6=1",
                "points fensaNoPropHingeUserNonInteractingDeformationPoints",
                "deform fensaNoPropHingeUserNonInteractingControlDeformation Dp=points.0",
                "hinge fensaNoPropHingeUserNonInteracting n=H1 1=deform.0 t=1",
                "force fensaNoPropHingeUserNonInteractingControlForce +f=100 -f=-100",
                "hinge2 fensaNoPropHingeUserNonInteracting n=H2 1=force.0");
            Assert.Equal(5, Count(run, "error: Solution exception:" + Refused));

            fensaNoPropHingeUserAcceptanceCriteria criteria = new fensaNoPropHingeUserAcceptanceCriteria();
            object[] inputs = new object[6];
            inputs[criteria.Params.Input.FindIndex(p => p.NickName == "+S")] = 2.0;
            inputs[criteria.Params.Input.FindIndex(p => p.NickName == "-C")] = -4.0;
            SAPNonInteractingHingeControl.SAPHingeAcceptanceCriteria accept = ((GH_HingeAcceptanceCriteria)Solve(criteria, inputs)[0]).Value;
            Assert.Equal(new[] { 0.5, 2.0, 1.0, -4.0 }, new[] { accept.mImmediateOccupancyPos, accept.mLifeSafetyPos, accept.mCollapsePreventionPos, accept.mCollapsePreventionNeg });

            SAPHingeNonInteracting hinge = new SAPHingeNonInteracting(1, "H", new SAPNonInteractingHingeForceControl(), SAPHingeNonInteracting.DOFTYPE.Axial_P);
            SAPHingeAssign assign = ((GH_HingeAssign)Solve(new fensaNoFrameHingeAssign(), new GH_StructPropSec(hinge), (int)SAPHingeAssign.DISTTYPE.RelDist, 0.25)[0]).Value;
            Assert.Same(hinge, assign.mHingeProp);
            Assert.Equal(0.25, assign.mDistance);
        }

        [Fact]
        public void SpringMatrixReadsDotDecimalsInAnyCulture()
        {
            System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            try
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
                StructSpringMatrix matrix = StructSpringMatrix.Parse("USE_SM 1 M 1.5 0 0 0 0 0 2.25 0 0 0 0 3 0 0 0 4 0 0 5 0 6");
                Assert.Equal(new[] { 1.5, 2.25, 3, 4, 5, 6 }, new[] { matrix.K11, matrix.K22, matrix.K33, matrix.K44, matrix.K55, matrix.K66 });
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void HingeBackboneKeepsItsNegativePointsUnlessSymmetric()
        {
            SAPNonInteractingHingeDeformationControl.SAPDisplacementControlParams points = new SAPNonInteractingHingeDeformationControl.SAPDisplacementControlParams();
            points.mNegC = new Point3d(-2, -3, 0);
            SAPNonInteractingHingeDeformationControl own = (SAPNonInteractingHingeDeformationControl)((GH_HingeNonIteractingControl)Solve(new fensaNoPropHingeUserNonInteractingControlDeformation(), new GH_HingeNonIteractingDeformationPoints(points), false)[0]).Value;
            SAPNonInteractingHingeDeformationControl mirrored = (SAPNonInteractingHingeDeformationControl)((GH_HingeNonIteractingControl)Solve(new fensaNoPropHingeUserNonInteractingControlDeformation(), new GH_HingeNonIteractingDeformationPoints(points), true)[0]).Value;
            Assert.Equal(new Point2d(-2, -3), own.mFDCoordDictionary["NEG_C"]);
            Assert.Equal(new Point2d(-1.25, -6), mirrored.mFDCoordDictionary["NEG_C"]);
        }

        [Fact]
        public void ModifiersKeepTheirPlaces()
        {
            StructPropSec.Section_Analysis modifiers = ((GH_PropSecMod)Solve(new fensaNoPropSecMod(), 1.0, 2.0, 3.0, 4.0, 5.0, 6.0, 7.0, 8.0)[0]).Value;
            Assert.Equal(new[] { 1.0, 2.0, 3.0, 4.0, 5.0, 6.0, 7.0, 8.0 }, new[] { modifiers.mAreaMod, modifiers.mShear2Mod, modifiers.mShear3Mod, modifiers.mTorsionMod, modifiers.mI2Mod, modifiers.mI3Mod, modifiers.mMassMod, modifiers.mWeightMod });
            SAPShell.PROP_SHELL_MOD shell = ((GH_ShellPropMod)Solve(new ggShellPropMod(), 1.0, 2.0, 3.0, 4.0, 5.0, 6.0, 7.0, 8.0, 9.0, 10.0)[0]).Value;
            Assert.Equal(new[] { 1.0, 2.0, 3.0, 4.0, 5.0, 6.0, 7.0, 8.0, 9.0, 10.0 }, shell.getModifiers());
        }
    }
}

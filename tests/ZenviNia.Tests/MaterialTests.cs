/*
 * Tests the material and link components, either by running short definitions through HostRun or
 * by solving one component at a time through the imported LoadTests helpers. Material creators are
 * checked to stop with the licence refusal, while parameter components still give values. Stresses
 * entered in megapascals are checked to be stored as pascals. A library file, once deserialized
 * and converted under a type filter, is checked to keep only the collections of that type. A
 * multilinear link curve is checked to keep only as many force and displacement pairs as its
 * shorter list holds.
 */
using System.Linq;
using Xunit;
using ZenviNia.Catalogue;
using ZenviNia.GH.Structure;
using ZenviNia.Structure.SAP;
using ZenviNia.Structure.SAP.LibraryMaterial;
using static ZenviNia.Tests.LoadTests;

namespace ZenviNia.Tests
{
    public class MaterialTests
    {
        [Fact]
        public void MaterialsStopAtTheLicence()
        {
            // The steel parameter output feeds ggCreateEIMaterial through "8=steel.0"; the other
            // five lines each create a material, either from literals or from a library name.
            string run = HostRun.Definition(
                "steel ggMaterialParametersSteel 0=355 1=510 3=1 5=78.5 6=1 7=1 8=0.02 11=0",
                "ei ggCreateEIMaterial 0=S355 1=steel 2=210000000 3=0.3 4=80769230 5=78.5 6=0.0000117 7=0.02 8=steel.0",
                "eiold ggCreateEIMaterialSS_OBSOLETE 0=S355 1=steel 2=210000000 3=0.3 4=80769230 5=78.5 6=0.0000117 7=0.02",
                "ortho ggCreateOrthotropicMaterial 0=Ortho 1=1,2,3 2=0.3,0.3,0.3 3=7.85 4=1,1,1",
                "library ggMaterialLibrary 0=Europe 1=S355",
                "libraryold ggMaterialLibrary_OBSOLETE 0=Steel 1=S355");
            // The parameter component is outside the refusal and prints its steel parameters.
            Assert.Contains("MaterialParams: Material Params - MATERIAL_STEEL", run);
            // Five refusals are expected, one for each creator: ei, eiold, ortho, library and
            // libraryold.
            Assert.Equal(5, Count(run, "error: Solution exception:" + Refused));

            // The obsolete creators take goo that a definition literal can't give, so each is
            // solved alone with a default standard value.
            Assert.Contains(Refused, Solve(new ggCreateConcrete_OBSOLETE(), new GH_StdConcrete()).Messages);
            Assert.Contains(Refused, Solve(new ggCreateSteel_OBSOLETE(), new GH_StdSteel()).Messages);
            Assert.Contains(Refused, Solve(new ggCreateRebar_OBSOLETE(), new GH_StdRebar()).Messages);
            Assert.Contains(Refused, Solve(new ggCreateTendonMaterial_OBSOLETE(), new GH_StdTendon()).Messages);
        }

        [Fact]
        public void MaterialParametersTakeStressesInMegapascals()
        {
            // Inputs are positional and a null leaves that input unset; 355 and 510 given in
            // megapascals come back as 355e6 and 510e6.
            SapMaterialParamsSteel steel = (SapMaterialParamsSteel)((GH_MaterialParams)Solve(new ggMaterialParametersSteel(), 355.0, 510.0, null, 1.0, null, 78.5, 1, 1, 0.02, null, null, 0.0)[0]).Value;
            Assert.Equal(new[] { 355e6, 510e6 }, new[] { steel.mMinimumYieldStress, steel.mMinimumUltimateStress });
            // The concrete strength of 30 is stored as 30e6, and the friction angle warning
            // appears alongside a value that is still produced.
            Solved concrete = Solve(new ggMaterialParametersConcrete(), 30.0, false, null, false, null, 1, 0.002, 0.005, -0.1, 120.0);
            Assert.Equal(30e6, ((SapMaterialParamsConcrete)((GH_MaterialParams)concrete[0]).Value).mCompressiveCylinderStrength);
            Assert.Contains("Invalid friction angle", concrete.Messages);
        }

        [Fact]
        public void MaterialParametersNeedNoWeight()
        {
            // Solving with no inputs at all still yields parameters at output 0, so no weight
            // input is required.
            Assert.IsType<GH_MaterialParams>(Solve(new ggMaterialParametersReBar())[0]);
            Assert.IsType<GH_MaterialParams>(Solve(new ggMaterialParametersSteel())[0]);
        }

        [Fact]
        public void LibraryFileGivesTheFilteredMaterialsOfEachCollection()
        {
            // The inline file holds one region with a steel collection and a concrete collection,
            // each with one standard and one material.
            IExternalRegionCollection file = new SAPMaterialFileSerializer().Deserialize(
                "<propertyFile xmlns=\"http://www.csiamerica.com\"><region name=\"Europe\">" +
                "<collection type=\"Steel\"><standard name=\"EN 1993\"><material name=\"S355\" type=\"Steel\" grade=\"S355\"/></standard></collection>" +
                "<collection type=\"Concrete\"><standard name=\"EN 1992\"><material name=\"C30/37\" type=\"Concrete\" grade=\"C30/37\"/></standard></collection>" +
                "</region></propertyFile>");
            // Filtering by the concrete type drops the steel collection; the result keys
            // collections by standard name and items by material name.
            CatalogueRegionCollection<SAPMaterialLibrary> concrete = file.convert<SAPMaterialLibrary>(new SAPMaterialExternalCatologueFilter { mFilterType = SAPMaterialType.MATERIAL_CONCRETE });
            Assert.Equal("Europe", concrete.Name);
            Assert.Equal(new[] { "EN 1992" }, concrete.Collections.Keys.ToArray());
            Assert.Equal(new[] { "C30/37" }, concrete.Collections["EN 1992"].Items.Keys.ToArray());
        }

        [Fact]
        public void LinkCurveKeepsForcesAndDisplacementsApart()
        {
            // Four displacements are paired with three forces; the fourth displacement, 0.02, has
            // no force.
            Solved link = Solve(new ggLinkPropDirParamsMultiLinear(), 1.0, 0.0, true, new object[] { -0.02, 0.0, 0.01, 0.02 }, new object[] { -100.0, 0.0, 100.0 });
            SAPForceDeformationDefinition curve = ((GH_LinkPropDirParamsMultiLinear)link[0]).Value.forceDeformationDefinition;
            // The curve keeps the first three pairs, so 0.02 is dropped and the count mismatch is
            // reported as the only message.
            Assert.Equal(new[] { -100.0, 0, 100 }, curve.mForces);
            Assert.Equal(new[] { -0.02, 0, 0.01 }, curve.mDisplacements);
            Assert.Equal("Displacements and Forces lists have different numbers of entries", link.Messages);
        }
    }
}

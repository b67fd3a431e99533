/*
 * Grasshopper components that build structural material data. The rebar and steel parameter
 * components read strength and stress-strain inputs, scale the four stress inputs by 10^6, and
 * wrap the result in a GH_MaterialParams. ggCreateEIMaterial reads elastic properties, can take
 * such a params object on its last input, builds a SapMaterial and registers it through
 * pelnoVan.allocateMaterial. The handles it gets back are kept in mExistData, and ClearData passes
 * them to pelnoVan.releaseMaterial before the base clear, so each recompute drops the previous
 * run's registrations. Hidden obsolete variants build materials from elastic inputs alone or from
 * a single standard grade.
 */
using System;
using GH_IO.Serialization ;
using ZenviNia.Structure ;
using Grasshopper.Kernel.Parameters ;
using Grasshopper.Kernel.Types ;
using ZenviNia.Structure.SAP ;
namespace ZenviNia.GH.Structure
{
    /// <summary>
    /// Produces a rebar material-parameter object. SolveInstance reads inputs by position (0 to
    /// 11), and RegisterInputParams indexes pManager[6], [7], [9] and [10] directly, so the order
    /// of registrations must not change.
    /// </summary>
    public class ggMaterialParametersReBar : ggGHCompStructureAttributeMaterial
    {
        public override Grasshopper.Kernel.GH_Exposure Exposure => Grasshopper.Kernel.GH_Exposure.secondary | Grasshopper.Kernel.GH_Exposure.obscure;
        /// <summary>
        /// The display name is the shared component prefix plus "Rebar Parameters", and the
        /// description is empty.
        /// </summary>
        public ggMaterialParametersReBar() :base(ggGHConstants.ComponentPrefix + "Rebar Parameters", "rgMRBar", ""){}

        protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
        {
            // Stress defaults are entered in input units; SolveInstance multiplies them by 10^6,
            // so the Fy default 415 reaches the material as 4.15e8.
            int iFy = pManager.AddNumberParameter("Fy", "Fy", "Yield Stress", Grasshopper.Kernel.GH_ParamAccess.item, 415);
            int iFu = pManager.AddNumberParameter("Fu", "Fu", "Tensile Strength", Grasshopper.Kernel.GH_ParamAccess.item, 620);
            int iEsh = pManager.AddNumberParameter("Esh", "Esh", "Youngs Modulus Hardening", Grasshopper.Kernel.GH_ParamAccess.item, 455);
            pManager.AddNumberParameter("ssR", "ssR", "Yield Stress Ratio k0/j0", Grasshopper.Kernel.GH_ParamAccess.item, 680);
            pManager.AddBooleanParameter("use", "use", "Use Caltrans SS Defaults", Grasshopper.Kernel.GH_ParamAccess.item, false);
            // Weight has no default value, so GetData for it returns false unless something is
            // connected.
            pManager.AddNumberParameter("wt", "wt", "Weight", Grasshopper.Kernel.GH_ParamAccess.item);

            // The SSType enum names serve twice: createOptionString appends them to the
            // description, and AddNamedValues attaches them to the integer input fetched as
            // pManager[6]. That index only matches while this stays the seventh registered input.
            string[] sSSType = Enum.GetNames(typeof(SapMaterialParamsRebar.SSType));
            pManager.AddIntegerParameter("type", "type", "SS Type: Specifies the type of stress-strain curve used to define the prestress steel behavior." + ggGHBasic.createOptionString(sSSType), Grasshopper.Kernel.GH_ParamAccess.item, 1);
            ggGHBasic.AddNamedValues(pManager[6] as Param_Integer, sSSType);
            string[] sHYSType = Enum.GetNames(typeof(SapMaterialParamsRebar.HysType));
            // Same pattern for the hysteresis enum, attached to pManager[7], the eighth input.
            pManager.AddIntegerParameter("hyst", "hyst", "Hysteresis Parameters:" + ggGHBasic.createOptionString(sHYSType), Grasshopper.Kernel.GH_ParamAccess.item, 1);
            ggGHBasic.AddNamedValues(pManager[7] as Param_Integer, sHYSType);

            // Strain and slope inputs are dimensionless and are copied into the parameter object
            // without scaling.
            pManager.AddNumberParameter("esh", "esh", "Strain at Hardening", Grasshopper.Kernel.GH_ParamAccess.item, 0.01);
            pManager.AddNumberParameter("esu", "esu", "Strain at Ultimate", Grasshopper.Kernel.GH_ParamAccess.item, 0.09);
            pManager.AddNumberParameter("fs-", "fs-", "Final Slope", Grasshopper.Kernel.GH_ParamAccess.item, -0.01);

            // The Import toggle is input 11, which SolveInstance stores into
            // mUseCaltransSSDefaults.
            pManager.AddBooleanParameter("Import", "Import", "Import Stress Strain Data", Grasshopper.Kernel.GH_ParamAccess.item, false);
            // Inputs 2 (Esh), 4 (use) and 5 (wt) may stay unconnected, and so may inputs 9 and 10.
            pManager[2].Optional = pManager[4].Optional = pManager[5].Optional = true;
            pManager[9].Optional = pManager[10].Optional = true;
        }
        protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager) => pManager.AddGenericParameter("MaterialParams", "MaterialParams", "ref.MaterialParams",Grasshopper.Kernel.GH_ParamAccess.item);
        protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            // These initial values take effect only when an input delivers nothing. Otherwise
            // GetData overwrites them with the input's own value or default.
            double FY = 415;
            DA.GetData(0, ref FY);
            double FU = 620;
            DA.GetData(1, ref FU);
            double ESH = 455;
            DA.GetData(2, ref ESH);
            double rR = 680;
            DA.GetData(3, ref rR);
            bool use = false;
            DA.GetData(4, ref use);

            // All four stress-type inputs are scaled by 10^6 before construction. For example, Fu
            // 620 becomes 6.2e8 and ssR 680 becomes 6.8e8. The "use" flag goes into the
            // constructor as is.
            SapMaterialParamsRebar mp = new SapMaterialParamsRebar(FY * Math.Pow(10, 6), FU * Math.Pow(10, 6), ESH * Math.Pow(10, 6), rR * Math.Pow(10, 6), use);
            // Weight is read only when "use" is true. It is scaled by 1000, so w = 78.5 sets
            // mWeight to 78500. If the input is unconnected, mWeight keeps the value the
            // constructor gave it.
            if (use)
            {
                double w = 0;
                if (DA.GetData(5, ref w))
                    mp.mWeight = w * 1000;
            }
            // The same integer d receives both enum inputs. A cast from int to an enum does not
            // range-check, so a number outside the defined members is stored unchanged.
            int d = 0;
            DA.GetData(6, ref d);
            try {mp.mSSType = (SapMaterialParamsRebar.SSType)d;} catch (Exception) {}
            DA.GetData(7, ref d);
            try {mp.mHysType = (SapMaterialParamsRebar.HysType)d;} catch (Exception) {}
            // GetData writes through ref straight into the parameter object's fields. A field
            // keeps its constructed value when its input delivers nothing.
            DA.GetData(8, ref mp.mStrainAtHardening);
            DA.GetData(9, ref mp.mStrainUltimate);
            DA.GetData(10, ref mp.mFinalSlope);
            // Input 11 is written into mUseCaltransSSDefaults after the constructor has already
            // received the flag from input 4, so this value is the one that remains.
            DA.GetData(11, ref mp.mUseCaltransSSDefaults);

            // Wrapping in GH_MaterialParams produces the type that ggCreateEIMaterial reads from
            // its optional input 8.
            GH_MaterialParams mat = new GH_MaterialParams(mp);
            DA.SetData(0, mat);
        }
        /// <summary>
        /// Serialization adds nothing of its own and defers entirely to the base component.
        /// </summary>
        public override bool Write(GH_IO.Serialization.GH_IWriter writer) => base.Write(writer);
        /// <summary>
        /// Grasshopper uses this GUID to find the component when loading saved definitions, so it
        /// must stay fixed.
        /// </summary>
        public override Guid ComponentGuid => new Guid("{12136025-2200-421D-A95E-C1262E2D1C58}");
        protected override System.Drawing.Bitmap Icon => Properties.Resources.thm;


    }
    /// <summary>
    /// Steel counterpart of the rebar component. Its twelve inputs carry separate strains at
    /// maximum stress and at rupture, plus the final slope at index 11, and it has no Import
    /// toggle.
    /// </summary>
    public class ggMaterialParametersSteel : ggGHCompStructureAttributeMaterial
    {
        public override Grasshopper.Kernel.GH_Exposure Exposure => Grasshopper.Kernel.GH_Exposure.secondary | Grasshopper.Kernel.GH_Exposure.obscure;
        /// <summary>
        /// The display name is the shared prefix plus "Steel Parameters", and the description is
        /// empty.
        /// </summary>
        public ggMaterialParametersSteel() :base(ggGHConstants.ComponentPrefix + "Steel Parameters", "rgMSteel", ""){}

        protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
        {
            // These defaults differ from the rebar component's; they are still multiplied by 10^6
            // in SolveInstance, so 248 becomes 2.48e8.
            int iFy = pManager.AddNumberParameter("Fy", "Fy", "Yield Stress", Grasshopper.Kernel.GH_ParamAccess.item, 248);
            int iFu = pManager.AddNumberParameter("Fu", "Fu", "Tensile Strength", Grasshopper.Kernel.GH_ParamAccess.item, 399);
            int iEsh = pManager.AddNumberParameter("Esh", "Esh", "Youngs Modulus Hardening", Grasshopper.Kernel.GH_ParamAccess.item, 372);
            pManager.AddNumberParameter("ssR", "ssR", "Yield Stress Ratio k0/j0", Grasshopper.Kernel.GH_ParamAccess.item, 439);
            pManager.AddBooleanParameter("use", "use", "Use Caltrans SS Defaults", Grasshopper.Kernel.GH_ParamAccess.item, false);
            pManager.AddNumberParameter("wt", "wt", "Weight", Grasshopper.Kernel.GH_ParamAccess.item);

            // The SSType names come from SapMaterialParamsSteel and are attached to pManager[6],
            // so this input must stay seventh.
            string[] sSSType = Enum.GetNames(typeof(SapMaterialParamsSteel.SSType));
            pManager.AddIntegerParameter("type", "type", "SS Type: Specifies the type of stress-strain curve used to define the prestress steel behavior." + ggGHBasic.createOptionString(sSSType), Grasshopper.Kernel.GH_ParamAccess.item, 1);
            ggGHBasic.AddNamedValues(pManager[6] as Param_Integer, sSSType);
            string[] sHYSType = Enum.GetNames(typeof(SapMaterialParamsSteel.HysType));
            // Name, nickname and the start of the description come from StringResources; only the
            // enum option list is appended here.
            pManager.AddIntegerParameter(global::StringResources.Get(109805), global::StringResources.Get(103179), global::StringResources.Get(109821) + ggGHBasic.createOptionString(sHYSType), Grasshopper.Kernel.GH_ParamAccess.item, 1);
            ggGHBasic.AddNamedValues(pManager[7] as Param_Integer, sHYSType);

            pManager.AddNumberParameter("esh", "esh", "Strain at Hardening", Grasshopper.Kernel.GH_ParamAccess.item, 0.02);
            // This input is index 9, default 0.14, with its texts taken from StringResources.
            // SolveInstance stores it in mStrainAtMaxStress.
            pManager.AddNumberParameter(global::StringResources.Get(120890), global::StringResources.Get(120839), global::StringResources.Get(68284), Grasshopper.Kernel.GH_ParamAccess.item, 0.14);
            // Index 10, stored in mStrainAtRupture.
            pManager.AddNumberParameter("Epsu", "Epsu", "Strain at Ultimate", Grasshopper.Kernel.GH_ParamAccess.item, 0.2);
            pManager.AddNumberParameter("fs- nomenclature", "fs- nomenclature", "Final Slope", Grasshopper.Kernel.GH_ParamAccess.item, -0.01);

            // Inputs 2, 4, 5, 9 and 10 are optional; the weight input 5 is read only when "use" is
            // true.
            pManager[2].Optional = pManager[4].Optional = pManager[5].Optional = true;
            pManager[9].Optional = pManager[10].Optional = true;
        }
        protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager) => pManager.AddGenericParameter("MaterialParams", "MaterialParams", "ref.MaterialParams", Grasshopper.Kernel.GH_ParamAccess.item);
        protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            // These initial values are used only when an input delivers nothing. With the
            // registered defaults, each input normally supplies its own value.
            double FY = 415;
            DA.GetData(0, ref FY);
            double FU = 620;
            DA.GetData(1, ref FU);
            double ESH = 455;
            DA.GetData(2, ref ESH);
            double rR = 680;
            DA.GetData(3, ref rR);
            bool use = false;
            DA.GetData(4, ref use);

            // Same 10^6 scaling as the rebar path, for example Fy 248 becomes 2.48e8.
            SapMaterialParamsSteel mp = new SapMaterialParamsSteel(FY * Math.Pow(10, 6), FU * Math.Pow(10, 6), ESH * Math.Pow(10, 6), rR * Math.Pow(10, 6), use);
            if (use)
            {
                double w = 0;
                // Weight is read only when "use" is true and is scaled by 1000. When it is
                // unconnected, mWeight keeps its constructed value.
                if (DA.GetData(5, ref w))
                    mp.mWeight = w * 1000;
            }
            int d = 0;
            // The int-to-enum casts do not range-check, so out-of-range numbers are stored as they
            // are.
            DA.GetData(6, ref d);
            try {mp.mSSType = (SapMaterialParamsSteel.SSType)d;} catch (Exception) {}
            DA.GetData(7, ref d);
            try {mp.mHysType = (SapMaterialParamsSteel.HysType)d;} catch (Exception) {}
            // Inputs 8 to 11 go straight by ref into the hardening strain, strain at maximum
            // stress, rupture strain and final slope fields.
            DA.GetData(8, ref mp.mStrainAtHardening);
            DA.GetData(9, ref mp.mStrainAtMaxStress);
            DA.GetData(10, ref mp.mStrainAtRupture);
            DA.GetData(11, ref mp.mFinalSlope);

            GH_MaterialParams mat = new GH_MaterialParams(mp);
            DA.SetData(0, mat);
        }
        public override bool Write(GH_IO.Serialization.GH_IWriter writer) => base.Write(writer);
        /// <summary>
        /// The GUID text is fetched from StringResources. It must resolve to the same value on
        /// every run, or saved definitions lose this component.
        /// </summary>
        public override Guid ComponentGuid => new Guid(global::StringResources.GetGuidText(66995));
        protected override System.Drawing.Bitmap Icon => Properties.Resources.thm;


    }
    /// <summary>
    /// Builds a SapMaterial from elastic constants and registers it with pelnoVan. Only the Name
    /// input lacks a default and is not optional, so without a name the component outputs nothing.
    /// </summary>
    public class ggCreateEIMaterial : ggGHCompStructureAttributeMaterial
    {
        public override Grasshopper.Kernel.GH_Exposure Exposure => Grasshopper.Kernel.GH_Exposure.secondary;
        /// <summary>
        /// Name, nickname and description all come from StringResources, and the name gets the
        /// shared component prefix.
        /// </summary>
        public ggCreateEIMaterial() : base(ggGHConstants.ComponentPrefix + global::StringResources.Get(25539), global::StringResources.Get(25534), global::StringResources.Get(25524)) { }
        protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
        {
            int iName = pManager.AddTextParameter("Name", "name", "Name", Grasshopper.Kernel.GH_ParamAccess.item);
            int iDesc = pManager.AddTextParameter("Description", "Description", "Description", Grasshopper.Kernel.GH_ParamAccess.item, "");
            int iE = pManager.AddNumberParameter("Elasticity Modulus", "Elasticity Modulus", "Elasticity Modulus", Grasshopper.Kernel.GH_ParamAccess.item, 2.05E+11);
            pManager.AddNumberParameter("Poisson Ratio", "Poisson Ratio", "Poisson Ratio", Grasshopper.Kernel.GH_ParamAccess.item, 0.3);
            // A shear modulus of 0 (the default) means "derive it": SolveInstance recomputes G
            // from E and the Poisson ratio.
            pManager.AddNumberParameter("Shear Modulus", "Shear Modulus", "Shear Modulus", Grasshopper.Kernel.GH_ParamAccess.item, 0.0);
            pManager.AddNumberParameter("Density", "Density", "Density", Grasshopper.Kernel.GH_ParamAccess.item, 7850);
            pManager.AddNumberParameter("Thermal Expansion Coefficient", "Thermal Expansion Coefficient", "Thermal Expansion Coefficient", Grasshopper.Kernel.GH_ParamAccess.item, 1.2E-5);
            pManager.AddNumberParameter("Damping Ratio", "Damping Ratio", "Damping Ratio", Grasshopper.Kernel.GH_ParamAccess.item , 0.0);
            // This optional input takes the GH_MaterialParams produced by the rebar or steel
            // parameter components.
            pManager.AddGenericParameter("Material Parameters", "Material Parameters", "Default Material Parameters", Grasshopper.Kernel.GH_ParamAccess.item);
            pManager[8].Optional = true;
        }
        protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager) => pManager.AddGenericParameter("Material", "Material", "Structural Material", Grasshopper.Kernel.GH_ParamAccess.item);
        /// <summary>
        /// SolveInstance appends one pelnoVan allocation per successful solve. Releasing each one
        /// here before clearing the list and calling the base keeps registrations from piling up
        /// across recomputes.
        /// </summary>
        public override void ClearData()
        {
            for (int m = 0; m < mExistData.Count; m++)
                pelnoVan.releaseMaterial(mExistData[m]);
            mExistData.Clear();
            base.ClearData();
        }
        protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            // This empty wrapper is what SapMaterial receives, through mp.Value, when input 8
            // delivers nothing.
            GH_MaterialParams mp = new GH_MaterialParams();
            string sName = null;
            if (DA.GetData(0, ref sName))
            {
                string sDesc = null;
                DA.GetData(1, ref sDesc);
                double E = 0;
                DA.GetData(2, ref E);
                double poi = 0;
                DA.GetData(3, ref poi);
                // G is first derived as E / (2(1 + ν)), then possibly replaced by input 4. If that
                // input yields 0, the derivation applies again. With E = 2.05e11 and ν = 0.3, G =
                // 2.05e11 / 2.6 ≈ 7.88e10.
                double G = E / (2 * (1 + poi));
                DA.GetData(4, ref G);
                if (G == 0)
                    G = E / (2 * (1 + poi));
                double density = 0;
                DA.GetData(5, ref density);
                double alpha = 0;
                DA.GetData(6, ref alpha);
                double damp = 0;
                DA.GetData(7, ref damp);
                DA.GetData(8, ref mp);
                // The first constructor argument is passed as 0, and the description is set
                // through an initializer after construction.
                SapMaterial mat = new SapMaterial(0, sName, E, poi, G, density, alpha, damp, mp.Value) { Description = sDesc };
                // The handle returned by allocateMaterial is kept for ClearData, while the output
                // wraps the SapMaterial itself.
                mExistData.Add(pelnoVan.allocateMaterial(mat, false));
                DA.SetData(0, new GH_StructMaterial(mat));
            }
        }
        public override bool Write(GH_IO.Serialization.GH_IWriter writer) => base.Write(writer);
        public override Guid ComponentGuid => new Guid("{E00B59BD-5653-4EBC-B618-9051B6BBDC4C}");
        protected override System.Drawing.Bitmap Icon => Properties.Resources.thm;
    }
    /// <summary>
    /// Hidden variant with the same eight elastic inputs but no material-parameter input. It
    /// derives from ggGHCompStructureAttributes rather than the material base, so it keeps its own
    /// ClearData.
    /// </summary>
    public class ggCreateEIMaterialSS_OBSOLETE : ggGHCompStructureAttributes
    {
        public override Grasshopper.Kernel.GH_Exposure Exposure => Grasshopper.Kernel.GH_Exposure.hidden;
        /// <summary>
        /// The display name is built in code, while nickname and description come from
        /// StringResources.
        /// </summary>
        public ggCreateEIMaterialSS_OBSOLETE() : base(ggGHConstants.ComponentPrefix + "Create EI Material Steel Sec", global::StringResources.Get(115941), global::StringResources.Get(115963)) { }

        protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
        {
            int iName = pManager.AddTextParameter("Name", "name", "Name", Grasshopper.Kernel.GH_ParamAccess.item);
            int iDesc = pManager.AddTextParameter("Description", "Description", "Description", Grasshopper.Kernel.GH_ParamAccess.item, "");
            int iE = pManager.AddNumberParameter("Elasticity Modulus", "Elasticity Modulus", "Elasticity Modulus", Grasshopper.Kernel.GH_ParamAccess.item, 2.05E+11);
            pManager.AddNumberParameter("Poisson Ratio", "Poisson Ratio", "Poisson Ratio", Grasshopper.Kernel.GH_ParamAccess.item, 0.3);
            pManager.AddNumberParameter("Shear Modulus", "Shear Modulus", "Shear Modulus", Grasshopper.Kernel.GH_ParamAccess.item, 0.0);
            pManager.AddNumberParameter("Density", "Density", "Density", Grasshopper.Kernel.GH_ParamAccess.item, 7850);
            pManager.AddNumberParameter("Thermal Expansion Coefficient", "Thermal Expansion Coefficient", "Thermal Expansion Coefficient", Grasshopper.Kernel.GH_ParamAccess.item, 1.2E-5);
            pManager.AddNumberParameter("Damping Ratio", "Damping Ratio", "Damping Ratio", Grasshopper.Kernel.GH_ParamAccess.item, 0.0);
        }
        protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager) => pManager.AddGenericParameter("Material", "Material", "Structural Material", Grasshopper.Kernel.GH_ParamAccess.item);
        public override void ClearData()
        {
            // Releases every handle from previous solves, then empties the list before the base
            // clear, so a handle is never released twice.
            for (int m = 0; m < mExistData.Count; m++)
                pelnoVan.releaseMaterial(mExistData[m]);
            mExistData.Clear();
            base.ClearData();
        }
        protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            string sName = null;
            if (DA.GetData(0, ref sName))
            {
                string sDesc = null;
                DA.GetData(1, ref sDesc);
                double E = 0;
                DA.GetData(2, ref E);
                double poi = 0;
                DA.GetData(3, ref poi);
                // Same derivation as the newer component: G falls back to E / (2(1 + ν)) when
                // input 4 yields 0.
                double G = E / (2 * (1 + poi));
                DA.GetData(4, ref G);
                if (G == 0)
                    G = E / (2 * (1 + poi));
                double density = 0;
                DA.GetData(5, ref density);
                double alpha = 0;
                DA.GetData(6, ref alpha);
                double damp = 0;
                DA.GetData(7, ref damp);
                // This constructor overload takes no material-parameter argument.
                SapMaterial mat = new SapMaterial(0, sName, E, poi, G, density, alpha, damp) { Description = sDesc };
                // The allocation handle is recorded so that the next ClearData can release it.
                mExistData.Add(pelnoVan.allocateMaterial(mat, false));
                DA.SetData(0, new GH_StructMaterial(mat));
            }
        }
        public override bool Write(GH_IO.Serialization.GH_IWriter writer) => base.Write(writer);
        public override Guid ComponentGuid => new Guid("{E61FF929-C6F3-4622-BEF0-6E7AC689E0F0}");
        protected override System.Drawing.Bitmap Icon => Properties.Resources.thm;
    }
    /// <summary>
    /// Shared base for the grade-based components. It puts the release-then-clear ClearData in one
    /// place and also implements ggGHFirstSolve.
    /// </summary>
    public abstract class ggCreateSAPMaterialBase : ggGHCompStructureAttributeMaterial, ggGHFirstSolve
    {
        protected ggCreateSAPMaterialBase(string sName, string sAbbreviation, string sDescription) : base(sName, sAbbreviation, sDescription) { }

        /// <summary>
        /// Each entry in mExistData is handed to pelnoVan.releaseMaterial before the list and the
        /// base data are cleared.
        /// </summary>
        public override void ClearData()
        {
            for (int m = 0; m < mExistData.Count; m++)
                pelnoVan.releaseMaterial(mExistData[m]);
            mExistData.Clear();
            base.ClearData();
        }

    }
    /// <summary>
    /// Hidden component that turns one standard steel grade into a structural material.
    /// </summary>
    public class ggCreateSteel_OBSOLETE : ggCreateSAPMaterialBase
    {
        public override Grasshopper.Kernel.GH_Exposure Exposure => Grasshopper.Kernel.GH_Exposure.hidden;
        public ggCreateSteel_OBSOLETE() : base(ggGHConstants.ComponentPrefix + "Create SAP Steel", "iGgXMsteel", "Create SAP Steel Material") { }
        protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
        {
            // Persistent data gives the input a default GH_StdSteel, so the component solves even
            // with nothing connected.
            ParamStructStandardSteel param = new ParamStructStandardSteel();
            param.SetPersistentData(new GH_StdSteel());
            pManager.AddParameter(param, "Steel", "Steel", "Steel Grade", Grasshopper.Kernel.GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager) => pManager.AddGenericParameter("Material", "Material", "Material Steel", Grasshopper.Kernel.GH_ParamAccess.item);
        protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            GH_StdSteel gradeSteel = null;
            // The allocateSteel result is wrapped and output directly; it is not added to
            // mExistData.
            if (DA.GetData(0, ref gradeSteel))
               DA.SetData(0, new GH_StructMaterial( pelnoVan.allocateSteel(gradeSteel.Value)));
        }
        public override Guid ComponentGuid => new Guid("{146E41A2-FE55-42E0-AFEE-04F921FFF671}");
        protected override System.Drawing.Bitmap Icon => Properties.Resources.thm;
    }
    /// <summary>
    /// Hidden component that turns one standard rebar grade into a structural material.
    /// </summary>
    public class ggCreateRebar_OBSOLETE : ggCreateSAPMaterialBase
    {
        public override Grasshopper.Kernel.GH_Exposure Exposure => Grasshopper.Kernel.GH_Exposure.hidden;
        /// <summary>
        /// Name, nickname and description come from StringResources, and the name gets the shared
        /// prefix.
        /// </summary>
        public ggCreateRebar_OBSOLETE() : base(ggGHConstants.ComponentPrefix + global::StringResources.Get(32545), global::StringResources.Get(32564), global::StringResources.Get(32524)) { }
        protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
        {
            // Persistent data gives the input a default GH_StdRebar, so the component solves
            // without a connection.
            ParamStructStandardRebar param = new ParamStructStandardRebar();
            param.SetPersistentData(new GH_StdRebar());
            pManager.AddParameter(param, "Rebar", "Rebar", "Rebar", Grasshopper.Kernel.GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager) => pManager.AddGenericParameter("Material", "Material", "Material Rebar", Grasshopper.Kernel.GH_ParamAccess.item);
        protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            GH_StdRebar gradeRebar = null;
            if (DA.GetData(0, ref gradeRebar))
            {
                // allocateRebar can return null, and the check below handles that case.
                ZenviNia.Structure.StructMaterial m = pelnoVan.allocateRebar(gradeRebar.Value); ;
                if (m != null)
                {
                    // On success the material is output and the method returns, skipping the error
                    // message.
                    DA.SetData(0, new GH_StructMaterial(m));
                    return;
                }
                // Reached only when a grade was read but allocateRebar returned null; no output is
                // set in that case.
                base.AddRuntimeMessage(Grasshopper.Kernel.GH_RuntimeMessageLevel.Error, "Unable to create Rebar");
            }
        }
        public override Guid ComponentGuid => new Guid("{F75AAEEE-8F99-4141-87C7-52AFD287F479}");
    }
}

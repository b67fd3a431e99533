/*
 * Builds an orthotropic structural material from per-axis elastic moduli, Poisson ratios, thermal
 * coefficients, mass density and colour, and outputs it wrapped as a GH_StructMaterial. Each solve
 * also passes the new material to pelnoVan.allocateMaterial and keeps the returned handle in
 * mExistData. ClearData hands every kept handle to pelnoVan.releaseMaterial before the base
 * clears, so allocations made in one solution are released before the next one runs.
 */
using System;
using System.Drawing;
using Rhino.Geometry;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Structure;
using ZenviNia.Structure.SAP;

namespace ZenviNia.GH.Structure
{
    public class ggCreateOrthotropicMaterial : ggGHCompStructureAttributeMaterial
    {
        public ggCreateOrthotropicMaterial()
          : base(ggGHConstants.ComponentPrefix + "Create Orthotropic Struct Material", "Ortho", "Create Orthotropic Struct Material")
        { }
        public override GH_Exposure Exposure => GH_Exposure.secondary | GH_Exposure.obscure;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        { 
            // Model Type has no default and is required; when it is missing, SolveInstance
            // produces no output at all.
            pManager.AddTextParameter("Model Type", "Model", "Model Type upon which shear area is based\nSelect one of (SuperColumn;IBeam;Channel;Angle;DoubleAngle)", GH_ParamAccess.item);
            pManager.AddVectorParameter("E", "E", "Elastic Modulus", GH_ParamAccess.item, new Vector3d(2.05E+11, 2.05E+11, 2.05E+11));
            pManager.AddVectorParameter("nu", "nu", "Poisson Ratio", GH_ParamAccess.item, new Vector3d(0.30, 0.30, 0.30));
            pManager.AddNumberParameter("Mass Density", "MD", "Mass per unit volume", GH_ParamAccess.item, 7850);
            pManager.AddVectorParameter("Thermal Coefficient", "Thermal", 
                "Coefficient of Thermal Expansion", GH_ParamAccess.item, new Vector3d(1.2E-5, 1.2E-5, 1.2E-5));
            // The zero default means "derive from E and nu": SolveInstance replaces each zero
            // component with E/(2(1+nu)) for that axis.
            pManager.AddVectorParameter("G", "G", "Shear Modulus", GH_ParamAccess.item, new Vector3d(0.0, 0.0, 0));
            pManager.AddColourParameter("Color", "Color", "Colour assocaited with this material for display purposes in Rhino", GH_ParamAccess.item, Color.Empty);

            // Indices 5 and 6 are G and Color; left unconnected, they fall back to the derived
            // shear modulus and Color.Empty.
            pManager[5].Optional = pManager[6].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        { pManager.AddGenericParameter("GH_Material", "Material", "Output Struct Material", GH_ParamAccess.item); }
        /// <summary>
        /// Releases every material handle allocated by earlier solves, then empties the list so no
        /// handle is released twice.
        /// </summary>
        public override void ClearData()
        {
            for (int i = 0; i < mExistData.Count; i++)
                pelnoVan.releaseMaterial(mExistData[i]);
            mExistData.Clear();
            base.ClearData();
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_String modelType = null;
            GH_Vector e=null, n=null;
            GH_Number gh_mass=null;
            GH_Vector thermal=null;
            GH_Vector g = null;
            GH_Colour col = new GH_Colour(Color.Empty);
            if (DA.GetData(0, ref modelType))
            {
                // Inputs are read in registration order starting at index 1, so count must follow
                // the order in RegisterInputParams.
                int count = 1;
                DA.GetData(count++, ref e);
                DA.GetData(count++, ref n);
                DA.GetData(count++, ref gh_mass);
                DA.GetData(count++, ref thermal);
                // Pre-filling g with the isotropic relation G = E/(2(1+nu)) per axis keeps a
                // usable value if GetData leaves g untouched; with the defaults, 2.05E+11/(2*1.3)
                // gives about 7.88E+10 on each axis.
                g = new GH_Vector(new Vector3d(e.Value.X/(2* (1+ n.Value.X)), e.Value.Y / (2 * (1 + n.Value.Y)), e.Value.Z / (2 * (1 + n.Value.Z))));
                DA.GetData(count++, ref g);
                Vector3d v = g.Value;
                // A supplied G component of exactly zero is treated as unset and replaced per
                // axis, so G = (0, 8E+10, 0) keeps 8E+10 for Y and derives X and Z from E and nu.
                if (v.X ==0)
                    v.X =e.Value.X / (2 * (1 + n.Value.X));
                if (v.Y == 0)
                    v.Y = e.Value.Y / (2 * (1 + n.Value.Y));
                if (v.Z == 0)
                    v.Z = e.Value.Z / (2 * (1 + n.Value.Z));
                DA.GetData(count++, ref col);
                SapMaterialOrtho mp = new SapMaterialOrtho(0, modelType.Value, e.Value.X, e.Value.Y, e.Value.Z, n.Value.X, n.Value.Y, n.Value.Z, gh_mass.Value, thermal.Value.X, thermal.Value.Y, thermal.Value.Z,
                    v.X, v.Y, v.Z) { Color = col.Value };
                // The handle is recorded so ClearData can release it when the component is
                // recomputed.
                mExistData.Add(pelnoVan.allocateMaterial(mp, false));
                GH_StructMaterial prop = new GH_StructMaterial(mp);
                DA.SetData(0, prop);
            }
        }
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        { return base.Write(writer); }
        public override Guid ComponentGuid => new Guid("659F379A-415C-4080-A84A-60C1F5FC9D67");
        protected override Bitmap Icon => ZenviNia.Properties.Resources.thm;
    }
}

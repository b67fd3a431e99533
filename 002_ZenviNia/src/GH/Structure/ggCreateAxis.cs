/*
 * Grasshopper component that turns a plane, an optional name and an optional integer ID into a
 * structural axis allocated through pelnoVan, and outputs it wrapped in GH_StructAxis. Each
 * allocated axis ID is recorded in mExistData, and ClearData releases those IDs before Grasshopper
 * runs the next solve.
 */
using System;
using System.Drawing;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using Rhino.Geometry;
using ZenviNia.Ifc; 
using ZenviNia.Structure;

namespace ZenviNia.GH.Structure
{
    public class ggCreateAxis : ggGHCompStructureElement
    {
        public ggCreateAxis() : base("ggAxis", "Axis", "Create structural axis") { }
        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        /// <summary>
        /// Hands every axis ID recorded by earlier solves back to pelnoVan before emptying the
        /// list, so axes behind stale outputs do not pile up; the base call comes last.
        /// </summary>
        public override void ClearData()
        {
            for (int i = 0; i < mExistData.Count; i++)
                ZenviNia.pelnoVan.releaseAxis(mExistData[i]);
            mExistData.Clear();
            base.ClearData();
        }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddPlaneParameter("Plane", "Pln", "Location Plane", GH_ParamAccess.item);
            pManager.AddTextParameter("Name", "N", "Name of Axis", GH_ParamAccess.item);
            pManager.AddIntegerParameter("ID", "ID", "ID", GH_ParamAccess.item, 1);
            pManager[1].Optional = pManager[2].Optional = true;
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Axis", "ga", "Structural Axis", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Name and ID start as "AXIS" and 1, so if an optional input has no data, GetData
            // leaves these values in place.
            GH_Plane pln = null; GH_String nam = new GH_String("AXIS"); GH_Integer id = new GH_Integer(1);
            if (DA.GetData(0, ref pln))
            {
                DA.GetData(1, ref nam);
                DA.GetData(2, ref id);
                STRUCTAXISTYPE type = STRUCTAXISTYPE.CART;
                
                Plane pl = pln.Value;
                // Only the origin is multiplied by mScaleFromCAD. The X and Y axes are direction
                // vectors, so they pass through unscaled: an origin (1000,0,0) with a factor of
                // 0.001 becomes (1,0,0).
                IStructAxis axis = pelnoVan.allocateAxis(id.Value, nam.Value, new Plane(pl.Origin * SolviFen.SolviFen.mScaleFromCAD, pl.XAxis, pl.YAxis), type);
                // A null allocation produces no output and records no ID, so ClearData has nothing
                // to release for that solve.
                if (axis != null)
                {
                    GH_StructAxis StructAxis = new GH_StructAxis(axis);
                    DA.SetData(0, StructAxis); 
                    mExistData.Add(axis.ID);
                }
            }
        }
        public override Guid ComponentGuid { get { return new Guid("0b30d397-12ac-44ac-b576-307b995bb8b4"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.icon_Axis; } }
    }
}

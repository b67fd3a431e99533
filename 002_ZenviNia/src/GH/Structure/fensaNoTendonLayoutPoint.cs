/*
 * Turns a point and an integer type into a GH_TendonLayoutPoint, the kind of item the tendon
 * creation component reads as its Tendon Data list. The point is converted from CAD units by
 * multiplying each coordinate by mScaleFromCAD. The integer is cast to TENDONPOINTTYPE.
 */
using ZenviNia.Structure.SAP;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Rhino.Geometry;
using System;
using ZenviNia.SolviFen;
namespace ZenviNia.GH.Structure
{
    public class fensaNoTendonLayoutPoint : ggGHCompStructureElement
    {
        public fensaNoTendonLayoutPoint()
          : base("gg " + ggGlobal.SAP + " Tendon Layout Point", "Create", "Tendon Layout Point specifying optional point id or location, fractonal location of load and nominal force type")
        {
        }
        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.quarternary; }
        }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddPointParameter("Location", "Pt", "Fractional location on tendon or undefined to omit", GH_ParamAccess.item);
            // The same enum names feed the option text in the tooltip and the named values on the
            // integer parameter, so both follow the enum.
            string[] names = Enum.GetNames(typeof(SAPTendonLayoutPoint.TENDONPOINTTYPE));
            pManager.AddIntegerParameter("Type", "T", "Type Beam Load" + ggGHBasic.createOptionString(names), GH_ParamAccess.item);
            ggGHBasic.AddNamedValues(pManager[1] as Param_Integer, names);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Point", "P", "Point", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Point3d loc = Point3d.Unset;
            // Without a location nothing is output.
            if (DA.GetData(0, ref loc))
            {
                SAPTendonLayoutPoint.TENDONPOINTTYPE type = default(SAPTendonLayoutPoint.TENDONPOINTTYPE);
                int unit = 0;
                // If Type is unconnected, unit stays 0 and the type is the enum's zero value.
                DA.GetData(1, ref unit);
                try { type = (SAPTendonLayoutPoint.TENDONPOINTTYPE)unit; } catch (Exception) { }
                double factor = SolviFen.SolviFen.mScaleFromCAD;
                // Each coordinate is scaled alike: with factor f, the point (2, 0, 1) becomes (2f,
                // 0, f).
                Point3d point = new Point3d(loc.X * factor, loc.Y * factor, loc.Z * factor);
                DA.SetData(0, new GH_TendonLayoutPoint(new SAPTendonLayoutPoint(point, type)));
            }
        }
        public override Guid ComponentGuid
        {
            get { return new Guid("{5695BBE9-639D-4DBB-97DE-73DE41F796C1}"); }
        }
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return ZenviNia.Properties.Resources.thn;
            }
        }
    }
}

/*
 * Grasshopper component that gathers tendon attribute values into a SAPTendonAtts object and
 * outputs it as GH_TendonAtts. Forces are divided by the chosen unit's factor, the length is
 * multiplied by the CAD scale, and only the name of the connected grout item is used. Inputs 0 to
 * 4 are optional and the rest have defaults, so an attributes object is output on every solve,
 * with zeros and empty names in place of any missing inputs.
 */
using System;
using System.Drawing;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;

using ZenviNia.Structure;

using fensaNo = ZenviNia.Structure.SAP;
using GH_IO.Serialization;

namespace ZenviNia.GH.Structure
{
    /// <summary>
    /// Component for creating tendon attributes for CSiBridge
    /// </summary>
    public class fensaNoTendonAtts : ggGHCompStructureAttributeFrame
    {
        public fensaNoTendonAtts() : base(ggGHConstants.ComponentPrefix + "SAP_TendonAtts", "ypAtts", "Create tendon attributes to limit max stress") { }
        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.quarternary; }
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "Na", "Name" + ggCreateFrame.sHashID, GH_ParamAccess.item, "");
            pManager.AddGenericParameter("Grout", "Grout", "Grout - an auto function will be generated if left empty", GH_ParamAccess.item);
            pManager.AddNumberParameter("Length", "L", "Length (normally internal tendon length)", GH_ParamAccess.item);
            pManager.AddNumberParameter("FinalForce", "Ff", "Final effective force either side", GH_ParamAccess.item);
            pManager.AddNumberParameter("MaxForce", "Fm", "Maximum force (per end) - this can be 0 or left empty and set in grid after export", GH_ParamAccess.item);
            // The default force unit follows the active Rhino document: kip when it is imperial,
            // and kN otherwise.
            Units.Force forceUnit = isActiveRhinoImperial() ? Units.Force.kip : Units.Force.kN;
            string[] unitnames = System.Enum.GetNames(typeof(Units.Force));
            pManager.AddIntegerParameter("unitsForce", "uF", "Force units - " + ggGHBasic.createOptionString(unitnames), GH_ParamAccess.item, (int)forceUnit);
            ggGHBasic.AddNamedValues(pManager[pManager.ParamCount - 1] as Param_Integer, unitnames);
            pManager.AddIntegerParameter("Ast", "Ast", "Number strands", GH_ParamAccess.item, 1);
            pManager.AddIntegerParameter("Asd", "Asd", "Number internal strands", GH_ParamAccess.item, 1);
            pManager.AddNumberParameter("A", "A", "Area of individual strand - 0 value will automatically set 0.152", GH_ParamAccess.item, 0.0);
            pManager[3].Optional = pManager[4].Optional = true;
            // The name, grout, length and both forces are optional, and the remaining inputs fall
            // back to their defaults.
            pManager[0].Optional = pManager[1].Optional = pManager[2].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("TendonAtts", "Atts", "Tendon Attributes", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_List ghlist = null;
            GH_String ghname = new GH_String("");
            DA.GetData(0, ref ghname);
            string name = "";
            // Only the grout item's Name is passed on, so a missing grout or one with a null value
            // leaves the name empty.
            if (DA.GetData(1, ref ghlist) && ghlist.Value != null)
                name = ghlist.Value.Name;
            // Any length or force that gets no data stays 0.
            double len = 0, fone = 0, fmax = 0;
            DA.GetData(2, ref len);
            DA.GetData(3, ref fone);
            DA.GetData(4, ref fmax);
            Units.Force unit = Units.Force.kN;
            int iunit = 0;
            DA.GetData(5, ref iunit);
            try { unit = (Units.Force)iunit; } catch (Exception) { }
            // Newtons (Units.Force.N) are treated as a factor of 1, and forces are divided by the
            // factor; with a factor of 4.448, an input of 100 becomes about 22.5.
            double factor = (unit == Units.Force.N ? 1 : Units.getForceUnitFactor(unit));
            int nst = 0, dst = 0;
            double ast = 0;
            DA.GetData(6, ref nst);
            DA.GetData(7, ref dst);
            DA.GetData(8, ref ast);
            // The length is scaled once by the CAD scale, so 12000 with a scale of 0.001 becomes
            // 12.
            double scale = SolviFen.SolviFen.mScaleFromCAD;
            // The colour is always Color.Empty here, and the strand counts and strand area are
            // passed through unscaled.
            fensaNo.SAPTendonAtts atts = new fensaNo.SAPTendonAtts(ghname.Value, fone / factor, fmax / factor, name, len * scale, Color.Empty, nst, dst, ast);
            DA.SetData(0, new GH_TendonAtts(atts));
        }

        /// <summary>
        /// Write only calls the base class, so no values specific to this component are saved.
        /// </summary>
        public override bool Write(GH_IO.Serialization.GH_IWriter writer) { return base.Write(writer); }
        public override Guid ComponentGuid { get { return new Guid("b360c253-87c5-45c2-bb17-7e0dc91a990a"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.tendon; } }
    }
}

/*
 * Grasshopper component that builds a SAP load pattern from a name, a load-type index and a
 * self-weight multiplier, outputs it wrapped as a GH_LoadCase and registers it with pelnoVan as an
 * external object. Each registered ID goes into mExistData, so ClearData can release the patterns
 * created by earlier solves.
 */
using System;
using System.Linq;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using ZenviNia.Structure.SAP;

namespace ZenviNia.GH.Structure
{
    public class fensaNoLoadPatternByRef : ggGHCompReference
    {
        public fensaNoLoadPatternByRef()
          : base("Load Pattern By Reference", "SAPLoadPByRef", "Create SAP Load Pattern by reference to model")
        { }
        public override GH_Exposure Exposure { get { return Grasshopper.Kernel.GH_Exposure.senary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int n = pManager.AddTextParameter("Name", "Name", "Name of Load Pattern", GH_ParamAccess.item);
            // The enum names become both the Type input's description and its named values, so the
            // integer a user picks lines up with LOADTYPE's numbering.
            string[] names = Enum.GetNames(typeof(SAPLoadPattern.LOADTYPE));
            pManager.AddIntegerParameter("Type", "Type", "Type:\n" + string.Join("\n", names), GH_ParamAccess.item, (int)SAPLoadPattern.LOADTYPE.OTHER);
            // Param(1) is the Type input only because it is the second parameter added here;
            // reordering inputs would attach the names to the wrong parameter.
            ggGHBasic.AddNamedValues(pManager.Param(1) as Param_Integer, names);
            pManager.AddNumberParameter("SF", "Scale", "Self Weight Multiplier", GH_ParamAccess.item, 0);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("SAP " + label, nickName, "Reference SAP Load Pattern by Name in CSi model; created with supplied type if it does not already exist: " + label, GH_ParamAccess.item);
        }
        internal static string label = "Load Pattern ByRef";
        internal static string nickName = "SAPLoadPatternByRef";

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string text = "";
            if (DA.GetData(0, ref text))
            {
                // Type stays OTHER when input 1 yields no data; otherwise the integer is cast
                // straight to LOADTYPE.
                SAPLoadPattern.LOADTYPE type = SAPLoadPattern.LOADTYPE.OTHER;
                int typeIndex = 0;
                if (DA.GetData(1, ref typeIndex))
                {
                    try { type = (SAPLoadPattern.LOADTYPE)typeIndex; }
                    catch (Exception) { }
                }
                // sf stays 0 when input 2 yields no data, matching the registered default.
                double sf = 0;
                DA.GetData(2, ref sf);
                SAPLoadPattern sLCase = new SAPLoadPattern(0, text, type, sf);
                GH_LoadCase lCase = new GH_LoadCase(sLCase);
                DA.SetData(0, lCase);
                // The ID stored below is read only after allocateLoadCase has run, and the status
                // is set to EXTERNAL after allocation.
                pelnoVan.allocateLoadCase(sLCase);
                sLCase.Status = ZenviNia.Structure.StructObj.STATUS.EXTERNAL;
                mExistData.Add(sLCase.ID);
            }
        }

        /// <summary>
        /// Each component must have a unique Guid to identify it. 
        /// It is vital this Guid doesn't change otherwise old ghx files 
        /// that use the old component will not be able to load it.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("D9E4E730-301D-4E67-A655-DFA7EAD953A4"); }
        }

        /// <summary>
        /// Provides an Icon for every component that will be visible in the User Interface.
        /// Icons need to be 24x24 pixels.
        /// </summary>
        protected override System.Drawing.Bitmap Icon
        {
            get { return ZenviNia.Properties.Resources.LoadCaseRef;}
        }
        public override void ClearData()
        {
            // Each recorded ID is released before the list is emptied, so a second clear releases
            // nothing twice.
            foreach(int id in mExistData)
                pelnoVan.releaseLoadCase(id);
            mExistData.Clear();
            base.ClearData();
        }
    }
}

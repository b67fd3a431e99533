/*
 * Builds user-defined SAP response functions from a name and two equal-length number lists: a
 * response spectrum (with a damping value), a PSD function, a time-history function and a
 * steady-state function. Each component reads its inputs, refuses mismatched list lengths with a
 * warning, and wraps the lists in the matching SAP object. It registers that object through
 * pelnoVan.allocateResponseFunction and outputs it wrapped for Grasshopper. The integer handle
 * from each allocation goes into mExistData. ClearData hands every stored handle back to
 * pelnoVan.releaseResponseFunction, so registrations do not pile up across recomputes.
 */
using System;
using System.Windows.Forms;
using Grasshopper.Kernel.Parameters;
using System.Drawing;
using System.Collections.Generic;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Rhino.Geometry;
using ZenviNia.Structure;
using ZenviNia.Structure.SAP;
using ZenviNia.Structure.Elements;
using Grasshopper.Kernel.Types;

namespace ZenviNia.GH.Structure
{
    /// <summary>
    /// Component that turns a name, a period list and a spectral acceleration list, plus a damping
    /// ratio, into a registered SAPResponseSpectrumUserDefined.
    /// </summary>
    public class ggResponseSpectraUserDefined : ggGHComp
    {
        public ggResponseSpectraUserDefined() : base("a" + ",b", "c", "b", "d", "b") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.septenary; } }
        protected override Bitmap Icon { get { return Properties.Resources.thq; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("a", "b", "c", GH_ParamAccess.item);
            pManager.AddNumberParameter("a", "b", "c", GH_ParamAccess.list);
            pManager.AddNumberParameter("a", "b", "c", GH_ParamAccess.list);
            // This damping input defaults to 0.05, the same value SolveInstance falls back to.
            pManager.AddNumberParameter("a", "b", "c", GH_ParamAccess.item, 0.05);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("a", "b", "b", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            double damping = 0.05;
            {
                // ciSys starts at the fallback damping, so it stays 0.05 if input 3 yields
                // nothing, because the return value of that read is ignored below.
                double ciSys = damping;
                string name = "";
                List<double> period = new List<double>();
                List<double> sa = new List<double>();

                // All three reads must succeed. The && short-circuits, so once one fails the later
                // lists are not read, and the component outputs nothing without a message.
                if (DA.GetData(0, ref name) && DA.GetDataList(1, period) && DA.GetDataList(2, sa))
                {
                    // Periods pair with accelerations by index. For example, 4 periods and 3
                    // values give a warning and no output, and nothing is allocated, so ClearData
                    // has nothing extra to release.
                    if (period.Count != sa.Count)
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Period and Sa list must have same number of items");
                        return;
                    }
                    DA.GetData(3, ref ciSys);
                    SAPResponseSpectrumUserDefined resp = new SAPResponseSpectrumUserDefined(0, name, period, sa, ciSys);
                    // The handle is stored before the output is set, so each successful solve
                    // leaves exactly one handle in mExistData for ClearData to release.
                    int iRF = pelnoVan.allocateResponseFunction(resp);
                    mExistData.Add(iRF);
                    DA.SetData(0, new GH_ResponseSpectra(resp));
                }
            }
        }
        public override void ClearData()
        {
            // Releases every response function this component allocated since the last clear.
            // Clearing the list afterwards keeps a handle from being released twice.
            foreach (int i in mExistData)
                pelnoVan.releaseResponseFunction(i);
            mExistData.Clear();
            base.ClearData();
        }
        public override Guid ComponentGuid { get { return new Guid("F254B751-80AD-4C00-B378-0A66275C807F"); } }
    }
    /// <summary>
    /// Same flow as the spectrum component but with no damping input; it builds a
    /// SAPFunctionPSDUserDefined and outputs it as a GH_ResponseFunction rather than a
    /// GH_ResponseSpectra.
    /// </summary>
    public class fensaNoFunctionPSDUser : ggGHComp
    {
        public fensaNoFunctionPSDUser() : base("a" + ", b", "c", "b", "a" + "s", "b") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.septenary; } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.thq; } }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("a", "b", "c", GH_ParamAccess.item);
            pManager.AddNumberParameter("a", "b", "c", GH_ParamAccess.list);
            pManager.AddNumberParameter("a", "b", "c", GH_ParamAccess.list);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("a", "b", "b", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            {
                List<double> period = new List<double>();
                List<double> sa = new List<double>();
                string name = "";

                if (DA.GetData(0, ref name) && DA.GetDataList(1, period) && DA.GetDataList(2, sa))
                {
                    // The lists pair by index, so unequal counts stop the solve before any
                    // allocation.
                    if (period.Count != sa.Count)
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Period and value list must have same number of items");
                        return;
                    }
                    SAPFunctionPSDUserDefined resp = new SAPFunctionPSDUserDefined(0, name, period, sa);
                    int iRF = pelnoVan.allocateResponseFunction(resp);
                    mExistData.Add(iRF);
                    DA.SetData(0, new GH_ResponseFunction(resp));
                }
            }
        }
        public override void ClearData()
        {
            // Releases every handle allocated since the last clear; each handle is dropped once,
            // then the list is emptied.
            foreach (int i in mExistData)
                pelnoVan.releaseResponseFunction(i);
            mExistData.Clear();
            base.ClearData();
        }
        public override Guid ComponentGuid { get { return new Guid("505B769C-D76D-41FF-9B5E-15617967A4E3"); } }
    }
    /// <summary>
    /// Same flow as the PSD component, but the first list holds time values (the warning text names
    /// it Time even though the variable is called period), and it builds a
    /// SAPFunctionTimeHistoryUserDefined.
    /// </summary>
    public class fensaNoFunctionTimeHistoryUser : ggGHComp
    {
        public fensaNoFunctionTimeHistoryUser() : base("a" + ", b", "c", "d", "e", "f") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.septenary; } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.thq; } }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("a", "b", "c", GH_ParamAccess.item);
            pManager.AddNumberParameter("a", "b", "c", GH_ParamAccess.list);
            pManager.AddNumberParameter("a", "b", "c", GH_ParamAccess.list);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("a", "b", "b", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            {
                List<double> period = new List<double>();
                List<double> sa = new List<double>();
                string name = "";

                if (DA.GetData(0, ref name) && DA.GetDataList(1, period) && DA.GetDataList(2, sa))
                {
                    if (period.Count != sa.Count)
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Time and value list must have same number of items");
                        return;
                    }
                    SAPFunctionTimeHistoryUserDefined resp = new SAPFunctionTimeHistoryUserDefined(0, name, period, sa);
                    int iRF = pelnoVan.allocateResponseFunction(resp);
                    mExistData.Add(iRF);
                    DA.SetData(0, new GH_ResponseFunction(resp));
                }
            }
        }
        public override void ClearData()
        {
            // Gives back every time-history registration made since the last clear before the base
            // data is cleared.
            foreach (int i in mExistData)
                pelnoVan.releaseResponseFunction(i);
            mExistData.Clear();
            base.ClearData();
        }
        public override Guid ComponentGuid { get { return new Guid("7AB57734-95F5-48AF-9574-F5D741D09C91"); } }
    }
    /// <summary>
    /// Same flow again for a steady-state function; the first list is read into freq and paired by
    /// index with the second list.
    /// </summary>
    public class fensaNoFunctionSteadyStateUser : ggGHComp
    {
        public fensaNoFunctionSteadyStateUser() : base("a}b", "c}d", "b}c", "e}f", "g}h}i") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.septenary; } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.thq; } }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("a", "b", "c", GH_ParamAccess.item);
            pManager.AddNumberParameter("a", "b", "c", GH_ParamAccess.list);
            pManager.AddNumberParameter("a", "b", "c", GH_ParamAccess.list);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("a", "b", "b", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            {
                List<double> freq = new List<double>();
                List<double> sa = new List<double>();
                string name = "";

                if (DA.GetData(0, ref name) && DA.GetDataList(1, freq) && DA.GetDataList(2, sa))
                {
                    // Unequal frequency and value counts give a warning and no allocation.
                    if (freq.Count != sa.Count)
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Period and value list must have same number of items");
                        return;
                    }
                    SAPFunctionSteadyStateUserDefined resp = new SAPFunctionSteadyStateUserDefined(0, name, freq, sa);
                    int iRF = pelnoVan.allocateResponseFunction(resp);
                    mExistData.Add(iRF);
                    DA.SetData(0, new GH_ResponseFunction(resp));
                }
            }
        }
        public override void ClearData()
        {
            // Gives back every steady-state registration made since the last clear, then empties
            // the handle list.
            foreach (int i in mExistData)
                pelnoVan.releaseResponseFunction(i);
            mExistData.Clear();
            base.ClearData();
        }
        public override Guid ComponentGuid { get { return new Guid("959061C8-00F7-420C-8137-C3D28F72D02A"); } }
    }
}

/*
 * Grasshopper components that build SAP area elements from polyline outlines, take them apart
 * again into their section, perimeter, orientation, name and ID, and define load patterns. The
 * create components convert the curve to a polyline and transform it with SolviFen.mXformFromCAD.
 * They then ask pelnoVan.allocateArea for the area and its new nodes, emit both, and record the
 * area ID in mExistData. The load pattern component allocates through pelnoVan.allocateLoadCase
 * and records that ID the same way. Each ClearData override releases every recorded ID back
 * through pelnoVan before calling the base, so allocations made in one solution are freed before
 * the next.
 */
using Grasshopper.Kernel ;
using Grasshopper.Kernel.Types ;
using System.Collections.Generic ;
using Rhino.Geometry ;
using System ;
using System.Linq ;
using ZenviNia.Structure ;
using ZenviNia.Structure.Elements ;
using ZenviNia.Structure.Props ;
using ZenviNia.Structure.SAP;

namespace ZenviNia.GH.Structure
{
    /// <summary>
    /// Grasshopper 2d Element create component
    /// </summary>
    public class fensaNoCreateArea6_OBSOLETE : ggGHCompStructureElement
    {
        /// <summary>
        /// The base receives the component prefix joined to the sub-category string, a display name
        /// and a description. Hidden exposure keeps the component off the toolbar tabs.
        /// </summary>
        public fensaNoCreateArea6_OBSOLETE() : base(ggGHConstants.ComponentPrefix + ggGH.SubCatStrA, "obs CreateArea", "Create Area element using SAP2000")
        { }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden ; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Property", "Prop", "Property of element", GH_ParamAccess.item);
            pManager.AddCurveParameter("Curve", "Crv", "Closed curve representing outline of area", GH_ParamAccess.item);
            pManager.AddTextParameter("Name", "Name", "Name of area", GH_ParamAccess.item);
            pManager.AddVectorParameter("Orientation", "Or", "Orientation or direction of local axis 1", GH_ParamAccess.item);
            pManager.AddBooleanParameter("EdgeConstraint", "EC", "Flag to generate edge constraint", GH_ParamAccess.item, false);
            pManager.AddGenericParameter("Meshing Options", "MO", "Option for auto-mesh definign maximum element edge", GH_ParamAccess.item);
            pManager.AddGenericParameter("Springs", "Spr", "Surface Spring Properties", GH_ParamAccess.list);

            // Inputs 0, 2, 3, 5 and 6 are optional, so only the curve is required. EdgeConstraint
            // is not listed because its default of false always supplies a value.
            pManager[0].Optional = pManager[2].Optional = pManager[3].Optional = pManager[5].Optional = pManager[6].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Area", ggGH.ParamIDSAP, "Area element", GH_ParamAccess.item);
            pManager.AddGeometryParameter("Nodes", "Nodes", "Structural nodes creates for area", GH_ParamAccess.list);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string name = "";
            // A missing name becomes null, not an empty string, and is passed on to allocateArea
            // as null. The warning suffix tests IsNullOrEmpty, so both cases drop the " @ name"
            // text.
            if (!DA.GetData(2, ref name))
                name = null;
            GH_Struct2dProp gh = null ;
            // Although the property input is marked optional, nothing is allocated or output
            // without it. When it is absent, SolveInstance falls through silently with empty
            // outputs and no message.
            if (DA.GetData<GH_Struct2dProp>(0, ref gh) && gh != null)
            {
                // The "as" cast gives null if the wrapped value is not a Struct2DProp, and that
                // null is passed to allocateArea.
                Struct2DProp prop = (gh as GH_Struct2dProp).Value as Struct2DProp ;
                Curve crv = null;
                if (DA.GetData(1, ref crv))
                {
                    Polyline tmp = new Polyline() ;
                    // TryGetPolyline succeeds only for curves that are exactly a polyline, so arcs
                    // and smooth curves are rejected before anything is allocated.
                    if (!crv.TryGetPolyline(out tmp))
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Curve must be polyline" + (string.IsNullOrEmpty(name) ? "" : (" @ " + name)));
                        return;
                    }
                    // Count is the number of vertices. A single straight segment has 2 and is
                    // rejected, while a closed triangle has 4 because the start point repeats.
                    // Closure itself is not checked here.
                    if (tmp.Count < 3)
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Curve must have more than 2 points" + (string.IsNullOrEmpty(name) ? "" : (" @ " + name)));
                        return;
                    }
                    // Unset marks "no orientation given" and is passed unchanged to allocateArea
                    // when the input is empty.
                    Rhino.Geometry.Vector3d orientation = Rhino.Geometry.Vector3d.Unset;
                    GH_Vector ghOrientation = null;
                    if (DA.GetData(3, ref ghOrientation))
                        orientation = (ghOrientation).Value;
                    // Polyline.Transform changes tmp in place, so the vertices handed to
                    // allocateArea are already in the coordinate system given by mXformFromCAD.
                    tmp.Transform(SolviFen.SolviFen.mXformFromCAD);
                    List<StructNode> NodesAdded = new List<StructNode>();
                    SAPMeshOptions so = null;
                    GH_SAPMeshOptions ghso = null ;
                    if (DA.GetData(5, ref ghso))
                        so = ghso.Value;
                    // allocateArea replaces the NodesAdded list through the out parameter. The
                    // empty list created above is never used.
                    SAPArea area = pelnoVan.allocateArea(prop, tmp, name, orientation, so, out NodesAdded);
                    if (area == null)
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Error in creating area" + (string.IsNullOrEmpty(name) ? "" : (" @ " + name)));
                        return;
                    }
                    List<GH_AreaSupport> ghSpring = new List<GH_AreaSupport>() ;
                    // GetDataList returns false when nothing is connected, which leaves
                    // mAreaSprings as allocated. Otherwise every supplied spring is appended in
                    // input order, duplicates included.
                    if (DA.GetDataList(6, ghSpring))
                        area.mAreaSprings.AddRange(ghSpring.Select(a => a.Value));
                    bool generateEC = false;
                    // Because input 4 has a default, this normally succeeds and sets the flag
                    // explicitly to true or false.
                    if (DA.GetData(4, ref generateEC))
                        area.mGenerateEdgeConstraint = generateEC;
                    DA.SetData(0, new GH_SAPAreaGoo(area));
                    List<GH_StructNode> ghNodes = NodesAdded.ConvertAll(x => new GH_StructNode(x));
                    DA.SetDataList(1, ghNodes);
                    // Only areas that were actually returned are recorded; every warning path
                    // returns before this point. This list is what ClearData later releases.
                    mExistData.Add(area.ID);
                }
            }
        }
        public override void ClearData()
        {
            // Grasshopper calls ClearData before recomputing, so each area from the previous
            // solution goes back to pelnoVan before new ones are allocated. Clearing the list
            // afterwards stops a second ClearData from releasing the same IDs again.
            for (int i = 0 ; i < mExistData.Count ; i++)
                pelnoVan.releaseFE(mExistData[i]);
            mExistData.Clear();
            base.ClearData();
        }
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            // Only the base state is serialized; this component adds nothing of its own.
            return base.Write(writer);
        }
        /// <summary>
        /// guid of Grasshopper component
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("2F4EA5C8-3C5A-41aD-8A8B-F1598B920DEE"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.tgt; } }
    }

    /// <summary>
    /// Grasshopper 2d Element create component
    /// </summary>
    public class fensaNoCreateAreaSS_OBSOLETE : ggGHCompStructureElement
    {
        /// <summary>
        /// Same construction as the other create component. This variant has no name, spring or
        /// edge-constraint inputs.
        /// </summary>
        public fensaNoCreateAreaSS_OBSOLETE() : base(ggGHConstants.ComponentPrefix + ggGH.SubCatStrA, "obs CreateArea", "Create Area element using SAP2000")
        { }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden ; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Property", "Prop", "Property of element", GH_ParamAccess.item);
            pManager.AddCurveParameter("Curve", "Crv", "Closed curve representing outline of area", GH_ParamAccess.item);
            pManager.AddVectorParameter("Orientation", "Or", "Orientation or direction of local axis 1", GH_ParamAccess.item);
            pManager.AddGenericParameter("Meshing Options", "MO", "Option for auto-mesh defining maximum element edge.  Also apply end offsets as springs and edge constraints", GH_ParamAccess.item);

            // Here the property really is optional, since SolveInstance continues without it.
            pManager[0].Optional = pManager[2].Optional = pManager[3].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Area", ggGH.ParamIDSAP, "Area element", GH_ParamAccess.item);
            pManager.AddGeometryParameter("Nodes", "Nodes", "Structural nodes creates for area", GH_ParamAccess.list);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Struct2dProp gh = null ;
            Struct2DProp prop = null; 
            // prop stays null when no property arrives, and allocateArea is still called with that
            // null.
            if (DA.GetData(0, ref gh) && gh != null)
                prop = (gh as GH_Struct2dProp).Value as Struct2DProp;
            Curve crv = null;
            if (DA.GetData(1, ref crv))
            {
                Polyline tmp = new Polyline() ;
                if (!crv.TryGetPolyline(out tmp))
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Curve must be polyline");
                    return;
                }
                // As above, fewer than 3 vertices (for example a single two-point segment) is
                // rejected.
                if (tmp.Count < 3)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Curve must have more than 2 points");
                    return;
                }
                Rhino.Geometry.Vector3d orientation = Rhino.Geometry.Vector3d.Unset;
                GH_Vector ghOrientation = null;
                if (DA.GetData(2, ref ghOrientation))
                    orientation = (ghOrientation).Value;
                // The polyline is transformed in place into the coordinate system of mXformFromCAD
                // before allocation.
                tmp.Transform(SolviFen.SolviFen.mXformFromCAD);
                List<StructNode> NodesAdded = new List<StructNode>();
                SAPMeshOptions so = null;
                GH_SAPMeshOptions ghso = null ;
                if (DA.GetData(3, ref ghso))
                    so = ghso.Value;
                // The name is always an empty string, so warnings from this component carry no " @
                // name" suffix.
                SAPArea area = pelnoVan.allocateArea(prop, tmp, "", orientation, so, out NodesAdded);
                if (area == null)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Error in creating area");
                    return;
                }
                DA.SetData(0, new GH_SAPAreaGoo(area));
                // The capacity is set to the node count, and each node is wrapped in order, giving
                // the same result as the ConvertAll in the other create component.
                List<GH_StructNode> ghNodes = new List<GH_StructNode>(NodesAdded.Count) ;
                for (int i = 0 ; i < NodesAdded.Count ; i++)
                    ghNodes.Add(new GH_StructNode(NodesAdded[i]));
                DA.SetDataList(1, ghNodes);
                // Recorded only after a successful allocation, so ClearData releases exactly the
                // areas this component created.
                mExistData.Add(area.ID);
            }
        }
        public override void ClearData()
        {
            // Same release-then-clear sequence as the other create component.
            for (int i = 0 ; i < mExistData.Count ; i++)
                pelnoVan.releaseFE(mExistData[i]);
            mExistData.Clear();
            base.ClearData();
        }
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            return base.Write(writer);
        }
        /// <summary>
        /// guid of Grasshopper component
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("65E465CC-D23B-4A5C-A3CA-0CCB795A034D") ; } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.tgt; } }
    }
    /// <summary>
    /// Grasshopper 2d Element decompose component
    /// </summary>
    public class fensaNoDecomposeArea : ggGHCompStructureElement
    {
        /// <summary>
        /// Quinary exposure places the component in the fifth group of its sub-category tab.
        /// </summary>
        public fensaNoDecomposeArea() : base(ggGHConstants.ComponentPrefix + ggGH.SubCatStrA, "Deconstruct Area", "Deconstructs 2d element")
        { }
        public override GH_Exposure Exposure { get { return GH_Exposure.quinary ; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // A generic parameter lets the input accept both goo types that SolveInstance unwraps.
            pManager.AddGenericParameter("Element", "Obj", "ZenviNia Area Object", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Area Section", "Prop", "Analysis Section Name", GH_ParamAccess.item);
            pManager.AddCurveParameter("Perimeter", "Crv", "Perimeter points of area", GH_ParamAccess.item);
            pManager.AddVectorParameter("Orientation Plane", "Or", "Construction Line defining normal of plane of area", GH_ParamAccess.item);
            pManager.AddTextParameter("Name", "Name", "Name of area", GH_ParamAccess.item);
            pManager.AddTextParameter("ID", "ID", "ID of object", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            IGH_Goo obj = null;
            if (DA.GetData(0, ref obj))
            {
                // The input may arrive either as a GH_SAPAreaGoo or as a generic GH_StructObj wrapping an
                // area. Both forms are unwrapped, and anything else gives a warning.
                GH_SAPAreaGoo gh = obj as GH_SAPAreaGoo ;
                GH_StructObj ge = obj as GH_StructObj ;
                SAPArea area = null;
                if (gh != null)
                    area = gh.Value ;
                else if (ge != null)
                    area = ge.Value as SAPArea;
                if (area == null)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Input parameter is not a 2d Area element");
                    return;
                }
                // Perimeter may return null; the scale is applied only to a real curve, and a null
                // leaves the Crv output empty. The create components transform by mXformFromCAD
                // before allocation, and here the perimeter is scaled by mScaleToCAD before
                // output.
                Curve crv = area.Perimeter();
                if (crv != null)
                    crv.Scale(SolviFen.SolviFen.mScaleToCAD);

                // The section is output as its analysis section name text, not as a property
                // object.
                DA.SetData(0, area.AnalysisSection);
                DA.SetData(1, crv);
                // The orientation output is read fresh from the area, not from the vector passed
                // at creation.
                DA.SetData(2, area.OrientationPlane());
                DA.SetData(3, area.Name);
                DA.SetData(4, area.ID);
            }
        }
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            return base.Write(writer);
        }
        /// <summary>
        /// guid of Grasshopper component
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("ccc07f35-9c95-479e-84e9-0d8837f74243") ; } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.tgt; } }
    }
    /// <summary>
    /// Grasshopper 2d Element decompose component
    /// </summary>
    public class fensaNoDecomposeArea_OBSOLETE : ggGHCompStructureElement
    {
        public fensaNoDecomposeArea_OBSOLETE() : base(ggGHConstants.ComponentPrefix + ggGH.SubCatStrA, "Deconstruct Area", "Deconstructs 2d element")
        { }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden ; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Element", "Obj", "ZenviNia Area Object", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // Unlike the current deconstruct component, this output carries PropID rather than the
            // analysis section name.
            pManager.AddGenericParameter("Property ID", "Prop", "Property Object ID", GH_ParamAccess.item);
            pManager.AddCurveParameter("Perimeter", "Crv", "Perimeter points of area", GH_ParamAccess.item);
            pManager.AddVectorParameter("Orientation Plane", "Or", "Construction Line defining normal of plane of area", GH_ParamAccess.item);
            pManager.AddTextParameter("Name", "Name", "Name of object", GH_ParamAccess.item);
            pManager.AddTextParameter("ID", "ID", "ID of object", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Grasshopper.Kernel.Types.IGH_Goo gh1 = null;
            // The two goo types are unwrapped the same way as in fensaNoDecomposeArea.
            if (DA.GetData(0, ref gh1))
            {
                GH_SAPAreaGoo gha = gh1 as GH_SAPAreaGoo;
                GH_StructObj gh = gh1 as GH_StructObj ;
                SAPArea area = null;
                if (gha != null)
                    area = gha.Value;
                else if (gh != null)
                    area = gh.Value as SAPArea;
                if (area == null)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Input parameter is not a Area element");
                    return;
                }

                // The perimeter is output without the mScaleToCAD scaling that
                // fensaNoDecomposeArea applies.
                Curve crv = area.Perimeter();
                DA.SetData(0, area.PropID);
                DA.SetData(1, crv);
                DA.SetData(2, area.OrientationPlane());
                DA.SetData(3, area.Name);
                DA.SetData(4, area.ID);
            }
        }
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            return base.Write(writer);
        }
        /// <summary>
        /// guid of Grasshopper component
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("91A569C8-1162-4b40-8483-D0F257D8E6ED") ; } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.tgt; } }
    }
    public class fensaNoLoadPattern : ggGHComp
    {
        /// <summary>
        /// This base constructor also takes an explicit category and the loads sub-category, so the
        /// component is listed with the loads tools.
        /// </summary>
        public fensaNoLoadPattern() : base(ggGHConstants.ComponentPrefix + ggGH.SubCatStrA, "Create Load Pattern", "Create definition for loading", ggGHConstants.Category, ggGHConstants.SubCategoryLoads)
        { }
        public override GH_Exposure Exposure { get { return GH_Exposure.primary ; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "Name", "Name of load pattern e.g DEAD", GH_ParamAccess.item);

            // The enum names become named values on the integer input, so users can pick a type by
            // name while the component still receives an integer.
            string[] values = Enum.GetNames(typeof(SAPLoadPattern.LOADTYPE));
            // The input defaults to the integer value of DEAD.
            pManager.AddIntegerParameter("Load case Type", "LCT", "Type of loadpattern N.B DEAD is a TYPE of 1", GH_ParamAccess.item, (int)SAPLoadPattern.LOADTYPE.DEAD);
            ggGHBasic.AddNamedValues(pManager[1] as Grasshopper.Kernel.Parameters.Param_Integer, values);

            pManager.AddNumberParameter("Self weight multiplier", "SW", "Selfweight multiply of prescribed load acting in z direction (-ve for downward)", GH_ParamAccess.item, 0);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // The output name and nickname are built from the static ParamID and ParamValue
            // strings at the end of the class.
            pManager.AddGenericParameter("CSi " + ParamID, ParamValue, "CSi object " + ParamID, GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string name = "";
            if (DA.GetData(0, ref name))
            {
                // OTHER is used only if no integer is read; because the input has a default, that
                // is uncommon.
                SAPLoadPattern.LOADTYPE type = SAPLoadPattern.LOADTYPE.OTHER ;
                int iT = 0 ;
                if (DA.GetData<int>(1, ref iT))
                {
                    try
                    {
                        // Casting an int to an enum does not check range, so an integer with no
                        // matching name is kept as an unnamed LOADTYPE value.
                        type = (SAPLoadPattern.LOADTYPE)iT;
                    }
                    catch (Exception) { }
                }
                double dSW = 0;
                // The return value is ignored, and dSW stays 0 unless a number is read; the input
                // default is also 0.
                DA.GetData(2, ref dSW);
                // The pattern is constructed with 0 as its first argument, and its ID is read
                // after allocateLoadCase for recording.
                SAPLoadPattern lp = new SAPLoadPattern(0, name, type, dSW);

                GH_LoadCase  gh = new GH_LoadCase(lp) ;
                // The goo is set on the output before the pattern is allocated, and it wraps the
                // same lp instance that is then allocated.
                DA.SetData(0, gh);
                pelnoVan.allocateLoadCase(lp);
                // The recorded ID is the one ClearData later passes to releaseLoadCase.
                mExistData.Add(lp.ID);
            }
        }
        /// <summary>
        /// guid of Grasshopper component
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("3DDF825D-A16A-4824-9BBD-38C5E43FC209"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.thq; } }
        public override void ClearData()
        {
            // Load patterns are released through releaseLoadCase rather than releaseFE. Then the
            // list is cleared so the same IDs are not released twice.
            for (int i = 0 ; i < mExistData.Count ; i++)
                pelnoVan.releaseLoadCase(mExistData[i]);
            mExistData.Clear();
            base.ClearData();
        }
        /// <summary>
        /// These static strings supply the output parameter's name suffix and nickname at
        /// registration time.
        /// </summary>
        internal static string ParamID = "ID";
        internal static string ParamValue = "Value";
    }
}

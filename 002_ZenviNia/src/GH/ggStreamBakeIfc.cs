/*
 * Holds three Grasshopper pieces that do not call one another here: canvas attributes that draw a
 * bake switch for a GH_GGBakeStructure, a hidden component that exports IFC straight to a file,
 * and a component that collects structural analysis conversion options. The attributes keep two
 * cached capsules that Layout, PrepareForRender and Render share. ExpireLayout throws both
 * capsules away, so the next render rebuilds them. The export component acts only when its first
 * input is true and sets its output only when the export reports success. The options component
 * reads tolerances first, then planes, filters and mapping files, and emits one wrapped options
 * object.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenviNia.GH
{
    using Grasshopper.Kernel;
    using Grasshopper.Kernel.Parameters;
    using Grasshopper.Kernel.Types;
    using Grasshopper.Kernel.Special;
    using Grasshopper.GUI;
    using System.Drawing;
    using System.Windows.Forms;
    using Grasshopper.GUI.Canvas;
    using Grasshopper.Kernel.Attributes;
    using ZenviNia.Ifc;
    using ZenviNia.Structure;
    using static ZenviNia.Ifc.DatabaseIfc;
    using Rhino.FileIO;
    using ZenviNia.GH.Structure;

    /// <summary>
    /// Draws the owner's nickname in a text capsule with a fixed-width switch capsule to its right,
    /// and toggles the owner's bake state on a left double click.
    /// </summary>
    public class GH_GGBakeSwitchAttributes : GH_Attributes<GH_GGBakeStructure>
    {
        /// <summary>
        /// The two capsules below are created lazily in PrepareForRender and disposed in
        /// ExpireLayout, so they always exist or are missing as a pair after an expire.
        /// </summary>
        protected GH_Capsule mNameCapsule;
        protected GH_Capsule mSwitchCapsule = null;
        /// <summary>
        /// Width in canvas units of the switch area; Layout adds it to the bounds and
        /// PrepareForRender takes it back off to size the name capsule.
        /// </summary>
        const int switchWidth = 40;
        /// <summary>
        /// Only an output grip is offered, so the object can feed wires but never receive them.
        /// </summary>
        public override bool HasOutputGrip { get { return true; } }
        public override bool HasInputGrip { get { return false; } }
        public override bool TooltipEnabled { get { return false; } }

        /// <summary>
        /// Lays out at once so Bounds is valid before the first render.
        /// </summary>
        public GH_GGBakeSwitchAttributes(GH_GGBakeStructure owner) : base(owner)
        {
            PerformLayout();
        }

        /// <summary>
        /// Disposes the cached capsules before dropping them, so a rename or toggle does not leak
        /// drawing resources.
        /// </summary>
        public override void ExpireLayout()
        {
            base.ExpireLayout();
            mNameCapsule?.Dispose();
            mNameCapsule = null;
            mSwitchCapsule?.Dispose();
            mSwitchCapsule = null;
        }

        /// <summary>
        /// Height is 20 here, but PrepareForRender later raises it to 26.
        /// </summary>
        protected override void Layout()
        {
            Size min_size = GH_FontServer.MeasureString(Owner.NickName, GH_FontServer.Standard);

            // The name area is at least 20 wide with 10 of padding. For a nickname measuring 50,
            // max(20, 60) = 60, plus 40 for the switch gives 100.
            float w = Math.Max(20f, min_size.Width + 10f) + switchWidth;
            Bounds = new RectangleF(Pivot.X, Pivot.Y, w, 20f);
        }


        /// <summary>
        /// Any button other than the left one is ignored and left to the canvas.
        /// </summary>
        public override GH_ObjectResponse RespondToMouseDoubleClick(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // The layout is expired because the toggle can change what is drawn, and the
                // solution is expired so downstream components see the new bake state.
                Owner.SwitchBaked();
                ExpireLayout();
                Owner.ExpireSolution(true);
                return GH_ObjectResponse.Handled;
            }
            return GH_ObjectResponse.Ignore;
        }

        /// <summary>
        /// The name capsule must be built first: it shrinks Bounds to the name area, and the switch
        /// capsule is then placed at that shrunken right edge.
        /// </summary>
        protected override void PrepareForRender(GH_Canvas iCanvas)
        {
            if (mNameCapsule == null)
            {
                // With Layout giving width 100, the name box becomes 100 - 40 = 60 wide and 26
                // high, and Bounds is set to it for a moment.
                RectangleF box = Bounds;
                float w = Bounds.Width - switchWidth;
                box.Width = w;
                box.Height = 26f;

                Bounds = box;
                mNameCapsule = GH_Capsule.CreateTextCapsule(box, box, GH_Palette.Hidden, Owner.NickName);
            }
            
            if (mSwitchCapsule == null)
            {
                RectangleF switchBox = Bounds;
                RectangleF fullBounds = Bounds;
                // The switch starts where the name box ends. In the example it is Pivot.X + 60, 40
                // wide.
                switchBox.X = Bounds.Right;
                switchBox.Width = switchWidth;
                switchBox.Height = 26f;

                mSwitchCapsule = GH_Capsule.CreateCapsule(switchBox, GH_Palette.Normal);

                
                // Restores the full width, so 60 + 40 = 100 again, and Bounds covers both capsules
                // for hit-testing and culling.
                fullBounds.Width = fullBounds.Width + switchWidth;
                Bounds = fullBounds;
                // The output grip sits on the switch capsule at the grip's own height.
                mSwitchCapsule.AddOutputGrip(OutputGrip.Y);
            }
        }

        /// <summary>
        /// Only the Objects channel is drawn; wires and other channels are left to the base
        /// behaviour.
        /// </summary>
        protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
        {
            switch (channel)
            {
                case GH_CanvasChannel.Objects:

                    RectangleF bb = Bounds;
                    // Skips drawing when the bounds, grown by a 10 unit margin, are off screen.
                    if (!canvas.Viewport.IsVisible(ref bb, 10))
                    {
                        return;
                    }

                    // The name capsule is drawn with its text visible, and the switch capsule is
                    // drawn without text.
                    mNameCapsule.Render(canvas.Graphics, Selected, (Owner as IGH_ActiveObject).Locked, true);
                    mSwitchCapsule.Render(canvas.Graphics, Selected, (Owner as IGH_ActiveObject).Locked, false);

                    // Below 40% zoom the 24 pixel image would be too small, so only the capsules
                    // are drawn.
                    if (canvas.Viewport.Zoom > 0.4)
                    {
                        Rectangle bitmapRectangle = new Rectangle();

                        bitmapRectangle.Width = 24;
                        bitmapRectangle.Height = 24;

                        // Centres the image across the switch: with a 40 wide box, X is offset by
                        // (40 - 24) / 2 = 8, and Y sits 1 below the top.
                        bitmapRectangle.X = mSwitchCapsule.Box.X + (mSwitchCapsule.Box.Width - 24) / 2;
                        bitmapRectangle.Y = mSwitchCapsule.Box.Y + 1;

                        canvas.Graphics.DrawImage(ZenviNia.Properties.Resources.tgv, bitmapRectangle);
                    }
                    break;
            }
        }
    }
    /// <summary>
    /// Triggers a direct IFC export to disk from a Grasshopper document and returns the written
    /// path.
    /// </summary>
    public class ggStreamBakeIfc : ggGHSolveBase
    {
        /// <summary>
        /// Set once an export to file has been asked for.
        /// </summary>
        internal bool mExportRequested;
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.the; } }
        public ggStreamBakeIfc() : base(ggGHConstants.ComponentPrefix + "StreamIFC", "StreamIFC", "Stream IFC data to a file directly, this is useful when there are a large number of objects in order to avoid storing everything internally first.", ggGHConstants.Category, ggGHConstants.SubCategory)
        {
            // Hidden turns off this component's geometry preview on the Rhino viewport.
            Hidden = true;
        }

        /// <summary>
        /// Tertiary and obscure place it low in the toolbar and keep it out of the default panel.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.tertiary | GH_Exposure.obscure; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Inputs by index: 0 export flag, 1 generate structural analysis, 2 file path, 3 open
            // afterwards, 4 merge curve elements. SolveInstance reads them by these numbers, so
            // the order must not change.
            int ifile = pManager.AddBooleanParameter("ExportToFile", "x", "Set whether to export to file(true) or IFC", GH_ParamAccess.item, false);
            int iBake = pManager.AddBooleanParameter("IsBake", "IB", "If true, those objecs with Bake options set updated or loaded", GH_ParamAccess.item, true);
            pManager.AddTextParameter("File", "F", "File Destination, if blank new file is saved in location to current Grasshopper file", GH_ParamAccess.item);
            int iopen = pManager.AddBooleanParameter("OpenFile", "O", "Optiona (Default = true) If true open file in visualizer when component is able to do so", GH_ParamAccess.item, true);
            pManager.AddBooleanParameter("MergeCurveDisplayElements", "M", "Optional (Default = false) If true used for visualization only, adjacent curve elements with the same product name are merged", GH_ParamAccess.item, true);

            // Only the export flag and the file path are marked optional; the other inputs rely on
            // their registered defaults.
            pManager[0].Optional = pManager[2].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("File", "F", "Resulting file location", GH_ParamAccess.item);
        }

        /// <summary>
        /// Does nothing unless input 0 is read and true, so leaving the toggle false never writes a
        /// file.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                bool xFile = false;
                if (DA.GetData(0, ref xFile) && xFile)
                {
                    // Recorded before the export runs, so it is set even if the export throws or
                    // fails.
                    mExportRequested = true;
                    bool xOpen = true;
                    // The local defaults stand in if an input yields nothing.
                    DA.GetData(3, ref xOpen);
                    string sReplace = "";
                    string sDocument = OnPingDocument().FilePath;
                    DA.GetData(2, ref sReplace);
                    // A blank file is saved beside the current Grasshopper file, under its name. An
                    // unsaved document has no folder, and the export then asks for the file.
                    if (string.IsNullOrEmpty(sReplace) && !string.IsNullOrEmpty(sDocument))
                        sReplace = ggGHBasic.prepareFilePath(sReplace, OnPingDocument(), ".ifc", true);
                    bool xGenerate = true;
                    DA.GetData(1, ref xGenerate);
                    bool xMerge = true;
                    DA.GetData(4, ref xMerge);

                    // The open flag chooses between two ModelView values: 1 when true, 3 when
                    // false.
                    int iview = xOpen ? 1 : 3;
                    StructureAnalysisModel.ConvertToIfcOptions co = new StructureAnalysisModel.ConvertToIfcOptions();
                    co.MergeAdjacentCurveElements = xMerge;
                    co.GenerateStructureAnalysis = xGenerate;
                    // The path output is set only on a true result, so a failed export leaves the
                    // output empty.
                    if (pelnoVan.ExportToIFC((ModelView)iview, sReplace, co))
                        DA.SetData(0, sReplace);
                }
            }
            catch (Exception e)
            {
                // Any exception becomes an error balloon with message and stack trace instead of
                // breaking the solution.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Exception encountered: " + e.Message + e.StackTrace);
            }
        }
        /// <summary>
        /// Grasshopper identifies saved instances by this id, so it must stay fixed for old files
        /// to load.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("b8a5dc50-5934-11ee-8c99-0242ac120002"); } }
    }
    /// <summary>
    /// Gathers detection tolerances, projection planes, class filters and mapping files into one
    /// conversion options object for use downstream.
    /// </summary>
    public class ggConvertIfcOptions : ggGHComp
    {
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.the; } }
        public ggConvertIfcOptions() : base(ggGHConstants.ComponentPrefix + "GenerateAnalysisOptions", "ANAOPT", "Convert IFC Options for converting from IFC to structural analysis", ggGHConstants.Category, ggGHConstants.SubCategory)
        { }
        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.primary | GH_Exposure.obscure; }
        }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Defaults are given in metres and scaled to document units. With a scale of 1000,
            // node seek becomes 0.0001 × 1000 = 0.1.
            double u = SolviFen.SolviFen.mScaleToCAD;
            pManager.AddNumberParameter("NodeSeekTolerance", "N", "Optional (Default = 1E-4 metre) Elements within this distance of nodes are assigned to them", GH_ParamAccess.item, 0.0001 * u);
            pManager.AddNumberParameter("VerticalTolerance", "V", "Optional (Default = 0.5 metre) Vertical distance in which nodes are considered to be on the same floor", GH_ParamAccess.item, 0.5 * u);
            pManager.AddNumberParameter("BraceNodeSeekTolerance", "BN", "Optional (Default = 1.2 metre) Elements in which both ends are within this distance of nodes can be moved to form braces", GH_ParamAccess.item, 1.2 * u);
            pManager.AddNumberParameter("FlexTolerance", "F", "Optional (Default = 0.05 metre) Elements with midpoint this far from first node, last node and any horizontal diaphragms are considered to be flexural", GH_ParamAccess.item, 0.05 * u);
            pManager.AddNumberParameter("OpeningThresholdTolerance", "OT", "Optional (Default = 1 metre), Basement wall excavation minimum width or window opening minimum area (metre).", GH_ParamAccess.item, 1 * u);
            pManager.AddBooleanParameter("Split", "SM", "Optional (Default = True) Break down analytical members into constituent structural elements (ie: typically when IFC file lacks ifcGroup or nesting)", GH_ParamAccess.item, true);
            pManager.AddBooleanParameter("IncludeStories", "IS", "Optional (Default = False) Project Analytical Nodes To Stories", GH_ParamAccess.item, false);
            pManager.AddBooleanParameter("IncludeGrids", "IG", "Optional (Default = False) Project Analytical Nodes To Grids", GH_ParamAccess.item, false);

            pManager.AddGenericParameter("Include Horiz Planes", "HP", "Optional (Default = None) extra horizontal planes inside stories to detect analytical nodes", GH_ParamAccess.tree);
            pManager.AddGenericParameter("Include Proj Planes", "PP", "Optional (Default = None) extra vertical planes to detect analytical nodes", GH_ParamAccess.tree);
            pManager.AddGenericParameter("Include Restraint Planes", "RP", "Optional (Default = None) extra planes to detect restaints", GH_ParamAccess.tree);
            pManager.AddGenericParameter("Include Filters", "IF", "Optional (Default = None) element filters include/exclude", GH_ParamAccess.tree);
            pManager.AddGenericParameter("Exclude Filters", "XF", "Optional (Default = None) element filters include/exclude", GH_ParamAccess.tree);
            pManager.AddTextParameter("Material Profile Mapping File", "M", "Optional (Default = None) file mapping IFC material names to sectional profile (sectional dimensions/elliptical override)", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Profile Profile Mapping File", "P", "Optional (Default = None) file mapping IFC profile names to sectional profile (sectional dimensions/elliptical override)", GH_ParamAccess.item, "");

            // Inputs 5 to 13 are optional; the tree inputs 8 to 12 may be left unconnected.
            pManager[5].Optional = pManager[6].Optional = pManager[7].Optional = pManager[8].Optional = pManager[9].Optional = pManager[10].Optional = pManager[11].Optional = pManager[12].Optional = pManager[13].Optional = true;
            // The include and exclude filter inputs are flattened, so filters from every branch
            // arrive as one list.
            pManager[11].DataMapping = pManager[12].DataMapping = GH_DataMapping.Flatten;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Options", "O", "IFC options for structural analysis conversion", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Each GetData below writes straight into a field by ref, so a field keeps its
            // constructor value when an input yields nothing.
            IfcStructuralAnalysisModel.DetectOptions o = new IfcStructuralAnalysisModel.DetectOptions(1);

            // Tolerances are read before the planes are built because the plane constructors below
            // copy them in.
            DA.GetData(0, ref o.NodeSeekTolerance);
            DA.GetData(1, ref o.VerticalTolerance);
            DA.GetData(2, ref o.BraceNodeSeekTolerance);
            DA.GetData(3, ref o.FlexTolerance);
            DA.GetData(4, ref o.OpeningThresholdTolerance);
            DA.GetData(5, ref o.SplitMembersToElements);
            DA.GetData(6, ref o.ProjectNodesToStories);
            DA.GetData(7, ref o.ProjectNodesToGrids);

            string materialFilename = "";
            string profileFilename = "";
            // Each plane input has its own result list, and a list is appended to the options only
            // if its input returned data.
            List<IfcStructuralAnalysisModel.ProjectionPlaneCurve> hPlanes = new List<IfcStructuralAnalysisModel.ProjectionPlaneCurve>();
            List<IfcStructuralAnalysisModel.ProjectionPlaneCurve> pPlanes = new List<IfcStructuralAnalysisModel.ProjectionPlaneCurve>();
            List<IfcStructuralAnalysisModel.ProjectionPlaneCurve> rPlanes = new List<IfcStructuralAnalysisModel.ProjectionPlaneCurve>();
            List<IGH_Goo> ghListH = new List<IGH_Goo>();
            List<IGH_Goo> ghListP = new List<IGH_Goo>();
            List<IGH_Goo> ghListR = new List<IGH_Goo>();
            // Horizontal planes. A closed planar curve takes both the node seek and vertical
            // tolerances, while a bare plane takes only the vertical tolerance.
            if (DA.GetDataList(8, ghListH))
            {
                foreach (IGH_Goo p in ghListH)
                {
                    Rhino.Geometry.Plane pl = new Rhino.Geometry.Plane();
                    Rhino.Geometry.Curve crv = null;
                    // Anything whose type name is not "Plane" must convert to a curve; a failing
                    // item is reported and skipped, and the loop goes on.
                    if (p.TypeName != "Plane")
                    {
                        if (GH_Convert.ToCurve(p, ref crv, GH_Conversion.Both))
                        {
                            // TryGetPlane runs first, and a planar curve that is open is still
                            // rejected.
                            if (crv.TryGetPlane(out pl)&&crv.IsClosed)
                            {
                                hPlanes.Add(new IfcStructuralAnalysisModel.ProjectionPlaneCurve(pl, crv, o.NodeSeekTolerance, o.VerticalTolerance));
                            }
                            else
                                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Curve geom must be non-null, planar, and closed");
                        }
                        else
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Item is not a curve");
                    }
                    else
                    {
                        GH_Convert.ToPlane(p, ref pl, GH_Conversion.Both);
                        hPlanes.Add(new IfcStructuralAnalysisModel.ProjectionPlaneCurve(pl, o.VerticalTolerance));
                    }
                }
                o.HorizontalPlanes.AddRange(hPlanes);
            }
            // Projection planes take only the node seek tolerance, for curves and bare planes
            // alike.
            if (DA.GetDataList(9, ghListP))
            {
                foreach (IGH_Goo p in ghListP)
                {
                    Rhino.Geometry.Plane pl = new Rhino.Geometry.Plane();
                    Rhino.Geometry.Curve crv = null;
                    if (p.TypeName != "Plane")
                    {
                        if (GH_Convert.ToCurve(p, ref crv, GH_Conversion.Both))
                        {
                            if (crv.TryGetPlane(out pl) && crv.IsClosed)
                            {
                                pPlanes.Add(new IfcStructuralAnalysisModel.ProjectionPlaneCurve(pl, crv, o.NodeSeekTolerance));
                            }
                            else
                                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Curve geom must be non-null, planar, and closed");
                        }
                        else
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Item is not a curve");
                    }
                    else
                    {
                        GH_Convert.ToPlane(p, ref pl, GH_Conversion.Both);
                        pPlanes.Add(new IfcStructuralAnalysisModel.ProjectionPlaneCurve(pl, o.NodeSeekTolerance));
                    }
                }
                o.ProjectionPlanes.AddRange(pPlanes);
            }
            // Restraint planes are built with the same tolerances as horizontal planes.
            if (DA.GetDataList(10, ghListR))
            {
                foreach (IGH_Goo p in ghListR)
                {
                    Rhino.Geometry.Plane pl = new Rhino.Geometry.Plane();
                    Rhino.Geometry.Curve crv = null;
                    if (p.TypeName != "Plane")
                    {
                        if (GH_Convert.ToCurve(p, ref crv, GH_Conversion.Both))
                        {
                            if (crv.TryGetPlane(out pl) && crv.IsClosed)
                            {
                                rPlanes.Add(new IfcStructuralAnalysisModel.ProjectionPlaneCurve(pl, crv, o.NodeSeekTolerance, o.VerticalTolerance)); 
                            }
                            else
                                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Curve geom must be non-null, planar, and closed");
                        }
                        else
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Item is not a curve");
                    }
                    else
                    {
                        GH_Convert.ToPlane(p, ref pl, GH_Conversion.Both);
                        rPlanes.Add(new IfcStructuralAnalysisModel.ProjectionPlaneCurve(pl, o.VerticalTolerance));
                    }
                }
                o.RestraintPlanes.AddRange(rPlanes);
            }


            // Bundles the detect options; AnalysisMembersOnly false lets conversion consider
            // elements other than analysis members.
            IfcStructuralAnalysisModel.ConvertFromIfcOptions co = new IfcStructuralAnalysisModel.ConvertFromIfcOptions(1) { mDetect = o, AnalysisMembersOnly = false };

            List<IGH_Goo> incl = new List<IGH_Goo>();
            // Doubles as the out target for string conversion, so its value changes on each filter
            // item.
            string sClassFilter = DatabaseIfc.mElementType;
            List<IGH_Goo> excl = new List<IGH_Goo>();

            // A full filter object supplies all five match fields, and a string supplies only the
            // class name.
            if (DA.GetDataList(11, incl))
            {
                foreach (IGH_Goo ss in incl)
                {
                    if (!(ss is GH_ConvertFromIfcClassFilter))
                    {
                        if (!GH_Convert.ToString(ss, out sClassFilter, GH_Conversion.Both))
                        {
                            // When an include item is neither a filter nor a string, a filter on
                            // the element type is still added and an error is raised, so the
                            // include list grows by one either way.
                            sClassFilter = DatabaseIfc.mElementType;
                            co.includedFilterList.Add(new IfcStructuralAnalysisModel.ConvertFromIfcOptions.ClassFilter(new ApplicableFilter(sClassFilter)));
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Item is not an ifcClassFilter or a string");
                        }
                        else
                            co.includedFilterList.Add(new IfcStructuralAnalysisModel.ConvertFromIfcOptions.ClassFilter(new ApplicableFilter(sClassFilter)));
                    }
                    else
                    {
                        GH_ConvertFromIfcClassFilter f = ss as GH_ConvertFromIfcClassFilter;
                        co.includedFilterList.Add(new IfcStructuralAnalysisModel.ConvertFromIfcOptions.ClassFilter(f.Value.filterClass, f.Value.typeContains, f.Value.nameContains, f.Value.tagContains, f.Value.descContains));
                    }
                }
            }
            else
            {
                // With no include input at all, the list holds a single filter on the storey type,
                // from the statically imported DatabaseIfc.
                sClassFilter = mStorey_Type;
                ApplicableFilter a = new ApplicableFilter(sClassFilter);
                co.includedFilterList.Add(new IfcStructuralAnalysisModel.ConvertFromIfcOptions.ClassFilter(a));
            }

            if (DA.GetDataList(12, excl))
            {
                foreach (IGH_Goo ss in excl)
                {
                    if (!(ss is GH_ConvertFromIfcClassFilter))
                    {
                        // When an exclude item fails to convert, only an error is raised and no
                        // filter is added.
                        if (!GH_Convert.ToString(ss, out sClassFilter, GH_Conversion.Both))
                        {
                            sClassFilter = "";
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Item is not an ifcClassFilter or a string");
                        }
                        else
                            co.excludedFilterList.Add(new IfcStructuralAnalysisModel.ConvertFromIfcOptions.ClassFilter(new ApplicableFilter(sClassFilter)));
                    }
                    else
                    {
                        GH_ConvertFromIfcClassFilter f = ss as GH_ConvertFromIfcClassFilter;
                        co.excludedFilterList.Add(new IfcStructuralAnalysisModel.ConvertFromIfcOptions.ClassFilter(f.Value.filterClass, f.Value.typeContains, f.Value.nameContains, f.Value.tagContains, f.Value.descContains));
                    }
                }
            }
            // An empty path means no mapping file is used.
            DA.GetData(13, ref materialFilename);
            DA.GetData(14, ref profileFilename);
            // A named but missing file stops the solve before SetData, so the output stays empty
            // rather than carrying options with a bad path.
            if (!string.IsNullOrEmpty(materialFilename)&&!System.IO.File.Exists(materialFilename))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Material mapping file does not exist: "+materialFilename);
                return;
            }
            if (!string.IsNullOrEmpty(profileFilename) && !System.IO.File.Exists(profileFilename))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Profile mapping file does not exist: " + profileFilename);
                return;
            }
            co.MappingMaterialsFilename = materialFilename;
            co.MappingProfilesFilename = profileFilename;
            // Wraps the options in a Goo type so other components can receive them as generic
            // data.
            DA.SetData(0, new GH_ConvertFromIfcOptions(co));
        }
        /// <summary>
        /// The output is an options object only, so there is no geometry for Rhino to bake.
        /// </summary>
        public override bool IsBakeCapable
        {
            get { return false; }
        }
        /// <summary>
        /// Fixed id that Grasshopper uses to find this component in saved documents.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("bbf9262f-1f07-4ced-b3cf-0d13713dcdd9"); }
        }
    }
}

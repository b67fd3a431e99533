/*
 * Grasshopper components that configure and run a conversion from an IFC file into a structural
 * analysis model. An options component builds an IfcStructuralAnalysisModel.ConvertFromIfcOptions
 * from its inputs: tolerances, projection and restraint planes or closed planar curves, include
 * and exclude class filters, and mapping CSV file names. A filter component builds one
 * ClassFilter; its output is meant for the options component's include or exclude inputs. The
 * convert component loads the IFC file into a DatabaseIfc when its button is pressed or its toggle
 * is true. It then passes the model and the options, either wired in or defaulted, to
 * pelnoVan.BakeFromIFC and reports the outcome as text. The two _OBSOLETE classes are hidden
 * variants that keep the older input layouts.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using ZenviNia.Ifc;
using ZenviNia.GH.Structure;

namespace ZenviNia.GH
{
    /// <summary>
    /// Options builder whose single output is a GH_ConvertFromIfcOptions for the Conversion Options
    /// input of ggConvertFromIfc.
    /// </summary>
    public class ggConvertIfcOptions2_OBSOLETE : ggGHComp
    {
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.the; } }

        public ggConvertIfcOptions2_OBSOLETE() : base(ggGHConstants.ComponentPrefix + "Convert from Ifc Options Obsolete", "CFIO-S", "Generate Ifc Options for setting Converting from Ifc to Structural Analysis Model", ggGHConstants.Category, ggGHConstants.SubCategory)
        {

        }
        
       /// <summary>
       /// Hidden exposure keeps the component off the toolbar, while definitions that already hold
       /// its GUID can still load it.
       /// </summary>
       public override Grasshopper.Kernel.GH_Exposure Exposure { get { return Grasshopper.Kernel.GH_Exposure.hidden; } }

        protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
        {
            // The scale factor is read once, when inputs are registered, and every numeric default
            // below is multiplied by it. For example, a factor of 1000 makes the default seek
            // tolerance 0.2 * 1000 = 200 and the flex tolerance 1000.
            double dScaling = SolviFen.SolviFen.mScaleToCAD;
            // The two branches register the same fourteen inputs in the same order with the same
            // defaults. Only the names, nicknames and descriptions differ: the branch for factors
            // at or below 0.001 labels the distances in millimeters. SolveInstance reads the
            // inputs by index, so the order must stay identical in both branches.
            if (dScaling > 0.001)
            {
                int index = pManager.AddNumberParameter("Seek Tolerance", "NST", "The spatial distance used for default seek when testing if start and end node of two members should be merge", Grasshopper.Kernel.GH_ParamAccess.item, 0.2 * dScaling);
                index = pManager.AddNumberParameter("Story tolerance", "SvTol", "Option to set story level. Both elevation level and tolerance are used to test if node is on level", Grasshopper.Kernel.GH_ParamAccess.item, 0.5 * dScaling);
                pManager.AddNumberParameter("Story vector tolerance", "VecT", "Vertical vector tolerance in assigning story level", Grasshopper.Kernel.GH_ParamAccess.item, 1.2 * dScaling);
                pManager.AddNumberParameter("Brace Seek Tolerance", "HST", "The spatial distance used for default seek when testing if start and end node of two brace members should be merge", Grasshopper.Kernel.GH_ParamAccess.item, 0.05 * dScaling);
                pManager.AddNumberParameter("Flex Tolerance", "FTol", "The tolerance used to split members at a node if the they are not parallel", Grasshopper.Kernel.GH_ParamAccess.item, 1 * dScaling);
                // Defaults to true, so members are split into elements unless the user turns it
                // off.
                pManager.AddBooleanParameter("Split members to Elements?", "Splt?", "Option to split AnalysisModelStructuralMembers into discrete members, one for each IfcStructuralCurveMamber", Grasshopper.Kernel.GH_ParamAccess.item, true);
                pManager.AddBooleanParameter("Project Nodes to story", "Prjct?", "Project a member node to nearest story", Grasshopper.Kernel.GH_ParamAccess.item, false);
                pManager.AddGenericParameter("Vertical Projection Planes", "VProj", "Geometric Plane or Curve objects which get projected vertically with respect to assigning Analysis Nodes", Grasshopper.Kernel.GH_ParamAccess.list);
                pManager.AddGenericParameter("Projection Planes", "Proj", "Geometric Plane or Curve objects which get projected with respect to assigning Analysis Nodes", Grasshopper.Kernel.GH_ParamAccess.list);
                pManager.AddGenericParameter("Restraint Planes", "Rest", "Geometric Plane or Curve objects which get projected with respect to defining Nodes at Restraints", Grasshopper.Kernel.GH_ParamAccess.list);
                pManager.AddGenericParameter("Include Filter", "FltIn", "Class Filter for IFC objects which get converted", Grasshopper.Kernel.GH_ParamAccess.list);
                pManager.AddGenericParameter("Exclude Filter", "FltOut", "Class Filter for IFC objects which get excluded from conversion", Grasshopper.Kernel.GH_ParamAccess.list);
                // An empty default file name means no material mapping file is used; SolveInstance
                // only checks for the file on disk when the name is non-empty.
                index = pManager.AddTextParameter("Material mappings csv Filename", "Mat", "Material mapping comma separated value filename", Grasshopper.Kernel.GH_ParamAccess.item,"");
                pManager.AddTextParameter("Section profiles csv Filename", "Sec", "Profile section mapping comma separated value filename", Grasshopper.Kernel.GH_ParamAccess.item, "");
            }
            else
            { 
                int index = pManager.AddNumberParameter("Seek Tolerance (Millimeters)", "S", "The spatial distance in Millimeters used for default seek when testing if start and end node of two members should be merge", Grasshopper.Kernel.GH_ParamAccess.item, 0.2 * dScaling);
                index = pManager.AddNumberParameter("Story tolerance (Millimeters)", "ST", "Option to set story level. Both elevation level and tolerance are used to test if node is on level", Grasshopper.Kernel.GH_ParamAccess.item, 0.5 * dScaling);
                pManager.AddNumberParameter("Story vector tolerance (Millimeters)", "VT", "Vertical vector tolerance in assigning story level", Grasshopper.Kernel.GH_ParamAccess.item, 1.2 * dScaling);
                pManager.AddNumberParameter("Brace Seek Tolerance (Millimeters)", "HS", "The spatial distance in Millimeters used for default seek when testing if start and end node of two brace members should be merge", Grasshopper.Kernel.GH_ParamAccess.item, 0.05 * dScaling);
                pManager.AddNumberParameter("Flex Tolerance (Millimeters)", "FT", "The tolerance in Millimeters used to split members at a node if the they are not parallel", Grasshopper.Kernel.GH_ParamAccess.item, 1 * dScaling);
                pManager.AddBooleanParameter("Split members to Elements?", "Sp?", "Option to split AnalysisModelStructuralMembers into discrete members, one for each IfcStructuralCurveMamber", Grasshopper.Kernel.GH_ParamAccess.item, true);
                pManager.AddBooleanParameter("Project Nodes to story", "P?", "Project a member node to nearest story", Grasshopper.Kernel.GH_ParamAccess.item, false);
                pManager.AddGenericParameter("Vertical Projection Planes", "VP", "Geometric Plane or Curve objects which get projected vertically with respect to assigning Analysis Nodes", Grasshopper.Kernel.GH_ParamAccess.list);
                pManager.AddGenericParameter("Projection Planes", "P", "Geometric Plane or Curve objects which get projected with respect to assigning Analysis Nodes", Grasshopper.Kernel.GH_ParamAccess.list);
                pManager.AddGenericParameter("Restraint Planes", "RP", "Geometric Plane or Curve objects which get projected with respect to defining Nodes at Restraints", Grasshopper.Kernel.GH_ParamAccess.list);
                pManager.AddGenericParameter("Include Filter", "I", "Class Filter for IFC objects which get converted", Grasshopper.Kernel.GH_ParamAccess.list);
                pManager.AddGenericParameter("Exclude Filter", "E", "Class Filter for IFC objects which get excluded from conversion", Grasshopper.Kernel.GH_ParamAccess.list);
                index = pManager.AddTextParameter("Material mappings csv Filename", "M", "Material mapping comma separated value filename", Grasshopper.Kernel.GH_ParamAccess.item, "");
                pManager.AddTextParameter("Section profiles csv Filename", "S", "Profile section mapping comma separated value filename", Grasshopper.Kernel.GH_ParamAccess.item, "");
            }
                // Inputs 9 to 13 (restraint planes, include and exclude filters, and both mapping
                // file names) may be left unconnected without the component reporting missing
                // data.
                pManager[9].Optional = pManager[10].Optional = pManager[11].Optional = pManager[12].Optional = pManager[13].Optional = true;
            // Flattening the two filter inputs merges every branch of a connected tree into one
            // list, so a single solve collects all filters into one options object.
            pManager[10].DataMapping = pManager[11].DataMapping = Grasshopper.Kernel.GH_DataMapping.Flatten;
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
        {
            // A single item output; downstream components receive one options object per solve.
            pManager.AddGenericParameter("Convert from  Ifc Options", "IfcO", "Ifc options for use in Convert from IFC to Structural Analysis Model", Grasshopper.Kernel.GH_ParamAccess.item);
        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
        protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            // The tolerances and flags from inputs 0 to 6 are written straight into the fields of
            // detectOptions through ref. When an input gives no data, GetData returns false and
            // the field keeps whatever the constructor set.
            IfcStructuralAnalysisModel.DetectOptions detectOptions = new IfcStructuralAnalysisModel.DetectOptions( 1);
            // These reads must come before the plane blocks below, because each
            // ProjectionPlaneCurve receives the tolerance values at construction; reading them
            // afterwards would not change planes already built.
            DA.GetData(0, ref detectOptions.NodeSeekTolerance);
            DA.GetData(1, ref detectOptions.VerticalTolerance);
            DA.GetData(2, ref detectOptions.BraceNodeSeekTolerance);
                        DA.GetData(3, ref detectOptions.FlexTolerance);
                        DA.GetData(4, ref detectOptions.OpeningThresholdTolerance); 
                        DA.GetData(5, ref detectOptions.SplitMembersToElements);
                        DA.GetData(6, ref detectOptions.ProjectNodesToStories);
                        // The file names are declared here but only filled from inputs 12 and 13
                        // after the filters are built.
                        string materialMappingFilename = "", profileMappingFilename = "";
                        {
                            // Input 7: each item becomes a ProjectionPlaneCurve and the list is
                            // added to detectOptions.HorizontalPlanes. Curves carry both the node
                            // seek and vertical tolerances; bare planes carry only the vertical
                            // tolerance.
                            List<IfcStructuralAnalysisModel.ProjectionPlaneCurve> vppcs = new List<IfcStructuralAnalysisModel.ProjectionPlaneCurve>();
                            List<IGH_Goo> ios = new List<IGH_Goo>();
                            if (DA.GetDataList(7, ios)) 
                            {
                                foreach (IGH_Goo goo in ios)
                                {
                                    Plane plane = new Plane();
                                    // The goo's type name decides the path. Anything not named as
                                    // a Plane is tried as a curve, so a curve that is not planar
                                    // or not closed is rejected with an error rather than treated
                                    // as a plane.
                                    if (goo.TypeName != typeof(Plane).Name)
                                    {
                                        Curve crv = null;
                                        if (GH_Convert.ToCurve(goo, ref crv, GH_Conversion.Both))
                                        {
                                            // TryGetPlane both tests planarity and supplies the
                                            // plane stored with the curve. Items that fail add an
                                            // error message but do not stop the loop, so valid
                                            // items are still collected.
                                            if (crv.TryGetPlane(out plane) && crv.IsClosed)
                                                vppcs.Add(new IfcStructuralAnalysisModel.ProjectionPlaneCurve(plane, crv, detectOptions.NodeSeekTolerance, detectOptions.VerticalTolerance));
                                            else
                                                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Curves must be planar closed curve");
                                        }
                                        else
                                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "All inputs must be planes or planar closed curves");
                                    }
                                    else
                                    {
                                        // The plane path adds an entry even if ToPlane leaves the
                                        // default Plane in place.
                                        GH_Convert.ToPlane(goo, ref plane, GH_Conversion.Both);
                                            vppcs.Add(new IfcStructuralAnalysisModel.ProjectionPlaneCurve(plane, detectOptions.VerticalTolerance));
                                    }                                    
                                }
                                // Entries are appended only when the list input returned data;
                                // with no data HorizontalPlanes is left as the constructor made
                                // it.
                                detectOptions.HorizontalPlanes.AddRange(vppcs);
                            }
                        }
                        {
                            // Input 8 follows the same pattern but every entry carries only the
                            // node seek tolerance, and the results go to
                            // detectOptions.ProjectionPlanes.
                            List<IfcStructuralAnalysisModel.ProjectionPlaneCurve> ppcs = new List<IfcStructuralAnalysisModel.ProjectionPlaneCurve>();
                            List<IGH_Goo> ios = new List<IGH_Goo>();
                            if (DA.GetDataList(8, ios)) 
                            {
                                foreach (IGH_Goo goo in ios)
                                {
                                    Plane plane = new Plane();
                                    if (goo.TypeName != typeof(Plane).Name)
                                    {
                                        Curve crv = null;
                                        if (GH_Convert.ToCurve(goo, ref crv, GH_Conversion.Both))
                                        {
                                            if (crv.TryGetPlane(out plane) && crv.IsClosed)
                                                ppcs.Add(new IfcStructuralAnalysisModel.ProjectionPlaneCurve(plane, crv, detectOptions.NodeSeekTolerance));
                                            else
                                                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Curves must be planar closed curve");
                                        }
                                        else
                                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "All inputs must be planes or planar closed curves");
                                    }
                                    else
                                    {
                                        GH_Convert.ToPlane(goo, ref plane, GH_Conversion.Both);
                                        ppcs.Add(new IfcStructuralAnalysisModel.ProjectionPlaneCurve(plane, detectOptions.NodeSeekTolerance));
                                    }                                    
                                }
                                detectOptions.ProjectionPlanes.AddRange(ppcs);
                            }
                        }
                        {
                            // Input 9 builds restraint entries with the same tolerance pairing as
                            // input 7, curves with seek and vertical tolerance and planes with
                            // vertical tolerance only, and adds them to
                            // detectOptions.RestraintPlanes.
                            List<IfcStructuralAnalysisModel.ProjectionPlaneCurve> ppcs = new List<IfcStructuralAnalysisModel.ProjectionPlaneCurve>();
                            List<IGH_Goo> ios = new List<IGH_Goo>();
                            if (DA.GetDataList(9, ios)) 
                            {
                                foreach (IGH_Goo goo in ios)
                                {
                                    Plane plane = new Plane();
                                    if (goo.TypeName != typeof(Plane).Name)
                                    {
                                        Curve crv = null;
                                        if (GH_Convert.ToCurve(goo, ref crv, GH_Conversion.Both))
                                        {
                                            if (crv.TryGetPlane(out plane) && crv.IsClosed)
                                                ppcs.Add(new IfcStructuralAnalysisModel.ProjectionPlaneCurve(plane, crv, detectOptions.NodeSeekTolerance, detectOptions.VerticalTolerance));
                                            else
                                                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Curves must be planar closed curve");
                                        }
                                        else
                                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "All inputs must be planes or planar closed curves");
                                    }
                                    else
                                    {
                                        GH_Convert.ToPlane(goo, ref plane, GH_Conversion.Both);
                                        ppcs.Add(new IfcStructuralAnalysisModel.ProjectionPlaneCurve(plane, detectOptions.VerticalTolerance));
                                    }                                    
                                }
                                detectOptions.RestraintPlanes.AddRange(ppcs);
                            }
                        }


                            // The detection settings gathered above are attached as mDetect.
                            // AnalysisMembersOnly is fixed to false here and has no input.
                            IfcStructuralAnalysisModel.ConvertFromIfcOptions ifcOptions = new IfcStructuralAnalysisModel.ConvertFromIfcOptions( 1)
                        { mDetect = detectOptions, AnalysisMembersOnly = false };
                        {
                            // Include filters from input 10. A ClassFilter wrapped in
                            // GH_ConvertFromIfcClassFilter is rebuilt from its class, type, name,
                            // tag and description values; any other item is converted to text and
                            // used as an ApplicableFilter class string.
                            string stringInc = "*";
                            List<IGH_Goo> ioInc = new List<IGH_Goo>();
                            if (DA.GetDataList(10, ioInc))
                            {
                                foreach (IGH_Goo o in ioInc)
                                {
                                    if (o is GH_ConvertFromIfcClassFilter)
                                    {
                                        GH_ConvertFromIfcClassFilter gh = o as GH_ConvertFromIfcClassFilter;
                                        ifcOptions.includedFilterList.Add(new IfcStructuralAnalysisModel.ConvertFromIfcOptions.ClassFilter(gh.Value.filterClass, gh.Value.typeContains, gh.Value.nameContains, gh.Value.tagContains, gh.Value.descContains));
                                    }
                                    else
                                    {
                                        // An item that cannot be converted to text still adds a
                                        // "*" filter and raises an error, so a bad item widens the
                                        // include list instead of dropping an entry.
                                        if (!GH_Convert.ToString(o, out stringInc, GH_Conversion.Both))
                                        {
                                            stringInc = "*";
                                            ifcOptions.includedFilterList.Add(new IfcStructuralAnalysisModel.ConvertFromIfcOptions.ClassFilter(new ApplicableFilter(stringInc)));
                                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Include List content assumed () and continuing: ");
                                        }
                                        else
                                            ifcOptions.includedFilterList.Add(new IfcStructuralAnalysisModel.ConvertFromIfcOptions.ClassFilter(new ApplicableFilter(stringInc)));
                                    }
                                }
                            }
                            else
                            {
                                // With nothing connected to input 10, a single "*" filter is
                                // added, so the include list is never empty.
                                stringInc = "*";
                                ApplicableFilter f = new ApplicableFilter(stringInc);
                                ifcOptions.includedFilterList.Add(new IfcStructuralAnalysisModel.ConvertFromIfcOptions.ClassFilter(f));
                            }
                        }
                        {
                            // Exclude filters from input 11 use the same two item forms. With
                            // nothing connected, no exclude filter is added at all.
                            string stringEx = "";
                            List<IGH_Goo> ioEx = new List<IGH_Goo>();
                            if (DA.GetDataList(11, ioEx))
                            {
                                foreach (IGH_Goo o in ioEx)
                                {
                                    if (o is GH_ConvertFromIfcClassFilter)
                                    {
                                        GH_ConvertFromIfcClassFilter gh = o as GH_ConvertFromIfcClassFilter;
                                        ifcOptions.excludedFilterList.Add(new IfcStructuralAnalysisModel.ConvertFromIfcOptions.ClassFilter(gh.Value.filterClass, gh.Value.typeContains, gh.Value.nameContains, gh.Value.tagContains, gh.Value.descContains));
                                    }
                                    else
                                    {
                                        // Unlike the include branch, an item that cannot be
                                        // converted to text adds no filter here; only the error
                                        // message is raised.
                                        if (!GH_Convert.ToString(o, out stringEx, GH_Conversion.Both))
                                        {
                                            stringEx = "";
                                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Exclude List content converted to () and continuing: ");
                                        }
                                        else
                                            ifcOptions.excludedFilterList.Add(new IfcStructuralAnalysisModel.ConvertFromIfcOptions.ClassFilter(new ApplicableFilter(stringEx)));
                                    }
                                }
                            }
                            {
                                DA.GetData(12, ref materialMappingFilename);
                                    DA.GetData(13, ref profileMappingFilename);
                            }
                            // A non-empty file name that is not on disk stops the solve before
                            // SetData runs, so the output stays empty and only the error message
                            // shows. Empty names skip the check and are stored as empty.
                            if (!string.IsNullOrEmpty(materialMappingFilename))
                            {
                                if(!System.IO.File.Exists(materialMappingFilename))
                                {
                                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Could not find file for merging: " + materialMappingFilename);
                                    return;
                                }
                            }
                            if(!string.IsNullOrEmpty(profileMappingFilename))
                            {
                                if (!System.IO.File.Exists(profileMappingFilename))
                                {
                                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Could not find file for merging: " + profileMappingFilename);
                                    return;
                                }
                            }
                            // Both names are stored on the options as given, and the CSV content
                            // is not read here.
                            ifcOptions.MappingMaterialsFilename = materialMappingFilename;
                            ifcOptions.MappingProfilesFilename = profileMappingFilename;
                        }
                            // Wrapped in GH_ConvertFromIfcOptions so it can pass through a generic
                            // parameter and be read back with GetData in ggConvertFromIfc.
                            DA.SetData(0, new GH_ConvertFromIfcOptions(ifcOptions));
        }
        /// <summary>
        /// The output is an options object, not geometry, so baking is turned off.
        /// </summary>
        public override bool IsBakeCapable{ get { return false; } }

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("30747436-0C29-49E0-8AE4-EF00E5F8207F"); } }
    }
    
    /// <summary>
    /// Builds one ClassFilter from a class string and optional lists of substrings for the type,
    /// name, tag and description of IFC objects. Its output is meant for the include or exclude
    /// inputs of the options component.
    /// </summary>
    public class ggConvertIfcFilter : ggGHComp
    {
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.the; } }

        public ggConvertIfcFilter() : base(ggGHConstants.ComponentPrefix + "Convert IFC Filter", "CVF", "Filter for selecting Ifc Objects to convert with some Wild Cards", ggGHConstants.Category, ggGHConstants.SubCategory)
        {

        }                
        /// <summary>
        /// Shown in the primary section but only when the toolbar displays obscure components.
        /// </summary>
        public override Grasshopper.Kernel.GH_Exposure Exposure { get { return Grasshopper.Kernel.GH_Exposure.primary | Grasshopper.Kernel.GH_Exposure.obscure; } }

        protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
        {
            // Input 0 is the only required input; the class string is passed to ApplicableFilter
            // unchanged.
            int index = pManager.AddTextParameter("Ifc Classes", "Cl", "Which Classes the Filter applies to", Grasshopper.Kernel.GH_ParamAccess.item);
            index = pManager.AddTextParameter("Type Includes", "T", "Strings in Type of Ifc Objects to apply filter", Grasshopper.Kernel.GH_ParamAccess.list);
            pManager.AddTextParameter("Name Includes", "N", "Strings in Name of Ifc Objects to apply filter", Grasshopper.Kernel.GH_ParamAccess.list);
            pManager.AddTextParameter("Tag Includes", "G", "Strings in Tag of Ifc Objects to apply filter", Grasshopper.Kernel.GH_ParamAccess.list);
            pManager.AddTextParameter("Description Includes", "De", "Strings in Description of Ifc Objects to apply filter", Grasshopper.Kernel.GH_ParamAccess.list);
            // Only the class input is required by the solver. The type list is also marked optional
            // here.
            pManager[1].Optional = pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = true;
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Ifc Filter", "IFF", "Filter for selecting Ifc Objects to convert with some Wild Cards", Grasshopper.Kernel.GH_ParamAccess.item);
        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
        protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            // The lists start empty, so an unconnected optional input yields an empty list in the
            // filter rather than null.
            List<string> types = new List<string>();
            List<string> names = new List<string>();
            List<string> tags = new List<string>();
            List<string> definitions = new List<string>();
            // The parameterless ClassFilter is what gets output when no class string arrives.
            IfcStructuralAnalysisModel.ConvertFromIfcOptions.ClassFilter cf = new IfcStructuralAnalysisModel.ConvertFromIfcOptions.ClassFilter();
            string stringInc = "*";
            // The four list inputs are only read when a class string was supplied. Without one,
            // the solve still outputs the default ClassFilter instead of leaving the output empty.
            if (DA.GetData(0, ref stringInc))
            {
                ApplicableFilter f = new ApplicableFilter(stringInc);
                DA.GetDataList(1, types);
                DA.GetDataList(2, names);
                DA.GetDataList(3, tags);
                DA.GetDataList(4, definitions);
                cf = new IfcStructuralAnalysisModel.ConvertFromIfcOptions.ClassFilter(f, types, names, tags, definitions);
            }
            // Wrapped as GH_ConvertFromIfcClassFilter so the options component can recognise it
            // with an is test and take its fields.
            DA.SetData(0, new GH.Structure.GH_ConvertFromIfcClassFilter(cf));
        }
        public override bool IsBakeCapable { get { return false; } }

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("7803AC70-33F8-4804-958E-FC142A746552"); } }
    }
    
    /// <summary>
    /// Runs the conversion when the button is pressed or the toggle input is true. It loads the IFC
    /// file, resolves options and calls pelnoVan.BakeFromIFC, then writes a report string to its
    /// only output.
    /// </summary>
    public class ggConvertFromIfc : GH.ggGHButtonComponentSolveBase
    {
        public override Guid ComponentGuid{ get { return new Guid("E6B39008-C0F4-41D3-97BC-D2024E1A9C35"); }}
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.the; } }

        public ggConvertFromIfc() : base(ggGHConstants.ComponentPrefix + "Convert from Ifc", "CFIS", "Convert from Ifc objects into Structural Analysis Model objects", ggGHConstants.Category, ggGHConstants.SubCategory)
        {
            // The component is hidden on creation, which turns off its preview.
            Hidden = true;
        }
        
        public override Grasshopper.Kernel.GH_Exposure Exposure { get { return Grasshopper.Kernel.GH_Exposure.primary | Grasshopper.Kernel.GH_Exposure.obscure; } }

        /// <summary>
        /// The first button's caption; the second caption is empty.
        /// </summary>
        public override string getButtonText() { return "Reconvert Ifc"; }
        public override string getButtonTextTwo() { return ""; }

        protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
        {
            // The toggle defaults to false, so the conversion runs only from the button until the
            // toggle is set.
            int index = pManager.AddBooleanParameter("ReConvert", "Go?", "Toggle state to reconvert from modified Ifc file to update 3d geometry", Grasshopper.Kernel.GH_ParamAccess.item, false);
            index = pManager.AddTextParameter("Ifc Filename", "Path", "Filename of Ifc file", Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddGenericParameter("Conversion Options", "O", "Ifc conversion options", Grasshopper.Kernel.GH_ParamAccess.item);
            pManager[2].Optional = true;
            // Input 3 is read into the variable etabsFilename in SolveInstance and passed as the
            // fourth argument of BakeFromIFC.
            pManager.AddTextParameter("Filter String", "M", "Simple convention string to filter Ifc Objects to convert", Grasshopper.Kernel.GH_ParamAccess.item);
            pManager[3].Optional = true;
        }

        protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Report", "R", "Message from import, failure denoted by Failed", Grasshopper.Kernel.GH_ParamAccess.item);
        }

        protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            // goUpdated is never set to true in this method. When input 0 gives no data, b
            // therefore falls back to false.
            bool goUpdated = false, b = false;
            if (DA.GetData(0, ref b))
            {
                // A true toggle also sets mToggleActivated, a member of the base class.
                if (b)
                    mToggleActivated = true;
            }
            else
                b = goUpdated;

            // Either the base class's ButtonActivate result or a true toggle starts the work.
            // Otherwise only the prompt message is set and no output is written.
            if (ButtonActivate() || b)
            {
                try
                {
                    // Clearing the message removes the prompt left by earlier solves that did not
                    // run.
                    Message = "";
                    string filename = "", folder = "", etabsFilename = "", message="";
                    string chosen = OnPingDocument().FilePath;
                    if (DA.GetData(1, ref filename))
                    {
                        // The whole IFC file is loaded into a new DatabaseIfc on each run. Without
                        // a file name nothing further happens and the output stays unset.
                        Ifc.DatabaseIfc modelIfc = new Ifc.DatabaseIfc(filename);
                        // The default options are built from the model's ScaleSI. Wired options
                        // from input 2 replace them completely, so that ScaleSI value is not
                        // carried over to them.
                        IfcStructuralAnalysisModel.ConvertFromIfcOptions ifcOptions = new IfcStructuralAnalysisModel.ConvertFromIfcOptions( modelIfc.ScaleSI) { AnalysisMembersOnly = false };
                        {
                            GH.Structure.GH_ConvertFromIfcOptions options = null;
                            if (DA.GetData(2, ref options))
                                ifcOptions = options.Value;
                        }
                        DA.GetData(3, ref etabsFilename);
                        // Success needs both a true return and an empty message. In that case the
                        // report is ggConstruction with nothing appended, because folder stays
                        // empty on every path. Otherwise the message filled in by BakeFromIFC is
                        // output as it stands.
                        if (pelnoVan.BakeFromIFC(modelIfc, true, "", etabsFilename, ifcOptions, ref message) && string.IsNullOrEmpty(message))
                            DA.SetData(0, SolviFen.SolviFen.ggConstruction + (b ? "" : string.IsNullOrEmpty(folder) ? "" : " and bakefrom " + folder));
                        else
                            DA.SetData(0, message);
                    }
                }
                catch (System.Exception e)
                {
                    // Any exception from loading or converting becomes an error message that
                    // includes the stack trace, and the output is left unset for that solve.
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Failed to convert from ifc: " + e.Message + e.StackTrace);
                }
            }
            else
                Message = "Press Go to convert from IFC to Model";
        }

       
    }
        
    /// <summary>
    /// Older form of the convert component with three inputs and no filter string. It inherits the
    /// button captions and the hidden state from ggConvertFromIfc but uses its own GUID.
    /// </summary>
    public class ggConvertFromIfc2_OBSOLETE : ggConvertFromIfc
    {
        public override Guid ComponentGuid { get { return new Guid("7ACBC95C-0597-4A20-B255-A5B315092447"); } }

        public ggConvertFromIfc2_OBSOLETE() : base()
        { }

        /// <summary>
        /// Hidden so that only existing definitions use it, while the toolbar shows the newer
        /// component.
        /// </summary>
        public override Grasshopper.Kernel.GH_Exposure Exposure { get { return Grasshopper.Kernel.GH_Exposure.hidden; } }

        /// <summary>
        /// The input order matches the first three inputs of ggConvertFromIfc, so indices 0 to 2
        /// mean the same in both SolveInstance methods.
        /// </summary>
        protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
        {
            int index = pManager.AddBooleanParameter("ReConvert", "Go?", "Toggle state to reconvert from modified Ifc file to update 3d geometry", Grasshopper.Kernel.GH_ParamAccess.item, false);
            pManager.AddTextParameter("Ifc Filename", "Path", "Filename of Ifc file", Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddGenericParameter("Conversion Options", "O", "Ifc conversion options", Grasshopper.Kernel.GH_ParamAccess.item);
            pManager[2].Optional = true;
        }

        protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Report", "R", "Message from import, failure denoted by Failed", Grasshopper.Kernel.GH_ParamAccess.item);
        }

        protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            // The toggle and button handling match the base component: b is false when input 0 has
            // no data, and a true value sets mToggleActivated.
            bool goUpdated = false, b = false;
            if (DA.GetData(0, ref b))
            {
                if (b)
                    mToggleActivated = true;
            }
            else
                b = goUpdated;

            if (ButtonActivate() || b)
            {
                try
                {
                    Message = "";
                    string filename = "", etabsFilename="", message="";
                    string chosen = OnPingDocument().FilePath;
                    if (DA.GetData(1, ref filename))
                    {
                        // The model is loaded and the options are defaulted or replaced exactly as
                        // in the base component.
                        ZenviNia.Ifc.DatabaseIfc modelIfc = new Ifc.DatabaseIfc(filename);
                        IfcStructuralAnalysisModel.ConvertFromIfcOptions ifcOptions = new IfcStructuralAnalysisModel.ConvertFromIfcOptions( modelIfc.ScaleSI) { AnalysisMembersOnly = false };
                        {
                            GH.Structure.GH_ConvertFromIfcOptions options = null;
                            if (DA.GetData(2, ref options))
                                ifcOptions = options.Value;
                        }
                        // An empty string is passed where the newer component passes its filter
                        // string, so no filter string applies here.
                        if (pelnoVan.BakeFromIFC(modelIfc, true, "", "", ifcOptions, ref message) && string.IsNullOrEmpty(message))
                            DA.SetData(0, SolviFen.SolviFen.ggConstruction + (goUpdated ? "" : " and bakefrom " + etabsFilename));
                        else
                            DA.SetData(0, message);
                    }
                }
                catch (System.Exception e)
                {
                    // Exceptions are reported the same way as in the base component, with message
                    // and stack trace.
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Failed to convert from ifc: " + e.Message + e.StackTrace);
                }
            }
            else 
                Message = "Press Go to convert from IFC to Model";
        }


    }
}

/*
 * Keeps a list of structural analysis models keyed by id, with one active model, and exposes
 * static calls that act on it. These calls read models from analysis files, a live COM session or
 * IFC data, write models to IFC, bake them into the Rhino document, and allocate or release nodes,
 * points and constraints. initStructs must run before any call that touches groups or activeGroup,
 * since both start as null. Import, export and conversion calls check the licence first and throw
 * or return false when it is not valid.
 */
using System ;
using System.Linq ;

using System.Collections.Generic ;
using System.Windows.Forms ;

using Rhino;
using Rhino.Geometry ;
using Rhino.Collections ;

using alveLor;

using ZenviNia.Structure;
using ZenviNia.Structure.Elements;
using ZenviNia.Structure.Props;
using ZenviNia.Structure.StructLists;
using ZenviNia.Structure.StructLoads;
using ZenviNia.Ifc;
using sc = ZenviNia.Structure.StructNodeAttributes ;
using ZenviNia.Structure.SAP;
using CSiAPIv1;
using Grasshopper.Kernel.Types;
using zalteZa;
using Grasshopper.Rhinoceros.Model;
using Rhino.Render;
using System.Security.Policy;
using Licensing;
namespace ZenviNia {
  public partial class pelnoVan {
    /// <summary>
    /// Models tracked by id, null until initStructs runs; changeDatabase adds to it and
    /// closeDatabase removes from it.
    /// </summary>
    internal static List<StructureAnalysisModel> groups = null ;
    /// <summary>
    /// Model that nearly every static call here reads from or writes to; changeDatabase and
    /// initStructs set it.
    /// </summary>
    internal static StructureAnalysisModel activeGroup = null ;

    private static bool bCheck = false ;
    private static double mCheckDaysRemain ;
    private static LicenseLevel mCheckedLevel ;
    /// <summary>
    /// Units given to each model that changeDatabase creates for an id it does not already hold.
    /// </summary>
    private static StructureAnalysisModel.UNITS defaultSet = StructureAnalysisModel.UNITS.kN_m_C;
    /// <summary>
    /// Shows the current licence level in a message box unless the suppress-licence option is on,
    /// and sets bCheck to false before doing so.
    /// </summary>
    private static void genericLicenseCheck() {
      bool bOne = false ;
      bCheck = bOne ;
      if (!OptionsHost.Current.Options.bSuppressLicense)
        MessageBox.Show( "License Level is " + LicenseSettings.licenseOptionsString + ".", caption: "welreLix License.", buttons: MessageBoxButtons.OK );
    }
    /// <summary>
    /// Reads and writes the same option that decides whether genericLicenseCheck shows its message
    /// box.
    /// </summary>
    public static bool LicenseSuppression {
      get { return OptionsHost.Current.Options.bSuppressLicense ; }
      set { OptionsHost.Current.Options.bSuppressLicense = value ; }
    }
    /// <summary>
    /// Finds the model by a linear search over groups and makes the first match active. When no
    /// model has the id, a new virtual model with the default units and that id is created, added
    /// to groups and made active, so later calls always have a model. Requires groups to be
    /// non-null.
    /// </summary>
    public static void changeDatabase(UInt64 id) {
      for(int i = 0 ; i < groups.Count ; ++i ) {
        if ( groups[i].mModelId == id ) {
          activeGroup = groups[i] ;
          return;
        }
      }
      activeGroup = new StructureAnalysisModel() ;
      activeGroup.IsVirtual = true ;
      activeGroup.mUnits = defaultSet ;
      activeGroup.mModelId = id ;
      groups.Add( activeGroup ) ;
    }
    /// <summary>
    /// Sets up the group list and, when no group is active yet, makes group 0 active.
    /// </summary>
    internal static void initStructs() {
      // Checking each field on its own lets repeated calls keep an existing list and active model.
      if (groups == null)
        groups = new List<StructureAnalysisModel>() ;
      if (activeGroup == null)
        changeDatabase(0) ;
    }
    /// <summary>
    /// Resets the matching model's data against the active Rhino document before removing it from
    /// groups. An id that is not in groups does nothing.
    /// </summary>
    public static void closeDatabase(UInt64 id) {
      var doc = Rhino.RhinoDoc.ActiveDoc;
      for(int i = 0 ; i < groups.Count ; ++i ) {
        if ( groups[i].mModelId == id ) {
          groups[i].resetModelData(doc, false );
          groups.RemoveAt(i) ;
          return ;
        }
      }
    }
    /// <summary>
    /// Throws when the design licence level is not VALID, and every extract, export and convert call
    /// starts with it.
    /// </summary>
    private static void licenseLevelCheckDesign() {
      string sMessage = "" ;
      var lcheck = LicenseValidator.Current.Validate( ref sMessage ) ;
      if (lcheck != LicenseValidator.VALIDATE.VALID ) {
        if (bCheck)
          genericLicenseCheck() ;
        throw new Exception( sMessage + " Not licensed for GxSAP bridge: " + LicenseSettings.licenseOptionsString );
      }
    }
    /// <summary>
    /// Works like licenseLevelCheckDesign but validates the analysis licence and uses its own
    /// message in the exception.
    /// </summary>
    private static void licenseLevelCheckView() {
      string sMessage = "" ;
      var lcheck = LicenseValidator.Current.ValidateAnalysis( ref sMessage ) ;
      if (lcheck != LicenseValidator.VALIDATE.VALID ) {
        if (bCheck)
          genericLicenseCheck() ;
        throw new Exception( sMessage + " Not licensed for GxSAP analysis bridge: " + LicenseSettings.licenseOptionsString );
      }
    }
    /// <summary>
    /// Returns one plane per index, in the same order. A frame that is not a StructElem gives
    /// Plane.Unset, so the result always has the same count as the input.
    /// </summary>
    public static List<Plane> getOrientations(List<int> elements) {
      List<Plane> list = new List<Plane>(elements.Count) ;
      for (int i=0 ; i < elements.Count ; ++i ) {
        var el = activeGroup.mData.mFrames[elements[i]] ;
        var elem = el as StructElem ;
        Plane pl = Plane.Unset ;
        if (elem != null )
          pl = elem.OrientationPlane() ;
        list.Add( pl );
      }
      return list ;
    }
    /// <summary>
    /// Fills the caller's lists from the active model without a licence check.
    /// </summary>
    public static List<List<string>> ModelDecompose(List<StructNode> nodes, List<IStructBeam> linElems, List<SAPArea> finElems, List<StructMaterial> mats
      , List<StructPropSec> sps, List<Struct2DProp> aps, List<StructList> lists, List<SAPLoadPattern> patterns, List<SAPLoadCase> tasks, List<StructLoadCaseCombination> combinations) {
      return activeGroup.Decompose( nodes, linElems, finElems, mats, sps, aps, lists, patterns, tasks, combinations ) ;
    }
    public static void extractModel(string filePath, string appPath, bool append, List<StructNode> nodes, List<IStructBeam> linElems, List<SAPArea> finElems, List<StructMaterial> mats
      , List<StructPropSec> sps, List<Struct2DProp> aps, List<StructList> lists, List<SAPLoadPattern> patterns, List<SAPLoadCase> tasks, List<StructLoadCaseCombination> combinations, List<string> errorMessages) {
      licenseLevelCheckDesign() ;
      // With append false, the model is a new one that is never added to groups, so only the lists
      // filled by Decompose keep its contents.
      StructureAnalysisModel model = append ? activeGroup : new StructureAnalysisModel() ;
      if (!string.IsNullOrEmpty(appPath))
        model.mApplicationPath = appPath ;
      // The extension test ignores case, so ".$2K" also goes to the text reader. Every other
      // extension goes through ImportSap, which adds its messages to errorMessages.
      if (string.Compare(System.IO.Path.GetExtension(filePath), ".$2k", true) == 0 )
        model.readTextModel( filePath );
      else
        model.ImportSap( StructObj.STATUS.ACTIVE, filePath, new ImportOptions(), errorMessages );
      model.Decompose( nodes, linElems, finElems, mats, sps, aps, lists, patterns, tasks, combinations );
    }
    /// <summary>
    /// Reads from a running application session instead of a file, always into a new model, then
    /// fills the output lists.
    /// </summary>
    public static void extractModelCOM(List<StructNode> nodes, List<IStructBeam> linElems, List<SAPArea> finElems, List<StructMaterial> mats
      , List<StructPropSec> sps, List<Struct2DProp> aps, List<StructList> lists, List<SAPLoadPattern> patterns, List<SAPLoadCase> tasks, List<StructLoadCaseCombination> combinations, List<string> errorMessages) {
      licenseLevelCheckDesign() ;
      StructureAnalysisModel model = new StructureAnalysisModel() ;
      model.SapModel_Setup( StructObj.STATUS.ACTIVE, new ImportOptions(), errorMessages ) ;

      model.Decompose( nodes, linElems, finElems, mats, sps, aps, lists, patterns, tasks, combinations ) ;
    }
    public static StructNode RetrieveNode(int index) {
      return activeGroup.mData.mJoints[index] ;
    }
    /// <summary>
    /// Converts the active model with default conversion options and returns the database without
    /// writing it.
    /// </summary>
    public static DatabaseIfc ExportToIFC(ModelView modelView) {
      licenseLevelCheckDesign() ;
      return activeGroup.convertToIfc(modelView, new StructureAnalysisModel.ConvertToIfcOptions()) ;
    }
    public static bool ExportToIFC(ModelView modelView, string path, StructureAnalysisModel.ConvertToIfcOptions options) {
      licenseLevelCheckDesign() ;
      var db = activeGroup.convertToIfc(modelView, options) ;
      // An empty path asks the user through a save dialog, and a second empty result, for example
      // after a cancel, returns false before anything is written.
      if ( string.IsNullOrEmpty(path) )
        path = UtilityIFC.SeekSavePath();
      if ( string.IsNullOrEmpty(path) )
        return false;
      return db.WriteFile(path);
    }
    /// <summary>
    /// Imports the source file into a new model marked for conversion, leaving groups and the
    /// active model untouched. Returns the written path, or an empty string when no path is chosen
    /// or the write fails.
    /// </summary>
    public static string ExportToIFC(ModelView modelView, string sourceFile, string outputPath, StructureAnalysisModel.ConvertToIfcOptions options) {
      licenseLevelCheckDesign();
      StructureAnalysisModel model = new StructureAnalysisModel() ;
      System.Collections.Generic.List<string> errorMessages = new System.Collections.Generic.List<string>(); ;
      ImportOptions importOptions = new ImportOptions() { ImportForConversion = true } ;

      model.ImportSap( StructObj.STATUS.ACTIVE, sourceFile, importOptions, errorMessages ) ;
      var db = model.convertToIfc( modelView, options);
      if (string.IsNullOrEmpty(outputPath))
        outputPath = UtilityIFC.SeekSavePath();
      if (string.IsNullOrEmpty(outputPath))
        return "";
      if (db.WriteFile(outputPath))
        return outputPath;
      return "" ;
    }
    public static bool ConvertFromIFC(DatabaseIfc db, bool append, IfcStructuralAnalysisModel.ConvertFromIfcOptions options, ref string log) {
      licenseLevelCheckDesign() ;
      if (LicenseValidator.Current.Validate( ref log ) != LicenseValidator.VALIDATE.VALID)
        return false ;
      // With append true the IFC content is extracted into the active model; otherwise it goes
      // into a new model that is not added to groups.
      StructureAnalysisModel model = append ? activeGroup : new StructureAnalysisModel() ;
      model.mUnitScale = 0.001 ;
      // The context must be an IfcProject; any other context logs a message and returns false with
      // nothing extracted.
      IfcProject project = db.Context as IfcProject ;
      if (project == null) {
        log = "Project not found in Ifc file" ;
        return false ;
      }
      project.extractStructureAnalysis( model, options ) ;
      model.Info.Title = project.Name ;
      model.Info.SubTitle = project.LongName ;

      return true ;
    }
    /// <summary>
    /// Goes ahead when either the normal or the quiet licence check passes. The model is either new
    /// or built from the active model, and it is baked into a document at savePath using
    /// templatePath.
    /// </summary>
    public static bool BakeFromIFC(DatabaseIfc db, bool independent, string savePath, string templatePath, IfcStructuralAnalysisModel.ConvertFromIfcOptions options, ref string log) {
      if (LicenseValidator.Current.Validate( ref log ) != LicenseValidator.VALIDATE.VALID && LicenseValidator.Current.ValidateQuiet() != LicenseValidator.VALIDATE.VALID)
        return false ;
      string errorMessage = "" ;
      StructureAnalysisModel model = independent ? new StructureAnalysisModel() : new StructureAnalysisModel( activeGroup ) ;
      model.mUnitScale = 0.001 ;
      IfcProject project = db.Context as IfcProject ;
      if (project == null) {
        log = "Project not found in Ifc file" ;
        return false ;
      }

      bool bConvert = false ;
      // Only a conversion-based length unit named "foot" or "inch", in any case, switches the
      // baked model to kip_ft_F; a metre-based file keeps the units the model was built with.
      IfcUnitAssignment units = db.Context.UnitsInContext ;
      if (units != null) {
        IfcConversionBasedUnit u = units[IfcUnitEnum.LENGTHUNIT] as IfcConversionBasedUnit ;
        if (u != null) {
          if (string.Compare(u.Name, "foot", true) == 0 || string.Compare(u.Name, "inch", true) == 0)
            bConvert = true ;
        }
      }

      project.extractStructureAnalysis( model, options ) ;
      model.Info.Title = project.Name ;
      model.Info.SubTitle = project.LongName ;
      
      StructureAnalysisModel.BakeOptions bakeOptions = new StructureAnalysisModel.BakeOptions() ;

      bakeOptions.DocumentPath = savePath ;
      bakeOptions.TemplatePath = templatePath ;
      if (bConvert)
        model.mUnits = StructureAnalysisModel.UNITS.kip_ft_F ;
      return model.bakeVirtual(bakeOptions, ref errorMessage) ;
    }
    /// <summary>
    /// Bakes the active model and saves it to options.DocumentPath only when SaveModelOnBake is
    /// set, and only after the bake returns. Any exception is logged and gives false, so a save is
    /// never tried after a failed bake.
    /// </summary>
    public static bool bakeVirtual(StructureAnalysisModel.BakeOptions options, ref string errorMessage) {
      valleBex.printMessage("Bake: virtual model started") ;
      try { 
        bool bRet = activeGroup.bakeVirtual(options, ref errorMessage) ;
        if (options.SaveModelOnBake)
          activeGroup.SaveModel(options.DocumentPath) ;
        return bRet;
      } catch(Exception e) {
        valleBex.printMessage("Bake: virtual model error: " + e.Message) ;
      }
      return false ;
    }
    public static void deleteRhinoStructureElement(RhinoDoc doc, Guid uuid) {
      activeGroup.mData.DeleteRhinoObject(doc, uuid) ;
    }
    public static void releaseNode(int id) {
      releaseNode(activeGroup, id) ;
    }
    /// <summary>
    /// The joint is removed only if RemoveJointIfUnused decides it is unused. An index that throws
    /// on lookup is logged rather than passed to the caller.
    /// </summary>
    public static void releaseNode(StructureAnalysisModel model, int id) {
      try {
        var obj = model.mData.mJoints[id] ;
        if (obj != null)
          model.mData.RemoveJointIfUnused(obj) ;
      } catch(Exception e) {
        valleBex.printMessage("Unable to release node: " + id.ToString() + " : " + e.Message + " : " + e.StackTrace) ;
      }
    }

    /// <summary>
    /// Builds a new SAPNode from the stored joint when one has this ID, otherwise from the given
    /// node, so the stored joint itself is never returned.
    /// </summary>
    public static IStructNode duplicateNode(IStructNode node) {
      var obj = activeGroup.mData.mJoints[node.ID] ;
      if (obj == null)
        return new SAPNode(node) ;
      return new SAPNode(obj);
    }
    /// <summary>
    /// Sets up layers once per model before the first bake. A joint missing from the active model
    /// is created from the input and added, and its point is always overwritten with the input
    /// point before baking. Returns the Guid of the baked object.
    /// </summary>
    public static Guid bakeNode(RhinoDoc rhinoDoc, IStructNode node) {
      if (!StructureModel.mLayers.initialized)
        StructureModel.mLayers.SetupLayers(rhinoDoc, activeGroup, true, false) ;
      var obj = activeGroup.mData.mJoints[node.ID] ;
      if (obj == null) {
        obj = new SAPNode(node) ;
        activeGroup.mData.AddJoint(obj) ;
      }
      obj.Point = node.Point ;
      obj.bimBake(rhinoDoc) ;
      return obj.Guid ;
    }
    public static IStructNode Node(int index) {
      return activeGroup.mData.mJoints[index] ;
    }
    /// <summary>
    /// A single try covers the whole loop, so an exception stops the ids that follow it from being
    /// deleted.
    /// </summary>
    public static void releaseConstraint(List<int> ids) {
      try {
        foreach (int id in ids)
          activeGroup.mData.mConstraints.lockable_physdeleteByID(id, false);
      } catch (Exception e) {
        valleBex.printMessage("Unable to release constraint: " + e.Message + ": " + e.StackTrace) ;
      }
    }
    public static void releaseConstraint(int id) {
      try {
        activeGroup.mData.mConstraints.lockable_physdeleteByID(id, false);
      } catch (Exception e) {
        valleBex.printMessage("Unable to release constraint: " + id.ToString() + ": " + e.Message + ": " + e.StackTrace) ;
      }
    }
    public static IStructFiniteElement FE(int index) { return activeGroup.mData.mSAPAreas[index] ; }
    public static StructNode allocateNode(Point3d pt, StructNodeAttributes atts, int loID, double tol, bool scaleToSI = false) {
      return allocateNode(pt, atts, Plane.Unset, loID, 0, tol, scaleToSI) ;
    }
    /// <summary>
    /// The point is copied and, when scaleToSI is set, scaled from CAD units; an invalid point
    /// becomes the origin. An id below 1 becomes 1 (loID 0 gives 1, loID 7 stays 7).
    /// </summary>
    public static StructNode allocateNode(Point3d pt, StructNodeAttributes atts, Plane localAxis, int loID, int merge, double tol, bool scaleToSI) {
      StructureAnalysisModel model = activeGroup ;
      Point3d ip = pt.IsValid ? new Point3d(pt.X, pt.Y, pt.Z) * (scaleToSI ? SolviFen.SolviFen.mScaleFromCAD : 1) : new Point3d();

      int id = Math.Max(1, loID) ;
      bool bUnique = false ;
      double mapTol = 0.0005;
      // A negative tol passes -1 as the merge tolerance and later sets mAutoMesh. A tol within
      // 0.000001 of zero falls back to 0.0005. Any other tol is used as given, scaled like the
      // point when scaleToSI is set; for example tol 0.01 without scaling gives 0.01.
      if (tol < 0)
        mapTol = -1 ;
      else if (Math.Abs(tol) > 0.000001)
        mapTol = tol * (scaleToSI ? SolviFen.SolviFen.mScaleFromCAD : 1) ;

      var pObject = model.mData.GetOrCreateJoint(ip, ref id, mapTol, out bUnique );

      // The result is cast with 'as', so a lookup that does not return a SAPNode gives null
      // and the next line throws.
      SAPNode pointObject = pObject as SAPNode ;
      // Counts how many times this call has handed out the joint, including when an existing joint
      // is matched again.
      pointObject.mIndex++ ;
      if (atts != null)
        pointObject.ApplyAttributes( atts ) ;
      // With extra information on, ID 12 and attribute name "A" give "#12: A". Otherwise "A" is
      // used as is, unless a different joint already has that name, which gives "12: A"; with no
      // name the joint is named "12".
      if (model.SaveExtraInformation)
        pointObject.Name = "#" + pointObject.ID.ToString() + (atts != null && !string.IsNullOrEmpty(atts.Name) ? ": " + atts.Name : "");
      else {
        if (atts != null && !string.IsNullOrEmpty(atts.Name)) {
          var n = model.mData.mJoints.getByName(atts.Name) ;
          if (n != null && n != pointObject)
            pointObject.Name = pointObject.ID.ToString() + ": " + atts.Name ;
          else
            pointObject.Name = atts.Name;
        } else
          pointObject.Name = pointObject.ID.ToString();
      }
      if (localAxis.IsValid)
        pointObject.mLocalPlane = localAxis ;
      pointObject.mMergeNumber = merge ;
      pointObject.mAutoMesh = (tol < 0) ;
      return pointObject;
    }
    /// <summary>
    /// Removes the node only when no element and no constraint refers to it; any exception from the
    /// lookup or removal is logged.
    /// </summary>
    public static void releasePoint(int id) {
      try {
        var node = activeGroup.mData.mNodes[id] ;
        if (node != null ) {
          if (node.mElementIds.Count == 0 && node.mConstraintIds.Count == 0) {
            activeGroup.mData.RemoveNode(node, false) ;
          }
        }
      } catch (Exception e) {
        valleBex.printMessage("Unable to release point: " + id.ToString() + " : " + e.Message + " : " + e.StackTrace) ;
      }
    }
    private static void releasePoint(StructNode node) {
      try {
        var nd = node as StructNode ;
        if (nd != null && nd.mElementIds.Count == 0 && nd.mConstraintIds.Count == 0)
          activeGroup.mData.RemoveNode(nd, false);
      } catch (Exception e) {
        valleBex.printMessage("Unable to releasePoint: " + (node == null ? "null" : node.ID.ToString()) + " : " + e.Message + " : " + e.StackTrace) ;
      }
    }
    public static IStructNode duplicatePoint(IStructNode node) {
      var obj = activeGroup.mData.mNodes[node.ID] ;
      if (obj == null)
        return new StructNode(node) ;
      return new StructNode(obj);
    }
    /// <summary>
    /// Unlike bakeNode, this works on the node list rather than the joint list, and the point is
    /// updated before the layers are set up.
    /// </summary>
    public static Guid bakePoint(RhinoDoc rhinoDoc, IStructNode node) {
      var obj = activeGroup.mData.mNodes[node.ID] ;
      if (obj == null) {
        obj = new StructNode(node) ;
        activeGroup.mData.AddNode(obj) ;
      }
      obj.Point = node.Point;
      if (!StructureModel.mLayers.initialized)
        StructureModel.mLayers.SetupLayers(rhinoDoc, activeGroup, true, false) ;
      obj.bimBake(rhinoDoc) ;
      return obj.Guid ;
    }
    /// <summary>
    /// An invalid point becomes the origin. The point is then always transformed by the CAD
    /// transform rather than scaled, and the tolerance is passed on unchanged.
    /// </summary>
    public static IStructNode allocatePoint(Point3d pt, StructNodeAttributes atts, int loID, double tol) {
      Point3d ip = default(Point3d) ;
      if (pt.IsValid) {
        double x = pt.X, y = pt.Y, z = pt.Z ;
        ip = new Point3d(x, y, z);
      }
      ip.Transform(SolviFen.SolviFen.mXformFromCAD) ;
      int id = Math.Max(1, loID) ;
      bool bUnique = false ;
      var pObject = activeGroup.mData.GetOrCreateNode(ip, ref id, tol, out bUnique ) ;
      pObject.ApplyAttributes(atts) ;
      return pObject;
    }
    /// <summary>
    /// Forwards every argument, in the same order, to allocateSAPFrame.
    /// </summary>
    public static SAPFrame allocateBeam(StructElem.StructCurveElemAtts atts, int prop, int nodeIDOne, int nodeIDTwo, Point3d nPt1, Point3d nPt2, Curve cl, int nodeIDOrient, Point3d ptOrient, double angle) {
      return allocateSAPFrame(atts, prop, nodeIDOne, nodeIDTwo, nPt1, nPt2, cl, nodeIDOrient, ptOrient, angle);
    }
  }
}

/*
 * Builds one shell material layer, the type aliased as e, from a name, thickness, offset, type,
 * integration point count, material, angle, directional flag and three directional behaviours. It
 * outputs the layer wrapped as GH_ShellMaterialLayer, the item type that ggCreateProp2dLayers
 * takes as a list. Name, thickness, offset and material are required, and the other inputs fall
 * back to their defaults. Thickness and offset are scaled by mScaleFromCAD, while angle and
 * integration points pass through unchanged.
 */
using System;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Structure;
using ZenviNia.SolviFen;
using e = ZenviNia.Structure.SAP.SapShellMaterialLayer;

namespace ZenviNia.GH.Structure
{
  public class ggCreateShellPropLayer : ggCreateProp2dAbstract
  {
    public ggCreateShellPropLayer() : base(@"ganit_" + "Shell Layer Property", "Layer", @"Ganit_" + "Shell Layer Property") { }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddTextParameter("Layer [name]", "name", "Layer ID", GH_ParamAccess.item);
      pManager.AddNumberParameter("Thickness [thickness]", "thickness", "Layer Thickness", GH_ParamAccess.item);
      pManager.AddNumberParameter("Offset [offset]", "offset", "Offset from Middle in Geometric Units", GH_ParamAccess.item);
      // Type, S11, S22 and S12 are integers offered as named values from the e.ShellType and
      // e.MaterialBehaviour names. The three S inputs default to 1.
      string[] smodtypes = Enum.GetNames(typeof(e.ShellType));
      pManager.AddIntegerParameter("Type", "Type", @"Type: " + ggGHBasic.createOptionString(smodtypes), GH_ParamAccess.item, 0);
      ggGHBasic.AddNamedValues(pManager[3] as Grasshopper.Kernel.Parameters.Param_Integer, smodtypes);
      pManager.AddIntegerParameter("Number of Integration Points", "nip", "Number of Integration Points in the Layer [default=2]", GH_ParamAccess.item, 2);
      pManager.AddGenericParameter("Material", "Material", "Shell Layer Material", GH_ParamAccess.item);
      pManager.AddNumberParameter("Material Angle [angle]", "angle", "Material Orientation: Material Property Direction is the first direction of the layer's in-plane coordinate system rotated about the 3-axis. [default=0] ", GH_ParamAccess.item, 0);
      pManager.AddBooleanParameter("Directional [directional]", "directional", "Directional Layer [default = True]", GH_ParamAccess.item, true);
      smodtypes = Enum.GetNames(typeof(e.MaterialBehaviour));
      pManager.AddIntegerParameter("S11", "S11", @"S11 Directional Behaviour: " + ggGHBasic.createOptionString(smodtypes), GH_ParamAccess.item, 1);
      ggGHBasic.AddNamedValues(pManager[8] as Grasshopper.Kernel.Parameters.Param_Integer, smodtypes);
      pManager.AddIntegerParameter("S22", "S22", @"S22 Directional Behaviour: " + ggGHBasic.createOptionString(smodtypes), GH_ParamAccess.item, 1);
      ggGHBasic.AddNamedValues(pManager[9] as Grasshopper.Kernel.Parameters.Param_Integer, smodtypes);
      pManager.AddIntegerParameter("S12", "S12", @"S12 Shear Directional Behaviour: " + ggGHBasic.createOptionString(smodtypes), GH_ParamAccess.item, 1);
      ggGHBasic.AddNamedValues(pManager[10] as Grasshopper.Kernel.Parameters.Param_Integer, smodtypes);
    }
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      try
      {
        string name = "";
        bool test = DA.GetData(0, ref name);
        if (!test) return;
        double thickness = 0, offset = 0;
        // Both thickness and offset must be read. The && stops at the first one missing, and the
        // solve returns without output.
        if (!(DA.GetData(1, ref thickness) && DA.GetData(2, ref offset)))
          return;

        int iType = 0;
        int nip = 0;
        // iType sets the layer's type, then is reused for the S11, S22 and S12 reads.
        DA.GetData(3, ref iType);
        IGH_Goo ob = null;
        // Material at input 5 is read before nip at input 4 because the layer constructor needs
        // the material name.
        if (!DA.GetData(5, ref ob))
          return;
        string matname = "";
        GH_StructMaterial matGoo = ob as GH_StructMaterial;
        // Only the material name reaches the layer, whether it comes from a GH_StructMaterial or
        // from a string cast.
        if (matGoo != null)
        {
          matname = matGoo.Value.Name;
        }
        else
        {
          if (!ob.CastTo(out matname))
          {
            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Input GH_StructMaterial not recognised");
            return;
          }
        }
        double scale = SolviFen.SolviFen.mScaleFromCAD;
        // The constructor takes offset before thickness, the reverse of the input order. With a
        // scale of 0.001, thickness 200 and offset -100 become 0.2 and -0.1.
        e l = new e(name, offset * scale, thickness * scale, matname) { Type = (e.ShellType)iType };
        // nip, angle and directional overwrite the layer's values only when read. Since these
        // inputs carry defaults of 2, 0 and true, they are normally read.
        if (DA.GetData(4, ref nip))
          l.NumIntegrationPoints = nip;
        double angle = 0;
        if (DA.GetData(6, ref angle))
          l.MaterialAngle = angle;
        bool directional = true;
        if (DA.GetData(7, ref directional))
          l.Directional = directional;
        // iType still holds the type value at this point. If input 8 is not read, S11 is left as
        // constructed, because the assignment sits inside the if.
        if (DA.GetData(8, ref iType))
        {
          try
          {
            l.S11 = (e.MaterialBehaviour)iType;
          }
          catch (Exception)
          { }
        }
        if (DA.GetData(9, ref iType))
        {
          try
          {
            l.S22 = (e.MaterialBehaviour)iType;
          }
          catch (Exception)
          { }
        }
        if (DA.GetData(10, ref iType))
        {
          try
          {
            l.S12 = (e.MaterialBehaviour)iType;
          }
          catch (Exception)
          { }
        }
        DA.SetData(0, new GH_ShellMaterialLayer(l));
      }
      catch (Exception ex)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, ex.Message + @" >> " + ex.StackTrace);
      }


    }
    /// <summary>
    /// The single output at index 0 carries the layer set in SolveInstance.
    /// </summary>
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddGenericParameter("Shell Material Layer [ShellLayer]", "ShellLayer", "SAP Compatible Shell Wall or Floor Material Layer", GH_ParamAccess.item);
    }
    public override Guid ComponentGuid => new Guid(@"801cb2f9-7266-4cef-a0f7-ee930bfe8dcd");
  }
}

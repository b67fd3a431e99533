/*
 * Defines two components that build a single-material SAPShell from a name, a thickness and a
 * material, plus an optional type, reinforcement, flag, secondary value, colour and modifiers.
 * Both read the required inputs in order and accept the material either as a GH_StructMaterial or
 * as anything that casts to a name string. Both reject the layered nonlinear type, scale lengths
 * by SolviFen.mScaleFromCAD, build the SAPShell, add the pelnoVan.allocate2dProp result to
 * mExistData and output the wrapped property. ggCreatePropShell also attaches optional shell
 * design data, while ggCreateProp2d_OBSOLETE is hidden and labels inputs 5 and 6 differently.
 */
using System;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Structure;
using ZenviNia.Structure.SAP;
using ZenviNia.SolviFen;

namespace ZenviNia.GH.Structure
{
    public class ggCreatePropShell : ggCreateProp2dAbstract
    {
      public ggCreatePropShell() : base(@"g_ER2k18_" + "Property 2D" + "Shell", "PropShell", @"ER2k18_" + "Property 2D" + "Shell") { }

      protected override void RegisterInputParams(GH_InputParamManager pManager)
      {
        pManager.AddTextParameter("Name", "Name", "Create valid Name", GH_ParamAccess.item);
        pManager.AddNumberParameter("Thickness [t]", "t", "Shell Thickness in Geometric Units", GH_ParamAccess.item);
        pManager.AddGenericParameter("Material [M]", "Material", "SAP Compatible Material Property", GH_ParamAccess.item);

        // The ShellType enum names serve both as the option text in the description and as named
        // values on this integer input, which defaults to 0.
        string[] smodtypes = Enum.GetNames(typeof(ShellType)); ;
        pManager.AddIntegerParameter("Type", "Type", "Type: " + ggGHBasic.createOptionString(smodtypes), GH_ParamAccess.item, 0);
        ggGHBasic.AddNamedValues(pManager[3] as Grasshopper.Kernel.Parameters.Param_Integer, smodtypes);
        pManager[3].Optional = true;

        pManager.AddNumberParameter("Reinforcement [r]", "r", "Steel Ratio for Reinforced Shells", GH_ParamAccess.item, 0);
        pManager.AddBooleanParameter("Modifiers [mod]", "mod", "Property Modifiers to adapt Stiffness", GH_ParamAccess.item, true);
        pManager.AddNumberParameter("Drilling Stiffness [d]", "d", "Drilling Stiffness", GH_ParamAccess.item);
        pManager.AddGenericParameter("Display Colour [cl]", "cl", "Interface Display Colour", GH_ParamAccess.item);
        pManager.AddGenericParameter("Prop. Modifiers [pm]", "pm", "Shell Property Modifiers", GH_ParamAccess.item);
        pManager.AddGenericParameter("Shell Design", "rein", "Shell Design or Cover Data", GH_ParamAccess.item);
        // Inputs 0 to 2 are required, and 3, 4 and 5 carry defaults. Inputs 6 to 9 may be unwired,
        // in which case SolveInstance keeps its local starting values.
        pManager[6].Optional = true;
        pManager[7].Optional = true;
        pManager[8].Optional = true;
        pManager[9].Optional = true;
      }
      protected override void SolveInstance(IGH_DataAccess DA)
      {
        try
        {
          // index walks inputs 0 to 3 in registration order, but the reads after Type use fixed
          // indices 4 to 9. Inserting an input before Type therefore means updating both.
          int index = 0;
          int num = 1;
          string name = "";
          if (!DA.GetData(index++, ref name)) return;

          int num2 = 0;
          double value = 0;
          if (!DA.GetData(index++, ref value)) return;

          IGH_Goo ob = null;
          if (!DA.GetData(index++, ref ob)) return;

          string matname = "";
          // A GH_StructMaterial supplies the full material object. Any other goo must cast to a
          // string, which is taken as a material name and later passed to the name-only SAPShell
          // constructor.
          GH_StructMaterial matGoo = ob as GH_StructMaterial;
          if (matGoo != null)
          { 
            matname = matGoo.Value.Name;
          }
          else
          {
            if(!ob.CastTo(out matname))
            {
              AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Input GH_StructMaterial not recognised");
              return;
            }
            StructMaterial mat = new StructMaterial(0, matname);
          }

          ShellType type = ShellType.ShellThin;
          // When Type is read, the integer is cast to ShellType. Otherwise type stays ShellThin.
          if (DA.GetData(index++, ref num2))
          {
            try
            {
              type = (ShellType)num2;
            }
            catch (Exception)
            { }
          }
          // Layered nonlinear shells come from a list of layers, which this component has no input
          // for, so it outputs nothing for that type.
          if (type==ShellType.ShellLayeredNonlinear)
          {
            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Layer Shells should use Create Shell Property by Layer component");
            return;
          }
          double num4 = 0;
          DA.GetData(4, ref num4);
          bool flag = false;
          DA.GetData(5, ref flag);
          // The drilling value starts as the thickness input. When d is unwired, it equals t, and
          // both values are then scaled the same way.
          double val = value;
          DA.GetData(6, ref val);
          System.Drawing.Color color = System.Drawing.Color.Empty;
          GH_Colour gh_Color = null;
          if (DA.GetData(7, ref gh_Color))
            color = gh_Color.Value;
          SAPShell.PROP_SHELL_MOD pROP_SHELL_MOD = null;
          GH_ShellPropMod gh_pmod = null;
          if (DA.GetData(8, ref gh_pmod))
            pROP_SHELL_MOD = gh_pmod.Value;
          SAPShell s;
          // Thickness and drilling value are both multiplied by mScaleFromCAD. For example, t =
          // 200 with a scale of 0.001 passes 0.2.
          if(matGoo != null)
            s = new SAPShell(name, type, flag, matGoo.Value, num4, value * SolviFen.SolviFen.mScaleFromCAD, val * SolviFen.SolviFen.mScaleFromCAD, color, pROP_SHELL_MOD);
          else
            s = new SAPShell(0, name, type, flag, matname, num4, value * SolviFen.SolviFen.mScaleFromCAD, val * SolviFen.SolviFen.mScaleFromCAD, color, pROP_SHELL_MOD);
          GH_ShellDesign covdata = null;
          // Shell design data is assigned to the created property after construction, and only
          // when input 9 is wired.
          if(DA.GetData(9, ref covdata))
            s.mShellDesign = covdata.Value;
          // The property is allocated with the constant num of 1, and the result is added to
          // mExistData before the output is set.
          mExistData.Add(pelnoVan.allocate2dProp(s, num));
          GH_Struct2dProp gH_Struct2dProp = new GH_Struct2dProp(s);
          DA.SetData(0, gH_Struct2dProp);
        }
        catch (Exception ex)
        {
          // Any exception ends the solve as an error on the component, carrying its message and
          // stack trace, instead of propagating.
          AddRuntimeMessage(GH_RuntimeMessageLevel.Error, ex.Message + " >> " + ex.StackTrace);
        }

      }
      /// <summary>
      /// Grasshopper identifies the component by this Guid in saved definitions, so changing it
      /// stops existing files from finding it.
      /// </summary>
      public override Guid ComponentGuid => new Guid(@"701fae36-11ff-4f04-a77b-9e83cc83395d");
    }
    /// <summary>
    /// Follows the same flow as ggCreatePropShell but has no shell design input. Inputs 5 and 6 are
    /// read as mem and phi and go into the same constructor positions as flag and the drilling
    /// value.
    /// </summary>
    public class ggCreateProp2d_OBSOLETE : ggCreateProp2dAbstract
    {
      /// <summary>
      /// Hidden exposure keeps the component off the toolbar, while definitions that already
      /// contain it still load.
      /// </summary>
      public override GH_Exposure Exposure => GH_Exposure.hidden;
      public ggCreateProp2d_OBSOLETE() : base(@"ganit_" + "Property 2D" + "Shell", "Prop. 2D", @"GanitM1_" + "Property 2D" + "Shell") {
      }
  

      protected override void RegisterInputParams(GH_InputParamManager pManager)
      {
        pManager.AddTextParameter("Name", "Name", "Create Property Name - valid Name", GH_ParamAccess.item);
        pManager.AddNumberParameter("Thickness [t]", "t", "Shell Thickness in Geometric Units", GH_ParamAccess.item);
        pManager.AddGenericParameter("Material [M]", "Material", "SAP Compatible Material Property", GH_ParamAccess.item);
        string[] smodtypes = Enum.GetNames(typeof(ShellType)); ;
        pManager.AddIntegerParameter("Type", "Type", "Type: " + ggGHBasic.createOptionString(smodtypes), GH_ParamAccess.item, 0);
        ggGHBasic.AddNamedValues(pManager[3] as Grasshopper.Kernel.Parameters.Param_Integer, smodtypes);
        pManager[3].Optional = true;
        pManager.AddNumberParameter("Reinforcement [r]", "r", "Steel Ratio for Reinforced Shells", GH_ParamAccess.item, 0);
        pManager.AddBooleanParameter("Membrane Designed [mem]", "mem", "Membrane Designed: Include or exclude Membrane check in design [default=F]", GH_ParamAccess.item, true);
        pManager.AddNumberParameter("Resistance Factor [phi]", "phi", "Material Resistance Factor: 0 = use AISC360 \n Suggested 0.55 to 0.9", GH_ParamAccess.item);
        pManager.AddGenericParameter("Display Colour [cl]", "cl", "Interface Display Colour", GH_ParamAccess.item);
        pManager.AddGenericParameter("Prop. Modifiers [pm]", "pm", "Shell Property Modifiers", GH_ParamAccess.item);
        // Inputs 6 to 8 are optional. Unlike ggCreatePropShell, this component has no input 9.
        pManager[6].Optional = pManager[7].Optional = pManager[8].Optional = true;
      }
      protected override void SolveInstance(IGH_DataAccess DA)
      {
        try
        {
          int index = 0;
          int num = 1;
          string name = "";
          if (!DA.GetData(index++, ref name)) return;

          int num2 = 0;
          double value = 0;
          if (!DA.GetData(index++, ref value)) return;

          IGH_Goo ob = null;
          if (!DA.GetData(index++, ref ob)) return;

          string materialname = "";
          GH_StructMaterial matGoo = ob as GH_StructMaterial;
          if (matGoo != null)
          {
            materialname = matGoo.Value.Name;
          }
          else
          {
            if (!ob.CastTo(out materialname))
            {
              AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Input GH_StructMaterial not recognised");
              return;
            }
            StructMaterial material = new StructMaterial(0, materialname);
          }

          ShellType type = ShellType.ShellThin;
          if (DA.GetData(index++, ref num2))
          {
            try
            {
              type = (ShellType)num2;
            }
            catch (Exception)
            { }
          }
          if (type == ShellType.ShellLayeredNonlinear)
          {
            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Nonlinear Layer Shells should use Create Shell Property by Layer component");
            return;
          }
          double reinforce = 0;
          DA.GetData(4, ref reinforce);
          bool mem = false;
          DA.GetData(5, ref mem);
          double phi = value;
          DA.GetData(6, ref phi);
          System.Drawing.Color color = System.Drawing.Color.Empty;
          GH_Colour gh_Color = null;
          if (DA.GetData(7, ref gh_Color))
            color = gh_Color.Value;
          SAPShell.PROP_SHELL_MOD mod = null;
          GH_ShellPropMod gh_pmod = null;
          if (DA.GetData(8, ref gh_pmod))
            mod = gh_pmod.Value;
          SAPShell p;
          if (matGoo != null)
            p = new SAPShell(name, type, mem, matGoo.Value, reinforce, value * SolviFen.SolviFen.mScaleFromCAD, phi * SolviFen.SolviFen.mScaleFromCAD, color, mod);
          else
            p = new SAPShell(0, name, type, mem, materialname, reinforce, value * SolviFen.SolviFen.mScaleFromCAD, phi * SolviFen.SolviFen.mScaleFromCAD, color, mod);
          mExistData.Add(pelnoVan.allocate2dProp(p, num));

          GH_Struct2dProp gH_Struct2dProp = new GH_Struct2dProp(p);
          DA.SetData(0, gH_Struct2dProp);
        }
        catch (Exception ex)
        {
          AddRuntimeMessage(GH_RuntimeMessageLevel.Error, ex.Message + @" >> " + ex.StackTrace);
        }


      }
      /// <summary>
      /// This Guid differs from ggCreatePropShell's, so both components can coexist in one
      /// document.
      /// </summary>
      public override Guid ComponentGuid => new Guid(@"C5DA74E4-C902-4EE3-92C1-1BCE2ED90DF3");

    }
}

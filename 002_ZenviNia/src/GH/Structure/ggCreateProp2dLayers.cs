/*
 * Builds a layered shell property from a name and a list of shell material layers, with an
 * optional display colour and property modifiers. SolveInstance returns early when the name or the
 * list is missing. It reports an error for an empty list or for two layers whose materials share a
 * name. Otherwise it creates a SAPShell, adds the pelnoVan.allocate2dProp result to mExistData and
 * sends the wrapped property to output 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Structure;
using ZenviNia.Structure.SAP;
using ZenviNia.SolviFen;
using System.Drawing;

namespace ZenviNia.GH.Structure
{
  public class ggCreateProp2dLayers : ggCreateProp2dAbstract
  {
    public ggCreateProp2dLayers() : base(@"ger_" + "Property 2D" + "Layered Shell", "PROP 2D", @"GER_" + "Property 2D" + "Layered Shell") { }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddTextParameter("Name", "Name", "Create valid Name", GH_ParamAccess.item);
      pManager.AddGenericParameter("Layer [Material]", "Layer [Mat]", "Shell Material Layer", GH_ParamAccess.list);
      pManager.AddGenericParameter("Display Colour [cl]", "cl", "Interface Display Colour", GH_ParamAccess.item);
      pManager.AddGenericParameter("Prop. Modifiers [pm]", "pm", "Shell Property Modifiers", GH_ParamAccess.item);
      // Colour and modifiers may be left unwired. The name and the layer list are required, so
      // SolveInstance gives no output if either is absent.
      pManager[2].Optional = pManager[3].Optional = true;
    }


    protected override void SolveInstance(IGH_DataAccess DA)
    {
      try
      {
        string name = "";
        if (!DA.GetData(0, ref name)) return;
        List<GH_ShellMaterialLayer> layers = new List<GH_ShellMaterialLayer>();
        if (!DA.GetDataList(1, layers)) return;
        if (layers.Count < 1) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, name + " No materials specified"); return; }
        HashSet<string> materialNames = new HashSet<string>();
        foreach (GH_ShellMaterialLayer l in layers)
        {
          // HashSet.Add returns false for a name it has already seen, so layers with materials A,
          // B, A stop the solve at the third item with an error naming A.
          if(!materialNames.Add(l.Value.Name))
          {
            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, name + " Material name duplicated: " + l.Value.Name);
            return;
          }
        }
        Color color = Color.Empty;
        GH_Colour gh_Color = null;
        if (DA.GetData(2, ref gh_Color))
          color = gh_Color.Value;
        SAPShell.PROP_SHELL_MOD mod = null;
        GH_ShellPropMod gh_pmod = null;
        if (DA.GetData(3, ref gh_pmod))
          mod = gh_pmod.Value;
        // Unwraps each goo to its layer, keeping input order. When those inputs are unwired, color
        // stays Color.Empty and mod stays null.
        SAPShell p = new SAPShell(name, layers.ConvertAll(x => x.Value), color, mod);
        mExistData.Add(pelnoVan.allocate2dProp(p, 1));
        GH_Struct2dProp gH_Struct2dProp = new GH_Struct2dProp(p);
        DA.SetData(0, gH_Struct2dProp);
      }
      catch (Exception ex)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, ex.Message + @" >> " + ex.StackTrace);
      }

    }
    public override Guid ComponentGuid => new Guid(@"49412164-bf65-4010-9a11-13698a832ce4");
  }
}

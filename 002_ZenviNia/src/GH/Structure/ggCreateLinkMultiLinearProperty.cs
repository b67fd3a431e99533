/*
 * Defines a multi-linear link property from a name, six directional inputs, mass and inertia
 * values, optional stiffness options and notes. Each directional input may be a
 * GH_LinkPropDirParamsMultiLinear object, such as the ggLinkPropDirParamsMultiLinear component
 * outputs. It may instead be a value convertible to a boolean, which only switches that direction
 * on or off. SolveInstance folds the six inputs into parallel per-direction arrays plus a list of
 * defined directions and hands them to pelnoVan.allocatePropertyMultiLinearLink. On success it
 * attaches stiffness options, records the property ID in mExistData and outputs the property
 * wrapped in GH_StructPropSec.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;

using ZenviNia.SolviFen;
using ZenviNia.Ifc;
using ZenviNia.Structure;
using CURVE = Rhino.Geometry.Curve;
using POINT = Rhino.Geometry.Point3d;
using SAP = ZenviNia.Structure.SAP;

namespace ZenviNia.GH.Structure
{
    public class ggCreateLinkMultiLinearProperty : ggGHCompStructureAttributeCurveLink
    {
        public ggCreateLinkMultiLinearProperty() : base("ggCreateLinkMultiLinearProperty.", "ggMLink", "tstsests") { }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Name is the one required input. A missing name stops SolveInstance before anything
            // is allocated.
            int iName = pManager.AddTextParameter("Name", "N", "Section Name", GH_ParamAccess.item);
            int iOverwrite = pManager.AddBooleanParameter("OverwriteExisting", "Ow", "Overwrites existing property and updates links", 
                GH_ParamAccess.item, false);
            // The six directional inputs are generic so they accept either a parameter object or a
            // boolean. Their order U1, U2, U3, Ur1, Ur2, Ur3 fixes the direction numbers 1 to 6
            // used in SolveInstance.
            int iU1 = pManager.AddGenericParameter("Direction1", "U1", "MultiLinearDirProperties", GH_ParamAccess.item);
            int iU2 = pManager.AddGenericParameter("Direction2", "U2", "MultiLinearDirProperties", GH_ParamAccess.item);
            int iU3 = pManager.AddGenericParameter("Direction3", "U3", "MultiLinearDirProperties", GH_ParamAccess.item);
            int iUr1 = pManager.AddGenericParameter("Rotational1", "Ur1", "MultiLinearDirProperties", GH_ParamAccess.item);
            int iUr2 = pManager.AddGenericParameter("Rotational2", "Ur2", "MultiLinearDirProperties", GH_ParamAccess.item);
            int iUr3 = pManager.AddGenericParameter("Rotational3", "Ur3", "MultiLinearDirProperties", GH_ParamAccess.item);

            int iMass = pManager.AddNumberParameter("Mass", "M", "Mass", GH_ParamAccess.item, 0.0);
            int iWeight = pManager.AddNumberParameter("Weight", "W", "Total Weight", GH_ParamAccess.item, 0.0);
            int iI11 = pManager.AddNumberParameter("I11", "I11", "Mass moment of inertia 1", GH_ParamAccess.item, 0.0);
            int iI22 = pManager.AddNumberParameter("I22", "I22", "Mass moment of inertia 2", GH_ParamAccess.item, 0.0);
            int iI33 = pManager.AddNumberParameter("I33", "I33", "Mass moment of inertia 3", GH_ParamAccess.item, 0.0);
            int iR11 = pManager.AddNumberParameter("R11", "R11", "Radius of gyration for I11", GH_ParamAccess.item, 0.0);
            // R22 and R33 default to 1 while the other mass values default to 0. SolveInstance
            // initialises its locals to the same values.
            int iR22 = pManager.AddNumberParameter("R22", "R22", "Radius of gyration for I22", GH_ParamAccess.item, 1.0);
            int iR33 = pManager.AddNumberParameter("R33", "R33", "Radius of gyration for I33", GH_ParamAccess.item, 1.0);
            int iStiffnessOptions = pManager.AddGenericParameter("Stiffness Options", "SO", "Stiffness Options", GH_ParamAccess.item);
            pManager[iOverwrite].Optional = pManager[iU1].Optional = pManager[iU2].Optional = pManager[iU3].Optional = pManager[iUr1].Optional = 
                pManager[iUr2].Optional = pManager[iUr3].Optional = pManager[iMass].Optional = pManager[iWeight].Optional = 
                pManager[iI11].Optional = pManager[iI22].Optional = pManager[iI33].Optional = pManager[iR11].Optional = 
                pManager[iR22].Optional = pManager[iR33].Optional = pManager[iStiffnessOptions].Optional = true;
            // Notes is registered after Stiffness Options, which makes Notes index 17 and
            // stiffness options index 16. The GetData calls below depend on this order.
            int iNotes = pManager.AddTextParameter("Notes", "NT", "Notes", GH_ParamAccess.item, "");
            pManager[iNotes].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("MultiLinearDirParameters", "ML", "MultiLinearDirParameters", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string name = "";
            if (DA.GetData(0, ref name))
            {
                string notes = "";
                double mass = 0, weight = 0, I11 = 0, I22 = 0, I33 = 0, R11 = 0, R22 = 1, R33 = 1;
                double scale = SolviFen.SolviFen.mScaleFromCAD;
                bool overwriteExisting = false;
                // dirs and indices always grow together. When a direction with a force-deformation
                // definition is found, its number goes into indices and its parameters into dirs.
                // So indices[k] names the direction of dirs[k], and the numbers come out
                // ascending.
                List<SAP.SAPSectMultiLinearLink.MultiLinearDirParameters> dirs = new List<SAP.SAPSectMultiLinearLink.MultiLinearDirParameters>();
                List<int> indices = new List<int>();
                // There is one flag per direction: set, set2 and set3 for U1 to U3, and set11,
                // set22 and set33 for Ur1 to Ur3. Each tells whether that direction is switched
                // on.
                bool set = false;
                bool set2 = false;
                bool set22 = false;
                bool set3 = false;
                bool set11 = false;
                bool set33 = false;
                IGH_Goo d1 = null, d2 = null, d3 = null, r1 = null, r2 = null, r3 = null;
                GH_LinkPropDirParamsMultiLinear l1 = null, l2 = null, l3 = null, lr1 = null, lr2 = null, lr3 = null;
                scale = SolviFen.SolviFen.mScaleFromCAD;
                GH_LinkPropStiffnessOptions stiffnessOptions = null;
                DA.GetData(1, ref overwriteExisting);
                // A parameter object switches its direction on even without a force-deformation
                // definition. Such a direction still supplies Ke, Ce and NonLinear below but is
                // left out of indices and dirs.
                if (DA.GetData(2, ref d1))
                {
                    // The input is first tested as a parameter object. Otherwise it is converted
                    // to a boolean that becomes the direction flag directly, and only a value that
                    // cannot be converted raises the warning.
                    if(d1 as GH_LinkPropDirParamsMultiLinear != null)
                    {
                        l1 = d1 as GH_LinkPropDirParamsMultiLinear;
                        set = true;
                        if(l1.Value.forceDeformationDefinition != null)
                        {
                            indices.Add(1);
                            dirs.Add(l1.Value);
                        }
                    }
                    else if (GH_Convert.ToBoolean(d1, out set, GH_Conversion.Mixed) == false)
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Input parameter D1 failed to collect data");
                }
                // U2, U3 and the three rotational inputs repeat the same pattern, each adding its
                // own fixed direction number.
                if (DA.GetData(3, ref d2))
                {
                    if (d2 as GH_LinkPropDirParamsMultiLinear != null)
                    {
                        l2 = d2 as GH_LinkPropDirParamsMultiLinear;
                        set2 = true;
                        if (l2.Value.forceDeformationDefinition != null)
                        {
                            indices.Add(2);
                            dirs.Add(l2.Value);
                        }
                    }
                    else if (GH_Convert.ToBoolean(d2, out set2, GH_Conversion.Mixed) == false)
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Input parameter D2 failed to collect data");
                }
                if (DA.GetData(4, ref d3))
                {
                    if (d3 as GH_LinkPropDirParamsMultiLinear != null)
                    {
                        l3 = d3 as GH_LinkPropDirParamsMultiLinear;
                        set3 = true;
                        if (l3.Value.forceDeformationDefinition != null)
                        {
                            indices.Add(3);
                            dirs.Add(l3.Value);
                        }
                    }
                    else if (GH_Convert.ToBoolean(d3, out set3, GH_Conversion.Mixed) == false)
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Input parameter D3 failed to collect data");
                }
                if (DA.GetData(5, ref r1))
                {
                    if (r1 as GH_LinkPropDirParamsMultiLinear != null)
                    {
                        lr1 = r1 as GH_LinkPropDirParamsMultiLinear;
                        set11 = true;
                        if (lr1.Value.forceDeformationDefinition != null)
                        {
                            indices.Add(4);
                            dirs.Add(lr1.Value);
                        }
                    }
                    else if (GH_Convert.ToBoolean(r1, out set11, GH_Conversion.Mixed) == false)
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Input parameter R1 failed to collect data");
                }
                if (DA.GetData(6, ref r2))
                {
                    if (r2 as GH_LinkPropDirParamsMultiLinear != null)
                    {
                        lr2 = r2 as GH_LinkPropDirParamsMultiLinear;
                        set22 = true;
                        if (lr2.Value.forceDeformationDefinition != null)
                        {
                            indices.Add(5);
                            dirs.Add(lr2.Value);
                        }
                    }
                    else if (GH_Convert.ToBoolean(r2, out set22, GH_Conversion.Mixed) == false)
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Input parameter R2 failed to collect data");
                }
                if (DA.GetData(7, ref r3))
                {
                    if (r3 as GH_LinkPropDirParamsMultiLinear != null)
                    {
                        lr3 = r3 as GH_LinkPropDirParamsMultiLinear;
                        set33 = true;
                        if (lr3.Value.forceDeformationDefinition != null)
                        {
                            indices.Add(6);
                            dirs.Add(lr3.Value);
                        }
                    }
                    else if (GH_Convert.ToBoolean(r3, out set33, GH_Conversion.Mixed) == false)
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Input parameter R3 failed to collect data");
                }
                // Optional numeric inputs keep their initialised values when no data arrives.
                // Input 16, stiffness options, is read only after allocation succeeds.
                DA.GetData(8, ref mass); DA.GetData(9, ref weight); DA.GetData(10, ref I11); DA.GetData(11, ref I22); DA.GetData(12, ref I33);
                DA.GetData(13, ref R11); DA.GetData(14, ref R22); DA.GetData(15, ref R33); DA.GetData(17, ref notes);

                // All the arrays below follow direction order U1, U2, U3, Ur1, Ur2, Ur3, matching
                // the numbers 1 to 6 in indices. Example: U1 is an object with a definition and
                // Ur2 is the boolean true. That gives sets {T,F,F,F,T,F}, nls {F,F,F,F,T,F} and
                // indices {1}. Kes then holds U1's Ke followed by zeros.
                bool[] sets = new bool[] { set, set2, set3, set11, set22, set33 };
                // nls is true only for a direction switched on by a boolean with no parameter
                // object behind it. A direction given as an object, or left off, is false.
                bool[] nls = new bool[] { set ? l1 == null : false, set2 ? l2 == null : false, set3 ? l3 == null : false,
                    set11 ? lr1 == null : false, set22 ? lr2 == null : false, set33 ? lr3 == null : false };
                // Ke, Ce and NonLinear come from the parameter object when there is one, and fall
                // back to 0 and false otherwise.
                double[] Kes = new double[] { l1 != null ? l1.Value.Ke : 0, l2 != null ? l2.Value.Ke : 0, l3 != null ? l3.Value.Ke : 0,
                    lr1 != null ? lr1.Value.Ke : 0, lr2 != null ? lr2.Value.Ke : 0, lr3 != null ? lr3.Value.Ke : 0 };
                double[] Ces = new double[] { l1 != null ? l1.Value.Ce : 0, l2 != null ? l2.Value.Ce : 0, l3 != null ? l3.Value.Ce : 0,
                    lr1 != null ? lr1.Value.Ce : 0, lr2 != null ? lr2.Value.Ce : 0, lr3 != null ? lr3.Value.Ce : 0 };
                bool[] nonLinears = new bool[] { l1 != null ? l1.Value.NonLinear : false, l2 != null ? l2.Value.NonLinear : false, l3 != null ? l3.Value.NonLinear : false,
                    lr1 != null ? lr1.Value.NonLinear : false, lr2 != null ? lr2.Value.NonLinear : false, lr3 != null ? lr3.Value.NonLinear : false };
                // Mass and weight are converted from CAD units with the scale factor before the
                // call. The allocator also receives the flags, the per-direction arrays, the
                // overwrite choice and the parallel direction lists.
                SAP.SAPSectMultiLinearLink pl = pelnoVan.allocatePropertyMultiLinearLink(name, sets, nls, nonLinears,
                    Kes, Ces, overwriteExisting,
                    indices, dirs, mass * scale, weight * scale, I11, I22, I33, R11, R22 * scale, R33 * scale * scale, notes);
                // A null result from allocation raises a warning and leaves the output empty.
                if (pl != null)
                {
                    // Stiffness options are assigned only when that input supplies a value;
                    // otherwise mStiffnessOptions is not touched here.
                    if (DA.GetData(16, ref stiffnessOptions))
                        pl.mStiffnessOptions = stiffnessOptions.Value;
                    GH_StructPropSec ps = new GH_StructPropSec(pl);
                    // The property ID is recorded in mExistData before the property is output.
                    mExistData.Add(pl.ID);
                    DA.SetData(0, ps);
                }
                else
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Failed to update existing property");
            }
        }
        /// <summary>
        /// Grasshopper identifies the component in saved definitions by this GUID, so it must not
        /// change.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("dddb345e-e650-4abf-b8cd-78ac48325948"); }
        }
    }
}

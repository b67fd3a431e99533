/*
 * Creates a cable element, either between two ends or along a curve, using a section property and
 * cable attributes, and outputs it as a GH_StructBeam. The first end can be a curve, a node
 * number, a GH_StructNode or a point. A curve makes the second end unnecessary. The attribute
 * fields are unpacked and passed one by one to pelnoVan.allocateCable. The IDs of created elements
 * are kept in mExistData and released through pelnoVan when the component's data is cleared.
 */
using System;
using System.Drawing;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using GH_IO.Serialization;

using ZenviNia.Structure;
using ZenviNia.Structure.Props;

namespace ZenviNia.GH.Structure
{
    public class fensaNoCreateCable : ggGHCompStructureElement
    {
        public fensaNoCreateCable() : base(AuxGH.Gen, AuxGH.C, "Link two points with prescribed properties") { }
        public override GH_Exposure Exposure => GH_Exposure.quarternary;
        /// <summary>
        /// Every element this component allocated is released before the ID list is emptied, so IDs
        /// from an earlier solution are not carried into the next one.
        /// </summary>
        public override void ClearData()
        {
            for (int i = 0; i < mExistData.Count; i++)
                pelnoVan.releaseElement(mExistData[i]);
            mExistData.Clear();
            base.ClearData();
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter(AuxGH.Property, AuxGH.i, AuxGH.iSectionBar, GH_ParamAccess.item);
            pManager.AddTextParameter(AuxGH.Label, AuxGH.L, AuxGH.Sting, GH_ParamAccess.item, "");
            for (int i = 0; i < 2; i++)
                pManager.AddGenericParameter(AuxGH.Point, AuxGH.P, AuxGH.dCurveBasePlate, GH_ParamAccess.item);
            pManager.AddGenericParameter(AuxGH.Attribute, AuxGH.A, AuxGH.dCableAttribute, GH_ParamAccess.item);
            // The second end (3) is optional because a curve on input 2 replaces it. The
            // attributes (4) are optional and fall back to a default-constructed GH_CableAtts.
            pManager[3].Optional = pManager[4].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter(AuxGH.Cable, AuxGH.C, AuxGH.dCable, GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_StructProp prop = null;
            if (DA.GetData(0, ref prop))
            {
                GH_String sLabel = new GH_String("");
                DA.GetData(1, ref sLabel);
                IGH_Goo ghPoint0 = null, ghPoint1 = null;
                Point3d pt = new Point3d(), pt0 = Point3d.Unset, pt1 = Point3d.Unset;
                // The node numbers stay at -1 and -2 when the end is given as a point or curve.
                // The points stay Unset when the end is a node.
                int n0 = -1, n1 = -2;
                Curve c = null;
                // Checks run in this order: curve, integer node number, GH_StructNode, point. Any
                // other input, or a missing one, ends the solution with no output.
                if (DA.GetData(2, ref ghPoint0))
                {
                    if (!GH_Convert.ToCurve(ghPoint0, ref c, GH_Conversion.Both))
                    {
                        if (ghPoint0 is GH_Integer)
                            n0 = ((GH_Integer)ghPoint0).Value;
                        else if (ghPoint0 is GH_StructNode)
                            n0 = ((GH_StructNode)ghPoint0).Value.ID;
                        else if (GH_Convert.ToPoint3d(ghPoint0, ref pt, GH_Conversion.Both))
                            pt0 = pt;
                        else
                            return;
                    }
                }
                else
                    return;
                // The second end is read only when the first input did not convert to a curve.
                if (c == null)
                {
                    if (DA.GetData(3, ref ghPoint1))
                    {
                        if (ghPoint1 is GH_Integer)
                            n1 = ((GH_Integer)ghPoint1).Value;
                        else if (ghPoint1 is GH_StructNode)
                            n1 = ((GH_StructNode)ghPoint1).Value.ID;
                        else if (GH_Convert.ToPoint3d(ghPoint1, ref pt, GH_Conversion.Both))
                            pt1 = pt;
                        else
                            return;
                    }
                    else
                        return;
                }
                // When input 4 gives no data, this default instance is what gets unpacked below.
                GH_CableAtts ghAttributes = new GH_CableAtts();
                DA.GetData(4, ref ghAttributes);
                
                
                // prop.Value must be a StructPropSec, because the cast throws for any other type.
                GH_StructBeam build = new GH_StructBeam(pelnoVan.allocateCable((StructPropSec)prop.Value, n0, n1, pt0, pt1, c, ghAttributes.Value.mType, ghAttributes.Value.mNumSegs, ghAttributes.Value.mWeight, ghAttributes.Value.mLoad, ghAttributes.Value.mVal,
                    ghAttributes.Value.mDeform, ghAttributes.Value.mFrame, ghAttributes.Value.mLoNode, ghAttributes.Value.mLoElem, ghAttributes.Value.mTol));
                // Only a valid result is output and recorded for release in ClearData.
                if (build.IsValid)
                {
                    DA.SetData(0, build);
                    mExistData.Add(build.Value.ID);
                }
            }
        }
        public override Guid ComponentGuid
        {
            get { return new Guid("805f2ec7-0c63-4bbd-919c-d09128bfd036"); }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return ZenviNia.Properties.Resources.icon_SAPCreateLink;
            }
        }
    }
}

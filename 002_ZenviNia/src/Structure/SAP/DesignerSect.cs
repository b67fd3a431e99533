/*
 * Defines two frame section kinds that are written into a SAP model, one of which can also be
 * turned into an IFC profile. SAPSectDesignerProp holds a list of shapes. Its convert registers
 * the designer section, adds each shape either from a library import or from the shape's own
 * structural property, and then calls present with the scale factor. createIfcProfile rebuilds the
 * section outline in Rhino geometry, either by thickening plate centrelines or by uniting rotated
 * rectangles, and wraps the result as a single or composite IFC profile. SapSectNonPrismatic
 * stores per-segment start and end section names, locations and variation codes, and sends them to
 * SetNonPrismatic.
 */
using CSiAPIv1;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;
using ZenviNia.Structure.Props;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using static ZenviNia.Structure.StructureAnalysisModel;
using static ZenviNia.Structure.StructureModel;

namespace ZenviNia.Structure.SAP
{
    [System.Serializable]
    public class SAPSectDesignerProp : SAPSect
    {
        public new enum DesignType
        {
            No_Design = 0,
            General_Steel_Design = 1,
            Concrete_Column_Check_Reo = 2,
            Concrete_Column_Design_Reo = 3
        }

        /// <summary>
        /// Its integer value is what SetSDSection receives as the design type.
        /// </summary>
        internal DesignType mDesignType = DesignType.No_Design;

        /// <summary>
        /// Shapes are added to the model in list order. The IFC export either treats them all as
        /// plates or looks only at the ones with rectangular properties.
        /// </summary>
        internal List<SAPSectDesignerShape> mShapes = new List<SAPSectDesignerShape>();

        #region Constructors
        public SAPSectDesignerProp() : base() { }
        /// <summary>
        /// The shapes list is stored by reference, and the section is marked explicit.
        /// </summary>
        public SAPSectDesignerProp(int id, string name, StructMaterial material, DesignType designtype, StructPropSec.Parameters parameters, List<SAPSectDesignerShape> shapes) : base(id, name, material, parameters)
        {
            mDesignType = designtype;
            mShapes = shapes;
            mIsExplicit = true;
        } 
        #endregion
        internal override bool convert(cSapModel model, BakeOptions options, BakeFactory factory)
        {
            // The loop body runs exactly once, with options.factor as the scaling.
            foreach (double scaling in new double[1] { options.factor })
            {
                double factor = scaling;
                // -1 is sent when no colour is set; otherwise the colour's RGB integer is sent.
                int col = mColor.IsEmpty ? -1 : valleBex.ToRGB(mColor);
                // properties is the working material for each shape, while property keeps the
                // section material so a shape without its own material falls back to it rather
                // than to the previous shape's.
                string properties = Material;
                string property = Material;
                // The designer section is created before any shape is attached to it, and the
                // return code of this call is not checked. An empty Guid is sent as an empty
                // string.
                model.PropFrame.SetSDSection(mName, properties, (int)mDesignType, col, mNote, Guid == Guid.Empty ? "" : Guid.ToString());
                foreach (SAPSectDesignerShape shape in mShapes)
                {
                    bool done = false;

                    if (!string.IsNullOrEmpty(shape.Material))
                        properties = shape.Material;
                    else
                        properties = property;
                    string section = shape.mName;
                    // Shapes with a library reference are imported first. Both calls below pass the
                    // raw offsets together with the factor, which scales them.
                    if (!string.IsNullOrEmpty(shape.mStrDefinition))
                    {
                        // Only a zero return from ImportProp counts as success, and only then is the
                        // shape made from the imported property. If it fails, the shape is built
                        // from its own properties below instead.
                        done = model.PropFrame.ImportProp(shape.mName, properties, shape.mStrDefinition, section, col, shape.mNote, shape.Guid == Guid.Empty ? "" : shape.Guid.ToString()) == 0;

                        // After a successful import this places the shape. A failure here is only
                        // logged: done stays true, so the fallback below is skipped and the loop
                        // moves on to the next shape.
                        if (done && !shape.mStructProperty.SetConcrete(model, mName, shape.mName, properties, shape.mName, col, shape.mXcentre, 
                            shape.mYcentre, shape.mTheta, factor))
                            valleBex.printMessage("Function createProp1218: could not create Designer Section " + mID.ToString() + ": " + mDef + " from import");
                    }
                    if (!done)
                    {
                        // A null property or a failed SetConcrete stops convert with false, and
                        // any shapes already added stay in the model.
                        if (shape.mStructProperty == null || !shape.mStructProperty.SetConcrete(model, mName, section, properties, "",
                            col, shape.mXcentre, shape.mYcentre, shape.mTheta, factor))
                        {
                            valleBex.printMessage("Function createProp1218: could not create Designer Section " + mID.ToString() + ": " + mName + (string.IsNullOrEmpty(mDef) ? "" : " because " + mDef) + " of property ");
                            return false;
                        }
                    }
                }
                // present is reached only after every shape has been added without a fallback
                // failure.
                base.present(model, factor, options.factorLoads);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Collects plate centrelines that share one thickness; mOffset holds that thickness.
        /// </summary>
        internal class OffsetGroup
        {
            internal double mOffset;

            internal List<Line> mLines = new List<Line>();
            internal OffsetGroup(Line line, double tf)
            {
                mLines.Add(line);
                mOffset = tf;
            }
        }
        /// <summary>
        /// Returns null when there are no shapes or when no outline could be built. The plate path
        /// is used only when every shape is a plate; otherwise the rectangle path is used.
        /// </summary>
        internal IfcProfileDef createIfcProfile(DatabaseIfc _DB, string name, double factor, List<int> styles)
        {
            double tol = _DB.Tolerance;
            IfcRepresentationItem.ConvertCurveOptions options = new IfcRepresentationItem.ConvertCurveOptions(_DB);
            options.tlx = true;
            if (mShapes.Count > 0)
            {
                List<IfcArbitraryClosedProfileDef> profiles = new List<IfcArbitraryClosedProfileDef>();
                List<SAPSectDesignerShapePlate> plates = mShapes.OfType<SAPSectDesignerShapePlate>().ToList();
                // In a mixed list the rectangle path runs, and any shape whose property is not
                // StructRectProperties is skipped there.
                if (plates.Count > 0 && plates.Count == mShapes.Count)
                {
                    List<OffsetGroup> dict = new List<OffsetGroup>();
                    foreach (SAPSectDesignerShapePlate plate in plates)
                    {
                        // The line is scaled by factor, but the thickness used for the offset is
                        // taken as stored.
                        Line line = plate.getLine(factor);
                        bool found = false;
                        // Thicknesses are compared within the database tolerance. A plate is added
                        // to every group it matches, and a new group is created only when none
                        // matches.
                        foreach (OffsetGroup tfl in dict)
                        {
                            if (Math.Abs(plate.mThickness - tfl.mOffset) < tol)
                            {
                                tfl.mLines.Add(line);
                                found = true;
                            }
                        }
                        if (!found)
                            dict.Add(new OffsetGroup(line, plate.mThickness));
                    }
                    foreach (OffsetGroup tfl in dict)
                    {
                        // Joining the lines of one thickness lets connected plates be offset as
                        // one polyline, giving sharp corners at the joints.
                        Curve[] joined = Curve.JoinCurves(tfl.mLines.ConvertAll(x => new LineCurve(x)), tol);
                        foreach (Curve j in joined)
                        {
                            Curve a = null, b = null;
                            // The curve is offset by the thickness to each side. If either side
                            // yields anything other than exactly one curve, this joined curve is
                            // dropped without a profile.
                            Curve[] os = j.Offset(Plane.WorldXY, tfl.mOffset, tol, CurveOffsetCornerStyle.Sharp);
                            if (os != null && os.Length == 1)
                            {
                                a = os[0];

                                os = j.Offset(Plane.WorldXY, -tfl.mOffset, tol, CurveOffsetCornerStyle.Sharp);
                                if (os != null && os.Length == 1)
                                {
                                    b = os[0];
                                    List<Curve> crvs = new List<Curve>();
                                    crvs.Add(a);
                                    crvs.Add(b);
                                    // Picks the end caps that do not cross. Example: a runs from
                                    // (0,5) to (10,5) and b from (0,-5) to (10,-5), so d1 = 10 and
                                    // d2 ≈ 14.1, and start is joined to start and end to end. If b
                                    // ran the other way, the crossed pairing would be used.
                                    double d1 = a.PointAtStart.DistanceTo(b.PointAtStart);
                                    double d2 = a.PointAtStart.DistanceTo(b.PointAtEnd);
                                    if (d1 < d2)
                                    {
                                        crvs.Add(new LineCurve(a.PointAtStart, b.PointAtStart));

                                        crvs.Add(new LineCurve(a.PointAtEnd, b.PointAtEnd));
                                    }
                                    else
                                    {
                                        crvs.Add(new LineCurve(a.PointAtStart, b.PointAtEnd));

                                        crvs.Add(new LineCurve(a.PointAtEnd, b.PointAtStart));
                                    }
                                    Curve[] cpa3 = Curve.JoinCurves(crvs, tol);
                                    // A profile is added only when the two offsets and the two
                                    // caps join into one curve. Profiles are named Profile1,
                                    // Profile2 and so on, in creation order.
                                    if (cpa3 != null && cpa3.Length == 1)
                                    {
                                        IfcBoundedCurve ibc = IfcBoundedCurve.fromCurve(_DB, cpa3[0], options, styles);
                                        int count1 = profiles.Count + 1;
                                        IfcArbitraryClosedProfileDef item = new IfcArbitraryClosedProfileDef("Profile" + count1.ToString(), ibc, styles);
                                        profiles.Add(item);
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    List<Curve> boundaries = new List<Curve>();
                    foreach (SAPSectDesignerShape shape in mShapes)
                    {
                        StructRectProperties pr = shape.mStructProperty as StructRectProperties;
                        if (pr != null)
                        {
                            Vector3d dirX = Vector3d.XAxis;
                            // X is rotated by mTheta degrees about Z, and Y is taken perpendicular
                            // to it in the XY plane, so the rectangle turns with the shape.
                            dirX.Rotate(shape.mTheta * valleBex.DEGREES_TO_RADIANS, Vector3d.ZAxis);
                            Vector3d dirY = Vector3d.CrossProduct(Vector3d.ZAxis, dirX);
                            Point3d origin = new Point3d(shape.mXcentre * factor, shape.mYcentre * factor, 0);
                            Plane plane = new Plane(origin, dirX, dirY);
                            // Half-sizes are scaled. Example: b = 0.3, h = 0.6, factor = 1000
                            // gives intervals ±150 and ±300, a 300 by 600 rectangle centred on the
                            // scaled centre.
                            double w = pr.b * factor * 0.5;
                            double h = pr.h * factor * 0.5;
                            Rectangle3d r = new Rectangle3d(plane, new Interval(-w, w), new Interval(-h, h));
                            PolylineCurve pc = new PolylineCurve(r.ToPolyline());
                            boundaries.Add(pc);
                        }
                    }
                    if (boundaries.Count > 0)
                    {
                        // The union merges overlapping rectangles and can return outer loops as
                        // well as inner loops.
                        Curve[] cpa = Curve.CreateBooleanUnion(boundaries, tol);
                        if (cpa != null && cpa.Length > 0)
                        {
                            List<Tuple<Curve, List<IfcBoundedCurve>>> lists = new List<Tuple<Curve, List<IfcBoundedCurve>>>();
                            // Sorting by bounding-box diagonal, largest first, puts enclosing
                            // loops before the loops they may contain. Results that are not
                            // polylines are skipped.
                            foreach (Curve c in cpa.OrderByDescending(x => x.GetBoundingBox(true).Diagonal.Length))
                            {
                                if (c.TryGetPolyline(out Polyline pl))
                                {
                                    IfcBoundedCurve ibc = IfcBoundedCurve.fromCurve(_DB, c, options);
                                    bool done = false;
                                    // A loop becomes a void of the first earlier group whose outer
                                    // curve has all of its vertices strictly inside; otherwise it
                                    // starts a new group.
                                    foreach (Tuple<Curve, List<IfcBoundedCurve>> li in lists)
                                    {
                                        done = true;
                                        Curve cl = li.Item1;
                                        foreach (Point3d pp in pl)
                                        {
                                            if (cl.Contains(pp, Plane.WorldXY, tol) != PointContainment.Inside)
                                            {
                                                done = false;
                                                break;
                                            }
                                        }
                                        if (done)
                                        {
                                            li.Item2.Add(ibc);
                                            break;
                                        }
                                    }

                                    if (!done)
                                        lists.Add(new Tuple<Curve, List<IfcBoundedCurve>>(c, new List<IfcBoundedCurve>() { ibc }));
                                }
                            }

                            // The first curve of each group is the outer boundary and the rest are
                            // voids. Every profile here gets the same name.
                            foreach (List<IfcBoundedCurve> list in lists.Select(x => x.Item2))
                            {
                                IfcBoundedCurve ibc = list[0];
                                if (list.Count == 1)
                                    profiles.Add(new IfcArbitraryClosedProfileDef(name, ibc));
                                else
                                    profiles.Add(new IfcArbitraryProfileDefWithVoids(name, ibc, list.Skip(1)));
                            }
                        }
                    }
                }

                // A single profile is returned as is, and several are wrapped in a composite
                // profile.
                if (profiles.Count == 1)
                    return profiles[0];
                if (profiles.Count > 1)
                    return new IfcCompositeProfileDef(name, profiles);
            }
            return null;
        }
    }
}

namespace ZenviNia.Structure.SAP
{
    [System.Serializable]
    public class SapSectNonPrismatic : SAPSect
    {
        /// <summary>
        /// Stored as value + 1 when sent to the model.
        /// </summary>
        public enum Variation
        {
            LINEAR = 0,
            PARABOLIC = 1,
            CUBIC = 2
        }

        /// <summary>
        /// These arrays run in parallel, with one entry per segment at the same index.
        /// </summary>
        internal string[] mStartSections = new string[0];
        internal string[] mEndSections = new string[0];
        internal double[] mStartLocations = new double[0];
        internal List<bool> mStartIsLength = new List<bool>();
        internal int[] mStartVariations = new int[0];
        internal int[] mEndVariations = new int[0];

        #region Constructors
        /// <summary>
        /// Both section lists need at least one entry. The structural property spans from the first
        /// start section to the last end section.
        /// </summary>
        internal
        SapSectNonPrismatic(int id, string name, StructPropSec.Parameters parameters, List<SAPSect> startPropsIds, List<SAPSect> endPropsIds, List<double> startLocs, List<bool> startIsLen, List<Variation> startVar, List<Variation> endVar) : base(id, name, null, parameters)
        {
            mStartSections = startPropsIds.ConvertAll(x => x.Name).ToArray();
            mEndSections = endPropsIds.ConvertAll(x => x.Name).ToArray();
            mStartLocations = startLocs.ToArray();
            mStartIsLength.AddRange(startIsLen);
            // Example: LINEAR (0) is stored as 1 and CUBIC (2) as 3.
            mStartVariations = startVar.ConvertAll(x => (int)x + 1).ToArray();
            mEndVariations = endVar.ConvertAll(x => (int)x + 1).ToArray();
            mParseDef = false;
            mStructProperty = new StructNonPrismaticProperties(startPropsIds[0].mStructProperty, endPropsIds[endPropsIds.Count - 1].mStructProperty); 
        }
        #endregion
        internal override bool convert(cSapModel model, BakeOptions options, BakeFactory factory)
        {
            foreach (double scaling in new double[1] { options.factor })
            {
                int col = mColor.IsEmpty ? -1 : valleBex.ToRGB(mColor);
                // A true flag is sent as type 1, a false flag as type 2.
                int[] isType = mStartIsLength.Select(x=> x ? 1 : 2).ToArray();
                List<double> raw = new List<double>();
                // Entries flagged true are passed unchanged, and the others are multiplied by the
                // factor. Example: 0.5 flagged false with factor 1000 becomes 500. mStartIsLength
                // needs at least as many entries as mStartLocations.
                for (int s = 0; s < mStartLocations.Length; s++)
                {
                    if (mStartIsLength[s])
                        raw.Add(mStartLocations[s]);
                    else
                        raw.Add(mStartLocations[s] * scaling);
                }
                double[] locs = raw.ToArray();
                // The segment count is the number of start sections. Only a zero return leads to
                // present; any other return ends with false.
                if (model.PropFrame.SetNonPrismatic(mName, mStartSections.Length, ref mStartSections, ref mEndSections, ref locs, ref isType,
                     ref mStartVariations, ref mEndVariations, col, mNote, Guid == Guid.Empty ? "" : Guid.ToString()) == 0)
                    return present(model, scaling, options.factorLoads);
            }
            return false;
        }
        internal override IfcMaterialProfileSet createMaterialProfileSet(DatabaseIfc _DB, StructureAnalysisModel model, IfcMaterial material, StructureModel.IfcLookup factory)
        {
            int numCurves = mStartSections.Length;
            // Only a single-segment section produces a set; any other count returns null.
            if (numCurves == 1)
            {
                SAPSect startPropId = Model.mData.mSections.getByName(mStartSections[0]);
                SAPSect endPropId = Model.mData.mSections.getByName(mEndSections[0]);

                List<IfcMaterialProfile> items = new List<IfcMaterialProfile>(2);
                IfcMaterialProfile mat1 = startPropId.getMaterialProfile(_DB, model, material, factory);
                // A profile that already belongs to a set is copied into a new IfcMaterialProfile
                // with the same name, material and profile before it is used here.
                if (mat1.ToMaterialProfileSet != null)
                    mat1 = new IfcMaterialProfile(mat1.Name, mat1.Material, mat1.Profile);
                items.Add(mat1);
                IfcMaterialProfile mat2 = endPropId.getMaterialProfile(_DB, model, material, factory);
                if (mat2.ToMaterialProfileSet != null)
                    mat2 = new IfcMaterialProfile(mat2.Name, mat2.Material, mat2.Profile);
                // Only the start profile goes into items. The end profile is wrapped in its own
                // set, which is assigned to mTaperEnd.
                return new IfcMaterialProfileSet(mName, items) { mTaperEnd = new IfcMaterialProfileSet(mat2.Name, mat2) };
            }
            return null;
        }
    }
}

/*
 * Models a solid made by placing profiles at positions along a composite spine curve, and builds
 * Rhino geometry from it. An instance is made by the public constructor, copied into another
 * database, or read from STEP text by parse, which resolves step ids through a dictionary of
 * already parsed entities. BuildStringSTEP writes the same three attributes back in the same
 * order. Geometry requests go through GetGeometryWorker to getBrep, which tries a sweep for two
 * profiles on a curved spine and otherwise lofts all placed profile curves. When the first profile
 * is an area, getBrep caps the lofted result.
 */
using ZenviNia.STEP;
using Rhino.Geometry;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace ZenviNia.Ifc
{
    [Serializable]
    public class IfcSectionedSpine : IfcGeometricRepresentationItem
    {
        /// <summary>
        /// The spine along which the profiles are placed; parse, BuildStringSTEP and getBrep
        /// dereference it, so it must be set before they run.
        /// </summary>
        internal IfcCompositeCurve mSpineCurve = null;
        public IfcCompositeCurve SpineCurve { get { return mSpineCurve; } set { mSpineCurve = value; } }

        public LIST<IfcProfileDef> CrossSections { get { return mCrossSections; } }
        public LIST<IfcAxis2Placement3D> CrossSectionPositions { get { return mCrossSectionPositions; } }

        /// <summary>
        /// Parallel to mCrossSectionPositions: profile i is placed by position i, and both geometry
        /// methods index the positions list by profile index, so it needs at least as many entries
        /// as there are profiles.
        /// </summary>
        internal LIST < IfcProfileDef> mCrossSections = new LIST<IfcProfileDef>();
        internal LIST<IfcAxis2Placement3D> mCrossSectionPositions = new LIST<IfcAxis2Placement3D>();

        internal IfcSectionedSpine() : base() { }
        /// <summary>
        /// Copies i into database m by duplicating each referenced entity through m.Factory; list
        /// order is kept, so each profile stays paired with its position.
        /// </summary>
        internal IfcSectionedSpine(DatabaseIfc m, IfcSectionedSpine i, DuplicateOptions options) : base(m, i, options)
        {
            SpineCurve = m.Factory.Duplicate(i.SpineCurve) as IfcCompositeCurve;
            CrossSections.AddRange(i.CrossSections.ConvertAll(x => m.Factory.Duplicate(x) as IfcProfileDef));
            CrossSectionPositions.AddRange(i.CrossSectionPositions.ConvertAll(x => m.Factory.Duplicate(x) as IfcAxis2Placement3D));
        }

        public IfcSectionedSpine(IfcCompositeCurve spine, IEnumerable<IfcProfileDef> crossSections, IEnumerable<IfcAxis2Placement3D> positions) : base()
        {
            SpineCurve = spine;
            CrossSections.AddRange(crossSections);
            CrossSectionPositions.AddRange(positions);
        }

        protected override string BuildStringSTEP(ReleaseVersion release)
        {
            // Attribute order is spine, profile list, position list, and must match parse.
            return "#" + SpineCurve.StepId.ToString() + ",(" + string.Join(",", CrossSections.ConvertAll(x=> "#"+x.StepId.ToString())) + "),(" + string.Join(",", mCrossSectionPositions.ConvertAll(x => "#" + x.StepId.ToString())) + ")";
        }

        /// <summary>
        /// Reads one link and then two link lists. Each id is looked up in dictionary, so a
        /// referenced entity missing from it throws KeyNotFoundException, and an entity of another
        /// type becomes null through the as cast.
        /// </summary>
        internal override void parse(string str, ref int pos, ReleaseVersion schema, int stepLineNumber, ConcurrentDictionary<int, BaseClassIfc> dictionary)
        {
            int index = ParserSTEP.StripLink(str, ref pos, stepLineNumber);
            SpineCurve = dictionary[index] as IfcCompositeCurve;
            CrossSections.AddRange(ParserSTEP.StripListLink(str, ref pos, stepLineNumber).ConvertAll(x => dictionary[x] as IfcProfileDef));
            CrossSectionPositions.AddRange(ParserSTEP.StripListLink(str, ref pos, stepLineNumber).ConvertAll(x => dictionary[x] as IfcAxis2Placement3D));
        }

        /// <summary>
        /// Reports the step id of the last position, or the base id when there are no positions.
        /// </summary>
        internal override int GetCoreStepId()
        {
            IfcAxis2Placement3D placement = CrossSectionPositions.LastOrDefault();
            if (placement != null)
                return placement.StepId;
            return base.GetCoreStepId();
        }

        /// <summary>
        /// Each profile curve is moved by its own position first and then by t; for example, a
        /// profile positioned at (0,0,5) with t shifting x by 10 ends at (10,0,5).
        /// </summary>
        internal List<Curve> getCrossSectionCurves(Transform t, GeometryGenerateOptions gen, IfcProduct.GeometryCache cache)
        {
            List<Curve> ret = new List<Curve>(mCrossSections.Count);
            LIST<IfcProfileDef> cross = CrossSections;
            LIST<IfcAxis2Placement3D> crossPositions = CrossSectionPositions;
            for (int i = 0; i < cross.Count; i++)
            {
                Curve curve = cross[i].generateCurve(gen, cache);
                curve.Transform(crossPositions[i].Transform());
                curve.Transform(t);
                ret.Add(curve);
            }
            return ret;
        }

        internal Brep getBrep(GeometryGenerateOptions opt, IfcProduct.GeometryCache cache)
        {
            double factor = opt.DeviationTolerance;
            double tolerance = opt.Tolerance;
            Brep result = null;
            LIST<IfcProfileDef> crossSections = CrossSections;
            LIST<IfcAxis2Placement3D> crossSectionPositions = CrossSectionPositions;
            Curve ic = SpineCurve.Curve(opt, cache);
            // With exactly two profiles on a non-linear spine, a join along the spine is tried
            // first when both profiles yield a curve. A missing curve, or a null or invalid
            // result, falls through to the plain loft below.
            if (crossSections.Count == 2 && !ic.IsLinear(tolerance))
            {
                Curve c0 = crossSections[0].generateCurve(opt, cache);
                Curve c1 = crossSections[1].generateCurve(opt, cache);
                if (c0 != null && c1 != null)
                {
                    c0.Transform(crossSectionPositions[0].Transform());
                    c1.Transform(crossSectionPositions[1].Transform());
                    // Whether the sweep gets caps is decided by the first profile alone, and the
                    // sweep uses the database tolerances rather than opt.Tolerance.
                    Brep res = SolviFen.SolviFen.sweepProfiles(ic, new List<Curve>() { c0, c1 }, crossSections[0].mProfileType == IfcProfileTypeEnum.AREA, Vector3d.Unset, Database.Tolerance, Database.ToleranceAngleRadians);
                    if (res != null && res.IsValid)
                        return res;
                }
            }
            // Profiles whose curve is null are skipped here, but closedProfile is still taken from
            // the first profile even when its curve is missing.
            List<Curve> bcs = new List<Curve>();
            bool closedProfile = false;
            for (int i = 0; i < crossSections.Count; i++)
            {
                IfcProfileDef prof = crossSections[i];
                if (i == 0)
                    closedProfile = prof.mProfileType == IfcProfileTypeEnum.AREA;
                IfcAxis2Placement3D place = crossSectionPositions[i];
                Curve orig = prof.generateCurve(opt, cache);
                if (orig != null)
                {
                    orig.Transform(place.Transform());
                    bcs.Add(orig);
                }
            }
            // A loft needs at least two curves; three profiles with one null curve still loft the
            // other two.
            if (bcs.Count < 2)
                return null;
            // Only the spine's IsClosed flag reaches this loft call; the spine shape itself is not
            // passed.
            result = SolviFen.SolviFen.breakOut(bcs, LoftType.Normal, ic.IsClosed, tolerance);
            string log = "";
            // A null loft returns null; a non-null but invalid loft has its validity log printed
            // and is still used.
            if (result == null || !result.IsValidWithLog(out log))
            {
                if (result == null)
                    return null;
                valleBex.printMessage(log);
            }
            result = result.DuplicateBrep();
            // Only area profiles are capped; if CapPlanarHoles returns null or throws, the
            // uncapped brep is returned.
            if (closedProfile)
            {
                try
                {
                    Brep cap = result.CapPlanarHoles(tolerance);
                    if (cap != null)
                        result = cap;
                }
                catch (Exception)
                {

                }
            }
            return result;
        }
        internal Mesh getMesh(double factor)
        {
            return null;
        }
        /// <summary>
        /// The geometry is always the result of getBrep, so it can be null.
        /// </summary>
        internal override GeometryBase GetGeometryWorker(GeometryGenerateOptions opt, IfcProduct.GeometryCache cache)
        {
            return getBrep(opt, cache);
        }
    }
}

/*
 * Defines DSTV structural-model records that each round-trip through a STEP-style parameter
 * string, where BuildStringSTEP writes the fields in the same order that Parse reads them, and
 * that feed an IFC structural analysis model. Records link to each other by StepId and resolve
 * those links through Database. Node places its Vertex through its SubStructure's plane and
 * registers a point connection in db.mNodeMap, and Material registers an IfcMaterial. The action
 * records are only queued by AddIfcEntity and are converted later: Nodal_Action needs mNodeMap and
 * mLoadCases already filled, and Element_Action needs a dictionary of curve members.
 */
using ZenviNia.Ifc;
using ZenviNia.STEP;
using Rhino;
using Rhino.Display;
using Rhino.Geometry;
using System;
using System.Collections.Generic;

namespace ZenviNia.DSTV
{
    /// <summary>
    /// A load on the members listed in nrel0 within load case nrel. si is the start distance along
    /// each member, ei is the loaded length and a is the magnitude.
    /// </summary>
    public class Element_Action : BaseClassDSTV
    {
        private Element_ActionKSEnum ks;
        private double si;
        private double ei;
        private Element_ActionRIEnum ri;
        private Element_ActionTypeEnum type;
        private double a;

        public int NR {  get {  return nr; } }
        private int nr = int.MaxValue;

        private int nrel = 0;
        private List<int> nrel0 = new List<int>();
        /// <summary>
        /// NaN means no second magnitude was given, and it is written back as an optional value.
        /// CreateIfcMember compares it with a.
        /// </summary>
        private double n2p2 = double.NaN;

        internal Element_Action() { }

        protected override string BuildStringSTEP()
        {
            // The field order here must stay in step with Parse, or a written record will not read
            // back.
            return ParserSTEP.IntOptionalToString(nr) + "," + ParserSTEP.ListLinksToString(nrel0) +
               "," + ParserSTEP.LinkToString(nrel)+",." + ks.ToString() + ".," + ParserSTEP.DoubleToString(si) +
                ","+ParserSTEP.DoubleToString(ei)+ ",." + ri.ToString() + ".,." + type .ToString()+ ".," + ParserSTEP.DoubleToString(a) +","+ParserSTEP.DoubleOptionalToString(n2p2);
        }
        internal static Element_Action Parse(string str) { Element_Action ba = new Element_Action(); int pos = 0; ba.Parse(str, ref pos, str.Length); return ba; }
        protected void Parse(string str, ref int pos, int len)
        {
            nr = ParserSTEP.StripInt(str, ref pos, len);
            nrel0 = ParserSTEP.StripListLink(str, ref pos, len);
            nrel = ParserSTEP.StripLink(str, ref pos, len);
            // StripField returns the enumeration literal with its surrounding dots, so they are
            // removed before the case-insensitive TryParse. If the text is not recognised, ks gets
            // the enum's zero value.
            Enum.TryParse<Element_ActionKSEnum>(ParserSTEP.StripField(str, ref pos, len).Replace(".", ""), true, out ks);
            si = ParserSTEP.StripDouble(str, ref pos, len);
            ei = ParserSTEP.StripDouble(str, ref pos, len);
            Enum.TryParse<Element_ActionRIEnum>(ParserSTEP.StripField(str, ref pos, len).Replace(".", ""), true, out ri);
            Enum.TryParse<Element_ActionTypeEnum>(ParserSTEP.StripField(str, ref pos, len).Replace(".", ""), true, out type);
            a = ParserSTEP.StripDouble(str, ref pos, len);
            n2p2 = ParserSTEP.StripDouble(str, ref pos, len);
        }
        /// <summary>
        /// Nothing is built here because the members and load cases this action refers to may not
        /// exist yet; CreateIfcMember does the work later.
        /// </summary>
        internal override void AddIfcEntity(IfcStructuralAnalysisModel m, DatabaseDSTV.IfcConversion db)
        {
            db.mElementActions.Add(this);
        }
        /// <summary>
        /// Builds the IFC actions for this load. Member ids in nrel0 are looked up in _mems, so a
        /// missing id throws KeyNotFoundException. The load is a point load when ei is under 0.001,
        /// a whole-member linear action when it starts at 0 and covers the member's axis length,
        /// and a ranged curve action otherwise.
        /// </summary>
        internal void CreateIfcMember(DatabaseIfc m, DatabaseDSTV.IfcConversion db, Dictionary<int, IfcStructuralCurveMember> _mems)
        {
            IfcStructuralLoadLinearForce lf = null;
            IfcStructuralLoadCase lc = db.mLoadCases[nrel];
            // The load counts as global for both WCS and SCS, unlike Nodal_Action, which treats
            // only WCS as global.
            bool global = ks == Element_ActionKSEnum.WCS || ks == Element_ActionKSEnum.SCS;
            // Only uniform loads go on. For example, a=2 with n2p2=3 returns without creating
            // anything, while n2p2 of NaN or 2.0000001 continues.
            if (!double.IsNaN(n2p2) && !(Math.Abs(n2p2 - a) < 1e-6))
                return;
            double minLenForSTEPToUse = 0.001, localTol = m.Tolerance;
            // A loaded length below 0.001 is treated as a concentrated load at distance si, and a
            // is used without scaling.
            if (ei < minLenForSTEPToUse)
            {
                IfcStructuralLoadSingleForce sf = null;
                if (ri == Element_ActionRIEnum.UX)
                    sf = new IfcStructuralLoadSingleForce(m) { ForceX = a, };
                else if (ri == Element_ActionRIEnum.UY)
                    sf = new IfcStructuralLoadSingleForce(m) { ForceY = a, };
                else if (ri == Element_ActionRIEnum.UZ)
                    sf = new IfcStructuralLoadSingleForce(m) { ForceZ = a, };
                else if (ri == Element_ActionRIEnum.MX)
                    sf = new IfcStructuralLoadSingleForce(m) { MomentX = a, };
                else if (ri == Element_ActionRIEnum.MY)
                    sf = new IfcStructuralLoadSingleForce(m) { MomentY = a, };
                else if (ri == Element_ActionRIEnum.MZ)
                    sf = new IfcStructuralLoadSingleForce(m) { MomentZ = a, };
                IfcStructuralLoadConfiguration lc0 = new IfcStructuralLoadConfiguration(sf, si);
                // One DISCRETE curve action is created per listed member, all sharing the same
                // load case and configuration.
                nrel0.ForEach(x => new IfcStructuralCurveAction(lc, _mems[x], lc0, global, false, IfcStructuralCurveActivityTypeEnum.DISCRETE));
                return;
            }
            // Linear forces are multiplied by 1000 but moments are not, so a=2.5 in UZ gives
            // LinearForceZ 2500, while a=2.5 in MY stays 2.5.
            if (ri == Element_ActionRIEnum.UX)
                lf = new IfcStructuralLoadLinearForce(m) { LinearForceX = a*1000 };
            else if (ri == Element_ActionRIEnum.UY)
                lf = new IfcStructuralLoadLinearForce(m) { LinearForceY = a * 1000 };
            else if (ri == Element_ActionRIEnum.UZ)
                lf = new IfcStructuralLoadLinearForce(m) { LinearForceZ = a * 1000 };
            else if (ri == Element_ActionRIEnum.MX)
                lf = new IfcStructuralLoadLinearForce(m) { LinearMomentX = a };
            else if (ri == Element_ActionRIEnum.MY)
                lf = new IfcStructuralLoadLinearForce(m) { LinearMomentY = a };
            else if (ri == Element_ActionRIEnum.MZ)
                lf = new IfcStructuralLoadLinearForce(m) { LinearMomentZ = a };
            List<IfcStructuralCurveMember> list = new List<IfcStructuralCurveMember>();
            // A load starting within 0.001 of the member start that also spans the axis length
            // within 0.001 becomes a plain linear action on the whole member. For example, si=0,
            // ei=5 on an axis of length 5.0004 qualifies, while ei=3 goes to the list.
            if (si < minLenForSTEPToUse)
            {
                foreach (int j in nrel0)
                {
                    IfcStructuralCurveMember i = _mems[j];
                    if (Math.Abs(ei - i.getAxis(localTol).Length) < minLenForSTEPToUse)
                        new IfcStructuralLinearAction(lc, _mems[j], lf, global, false);
                    else
                        list.Add(_mems[j]);
                }
            }
            else
                list.AddRange(nrel0.ConvertAll(x => _mems[x]));
            if (list.Count > 0)
            {
                // The same load is set at both ends, so it is constant from si to si+ei. For
                // example, si=2 and ei=3 load the stretch from 2 to 5.
                IfcStructuralLoadConfiguration lc0 = new IfcStructuralLoadConfiguration(lf, si, lf, si + ei);
                list.ForEach(x => new IfcStructuralCurveAction(lc, x, lc0, global, false, IfcStructuralCurveActivityTypeEnum.LINEAR));
            }
        }
    }
    /// <summary>
    /// A named material whose properties default to NaN, meaning unset, and are written as optional
    /// values.
    /// </summary>
    public class Material : BaseClassDSTV
    {
        public string BEZ { get { return bez; } set { bez = value; } }
        public double E { get { return E0; } set { E0 = value; } }
        public double G { get { return G0; } set { G0 = value; } }
        public double RHO { get { return RHO0; } set { RHO0 = value; } }
        public double ALPHA_T { get { return ALPHA_T0; } set { ALPHA_T0 = value; } }

        private int nr = int.MinValue;
        private string bez = "";
        private double E0 = double.NaN, G0 = double.NaN, RHO0 = double.NaN, ALPHA_T0 = double.NaN, EL = double.NaN, GL = double.NaN, EZ = double.NaN, GYZ = double.NaN;

        public Material() { }
        internal Material(DatabaseDSTV db, string name) : base(db) { this.bez = name; }

        protected override string BuildStringSTEP()
        {
            return ParserSTEP.IntOptionalToString(nr) + ",'" + BEZ +
               "'," + ParserSTEP.DoubleOptionalToString(E0) + ',' + ParserSTEP.DoubleOptionalToString(G0) + ',' + ParserSTEP.DoubleOptionalToString(RHO0) + ',' + ParserSTEP.DoubleOptionalToString(ALPHA_T0) + ',' + ParserSTEP.DoubleOptionalToString(EL) + ',' + ParserSTEP.DoubleOptionalToString(GL) + ',' + ParserSTEP.DoubleOptionalToString(EZ) + ',' + ParserSTEP.DoubleOptionalToString(GYZ);
        }
        internal static Material Parse(string str) { Material p = new Material(); int pos = 0; p.Parse(str, ref pos, str.Length); return p; }
        protected void Parse(string str, ref int pos, int len)
        {
            nr = ParserSTEP.StripInt(str, ref pos, len);
            bez = ParserSTEP.StripString(str, ref pos, len);
            E0 = ParserSTEP.StripDouble(str, ref pos, len);
            G0 = ParserSTEP.StripDouble(str, ref pos, len);
            RHO0 = ParserSTEP.StripDouble(str, ref pos, len);
            ALPHA_T0 = ParserSTEP.StripDouble(str, ref pos, len);
            EL = ParserSTEP.StripDouble(str, ref pos, len);
            GL = ParserSTEP.StripDouble(str, ref pos, len);
            EZ = ParserSTEP.StripDouble(str, ref pos, len);
            GYZ = ParserSTEP.StripDouble(str, ref pos, len);
        }
        /// <summary>
        /// Registers the material under this record's StepId in db.mMaterials. Adding the same
        /// StepId twice throws because the map only accepts unique keys.
        /// </summary>
        internal override void AddIfcEntity(IfcStructuralAnalysisModel m, DatabaseDSTV.IfcConversion db)
        {
            IfcMaterial mat = new IfcMaterial(m.Database, BEZ);
            mat.SetMechanical(0, E, G, 0,ALPHA_T, RHO, new List<int>());
            db.mMaterials.Add(StepId, mat);
        }
    }
    /// <summary>
    /// A load applied to each node listed in nrel0 within the load case referenced by iact.
    /// </summary>
    public class Nodal_Action : BaseClassDSTV
    {
        public int NR { get { return nr; } set { nr = value; } }

        private int nr = int.MinValue;

        private List<int> nrel0 = new List<int>();
        private int iact;
        private Nodal_ActionKSEnum ks;
        private Nodal_ActionRIEnum ri;
        private Nodal_ActionTypeEnum type;
        /// <summary>
        /// Returns null when the referenced record is not an Action. The setter stores only the
        /// StepId.
        /// </summary>
        public Action ACT { get { return Database[iact] as Action; } set { iact = value.StepId; } }
        private double a = double.NaN;

        internal Nodal_Action() {
        }

        protected override string BuildStringSTEP()
        {
            // nr is written with IntToString rather than the optional form used by the other
            // records.
            return ParserSTEP.IntToString(nr)+"," + ParserSTEP.ListLinksToString(nrel0) +
               ","+ParserSTEP.IntToString(iact)+",." + ks.ToString() + ".,." + ri.ToString() + ".,." + type .ToString()+ ".," + ParserSTEP.DoubleToString(a);
        }
        internal static Nodal_Action Parse(string str) { Nodal_Action bp = new Nodal_Action(); int pos = 0; bp.Parse(str, ref pos, str.Length); return bp; }
        protected void Parse(string str, ref int pos, int len)
        {
            nr = ParserSTEP.StripInt(str, ref pos, len);
            nrel0 = ParserSTEP.StripListLink(str, ref pos, len);
            iact = ParserSTEP.StripLink(str, ref pos, len);
            Enum.TryParse<Nodal_ActionKSEnum>(ParserSTEP.StripField(str, ref pos, len).Replace(".", ""), true, out ks);
            Enum.TryParse<Nodal_ActionRIEnum>(ParserSTEP.StripField(str, ref pos, len).Replace(".", ""), true, out ri);
            Enum.TryParse<Nodal_ActionTypeEnum>(ParserSTEP.StripField(str, ref pos, len).Replace(".", ""), true, out type);
            a = ParserSTEP.StripDouble(str, ref pos, len);
        }
        internal override void AddIfcEntity(IfcStructuralAnalysisModel m, DatabaseDSTV.IfcConversion db)
        {
            db.mNodeActions.Add(this);
        }

        /// <summary>
        /// Must run after every Node has added itself to db.mNodeMap, because the ids in nrel0 are
        /// looked up there. Forces and moments both use a unscaled.
        /// </summary>
        internal void CreateIfcPointAction(DatabaseIfc m, DatabaseDSTV.IfcConversion db)
        {
            IfcStructuralLoadSingleForce lf = null;
            if (ri == Nodal_ActionRIEnum.UX)
                lf = new IfcStructuralLoadSingleForce(m) { ForceX = a, };
            else if (ri == Nodal_ActionRIEnum.UY)
                lf = new IfcStructuralLoadSingleForce(m) { ForceY = a, };
            else if (ri == Nodal_ActionRIEnum.UZ)
                lf = new IfcStructuralLoadSingleForce(m) { ForceZ = a, };
            else if (ri == Nodal_ActionRIEnum.MX)
                lf = new IfcStructuralLoadSingleForce(m) { MomentX = a, };
            else if (ri == Nodal_ActionRIEnum.MY)
                lf = new IfcStructuralLoadSingleForce(m) { MomentY = a, };
            else if (ri == Nodal_ActionRIEnum.MZ)
                lf = new IfcStructuralLoadSingleForce(m) { MomentZ = a, };
            // The same iact link that ACT resolves is used here as the key into the converted load
            // cases.
            IfcStructuralLoadCase lc = db.mLoadCases[iact];
            nrel0.ForEach(x => new IfcStructuralPointAction(lc, db.mNodeMap[x], lf, ks == Nodal_ActionKSEnum.WCS));
        }
    }
    /// <summary>
    /// A numbered structural node whose coordinates are those of Vertex K, expressed in the local
    /// plane of SubStructure SUB.
    /// </summary>
    public class Node : BaseClassDSTV
    {
        private string uid;
        private int isub;
        private int k;
        public SubStructure SUB { get { return Database[isub] as SubStructure; } set { isub = value.StepId; } }
        public Vertex K { get { return Database[k] as Vertex; } set { k = value.StepId; } }
        public string UID { get { return uid; } set { uid = value; } }
        public int NR { get { return nr; } set { nr = value; } }
        public string Date { get { return date; } set { date = value; } }

        private int nr = int.MinValue;
        private string date = "";
        internal Node() { }
        /// <summary>
        /// The uid is built from nr, so nr 7 gives "KNM7", and date records the time the node was
        /// created.
        /// </summary>
        internal Node(DatabaseDSTV db, int nr, SubStructure sub, Vertex k) : base(db)
        {
            uid = "KNM" + nr.ToString();
            this.date = System.DateTime.Now.ToString("yyyy-mm-dd_hh:mm:ss");
            this.nr = nr;
            isub = sub.StepId;
            this.k = k.StepId;
        }
        protected override string BuildStringSTEP()
        {
            return "'" + uid + "'," + ParserSTEP.IntOptionalToString(nr) + ",'" + date + "'," +
               ParserSTEP.LinkToString(isub) + "," + ParserSTEP.LinkToString(k);
        }
        internal static Node Parse(string str) { Node p = new Node(); int pos = 0; p.Parse(str, ref pos, str.Length); return p; }
        protected void Parse(string str, ref int pos, int len)
        {
            uid = ParserSTEP.StripString(str, ref pos, len);
            nr = ParserSTEP.StripInt(str, ref pos, len);
            date = ParserSTEP.StripString(str, ref pos, len);
            isub = ParserSTEP.StripLink(str, ref pos, len);
            k = ParserSTEP.StripLink(str, ref pos, len);
        }
        /// <summary>
        /// Converts the local coordinates to a world point and registers the resulting point
        /// connection in db.mNodeMap, where Nodal_Action finds it by StepId.
        /// </summary>
        internal override void AddIfcEntity(IfcStructuralAnalysisModel m, DatabaseDSTV.IfcConversion db)
        {
            Vertex v = K;
            Plane p = SUB.pln;
            // PointAt adds X, Y and Z times the plane's three axes to its origin. Because of how
            // pln is built, the local Y is the normal of the KI-KJ-KR triangle.
            Point3d pti = p.PointAt(v.X, v.Y, v.Z);
            IfcStructuralPointConnection candidate = new IfcStructuralPointConnection(m, new IfcVertexPoint(new IfcCartesianPoint(m.Database, pti)));
            // A positive nr becomes the IFC name and keeps uid as the description. Otherwise uid
            // alone is the name.
            if (nr > 0)
            {
                candidate.Name = nr.ToString();
                candidate.Description = uid;
            }
            else
                candidate.Name = uid;
            db.mNodeMap.Add(StepId, candidate);
        }
    }
    /// <summary>
    /// A substructure defined by three vertices. KI is the origin, KJ gives the local X direction
    /// and KR fixes the orientation of the other axes.
    /// </summary>
    public class SubStructure : BaseClassDSTV
    {
        private string bez;
        private int ki;
        private int kj;
        private int kr;
        public int NR { get { return nr; } set { nr = value; } }
        public string BEZ { get { return bez; } set { bez = value; } }
        public Vertex KI { get { return Database[ki] as Vertex; } set { ki = value.StepId; } }
        public Vertex KJ { get { return Database[kj] as Vertex; } set { kj = value.StepId; } }
        public Vertex KR { get { return Database[kr] as Vertex; } set { kr = value.StepId; } }
        private int nr = int.MinValue;

        private SubStructureTypeEnum type = SubStructureTypeEnum.THREE_DIM;

        /// <summary>
        /// Starts as Plane.Unset, which is invalid, so the first read of pln computes it and later
        /// reads return the cached value. Set KI, KJ and KR before the first read.
        /// </summary>
        internal Plane pl = Plane.Unset;
        internal SubStructure() { }
        internal SubStructure(DatabaseDSTV db, int nr, SubStructureTypeEnum type, string bez, Vertex vki, Vertex vkj, Vertex vkr) : base(db)
        {
            this.nr = nr;
            this.bez = bez;
            this.type = type;
            ki = vki.StepId; kj = vkj.StepId; kr = vkr.StepId;
        }
        protected override string BuildStringSTEP()
        {
            return ParserSTEP.IntOptionalToString(nr) + ",." + type.ToString() + ".,'" + bez.ToString() + "'," + ParserSTEP.LinkToString(ki) + "," + ParserSTEP.LinkToString(kj) + "," + ParserSTEP.LinkToString(kr);
        }
        internal static SubStructure Parse(string str) { SubStructure p = new SubStructure(); int pos = 0; p.Parse(str, ref pos, str.Length); return p; }
        protected void Parse(string str, ref int pos, int len)
        {
            nr = ParserSTEP.StripInt(str, ref pos, len);
            Enum.TryParse<SubStructureTypeEnum>(ParserSTEP.StripField(str, ref pos, len).Replace(".", ""), true, out type);
            bez = ParserSTEP.StripString(str, ref pos, len);
            ki = ParserSTEP.StripLink(str, ref pos, len);
            kj = ParserSTEP.StripLink(str, ref pos, len);
            kr = ParserSTEP.StripLink(str, ref pos, len);
        }
        internal Plane pln
        {
            get
            {
                if (pl.IsValid)
                    return pl;
                Point3d pt = KI.pt;
                Vector3d x = KJ.pt - pt;
                Vector3d y = KR.pt - pt;
                // The plane's Y direction is cross(KR-KI, KJ-KI), so its Z axis points from KI
                // toward KR, perpendicular to X. For KI=(0,0,0), KJ=(1,0,0) and KR=(0,1,0) this
                // gives X=(1,0,0), Y=(0,0,-1) and Z=(0,1,0).
                pl = new Plane(pt, x, Vector3d.CrossProduct(y, x));
                return pl;
            }
        }
    }
    /// <summary>
    /// A numbered point whose coordinates Node reads as local coordinates within a substructure
    /// plane.
    /// </summary>
    public class Vertex : BaseClassDSTV
    {
        public int NO { get { return no; } set { no = value; } }
        public double X { get { return x; } set { x = value; } }
        public double Y { get { return y; } set { y = value; } }
        public double Z { get { return z; } set { z = value; } }
        private int no;
        private double x;
        /// <summary>
        /// Y and Z start as NaN while X starts at 0, so a vertex created with the parameterless
        /// constructor and never parsed keeps NaN in Y and Z.
        /// </summary>
        private double y = double.NaN, z = double.NaN;
        double zorig = double.NaN;
        public Vertex() { }
        internal Vertex(DatabaseDSTV db, int no, double x, double y, double z) : base(db)
        {
            NO = no;
            X = x;
            Y = y;
            Z = z;
        }
        /// <summary>
        /// Used for vertices without a number, where NO is set to int.MinValue.
        /// </summary>
        internal Vertex(DatabaseDSTV db, double x, double y, double z) : base(db)
        {
            NO = int.MinValue;
            X = x;
            Y = y;
            Z = z;
        }

        protected override string BuildStringSTEP()
        {
            return ParserSTEP.IntOptionalToString(no) + "," + ParserSTEP.DoubleOptionalToString(X) + "," + ParserSTEP.DoubleOptionalToString(Y) + "," + ParserSTEP.DoubleOptionalToString(Z) + "," + ParserSTEP.DoubleOptionalToString(zorig);
        }
        internal static Vertex Parse(string str) { Vertex p = new Vertex(); int pos = 0; p.Parse(str, ref pos, str.Length); return p; }
        protected virtual void Parse(string str, ref int pos, int len)
        {
            no = ParserSTEP.StripInt(str, ref pos, len);
            X = ParserSTEP.StripDouble(str, ref pos, len);
            y = ParserSTEP.StripDouble(str, ref pos, len);
            z = ParserSTEP.StripDouble(str, ref pos, len);
            // zorig is read and written back with the record but has no property for setting it.
            zorig = ParserSTEP.StripDouble(str, ref pos, len);
        }
        /// <summary>
        /// A new Point3d is built on every read, so changes to X, Y or Z show up at once.
        /// </summary>
        internal Point3d pt { get { return new Point3d(X, Y, Z); } }
    }
}

/*
 * Wraps the support and mass types of a structural model as Grasshopper data: line, area and solid
 * springs, node springs, node supports and point masses. Each wrapper's parameterless constructor
 * creates a fresh value, so ToString can read Value without a null check. Each Duplicate passes
 * the wrapper to a base constructor. The three SAP spring wrappers share one text rule, while the
 * two node wrappers build their text from six components in the order X, Y, Z, XX, YY, ZZ.
 */
using System;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using System.Drawing;
using ZenviNia.Structure;
using ZenviNia.Structure.Props;
using ZenviNia.Structure.SAP;
using GH_IO.Serialization;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;
namespace ZenviNia.GH.Structure
{
    public class GH_LineSupport : GH_Goo<SAPLineSpring>
    {
        public GH_LineSupport()
        {
            this.Value = new SAPLineSpring();
        }
        public GH_LineSupport(SAPLineSpring lineSpring) : base(lineSpring) { }
        public GH_LineSupport(GH_LineSupport sprt) : base(sprt) { }

        /// <summary>
        /// Calls the spring's ToString twice, once to test it and once to return it. An empty
        /// result falls back to the fixed label, so a spring whose text is empty shows as
        /// LineSupport.
        /// </summary>
        public override string ToString()
        {
            if (!this.Value.ToString().Equals(""))
                return this.Value.ToString();
            return "LineSupport";
        }
        public GH_LineSupport DuplicateLineSupport() { return new GH_LineSupport(this); }
        public override bool IsValid { get { return true; } }
        public override IGH_Goo Duplicate() { return DuplicateLineSupport(); }
        public override string TypeDescription { get { return "Line Support - Defines a distributed support along the length of a beam, cable or line object (SAP models only)"; } }
        public override string TypeName { get { return "Line Support"; } }
    }

    public class GH_AreaSupport : GH_Goo<SAPAreaSpring>
    {
        public GH_AreaSupport()
        {
            this.Value = new SAPAreaSpring();
        }
        public GH_AreaSupport(SAPAreaSpring areaSpring) : base(areaSpring) { }
        public GH_AreaSupport(GH_AreaSupport sprt) : base(sprt) { }

        /// <summary>
        /// Uses the same fallback rule as the line support, labelling an empty result AreaSupport.
        /// </summary>
        public override string ToString()
        {
            if (!this.Value.ToString().Equals(""))
                return this.Value.ToString();
            return "AreaSupport";
        }
        public GH_AreaSupport DuplicateAreaSupport() { return new GH_AreaSupport(this); }
        public override bool IsValid { get { return true; } }
        public override IGH_Goo Duplicate() { return DuplicateAreaSupport(); }
        public override string TypeDescription { get { return "Area Support - Defines a distributed support on the planar area of a 2d object (SAP models only)"; } }
        public override string TypeName { get { return "Area Support"; } }
    }

    public class GH_SolidSupport : GH_Goo<SAPSolidSpring>
    {
        public GH_SolidSupport()
        {
            this.Value = new SAPSolidSpring();
        }
        public GH_SolidSupport(SAPSolidSpring solidSpring) : base(solidSpring) { }
        public GH_SolidSupport(GH_SolidSupport sprt) : base(sprt) { }

        /// <summary>
        /// Uses the same fallback rule, labelling an empty result SolidSupport.
        /// </summary>
        public override string ToString()
        {
            if (!this.Value.ToString().Equals(""))
                return this.Value.ToString();
            return "SolidSupport";
        }
        public GH_SolidSupport DuplicateSolidSupport() { return new GH_SolidSupport(this); }
        public override bool IsValid { get { return true; } }
        public override IGH_Goo Duplicate() { return DuplicateSolidSupport(); }
        public override string TypeDescription { get { return "Solid Support - Defines a distributed support over the volume of a solid (SAP models only)"; } }
        public override string TypeName { get { return "Solid Support"; } }
    }

    public class GH_NodeSpringSupport : GH_Goo<StructPropSpring>
    {
        public GH_NodeSpringSupport()
        {
            Value = new StructPropSpring();
        }
        public GH_NodeSpringSupport(StructPropSpring sprt) : base(sprt) { }
        public GH_NodeSpringSupport(GH_NodeSpringSupport sprt) : base(sprt) { }
        /// <summary>
        /// Lists the six stiffness fields after the prefix Node[x:, separated by commas in the
        /// order X, Y, Z, XX, YY, ZZ. For example, a stiffness of 1000 in Z and 0 elsewhere reads
        /// Node[x:0, 0, 1000, 0, 0, 0.
        /// </summary>
        public override string ToString()
        {
            return "Node[x:" + this.Value.mStiffX.ToString() + ", " + this.Value.mStiffY.ToString() + ", " + this.Value.mStiffZ.ToString() + ", " + this.Value.mStiffXX.ToString() + ", " + this.Value.mStiffYY.ToString() + ", " + this.Value.mStiffZZ.ToString();
        }
        public GH_NodeSpringSupport DuplicateNodeSupport() { return new GH_NodeSpringSupport(this); }
        public override bool IsValid { get { return true; } }
        public override IGH_Goo Duplicate() { return DuplicateNodeSupport(); }
        public override string TypeDescription { get { return "Node Spring Support - Defines a spring support at a node"; } }
        public override string TypeName { get { return "Node Properties"; } }
    }

    /// <summary>
    /// Holds a restrained-node condition, as opposed to the spring stiffnesses held by
    /// GH_NodeSpringSupport.
    /// </summary>
    public class GH_NodeSupport : GH_Goo<StructNodeSupport>
    {
        public GH_NodeSupport()
        {
            Value = new StructNodeSupport();
        }
        public GH_NodeSupport(StructNodeSupport sprt) : base(sprt) { }
        public GH_NodeSupport(GH_NodeSupport sprt) : base(sprt) { }
        /// <summary>
        /// Uses the same layout with the upper-case prefix Node[X:, printing each of X, Y, Z, XX,
        /// YY, ZZ through its own ToString.
        /// </summary>
        public override string ToString()
        {
            return "Node[X:" + this.Value.X.ToString() + ", " + this.Value.Y.ToString() + ", " + this.Value.Z.ToString() + ", " + this.Value.XX.ToString() + ", " + this.Value.YY.ToString() + ", " + this.Value.ZZ.ToString();
        }
        public GH_NodeSupport DuplicateNodeSupport() { return new GH_NodeSupport(this); }
        public override bool IsValid { get { return true; } }
        public override IGH_Goo Duplicate() { return DuplicateNodeSupport(); }
        public override string TypeDescription { get { return "Node Support - Defines a restrained node"; } }
        public override string TypeName { get { return "Node Support"; } }
    }
    /// <summary>
    /// Point mass at a node for SAP models. Unlike the spring wrappers it has no fallback label, so
    /// a mass whose text is empty shows as empty.
    /// </summary>
    public class GH_PointMass : GH_Goo<SAPPointMass>
    {
        public GH_PointMass()
        {
            this.Value = new SAPPointMass();
        }
        public GH_PointMass(SAPPointMass mass) : base(mass) { }
        public GH_PointMass(GH_PointMass mass) : base(mass) { }

        public override string ToString()
        {
            return this.Value.ToString();
        }
        public GH_PointMass DuplicateMass() { return new GH_PointMass(this); }
        public override bool IsValid { get { return true; } }
        public override IGH_Goo Duplicate() { return DuplicateMass(); }
        public override string TypeDescription { get { return "Point Mass - Defines a mass distribution at a node (SAP models only)"; } }
        public override string TypeName { get { return "Point Mass"; } }
    }
}

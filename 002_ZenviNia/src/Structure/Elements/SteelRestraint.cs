using System;
using System.Collections.Generic;

namespace ZenviNia.Structure.Elements
{
    /// <summary>
    /// Class defining steel section restraints along length
    /// Defines the portions of steel section that are restrained, e.g. by a supported concrete slab 
    /// </summary>
    public class SteelRestraint : StructObj
    {
        /// <summary>
        /// Common Restraint Types are allows via this enumeration
        /// </summary>
        public enum CommonRestraint { Composite, SimplySupported, CantileverEnd1, CantileverEnd2 };
        /// <summary>
        /// Builds the composite set: node restraints at "Deck" and "BTM" plus an element restraint
        /// "Composite", all with height 0.
        /// </summary>
        internal static SteelRestraint Create(int index)
        {
            return new SteelRestraint(index, "Composite", new List<Restraint> { new Restraint(true, "Deck", 0, "Superseded GSA10"), new Restraint(true, "BTM", 0, "Superseded GSA10"), new Restraint(false, "Composite", 0, "") });
        }
        internal static SteelRestraint CreateSimplySupported(int index)
        {
            // Full restraints at START and END nodes, the pattern for a simply supported span.
            return new SteelRestraint(index, "SimplySupported", new List<Restraint> { new Restraint(true, "START", 0, ""), new Restraint(true, "END", 0, "") });
        }
        internal static SteelRestraint CreateCantielverEnd1(int index)
        {
            return new SteelRestraint(index, "CantileverEnd1", new Restraint(true, "Release", 0, "Superseded GSA10"));
        }
        internal static SteelRestraint CreateCantielverEnd2(int index)
        {
            return new SteelRestraint(index, "CantileverEnd2", new Restraint(true, "Restraint", 0, "Superseded GSA10"));
        }
        /// <summary>
        /// Structure to define an element end or interval restraint within SteelRestraint
        /// </summary>
        public class Restraint
        {
            internal bool mNode = true;
            internal string mReference = "ALL";
            internal double mHeight = 0;
            internal string gsaDescription = "";
            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="node">Flag for restraint at node in which case reference is node Name or Index, or false for element referencing Element List ("Height" parameter too?).</param>
            /// <param name="reference">Node Reference e.g. "All", or "ALL" for all</param>
            /// <param name="height">Height in Code, flag for full restraint (Height=0)</param>
            /// <param name="desc">GSA REL_DCI (Superseded GSA10); currently unknwown usage</param>
            public Restraint(bool node, string reference, double height, string desc)
            {
                mNode = node;
                mReference = reference;
                // Any casing of "all" is stored as "ALL", so "All" and "all" compare equal
                // afterwards; other references are kept as given.
                if (string.Compare(mReference, "all", true) == 0)
                    mReference = "ALL";
                mHeight = height;
                gsaDescription = desc;
            }
            /// <summary>
            /// string representation
            /// </summary>
            /// <returns>string representation</returns>
            public override string ToString()
            {
                
                // Example output for a node restraint on all nodes with height 0 and no
                // description: "Node ALL:0:".
                return (mNode ? "Node " : "Element ") + mReference + ":" + mHeight.ToString(valleBex.niDOT) + ":" + gsaDescription;
            }
        }

        /// <summary>
        /// Restraints keep the order they were added in; the constructors never remove or reorder
        /// entries.
        /// </summary>
        internal List<Restraint> mRestraints = new List<Restraint>();
        /// <summary>
        /// Constructor - empty 
        /// </summary>
        public SteelRestraint() : base() { }
        internal SteelRestraint(int i,string name,Restraint r) : base(i, name)
        {
            mRestraints.Add(r);
        }
        internal SteelRestraint(int i, string name, List<Restraint> restraints) : base(i, name)
        {
            mRestraints.AddRange(restraints);
        }
    }
}

using System;
using System.Collections.Generic;

namespace ZenviNia.Structure.Elements
{
    /// <summary>
    /// Abstract class defining a structural element i.e. a structural object that has two nodes and orientation
    /// </summary>
    public abstract class StructElementBase : StructObj
    {
        /// <summary> Node id of first end nde of structural line / element </summary>
		public int NodeA { get => mNodes[0]; set { if (mNodes == null) mNodes = new int[2]; mNodes[0] = value; } }
        /// <summary> Node id of second end nde of structural line / element </summary>
        public int NodeB { get => mNodes[1]; set { if (mNodes == null) mNodes = new int[2]; mNodes[1] = value; } }
        /// <summary> StructMember Release at end A </summary>
        public StructElementRelease ReleaseA { get => mReleases != null ? mReleases[0] : null; set { if (mReleases == null) mReleases = new StructElementRelease[] { new StructElementRelease(), new StructElementRelease() }; mReleases[0] = value; } }
        /// <summary> StructMember Release at end B </summary>
        public StructElementRelease ReleaseB { get => mReleases != null ? mReleases[1] : null; set { if (mReleases == null) mReleases = new StructElementRelease[] { new StructElementRelease(), new StructElementRelease() }; mReleases[1] = value; } }
        /// <summary> Id of node defining orientation / rotation of element </summary>
        public virtual int OrientNode { get => mOrientNode; set => mOrientNode = value; }
        /// <summary>
        /// Angle in degrees to rotation element 
        /// </summary>
		public virtual double RotationAngle { get => !double.IsNaN(mAngle) ? mAngle : 0.0; set => RotationAngleInternal = value; }
        /// <summary>
        /// Id of StructProperty used by this member
        /// </summary>
		public int PropID { get => propID; set { propID = value; } }
        /// <summary>
        /// Id of StructGroup used by this member
        /// </summary>
        public new int GroupID { get => mGroupID;set { mGroupID = value; } }

        /// <summary>
        /// propID and mGroupID are read and written directly by the property accessors, so setting
        /// them directly gives the same result.
        /// </summary>
        internal int propID;
        internal int mOrientNode;
        /// <summary>
        /// NaN marks an angle never set; the public getter reports it as 0.0, but
        /// RotationAngleInternal still returns NaN so callers can tell unset from zero.
        /// </summary>
        private double mAngle = Double.NaN;
        internal virtual double RotationAngleInternal { get => mAngle; set { mAngle = value; } }
		/// <summary>
		/// NodeA and NodeB index this array directly, so it must hold at least two entries; the
		/// setters only recreate it when it is null.
		/// </summary>
		internal int[] mNodes = new int[2];
        internal bool CheckRotation = true;
        internal Rhino.Geometry.Vector3d[] LocalAxes;
        /// <summary>
        /// Null until ReleaseA or ReleaseB is assigned; the getters then return null, and the first
        /// setter fills both ends with new releases before overwriting the one being set.
        /// </summary>
        internal StructElementRelease[] mReleases;
        internal Rhino.Geometry.Vector3d[] mOffsets;
		/// <summary>
		/// Constructor - empty
		/// </summary>
        public StructElementBase() : base()
        {
            // The default ends are -1 and -2, distinct values that no node assignment has yet
            // replaced.
            mNodes = new int[2] { -1, -2 };
		}
		internal StructElementBase(int i) : base(i) { }
        internal StructElementBase(StructElementBase m) : base(m)
        {
            propID = m.propID;
            // Copies the node ids into a new array so edits to one element's ends do not change
            // the other's.
            mNodes = new List<int>(m.mNodes).ToArray();
            mOrientNode = m.mOrientNode;
            mAngle = m.mAngle;
            // Axes are Vector3d structs, so copying element by element gives an independent array.
            if (m.LocalAxes != null)
            {
                int maxI = m.LocalAxes.GetUpperBound(0);
                LocalAxes = new Rhino.Geometry.Vector3d[maxI + 1];
                for (int i = 0; i < maxI + 1; ++i)
                    LocalAxes[i] = m.LocalAxes[i];
            }
            // Each release is duplicated so the copy owns its releases; a null entry in the source
            // array stays null in the copy.
            if (m.mReleases != null)
            {
                int Upper = m.mReleases.GetUpperBound(0);
                mReleases = new StructElementRelease[Upper + 1];
                for (int i = 0; i < Upper + 1; ++i)
                    mReleases[i] = m.mReleases[i]?.Duplicate();
            }
        }
    }
}

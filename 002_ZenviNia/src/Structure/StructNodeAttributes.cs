/*
 * Holds the attributes given to a structure node: color, name, restraint, spring support,
 * constraint axis, mLowID, detection tolerance, mass and spring property numbers, plane, mMerge,
 * point mass and a local-axis support flag. The copy constructor takes all thirteen fields from
 * another instance. The two internal constructors set only color, restraint, support, name, axis
 * and mLowID, and the longer one also sets the tolerance; everything else keeps its default.
 */
using System.Windows.Forms;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Display;
using Rhino.Input;
using Rhino.Input.Custom;
using Grasshopper;
using Grasshopper.Kernel;
using Rhino.Geometry.Intersect;




using Newtonsoft.Json;
using System.IO.Compression;

namespace ZenviNia.Structure
{
    public class StructNodeAttributes
    {

        public string mName = "";
        public System.Drawing.Color mCol;
        public int mAxis = 0;
        public int mLowID = 1;
        public double mDetectionTol;
        public StructNodeRestraint mRestraint;
        public StructNodeSupport mSpringStiff;
        public int mPointSpringProp;
        public int mMassProperty;
        /// <summary>
        /// mPlane starts as Plane.Unset, so a node that was never given a plane can be told apart
        /// from one on world XY.
        /// </summary>
        public Plane mPlane = Plane.Unset;
        public int mMerge;

        public ZenviNia.Structure.SAP.SAPPointMass PointMass;
        public bool mLocalAxisSupport = false;

        public StructNodeAttributes()
        {
        }

        /// <summary>
        /// atts must be non-null; Color and Name are read through their properties, which return
        /// mCol and mName.
        /// </summary>
        public StructNodeAttributes(StructNodeAttributes atts)
        {
            mCol = atts.Color;
            mRestraint = atts.mRestraint;
            mSpringStiff = atts.mSpringStiff;
            mPointSpringProp = atts.mPointSpringProp;
            mName = atts.Name;
            mAxis = atts.mAxis;
            mLowID = atts.mLowID;
            mDetectionTol = atts.mDetectionTol;
            mMassProperty = atts.mMassProperty;
            mPlane = atts.mPlane;
            mMerge = atts.mMerge;
            PointMass = atts.PointMass;
            mLocalAxisSupport = atts.mLocalAxisSupport;
        }

        /// <summary>
        /// Here mDetectionTol stays 0, mPlane stays Unset and PointMass stays null.
        /// </summary>
        internal StructNodeAttributes(System.Drawing.Color c, StructNodeRestraint r, StructNodeSupport s, string name, int axis, int l)
        {
            mCol = c;
            mRestraint = r;
            mSpringStiff = s;
            mName = name;
            mAxis = axis;
            mLowID = l;
        }

        internal StructNodeAttributes(System.Drawing.Color c, StructNodeRestraint r, StructNodeSupport s, string name, int axis, int l, double tol)
        {
            mCol = c;
            mRestraint = r;
            mSpringStiff = s;
            mName = name;
            mAxis = axis;
            mLowID = l;
            mDetectionTol = tol;
        }

        /// <summary>
        /// The properties read and write the fields directly, with no checks: ConstraintAxis maps
        /// to mAxis, SupportStiffness to mSpringStiff and SpringProp to mPointSpringProp.
        /// </summary>
        public System.Drawing.Color Color
        {
            get { return mCol; }
            set { mCol = value; }
        }
        public int ConstraintAxis
        {
            get { return mAxis; }
            set { mAxis = value; }
        }
        public string Name
        {
            get { return mName; }
            set { mName = value; }
        }
        public StructNodeRestraint Restraint
        {
            get { return mRestraint; }
            set { mRestraint = value; }
        }
        public StructNodeSupport SupportStiffness
        {
            get { return mSpringStiff; }
            set { mSpringStiff = value; }
        }
        public int SpringProp
        {
            get { return mPointSpringProp; }
            set { mPointSpringProp = value; }
        }
    }
}

/*
 * Holds truss tool options: end pins, tension-only and compression-only flags, local orientation
 * and end offsets. Field initializers set tension to 1 and the global-axis flag to true, and the
 * empty constructor adds nothing.
 */
using Rhino.Geometry;
using ZenviNia.Structure;
using ZenviNia.Structure.Props;

namespace ZenviNia.Structure
{
    internal class TrussSlynToolParams
    {
        internal bool mPinStart, mPinEnd, mTensionOnly, mCompressionOnly, mFlipDirection, mIsSling;
        internal Vector3d mLocalOrientation;
        internal double mOffsetStart, mOffsetEnd;
        internal bool mUseOffsets;
        internal double mTension = 1;
        internal bool mGlobalAxis = true;
        internal TrussSlynToolParams() { }
    }
}

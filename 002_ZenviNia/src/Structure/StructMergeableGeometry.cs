/*
 * Adds a mergeable flag, true by default, to StructObj for geometry objects. Constructors chain to
 * StructObj's own.
 */
namespace ZenviNia.Structure
{
    /// <summary>
    /// Subclass of <see cref="StructObj"/> with mergeable geometry representation
    /// </summary>
    public abstract class StructMergeableGeometry : StructObj
    {
        internal bool mMergeable = true;
        protected StructMergeableGeometry() : base() { }

        protected StructMergeableGeometry(IStructObj structObj)
           : base(structObj)
        { }
        /// <summary>
        /// Only this copy constructor carries the flag over; the IStructObj one leaves it true.
        /// </summary>
        protected StructMergeableGeometry(StructMergeableGeometry structObj)
           : base(structObj)
        {
            mMergeable = structObj.mMergeable;
        }
        protected StructMergeableGeometry(int id)
           : base(id)
        { }
    }
}

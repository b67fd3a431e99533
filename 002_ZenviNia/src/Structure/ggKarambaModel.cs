/*
 * Plain container of seven untyped object lists, each starting empty, for points, elements,
 * supports, loads, sections, materials and joints.
 */
using System.Collections.Generic;

namespace ZenviNia.Structure
{
    public class ggKarambaModel
    {
        public List<object > mPoints = new List<object >();
        public List<object > mElements = new List<object >();
        public List<object > mSupports = new List<object >();
        public List<object > mLoads = new List<object >();
        public List<object > mSections = new List<object >();
        public List<object > mMaterials = new List<object >();
        public List<object > mJoints = new List<object >();
    }
}

/*
 * Holds a named moving-load path as an ordered list of frame segments, plus its discretization
 * settings.
 */
using System.Collections.Generic;

namespace ZenviNia.Structure.SAP
{
    public class SAPMovingLoadPath : StructObj
    {
        internal double mMaxDiscretizationLength = 3.0, mDiscretizationFactor = 10.0;
        internal bool mSpecifyDiscretization = true;
        internal List<SAPMovingLoadPathSegment> mSegments = new List<SAPMovingLoadPathSegment>();
        /// <summary>
        /// Segments are copied into the path's own list; the id is whatever StructObj's
        /// parameterless constructor sets.
        /// </summary>
        public SAPMovingLoadPath(string name, IEnumerable< SAPMovingLoadPathSegment> segments, double maxDiscretizationLength, bool specifyDiscretization, double discretizationFactor)
        {
            mName = name;
            mSegments.AddRange(segments);
            mMaxDiscretizationLength = maxDiscretizationLength; 
            mSpecifyDiscretization = specifyDiscretization; 
            mDiscretizationFactor = discretizationFactor; 
        }
        /// <summary>
        /// Leaves the segment list empty and keeps the field defaults of 3.0 for the maximum length
        /// and 10.0 for the factor.
        /// </summary>
        internal SAPMovingLoadPath(int id, string name) : base(id, name) { }
    }
}

/*
 * Defines a curve member made of other curve members: the segment constructor uses the base's
 * material-free constructor and then adds each given segment with AddAggregated, while the other
 * constructors only forward to the base.
 */
using System;
using System.Collections.Generic;
namespace ZenviNia.Ifc
{
    [Serializable]
    public class IfcStructuralCurveMemberVarying : IfcStructuralCurveMember
    {
        internal IfcStructuralCurveMemberVarying() : base()
        {
        }

        internal IfcStructuralCurveMemberVarying(DatabaseIfc db, IfcStructuralCurveMemberVarying s, DuplicateOptions options) : base(db, s, options) 
        {
        }

        internal IfcStructuralCurveMemberVarying(IfcStructuralAnalysisModel model, int i, IEnumerable<IfcStructuralCurveMember> segments) : base(model, i) 
        {
            foreach (IfcStructuralCurveMember m in segments)
                AddAggregated(m);
        }
    }
}

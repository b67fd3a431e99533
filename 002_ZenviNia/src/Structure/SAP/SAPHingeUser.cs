/*
 * Marks each hinge built through this constructor, including subclasses, as user defined.
 */
using CSiAPIv1;
using Rhino;
using Rhino.Geometry;
using ZenviNia.Structure;

namespace ZenviNia.Structure.SAP
{
	public class SAPHingeUser : SAPHinge
	{
		public SAPHingeUser(int id, string name) : base(id, name)
		{	mAssignType = ASSIGNTYPE.User_Defined;	}
	}
}

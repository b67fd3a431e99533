/*
 * Plain data for a link support at a node: the link name, a Cartesian axis that defaults to Z, a
 * negative-direction flag and an angle.
 */
namespace ZenviNia.Structure.SAP
{
   public class SAPNodeSupportLink
   {
      public string mLinkName = "";
      public CARTAXIS mDirection = CARTAXIS.Z;
      public bool mNegativeDirc;
      public double mAngle = 0.0;
      public SAPNodeSupportLink() { }
      public SAPNodeSupportLink(string linkname, CARTAXIS dirc, bool negativeDirc, double angle)
      {
         mLinkName = linkname;
         mDirection = dirc;
         mAngle = angle;
         mNegativeDirc = negativeDirc;
      }
   }
}

/*
 * Holds one frame id and an offset along a moving-load path; the private setters fix both values
 * once the object is constructed.
 */
namespace ZenviNia.Structure.SAP
{
    public class SAPMovingLoadPathSegment
   {
      int mFrameId;
      double mOffset;
      internal int mFrameID {get => mFrameId; private set => mFrameId = value; }
      internal double mFrameOffset {get => mOffset; private set => mOffset = value; }
      public SAPMovingLoadPathSegment(int frameId, double offset)
      {
         mFrameID = frameId;
         mFrameOffset = offset;
      }
   }
}

/*
 * Stores six mass values for a joint, three translational masses and three rotational inertias,
 * and assigns them to a named SAP point.
 */
namespace ZenviNia.Structure.SAP
{
   public class SAPPointMass
   {
      public double MassTranslation1, MassTranslation2, MassTranslation3, MassMomentInertia1, MassMomentInertia2, MassMomentInertia3;
      public bool LocalCoordinates;
      public SAPPointMass() { }
      /// <summary>
      /// Sets the same mass in all three translational directions and leaves the inertias at zero.
      /// </summary>
      public SAPPointMass(double massTranslation) { MassTranslation1 = MassTranslation2 = MassTranslation3 = massTranslation; }

      internal bool addToModel(CSiAPIv1.cSapModel model, string name)
      {
         // With both factors at 1.0 the values pass through unchanged; the inertias are multiplied
         // by scale squared.
         double scale = 1.0, mass = 1.0;
         double miscale = scale * scale;
         double[] Value = { MassTranslation1 * mass, MassTranslation2 * mass, MassTranslation3 * mass, MassMomentInertia1 * miscale * mass, MassMomentInertia2 * miscale * mass, MassMomentInertia3 * miscale * mass };
         // The final true replaces any mass already assigned to the point.
         return model.PointObj.SetMass(name, ref Value, StructObj.mItemTypeObjects, LocalCoordinates, true) == 0;
      }
      public override string ToString() { return "[" + MassTranslation1.ToString() + "," + MassTranslation2.ToString() + "," + MassTranslation3.ToString() + "," + MassMomentInertia1.ToString() + "," + MassMomentInertia2.ToString() + "," + MassMomentInertia3.ToString() + (LocalCoordinates ? ",true]" : ",false]"); }
   }
}

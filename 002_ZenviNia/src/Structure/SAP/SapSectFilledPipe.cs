/*
 * Stores the outer diameter, wall thickness and infill material id of a filled pipe section, and
 * gives it a circular structural property of that diameter.
 */
using CSiAPIv1;
using ZenviNia.Structure.Props;
using static ZenviNia.Structure.StructureAnalysisModel;
using ZenviNia.Ifc;

namespace ZenviNia.Structure.SAP
{
    [System.Serializable]
    public class SapSectFilledPipe : SAPSect
    {
        internal double mDiameter = 0.0;
        internal double mThickness = 0.0;
        internal int mInfillMaterialId = 0;
        #region Constructors
        /// <summary>
        /// infillMaterial must not be null, and only its id is kept. The circular property uses the
        /// outer diameter alone, so the thickness is not part of it.
        /// </summary>
        internal SapSectFilledPipe(int id, string name, StructPropSec.Parameters parameters, double diameter, double t, StructMaterial material, StructMaterial infillMaterial) : base(id, name, material, parameters)
        {
            mParseDef = false;
            mDiameter = diameter;
            mThickness = t;
            mInfillMaterialId = infillMaterial.mID;
            mStructProperty = new StructCircProperties(name, diameter);
        }
        #endregion
    }
}

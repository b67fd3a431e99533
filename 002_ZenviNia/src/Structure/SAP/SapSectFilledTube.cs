/*
 * Stores the width, height, thicknesses and infill material id of a filled tube section, and gives
 * it a rectangular structural property.
 */
using System;
using CSiAPIv1;
using ZenviNia.Structure.Props;
using static ZenviNia.Structure.StructureAnalysisModel;
using ZenviNia.Ifc;

namespace ZenviNia.Structure.SAP
{
    [System.Serializable]
    public class SapSectFilledTube : SAPSect
    {
        internal double mWidth = 0.0;
        internal double mHeight = 0.0;
        internal double mThickness = 0.0;
        internal double mFlangeThickness = 0.0;
        internal double mWebThickness = 0.0;
        internal int mInfillMaterialId = 0;
        #region Constructors
        internal SapSectFilledTube(int id, string name, StructPropSec.Parameters parameters, double width, double height, double t, double tf, double tw, StructMaterial material, StructMaterial infillMaterial) : base(id, name, material, parameters)
        {
            mParseDef = false;
            mWidth = width;
            mHeight = height;
            mThickness = t;
            mFlangeThickness = tf;
            mWebThickness = tw;
            mInfillMaterialId = infillMaterial.mID;
            // Height is passed before width, and none of the thickness values enter the
            // rectangular property.
            mStructProperty = new StructRectProperties(name,height,width);
        } 
        #endregion
    }
}

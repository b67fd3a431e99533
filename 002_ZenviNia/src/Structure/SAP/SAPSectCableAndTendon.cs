/*
 * Defines cable and tendon sections that are written to the SAP model's cable and tendon property
 * tables. Each keeps a circular structural property built in its constructor and rebuilt by
 * initSection. Each convert creates the property with colour and note, and returns false only when
 * SetProp reports a nonzero code.
 */
using CSiAPIv1;
using ZenviNia.Structure.Props;
using System;
using System.Drawing;
using static ZenviNia.Structure.StructureAnalysisModel;

namespace ZenviNia.Structure.SAP
{
    [System.Serializable]
    public class SAPSectCable : SAPSect
    {
        internal double mDiameter = 0.0;
        internal double mAreaModifier = 1.0;
        internal double mMassModifier = 1.0;
        internal double mWeightModifier = 1.0;

        #region Constructors
        public SAPSectCable(int id, string name, double diam, StructMaterial material, double areaMod, double massMod, double weightMod, Color col, string notes) : base(id, name, material)
        {
            // mDef keeps the diameter as text.
            mDef = diam.ToString();
            mColor = col;
            mDiameter = diam;
            mNote = notes;
            mAreaModifier = areaMod;
            mMassModifier = massMod;
            mWeightModifier = weightMod;
            setProperties(new StructCircProperties(name, diam), name, 1);
        }
        #endregion
        /// <summary>
        /// After the base initialisation, the circular property is rebuilt from the stored diameter
        /// and replaces whatever the base set.
        /// </summary>
        public override void initSection(bool genGeometry)
        {
            base.initSection(genGeometry);
            mStructProperty = new StructCircProperties(mName, mDiameter);
        }
        internal override bool convert(cSapModel model, BakeOptions options, BakeFactory factory)
        {
            foreach (double scaling in new double[1] { options.factor })
            {
                int col = mColor.IsEmpty ? -1 : valleBex.ToRGB(mColor);
                // Area of the scaled diameter. Example: diameter 20 with factor 0.001 gives 0.02
                // and an area of about 3.14e-4.
                double area = Math.PI * Math.Pow(mDiameter * scaling, 2) / 4;
                if(model.PropCable.SetProp(mName, Material, area, col,  mNote, "") != 0)
                {
                    valleBex.printMessage("Failed to create cable: " + mName);
                    return false;
                }
                // Modifiers are passed in the order area, mass, weight, and the return code of
                // SetModifiers is not checked.
                double[] values = new double[] { mAreaModifier, mMassModifier, mWeightModifier };
                model.PropCable.SetModifiers(mName, ref values);
            }
            return true;
        }
    }
}

namespace ZenviNia.Structure.SAP
{
    [System.Serializable]
    public class SAPSectTendon : SAPSect
    {
        public enum TENDONMODELOPTION
        {
            TENDON_AS_LOADS = 0,
            TENDON_AS_ELEMENTS = 1,
        }
        internal bool mTendonAsLoads;
        internal double mArea = 0.0;
        internal double mDiameter = 0.0;

        #region Constructors
        public SAPSectTendon(int id, string name, double area, StructMaterial material, bool tendonAsLoads, Color col, string notes): base(id,name, material)
        {
            mDef = area.ToString();
            mColor = col;
            mArea = area;
            mNote = notes;
            // The diameter is derived from the area as 2·√(A/π). Example: A = 100 gives about
            // 11.28.
            mDiameter = Math.Sqrt(area / Math.PI)*2;
            mTendonAsLoads = tendonAsLoads;
            setProperties(new StructCircProperties(name, mDiameter) { A = area}, name, 1); 
        }
        #endregion
        public override void initSection(bool genGeometry)
        {
            base.initSection(genGeometry);
            mStructProperty = new StructCircProperties(mName, mDiameter) { A = mArea};
        }
        internal override bool convert(cSapModel model, BakeOptions options, BakeFactory factory)
        {
            foreach (double scaling in new double[1] { options.factor })
            {
                int col = mColor.IsEmpty ? -1 : valleBex.ToRGB(mColor);
                // The area is passed as stored, without the factor. A true mTendonAsLoads is sent
                // as 1 and false as 2.
                if (model.PropTendon.SetProp(mName, Material, mTendonAsLoads ? 1 : 2, mArea, col, mNote, "") != 0)
                {
                    valleBex.printMessage("Failed to create tendon: " + mName);
                    return false;
                }
            }
            return true;
        }
    }
}

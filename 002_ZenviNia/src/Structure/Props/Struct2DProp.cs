using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml.Serialization;

using Rhino;

using ZenviNia.Ifc;

namespace ZenviNia.Structure.Props
{
    [Serializable]
    public class Section : StructPropSec
    {
        internal int mSectType;
        protected override void initFromFields(List<string> arrText)
        {
            // The record's leading field must equal "ZZZ", ignoring case, before the following field
            // is parsed as an integer section type; otherwise the section type is left unchanged.
            if (String.Compare(arrText[0].Trim(), "ZZZ", true) == 0)
                mSectType = int.Parse(arrText[1]);
        }
    }

#pragma warning disable 1591
#nullable enable
    [Serializable]
    public class Struct2DProp : StructProp
    {
        public enum PROP2DTYPE { FABRIC, PLATE, SHELL, CURVED, WALL, STRESS, STRAIN, AXI, LOAD }
        public double mThickness;
        
        internal PROP2DTYPE mType = PROP2DTYPE.SHELL;
        internal double mMass;
        internal double mBending;
        internal double mInplane;
        internal bool mBendPercent, mInplanePercent;
        /// <summary>
        /// Shear and volume modifiers default to 100 percent, while bending and in-plane start at 0
        /// with the percent flag off.
        /// </summary>
        internal double mShear = 100, mVolume = 100;
        internal bool mGlobalAxis = true, mShearPercent = true, mVolumePercent = true;
        public Struct2DProp() { }
        internal Struct2DProp(int a) : base(a) { }
        internal Struct2DProp(int a, string s) : base(a, s) { }

        public Struct2DProp(int id, string name, string material, double thick) : base(id, name) { mStrMaterial = material; mThickness = thick;}
        /// <summary>
        /// When prms is null, the modifier defaults of the fields stay in place.
        /// </summary>
        public Struct2DProp(int id, string name, double thick, StructMaterial? material, Parameters? prms) : base(id, name, material) 
        {
            mThickness = thick;
            if(prms != null)
            {
                mColor = prms.mColour; mGlobalAxis = prms.mGlobalAxis; mType = prms.mType; mMass = prms.mMass;
                mBending = prms.mBending; mBendPercent = prms.mBendPercent; mInplane = prms.mInplane; mInplanePercent = prms.mInplanePercent;
                // mLoid and mMaterialType in Parameters are not copied across.
                mShear = prms.mShear; mShearPercent = prms.mShearPercent; mVolume = prms.mVolume; mVolumePercent = prms.mVolumePercent;
            }
        }
        public Struct2DProp(int id, string name, Color col, bool global, StructMaterial? material, PROP2DTYPE type, double thick, double mass,
              double bending, bool bendPercent, double inplane, bool inplanePercent) : base(id, name, material)
        {
            mColor = col; mGlobalAxis = global; mType = type; mThickness = thick; mMass = mass; 
            mBending = bending; mBendPercent = bendPercent; mInplane = inplane; mInplanePercent = inplanePercent;
        }
        /// <summary>
        /// Additional modifiers on 2D Structural Props
        /// </summary>
        public class Struct2DPropModifiers
        {
        }
        /// <summary>
        /// Parameters used to initialise 2D Structural Props
        /// </summary>
        public class Parameters
        {
            internal double mMass;
            internal int mLoid = 1;
            internal PROP2DTYPE mType = PROP2DTYPE.SHELL;
            internal StructMaterial.MaterialTypes mMaterialType = StructMaterial.MaterialTypes.UNDEF;
            internal bool mGlobalAxis = true, mBendPercent = true, mInplanePercent = true, mShearPercent = true, mVolumePercent = true;
            internal Color mColour = Color.Empty;
            /// <summary>
            /// These defaults are 100 with every percent flag set, which means the modifiers are
            /// unchanged.
            /// </summary>
            internal double mBending = 100, mInplane = 100, mShear = 100, mVolume = 100;
            public Parameters() { }
            public Parameters(int loid, PROP2DTYPE type, bool globalAxis, double addMass, double bending, bool bendPercent, double inplane, bool inPlnPercent,
                double shear, bool shearPercent, double volume, bool volumePercent, Color col)
            {
                mLoid = loid; mType = type; mGlobalAxis = globalAxis; mMass = addMass;
                mBending = bending; mBendPercent = bendPercent; mInplane = inplane; mInplanePercent = inPlnPercent;
                mShear = shear; mShearPercent = shearPercent; mVolume = volume; mVolumePercent = volumePercent; mColour = col;
            }
        }

#pragma warning restore 1591

        /// <summary>
        /// The model argument is not used; parsing depends only on the split fields.
        /// </summary>
        internal static Struct2DProp Parse(StructureAnalysisModel? m, string str) { return Parse(getFields(str)); }

        internal static Struct2DProp? Parse(List<string>? arrText)
        { return null; }
        /// <summary>
        /// Gets the 3D Layer of this 2D Props, creating it if not yet assigned
        /// </summary>
        /// <param name="doc">Given Active Rhino Model</param>
        /// <returns>Index of the 3D Layer</returns>
        public int get3DLayer(RhinoDoc doc)
        {
            // The layer index is looked up once and cached, so later calls return it without
            // touching the document.
            if (mInd3DLayer < 0)
            {
                // Digit count used for padded layer names, from the highest material id with a
                // floor of 1. Example: a last id of 250 gives floor(log10 250) = 2, and an empty
                // range gives 0.
                int ddigit = (int)Math.Floor(Math.Log10(Math.Max(Model.mData.mMaterials.Last, 1)));
                // The layer is created under the settings' root layer when absent, using this
                // prop's colour.
                mInd3DLayer = ZenviNia.SolviFen.SolviFen.findLayer(doc, genName(ddigit), StructureModel.mLayers.rootLayer, true, mColor).LayerIndex;
            }
            return mInd3DLayer;
        }
        internal IfcMaterialLayer? getMaterialLayer(DatabaseIfc db, StructureModel.IfcLookup uv)
        {
            // Without a resolvable material no layer is produced, and callers get null.
            IfcMaterial? material = genMaterial(db, Model, uv);
            // The layer thickness is taken directly from mThickness, in this prop's own units.
            return material == null ? null : new IfcMaterialLayer(material, mThickness, "");
        }
    }
    public class Struct2dPropFabric : Struct2DProp
    {
        /// <summary>
        /// A fabric has zero thickness, and its bending and in-plane modifiers are set to 1 with
        /// the percent flag on.
        /// </summary>
        public Struct2dPropFabric(int id, string name, bool global, StructMaterial? material, double addMass) :
            base(id, name, Color.Empty, global, material, Struct2DProp.PROP2DTYPE.FABRIC, 0, addMass, 1, true, 1, true) { }
    }
    /// <summary>
    /// Provides class to create a load panel for a given Structural Object.
    /// </summary>
    public class Struct2dPropLoad : Struct2DProp
    {
        internal SUPPORTPATTERN mSupportPattern;
        internal int mEdgeNumberSpacing = 1;
        /// <summary>
        /// Creates an instance of a load panel prop
        /// </summary>
        /// <param name="id">Unique identified used to reference the panel</param>
        /// <param name="name">Name of the load panel property</param>
        /// <param name="col">Display/Element colour</param>
        /// <param name="pattern">Speficies the degrees of restrain freedom associated with the panelload support</param>
        /// <param name="edge">If panel support pattern is AUTO, then this specifies the density of restraints along the panel edge</param>
        public Struct2dPropLoad(int id, string name, Color col, SUPPORTPATTERN pattern, int edge) 
            : base(id, name, col, true, null, PROP2DTYPE.LOAD, 0, 0, 1, true, 1, true)
        {
            mSupportPattern = pattern;
            // The edge spacing is only meaningful when the pattern is SUP_AUTO.
            mEdgeNumberSpacing = edge;
        }
        /// <summary>
        /// Support pattern used in Panel load. All restraints inc rotations, Just taslation (3), just transltions in z and roations in xy, auto defined with n restraints along each edge (autoNode=n)
        /// </summary>
        public enum SUPPORTPATTERN { SUP_ALL, SUP_THREE, SUP_TWO, SUP_TWO_ADJ, SUP_ONE, SUP_ONE_MOM, SUP_AUTO }
    }
}
#nullable restore

/*
 * A structural material with elastic properties, lookups from keys and names to catalogue types
 * and short codes, and export to IFC. The full constructor stores E, ν, density, thermal
 * coefficient and damping, and works out G from E and ν when no positive G is given. Default and
 * the parsing of detailed records go through the StructMaterialElasticIso subclass. ToIfc keeps
 * one IfcMaterial per mapped name in the bake context, so repeated exports reuse it.
 */
using System;
using System.Collections.Generic;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Render;
using CSiAPIv1;

namespace ZenviNia.Structure
{
    public class StructMaterial : StructObj
    {
        public enum MaterialTypes { STEEL, CONCRETE, ALUMINIUM, GLASS, TIMBER, UNDEF, FRP, REBAR }
        public enum StandardMaterials { STEEL, CONC_SHORT, CONC_LONG, ALUMINIUM, GLASS, TIMBER }
        /// <summary>
        /// Only the constructor that takes a MaterialTypes sets this to true.
        /// </summary>
        public bool IsCatalouge;
        internal string mDescription;
        ///<summary> Young's Modulus </summary>
        internal double mE;
        /// <summary>
        /// Constructors that take no ν keep 0.3.
        /// </summary>
        internal double mPoisson = 0.3;
        internal double mG;
        ///<summary> density</summary>
        internal double mDensity;
        ///<summary> Thermal Coefficient</summary>
        internal double mThermalCoefficient;
        internal double mUltimate;
        internal double mHardeningModulus;
        internal double mBeta;
        internal double mDampingRatio;
        internal double mYield;
        /// <summary>
        /// Stays UNDEF unless a type constructor or a subclass sets it.
        /// </summary>
        internal MaterialTypes mMaterialType = MaterialTypes.UNDEF;
        ///<summary> Young's Modulus </summary>
        public double E { get { return mE; } set { mE = value; } }
        ///<summary>Poisson's ratio</summary>
        public double ν { get { return mPoisson; } set { mPoisson = value; } }
        ///<summary>Shear's Modulus. If set to 0 it is calculated based on E and ν </summary>
        public double G { get { return mG; } set { mG = value; } }
        ///<summary>Material Density </summary>
        public double ρ { get { return mDensity; } set { mDensity = value; } }
        ///<summary>Thermal coefficient</summary>
        public double α { get { return mThermalCoefficient; } set { mThermalCoefficient = value; } }
        ///<summary>Yield Strength</summary>
        public double Fy { get { return mYield; } set { mYield = value; } }
        ///<summary>Damping Ratio</summary>
        public double DampingRatio { get { return mDampingRatio; } set { mDampingRatio = value; } }
        ///<summary>Material description</summary>
        public string Description { get { return mDescription; } set { mDescription = value; } }
        public StructMaterial() : base() { }
        public StructMaterial(int id, string name) : base(id, name) { }
        /// <summary>
        /// The name is the enum text, so CONCRETE gives the name "CONCRETE"; no id is passed, so
        /// the base default applies.
        /// </summary>
        public StructMaterial(MaterialTypes type)
            : base()
        {
            mName = type.ToString();
            IsCatalouge = true;
            mMaterialType = type;
        }
        public StructMaterial(int id, string Name, double E, double ν, double G, double ρ, double α, double DampingRatio) : base(id, Name)
        {
            mE = E;
            mPoisson = ν;
            // A positive G is kept. Otherwise the isotropic relation G = E/(2(1+ν)) is used, so E
            // = 2.05E11 and ν = 0.3 give about 7.88E10.
            if (G > 0)
                mG = G;
            else mG = E / (2 * (1 + ν));
            mDensity = ρ;
            mThermalCoefficient = α;
            mDampingRatio = DampingRatio;
        }
        /// <summary>
        /// Uses the twelve-argument subclass constructor with G already worked out by the same
        /// formula, density 7850, α 12E-6, and zero yield, ultimate, hardening, β and damping.
        /// </summary>
        public static StructMaterial Default() { return new StructMaterialElasticIso(0, "Default", 2.05E11, 0.3, 2.05E11 / (2 * (1 + 0.3)), 7850, 12E-6, 0, 0, 0, 0, 0); }
        public static StructMaterial Parse(string str) { List<string> arrText = StructObj.getFields(str); return parseFields(arrText); }
        public static StructMaterial parseFields(List<string> arrText)
        {
            if (arrText == null)
                return null;
            int sType = 0;
            valleBex.TryParse(arrText[0], ref sType);

            return null;
        }
        /// <summary>
        /// The names come back in declaration order, UNDEF, FRP and REBAR included.
        /// </summary>
        internal static string[] MaterialTypeNames() { return System.Enum.GetNames(typeof(MaterialTypes)); }
        /// <summary>
        /// The key "GLASS" produces a GLASS material. A numeric key produces a material
        /// with that id, and any other key produces an empty material.
        /// </summary>
        internal static StructMaterial FromKey(string k)
        {
            // The tests ignore case, so "steel" also matches. FRP, REBAR and UNDEF are not tested,
            // so "FRP" ends up as an empty material, while "12" gives id 12 with the name
            // "MAT_NAME_12".
            if (string.Compare("STEEL", k, true) == 0)
                return new StructMaterial(MaterialTypes.STEEL);
            else if (string.Compare("CONCRETE", k, true) == 0)
                return new StructMaterial(MaterialTypes.CONCRETE);
            else if (string.Compare("ALUMINIUM", k, true) == 0)
                return new StructMaterial(MaterialTypes.ALUMINIUM);
            else if (string.Compare("GLASS", k, true) == 0)
                return new StructMaterial(MaterialTypes.GLASS);
            else if (string.Compare("TIMBER", k, true) == 0)
                return new StructMaterial(MaterialTypes.TIMBER);
            int n = 0;
            if (Int32.TryParse(k, out n))
                return new StructMaterial(n, "MAT_NAME_" + k);
            return new StructMaterial();
        }

        /// <summary>
        /// Each code matches either the enum name or one alternative label, ignoring case. For
        /// example "Wood" gives "TMBR", and an unmatched text such as "S275" comes back unchanged.
        /// </summary>
        internal static string MaterialCode(string m)
        {
            if (string.Compare("STEEL", m, true) == 0 || string.Compare("steel S355", m, true) == 0)
                return "STEEL";
            else if (string.Compare("CONCRETE", m, true) == 0 || string.Compare("300 Concrete", m, true) == 0)
                return "CONC";
            else if (string.Compare("ALUMINIUM", m, true) == 0 || string.Compare("Aluminum 6061 T6", m, true) == 0)
                return "AL";
            else if (string.Compare("GLASS", m, true) == 0 || string.Compare("IfcGlass", m, true) == 0)
                return "GLASS";
            else if (string.Compare("TIMBER", m, true) == 0 || string.Compare("Wood", m, true) == 0)
                return "TMBR";
            else if (string.Compare("FRP", m, true) == 0 || string.Compare("IfcFRP", m, true) == 0)
                return "FRP";
            return m;
        }
        public override string ToString() { return mName; }
        ///<summary> Exports material to IFC </summary> 

        internal ZenviNia.Ifc.IfcMaterial ToIfc(ZenviNia.Ifc.DatabaseIfc db, StructureModel.IfcLookup bakeContext)
        {
            // The name is passed through Model.mFirstMap before the lookup, so materials that map
            // to the same name share one IfcMaterial.
            String name = Model.mFirstMap.GetName(mName);
            ZenviNia.Ifc.IfcMaterial mat = null;
            // The first material exported under a name decides its description, category and
            // mechanical values, and later lookups return that cached object unchanged.
            if (!bakeContext.mMaterials.TryGetValue(name, out mat))
            {
                mat = new ZenviNia.Ifc.IfcMaterial(db, name) { Description = mDescription, Category = mMaterialType.ToString() };
                // Passes E, G, ν, the thermal coefficient and density in that order, with 0 first
                // and an empty list last.
                mat.SetMechanical(0, mE, mG, mPoisson, mThermalCoefficient, mDensity, new List<int>()); 
                bakeContext.mMaterials[name] = mat;
            }
            return mat;
        }
        /// <summary>
        /// Virtual. The base version leaves the SAP model untouched and returns false.
        /// </summary>
        virtual internal bool BakeToSap(CSiAPIv1.cSapModel SMApp, double dFLTERM, double dAECCFC, StructureAnalysisModel.BakeFactory bakeContext) { 
            return false; }

    }



}

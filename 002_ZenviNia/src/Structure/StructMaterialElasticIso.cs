/*
 * An elastic isotropic material that adds yield, ultimate strength, hardening modulus and β to
 * StructMaterial. Its constructors chain down to the base constructor, which works out G when it
 * is not positive, and Parse builds one from a "MATERIAL_PROPERTY_ELASTIC_ISO" record.
 */
using System;
using System.Collections.Generic;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Render;


namespace ZenviNia.Structure
{
    public class StructMaterialElasticIso : StructMaterial
    {
        public StructMaterialElasticIso() : base() { }
        internal StructMaterialElasticIso(int ID) : base(ID, "") { }
        public StructMaterialElasticIso(int id, string Name, double E, double ν, double G, double ρ, double α, double DampingRatio) : base(id, Name, E, ν, G, ρ, α, DampingRatio) { }
        /// <summary>
        /// The arguments arrive as ρ, α, G but are passed on as G, ρ, α, and the type is set after
        /// the chained constructor.
        /// </summary>
        public StructMaterialElasticIso(int id, string name, MaterialTypes type, double E, double ν, double ρ, double α, double G, double DampingRatio) : this(id, name, E, ν, G, ρ, α, DampingRatio) { mMaterialType = type; }
        /// <summary>
        /// Damp becomes the base DampingRatio; the plastic values are stored after the chain
        /// returns.
        /// </summary>
        public StructMaterialElasticIso(int id, string Name, double E, double ν, double G, double ρ, double α, double Yield, double Ultimate, double Eh, double β, double Damp) : this(id, Name, E, ν, G, ρ, α, Damp) { mYield = Yield; mUltimate = Ultimate; mHardeningModulus = Eh; mBeta = β; }
        internal static StructMaterialElasticIso Parse(string str) { List<string> arrText = StructObj.getFields(str); return Parse(arrText); }
        internal static StructMaterialElasticIso Parse(List<string> arrText)
        {
            if (arrText == null)
                return null;
            if (string.Compare(arrText[0].ToUpper(), "MATERIAL_PROPERTY_ELASTIC_ISO", true) == 0)
                return new StructMaterialElasticIso(int.Parse(arrText[1]), arrText[3], double.Parse(arrText[4], valleBex.ni), double.Parse(arrText[5], valleBex.ni), double.Parse(arrText[6], valleBex.ni), double.Parse(arrText[7], valleBex.ni), double.Parse(arrText[8], valleBex.ni), double.Parse(arrText[9], valleBex.ni), double.Parse(arrText[10], valleBex.ni), double.Parse(arrText[11], valleBex.ni), double.Parse(arrText[12], valleBex.ni), double.Parse(arrText[13], valleBex.ni)) { mDescription = arrText[2] };
            return null;
        }
    }

}

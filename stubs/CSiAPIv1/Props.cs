// Stands in for the analysis program's API: area, material, cable, tendon, link and solid properties, kept in the in-memory model.
using System;
using System.Linq;

namespace CSiAPIv1
{
    /// <summary>Area properties; their type number is 1 for shells, 2 for planes and 3 for axisymmetric solids.</summary>
    public class cPropArea : ModelPart
    {
        public cPropArea(cSapModel model) : base(model) { }

        ModelTable Table => Model.Table("PropArea");
        public bool Usable(string name) => string.IsNullOrEmpty(name) || string.Equals(name, "None", StringComparison.OrdinalIgnoreCase) || string.Equals(name, "Default", StringComparison.OrdinalIgnoreCase) || Table[name] != null;
        int Define(string name, int type, string key, params object[] values) => Define(Table, name, type, key, values);
        object[] Take(string name, int type, string key)
        {
            ModelItem prop = Table[name];
            return prop != null && prop.Kind == type ? prop.Get(key) : null;
        }

        public int GetNameList(ref int NumberNames, ref string[] MyName) => Table.Names(ref NumberNames, ref MyName);
        public int GetNameList(ref int NumberNames, ref string[] MyName, int PropType) => Table.Names(ref NumberNames, ref MyName, p => p.Kind == PropType);
        public int SetShell_1(string Name, int ShellType, bool IncludeDrillingDOF, string MatProp, double MatAng, double Thickness, double Bending, int Color, string Notes, string GUID)
            => Define(Name, 1, "Shell", ShellType, IncludeDrillingDOF, MatProp, MatAng, Thickness, Bending, Color, Notes, GUID);
        public int GetShell_1(string Name, ref int ShellType, ref bool IncludeDrillingDOF, ref string MatProp, ref double MatAng, ref double Thickness, ref double Bending, ref int Color, ref string Notes, ref string GUID)
        {
            object[] v = Take(Name, 1, "Shell");
            if (v == null)
                return 1;
            ShellType = (int)v[0]; IncludeDrillingDOF = (bool)v[1]; MatProp = (string)v[2]; MatAng = (double)v[3]; Thickness = (double)v[4]; Bending = (double)v[5];
            Color = (int)v[6]; Notes = (string)v[7]; GUID = (string)v[8];
            return 0;
        }
        /// <summary>Layers make the property a layered shell (shell type 6).</summary>
        public int SetShellLayer_2(string Name, ref int NumberLayers, ref string[] LayerName, ref double[] Dist, ref double[] Thickness, ref int[] MyType, ref int[] NumIntegrationPts, ref string[] MatProp, ref double[] MatAng, ref int[] MatBehavior, ref int[] S11Type, ref int[] S22Type, ref int[] S12Type)
        {
            ModelItem prop = Table[Name];
            if (prop == null || prop.Kind != 1)
                return 1;
            prop.Set("ShellLayers", NumberLayers, LayerName, Dist, Thickness, MyType, NumIntegrationPts, MatProp, MatAng, MatBehavior, S11Type, S22Type, S12Type);
            object[] shell = prop.Get("Shell");
            shell[0] = 6;
            prop.Set("Shell", shell);
            return 0;
        }
        public int SetShellDesign(string Name, string MatProp, int SteelLayoutOption, double DesignCoverTopDir1, double DesignCoverTopDir2, double DesignCoverBotDir1, double DesignCoverBotDir2)
            => Put(Table, Name, "ShellDesign", MatProp, SteelLayoutOption, DesignCoverTopDir1, DesignCoverTopDir2, DesignCoverBotDir1, DesignCoverBotDir2);
        public int SetPlane(string Name, int MyType, string MatProp, double MatAng, double Thickness, bool Incompatible, int Color, string Notes, string GUID)
            => Define(Name, 2, "Plane", MyType, MatProp, MatAng, Thickness, Incompatible, Color, Notes, GUID);
        public int GetPlane(string Name, ref int MyType, ref string MatProp, ref double MatAng, ref double Thickness, ref bool Incompatible, ref int Color, ref string Notes, ref string GUID)
        {
            object[] v = Take(Name, 2, "Plane");
            if (v == null)
                return 1;
            MyType = (int)v[0]; MatProp = (string)v[1]; MatAng = (double)v[2]; Thickness = (double)v[3]; Incompatible = (bool)v[4];
            Color = (int)v[5]; Notes = (string)v[6]; GUID = (string)v[7];
            return 0;
        }
        public int SetAsolid(string Name, string MatProp, double MatAng, double Arc, bool Incompatible, string CSys, int Color, string Notes, string GUID)
            => Define(Name, 3, "Asolid", MatProp, MatAng, Arc, Incompatible, CSys, Color, Notes, GUID);
        public int SetModifiers(string Name, ref double[] Value) => Put(Table, Name, "Modifiers", Value);
    }

    /// <summary>Materials: the type each was defined as, and the values of the property setters.</summary>
    public class cPropMaterial : ModelPart
    {
        public cPropMaterial(cSapModel model) : base(model) { }

        ModelTable Table => Model.Table("Material");

        public int SetMaterial(string Name, eMatType MatType, int Color, string Notes, string GUID) => Define(Table, Name, (int)MatType, "Material", MatType, Color, Notes, GUID);
        /// <summary>Adds a material of the given type named after its grade (or UserName), with its region, standard and grade; the stand-in has no library values for it.</summary>
        public int AddMaterial(ref string Name, eMatType MatType, string Region, string Standard, string Grade, string UserName)
        {
            string name = string.IsNullOrEmpty(UserName) ? Grade : UserName;
            if (string.IsNullOrEmpty(name))
                return 1;
            for (int i = 1; Table[name] != null; i++)
                name = (string.IsNullOrEmpty(UserName) ? Grade : UserName) + " (" + i + ")";
            SetMaterial(name, MatType, -1, "", "");
            Table[name].Set("Library", Region, Standard, Grade);
            Name = name;
            return 0;
        }
        public int Count(eMatType MatType) => Table.Items.Count(m => m.Kind == (int)MatType);
        public int GetNameList(ref int NumberNames, ref string[] MyName, eMatType MatType) => Table.Names(ref NumberNames, ref MyName, m => m.Kind == (int)MatType);

        /// <summary>
        /// Temp is ignored in this stub, so each material keeps one set of isotropic values. The
        /// program keeps them for each temperature of a material that has temperature-dependent
        /// properties.
        /// </summary>
        public int SetMPIsotropic(string Name, double E, double U, double A, double Temp) => Put(Table, Name, "Isotropic", E, U, A);
        /// <summary>E, Poisson's ratio, thermal coefficient and the shear modulus E / (2 (1 + U)).</summary>
        public int GetMPIsotropic(string Name, ref double E, ref double U, ref double A, ref double G, double Temp)
        {
            object[] v = Take(Table, Name, "Isotropic");
            if (v == null)
                return 1;
            E = (double)v[0]; U = (double)v[1]; A = (double)v[2]; G = E / (2 * (1 + U));
            return 0;
        }
        public int SetMPOrthotropic(string Name, ref double[] E, ref double[] U, ref double[] A, ref double[] G, double Temp) => Put(Table, Name, "Orthotropic", E, U, A, G);
        /// <summary>Weight per volume (option 1) or mass per volume (option 2); the other follows by the gravity of the present length unit.</summary>
        public int SetWeightAndMass(string Name, int MyOption, double Value, double Temp)
        {
            double g = Gravity(Model.GetPresentUnits());
            return Put(Table, Name, "WeightAndMass", MyOption == 1 ? Value : Value * g, MyOption == 1 ? Value / g : Value);
        }
        public int GetWeightAndMass(string Name, ref double W, ref double M, double Temp)
        {
            object[] v = Take(Table, Name, "WeightAndMass");
            if (v == null)
                return 1;
            W = (double)v[0]; M = (double)v[1];
            return 0;
        }
        /// <summary>Standard gravity, 9.80665 m/s², in the length unit of the units.</summary>
        static double Gravity(eUnits units)
        {
            string length = units.ToString().Split('_')[1];
            switch (length)
            {
                case "in": return 9.80665 / 0.0254;
                case "ft": return 9.80665 / 0.3048;
                case "mm": return 9806.65;
                case "cm": return 980.665;
                default: return 9.80665;
            }
        }
        public int SetDamping(string Name, double ModalRatio, double ViscousMassCoeff, double ViscousStiffCoeff, double HystereticMassCoeff, double HystereticStiffCoeff, double Temp)
            => Put(Table, Name, "Damping", ModalRatio, ViscousMassCoeff, ViscousStiffCoeff, HystereticMassCoeff, HystereticStiffCoeff);
        public int SetOSteel_1(string Name, double Fy, double Fu, double EFy, double EFu, int SSType, int SSHysType, double StrainAtHardening, double StrainAtMaxStress, double StrainAtRupture, double FinalSlope, double Temp)
            => Put(Table, Name, "OSteel", Fy, Fu, EFy, EFu, SSType, SSHysType, StrainAtHardening, StrainAtMaxStress, StrainAtRupture, FinalSlope);
        public int GetOSteel_1(string Name, ref double Fy, ref double Fu, ref double EFy, ref double EFu, ref int SSType, ref int SSHysType, ref double StrainAtHardening, ref double StrainAtMaxStress, ref double StrainAtRupture, ref double FinalSlope, double Temp)
        {
            object[] v = Take(Table, Name, "OSteel");
            if (v == null)
                return 1;
            Fy = (double)v[0]; Fu = (double)v[1]; EFy = (double)v[2]; EFu = (double)v[3]; SSType = (int)v[4]; SSHysType = (int)v[5];
            StrainAtHardening = (double)v[6]; StrainAtMaxStress = (double)v[7]; StrainAtRupture = (double)v[8]; FinalSlope = (double)v[9];
            return 0;
        }
        public int SetOConcrete_1(string Name, double Fc, bool IsLightweight, double FcsFactor, int SSType, int SSHysType, double StrainAtFc, double StrainUltimate, double FinalSlope, double FrictionAngle, double DilatationalAngle, double Temp)
            => Put(Table, Name, "OConcrete", Fc, IsLightweight, FcsFactor, SSType, SSHysType, StrainAtFc, StrainUltimate, FinalSlope, FrictionAngle, DilatationalAngle);
        public int SetORebar_1(string Name, double Fy, double Fu, double EFy, double EFu, int SSType, int SSHysType, double StrainAtHardening, double StrainUltimate, double FinalSlope, bool UseCaltransSSDefaults, double Temp)
            => Put(Table, Name, "ORebar", Fy, Fu, EFy, EFu, SSType, SSHysType, StrainAtHardening, StrainUltimate, FinalSlope, UseCaltransSSDefaults);
        /// <summary>Aluminum design values; the stand-in has no setter for them, so they are there only in a model that stored them under "OAluminum".</summary>
        public int GetOAluminum(string Name, ref int MyType, ref string Alloy, ref double Fcy, ref double Fty, ref double Ftu, ref double Fsu, ref int SSHysType, double Temp)
        {
            object[] v = Take(Table, Name, "OAluminum");
            if (v == null)
                return 1;
            MyType = (int)v[0]; Alloy = (string)v[1]; Fcy = (double)v[2]; Fty = (double)v[3]; Ftu = (double)v[4]; Fsu = (double)v[5]; SSHysType = (int)v[6];
            return 0;
        }
    }

    public class cPropCable : ModelPart
    {
        public cPropCable(cSapModel model) : base(model) { }

        ModelTable Table => Model.Table("PropCable");
        public int SetProp(string Name, string MatProp, double Area, int Color, string Notes, string GUID)
            => Define(Table, Name, 0, "Prop", MatProp, Area, Color, Notes, GUID);
        public int SetModifiers(string Name, ref double[] Value) => Put(Table, Name, "Modifiers", Value);
    }

    public class cPropTendon : ModelPart
    {
        public cPropTendon(cSapModel model) : base(model) { }

        public int SetProp(string Name, string MatProp, int ModelingOption, double Area, int Color, string Notes, string GUID)
            => Define(Model.Table("PropTendon"), Name, 0, "Prop", MatProp, ModelingOption, Area, Color, Notes, GUID);
    }

    public class cPropSolid : ModelPart
    {
        public cPropSolid(cSapModel model) : base(model) { }

        public int SetProp(string Name, string MatProp, double a, double b, double c, bool Incompatible, int Color, string Notes, string GUID)
            => Define(Model.Table("PropSolid"), Name, 0, "Prop", MatProp, a, b, c, Incompatible, Color, Notes, GUID);
    }

    /// <summary>Link properties, by the link type each was defined as.</summary>
    public class cPropLink : ModelPart
    {
        public cPropLink(cSapModel model) : base(model) { }

        ModelTable Table => Model.Table("PropLink");
        int Define(string name, eLinkPropType type, params object[] values) => Define(Table, name, (int)type, "Prop", values);

        public int GetNameList(ref int NumberNames, ref string[] MyName, eLinkPropType PropType) => Table.Names(ref NumberNames, ref MyName, p => p.Kind == (int)PropType);
        public int SetLinear(string Name, ref bool[] DOF, ref bool[] Fixed, ref double[] Ke, ref double[] Ce, double DJ2, double DJ3, bool KeCoupled, bool CeCoupled, string Notes, string GUID)
            => Define(Name, eLinkPropType.Linear, DOF, Fixed, Ke, Ce, DJ2, DJ3, KeCoupled, CeCoupled, Notes, GUID);
        public int SetGap(string Name, ref bool[] DOF, ref bool[] Fixed, ref bool[] NonLinear, ref double[] Ke, ref double[] Ce, ref double[] K, ref double[] Dis, double DJ2, double DJ3, string Notes, string GUID)
            => Define(Name, eLinkPropType.Gap, DOF, Fixed, NonLinear, Ke, Ce, K, Dis, DJ2, DJ3, Notes, GUID);
        public int SetMultiLinearElastic(string Name, ref bool[] DOF, ref bool[] Fixed, ref bool[] NonLinear, ref double[] Ke, ref double[] Ce, double DJ2, double DJ3, string Notes, string GUID)
            => Define(Name, eLinkPropType.MultiLinearElastic, DOF, Fixed, NonLinear, Ke, Ce, DJ2, DJ3, Notes, GUID);
        public int SetMultiLinearPlastic(string Name, ref bool[] DOF, ref bool[] Fixed, ref bool[] NonLinear, ref double[] Ke, ref double[] Ce, double DJ2, double DJ3, string Notes, string GUID)
            => Define(Name, eLinkPropType.MultiLinearPlastic, DOF, Fixed, NonLinear, Ke, Ce, DJ2, DJ3, Notes, GUID);
        /// <summary>The force-deformation points of one degree of freedom (1 to 6) of a multi-linear link.</summary>
        public int SetMultiLinearPoints(string Name, int DOF, int NumberPoints, ref double[] F, ref double[] D, int MyType, double a1, double a2, double b1, double b2, double eta)
        {
            ModelItem prop = Table[Name];
            if (prop == null || (prop.Kind != (int)eLinkPropType.MultiLinearElastic && prop.Kind != (int)eLinkPropType.MultiLinearPlastic) || DOF < 1 || DOF > 6 || F.Length < NumberPoints || D.Length < NumberPoints)
                return 1;
            prop.Set("Points" + DOF, NumberPoints, F, D, MyType, a1, a2, b1, b2, eta);
            return 0;
        }
        public int SetSpringData(string Name, double DefinedForThisLength, double DefinedForThisArea) => Put(Table, Name, "SpringData", DefinedForThisLength, DefinedForThisArea);
        public int SetWeightAndMass(string Name, double W, double M, double R1, double R2, double R3) => Put(Table, Name, "WeightAndMass", W, M, R1, R2, R3);
    }
}

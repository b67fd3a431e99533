// Stands in for the analysis program's API: frame section properties (cPropFrame) and section designer shapes, kept in the in-memory model.
using System;
using System.Collections.Generic;
using System.Linq;

namespace CSiAPIv1
{
    /// <summary>
    /// Frame sections: each setter defines the named section as its shape type and stores its
    /// values; the getter of that shape gives them back and the getters of other shapes give 1.
    /// Section properties are worked out from the dimensions of the plain shapes.
    /// </summary>
    public class cPropFrame : ModelPart
    {
        public cPropFrame(cSapModel model) : base(model) { SDShape = new cPropFrameSDShape(model); }

        public cPropFrameSDShape SDShape { get; }
        ModelTable Table => Model.Table("PropFrame");

        /// <summary>Whether a frame may be given this section: an existing one, or none.</summary>
        public bool Usable(string name) => string.IsNullOrEmpty(name) || string.Equals(name, "None", StringComparison.OrdinalIgnoreCase) || string.Equals(name, "Default", StringComparison.OrdinalIgnoreCase) || Table[name] != null;
        public bool IsAutoSelect(string name) => Table[name]?.Kind == (int)eFramePropType.Auto;

        int Define(string name, eFramePropType type, params object[] values) => Define(Table, name, (int)type, "Shape", values);
        /// <summary>The stored values of a section of the given type, with the file, material, colour, notes and GUID handed out; null when it is not there or of another type.</summary>
        object[] Shape(string name, eFramePropType type, ref string fileName, ref string matProp, ref int color, ref string notes, ref string guid)
        {
            ModelItem prop = Table[name];
            if (prop == null || prop.Kind != (int)type)
                return null;
            object[] v = prop.Get("Shape");
            fileName = "";
            matProp = (string)v[0];
            color = (int)v[v.Length - 3];
            notes = (string)v[v.Length - 2];
            guid = (string)v[v.Length - 1];
            return v;
        }
        static double D(object[] v, int i) => (double)v[i];
        /// <summary>The getters of the shapes with depth, width, flange and web thickness (angle, channel, tee, tube).</summary>
        int GetFlanged(eFramePropType type, string Name, ref string FileName, ref string MatProp, ref double T3, ref double T2, ref double Tf, ref double Tw, ref int Color, ref string Notes, ref string GUID)
        {
            object[] v = Shape(Name, type, ref FileName, ref MatProp, ref Color, ref Notes, ref GUID);
            if (v == null)
                return 1;
            T3 = D(v, 1); T2 = D(v, 2); Tf = D(v, 3); Tw = D(v, 4);
            return 0;
        }
        /// <summary>The getters of the back to back shapes: a flanged shape and the distance between the two.</summary>
        int GetDoubled(eFramePropType type, string Name, ref string FileName, ref string MatProp, ref double T3, ref double T2, ref double Tf, ref double Tw, ref double Dis, ref int Color, ref string Notes, ref string GUID)
        {
            int done = GetFlanged(type, Name, ref FileName, ref MatProp, ref T3, ref T2, ref Tf, ref Tw, ref Color, ref Notes, ref GUID);
            if (done == 0)
                Dis = D(Table[Name].Get("Shape"), 5);
            return done;
        }

        public int GetNameList(ref int NumberNames, ref string[] MyName) => Table.Names(ref NumberNames, ref MyName);
        public int GetNameList(ref int NumberNames, ref string[] MyName, eFramePropType PropType) => Table.Names(ref NumberNames, ref MyName, p => p.Kind == (int)PropType);
        public int ChangeName(string Name, string NewName)
        {
            if (!Table.Rename(Name, NewName))
                return 1;
            foreach (ModelItem frame in Model.Table("Frame").Items.Where(f => string.Equals(f.Value("Property", 0, ""), Name, StringComparison.OrdinalIgnoreCase)))
                frame.Set("Property", NewName);
            return 0;
        }
        /// <summary>The stand-in has no section property files to import from, so an import always gives 1.</summary>
        public int ImportProp(string Name, string MatProp, string FileName, string PropName, int Color, string Notes, string GUID) => 1;
        public int SetModifiers(string Name, ref double[] Value) => Put(Table, Name, "Modifiers", Value);
        public int SetNotionalSize(string Name, string stype, double Value) => Put(Table, Name, "NotionalSize", stype, Value);
        public int SetRebarBeam(string Name, string MatPropLong, string MatPropConfine, double CoverTop, double CoverBot, double TopLeftArea, double TopRightArea, double BotLeftArea, double BotRightArea)
            => Put(Table, Name, "RebarBeam", MatPropLong, MatPropConfine, CoverTop, CoverBot, TopLeftArea, TopRightArea, BotLeftArea, BotRightArea);
        public int SetRebarColumn(string Name, string MatPropLong, string MatPropConfine, int Pattern, int ConfineType, double Cover, int NumberCBars, int NumberR3Bars, int NumberR2Bars, string RebarSize, string TieSize, double TieSpacingLongit, int Number2DirTieBars, int Number3DirTieBars, bool ToBeDesigned)
            => Put(Table, Name, "RebarColumn", MatPropLong, MatPropConfine, Pattern, ConfineType, Cover, NumberCBars, NumberR3Bars, NumberR2Bars, RebarSize, TieSize, TieSpacingLongit, Number2DirTieBars, Number3DirTieBars, ToBeDesigned);

        public int SetAngle(string Name, string MatProp, double T3, double T2, double Tf, double Tw, int Color, string Notes, string GUID) => Define(Name, eFramePropType.Angle, MatProp, T3, T2, Tf, Tw, Color, Notes, GUID);
        public int GetAngle(string Name, ref string FileName, ref string MatProp, ref double T3, ref double T2, ref double Tf, ref double Tw, ref int Color, ref string Notes, ref string GUID)
            => GetFlanged(eFramePropType.Angle, Name, ref FileName, ref MatProp, ref T3, ref T2, ref Tf, ref Tw, ref Color, ref Notes, ref GUID);
        public int SetChannel(string Name, string MatProp, double T3, double T2, double Tf, double Tw, int Color, string Notes, string GUID) => Define(Name, eFramePropType.Channel, MatProp, T3, T2, Tf, Tw, Color, Notes, GUID);
        public int GetChannel(string Name, ref string FileName, ref string MatProp, ref double T3, ref double T2, ref double Tf, ref double Tw, ref int Color, ref string Notes, ref string GUID)
            => GetFlanged(eFramePropType.Channel, Name, ref FileName, ref MatProp, ref T3, ref T2, ref Tf, ref Tw, ref Color, ref Notes, ref GUID);
        public int SetTee(string Name, string MatProp, double T3, double T2, double Tf, double Tw, int Color, string Notes, string GUID) => Define(Name, eFramePropType.T, MatProp, T3, T2, Tf, Tw, Color, Notes, GUID);
        public int GetTee(string Name, ref string FileName, ref string MatProp, ref double T3, ref double T2, ref double Tf, ref double Tw, ref int Color, ref string Notes, ref string GUID)
            => GetFlanged(eFramePropType.T, Name, ref FileName, ref MatProp, ref T3, ref T2, ref Tf, ref Tw, ref Color, ref Notes, ref GUID);
        public int GetTube(string Name, ref string FileName, ref string MatProp, ref double T3, ref double T2, ref double Tf, ref double Tw, ref int Color, ref string Notes, ref string GUID)
            => GetFlanged(eFramePropType.Box, Name, ref FileName, ref MatProp, ref T3, ref T2, ref Tf, ref Tw, ref Color, ref Notes, ref GUID);
        public int SetDblAngle(string Name, string MatProp, double T3, double T2, double Tf, double Tw, double Dis, int Color, string Notes, string GUID) => Define(Name, eFramePropType.DblAngle, MatProp, T3, T2, Tf, Tw, Dis, Color, Notes, GUID);
        public int GetDblAngle(string Name, ref string FileName, ref string MatProp, ref double T3, ref double T2, ref double Tf, ref double Tw, ref double Dis, ref int Color, ref string Notes, ref string GUID)
            => GetDoubled(eFramePropType.DblAngle, Name, ref FileName, ref MatProp, ref T3, ref T2, ref Tf, ref Tw, ref Dis, ref Color, ref Notes, ref GUID);
        public int SetDblChannel(string Name, string MatProp, double T3, double T2, double Tf, double Tw, double Dis, int Color, string Notes, string GUID) => Define(Name, eFramePropType.DbChannel, MatProp, T3, T2, Tf, Tw, Dis, Color, Notes, GUID);
        public int GetDblChannel(string Name, ref string FileName, ref string MatProp, ref double T3, ref double T2, ref double Tf, ref double Tw, ref double Dis, ref int Color, ref string Notes, ref string GUID)
            => GetDoubled(eFramePropType.DbChannel, Name, ref FileName, ref MatProp, ref T3, ref T2, ref Tf, ref Tw, ref Dis, ref Color, ref Notes, ref GUID);
        public int SetISection(string Name, string MatProp, double T3, double T2, double Tf, double Tw, double T2b, double Tfb, int Color, string Notes, string GUID) => Define(Name, eFramePropType.I, MatProp, T3, T2, Tf, Tw, T2b, Tfb, Color, Notes, GUID);
        public int GetISection(string Name, ref string FileName, ref string MatProp, ref double T3, ref double T2, ref double Tf, ref double Tw, ref double T2b, ref double Tfb, ref int Color, ref string Notes, ref string GUID)
        {
            object[] v = Shape(Name, eFramePropType.I, ref FileName, ref MatProp, ref Color, ref Notes, ref GUID);
            if (v == null)
                return 1;
            T3 = D(v, 1); T2 = D(v, 2); Tf = D(v, 3); Tw = D(v, 4); T2b = D(v, 5); Tfb = D(v, 6);
            return 0;
        }
        public int SetPipe(string Name, string MatProp, double T3, double Tw, int Color, string Notes, string GUID) => Define(Name, eFramePropType.Pipe, MatProp, T3, Tw, Color, Notes, GUID);
        public int GetPipe(string Name, ref string FileName, ref string MatProp, ref double T3, ref double Tw, ref int Color, ref string Notes, ref string GUID)
        {
            object[] v = Shape(Name, eFramePropType.Pipe, ref FileName, ref MatProp, ref Color, ref Notes, ref GUID);
            if (v == null)
                return 1;
            T3 = D(v, 1); Tw = D(v, 2);
            return 0;
        }
        public int SetRectangle(string Name, string MatProp, double T3, double T2, int Color, string Notes, string GUID) => Define(Name, eFramePropType.Rectangular, MatProp, T3, T2, Color, Notes, GUID);
        public int GetRectangle(string Name, ref string FileName, ref string MatProp, ref double T3, ref double T2, ref int Color, ref string Notes, ref string GUID)
        {
            object[] v = Shape(Name, eFramePropType.Rectangular, ref FileName, ref MatProp, ref Color, ref Notes, ref GUID);
            if (v == null)
                return 1;
            T3 = D(v, 1); T2 = D(v, 2);
            return 0;
        }
        public int SetCircle(string Name, string MatProp, double T3, int Color, string Notes, string GUID) => Define(Name, eFramePropType.Circle, MatProp, T3, Color, Notes, GUID);
        public int GetCircle(string Name, ref string FileName, ref string MatProp, ref double T3, ref int Color, ref string Notes, ref string GUID)
        {
            object[] v = Shape(Name, eFramePropType.Circle, ref FileName, ref MatProp, ref Color, ref Notes, ref GUID);
            if (v == null)
                return 1;
            T3 = D(v, 1);
            return 0;
        }
        public int SetColdC(string Name, string MatProp, double T3, double T2, double Thickness, double Radius, double LipDepth, int Color, string Notes, string GUID) => Define(Name, eFramePropType.Cold_C, MatProp, T3, T2, Thickness, Radius, LipDepth, Color, Notes, GUID);
        public int GetColdC(string Name, ref string FileName, ref string MatProp, ref double T3, ref double T2, ref double Thickness, ref double Radius, ref double LipDepth, ref int Color, ref string Notes, ref string GUID)
        {
            object[] v = Shape(Name, eFramePropType.Cold_C, ref FileName, ref MatProp, ref Color, ref Notes, ref GUID);
            if (v == null)
                return 1;
            T3 = D(v, 1); T2 = D(v, 2); Thickness = D(v, 3); Radius = D(v, 4); LipDepth = D(v, 5);
            return 0;
        }
        public int SetColdZ(string Name, string MatProp, double T3, double T2, double Thickness, double Radius, double LipDepth, double LipAngle, int Color, string Notes, string GUID) => Define(Name, eFramePropType.Cold_Z, MatProp, T3, T2, Thickness, Radius, LipDepth, LipAngle, Color, Notes, GUID);
        public int GetColdZ(string Name, ref string FileName, ref string MatProp, ref double T3, ref double T2, ref double Thickness, ref double Radius, ref double LipDepth, ref double LipAngle, ref int Color, ref string Notes, ref string GUID)
        {
            object[] v = Shape(Name, eFramePropType.Cold_Z, ref FileName, ref MatProp, ref Color, ref Notes, ref GUID);
            if (v == null)
                return 1;
            T3 = D(v, 1); T2 = D(v, 2); Thickness = D(v, 3); Radius = D(v, 4); LipDepth = D(v, 5); LipAngle = D(v, 6);
            return 0;
        }
        public int SetGeneral(string Name, string MatProp, double T3, double T2, double Area, double As2, double As3, double Torsion, double I22, double I33, double S22, double S33, double Z22, double Z33, double R22, double R33, int Color, string Notes, string GUID)
            => Define(Name, eFramePropType.General, MatProp, T3, T2, Area, As2, As3, Torsion, I22, I33, S22, S33, Z22, Z33, R22, R33, Color, Notes, GUID);
        public int GetGeneral(string Name, ref string FileName, ref string MatProp, ref double T3, ref double T2, ref double Area, ref double As2, ref double As3, ref double Torsion, ref double I22, ref double I33, ref double S22, ref double S33, ref double Z22, ref double Z33, ref double R22, ref double R33, ref int Color, ref string Notes, ref string GUID)
        {
            object[] v = Shape(Name, eFramePropType.General, ref FileName, ref MatProp, ref Color, ref Notes, ref GUID);
            if (v == null)
                return 1;
            T3 = D(v, 1); T2 = D(v, 2); Area = D(v, 3); As2 = D(v, 4); As3 = D(v, 5); Torsion = D(v, 6); I22 = D(v, 7); I33 = D(v, 8);
            S22 = D(v, 9); S33 = D(v, 10); Z22 = D(v, 11); Z33 = D(v, 12); R22 = D(v, 13); R33 = D(v, 14);
            return 0;
        }
        public int SetNonPrismatic(string Name, int NumberItems, ref string[] StartSec, ref string[] EndSec, ref double[] MyLength, ref int[] MyType, ref int[] EI33, ref int[] EI22, int Color, string Notes, string GUID)
        {
            if (StartSec.Take(NumberItems).Concat(EndSec.Take(NumberItems)).Any(s => Table[s] == null))
                return 1;
            return Define(Name, eFramePropType.Variable, "", NumberItems, StartSec, EndSec, MyLength, MyType, EI33, EI22, Color, Notes, GUID);
        }
        public int GetNonPrismatic(string Name, ref int NumberItems, ref string[] StartSec, ref string[] EndSec, ref double[] MyLength, ref int[] MyType, ref int[] EI33, ref int[] EI22, ref int Color, ref string Notes, ref string GUID)
        {
            string fileName = "", matProp = "";
            object[] v = Shape(Name, eFramePropType.Variable, ref fileName, ref matProp, ref Color, ref Notes, ref GUID);
            if (v == null)
                return 1;
            NumberItems = (int)v[1]; StartSec = (string[])v[2]; EndSec = (string[])v[3]; MyLength = (double[])v[4]; MyType = (int[])v[5]; EI33 = (int[])v[6]; EI22 = (int[])v[7];
            return 0;
        }

        int SetAutoSelect(string kind, string Name, int NumberItems, string[] SectName, string AutoStartSection, string Notes, string GUID)
        {
            if (SectName == null || SectName.Length < NumberItems || SectName.Take(NumberItems).Any(s => Table[s] == null))
                return 1;
            return Define(Name, eFramePropType.Auto, kind, NumberItems, SectName.Take(NumberItems).ToArray(), AutoStartSection, 0, Notes, GUID);
        }
        int GetAutoSelect(string kind, string Name, ref int NumberItems, ref string[] SectName, ref string AutoStartSection, ref string Notes, ref string GUID)
        {
            string fileName = "", stored = "";
            int color = 0;
            object[] v = Shape(Name, eFramePropType.Auto, ref fileName, ref stored, ref color, ref Notes, ref GUID);
            if (v == null || stored != kind)
                return 1;
            NumberItems = (int)v[1]; SectName = (string[])v[2]; AutoStartSection = (string)v[3];
            return 0;
        }
        public int SetAutoSelectSteel(string Name, int NumberItems, ref string[] SectName, string AutoStartSection, string Notes, string GUID) => SetAutoSelect("Steel", Name, NumberItems, SectName, AutoStartSection, Notes, GUID);
        public int GetAutoSelectSteel(string Name, ref int NumberItems, ref string[] SectName, ref string AutoStartSection, ref string Notes, ref string GUID) => GetAutoSelect("Steel", Name, ref NumberItems, ref SectName, ref AutoStartSection, ref Notes, ref GUID);
        public int SetAutoSelectAluminum(string Name, int NumberItems, ref string[] SectName, string AutoStartSection, string Notes, string GUID) => SetAutoSelect("Aluminum", Name, NumberItems, SectName, AutoStartSection, Notes, GUID);
        public int GetAutoSelectAluminum(string Name, ref int NumberItems, ref string[] SectName, ref string AutoStartSection, ref string Notes, ref string GUID) => GetAutoSelect("Aluminum", Name, ref NumberItems, ref SectName, ref AutoStartSection, ref Notes, ref GUID);
        public int SetAutoSelectColdFormed(string Name, int NumberItems, ref string[] SectName, string AutoStartSection, string Notes, string GUID) => SetAutoSelect("ColdFormed", Name, NumberItems, SectName, AutoStartSection, Notes, GUID);
        public int GetAutoSelectColdFormed(string Name, ref int NumberItems, ref string[] SectName, ref string AutoStartSection, ref string Notes, ref string GUID) => GetAutoSelect("ColdFormed", Name, ref NumberItems, ref SectName, ref AutoStartSection, ref Notes, ref GUID);

        /// <summary>A section designer section: its shapes are added through SDShape.</summary>
        public int SetSDSection(string Name, string MatProp, int DesignType, int Color, string Notes, string GUID)
        {
            int done = Define(Name, eFramePropType.SD, MatProp, DesignType, Color, Notes, GUID);
            Table[Name]?.Set("SDShapes", (object)new string[0]);
            return done;
        }
        public int GetSDSection(string Name, ref string MatProp, ref int NumberItems, ref string[] ShapeName, ref int[] MyType, ref int DesignType, ref int Color, ref string Notes, ref string GUID)
        {
            string fileName = "";
            object[] v = Shape(Name, eFramePropType.SD, ref fileName, ref MatProp, ref Color, ref Notes, ref GUID);
            if (v == null)
                return 1;
            ModelItem prop = Table[Name];
            ShapeName = prop.Value("SDShapes", 0, new string[0]);
            MyType = ShapeName.Select(s => prop.Value("SDShape:" + s, 0, 0)).ToArray();
            NumberItems = ShapeName.Length;
            DesignType = (int)v[1];
            return 0;
        }

        /// <summary>Area, shear areas, torsion constant, second moments, section and plastic moduli and radii of gyration of the plain shapes.</summary>
        public int GetSectProps(string Name, ref double Area, ref double As2, ref double As3, ref double Torsion, ref double I22, ref double I33, ref double S22, ref double S33, ref double Z22, ref double Z33, ref double R22, ref double R33)
        {
            ModelItem prop = Table[Name];
            // A section designer, nonprismatic or auto select section gets no worked-out
            // properties here, since Properties has no case for those types, so GetSectProps gives
            // 1 for them in this stub; the analysis program instead computes the properties of a
            // section designer section from its shapes.
            double[] p = prop == null ? null : Properties((eFramePropType)prop.Kind, prop.Get("Shape"));
            if (p == null)
                return 1;
            Area = p[0]; As2 = p[1]; As3 = p[2]; Torsion = p[3]; I22 = p[4]; I33 = p[5]; S22 = p[6]; S33 = p[7]; Z22 = p[8]; Z33 = p[9]; R22 = p[10]; R33 = p[11];
            return 0;
        }
        static double[] Properties(eFramePropType type, object[] v)
        {
            switch (type)
            {
                case eFramePropType.General:
                    return Enumerable.Range(3, 12).Select(i => D(v, i)).ToArray();
                case eFramePropType.Circle:
                    return Round(D(v, 1), 0);
                case eFramePropType.Pipe:
                    return Round(D(v, 1), D(v, 1) - 2 * D(v, 2));
            }
            List<double[]> plates = Plates(type, v);
            return plates == null ? null : FromPlates(plates, type == eFramePropType.Box);
        }
        /// <summary>Solid or hollow circle of outer diameter d and inner diameter di.</summary>
        static double[] Round(double d, double di)
        {
            double area = Math.PI / 4 * (d * d - di * di), i = Math.PI / 64 * (Math.Pow(d, 4) - Math.Pow(di, 4));
            double s = i / (d / 2), z = (Math.Pow(d, 3) - Math.Pow(di, 3)) / 6, r = Math.Sqrt(i / area), shear = di > 0 ? area / 2 : area * 0.9;
            return new[] { area, shear, shear, 2 * i, i, i, s, s, z, z, r, r };
        }
        /// <summary>The shape as rectangular plates {centre across, centre up, width across, depth up}, with the section's depth (T3) upwards.</summary>
        static List<double[]> Plates(eFramePropType type, object[] v)
        {
            double t3 = D(v, 1), t2 = D(v, 2);
            var plates = new List<double[]>();
            Action<double, double, double, double> Plate = (y, z, w, h) => plates.Add(new[] { y, z, w, h });
            switch (type)
            {
                case eFramePropType.Rectangular:
                    Plate(0, 0, t2, t3);
                    break;
                case eFramePropType.I:
                    {
                        double tf = D(v, 3), tw = D(v, 4), t2b = D(v, 5), tfb = D(v, 6);
                        Plate(0, t3 / 2 - tf / 2, t2, tf);
                        Plate(0, -t3 / 2 + tfb / 2, t2b, tfb);
                        Plate(0, (tfb - tf) / 2, tw, t3 - tf - tfb);
                        break;
                    }
                case eFramePropType.Channel:
                case eFramePropType.DbChannel:
                case eFramePropType.Box:
                    {
                        double tf = D(v, 3), tw = D(v, 4), web = t3 - 2 * tf;
                        Plate(0, t3 / 2 - tf / 2, t2, tf);
                        Plate(0, -t3 / 2 + tf / 2, t2, tf);
                        Plate(-t2 / 2 + tw / 2, 0, tw, web);
                        if (type == eFramePropType.Box)
                            Plate(t2 / 2 - tw / 2, 0, tw, web);
                        if (type == eFramePropType.DbChannel)
                            Mirror(plates, t2 + D(v, 5));
                        break;
                    }
                case eFramePropType.T:
                    {
                        double tf = D(v, 3), tw = D(v, 4);
                        Plate(0, t3 / 2 - tf / 2, t2, tf);
                        Plate(0, -tf / 2, tw, t3 - tf);
                        break;
                    }
                case eFramePropType.Angle:
                case eFramePropType.DblAngle:
                    {
                        double tf = D(v, 3), tw = D(v, 4);
                        Plate(0, -t3 / 2 + tf / 2, t2, tf);
                        Plate(-t2 / 2 + tw / 2, tf / 2, tw, t3 - tf);
                        if (type == eFramePropType.DblAngle)
                            Mirror(plates, t2 + D(v, 5));
                        break;
                    }
                case eFramePropType.Cold_C:
                case eFramePropType.Cold_Z:
                    {
                        double t = D(v, 3), lip = D(v, 5), flip = type == eFramePropType.Cold_Z ? -1 : 1;
                        Plate(0, 0, t, t3);
                        Plate(t2 / 2, t3 / 2 - t / 2, t2, t);
                        Plate(flip * t2 / 2, -t3 / 2 + t / 2, t2, t);
                        if (lip > 0)
                        {
                            Plate(t2, t3 / 2 - lip / 2, t, lip);
                            Plate(flip * t2, -t3 / 2 + lip / 2, t, lip);
                        }
                        break;
                    }
                default:
                    return null;
            }
            return plates;
        }
        /// <summary>Doubles the shape back to back at the given spacing of the two shapes' centres, their webs or legs inwards.</summary>
        static void Mirror(List<double[]> plates, double spacing)
        {
            foreach (double[] p in plates.ToList())
            {
                p[0] = -p[0] - spacing / 2;
                plates.Add(new[] { -p[0], p[1], p[2], p[3] });
            }
        }
        static double[] FromPlates(List<double[]> plates, bool closed)
        {
            double area = plates.Sum(p => p[2] * p[3]);
            if (area <= 0)
                return null;
            double yc = plates.Sum(p => p[0] * p[2] * p[3]) / area, zc = plates.Sum(p => p[1] * p[2] * p[3]) / area;
            double i33 = plates.Sum(p => p[2] * Math.Pow(p[3], 3) / 12 + p[2] * p[3] * Math.Pow(p[1] - zc, 2));
            double i22 = plates.Sum(p => p[3] * Math.Pow(p[2], 3) / 12 + p[2] * p[3] * Math.Pow(p[0] - yc, 2));
            double c3 = plates.Max(p => Math.Abs(p[1] - zc) + p[3] / 2), c2 = plates.Max(p => Math.Abs(p[0] - yc) + p[2] / 2);
            double torsion;
            if (closed)
            {
                // Thin-walled closed section: 4·A0² / ∮ds/t around the wall's mid line.
                double[] top = plates[0], web = plates[2];
                double b0 = top[2] - web[2], h0 = web[3] + top[3];
                torsion = 4 * b0 * b0 * h0 * h0 / (2 * b0 / top[3] + 2 * h0 / web[2]);
            }
            else
                torsion = plates.Sum(p => { double a = Math.Max(p[2], p[3]), t = Math.Min(p[2], p[3]); return a * Math.Pow(t, 3) * (1.0 / 3 - 0.21 * t / a * (1 - Math.Pow(t / a, 4) / 12)); });
            double as2, as3;
            if (plates.Count == 1)
                as2 = as3 = area * 5 / 6;
            else
            {
                as2 = plates.Where(p => p[3] > p[2]).Sum(p => p[2] * p[3]);
                as3 = plates.Where(p => p[3] <= p[2]).Sum(p => p[2] * p[3]) * 5 / 6;
            }
            return new[] { area, as2, as3, torsion, i22, i33, i22 / c2, i33 / c3, Plastic(plates, 0), Plastic(plates, 1), Math.Sqrt(i22 / area), Math.Sqrt(i33 / area) };
        }
        /// <summary>Plastic modulus about the axis across direction d (0 along 2, 1 along 3): the first moment of both halves about the equal-area axis.</summary>
        static double Plastic(List<double[]> plates, int d)
        {
            double AreaBelow(double c) => plates.Sum(p => p[2] * p[3] / p[2 + d] * Math.Max(0, Math.Min(c, p[d] + p[2 + d] / 2) - (p[d] - p[2 + d] / 2)));
            double half = plates.Sum(p => p[2] * p[3]) / 2, lo = plates.Min(p => p[d] - p[2 + d] / 2), hi = plates.Max(p => p[d] + p[2 + d] / 2);
            for (int i = 0; i < 60; i++)
            {
                double mid = (lo + hi) / 2;
                if (AreaBelow(mid) < half) lo = mid; else hi = mid;
            }
            double axis = (lo + hi) / 2;
            return plates.Sum(p =>
            {
                double width = p[2] * p[3] / p[2 + d], a = p[d] - p[2 + d] / 2 - axis, b = p[d] + p[2 + d] / 2 - axis;
                return width * (a >= 0 || b <= 0 ? Math.Abs(b * b - a * a) / 2 : (a * a + b * b) / 2);
            });
        }
    }

    /// <summary>
    /// Section designer shapes, added to a section designer section made by SetSDSection. Each
    /// shape is kept on the section under its name, with its shape type number first: the steel
    /// shapes take their frame property type's number, solid rectangles 101, solid circles 102 and
    /// polygons 201.
    /// </summary>
    public class cPropFrameSDShape : ModelPart
    {
        public cPropFrameSDShape(cSapModel model) : base(model) { }

        int AddShape(string Name, ref string ShapeName, int type, params object[] values)
        {
            ModelItem prop = Model.Table("PropFrame")[Name];
            if (prop == null || prop.Kind != (int)eFramePropType.SD)
                return 1;
            List<string> shapes = prop.Value("SDShapes", 0, new string[0]).ToList();
            if (string.IsNullOrEmpty(ShapeName))
            {
                int n = shapes.Count;
                do ShapeName = "Shape" + ++n; while (shapes.Contains(ShapeName, StringComparer.OrdinalIgnoreCase));
            }
            if (!shapes.Contains(ShapeName, StringComparer.OrdinalIgnoreCase))
                shapes.Add(ShapeName);
            prop.Set("SDShapes", (object)shapes.ToArray());
            prop.Set("SDShape:" + ShapeName, new object[] { type }.Concat(values).ToArray());
            return 0;
        }
        public int SetISection(string Name, ref string ShapeName, string MatProp, string PropName, double XCenter, double YCenter, double Rotation, int Color, double H, double Bf, double Tf, double Tw, double Bfb, double Tfb)
            => AddShape(Name, ref ShapeName, (int)eFramePropType.I, MatProp, PropName, XCenter, YCenter, Rotation, Color, H, Bf, Tf, Tw, Bfb, Tfb);
        public int SetChannel(string Name, ref string ShapeName, string MatProp, string PropName, double XCenter, double YCenter, double Rotation, int Color, double H, double Bf, double Tf, double Tw)
            => AddShape(Name, ref ShapeName, (int)eFramePropType.Channel, MatProp, PropName, XCenter, YCenter, Rotation, Color, H, Bf, Tf, Tw);
        public int SetTee(string Name, ref string ShapeName, string MatProp, string PropName, double XCenter, double YCenter, double Rotation, int Color, double H, double Bf, double Tf, double Tw)
            => AddShape(Name, ref ShapeName, (int)eFramePropType.T, MatProp, PropName, XCenter, YCenter, Rotation, Color, H, Bf, Tf, Tw);
        public int SetAngle(string Name, ref string ShapeName, string MatProp, string PropName, double XCenter, double YCenter, double Rotation, int Color, double H, double Bf, double Tf, double Tw)
            => AddShape(Name, ref ShapeName, (int)eFramePropType.Angle, MatProp, PropName, XCenter, YCenter, Rotation, Color, H, Bf, Tf, Tw);
        public int SetDblAngle(string Name, ref string ShapeName, string MatProp, string PropName, double XCenter, double YCenter, double Rotation, int Color, double H, double Bf, double Tf, double Tw, double Dis, double Value)
            => AddShape(Name, ref ShapeName, (int)eFramePropType.DblAngle, MatProp, PropName, XCenter, YCenter, Rotation, Color, H, Bf, Tf, Tw, Dis, Value);
        public int SetPipe(string Name, ref string ShapeName, string MatProp, string PropName, double XCenter, double YCenter, int Color, double Diameter, double Thickness)
            => AddShape(Name, ref ShapeName, (int)eFramePropType.Pipe, MatProp, PropName, XCenter, YCenter, Color, Diameter, Thickness);
        public int SetSolidRect(string Name, ref string ShapeName, string MatProp, string PropName, double XCenter, double YCenter, double H, double W, double Rotation, int Color, bool Reinforcing)
            => AddShape(Name, ref ShapeName, 101, MatProp, PropName, Color, XCenter, YCenter, H, W, Rotation, Reinforcing, "");
        public int GetSolidRect(string Name, string ShapeName, ref string MatProp, ref string PropName, ref int Color, ref double XCenter, ref double YCenter, ref double H, ref double W, ref double Rotation, ref bool Reinforcing, ref string RebarMatProp)
        {
            object[] v = Model.Table("PropFrame")[Name]?.Get("SDShape:" + ShapeName);
            if (v == null || (int)v[0] != 101)
                return 1;
            MatProp = (string)v[1]; PropName = (string)v[2]; Color = (int)v[3]; XCenter = (double)v[4]; YCenter = (double)v[5];
            H = (double)v[6]; W = (double)v[7]; Rotation = (double)v[8]; Reinforcing = (bool)v[9]; RebarMatProp = (string)v[10];
            return 0;
        }
        public int SetSolidCircle(string Name, ref string ShapeName, string MatProp, string PropName, double XCenter, double YCenter, double Diameter, int Color, bool Reinforcing, int NumberBars, double Rotation, double RebarValue)
            => AddShape(Name, ref ShapeName, 102, MatProp, PropName, XCenter, YCenter, Diameter, Color, Reinforcing, NumberBars, Rotation, RebarValue);
        public int SetPolygon(string Name, ref string ShapeName, string MatProp, string PropName, int NumberPoints, ref double[] X, ref double[] Y, ref double[] Radius, int Color, bool Reinforcing, string RebarMatProp)
            => AddShape(Name, ref ShapeName, 201, MatProp, PropName, NumberPoints, X, Y, Radius, Color, Reinforcing, RebarMatProp);
    }
}

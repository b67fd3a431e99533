/*
 * Supplies the plug-in's input names and descriptions as string constants, each built with nameof
 * so that its value is exactly its own identifier. Because they are const, the values are compiled
 * into every place that reads them, so a change here takes effect only in code rebuilt against it.
 */
namespace ZenviNia.GH
{
    /// <summary>
    /// Input names and descriptions of the cable, link and frame station components. Their text is
    /// not part of the source: each gives its own name.
    /// </summary>
    internal static class AuxGH
    {
        /// <summary>
        /// Each value is the nameof its own field, so renaming a field also changes the text it
        /// yields: renaming AddLoadWeight to AddedLoadWeight would turn its value from
        /// "AddLoadWeight" into "AddedLoadWeight".
        /// </summary>
        internal const string A = nameof(A);
        internal const string AddLoadWeight = nameof(AddLoadWeight);
        internal const string Attribute = nameof(Attribute);
        internal const string C = nameof(C);
        internal const string Cable = nameof(Cable);
        internal const string CableWeight = nameof(CableWeight);
        /// <summary>
        /// The underscore is part of the value, so this yields "Cable_Length" and not "Cable
        /// Length".
        /// </summary>
        internal const string Cable_Length = nameof(Cable_Length);
        internal const string Cbl = nameof(Cbl);
        internal const string D = nameof(D);
        internal const string Gen = nameof(Gen);
        internal const string L = nameof(L);
        internal const string LE = nameof(LE);
        internal const string LN = nameof(LN);
        internal const string Label = nameof(Label);
        internal const string Link = nameof(Link);
        internal const string LoadDivision = nameof(LoadDivision);
        internal const string LoadElemSub = nameof(LoadElemSub);
        internal const string LoadNoUnits = nameof(LoadNoUnits);
        internal const string LoadNodes = nameof(LoadNodes);
        internal const string M = nameof(M);
        internal const string Multiple = nameof(Multiple);
        internal const string NoOfSeg = nameof(NoOfSeg);
        internal const string NumSegments = nameof(NumSegments);
        internal const string O = nameof(O);
        internal const string OD = nameof(OD);
        internal const string OF = nameof(OF);
        internal const string Object = nameof(Object);
        /// <summary>
        /// Off, Offset and dOffset are three distinct strings, so near-synonyms in this list are
        /// separate keys and cannot stand in for each other.
        /// </summary>
        internal const string Off = nameof(Off);
        internal const string Offset = nameof(Offset);
        internal const string OutputForces = nameof(OutputForces);
        internal const string OutputGeometry = nameof(OutputGeometry);
        internal const string P = nameof(P);
        internal const string Phantom = nameof(Phantom);
        internal const string Point = nameof(Point);
        internal const string Prop = nameof(Prop);
        internal const string Property = nameof(Property);
        internal const string ProprtyNo = nameof(ProprtyNo);
        internal const string R = nameof(R);
        internal const string S = nameof(S);
        internal const string Segments = nameof(Segments);
        internal const string Stat = nameof(Stat);
        internal const string Station = nameof(Station);
        internal const string Stations = nameof(Stations);
        internal const string Sting = nameof(Sting);
        internal const string T = nameof(T);
        internal const string Tolerance = nameof(Tolerance);
        internal const string Type = nameof(Type);
        /// <summary>
        /// The list runs in ordinal order, so all the upper-case names come first and the names
        /// that start with a lower-case letter follow Type, beginning with bMult; keeping to that
        /// order shows where a new name belongs.
        /// </summary>
        internal const string bMult = nameof(bMult);
        internal const string bPhantom = nameof(bPhantom);
        internal const string dAddLoadWgt = nameof(dAddLoadWgt);
        internal const string dAddRefPoint = nameof(dAddRefPoint);
        internal const string dCable = nameof(dCable);
        internal const string dCableAttribute = nameof(dCableAttribute);
        internal const string dCblTol = nameof(dCblTol);
        internal const string dCblWeight = nameof(dCblWeight);
        internal const string dCurveBasePlate = nameof(dCurveBasePlate);
        internal const string dLoadDivison = nameof(dLoadDivison);
        internal const string dOffset = nameof(dOffset);
        internal const string dSAPLink = nameof(dSAPLink);
        internal const string dSegments = nameof(dSegments);
        internal const string dStation = nameof(dStation);
        internal const string dTolerence = nameof(dTolerence);
        internal const string dUndeformedLength = nameof(dUndeformedLength);
        /// <summary>
        /// The values are case-sensitive, so this lower-case "i" differs from any upper-case key.
        /// </summary>
        internal const string i = nameof(i);
        internal const string iCableType = nameof(iCableType);
        internal const string iDist = nameof(iDist);
        internal const string iLdElems = nameof(iLdElems);
        internal const string iLdNodes = nameof(iLdNodes);
        /// <summary>
        /// iNoOfSeg, NoOfSeg, NumSegments, Segments and dSegments each hold their own spelling, so
        /// code that compares them must use the exact one it needs.
        /// </summary>
        internal const string iNoOfSeg = nameof(iNoOfSeg);
        internal const string iSAPProp = nameof(iSAPProp);
        internal const string iSectionBar = nameof(iSectionBar);
        internal const string iStation = nameof(iStation);
    }
}

/*
 * Holds string constants for the components' inputs. All but the last take their value from
 * nameof, so each string is exactly its own identifier, and renaming a constant changes the text
 * it carries.
 */
namespace ZenviNia.GH
{
    /// <summary>
    /// Input names and descriptions of the load, area and load pattern components. Their text is
    /// not part of the source: each gives its own name.
    /// </summary>
    internal static class ggGH
    {
        internal const string AX = nameof(AX);
        internal const string Add = nameof(Add);
        internal const string Area = nameof(Area);
        internal const string AsProjection = nameof(AsProjection);
        internal const string AxisRef = nameof(AxisRef);
        internal const string Direction = nameof(Direction);
        internal const string Elem = nameof(Elem);
        internal const string Element = nameof(Element);
        /// <summary>
        /// Underscores stay in the value, so this holds "Force_Per_Length", not a spaced label.
        /// </summary>
        internal const string Force_Per_Length = nameof(Force_Per_Length);
        internal const string IsProjected = nameof(IsProjected);
        /// <summary>
        /// IsProjected and Is_Projected differ only by the underscore, so they give two distinct
        /// strings; the same holds for Elem and Element.
        /// </summary>
        internal const string Is_Projected = nameof(Is_Projected);
        internal const string Load = nameof(Load);
        internal const string LoadCase = nameof(LoadCase);
        internal const string LoadPattern = nameof(LoadPattern);
        internal const string Mode = nameof(Mode);
        internal const string Model = nameof(Model);
        internal const string P = nameof(P);
        internal const string ParamIDSAP = nameof(ParamIDSAP);
        internal const string Property = nameof(Property);
        internal const string Reference = nameof(Reference);
        internal const string Selection = nameof(Selection);
        /// <summary>
        /// The trailing underscore is part of the value: nameof gives "Stress_".
        /// </summary>
        internal const string Stress_ = nameof(Stress_);
        internal const string SubCatStrA = nameof(SubCatStrA);
        internal const string Submode = nameof(Submode);
        internal const string UI = nameof(UI);
        internal const string Unitary_Wind_Pressure = nameof(Unitary_Wind_Pressure);
        internal const string V = nameof(V);
        internal const string Value = nameof(Value);
        internal const string Vector = nameof(Vector);
        internal const string Vert = nameof(Vert);
        /// <summary>
        /// Unlike the rest, this is a literal file extension. Passed to ggGHBasic.modelFilter it
        /// gives "Model file (*.sdb)".
        /// </summary>
        internal const string iTemplateFilter = ".sdb";
    }
}

using System.Drawing;

namespace ZenviNia.GH
{
    /// <summary>
    /// The analysis program and the host the solve and query components name in their messages,
    /// and their icon.
    /// </summary>
    internal static class ggGlobal
    {
        internal const string SAP = "SAP";
        internal const string GH = "Grasshopper";

        internal static Bitmap SAPIcon
        {
            get { return ZenviNia.Properties.Resources.BlankIcon(); }
        }
    }

    /// <summary>
    /// The text the release components put before their names and descriptions, and their icon.
    /// </summary>
    internal static class ggGHShared
    {
        internal const string ElementPrefix = nameof(ElementPrefix);

        internal static Bitmap ReleaseIcon
        {
            get { return ZenviNia.Properties.Resources.BlankIcon(); }
        }
    }

    /// <summary>
    /// The text the restraint component puts before its output's description, and the icons of
    /// the restraint and release parameters.
    /// </summary>
    internal static class GgGhExamples
    {
        internal const string OutputPrefix = nameof(OutputPrefix);

        internal static Bitmap Icon_NodeRestraint
        {
            get { return ZenviNia.Properties.Resources.BlankIcon(); }
        }
        internal static Bitmap Icon_BeamRelease
        {
            get { return ZenviNia.Properties.Resources.BlankIcon(); }
        }
    }

    /// <summary>
    /// Whether the components run from a script, where the import components leave the database
    /// as it is.
    /// </summary>
    internal static class ggXX
    {
        internal static bool script = false;
    }

    internal static class ggResources
    {
        internal static Bitmap beam
        {
            get { return ZenviNia.Properties.Resources.BlankIcon(); }
        }
    }

    internal static class ggGHConfig
    {
        internal static Bitmap ResponseSpectrumOptions
        {
            get { return ZenviNia.Properties.Resources.BlankIcon(); }
        }
    }

    internal static class ResourceStrings
    {
        internal static Bitmap _2delem_gridmesh_base
        {
            get { return ZenviNia.Properties.Resources.BlankIcon(); }
        }
    }

    /// <summary>
    /// The description of a load case input. Its text is not part of the source: it gives its own
    /// name.
    /// </summary>
    internal static class Template
    {
        internal const string LOADCASE = nameof(LOADCASE);
    }

    /// <summary>
    /// Names of the rotation inputs of the restraint component. Their text is not part of the
    /// source: each gives its own name.
    /// </summary>
    internal static class StrCollection
    {
        internal const string strrRX = nameof(strrRX);
        internal const string strrRY = nameof(strrRY);
        internal const string strrRZ = nameof(strrRZ);
    }

    /// <summary>
    /// Names of the user hinge property components. Their text is not part of the source: each
    /// gives its own name.
    /// </summary>
    internal static class ggGHObjectType
    {
        internal const string SAPHingeUserNonInteracting = nameof(SAPHingeUserNonInteracting);
        internal const string SAPHingeUserNonInteractingAcceptCriteria = nameof(SAPHingeUserNonInteractingAcceptCriteria);
        internal const string SAPHingeUserNonInteractingControlDeformation = nameof(SAPHingeUserNonInteractingControlDeformation);
        internal const string SAPHingeUserNonInteractingControlForce = nameof(SAPHingeUserNonInteractingControlForce);
        internal const string SAPHingeUserNonInteractingDeformScaleParams = nameof(SAPHingeUserNonInteractingDeformScaleParams);
        internal const string SAPHingeUserNonInteractingDeformationPoints = nameof(SAPHingeUserNonInteractingDeformationPoints);
    }

    /// <summary>
    /// Name and description of the response function components' name input. Their text is not
    /// part of the source: each gives its own name.
    /// </summary>
    internal static class ResponseFunction
    {
        internal const string mNameTag = nameof(mNameTag);
        internal const string mNameDescription = nameof(mNameDescription);
    }
}

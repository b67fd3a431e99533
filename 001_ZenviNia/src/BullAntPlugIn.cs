/*
 * Holds static identity values: a fixed Guid, a name, and category and subcategory strings, kept
 * as writable internal fields rather than constants.
 */
using System;
using Rhino.PlugIns;
using Rhino.UI;
using Eto.Forms;

namespace ZenviNia
{
    internal static class BullAntPlugin
    {
        internal static Guid mPlgInGuid = new Guid("0B2413D8-027C-4212-878E-6A8D9A9D375C");
        internal static string mName = "BullAnt";
        internal static string mGHSubCat = "BullAnt";
        internal static string mGHProfileCat = "MelmeBex";
        /// <summary>
        /// The leading space is part of the value.
        /// </summary>
        internal static string mGHProfileSubCat = " Profiles";
        internal static string mGHCat = "MelmeBex";
    }
}

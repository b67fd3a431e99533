/*
 * Holds the plug-in options and the host that exposes them. OptionsHost records the most recently
 * constructed instance in a static field. Its Options object is a MelmeBexOptions, which the
 * appSettings base constructor fills from the shared settings file. That object's constructor
 * keeps an encrypted eight-digit date string in binary and moves it forward to today whenever
 * today is on or after the date decrypted from it.
 */
using System;

using Rhino;
using Rhino.Geometry;
using System.Windows.Forms;
using Newtonsoft.Json;

internal class OptionsHost
{
    internal static OptionsHost Current;
    internal ZenviNia.MelmeBexOptions Options = new ZenviNia.MelmeBexOptions();
    public OptionsHost()
    {
        Current = this;
    }
}

namespace ZenviNia
{
    public class MelmeBexOptions : appSettings
    {
        public string binary;
        public int daysLicenseLeft;
        public bool bSuppressLicense;
        public bool bCloseApp;
        public SectionCatalogue.CatalogueIndex lastUsed = new SectionCatalogue.CatalogueIndex();
        public int locAxis = 1;
        public bool bMergeAdjacent = true;
        public bool detectExtrusion = true;
        public string OwnerRole = "Designer";
        public string MappingFilenameMaterials = "";
        public string MappingFilenameProfiles = "";
        public bool bSectionFillets = true;
        public int indexInsertionPoint = 1;
        public bool bCap = true;
        public bool bDOT = true;
        /// <summary>
        /// This is the only non-public field declared here, so it is the only one that ggSettings
        /// reflection saves and loads for this type.
        /// </summary>
        internal string licenseServer = "";

        public MelmeBexOptions()
        {
            if (String.IsNullOrEmpty(binary))
                binary = ggEncryption.encrypt(valleBex.ggDateToString(ZenviNia.Timestamp.BuildAt, false));
            DateTime dNow = DateTime.Today;
            string versionStr = ggEncryption.decrypt(binary);
            // Reads four digits of year, then two of month, then the remainder as day.
            DateTime versionDate = new DateTime(int.Parse(versionStr.Substring(0, 4)), int.Parse(versionStr.Substring(4, 2)), int.Parse(versionStr.Substring(6)));
            // When today is earlier than that date, binary is left as it is.
            if (dNow.CompareTo(versionDate) >= 0)
            {
                string str = dNow.Year.ToString("D4") + dNow.Month.ToString("D2") + dNow.Day.ToString("D2");
                binary = ggEncryption.encrypt(str);
            }
        }
    }
}

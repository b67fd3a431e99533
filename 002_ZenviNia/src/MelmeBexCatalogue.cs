/*
 * Settings object whose constructor loads the XML settings file named after its runtime type, and
 * writes that file when loading fails.
 */
using Rhino;
using Rhino.FileIO;
using System.Windows.Forms;

namespace ZenviNia
{
    public class MelmeBexCatalogue : appSettings
    {
        public string Location = "";
        internal MelmeBexCatalogue()
        {
            string str = this.GetType().Name;
            if (!GetAppSettingsFile(str))
            {
                SaveAppSettingsFile(str);
            }
        }
    }
}

/*
 * Persists settings objects to files in two ways. AppSettings<T> round-trips a whole object as
 * JSON with Newtonsoft.Json. ggSettings uses reflection over the fields declared on the runtime
 * type. convertToXML writes each field as an element under a root named for the type, and
 * ReadSettings reads elements back by field name, converting non-strings through
 * valleBex.FromString. appSettings places these files in a plug-in folder under the
 * application-data directory, named after an application or type, and also converts a settings
 * object to and from an XML string.
 */
using Newtonsoft.Json;
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Xml;

using Rhino;
using Rhino.Runtime;
using System.Security.AccessControl;


namespace ZenviNia
{
    /// <summary>
    /// Generic JSON persistence. T needs a parameterless constructor so that Load can return a
    /// default instance when the file is missing.
    /// </summary>
    public class AppSettings<T> where T : new()
    {
        /// <summary>
        /// Serializes this wrapper instance with indentation, not a T. The static overload below
        /// writes a T without indentation.
        /// </summary>
        public void Save(string fileName)
        {
            File.WriteAllText(fileName, JsonConvert.SerializeObject(this, Newtonsoft.Json.Formatting.Indented));
        }
        public static void Save(T settings, string fileName)
        {
            File.WriteAllText(fileName, JsonConvert.SerializeObject(settings));
        }
        public static T Load(string fileName)
        {
            T program = new T();
            // When the file exists, the deserialized object replaces the default entirely. Members
            // absent from the JSON keep whatever T's constructor gave them.
            if (File.Exists(fileName))
                program = JsonConvert.DeserializeObject<T>(File.ReadAllText(fileName));
            return program;
        }
    }
    /// <summary>
    /// Base for XML settings. Only fields matching the binding flags below are stored: instance or
    /// static, non-public, and declared directly on the runtime type. Public fields and fields
    /// inherited from a base class are neither written nor read.
    /// </summary>
    public abstract class ggSettings
    {
        public bool ReadSettings(string filePath)
        {
            try
            {
                // If the file does not exist, the else branch writes the current values to it and
                // false is returned.
                if (File.Exists(filePath))
                {
                    CultureInfo ci = Thread.CurrentThread.CurrentCulture;
                    // Parsing runs under en-US so that culture-dependent conversions inside
                    // FromString see the same culture that convertToXML wrote under. Both returns
                    // in this branch restore the caller's culture.
                    Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                    XmlDocument xdoc = new XmlDocument();
                    // With no resolver, external entities and DTDs referenced by the file are not
                    // fetched.
                    xdoc.XmlResolver = null;
                    xdoc.Load(filePath);
                    FieldInfo[] fields = this.GetType().GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.GetProperty);
                    for (int index = 0; index < fields.Length; index++)
                    {
                        FieldInfo field = fields[index];
                        // Matches by tag name anywhere in the document, so the root element name
                        // is not checked; the first match is used.
                        XmlNodeList elements = xdoc.GetElementsByTagName(field.Name);
                        if (elements != null)
                        {
                            // One missing element ends the read with false, but fields earlier in
                            // the array have already been assigned. A field that was null when
                            // saved gets no element (see convertToXML), so a file written in that
                            // state makes this return false.
                            if (elements.Count <= 0)
                            {
                                Thread.CurrentThread.CurrentCulture = ci;
                                return false;
                            }
                            // A value that fails to convert is skipped silently, and the field
                            // keeps its current value.
                            try
                            {
                                string text = elements[0].InnerText;
                                // The type name is compared case-insensitively, so System.String
                                // fields take the text as it is; every other type goes through
                                // FromString.
                                if (string.Compare(field.FieldType.Name, "string", true) != 0)
                                {
                                    object value = valleBex.FromString(field.FieldType, elements[0].InnerText);
                                    field.SetValue(this, value);
                                }
                                else
                                    field.SetValue(this, text);
                            }
                            catch (Exception) { }
                        }
                    }
                    // Reaching this point means every field found an element.
                    Thread.CurrentThread.CurrentCulture = ci;
                    return true;
                }
                else
                    SaveSettingsFile(filePath);
            }
            catch (Exception e) { valleBex.printMessage("Error in readSettings:\n" + e.StackTrace + "\n"); valleBex.printMessage(e.Message + "\n"); }
            // False also follows any exception, which is printed to the Rhino command line rather
            // than thrown.
            return false;
        }
        /// <summary>
        /// Errors are printed, not thrown, and filePath is returned whether or not the write
        /// succeeded.
        /// </summary>
        public string SaveSettingsFile(string filePath)
        {
            XmlDocument xdoc = convertToXML();
            try
            {
                XmlTextWriter writer = new XmlTextWriter(filePath, Encoding.UTF8);
                writer.Formatting = System.Xml.Formatting.Indented;
                try
                {
                    xdoc.WriteTo(writer);
                }
                finally
                {
                    // Flush and Close run even if WriteTo throws, so the file handle is released.
                    writer.Flush();
                    writer.Close();
                }
            }
            catch (Exception e)
            {
                valleBex.printMessage("Error in saveSettings:\n" + e.StackTrace + "\n");
                valleBex.printMessage(e.Message + "\n");
            }
            return filePath;
        }
        /// <summary>
        /// Builds a document whose root is named after the runtime type, with one child per
        /// non-null stored field. Each child holds value.ToString() formatted under en-US; null
        /// fields produce no element.
        /// </summary>
        protected XmlDocument convertToXML()
        {
            CultureInfo ci = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            XmlDocument xdoc = new XmlDocument();
            XmlNode newChild = null;
            string parent = GetType().Name;
            try
            {
                XmlElement xe = xdoc.CreateElement(parent);
                newChild = xdoc.AppendChild(xe);
            }
            catch (Exception e)
            {
                valleBex.printMessage("error appending " + parent + "\n" + e.StackTrace);
                // A failure to create the root is rethrown, while a failure on a single field
                // below is only printed.
                throw e;
            }
            FieldInfo[] fields = GetType().GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.GetProperty);
            for (int index = 0; index < fields.Length; index++)
            {
                FieldInfo field = fields[index];
                object value = field.GetValue(this);
                if (value != null)
                {
                    try
                    {
                        XmlNode xVal = newChild.AppendChild(xdoc.CreateElement(field.Name));
                        xVal.InnerText = value.ToString();
                    }
                    catch (Exception e) { valleBex.printMessage("Error in SaveSettings:\n" + e.StackTrace + "\n"); valleBex.printMessage(e.Message + "\n"); }
                }
            }
            Thread.CurrentThread.CurrentCulture = ci;
            return xdoc;
        }
    }
    /// <summary>
    /// Adds file locations to ggSettings. The parameterless constructor loads the settings file for
    /// AppStrings.kAppName, so each derived object built through it first takes values from that
    /// shared file, whose root name ReadSettings ignores.
    /// </summary>
    public abstract class appSettings : ggSettings
    {
        /// <summary>
        /// Runs after the derived class's field initializers and before the derived constructor
        /// body. Values read here therefore overwrite initializer defaults, and the body can
        /// overwrite them again.
        /// </summary>
        public appSettings() { GetAppSettingsFile(AppStrings.kAppName); }
        /// <summary>
        /// Fills fields from XML text such as getXMLString returns, without reading any file. An
        /// empty string leaves every field at its default. Unlike ReadSettings, a missing element
        /// is skipped and the remaining fields still load.
        /// </summary>
        public appSettings(string xmlString) 
        {
            if (xmlString != "")
            {
                CultureInfo ci = Thread.CurrentThread.CurrentCulture;
                Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                XmlDocument xdoc = new XmlDocument();
                xdoc.XmlResolver = null;
                xdoc.LoadXml(xmlString);
                FieldInfo[] fields = GetType().GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.GetProperty);
                for (int index = 0; index < fields.Length; index++)
                {
                    FieldInfo field = fields[index];
                    XmlNodeList elements = xdoc.GetElementsByTagName(field.Name);
                    if (elements != null)
                    {
                        try
                        {
                            if (elements.Count > 0)
                            {
                                object value;
                                if (field.FieldType == typeof(string))
                                    value = elements[0].InnerText;
                                else
                                    value = valleBex.FromString(field.FieldType, elements[0].InnerText);
                                field.SetValue(this, value);
                            }
                        }
                        catch (Exception) { }
                    }
                }
                Thread.CurrentThread.CurrentCulture = ci;
            }
        }
        public bool GetAppSettingsFile(string app) { return ReadSettings(appPath(app)); }
        /// <summary>
        /// Produces the same content as convertToXML without indentation; it is the counterpart of
        /// the string constructor.
        /// </summary>
        public string getXMLString() { XmlDocument xdoc = convertToXML(); StringWriter sw = new StringWriter(); XmlTextWriter tx = new XmlTextWriter(sw); xdoc.WriteTo(tx); return sw.ToString(); }
        /// <summary>
        /// Writes the current values to the file for app and returns its path, even when the write
        /// failed.
        /// </summary>
        public string SaveAppSettingsFile(string app)
        {
            string path = appPath(app);
            SaveSettingsFile(path);
            return path;
        }
        /// <summary>
        /// Builds the path appName plus ".settings" in a fixed plug-in folder under the roaming
        /// application-data folder, creating that folder if needed. Any exception yields an empty
        /// string.
        /// </summary>
        internal string appPath(string appName)
        {
            try
            {
                string folder = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "McNeel\\Rhinoceros\\7.0\\Plug-ins");
                if (!Directory.Exists(folder))
                    Directory.CreateDirectory(folder);
                return Path.Combine(folder, appName + ".settings");
            }
            catch (Exception) { }
            return "";
        }
    }
}

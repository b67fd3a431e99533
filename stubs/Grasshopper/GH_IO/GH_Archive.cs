// Stands in for the add-on's archive (GH_IO.Serialization.GH_Archive): a root chunk, saved to and loaded from a plain XML file.
using System;
using System.Globalization;
using System.IO;
using System.Xml.Linq;
using GH_IO.Types;

namespace GH_IO.Serialization
{
    public class GH_Archive
    {
        GH_Chunk m_root = new GH_Chunk("Archive");

        public GH_Chunk GetRootNode { get { return m_root; } }

        public bool WriteToFile(string path, bool overwrite, bool createBackup)
        {
            if (File.Exists(path))
            {
                if (!overwrite)
                    return false;
                if (createBackup)
                    File.Copy(path, path + ".bak", true);
            }
            // The chunk and item elements written here are this stub's own layout, unlike the
            // add-on's XML archives, which use another schema, so files from one don't load in the
            // other.
            new XDocument(ToXml(m_root)).Save(path);
            return true;
        }

        public bool ReadFromFile(string path)
        {
            if (!File.Exists(path))
                return false;
            try { m_root = FromXml(XDocument.Load(path).Root); }
            catch (Exception) { return false; }
            return true;
        }

        static XElement ToXml(GH_IReader chunk)
        {
            XElement e = new XElement("chunk", new XAttribute("name", chunk.Name), new XAttribute("index", chunk.Index));
            foreach (GH_Item item in chunk.Items)
                e.Add(new XElement("item", new XAttribute("name", item.Name), new XAttribute("type", item.Value == null ? "null" : item.Value.GetType().Name),
                    item.Value is double d ? d.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(item.Value, CultureInfo.InvariantCulture)));
            foreach (GH_IReader child in chunk.Chunks)
                e.Add(ToXml(child));
            return e;
        }

        static GH_Chunk FromXml(XElement e)
        {
            GH_Chunk chunk = new GH_Chunk((string)e.Attribute("name"), (int)e.Attribute("index"));
            foreach (XElement item in e.Elements("item"))
            {
                string name = (string)item.Attribute("name"), text = item.Value;
                switch ((string)item.Attribute("type"))
                {
                    case "Boolean": chunk.SetBoolean(name, bool.Parse(text)); break;
                    case "Int32": chunk.SetInt32(name, int.Parse(text, CultureInfo.InvariantCulture)); break;
                    case "Double": chunk.SetDouble(name, double.Parse(text, CultureInfo.InvariantCulture)); break;
                    case "null": chunk.SetString(name, null); break;
                    // Only Boolean, Int32 and Double come back typed; any other type comes back as
                    // its text, unlike the add-on, which keeps each item's type.
                    default: chunk.SetString(name, text); break;
                }
            }
            foreach (XElement child in e.Elements("chunk"))
                chunk.Chunks.Add(FromXml(child));
            return chunk;
        }
    }
}

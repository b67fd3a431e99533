/*
 * Reads, writes and copies a curtain-wall type and its PredefinedType for STEP text and XML.
 * Values set through the property are validated against the database release, IFC4X3 when
 * detached. The STEP reader and the XML reader write the backing field directly.
 */
using ZenviNia.STEP;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Xml;

namespace ZenviNia.Ifc
{
	[Serializable]
	public class IfcCurtainWallType : IfcBuiltElementType
	{
        private IfcCurtainWallTypeEnum mPredefinedType = IfcCurtainWallTypeEnum.NOTDEFINED;
        public IfcCurtainWallTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = validPredefinedType(value, Database == null ? ReleaseVersion.IFC4X3 : Database.Release); } }

        internal IfcCurtainWallType() : base() { }

        internal IfcCurtainWallType(DatabaseIfc m, IfcCurtainWallType i, DuplicateOptions options)
            : base(m, i, options)
        { PredefinedType = i.PredefinedType; }

        /// <summary>
        /// Name and type are set after the base constructor has attached the object to db, so the
        /// type check uses that database's release.
        /// </summary>
        public IfcCurtainWallType(DatabaseIfc db, string name, IfcCurtainWallTypeEnum type) :base(db) { Name = name; PredefinedType = type; }
        protected override string BuildStringSTEP(ReleaseVersion release)
        {
            // Unlike the element, the type always writes an enumeration token, even NOTDEFINED,
            // and does so for every release.
            return base.BuildStringSTEP(release) + ",." + mPredefinedType.ToString() + ".";
        }
        internal override void parse(string arrFields, ref int ipos, ReleaseVersion schema, int numFields, ConcurrentDictionary<int, BaseClassIfc> dictionary)
        {
            base.parse(arrFields, ref ipos, schema, numFields, dictionary);
            // The type reads its PredefinedType field for every schema, so a field that does not
            // start with "." (for example "$") keeps the current value.
            string str = ParserSTEP.StripField(arrFields, ref ipos, numFields);
            if (str.StartsWith("."))
                Enum.TryParse(str.Substring(1, str.Length - 2), true, out mPredefinedType);
        }
        internal override void ParseXml(XmlElement element)
        {
            base.ParseXml(element);
            if (element.HasAttribute("PredefinedType"))
                Enum.TryParse(element.Attributes["PredefinedType"].Value, true, out mPredefinedType);
        }
        internal override void SetXML(XmlElement element, BaseClassIfc host, Dictionary<string, XmlElement> ifcProducts)
        {
            base.SetXML(element, host, ifcProducts);
            // NOTDEFINED is not written to XML; other values are written in lower case and read
            // back case-insensitively.
            if (mPredefinedType != IfcCurtainWallTypeEnum.NOTDEFINED)
                element.SetAttribute("PredefinedType", mPredefinedType.ToString().ToLower());
        }
    }
}

/*
 * Reads, writes and copies a curtain-wall element and its PredefinedType for the STEP text format
 * and the XML format. It also builds a wall whose shape is a single polyline. Every path that sets
 * the type through the property runs it through validPredefinedType against the owning database's
 * release. The STEP and XML readers write the backing field directly.
 */
using ZenviNia.STEP;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Xml;
namespace ZenviNia.Ifc
{
	[Serializable]
    public class IfcCurtainWall : IfcBuiltElement
    {
        private IfcCurtainWallTypeEnum mPredefinedType = IfcCurtainWallTypeEnum.NOTDEFINED;
        /// <summary>
        /// With no database attached, the value is checked against IFC4X3.
        /// </summary>
        public IfcCurtainWallTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = validPredefinedType(value, Database ==  null ? ReleaseVersion.IFC4X3 : Database.Release); } }

        internal IfcCurtainWall() : base() { }

        /// <summary>
        /// Assigns through the property, so the copied type is checked against the target
        /// database's release, not the source's.
        /// </summary>
        internal IfcCurtainWall(DatabaseIfc m, IfcCurtainWall p, DuplicateOptions options)
            : base(m, p, options) { PredefinedType = p.PredefinedType; }

        public IfcCurtainWall(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }
        protected override string BuildStringSTEP(ReleaseVersion release)
        {
            // Before IFC4 nothing is appended. From IFC4 on, NOTDEFINED is written as the unset
            // marker "$" and any other value as ".NAME.", for example ",.USERDEFINED.".
            return base.BuildStringSTEP(release) + (release < ReleaseVersion.IFC4 ? "" : (mPredefinedType == IfcCurtainWallTypeEnum.NOTDEFINED ? ",$" : ",." + mPredefinedType.ToString() + "."));
        }
        internal override void parse(string fields, ref int ipos, ReleaseVersion schema, int numFields, ConcurrentDictionary<int, BaseClassIfc> dictionary)
        {
            base.parse(fields, ref ipos, schema, numFields, dictionary);
            // IFC2x3 has no PredefinedType field, so the reader must stop here rather than consume
            // a field that is not there.
            if (schema == ReleaseVersion.IFC2x3)
                return;
            string str = ParserSTEP.StripField(fields, ref ipos, numFields);
            // Only an enumeration token such as ".SUBMULLION." is parsed: the leading and trailing
            // dots are cut off and the match ignores case. "$" leaves the current value in place.
            if (str.StartsWith("."))
                Enum.TryParse(str.Substring(1, str.Length - 2), true, out mPredefinedType);
        }

        internal override void ParseXml(XmlElement element)
        {
            base.ParseXml(element);
            // The XML attribute is matched without regard to case, so the lower-case text written
            // by SetXML reads back.
            if (element.HasAttribute("PredefinedType"))
                Enum.TryParse(element.Attributes["PredefinedType"].Value, true, out mPredefinedType);
        }
        internal override void SetXML(XmlElement element, BaseClassIfc host, Dictionary<string, XmlElement> ifcProducts)
        {
            base.SetXML(element, host, ifcProducts);
            // NOTDEFINED is left out of the XML, and ParseXml then keeps the default.
            if (mPredefinedType != IfcCurtainWallTypeEnum.NOTDEFINED)
                element.SetAttribute("PredefinedType", mPredefinedType.ToString().ToLower());
        }
        /// <summary>
        /// Creates the wall with no placement and with no representation, links the given type,
        /// then wraps a polyline in a shape representation. The new STEP ids are appended to added
        /// in this order: shape, product definition shape, then the wall itself. The polyline
        /// constructor also receives added.
        /// </summary>
        internal IfcCurtainWall(IfcProduct host, IfcCurtainWallType type, Rhino.Geometry.Polyline curve, List<int> added) : base((IfcObjectDefinition)host, null, null)
        {
            setRelatingType(type);
            IfcShapeRepresentation shape = new IfcShapeRepresentation(new IfcPolyline(Database, curve, added));
            added.Add(shape.StepId);
            Representation = new IfcProductDefinitionShape(shape);
            added.Add(Representation.StepId);
            added.Add(StepId);
        }
    }
}

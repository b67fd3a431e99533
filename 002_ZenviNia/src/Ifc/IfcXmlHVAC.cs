/*
 * Defines three HVAC classes that store a predefined type enum and read or write it as an extra
 * STEP field, and for air terminals also as JSON and XML. The property setters check the value
 * against the database release and use IFC4X3 when there is no database. Parsers write the field
 * directly and bypass that check. The occurrence classes append the field only from IFC4 on and
 * write NOTDEFINED as $, while the type class always writes it.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Newtonsoft.Json.Linq;
using ZenviNia.STEP;

namespace ZenviNia.Ifc
{
  [Serializable]
  public class IfcAirTerminal : IfcFlowTerminal
  {
    private IfcAirTerminalTypeEnum mPredefinedType = IfcAirTerminalTypeEnum.NOTDEFINED;
    /// <summary>
    /// Assigning through this setter, as the copy constructors do, validates the value against the
    /// target database's release.
    /// </summary>
    public IfcAirTerminalTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = this.validPredefinedType<IfcAirTerminalTypeEnum>(value, Database == null ? ReleaseVersion.IFC4X3 : Database.Release); } }

    internal IfcAirTerminal() : base() { }
    internal IfcAirTerminal(DatabaseIfc db, IfcAirTerminal t, DuplicateOptions options) : base(db, t, options) { PredefinedType = t.PredefinedType; }
    public IfcAirTerminal(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation, IfcDistributionSystem system)
      : base(host, placement, representation, system) {  }
    /// <summary>
    /// A JSON value is matched case-insensitively; a failed TryParse writes the enum's default
    /// value into the field.
    /// </summary>
    internal override void parseJObject(JObject jObject)
    {
      base.parseJObject(jObject);
      JToken jt = jObject["PredefinedType"];
      if (jt != null)
        Enum.TryParse<IfcAirTerminalTypeEnum>(jt.GetValue<string>(), true, out mPredefinedType);
    }
    protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
    {
      base.setJSON(obj, host, options);
      // NOTDEFINED is left out of the JSON.
      if (mPredefinedType != IfcAirTerminalTypeEnum.NOTDEFINED)
        obj["PredefinedType"] = mPredefinedType.ToString();
    }
    protected override string BuildStringSTEP(ReleaseVersion release)
    {
      // Nothing is appended before IFC4; NOTDEFINED becomes ",$" and any other value a dotted
      // enumeration such as ",.X.".
      return base.BuildStringSTEP(release) + ((release < ReleaseVersion.IFC4) ? "" : (mPredefinedType == IfcAirTerminalTypeEnum.NOTDEFINED) ? ",$" : ",." + mPredefinedType.ToString() + ".");
    }

    internal override void parse(string strDecode, ref int pos, ReleaseVersion release, int len, System.Collections.Concurrent.ConcurrentDictionary<int, BaseClassIfc> entities)
    {
      base.parse(strDecode, ref pos, release, len, entities);
      // Every release except IFC2x3 reads one more field; Substring drops the first and last
      // characters, so ".X." gives "X", and a field such as $ leaves the current value unchanged.
      if (release != ReleaseVersion.IFC2x3)
      {
        string s = ParserSTEP.StripField(strDecode, ref pos, len);

        if (s.StartsWith("."))
          Enum.TryParse<IfcAirTerminalTypeEnum>(s.Substring(1, s.Length - 2), true, out mPredefinedType);
      }
    }
    internal override void ParseXml(XmlElement xml)
    {
      base.ParseXml(xml);
      if (xml.HasAttribute("PredefinedType"))
        Enum.TryParse<IfcAirTerminalTypeEnum>(xml.Attributes["PredefinedType"].Value, true, out mPredefinedType);
      // A child element named PredefinedType, matched case-insensitively, overrides the attribute
      // because it is read after it.
      foreach (XmlNode nn in xml.ChildNodes)
      {
        if (string.Compare(nn.Name, "PredefinedType", true) == 0)
          Enum.TryParse<IfcAirTerminalTypeEnum>(nn.InnerText, true, out mPredefinedType);
      }
    }
    internal override void SetXML(XmlElement xml, BaseClassIfc hostHolder, Dictionary<string, XmlElement> entities)
    {
      base.SetXML(xml, hostHolder, entities);
      // The attribute is written in lower case and left out for NOTDEFINED.
      if (mPredefinedType != IfcAirTerminalTypeEnum.NOTDEFINED)
        xml.SetAttribute("PredefinedType", mPredefinedType.ToString().ToLower());
    }
  }

  [Serializable]
  public class IfcAirTerminalBox : IfcFlowController
  {
    private IfcAirTerminalBoxTypeEnum mPredefinedType = IfcAirTerminalBoxTypeEnum.NOTDEFINED;
    public IfcAirTerminalBoxTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = this.validPredefinedType<IfcAirTerminalBoxTypeEnum>(value, Database == null ? ReleaseVersion.IFC4X3 : Database.Release); } }

    internal IfcAirTerminalBox() : base() { }
    internal IfcAirTerminalBox(DatabaseIfc db, IfcAirTerminalBox i, DuplicateOptions options) : base(db, i, options) { PredefinedType = i.PredefinedType; }
    public IfcAirTerminalBox(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation, IfcDistributionSystem system)
      : base(host, placement, representation, system) { }

    /// <summary>
    /// Appends the same release-dependent predefined type field as the air terminal.
    /// </summary>
    protected override string BuildStringSTEP(ReleaseVersion release)
    {
      return base.BuildStringSTEP(release) + ((release < ReleaseVersion.IFC4) ? "" : (mPredefinedType == IfcAirTerminalBoxTypeEnum.NOTDEFINED) ? ",$" : ",." + mPredefinedType.ToString() + ".");
    }
    internal override void parse(string strDecode, ref int pos, ReleaseVersion release, int len, System.Collections.Concurrent.ConcurrentDictionary<int, BaseClassIfc> entities)
    {
      base.parse(strDecode, ref pos, release, len, entities);
      // Reads the extra field unless the release is IFC2x3, stripping the dots from enumeration
      // values.
      if (release != ReleaseVersion.IFC2x3)
      {
        string s = ParserSTEP.StripField(strDecode, ref pos, len);
        if (s.StartsWith("."))
          Enum.TryParse<IfcAirTerminalBoxTypeEnum>(s.Substring(1, s.Length - 2), true, out mPredefinedType);
      }
    }

  }

  [Serializable]
  public class IfcAirTerminalBoxType : IfcFlowControllerType
  {
    private IfcAirTerminalBoxTypeEnum mPredefinedType = IfcAirTerminalBoxTypeEnum.NOTDEFINED;
    public IfcAirTerminalBoxTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = this.validPredefinedType<IfcAirTerminalBoxTypeEnum>(value, Database == null ? ReleaseVersion.IFC4X3 : Database.Release); } }

    internal IfcAirTerminalBoxType() : base() { }
    internal IfcAirTerminalBoxType(DatabaseIfc db, IfcAirTerminalBoxType i, DuplicateOptions options) : base(db, i, options) { PredefinedType = i.mPredefinedType; }
    public IfcAirTerminalBoxType(DatabaseIfc db, string name, IfcAirTerminalBoxTypeEnum type)  : base(db)
    { Name = name; PredefinedType = type; }
    protected override string BuildStringSTEP(ReleaseVersion release)
    {
      // The enum is always written, NOTDEFINED included, whatever the release.
      return base.BuildStringSTEP(release) + ",." + mPredefinedType.ToString() + ".";
    }
    internal override void parse(string strDecode, ref int pos, ReleaseVersion release, int len, System.Collections.Concurrent.ConcurrentDictionary<int, BaseClassIfc> entities)
    {
      base.parse(strDecode, ref pos, release, len, entities);
      // One extra field is always read; only dotted values change the stored type.
      string s = ParserSTEP.StripField(strDecode, ref pos, len);
      if (s.StartsWith("."))
        Enum.TryParse<IfcAirTerminalBoxTypeEnum>(s.Substring(1, s.Length - 2), true, out mPredefinedType);
    }
  }
}

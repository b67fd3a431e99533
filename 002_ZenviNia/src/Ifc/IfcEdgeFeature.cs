/*
 * Abstract subtraction feature element marked obsolete for IFC4. It adds one length attribute,
 * which is copied on duplication, written as an optional double after the inherited STEP
 * attributes, and read back from that position.
 */
using System;
using System.Collections.Concurrent;
using ZenviNia.STEP;

namespace ZenviNia.Ifc
{
	[Serializable]
	[Obsolete("DEPRECATED IFC4", false)]
	public abstract class IfcEdgeFeature : IfcFeatureElementSubtraction
	{
		internal double mFeatureLength;
		protected IfcEdgeFeature() : base() { }
		protected IfcEdgeFeature(DatabaseIfc db, IfcEdgeFeature f, DuplicateOptions options) : base(db, f, options) { mFeatureLength = f.mFeatureLength; }
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + "," + ParserSTEP.DoubleOptionalToString(mFeatureLength); }
		internal override void parse(string str, ref int nStart, ReleaseVersion release, int nLength, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.parse(str, ref nStart, release, nLength, dictionary);
			mFeatureLength = ParserSTEP.StripDouble(str, ref nStart, nLength);
		}
	}
}

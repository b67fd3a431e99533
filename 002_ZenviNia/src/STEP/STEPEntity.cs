using System;
using System.Collections.Concurrent;

namespace ZenviNia.STEP
{
	/// <summary>An entity of an ISO 10303-21 file: its id and the attribute text of its line.</summary>
	[Serializable]
	public abstract class STEPEntity : ISTEPEntity
	{
		/// <summary>Entity classes found by keyword (by their DSTV or IFC namespace's readers).</summary>
		internal static ConcurrentDictionary<string, Type> mSTEPTypes = new ConcurrentDictionary<string, Type>();

		internal int mStepId = 0;
		public int StepId { get { return mStepId; } internal set { mStepId = value; } }
		public virtual string StepClassName { get { return GetType().Name; } }

		/// <summary>The attributes of this entity's line, comma separated, without the keyword and outer parentheses.</summary>
		protected virtual string BuildStringSTEP() { return ""; }
		/// <summary>The whole line "#id= KEYWORD(attributes);", or "" when the entity writes nothing.</summary>
		public virtual string StringSTEP()
		{
			string str = BuildStringSTEP();
			if (str == null)
				return "";
			return "#" + StepId + "= " + StepClassName.ToUpper() + "(" + str + ");";
		}
		public override string ToString() { return StringSTEP(); }
	}
}

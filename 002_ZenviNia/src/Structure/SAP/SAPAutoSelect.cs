using CSiAPIv1;
using ZenviNia.Structure.Props;
using ZenviNia.Structure;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenviNia.Structure.SAP
{
	/// <summary>
	/// Auto-select frame section that hands the analysis program a list of candidate sections,
	/// stored as ids, to choose from.
	/// </summary>
	public class SAPAutoSelect : SAPSect
	{
		public enum Type { STEEL, COLDFORMED, ALUMINIUM }
		internal Type mType; internal List<int> mSectionIds = new List<int>(); internal int mInitialIndex = -1;
		internal string mNotes = "", mInitialCaption = "";
		internal bool mMassImperfection;

		public SAPAutoSelect() { }

		/// <summary>
		/// initialIndex picks the starting section; if it falls outside candidates the caption
		/// stays empty, though the index itself is still stored.
		/// </summary>
		public SAPAutoSelect(string name, List<StructPropSec> candidates, int initialIndex, string notes, Type type)
		{ Name = name; mInitialIndex = initialIndex; mSectionIds.AddRange(candidates.Select(a => a.ID));
			if (initialIndex < candidates.Count && initialIndex >= 0)	mInitialCaption = candidates[initialIndex].ToString();
			mNotes = notes; mType = type;
		}

		public override string ToString() { return Name + " " + mSectionIds.Count.ToString() + " candidates. " + mInitialCaption; }
		internal override bool convert(cSapModel model, StructureAnalysisModel.BakeOptions options, StructureAnalysisModel.BakeFactory factory)
		{
			string[] names = new string[mSectionIds.Count];
			for (int i = 0; i < mSectionIds.Count; ++i)
			{
				// A missing entry leaves names[i] null, so the array handed to the analysis
				// program may hold nulls.
				SAPSect sec = pelnoVan.activeGroup.mData.mSections[mSectionIds[i]];
				if (sec != null)
					names[i] = sec.Name;
			}
			string dflt = "";
			// An mInitialIndex beyond the candidates leaves the default empty.
			if (mInitialIndex >= 0 && mInitialIndex < names.Length)
				dflt = names[mInitialIndex];
			if(mType == Type.STEEL)
			{
				// Only the steel call has its return code checked; a nonzero result is reported as
				// a likely license problem.
				if (model.PropFrame.SetAutoSelectSteel(Name, mSectionIds.Count, ref names, dflt, mNotes, "") != 0)
					valleBex.printMessage("Error setting Auto Select Section " + Name + "\tCheck SAP2000 license");
			}
			else if (mType == Type.COLDFORMED)
				model.PropFrame.SetAutoSelectColdFormed(Name, mSectionIds.Count, ref names, dflt, mNotes, "");
			else
				model.PropFrame.SetAutoSelectAluminum(Name, mSectionIds.Count, ref names, dflt, mNotes, "");
			// Runs after the section is defined in the model so it can use the delimiting group
			// and load-case recipe from the bake options.
			setDesignDelimiting(model, options.delimitingGroup, options.delimitingLCRecipe);
			return true;
		}
		/// <summary>
		/// Selects the group and the load combination for the design that chooses among the
		/// candidates; an empty name selects nothing. Aluminium design is left as it is.
		/// </summary>
		private void setDesignDelimiting(cSapModel model, string group, string recipe)
		{
			if (mType == Type.STEEL)
			{
				if (!string.IsNullOrEmpty(group))
					model.DesignSteel.SetGroup(group, true);
				if (!string.IsNullOrEmpty(recipe))
					model.DesignSteel.SetComboStrength(recipe, true);
			}
			else if (mType == Type.COLDFORMED)
			{
				if (!string.IsNullOrEmpty(group))
					model.DesignColdFormed.SetGroup(group, true);
				if (!string.IsNullOrEmpty(recipe))
					model.DesignColdFormed.SetComboStrength(recipe, true);
			}
		}

		public override void initSection(bool genGeometry)
		{
			// With no initial choice, or one beyond the candidates, the middle candidate is used
			// for preview geometry; for example 7 candidates gives index 3. An empty list throws.
			int index = mInitialIndex >= 0 && mInitialIndex < mSectionIds.Count ? mInitialIndex : mSectionIds.Count / 2;
			StructPropSec sec = pelnoVan.activeGroup.mData.mSections[mSectionIds[index]];
			// With no resolved section there is no geometry to borrow, so the base initialisation
			// is skipped as well.
			if (sec == null)
				return;
			sec.initSection(genGeometry);
			mStructProperty = sec.mStructProperty;
			mMassImperfection = false;
			base.initSection(genGeometry);
		}
	}
}

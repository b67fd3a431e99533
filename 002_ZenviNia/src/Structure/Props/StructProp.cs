/*
 * Base for structural property definitions that carry an ID, a name, a description and a material.
 * The material is kept both as text and as an index into the owning model's material list. Reading
 * Material prefers the model entry's name when the index is positive and falls back to the stored
 * text. The class also builds a zero-padded name from the ID and turns the indexed material into
 * an IFC material.
 */
using System;
using System.Windows.Forms;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Special;
using Rhino.Geometry;
using GH_IO.Serialization;
using Rhino.Display;
using Grasshopper.Kernel.Attributes;
using CSiAPIv1;
using ZenviNia.Ifc;
 
namespace ZenviNia.Structure.Props
{
	public abstract class StructProp : StructObj
	{
		public string Description { get { return mDescription; } set { mDescription = value; } }
		public int mMatIndex;
		public string Material { get { return getMaterial(); } set { mStrMaterial = value; } }

		protected virtual string getMaterial()
		{
			string ret = mStrMaterial;
			if (mMatIndex > 0)
			{
				StructMaterial m = Model == null ? null : Model.mData.mMaterials[mMatIndex];
				if (m != null && !string.IsNullOrEmpty(m.mName)) 
					return m.mName;
			} 
			return ret;
		}

		string mDescription = "";
		protected int mIndCLLayer = -1, mInd3DLayer = -1;
		protected string mStrMaterial = "";

		/// <summary>
		/// Copies the resolved Material of p, so a name taken from p's model becomes this object's
		/// stored text.
		/// </summary>
		protected StructProp(StructProp p) 
		{
			mStrMaterial = p.Material;
			mID = p.ID;
			mName = p.Name;
			Guid = p.Guid;
			mMatIndex = p.mMatIndex; 
		}

		protected StructProp() { }

		protected StructProp(int id) : base(id, "") {}

		protected StructProp(int id, string name) : base(id, name) {}

		/// <summary>
		/// The enum value's name is stored as text while mMatIndex stays 0, so the Material getter
		/// returns that text.
		/// </summary>
		protected StructProp(int ID, string name, StructMaterial.StandardMaterials sm) : base(ID, name) 
		{
			mStrMaterial = sm.ToString(); 
		}

		protected StructProp(int ID, string name, StructMaterial sm) : base(ID, name) 
		{
			if (sm != null)
			{
				mMatIndex = sm.mID;
				mStrMaterial = sm.mName;
			}
		}

		protected StructProp(int ID, string name, string material) : base(ID, name) 
		{
			if (material != "")
				mStrMaterial = material; 
		}

		protected virtual string genName(int prefixLength)
		{
			string stringName = "";
			// Pads the ID to prefixLength+1 digits. With prefixLength 3, ID 7 gives floor(log10
			// 7)=0 and three zeros, "0007_"; ID 123 gives one zero, "0123_".
			for (int i = 0; i < prefixLength - Math.Floor(Math.Log10(Math.Max(mID, 1))); i++)
				stringName += "0";  
			return stringName + mID.ToString() + "_" + mName;
		}

		internal IfcMaterial genMaterial(DatabaseIfc db, StructureAnalysisModel mdl, StructureModel.IfcLookup mode)
		{
			IfcMaterial ret = null;
			// Looks up mMatIndex in the model's list and returns null when there is no model or no
			// entry at that index.
			StructMaterial m = mdl == null ? null : mdl.mData.mMaterials[mMatIndex];
			if (m != null)
				ret = m.ToIfc(db, mode);
			return ret;
		}
	}
}

/*
 * Describes a shell area property, including layered nonlinear shells, and writes it to the SAP
 * model. BakeSAP sets the basic shell with SetShell_1. For a layered type with at least one layer,
 * it then flattens the layer list into parallel arrays for SetShellLayer_2. After that it applies
 * modifiers and reinforcement design when those objects are present, with each later call naming
 * the same property by Name. ShellDesign holds reinforcement material, layout and covers;
 * PROP_SHELL_MOD holds ten modifier values that all start at 1.
 */
using System;
using System.Collections.Generic;
namespace ZenviNia.Structure.SAP
{
	public class SAPShell : SAPAreaProp
	{
		public ShellType mShellType;
		public bool mDrillDOF;
		public PROP_SHELL_MOD mMod;
		public ShellDesign mShellDesign;
		public double mBendingThickness;
		/// <summary>
		/// Filled only by the layered constructor; BakeSAP reads it only when mShellType is
		/// ShellLayeredNonlinear.
		/// </summary>
		private List<SapShellMaterialLayer> mLayers = new List<SapShellMaterialLayer>();
		public SAPShell()
		{
		}
		public SAPShell(int id, string name)
		{
			mID = id;
			Name = name;
		}
		public SAPShell(int id, string name, ShellType type, bool drillDOF, string material, double matAngle, double thickness,
			double bendThick, System.Drawing.Color col, PROP_SHELL_MOD mod)
			: this(id, name)
		{
			mShellType = type;
			mDrillDOF = drillDOF;
			mStrMaterial = material;
			mMatAngle = matAngle;
			mThickness = thickness;
			mBendingThickness = bendThick;
			Color = col;
			mMod = mod;
		}
		public SAPShell(string name, ShellType type, bool drillDOF, StructMaterial material, double matAngle, double thickness,
			double bendThick, System.Drawing.Color col, PROP_SHELL_MOD mod)
		{
			Name = name;
			mShellType = type;
			mDrillDOF = drillDOF;
			mMatIndex = material.mID;
			mMatAngle = matAngle;
			mThickness = thickness;
			mBendingThickness = bendThick;
			Color = col;
			mMod = mod;
		}

		/// <summary>
		/// The shell type is fixed to ShellLayeredNonlinear and the id to 0. The given layers are
		/// added to the shell's own list, so later changes to the caller's list do not reach it,
		/// though the layer objects themselves are shared.
		/// </summary>
		public SAPShell(string name, List<SapShellMaterialLayer> layers, System.Drawing.Color col, PROP_SHELL_MOD mod)
			: this(0, name)
		{
			mShellType = ShellType.ShellLayeredNonlinear;
			mLayers.AddRange(layers);
			Color = col;
			mMod = mod;
		}
		internal override bool BakeSAP(CSiAPIv1.cSapModel model, double lengthFactor, double units)
		{
			int col = -1;
			if (!Color.IsEmpty)
				col = valleBex.ToRGB(Color);
			string mat = getMaterial();
			// The shell type enum is shifted by one, so its first member goes out as 1. Thickness
			// and bending thickness are scaled by lengthFactor, and an empty Guid goes out as an
			// empty string.
			model.PropArea.SetShell_1(Name, 1 + (int)mShellType, mDrillDOF, mat, mMatAngle, mThickness * lengthFactor, mBendingThickness * lengthFactor, col, "", Guid == Guid.Empty ? "" : Guid.ToString());
			if (mShellType == ShellType.ShellLayeredNonlinear && mLayers.Count > 0)
			{
				int num = mLayers.Count;
				string[] layerName = new string[num];
				double[] distance = new double[num];
				double[] thickness = new double[num];
				int[] type = new int[num];
				int[] numIntegrationPts = new int[num];
				string[] materialName = new string[num];
				double[] matAngle = new double[num];
				int[] orientation = new int[num];
				int[] s11Type = new int[num];
				int[] s12Type = new int[num];
				int[] s13Type = new int[num];
				// Entry i of every array describes layer i. Distance and thickness are scaled, the
				// layer type is shifted by one (Shell 1, Membrane 2, Plate 3), and Directional
				// true sends orientation 0 while false sends 1.
				for (int i = 0; i < num; i++)
				{
					SapShellMaterialLayer layer = mLayers[i];
					layerName[i] = layer.Name;
					distance[i] = layer.Distance * lengthFactor;
					thickness[i] = layer.Thickness * lengthFactor;
					type[i] = (int)(layer.Type + 1);
					numIntegrationPts[i] = layer.NumIntegrationPoints;
					materialName[i] = layer.MaterialName;
					matAngle[i] = layer.MaterialAngle;
					orientation[i] = layer.Directional ? 0 : 1;
					s11Type[i] = (int)layer.S11;
					s12Type[i] = (int)layer.S22;
					s13Type[i] = (int)layer.S12;
				}
				model.PropArea.SetShellLayer_2(Name, ref num, ref layerName, ref distance, ref thickness, ref type, ref numIntegrationPts,
					ref materialName, ref matAngle, ref orientation, ref s11Type, ref s12Type, ref s13Type);
			}

			if (mMod != null)
			{
				// The ten values go out in the fixed order that getModifiers builds.
				double[] mods = mMod.getModifiers();
				model.PropArea.SetModifiers(Name, ref mods);
			}
			if (mShellDesign != null)
				mShellDesign.BakeSAP(model, lengthFactor, Name);
			return true;
		}
		/// <summary>
		/// Gives the named area of the model this shell property. The property itself is written with
		/// the other area sections.
		/// </summary>
		internal bool setLayeredShellAssignment(StructureAnalysisModel sam, CSiAPIv1.cSapModel model, string areaName, double lengthFactor)
		{
			return model.AreaObj.SetProperty(areaName, Name, StructObj.mItemTypeObjects) == 0;
		}
		public class ShellDesign
		{
			public enum LayoutOptions
			{
				Default,
				OneLayer,
				TwoLayers
			}
			internal string mReinforcementMaterial = "";
			internal LayoutOptions mLayoutOption;
			internal double mCoverTop1, mCoverTop2, mCoverBottom1, mCoverBottom2;

			public ShellDesign()
			{

			}
			public ShellDesign(string reinforcementMaterialName, LayoutOptions options)
			{
				mReinforcementMaterial = reinforcementMaterialName;
				mLayoutOption = options;
			}
			/// <summary>
			/// Giving covers forces the TwoLayers layout; the other constructors leave all four
			/// covers at 0.
			/// </summary>
			public ShellDesign(string reinforcementMaterialName, double coverTop1, double coverTop2, double coverBottom1, double coverBottom2)
				: this(reinforcementMaterialName, LayoutOptions.TwoLayers)
			{
				mCoverTop1 = coverTop1;
				mCoverTop2 = coverTop2;
				mCoverBottom1 = coverBottom1;
				mCoverBottom2 = coverBottom2;
			}

			internal bool BakeSAP(CSiAPIv1.cSapModel apimodel, double lengthfactor, string name)
			{
				// The layout enum goes out as its integer (Default 0, OneLayer 1, TwoLayers 2),
				// and each cover is scaled by lengthfactor; a nonzero result returns false.
				if (apimodel.PropArea.SetShellDesign(name, mReinforcementMaterial, (int)mLayoutOption, mCoverTop1 * lengthfactor, mCoverTop2 * lengthfactor, mCoverBottom1 * lengthfactor, mCoverBottom2 * lengthfactor) != 0)
					return false;
				return true;
			}
		}
		public class PROP_SHELL_MOD : Struct2DPropModifiers
		{
			internal double mF11 = 1;
			internal double mF22 = 1;
			internal double mF12 = 1;
			internal double mM11 = 1;
			internal double mM22 = 1;
			internal double mM12 = 1;
			internal double mV13 = 1;
			internal double mV23 = 1;
			internal double mMass = 1;
			internal double mWeight = 1;
			public PROP_SHELL_MOD()
			{
			}
			public PROP_SHELL_MOD(PROP_SHELL_MOD m)
			{
				mF11 = m.mF11;
				mF22 = m.mF22;
				mF12 = m.mF12;
				mM11 = m.mM11;
				mM22 = m.mM22;
				mM12 = m.mM12;
				mV13 = m.mV13;
				mV23 = m.mV23;
				mMass = m.mMass;
				mWeight = m.mWeight;
			}
			public PROP_SHELL_MOD(double f11, double f22, double f12, double m11, double m22, double m12, double v13, double v23, double mass, double weight)
			{
				mF11 = f11;
				mF22 = f22;
				mF12 = f12;
				mM11 = m11;
				mM22 = m22;
				mM12 = m12;
				mV13 = v13;
				mV23 = v23;
				mMass = mass;
				mWeight = weight;
			}
			internal double[] getModifiers()
			{
				return new double[] { mF11, mF22, mF12, mM11, mM22, mM12, mV13, mV23, mMass, mWeight };
			}
		}
	}
}

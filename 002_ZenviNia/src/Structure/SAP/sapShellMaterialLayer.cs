/*
 * Describes one layer of a layered shell: its name, offset distance, thickness, kind, integration
 * point count, material, angle, orientation and per-component behaviour. Defaults are two
 * integration points, directional orientation and linear behaviour.
 */
namespace ZenviNia.Structure.SAP
{
	public class SapShellMaterialLayer
	{
		/// <summary>
		/// SAPShell casts these members straight to integers (Inactive 0, Linear 1, NonLinear 2),
		/// so reordering them changes the values sent.
		/// </summary>
		public enum MaterialBehaviour
		{
			Inactive,
			Linear,
			NonLinear,
		}
		/// <summary>
		/// SAPShell sends this value plus one, so Shell goes out as 1. This enum is separate from
		/// the ShellType behind SAPShell's mShellType, which has a ShellLayeredNonlinear member.
		/// </summary>
		public enum ShellType
		{
			Shell,
			Membrane,
			Plate
		}
		public string Name { get { return mName; } set { mName = value; } }
		private string mName = "";
		private double mDistance;
		public double Distance { get { return mDistance; } set { mDistance = value; } }
		private double mThickness;
		public double Thickness { get { return mThickness; } set { mThickness = value; } }
		private ShellType mType;
		public ShellType Type { get { return mType; } set { mType = value; } }
		private int mNumIntegrationPoints = 2;
		public int NumIntegrationPoints { get { return mNumIntegrationPoints; } set { mNumIntegrationPoints = value; } }
		private string mMaterialName = "";
		public string MaterialName { get { return mMaterialName; } set { mMaterialName = value; } }
		private double mMaterialAngle;
		public double MaterialAngle { get { return mMaterialAngle; } set { mMaterialAngle = value; } }
		private bool mDirectional = true;
		public bool Directional { get { return mDirectional; } set { mDirectional = value; } }
		private MaterialBehaviour mS11 = MaterialBehaviour.Linear;
		public MaterialBehaviour S11 { get { return mS11; } set { mS11 = value; } }
		private MaterialBehaviour mS22 = MaterialBehaviour.Linear;
		public MaterialBehaviour S22 { get { return mS22; } set { mS22 = value; } }
		private MaterialBehaviour mS12 = MaterialBehaviour.Linear;
		public MaterialBehaviour S12 { get { return mS12; } set { mS12 = value; } }
		public SapShellMaterialLayer()
		{
		}
		public SapShellMaterialLayer(string name, double distance, double thickness, string materialName)
		{
			Name = name;
			Distance = distance;
			Thickness = thickness;
			MaterialName = materialName;
		}
	}
}

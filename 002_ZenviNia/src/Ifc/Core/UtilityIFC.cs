using System.Windows.Forms;

namespace ZenviNia.Ifc
{
	/// <summary>Asking the user for the path of an IFC file to write or read.</summary>
	internal static class UtilityIFC
	{
		private const string Filter = "IFC files (*.ifc)|*.ifc|All files (*.*)|*.*";
		/// <summary>The path chosen to save an .ifc file, "" when cancelled.</summary>
		internal static string SeekSavePath()
		{
			using (SaveFileDialog dialog = new SaveFileDialog() { Filter = Filter, DefaultExt = "ifc", AddExtension = true, OverwritePrompt = true })
				return dialog.ShowDialog() == DialogResult.OK ? dialog.FileName : "";
		}
		/// <summary>The path of an existing .ifc file chosen to open, "" when cancelled.</summary>
		internal static string SeekOpenPath()
		{
			using (OpenFileDialog dialog = new OpenFileDialog() { Filter = Filter, CheckFileExists = true })
				return dialog.ShowDialog() == DialogResult.OK ? dialog.FileName : "";
		}
	}
}

using Grasshopper.Kernel;
using ZenviNia.Structure;
using ZenviNia.Structure.SAP;


using Rhino.Geometry;
using Rhino.Display;
using Rhino.UI;
using Rhino;
using Grasshopper.Kernel.Parameters;
using Eto.Drawing;
using Grasshopper.Kernel.Special;
using Grasshopper.GUI.Canvas;
using System.Windows.Forms;
namespace ZenviNia.GH.Structure
{
}

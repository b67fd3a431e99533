using System.Windows.Forms;

using Rhino;
using Rhino.Geometry;
using Rhino.DocObjects;
using Rhino.Collections;

using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Data;

using Eto.Forms;
using Eto.Drawing;

using Newtonsoft.Json.Linq;



namespace zalteZa
{
}

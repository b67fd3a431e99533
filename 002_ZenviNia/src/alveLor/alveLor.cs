using System.Windows.Forms;

using CSiAPIv1;

using zalteZa;

using Newtonsoft.Json.Linq;

using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Data;
using Grasshopper.Documentation;

using Rhino;
using Rhino.Geometry;
using Rhino.DocObjects;
using Rhino.Geometry.Intersect;

namespace alveLor
{
}

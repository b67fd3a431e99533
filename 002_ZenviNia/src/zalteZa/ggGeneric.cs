using System.Collections.Concurrent;

using Eto.Drawing;
using Eto.Forms;

using Rhino.Display;
using Rhino.Geometry;

namespace zalteZa
{
}

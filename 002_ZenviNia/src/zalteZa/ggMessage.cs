using System.Windows.Forms;
using Eto.Drawing;
using Eto.Forms;

using Rhino.Geometry;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Collections;
using GH_IO.Serialization;
namespace zalteZa
{
}

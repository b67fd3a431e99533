/*
 * Names the three coordinate axes X, Y and Z, numbered 0 to 2.
 */
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Rhino;
using Rhino.Geometry;

namespace ZenviNia
{
	public enum AXIS
	{
		X = 0,
		Y = 1,
		Z = 2
	}
}

using Rhino.Geometry;

namespace lansaRo
{
}

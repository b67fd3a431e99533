/*
 * Extrapolates a section from an old and a new section by a time-step factor, then regenerates its
 * cross-section geometry.
 */
using Rhino;
using Rhino.Geometry;

using ZenviNia.Ifc;

namespace ZenviNia.Structure.Props
{
    internal static class HelpersGlobal
    {
        internal static StructBaseProperties? extrapSection(StructBaseProperties old_sect, StructBaseProperties new_sect, double time_step_factor, bool quad_mesh, double meshSize)
        { 
            StructBaseProperties? result = new_sect.extrapSect2d(old_sect, time_step_factor);
            if (result == null)
                return null;
            // The mesh is built only for a non-null result, so a failed extrapolation returns null
            // without generating any geometry.
            result.genGeomXSect(quad_mesh, meshSize);
            return result;
        }      
    }
}

/*
 * Records the conditions at a member end: one restraint kind plus a release kind for the start and
 * one for the end. All three are set together by the internal constructor. Two private helpers
 * turn these enum values into short text labels.
 */
using Rhino.Geometry;
using Rhino.Input.Custom;
using System.Windows.Forms;

namespace ZenviNia.Structure.Elements
{
	/// <summary>Restraint and release conditions at the end of a member.</summary>
	public class StructMemberEnd : StructObj
	{
    /// <summary>Enumeration specifying type of restraint applied.</summary>
    public enum Restraint { Pinned, Fixed, Free, FullRotational, PartialRotational, TopFlangeLateral };
    /// <summary>Enumeration specifing to type of release applied to a StructMemberEnd.</summary>
    public enum Release { None, x, y, z, xy, yz, zx, All };

    internal StructMemberEnd.Restraint mRestraint;
    
    /// <summary>
    /// Together with mEndRelease, this holds the release at each end of the member.
    /// </summary>
    internal StructMemberEnd.Release mStartRelease;
    
    internal StructMemberEnd.Release mEndRelease;

    /// <summary>Constructor. Creates a default member end.</summary>
    public StructMemberEnd() { }

    internal StructMemberEnd(int lowID, string name, Restraint restraint, Release startRelease, Release endRelease) : base(lowID, name)
    {
      mRestraint = restraint;
      mStartRelease = startRelease;
      mEndRelease = endRelease;
    }
    /// <summary>
    /// FullRotational is written as "Free", so it shares its label with the Free restraint.
    /// TopFlangeLateral is shortened to "TFL". Every other restraint, including PartialRotational,
    /// uses its enum name.
    /// </summary>
    private static string restraintToString(StructMemberEnd.Restraint a)
    {
      if (a == StructMemberEnd.Restraint.FullRotational)
      {
        return "Free";
      }
      if (a == StructMemberEnd.Restraint.PartialRotational)
      {
        return "PartialRotational";
      }
      if (a == StructMemberEnd.Restraint.TopFlangeLateral)
      {
        return "TFL";
      }
      return a.ToString();
    }

    /// <summary>
    /// Each named release maps to its own name. All, and any value outside the enum, gives "All".
    /// </summary>
    private static string releaseToString(StructMemberEnd.Release a)
    {
      if (a == StructMemberEnd.Release.None)
      {
        return "None";
      }
      if (a == StructMemberEnd.Release.x)
      {
        return "x";
      }
      if (a == StructMemberEnd.Release.y)
      {
        return "y";
      }
      if (a == StructMemberEnd.Release.z)
      {
        return "z";
      }
      if (a == StructMemberEnd.Release.xy)
      {
        return "xy";
      }
      if (a == StructMemberEnd.Release.yz)
      {
        return "yz";
      }
      if (a == StructMemberEnd.Release.zx)
      {
        return "zx";
      }
      return "All";
    }

  }
}

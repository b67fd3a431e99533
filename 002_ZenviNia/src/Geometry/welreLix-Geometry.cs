/*
 * Declares contracts for point-like nodes: coincidence tests against a tolerance, a location and
 * the octree zone it falls in for a given branch, and the bounds and midpoints a branch exposes.
 * OcTreeZone names eight zones, A to H, plus Multiple.
 */
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Rhino;
using Rhino.FileIO;
using Rhino.Geometry;

namespace ZenviNia.Geometry
{
	public interface ICoincident<T>
	{
		bool Coincident(T other, double tol);

		bool Coincident(T other, double xyTol, double zTol);
	}

	public interface ILocation
	{
		Point3d Location
		{
			get;
		}

		OcTreeZone Zone(IOcTreeBranch branch);
	}

	public interface IOcTreeBranch
	{
		double X0
		{
			get;
		}

		double X1
		{
			get;
		}

		double Y0
		{
			get;
		}

		double Y1
		{
			get;
		}

		double Z0
		{
			get;
		}

		double Z1
		{
			get;
		}

		double XMid
		{
			get;
		}

		double YMid
		{
			get;
		}

		double ZMid
		{
			get;
		}
	}

	/// <summary>
	/// Redeclares Coincident(T, double), so one implementing method serves both interfaces.
	/// </summary>
	public interface NodeGeometry<T> : ICoincident<T>, ILocation
	{
		bool Coincident(T other, double tol);
	}

	public enum OcTreeZone
	{
		A = 0,
		B = 1,
		C = 2,
		D = 3,
		E = 4,
		F = 5,
		G = 6,
		H = 7,
		Multiple = 8
	}
}

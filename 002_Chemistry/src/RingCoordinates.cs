/*
 * Gives the ring-coordinate types one shared base: subclasses must supply coordinate access and
 * conversion to and from Cartesian positions, while the optional members throw
 * NotImplementedException unless overridden. Ring uses it in two orders of calls. To build
 * positions from coordinates it calls CalculateCartesianCoordinates and then
 * GetCartesianCoordinates. To go the other way it calls SetCartesianCoordinates with the atoms and
 * then CalculateRingCoordinates.
 */
namespace Chemistry
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using Space3D;

	/// <summary>
	/// Provides an abstract implementation of the interface IRingCoordinates.
	/// </summary>
	public abstract class RingCoordinates : IRingCoordinates
	{

		public abstract int CountRingCoordinates { get; }

		public abstract double GetRingCoordinate(int index);
		public abstract void SetRingCoordinate(int index, double value);
		public abstract double[] GetRingCoordinateDomain(int index);


		public abstract RingCoordinatesType RingCoordinatesType { get; }

		/// <summary>
		/// Builds positions from the current ring coordinates; the GetCartesianCoordinates
		/// overloads are read only after this has run.
		/// </summary>
		public abstract void CalculateCartesianCoordinates();

		public abstract void GetCartesianCoordinates(IList<Point3D> ringVertices);
		public abstract void GetCartesianCoordinates(IList<Atom> atoms);

		public abstract void SetCartesianCoordinates(IList<Point3D> ringVertices);
		public abstract void SetCartesianCoordinates(IList<Atom> atoms);

		/// <summary>
		/// Ring calls this right after SetCartesianCoordinates(atoms), so an override can rely on
		/// those positions having just been loaded.
		/// </summary>
		public virtual void CalculateRingCoordinates()
		{
			throw new NotImplementedException("RingCoordinates.CalculateRingCoordinates");
		}

		public virtual double GetInternalRingCoordinate(int index)
		{
			throw new NotImplementedException("RingCoordinates.GetInternalRingCoordinate");
		}

		public virtual RingCoordinateType GetRingCoordinateType(int index)
		{
			throw new NotImplementedException("RingCoordinates.GetRingCoordinateType: No ring coordinates availabe");
		}

		/// <summary>
		/// Defaults to zero, so a ring without pseudo coordinates reports none, while the pseudo
		/// accessors below still throw if called.
		/// </summary>
		public virtual int CountPseudoRingCoordinates
		{
			get { return 0; }
		}

		public virtual double GetPseudoRingCoordinate(int index)
		{
			throw new NotImplementedException("RingCoordinates.GetPseudoRingCoordinate");
		}

		public virtual void SetPseudoRingCoordinate(int index, double value)
		{
			throw new NotImplementedException("RingCoordinates.SetPseudoRingCoordinate");
		}

		public virtual double[] GetPseudoRingCoordinateDomain(int index)
		{
			throw new NotImplementedException("RingCoordinates.GetPseudoRingCoordinateDomain");
		}

		public virtual RingCoordinateType GetPseudoRingCoordinateType(int index)
		{
			throw new NotImplementedException("RingCoordinates.GetPseudoRingCoordinateType: No pseudo ring coordinates available");
		}

		/// <summary>
		/// The index is inserted as given, with no check or shift: Folding with 2 gives "qf(2)". A
		/// value with no case here throws InvalidEnumArgumentException.
		/// </summary>
		public static string GetSymbol(RingCoordinateType ringCoordinateType, int oneBasedIndex)
		{
			switch (ringCoordinateType)
			{
				case RingCoordinateType.Stretching:
					return "qs(" + oneBasedIndex + ")";
				case RingCoordinateType.Folding:
					return "qf(" + oneBasedIndex + ")";
				case RingCoordinateType.Flapping:
					return "pf(" + oneBasedIndex + ")";
				case RingCoordinateType.Torsion:
					return "qt(" + oneBasedIndex + ")";
				case RingCoordinateType.Amplitude:
					return "q(" + oneBasedIndex + ")";
				case RingCoordinateType.PhaseAngle:
					return "φ(" + oneBasedIndex + ")";
				default:
					throw new InvalidEnumArgumentException("ringCoordinateType", (int)ringCoordinateType, typeof(RingCoordinateType));
			}
		}

	}
}

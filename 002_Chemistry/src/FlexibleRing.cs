using System;
using Mathematics;
using Space3D;

namespace Chemistry
{
	/// <summary>
	/// Class <b>FlexibleRing</b> describes a cycloalkane molecule by general ring coordinates.
	/// </summary>
	/// <remarks>
	/// All geometrical parameters of a ring derive from ring coordinates.
	/// The ring coordinates determine the internal energy of a conformer of the molecule.
	/// The Cartesian coordinates of the atoms are used to estimate intermolecular interactions.
	/// </remarks>
	// NOTE: Experimental
	public class FlexibleRing : Molecule
	{
		#region Constructors.

		public FlexibleRing()
		{
		}

		#endregion Constructors.
		

		#region Ring coordinates properties and methods.

		// Ring coordinates management.
		private RingCoordinates ringCoordinates = null;

		/// <summary>
		/// Gets the number of generalized ring coordinates of the ring.
		/// </summary>
		public int CountRingCoordinates
		{
			// Before SetupRingCoordinates the ring reports zero coordinates, returns 0.0 and
			// ignores setters rather than throwing.
			get { return (ringCoordinates != null) ? ringCoordinates.CountRingCoordinates : 0; }
		}

		/// <summary>
		/// Gets the ring coordinate with specified zero-based index.
		/// </summary>
		public double GetRingCoordinate(int index)
		{
			return (ringCoordinates != null) ? ringCoordinates.GetRingCoordinate(index) : 0.0;
		}

		/// <summary>
		/// Sets the ring coordinate with specified index to specified value.
		/// </summary>
		public void SetRingCoordinate(int index, double value)
		{
			if( ringCoordinates != null )
				ringCoordinates.SetRingCoordinate(index, value);
		}

		#endregion Ring coordinates properties and methods.

		public void SetupRingCoordinates()
		{
			// Planar positions are assigned first; PuckeringRingCoordinates3D then needs
			// CountAtoms of at least 4.
			InitPlanar();

			// Puckering coordinates only write Z, so the x/y positions from InitPlanar are kept.
			ringCoordinates = new PuckeringRingCoordinates3D(CountAtoms);
		}

		/// <summary>
		/// Initializes the ring with a default planar conformation using the default
		/// bond length according to Pauling's rules.
		/// </summary>
		private void InitPlanar()
		{
			// Atoms must already have been added; with fewer than 2 atoms GetAtom(1) fails.
			int n = this.CountAtoms;

			// get polar angles of the regular polygon with n vertices and unit radius
			double[] phi = RegularPolygon.GetPolarAngles(n);

			// assign the atom coordinates of the planar ring
			GetAtom(0).Set( 0.0, 0.0, 0.0 );
			// Fixed bond length of 1.54 for every ring bond; atom 0 is at the origin and atom 1 on
			// the x axis.
			GetAtom(1).Set( 1.54, 0.0, 0.0 );
			Atom prec = GetAtom(1);
			for( int i = 2; i < n; ++i )
			{
				// calculate Cartesian coordinates by polar angles from the polygon vertices
				double x = 1.54 * Math.Cos( phi[i-1] );
				double y = 1.54 * Math.Sin( phi[i-1] );
				double z = 0.0;

				// translate and assign the atom coordinates
				Atom atom = this.GetAtom(i);
				atom.Set(x, y, z);
				// Each atom is the previous atom plus a bond vector of length 1.54 along phi[i-1].
				atom.Add(prec);

				prec = atom;
			}
		}
	}
}

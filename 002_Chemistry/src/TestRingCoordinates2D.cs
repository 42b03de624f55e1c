using System;
using System.Collections.Generic;
using Chemistry;
using Mathematics;
using Space3D;

namespace Chemistry
{
	// NOTE: Experimental - only for cyclohexane !
	public class TestRingCoordinates2D : RingCoordinates
	{
		/// <summary>
		/// The independent generalized ring coordinates of the ring.
		/// </summary>
		private double[] q = null;

		/// <summary>
		/// Buffer with cartesian coordinates of unit vectors v_b / v_R in the direction of the ring bonds.
		/// </summary>
		/// <remarks>These coordinates are normalized to the bond length, hence not physical. In this case the bond length equals 1.0</remarks>
		private Vector3D[] vB = null;
		/// <summary>
		/// Buffer with cartesian coordinates of the ring atoms.
		/// </summary>
		/// <remarks>These coordinates are normalized to the bond length, hence not physical. In this case the bond length equals 1.0</remarks>
		private Vector3D[] vR = null;


		/// <summary>
		/// Constructs new ring coordinates.
		/// </summary>
		/// <param name="ringSize">The number of ring atoms.</param>
		public TestRingCoordinates2D(int ringSize)
		{
			// Only ring sizes 4 to 6 are handled; Calculate(parameterize, m) chooses its angles
			// for these sizes only.
			if( ringSize < 4 || ringSize > 6 )
				throw new ArgumentOutOfRangeException("ringSize", "Currently the ring size is restricted to: 4 ≤ N ≤ 6");

			// N-3 independent coordinates, e.g. 3 for ring size 6, although CalculatePhi only
			// reads q[0].
			this.q = new double[ringSize - 3];

			this.vB = new Vector3D[ringSize];
			this.vR = new Vector3D[ringSize];
			for( int i = 0; i < ringSize; i++ )
			{
				this.vB[i] = new Vector3D();
				this.vR[i] = new Vector3D();
			}
		}

		#region Overrides
#region IGeneralRingCoordinates implementation

		/// <summary>
		/// Gets the number of independent general coordinates of the ring coordinate system.
		/// </summary>
		public override int CountRingCoordinates
		{
			// Equals ringSize - 3.
			get { return this.q.Length; }
		}

		/// <summary>
		/// Gets o sets the type of this ring coordinate system.
		/// </summary>
		public override RingCoordinatesType RingCoordinatesType
		{
			get
			{
				throw new InvalidOperationException("No ring coordinates type available for TestRingCoordinates2D");
			}
		}

		/// <summary>
		/// Returns the ring coordinate at specified index. The index is zero-based.
		/// </summary>
		public override double GetRingCoordinate(int index)
		{
			return this.q[index];
		}

		/// <summary>
		/// Sets the ring coordinate at specified index to a specified value. The index is zero-based.
		/// </summary>
		public override void SetRingCoordinate(int index, double value)
		{
			// Values outside [-1, 1] throw, matching GetRingCoordinateDomain; the index itself is
			// not checked beyond the array bounds.
			if( value < -1.0 || value > 1.0 )
				throw new ArgumentOutOfRangeException("value", "A generalized ring coordinate must satisfy condition: q ϵ [-1, 1]");

			this.q[index] = value;
		}

		/// <summary>
		/// Gets the domain of the independent ring coordinate at specified index.
		/// </summary>
		/// <param name="index">The index of the ring coordinate.</param>
		/// <returns>An array with two values. {lower limit, upper limit}</returns>
		public override double[] GetRingCoordinateDomain(int index)
		{
			double[] domain = new double[2];
			domain[0] = -1.0; // lowerLimit
			domain[1] = 1.0; // upperLimit
			return domain;
		}

		/// <summary>
		/// Calculates the Cartesian coordinates of all ring atoms from the actual
		/// ring coordinates.
		/// </summary>
		public override void CalculateCartesianCoordinates()
		{
			throw new NotImplementedException("TestRingCoordinates2D.CalculateCartesianCoordinates");
		}

		/// <summary>
		/// Sets the coordinates of the specified ring vertices from the actual ring
		/// coordinates.
		/// </summary>
		/// <param name="ringVertices">The buffer for the ring vertices.</param>
		public override void GetCartesianCoordinates(IList<Point3D> ringVertices)
		{
			throw new NotImplementedException("TestRingCoordinates2D.GetCartesianCoordinates(IList<Point3D>)");
		}

		/// <summary>
		/// Sets the Cartesian coordinates of the specified ring atoms from the actual ring
		/// coordinates.
		/// </summary>
		/// <param name="atoms">The buffer for the ring atoms.</param>
		public override void GetCartesianCoordinates(IList<Atom> atoms)
		{
			throw new NotImplementedException("TestRingCoordinates2D.GetCartesianCoordinates(IList<Atom>)");
		}

		/// <summary>
		/// Sets the ring coordinates to the coordinates of the specified ring vertices.
		/// </summary>
		/// <param name="ringVertices">The buffer for the ring vertices.</param>
		public override void SetCartesianCoordinates(IList<Point3D> ringVertices)
		{
			throw new NotImplementedException("TestRingCoordinates2D.SetCartesianCoordinates(IList<Point3D>)");
		}

		/// <summary>
		/// Sets the ring coordinates to the coordinates of the specified ring atoms.
		/// </summary>
		/// <param name="atoms">The buffer for the ring atoms.</param>
		public override void SetCartesianCoordinates(IList<Atom> atoms)
		{
			throw new NotImplementedException("TestRingCoordinates2D.SetCartesianCoordinates(IList<Atom>)");
		}

#endregion IGeneralRingCoordinates implementation
		#endregion Overrides


		#region Properties.

		/// <summary>
		/// Gets the ring size.
		/// </summary>
		public int RingSize
		{
			// vR has one entry per ring atom, so its length is the ring size.
			get { return this.vR.Length; }
		}

		#endregion Properties.
		

		#region Methods.

		private void Calculate()
		{
			// m = 1 for all sizes; the tables mark which bonds get the angle from q[0] added.
			int m = 1;
			bool[] parameterize = null;
			switch( this.RingSize )
			{
				case 4:
					m = 1;
					parameterize = new bool[]{false, true, false, true};
					break;
				case 5:
					m = 1;
					parameterize = new bool[]{false, true, true, true, true};
					break;
				case 6:
					m = 1;
					parameterize = new bool[]{false, true, false, false, true, false};
					break;
			}
			Calculate(parameterize, m);
		}

		private void Calculate(bool[] parameterize, int m)
		{
			int n = this.RingSize;
			double[] phi = new double[n];

			// calculate the Cartesian coordinates of the unit vectors pointing in the direction of the ring bonds
			for( int j = 1; j <= n; j++ )
			{
				// The first bond always lies along the x axis, angle 0.
				phi[j-1] = (j == 1) ? 0.0 : CalculatePhi(j, m, parameterize[j-1]);
				this.vB[j-1].X = Math.Cos( phi[j-1] );
				this.vB[j-1].Y = Math.Sin( phi[j-1] );
				this.vB[j-1].Z = 0.0;
			}

			// assign first vertex to the zero vector
			this.vR[0].Set( Vector3D.Null );

			// calculate the ring atom vector coordinates
			for( int j = 0; j < n-1; j++ )
			{
				this.vR[j+1].Set( this.vB[j] );
				this.vR[j+1].Add( this.vR[j] );
			}
		}

		private double CalculatePhi(int i, int m, bool parameterize)
		{
			double phi = 0.0;

			int n = this.RingSize;
			// Ring size 5 is the only odd size allowed; any other odd size returns 0 for every
			// bond.
			if( MathExt.IsOdd(n) )
			{
				if( n == 5 )
				{
					// Degree values converted to radians, e.g. 72/360·2π ≈ 1.2566.
					double phiExocycA = 72.0/360.0 * 2.0*Math.PI;
					double phiExocycB = 144.0/360.0 * 2.0*Math.PI;
					double phiExocycC = 216.0/360.0 * 2.0*Math.PI;
					double phiExocycD = 288.0/360.0* 2.0*Math.PI;

					double lambda = RingCoordinateToAngle( this.q[0] );

					// Acos is defined only for arguments in [-1, 1]; cosTerm lies in [-0.5, 1.5],
					// so some values of q[0] give NaN.
					double cosTerm = 0.5 - Math.Cos( lambda - phiExocycC/2 );
					double tanAngleInner = Math.Acos( cosTerm );
					double tanAngleOuter = tanAngleInner - (phiExocycA/2);

					switch( i )
					{
						case 2:
						{
							phi = lambda + phiExocycA;
							break;
						}
						case 3:
						{
							phi = -tanAngleOuter + phiExocycB;
							break;
						}
						case 4:
						{
							phi = tanAngleOuter + phiExocycC;
							break;
						}
						case 5:
						{
							phi = -lambda + phiExocycD;
							break;
						}
					}
				}
			}
			else
			{
				// pseudo-rotational angle
				phi = 2.0 * Math.PI * m * ( i - 1 )/n;
				// internal rotational angle
				if( parameterize )
					phi += RingCoordinateToAngle( this.q[0] );
			}

			return phi;
		}

		/// <summary>
		/// Converts a generalized ring coordinate 'q' (considered as an angle) to a real angle.
		/// </summary>
		/// <param name="q">A ring coordinate.</param>
		/// <returns>The angle that is represented by the ring coordinate q.</returns>
		/// <remarks>Range conversion between [-1, 1] and [0, 2π].</remarks>
		private static double RingCoordinateToAngle(double q)
		{
			// Linear map: -1 gives 0, 0 gives π and 1 gives 2π.
			return (q + 1.0)/2.0 * (2.0*Math.PI);
		}

		/// <summary>
		/// Checks if all bond lengths are equal to the constant bond length of this ring coordinate system.
		/// </summary>
		/// <returns>True if all bond lengths are constant, else false.</returns>
		/// <remarks>To calculate the actual bond lengths the Cartesian ring coordinates must be up-to-date.</remarks>
		public bool CheckForConstantBondLengths()
		{
			bool allBondLengthsConstant = true;

			// check bond lengths of vertices R0--R1 to RN-2--RN-1
			for( int i = 0; i < this.vR.Length - 1; i++ )
			{
				double bondLength = Vector3D.CalcDistance( vR[i], vR[i+1] );
				// Bond lengths are compared with 1.0 because the buffers are scaled to unit bond
				// length; tolerance is 0.0001.
				if( !MathExt.IsDifferenceNearZero(bondLength, 1.0, 0.0001) )
				{
					allBondLengthsConstant = false;
					break;
				}
			}

			// The closing bond from the last atom to atom 0 is checked separately, because the
			// loop covers open-chain bonds only.
			if( allBondLengthsConstant )
			{
				// check bond lengths of vertices RN-1--R0
				double bondLength = Vector3D.CalcDistance( vR[this.vR.Length-1], vR[0] );
				if( !MathExt.IsDifferenceNearZero(bondLength, 1.0, 0.0001) )
					allBondLengthsConstant = false;
			}

			return allBondLengthsConstant;
		}

		/// <summary>
		/// Checks if the ring is closed.
		/// </summary>
		/// <returns>True if the ring is closed, else false.</returns>
		/// <remarks>To calculate the actual bond lengths the Cartesian ring coordinates must be up-to-date.</remarks>
		public bool CheckForRingClosure()
		{
			// check for ring closure by calculating the sum of all bond vectors
			double bx = 0.0;
			double by = 0.0;
			double bz = 0.0;
			int rs = this.RingSize;
			// The ring is closed exactly when the bond vectors sum to zero; each component is
			// tested against 0.0001.
			for( int i = 0; i < rs; i++ )
			{
				bx += vB[i].X;
				by += vB[i].Y;
				bz += vB[i].Z;
			}

			// check coordinate differences against null reference
			if( !MathExt.IsZero(bx, 0.0001) )
				return false;

			if( !MathExt.IsZero(by, 0.0001) )
				return false;

			if( !MathExt.IsZero(bz, 0.0001) )
				return false;

			return true;
		}

		#endregion Methods.
	}
}

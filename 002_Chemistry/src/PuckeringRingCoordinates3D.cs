using System;
using System.Collections.Generic;
using Chemistry;
using Mathematics;
using Space3D;

namespace Chemistry
{
	// NOTE: Experimental

	/// <summary>
	/// Class <b>PuckeringRingCoordinates3D</b> defines puckering ring coordinates in R³.
	/// </summary>
	/// <remarks>
	/// The total number of Cremer-Pople parameters describing a general puckered ring without condensed 
	/// substituents equals 3N-6 where N is the number of ring atoms. These parameters are: planar radial
	/// angles, puckering amplitudes and phase angles. In the case of odd ring size N the number of 
	/// puckering amplitudes and phase angles is (N-1)/2 respectively (N-3)/2. For even ring size N the 
	/// number is N/2-1 respectively N/2-2. 
	/// </remarks>
	public class PuckeringRingCoordinates3D : RingCoordinates
	{
		/// <summary>
		/// The ring atom coordinates perpendicular to the least squares plane.
		/// </summary>
		/// <remarks>These are the known z-coordinates of the Cartesian ring atom coordinates.</remarks>
		private double[] z = null;

		/// <summary>
		/// The puckering amplitudes.
		/// </summary>
		private double[] q = null;

		/// <summary>
		/// The puckering phase angles
		/// </summary>
		private double[] phi = null;


		/// <summary>
		/// Upper limit for amplitudes; the maps between ring coordinates and amplitudes scale by
		/// this value.
		/// </summary>
		private double maxAmplitude = 1.0;

		/// <summary>
		/// Constructs new ring coordinates.
		/// </summary>
		/// <param name="ringSize">The number of ring atoms.</param>
		public PuckeringRingCoordinates3D(int ringSize)
		{
			if( ringSize < 4 )
				throw new ArgumentOutOfRangeException("ringSize", "The ring size for puckering coordinates must satisfy condition: N ≥ 4");


			// allocate space for the z-coordinates
			this.z = new double[ringSize];
			for( int i = 0; i < this.z.Length; i++ )
				this.z[i] = 0.0;


			// calculate the number of puckering amplitudes and phase angles
			int n = ringSize;
			// Counts differ from the remarks: odd N gives (N-3)/2 amplitudes and angles each, even
			// N gives N/2-1 amplitudes and N/2-2 angles; e.g. N=6 gives 2 and 1, N=4 gives 1 and
			// 0.
			bool oddRingSize = ( n%2 == 0 ) ? false : true;
			int countAmplitudes = oddRingSize ? (n-1)/2 - 1 : n/2 - 1; // M=(N-3)/2 resp. M=N/2-1
			int countAngles = oddRingSize ? (n-1)/2 - 1 : n/2 - 2; // K=(N-3)/2 resp. K=N/2-2

			this.q = new double[countAmplitudes];
			this.phi = new double[countAngles];


			// initialize the puckering amplitudes with the maximum value
			for( int i = 0; i < this.q.Length; i++  )
				this.q[i] = this.maxAmplitude;

			// initialize the phase angles with 0.0
			for( int i = 0; i < this.phi.Length; i++  )
				this.phi[i] = 0.0;
		}


		#region Properties and methods.

		/// <summary>
		/// Gets the number of puckering amplitudes.
		/// </summary>
		public int CountAmplitudes { get { return this.q.Length; } }

		/// <summary>
		/// Gets the number of puckering phase angles.
		/// </summary>
		public int CountPhaseAngles { get { return this.phi.Length; } }

		/// <summary>
		/// Gets the puckering amplitude with specified zero-based index.
		/// </summary>
		public double GetAmplitude(int index)
		{
			return this.q[index];
		}
		
		/// <summary>
		/// Gets the puckering phase angle with specified zero-based index.
		/// </summary>
		public double GetPhaseAngle(int index)
		{
			return this.phi[index];
		}


		/// <summary>
		/// Sets the puckering amplitude with specified zero-based index to specified value.
		/// </summary>
		public void SetAmplitude(int index, double value)
		{
			// Amplitudes must lie in [0, maxAmplitude]; the index is checked only by the array
			// bounds.
			if( value < 0 || value > this.maxAmplitude )
				throw new ArgumentOutOfRangeException("value", "The puckering amplitude must satisfy condition: q e [0, " + this.maxAmplitude.ToString() + "]");

			this.q[index] = value;
		}

		/// <summary>
		/// Sets the puckering phase angle with specified zero-based index to specified value.
		/// </summary>
		public void SetPhaseAngle(int index, double value)
		{
			// Both ends, 0 and 2π, are accepted.
			if( value < 0 || value > 2*Math.PI )
				throw new ArgumentOutOfRangeException("value", "The puckering phase angle must satisfy condition: Φ e [0, 2π]");

			this.phi[index] = value;
		}

		#endregion Properties and methods.


		#region Calculation methods.

		/// <summary>
		/// Calculates all ring atom coordinates z[j] kown the actual values of the puckering amplitudes and phase angles.
		/// </summary>
		/// <param name="useSine">A value indicating if the Sin-description of the Cremer-Pople ring coordinates is to be used.</param>
		/// <remarks>This is a planar description by Cartesian coordinates.</remarks>
		public void Calculate(bool useSine)
		{
			int n = this.RingSize;

			// calculate ring atom coordinates
			for( int j = 1; j <= n; j++ )
			{
				this.z[j-1] = CalcCartesianZ(j, useSine);
			}
		}

		/// <summary>
		/// Calculates the ring atom coordinate z[j] kown the actual values of the puckering amplitudes and phase angles.
		/// </summary>
		/// <param name="j">The one-based index of the ring atom z[j].</param>
		/// <param name="useSine">A value indicating if the Sin-description of the Cremer-Pople ring coordinates is to be used.</param>
		/// <returns>The value of the ring atom coordinate.</returns>
		/// <remarks>This is a planar description by Cartesian coordinates.</remarks>
		private double CalcCartesianZ(int j, bool useSine)
		{
			double zValue = 0.0;

			int n = this.RingSize;
			if( n%2 != 0 )
			{
				if( useSine )
				{
					// Harmonic m runs from 2 and reads q[m-2], phi[m-2], so the arrays are indexed
					// from zero for m=2.
					for( int m = 2; m <= (n-1)/2; m++ )
						zValue += this.q[m-2] * Math.Sin( this.phi[m-2] + ((2.0*Math.PI*m*(j-1))/n) );
				}
				else
				{
					for( int m = 2; m <= (n-1)/2; m++ )
						zValue += this.q[m-2] * Math.Cos( this.phi[m-2] + ((2.0*Math.PI*m*(j-1))/n) );
				}
				zValue *= Math.Sqrt( 2.0/n );
			}
			else
			{
				if( useSine )
				{
					for( int m = 2; m <= n/2-1; m++ )
						zValue += this.q[m-2] * Math.Sin( this.phi[m-2] + ((2.0*Math.PI*m*(j-1))/n) );
				}
				else
				{
					for( int m = 2; m <= n/2-1; m++ )
						zValue += this.q[m-2] * Math.Cos( this.phi[m-2] + ((2.0*Math.PI*m*(j-1))/n) );
				}
				// Normalised by √(2/N); e.g. N=6 gives √(1/3) ≈ 0.577.
				zValue *= Math.Sqrt( 2.0/n );
				// The last amplitude q[N/2-2] is the alternating crown term, +q/√N on odd-numbered
				// atoms and -q/√N on even ones. With N=4 there is no harmonic loop and only this
				// term remains.
				double mInner = 1.0/Math.Sqrt( n ) * this.q[n/2-2];
				if( (j-1)%2 != 0 )
					mInner *= -1.0;
				zValue += mInner;
			}

			return zValue;
		}

		#endregion Calculation methods.


		#region RingCoordinates implementation.

		/// <summary>
		/// Gets the number of ring size of this object, hence the number of ring atoms.
		/// </summary>
		public int RingSize
		{
			get { return this.z.Length; }
		}

		/// <summary>
		/// Gets the calculated cartesian z-coordinate of the ring atom with specified index.
		/// </summary>
		/// <param name="index">The zero-based index of the ring atom concerned with.</param>
		public double GetCartesianZ(int index)
		{
			return this.z[index];
		}
		

		/// <summary>
		/// Gets the number of independent general coordinates of the ring coordinate system.
		/// </summary>
		public override int CountRingCoordinates
		{
			get
			{
				return this.CountAmplitudes + this.CountPhaseAngles;
			}
		}

		/// <summary>
		/// Gets o sets the type of this ring coordinate system.
		/// </summary>
		public override RingCoordinatesType RingCoordinatesType
		{
			get
			{
				throw new InvalidOperationException("No ring coordinates type available for PuckeringCoordinates3D");
			}
		}

		/// <summary>
		/// Returns the ring coordinate at specified index. The index is zero-based.
		/// </summary>
		public override double GetRingCoordinate(int index)
		{
			// Indices outside the range of amplitudes plus phase angles return 0 rather than
			// throwing.
			double rc = 0;

			// puckering amplitudes
			if( index >= 0 && index < this.CountAmplitudes ) {
				rc = AmplitudeToRingCoordinate( this.q[index] );
			}

			// phase angles
			if( index >= this.CountAmplitudes && index < this.CountAmplitudes + this.CountPhaseAngles )
				rc = PhaseAngleToRingCoordinate( this.phi[index - this.CountAmplitudes] );

			return rc;
		}

		/// <summary>
		/// Sets the ring coordinate at specified index to a specified value. The index is zero-based.
		/// </summary>
		public override void SetRingCoordinate(int index, double value)
		{
			// Out-of-range indices are silently ignored after the value check.
			if( value < -1.0 || value > 1.0 )
				throw new ArgumentOutOfRangeException("value", "A generalized ring coordinate must satisfy condition: q ϵ [-1, 1]");

			// puckering amplitudes
			if( index >= 0 && index < this.CountAmplitudes )
				this.q[index] = RingCoordinateToAmplitude(value);

			// phase angles
			if( index >= this.CountAmplitudes && index < this.CountAmplitudes + this.CountPhaseAngles )
				this.phi[index - this.CountAmplitudes] = RingCoordinateToPhaseAngle(value);
		}

		/// <summary>
		/// Gets the domain of the independent ring coordinate at specified index.
		/// </summary>
		/// <param name="index">The index of the ring coordinate.</param>
		/// <returns>An array with two values. {lower limit, upper limit}</returns>
		public override double[] GetRingCoordinateDomain(int index)
		{
			throw new NotImplementedException("PuckeringRingCoordinates3D.GetRingCoordinateDomain");
		}

		/// <summary>
		/// Calculates the Cartesian coordinates of all ring atoms from the actual
		/// ring coordinates.
		/// </summary>
		public override void CalculateCartesianCoordinates()
		{
			// The sine form is always used here.
			Calculate(true);
		}

		/// <summary>
		/// Sets the coordinates of the specified ring vertices from the actual ring
		/// coordinates.
		/// </summary>
		/// <param name="ringVertices">The buffer for the ring vertices.</param>
		/// <remarks>The size of the buffer must be equal to the ring size which is returned by 'RingSize'. Only Z coordinates are modified.</remarks>
		public override void GetCartesianCoordinates(IList<Point3D> ringVertices)
		{
			if( ringVertices == null )
				throw new ArgumentNullException("ringVertices");
			if( ringVertices.Count != this.z.Length )
				throw new ArgumentException("The size of the specified buffer for the ring atoms does not match the ring size", "ringVertices");

			// Only Z is written; X and Y of the buffer keep their planar values.
			for( int i = 0; i < this.z.Length; i++ )
				ringVertices[i].Z = this.z[i];
		}

		/// <summary>
		/// Sets the Cartesian Z-coordinates of the specified ring atoms from the actual ring
		/// coordinates.
		/// </summary>
		/// <param name="atoms">The buffer for the ring atoms.</param>
		/// <remarks>The size of the buffer must be equal to the ring size which is returned by 'RingSize'. Only Z coordinates are modified.</remarks>
		public override void GetCartesianCoordinates(IList<Atom> atoms)
		{
			if( atoms == null )
				throw new ArgumentNullException("atoms");
			if( atoms.Count != this.z.Length )
				throw new ArgumentException("The size of the specified buffer for the ring atoms does not match the ring size", "atoms");

			for( int i = 0; i < this.z.Length; i++ )
				atoms[i].Z = this.z[i];
		}

		/// <summary>
		/// Sets the ring coordinates to the coordinates of the specified ring vertices.
		/// </summary>
		/// <param name="ringVertices">The buffer for the ring vertices.</param>
		/// <remarks>The size of the buffer must be equal to the ring size which is returned by 'RingSize'. Only Z coordinates are modified.</remarks>
		public override void SetCartesianCoordinates(IList<Point3D> ringVertices)
		{
			if( ringVertices == null )
				throw new ArgumentNullException("ringVertices");
			if( ringVertices.Count != this.z.Length )
				throw new ArgumentException("The size of the specified buffer for the ring vertices does not match the ring size", "ringVertices");

			// important: order must be preserved as the ring atoms are stored as vertices!
			for( int i = 0; i < this.z.Length; i++ )
				this.z[i] = ringVertices[i].Z;
		}
		
		/// <summary>
		/// Sets the ring coordinates to the coordinates of the specified ring atoms.
		/// </summary>
		/// <param name="atoms">The buffer for the ring atoms.</param>
		/// <remarks>The size of the buffer must be equal to the ring size which is returned by 'RingSize'. Only Z coordinates are modified.</remarks>
		public override void SetCartesianCoordinates(IList<Atom> atoms)
		{
			if( atoms == null )
				throw new ArgumentNullException("atoms");
			if( atoms.Count != this.z.Length )
				throw new ArgumentException("The size of the specified buffer for the ring vertices does not match the ring size", "atoms");

			// important: order must be preserved as the ring atoms are stored as vertices!
			for( int i = 0; i < this.z.Length; i++ )
				this.z[i] = atoms[i].Z;
		}

		#endregion RingCoordinates implementation.
		

		#region Private ring coordinates methods.

		/// <summary>
		/// Converts an amplitude to a generalized ring coordinate.
		/// </summary>
		/// <param name="amplitude">An amplitude.</param>
		/// <returns>The ring coordinate that is represented by the amplitude.</returns>
		private double AmplitudeToRingCoordinate(double amplitude)
		{
			// Maps [0, maxAmplitude] onto [-1, 1], e.g. amplitude 0.5 gives 0 when the maximum is
			// 1.
			return -1 + 2 * (amplitude/this.maxAmplitude);
		}

		/// <summary>
		/// Converts a phase angle to a generalized ring coordinate.
		/// </summary>
		/// <param name="phaseAngle">A phase angle.</param>
		/// <returns>The ring coordinate that is represented by the phase angle.</returns>
		private static double PhaseAngleToRingCoordinate(double phaseAngle)
		{
			// Maps [0, 2π] onto [-1, 1], e.g. π gives 0.
			return -1 + 2 * (phaseAngle/(2.0*Math.PI));
		}

		/// <summary>
		/// Converts a generalized ring coordinate to an amplitude.
		/// </summary>
		/// <param name="ringCoordinate">A ring coordinate.</param>
		/// <returns>The amplitude that is represented by the ring coordinate.</returns>
		private double RingCoordinateToAmplitude(double ringCoordinate)
		{
			return (ringCoordinate + 1.0)/2.0 * this.maxAmplitude;
		}

		/// <summary>
		/// Converts a generalized ring coordinate to a phase angle.
		/// </summary>
		/// <param name="ringCoordinate">A ring coordinate.</param>
		/// <returns>The phase angle that is represented by the ring coordinate.</returns>
		private static double RingCoordinateToPhaseAngle(double ringCoordinate)
		{
			return (ringCoordinate + 1.0)/2.0 * (2.0*Math.PI);
		}

		#endregion Private ring coordinates methods.
	}
}

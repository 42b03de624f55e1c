using System;

namespace Chemistry
{
	/// <summary>
	/// This class represents a zero sum system.
	/// The system is described by n variables u[j] and lambda independent (generalized) parameters q[m].
	/// </summary>
	public class ZeroSumCoordinates
	{
		/// <summary>
		/// The variables of the zero sum coordinates.
		/// </summary>
		private double[] u = null;

		/// <summary>
		/// Phase angles that serve as (generalized) coordinates in the zero sum coordinates system.
		/// </summary>
		private double[] phi = null;

		/// <summary>
		/// Creates a new 'ZeroSumSystem', given n = number of variables u[j] and
		/// lambda = n - m = (n-1) variables q[k], index m goes from 1 to (n-1), index k goes from m+1 to n
		/// Constraint: n-1 >= lambda >= 1, lambda < n
		/// 
		/// By means of the parameters q0, q1, ..., the zero sum equation sum(j=1 to n) u[j] f_x,l,x(j) = 0 may be solved.
		/// Thereby f_x,l,x are abbreviations for the trigonomtric functions which appear in the equations, x=sin or x=cos defines a
		/// form of the Puckering coordinates.
		/// The module explicitely calculates the coordinates u[j] for each (j-1)/puckering vector (q,phi),
		/// (q,phi) variables are always referenced to as q[m] and phi[m].
		/// </summary>
		/// <param name="n">The number of variables u[j].</param>
		/// <param name="lambda">The difference between the number of variables and the number of independent parameters.</param>
		public ZeroSumCoordinates(int n, int lambda)
		{
			// With lambda = n-1 only one parameter exists; the phi array has length n - lambda.
			if( n < 2 )
				throw new ArgumentOutOfRangeException("n", "The number of variables u[j] must satisfy condition: N ≥ 2");
			if( lambda < 1 || lambda > n - 1 )
				throw new ArgumentOutOfRangeException("lambda", "The difference between the number of variables u[j] and number of (generalized) parameters) q[m] must satisfy condition: 1 ≤ lambda ≤ (N-1)");

			// the number of actual variables
			this.u = new double[n];
			for( int j = 0; j < u.Length; j++ )
				this.u[j] = 0.0;

			// the number of independent parameters
			this.phi = new double[n-lambda];
			for( int m = 0; m < phi.Length; m++ )
				this.phi[m] = 0.0;
		}





		/// <summary>
		/// Cosine term, used for calculating sums like these:
		/// sum(m=1 to RingSize-3) q[m] * cos(phase angle[m] + 2 * pi * (m+1)*(n-1)/n).
		/// </summary>
		/// <param name="j">The index of the atom, index zero based.</param>
		/// <param name="m">Refers to phase angle [m-1], zero based.</param> 
		private double CalcCosTerm(int j, int m)
		{
			// m is one-based (phi[m-1]) and j one-based; e.g. n=4, m=1, j=3 gives an offset of
			// 2π·2/4 = π.
			return Math.Cos( this.phi[m-1] + 2.0 * Math.PI * (m*(j-1))/CountVariables );
		}
		
		/// <summary>
		/// Sine term, used for calculating sums like these:
		/// sum(m=1 to RingSize-3) q[m] * sin(phase angle[m] + 2 * pi * (m+1)*(n-1)/n).
		/// </summary>
		/// <param name="j">The index of the atom, index zero based.</param>
		/// <param name="m">Refers to phase angle [m-1], zero based.</param> 
		private double CalcSinTerm(int j, int m)
		{
			return Math.Sin( this.phi[m-1] + 2.0 * Math.PI * (m*(j-1))/CountVariables );
		}

		/// <summary>
		/// Returns the value of parameter u[j],
		/// from the square matrix of the system
		/// sum(k=m to n) u[k] f_x,l,x(k) = 0
		/// </summary>
		private double CalcVarU(int j, bool useSine)
		{
			double uj = 0.0;

			// u[j] sums the unweighted trigonometric terms of all parameters; no amplitudes are
			// held here.
			int m = CountParameters;
			if( useSine )
			{
				for( int k = 1; k <= m; k++ )
					uj += CalcSinTerm(j, k);
			}
			else
			{
				for( int k = 1; k <= m; k++ )
					uj += CalcCosTerm(j, k);
			}

			return uj;
		}

		/// <summary>
		/// Calculates the values of the variables u[j] according to the puckering form (sine or cosine).
		/// Results are stored in the array 'u', which can be read using the index property.
		/// </summary>
		public void Calculate(bool useSine)
		{
			// j is one-based here while u is stored from zero.
			for( int j = 1; j <= CountVariables; j++ )
				u[j-1] = CalcVarU(j, useSine);
		}
		

		/// <summary>
		/// Accesses specified variable.
		/// </summary>
		/// <param name="index">A zero based variable index.</param>
		/// <returns>The value of the 'index'th variable.</returns>
		public double this[int index]
		{
			get { return u[index]; }
		}

		/// <summary>
		/// Gets the number of actual variables u[j].
		/// </summary>
		public int CountVariables
		{
			get { return u.Length; }
		}

		/// <summary>
		/// Gets the number of independent parameters.
		/// </summary>
		public int CountParameters
		{
			get { return phi.Length; }
		}

		/// <summary>
		/// Gets the independent parameter with specified zero-based index.
		/// </summary>
		public double GetParameter(int index)
		{
			return phi[index];
		}

		/// <summary>
		/// Sets the independent parameter with specified zero-based index to a specified value.
		/// </summary>
		public void SetParameter(int index, double value)
		{
			phi[index] = value;
		}

		/// <summary>
		/// Gets the values of one selected column of the square matrix of the it system.
		/// </summary>
		/// <param name="m">The column index.</param>
		/// <param name="useSine">A value indicating if the sine form is to be used instead of the cosine form.</param>
		/// <returns>The values of the selected column of the square matrix.</returns>
		public double[] GetColumnValues(int m, bool useSine)
		{
			// m is one-based, so 0 and values above CountParameters throw.
			if( m < 1 || m > CountParameters )
				throw new ArgumentOutOfRangeException("m", "The number of parameters q[m] must satisfy condition: m e [1," + CountParameters.ToString() + "]");

			double[] buffColM = new double[CountVariables]; // Square matrix column array

			for( int j = 1; j <= CountVariables; j++ )
				buffColM[j-1] = (useSine) ? CalcSinTerm(j, m) : CalcCosTerm(j, m);

			return buffColM;
		}
	}
}

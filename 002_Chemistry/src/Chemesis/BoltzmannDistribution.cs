/*
 * Computes a Boltzmann factor from an energy and a kelvin temperature: CalculateBetaParameter
 * gives beta as 1 / (1.380649e-23 · T), and CalculateBoltzmannFactor returns exp(-beta · energy /
 * 6.0221367E23). Both reject negative temperatures with ArgumentOutOfRangeException.
 */
using System;

namespace Chemistry.Chemesis
{
	/// <summary>
	/// Summary description for BoltzmannDistribution.
	/// </summary>
	public class BoltzmannDistribution
	{
		#region Public Constructors

		public BoltzmannDistribution()
		{
		}

		public static double CalculateBoltzmannFactor(double energy, double temperature)
		{
			if (temperature < 0f)
				throw new ArgumentOutOfRangeException("temperature", "A temperature given in kelvin [K] must satisfy condition: T ≥ 0");

			double beta = CalculateBetaParameter(temperature);
			double energyForAtom = energy / 6.0221367E23;
			double boltzmannFactor = beta * energyForAtom;
			boltzmannFactor = Math.Exp(-boltzmannFactor);
	
			return boltzmannFactor;
		}

		public static double CalculateBetaParameter(double temperature)
		{
			if (temperature < 0f)
				throw new ArgumentOutOfRangeException("temperature", "A temperature given in kelvin [K] must satisfy condition: T ≥ 0");

			// T = 0 passes the check, and this floating-point division then yields positive
			// infinity instead of throwing.
			return 1.0f / (1.380649e-23 * temperature);
		}
		#endregion
	}
}

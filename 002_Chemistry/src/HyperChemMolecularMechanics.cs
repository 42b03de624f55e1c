using System;

namespace Chemistry
{
	/// <summary>Provides molecular mechanics calculations based on HyperChem.</summary>
	public class HyperChemMolecularMechanics : IMolecularMechanics
	{
		#region Construction

		/// <summary>Initializes a new instance of the <see cref="HyperChemMolecularMechanics"/> class.</summary>
		/// <param name="molecularModel">The molecular model.</param>
		/// <exception cref="ArgumentNullException"><paramref name="molecularModel"/> is a null reference.</exception>
		public HyperChemMolecularMechanics(MolecularModel molecularModel)
		{
			if (molecularModel == null)
				throw new ArgumentNullException("molecularmodel");

			this.molecularModel = molecularModel;
		}

		#endregion

        #region Properties

		/// <summary>
		/// Gets the molecular model of this molecular mechanics.
		/// </summary>
        public MolecularModel MolecularModel
        {
            get
            {
                return molecularModel;
            }
        }

        #endregion

		#region Optimization

		public void BeginOptimization (bool multiple)
		{
			// prevent redisplay of the system when new atom positions are set
			HyperChem.InhibitRedisplay(true);
		}

		public void CancelOptimization ()
		{
		}

		public bool DoOptimization ()
		{
			return HyperChem.DoOptimization();
		}

		public void EndOptimization (bool multiple)
		{
			// allow redisplay of the system when new atom positions are set
			HyperChem.InhibitRedisplay(false);
		}

		#endregion

		#region Single Point Calculation

		/// <summary>Calculates a single point at the current coordinates.</summary>
		/// <returns>Returns the potential energy for the current conformation.</returns>
		public double CalcSinglePoint ()
		{
			// The single-point run comes first so that TotalEnergy reports values for the current
			// coordinates.
			HyperChem.DoSinglePoint();
			return HyperChem.TotalEnergy();
		}

		/// <summary>Calculates the potential energy at the current coordinates.</summary>
		/// <returns>Returns the potential energy for the current conformation.</returns>
		public double CalcEnergy ()
		{
			// A single-point run updates the total energy for the current coordinates before it is read.
			HyperChem.DoSinglePoint();
			return HyperChem.TotalEnergy();
		}

		/// <summary>Calculates the root-mean-square gradient.</summary>
		public double CalcRmsGradient ()
		{
			return HyperChem.RmsGradient();
		}

		#endregion

		#region Central Calculation Methods

		/// <summary>Executes a molecular mechanics calculation.</summary>
		public void Perform (MolecularMechanicsCalculation calculation)
		{
			switch (calculation)
			{
				case MolecularMechanicsCalculation.TotalEnergy:
					// Results are discarded; callers read values through the specific methods.
					CalcEnergy();
					break;

				case MolecularMechanicsCalculation.InterMolecularEnergy:
					throw new NotImplementedException("HyperChemMolecularMechanics.Perform.InterMolecularEnergy");

				case MolecularMechanicsCalculation.LigandTargetEnergy:
					throw new NotImplementedException("HyperChemMolecularMechanics.Perform.LigandTargetEnergy");

				case MolecularMechanicsCalculation.SinglePoint:
					CalcSinglePoint();
					break;

				case MolecularMechanicsCalculation.Default:
					CalcSinglePoint();
					break;

				case MolecularMechanicsCalculation.None:
					break;
			}
		}

		#endregion

		#region Cartesian Coordinate Methods

		/// <summary>
		/// Copies all atom Cartesian coordinates of the current molecular system into a double array 
		/// and returns the array.
		/// </summary>
		public double[] GetCartesianCoordinates()
		{
			// The buffer size comes from the model's system, so it assumes HyperChem holds the
			// same atoms in the same order.
			int size = molecularModel.MolecularSystem.CountCartesianCoordinates;
			double[] xyz = new double[size];

			HyperChem.GetMolecularSystemCoordinates(xyz, size);

			return xyz;
		}

		/// <summary>
		/// Sets the Cartesian coordinates of all atoms in the current molecular
		/// system from the specified array of Cartesian coordinates.
		/// </summary>
		/// <param name="xyz">
		/// The array of Cartesian coordinates array that will be copied
		/// into the molecular system.
		/// </param>
		public void SetCartesianCoordinates(double[] xyz)
		{
			HyperChem.SetMolecularSystemCoordinates(xyz, xyz.Length);
		}

		#endregion

		#region Fields

		MolecularModel molecularModel = null;

		#endregion
	}
}

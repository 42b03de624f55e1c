using System;
using System.ComponentModel;

namespace Chemistry
{
	/// <summary>
	/// Minimizes the energy of a force field over the coordinates of its movable atoms, and reports
	/// the progress of the run.
	/// </summary>
	public abstract class EnergyMinimizer
	{
		private ForceField forceField = null;
		private int maxIterations = 1000;
		private int energyOutputFrequency = 10;
		private int iterations = 0;
		private int numberOfSinglePoints = 0;
		private double currentEnergy = 0.0;
		private double rmsGradient = 0.0;
		private bool isConverged = false;
		private bool aborted = false;

		protected EnergyMinimizer(ForceField forceField)
		{
			if (forceField == null)
				throw new ArgumentNullException("forceField");

			this.forceField = forceField;
		}

		protected ForceField ForceField
		{
			get { return forceField; }
		}

		[Category("General")]
		[Description("The name of the minimization method.")]
		public abstract string Name { get; }

		[Category("Parameters")]
		[Description("The maximum number of minimization cycles.")]
		public int MaxIterations
		{
			get { return maxIterations; }
			set { maxIterations = value; }
		}

		[Category("Parameters")]
		[Description("The number of cycles between two displays of the energy.")]
		public int EnergyOutputFrequency
		{
			get { return energyOutputFrequency; }
			set { energyOutputFrequency = value; }
		}

		[Category("Results")]
		[Description("The number of cycles done since the minimization started.")]
		public int Iterations
		{
			get { return iterations; }
			protected set { iterations = value; }
		}

		[Category("Results")]
		[Description("The number of energy evaluations done since the minimization started.")]
		public int NumberOfSinglePoints
		{
			get { return numberOfSinglePoints; }
			protected set { numberOfSinglePoints = value; }
		}

		[Category("Results")]
		[Description("The energy in kcal/mol at the current coordinates.")]
		public double CurrentEnergy
		{
			get { return currentEnergy; }
			protected set { currentEnergy = value; }
		}

		[Category("Results")]
		[Description("The RMS gradient in kcal/(mol Å) of the movable atoms at the current coordinates.")]
		public double RmsGradient
		{
			get { return rmsGradient; }
			protected set { rmsGradient = value; }
		}

		[Category("Results")]
		[Description("Indicates whether the RMS gradient fell below the convergence limit.")]
		public bool IsConverged
		{
			get { return isConverged; }
			protected set { isConverged = value; }
		}

		[Category("Results")]
		[Description("Indicates whether the minimization stopped because no lower or no defined energy could be found.")]
		public bool Aborted
		{
			get { return aborted; }
			protected set { aborted = value; }
		}

		/// <summary>
		/// Resets the counters and flags of a run.
		/// </summary>
		public virtual void Setup()
		{
			iterations = 0;
			numberOfSinglePoints = 0;
			isConverged = false;
			aborted = false;
		}

		/// <summary>
		/// Runs at most the given number of cycles, starting afresh unless resume is set and a run
		/// was started before.
		/// </summary>
		/// <returns>True, if the minimum is found.</returns>
		public abstract bool Minimize(int cycles, bool resume);
	}
}

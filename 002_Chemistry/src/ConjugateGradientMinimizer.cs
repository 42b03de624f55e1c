using System;

namespace Chemistry
{
	/// <summary>
	/// Minimizes the energy by Polak-Ribière conjugate gradients, with a backtracking line search
	/// along each search direction.
	/// </summary>
	public class ConjugateGradientMinimizer : EnergyMinimizer
	{
		/// <summary>
		/// The RMS gradient in kcal/(mol Å) below which the minimum counts as found.
		/// </summary>
		private const double RmsGradientLimit = 0.1;
		/// <summary>
		/// The largest move of one atom in Å for the first trial of a line search.
		/// </summary>
		private const double MaxTrialMove = 0.3;
		private const int MaxLineSearchSteps = 20;

		private AtomVector atoms = null;
		private Gradient gradient = new Gradient();
		private Gradient previousGradient = new Gradient();
		private Gradient searchDirection = new Gradient();
		private bool isSteepestDescent = true;
		private double lastStep = 0.0;
		private bool started = false;

		public ConjugateGradientMinimizer(ForceField forceField) : base(forceField)
		{
		}

		public override string Name
		{
			get { return "Conjugate Gradient (Polak-Ribiere)"; }
		}

		public override void Setup()
		{
			base.Setup();
			lastStep = 0.0;
			started = false;
		}

		public override bool Minimize(int cycles, bool resume)
		{
			if (!resume || !started)
				Start();

			for (int i = 0; i < cycles && !IsConverged && !Aborted && Iterations < MaxIterations; i++)
				Iterate();

			return IsConverged;
		}

		private void Start()
		{
			Setup();
			started = true;
			atoms = ForceField.MovableAtoms;
			Evaluate();

			// An infinite or undefined energy (e.g. two atoms on one spot) gives no direction to go.
			if (double.IsNaN(CurrentEnergy) || double.IsInfinity(CurrentEnergy))
				Aborted = true;
			else
			{
				SetSteepestDescent();
				IsConverged = (atoms.Length == 0 || RmsGradient < RmsGradientLimit);
			}
		}

		/// <summary>
		/// One cycle: a line search along the search direction, then the next conjugate direction.
		/// </summary>
		private void Iterate()
		{
			double slope = searchDirection.GetDotProduct(gradient);
			if (slope >= 0.0)
			{
				SetSteepestDescent();
				slope = searchDirection.GetDotProduct(gradient);
			}

			double startEnergy = CurrentEnergy;
			double maxMove = 0.0;
			for (int i = 0; i < searchDirection.CountForces; i++)
				maxMove = Math.Max(maxMove, searchDirection[i].Length);

			double step = (lastStep > 0.0) ? 2.0 * lastStep : 1.0;
			if (step * maxMove > MaxTrialMove)
				step = MaxTrialMove / maxMove;

			atoms.StorePositions();
			bool accepted = false;
			for (int k = 0; k < MaxLineSearchSteps && !accepted; k++)
			{
				atoms.Move(searchDirection, step);
				ForceField.UpdateMolecularSystem();
				double energy = ForceField.CalcEnergy();
				NumberOfSinglePoints++;

				// Armijo condition: the energy must drop by a share of what the slope promises.
				if (energy <= startEnergy + 1e-4 * step * slope)
					accepted = true;
				else
				{
					// The minimum of the parabola through E(0), E'(0) and E(step), kept within
					// [0.1, 0.5] of the step; an undefined energy halves the step.
					double quadraticStep = -slope * step * step / (2.0 * (energy - startEnergy - slope * step));
					step = (quadraticStep > 0.1 * step && quadraticStep < 0.5 * step) ? quadraticStep : 0.5 * step;
				}
			}

			if (!accepted)
			{
				atoms.RestorePositions();
				Evaluate();
				// A failed conjugate direction is retried downhill; a failed downhill search ends the run.
				if (isSteepestDescent)
					Aborted = true;
				else
					SetSteepestDescent();
				return;
			}

			lastStep = step;
			previousGradient.Set(gradient);
			Evaluate();
			Iterations++;

			double beta = (gradient.GetDotProduct(gradient) - gradient.GetDotProduct(previousGradient)) /
				previousGradient.GetDotProduct(previousGradient);
			searchDirection.SetSearchDirection(gradient, Math.Max(0.0, beta));
			isSteepestDescent = !(beta > 0.0);

			IsConverged = RmsGradient < RmsGradientLimit;
		}

		/// <summary>
		/// Calculates the energy and the gradient at the current coordinates.
		/// </summary>
		private void Evaluate()
		{
			ForceField.UpdateMolecularSystem();
			CurrentEnergy = ForceField.CalcSinglePoint();
			NumberOfSinglePoints++;
			gradient.SetForces(atoms);
			RmsGradient = (atoms.Length > 0) ? gradient.Rms : 0.0;
		}

		private void SetSteepestDescent()
		{
			searchDirection.Set(gradient);
			searchDirection.Invert();
			isSteepestDescent = true;
		}
	}
}

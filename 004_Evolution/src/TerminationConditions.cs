using System;

namespace Evolution
{
	/// <summary>
	/// It determines the conditions for termination of an evolution process
	/// </summary>
	/// <remarks>
	/// The condition is chacked once when the process ends the last generation. If the <see cref="IsTrue"/> property is <c>true</c>, then the evolution process ends.<para/>
	/// Termination condition can be disabled by setting the <see cref="Enabled"/> property to <c>false</c>.<para/>
	/// A termination condition is derived from the <see cref="EvolutionElement"/> to provide a cross-platform, multi-threaded support.
	/// </remarks>
	public abstract class TerminationCondition : EvolutionElement
	{
		/// <summary>
		/// The flag to determine whether the termination condition is true.
		/// </summary>
		private bool isTrue = false;
		/// <summary>
		/// Denotes if the termination condition is enabled.
		/// </summary>
		/// <remarks>
		/// If the termination condition is disabled (i.e. the property is set to <c>false</c>), then the condition is not checked and the evolution process can be terminated only by some other means (so prevent unexpected evolution end).
		/// </remarks>
		private bool enabled = true;

		/// <summary>
		/// Default contructor
		/// </summary>
		protected TerminationCondition() { }

		/// <summary>
		/// Copy constructor
		/// </summary>
		/// <param name="toCopy">A termination condition to copy from</param>
		protected TerminationCondition(TerminationCondition toCopy)
			: base(toCopy)
		{
			// The clone keeps the current result, so it reports the same IsTrue until its next
			// Check or Initialize.
			isTrue = toCopy.isTrue;
			enabled = toCopy.enabled;
		}

		/// <summary>
		/// It is called automatically when a new evolution process is started
		/// </summary>
		/// <remarks>
		/// The method sets all the internal parameters of an evolution process to its initial values.<para/>
		/// It is overriden in child classed to do the specific initialization.
		/// </remarks>
		public virtual void Initialize()
		{
			// This clears a result left over from a previous run so that a new run does not stop
			// at its first check.
			isTrue = false;
		}

		/// <summary>
		/// Determines whether the termination condition will be checked.
		/// </summary>
		/// <remarks>
		/// If the termination condition is disabled (i.e. the property is set to <c>false</c>), then the condition is not checked and the evolution process can be terminated only by some other means (so prevent unexpected evolution end).
		/// </remarks>
		[System.ComponentModel.Description("Determines whether the termination condition will be checked.")]
		[System.ComponentModel.Category("Termination")]
		public bool Enabled
		{
			get { return enabled; }
			set { enabled = value; }
		}

		/// <summary>
		/// It checks if the termination condition was fulfilled in the last evolution cycle
		/// </summary>
		/// <value>If the value is <c>true</c>, the evolution process will be terminated</value>
		[System.ComponentModel.Browsable(false)]
		public bool IsTrue
		{
			get { return isTrue; }
		}

		/// <summary>
		/// It checks if the termination condition is fulfilled
		/// </summary>
		public virtual void Check()
		{
			// A disabled condition always reports false and DoCheck is never called, so subclasses
			// that track state between checks stop updating it while disabled.
			isTrue = enabled ? DoCheck() : false;
		}

		///<summary>
		/// The method checks the termination condition and returns a boolean value if the condition is true
		/// </summary>
		/// <remarks>It is not supposed to be called directly by the user application since it is called within the <see cref="Check"/> method.</remarks>
		public abstract bool DoCheck();

	}

	/// <summary>
	/// It terminates when specified evolution time is achieved
	/// </summary>
	public class TerminationByTime : TerminationCondition
	{
		/// <summary>
		/// A time moment (expressed in number of evolutionary cycles) when to terminate the evolution process
		/// </summary>
		private int terminationTime = 200;

		/// <summary>
		/// Default constructor
		/// </summary>
		public TerminationByTime() { }

		/// <summary>
		/// Copy constructor
		/// </summary>
		/// <param name="toCopy">An object to copy from</param>
		private TerminationByTime(TerminationByTime toCopy)
			: base(toCopy)
		{
			terminationTime = toCopy.TerminationTime;
		}

		/// <summary>
		/// It clones the termination condition
		/// </summary>
		/// <returns>A clone of the object</returns>
		public override EvolutionObject Clone()
		{
			return new TerminationByTime(this);
		}

		/// <summary>
		/// The name of the termination condition
		/// </summary>
		[System.ComponentModel.Category("General")]
		[System.ComponentModel.Description("The name of the termination condition.")]
		public override string Name
		{
			get { return "Termination by time Δt"; }
		}

		/// <summary>
		/// A time moment (expressed in number of evolutionary cycles) when to terminate the evolution process
		/// </summary>
		[System.ComponentModel.Description("The time Δt (number of evolutionary cycles) when to terminate.")]
		[System.ComponentModel.Category("Termination")]
		public int TerminationTime
		{
			get { return terminationTime; }
			set
			{
				// Zero is allowed and makes the condition true at the first check, because the
				// process time is never below zero there.
				if (value < 0)
					throw new System.ArgumentOutOfRangeException("TerminationTime", value, "The termination time of an evolutionary process must satisfy condition: t ≥ 0");
				terminationTime = value;
			}
		}

		/// <summary>
		/// It checks whether the evolution should terminate according to termination time
		/// </summary>
		/// <returns>
		/// <c>true</c> if <see cref="TerminationTime"/> ≤ <see cref="EvolutionProcess.Time"/>; otherwise <c>false</c>
		/// </returns>
		public override bool DoCheck()
		{
			// Without an attached process this condition never fires.
			return EvolutionProcess != null ? terminationTime <= EvolutionProcess.Time : false;
		}
	}

	/// <summary>
	/// It terminates when specified best fitness change is achieved during a specified time.
	/// </summary>
	public class TerminationByFitness : TerminationCondition
	{

		/// <summary>
		/// A time interval during which the fitness change is checked
		/// </summary>
		private int deltaTime = 1;
		/// <summary>
		/// The best fitness change during the time interval
		/// </summary>
		private double deltaFitness = 0;
		/// <summary>
		/// It holds the time moment when was the last termination condition fitness change checked
		/// </summary>
		private int prevTime = 0;
		/// <summary>
		/// It holds the best fitness when was the last termination condition fitness change checked
		/// </summary>
		private double prevFitness = 0;

		/// <summary>
		/// Default constructor
		/// </summary>
		public TerminationByFitness() { }

		/// <summary>
		/// Copy constructor
		/// </summary>
		/// <param name="toCopy">An object to copy from</param>
		private TerminationByFitness(TerminationByFitness toCopy)
			: base(toCopy)
		{
			// Only the settings are copied; the clone's tracking time and fitness start at 0, the
			// same as after Initialize.
			deltaTime = toCopy.deltaTime;
			deltaFitness = toCopy.deltaFitness;
		}

		/// <summary>
		/// It clones the termination condition
		/// </summary>
		/// <returns>A clone of the object</returns>
		public override EvolutionObject Clone()
		{
			return new TerminationByFitness(this);
		}

		/// <summary>
		///  It is called automatically when a new evolution process is started
		/// </summary>
		/// <remarks>
		/// The method sets all the internal parameters of an evolution process (genetic algorithm) to its initial values.<para/>
		/// </remarks>
		public override void Initialize()
		{
			base.Initialize();
			// This resets the tracking so that the first interval of a new run counts from
			// generation 0 and not from the end of the previous run.
			prevTime = 0;
			prevFitness = 0;
		}

		/// <summary>
		/// The name of the termination condition
		/// </summary>
		[System.ComponentModel.Category("General")]
		[System.ComponentModel.Description("The name of the termination condition.")]
		public override string Name
		{
			get { return "Termination by change of fitness Δf/Δt"; }
		}

		/// <summary>
		/// A time interval between two consequent fitness change checkings (expressed in number of evolutionary cycles)
		/// </summary>
		/// <value>Must be positive integer</value>
		[System.ComponentModel.Category("Termination")]
		[System.ComponentModel.Description("The time interval Δt (number of evolutionary cycles) when to check the change of fitness Δf.")]
		public int DeltaTime
		{
			get { return deltaTime; }
			set
			{
				// Zero is rejected; the interval must cover at least one generation.
				if (value < 1)
					throw new System.ArgumentOutOfRangeException("DeltaTime", value, "The time spane must satisfy condition: dt > 0");
				deltaTime = value;
			}
		}

		/// <summary>
		/// A minimum change of the best fitness (against the previous value) to be nondecreasingly reached during a time span
		/// </summary>
		/// <value>Must be non-negative floating-point value</value>
		[System.ComponentModel.Category("Termination")]
		[System.ComponentModel.Description("The change of fitness Δf that must occur during the time interval Δt.")]
		public double DeltaFitness
		{
			get { return deltaFitness; }
			set
			{
				// Only negative values are rejected; zero is accepted even though the strict
				// comparison then never terminates.
				if (value < 0)
					throw new System.ArgumentOutOfRangeException("DeltaFitness", value, "The change of fitness must satisfy condition: df ≥ 0");
				deltaFitness = value;
			}
		}

		/// <summary>
		/// It determines whether the maximum fitness change condition is true
		/// </summary>
		/// <value>Default value is <c>false</c></value>
		public override bool DoCheck()
		{
			bool isTrue = true;
			if (EvolutionProcess != null)
			{
				// zkratka
				if (EvolutionProcess.Time == 1)
					prevFitness = GetBestFitness();

				// provedeme kontrolu rozsahu generaci
				int span = checked(EvolutionProcess.Time - prevTime);

				// The check fires only when exactly DeltaTime generations have passed since the
				// last one. For example, with DeltaTime 5 it runs at times 5, 10, 15, and so on,
				// and the first comparison is against the fitness recorded at time 1.
				if (span == deltaTime)
				{
					// podchycena zmena o spravnem delta rozsahu
					double fit = Math.Abs(prevFitness - GetBestFitness());
					// The baseline moves only at interval boundaries, so each comparison spans a
					// whole interval rather than a single generation.
					prevFitness = GetBestFitness();
					prevTime = EvolutionProcess.Time;
					// The comparison is strict, so with DeltaFitness 0 this is never true. For
					// example, a previous best of 10.00, a current best of 10.02 and DeltaFitness
					// 0.05 give 0.02 < 0.05, so the run terminates.
					isTrue = fit < deltaFitness;
				}
				else
					isTrue = false;
			}

			return isTrue;
		}

		/// <summary>
		/// It returns the current best fitness of an evolution process based on its type (maximization or minimization)
		/// </summary>
		/// <returns>It returns the best fitness of the current population</returns>
		private double GetBestFitness()
		{
			// Any optimization type other than the two handled below leaves the best fitness at 0.
			double bestFitness = 0;
			// take evolution process as GA and get best fitness
			GeneticAlgorithm ga = EvolutionProcess as GeneticAlgorithm;
			// This requires the process to be a GeneticAlgorithm; otherwise the cast yields null
			// and this dereference throws.
			switch (ga.Population.Species.OptimizationType)
			{
				case OptimizationType.Maximization:
					// Raw fitness is used so that fitness mapping and scaling do not affect the
					// measured change.
					bestFitness = ga.Population.GetMaxFitness(FitnessType.Raw);
					break;
				case OptimizationType.Minimization:
					bestFitness = ga.Population.GetMinFitness(FitnessType.Raw);
					break;
			}

			return bestFitness;
		}
	}
}

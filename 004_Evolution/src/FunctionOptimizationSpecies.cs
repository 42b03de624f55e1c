namespace Evolution
{
	/// <summary>
	/// FunctionOptimizationSpecies.
	/// </summary>
	public class FunctionOptimizationSpecies : Species
	{

		public FunctionOptimizationSpecies()
		{
            OptimizationType = OptimizationType.Maximization;

            Genome genomePrototype = new Genome();

			for (int i = 0; i < 16; ++i)
			{
				genomePrototype.AddGenomeElement(2);
				genomePrototype.AddGene(1);
			}

			GenomePrototype = genomePrototype;
		}

		private FunctionOptimizationSpecies(FunctionOptimizationSpecies toCopy) : base(toCopy)
		{
		}

		public override EvolutionObject Clone()
		{
			return new FunctionOptimizationSpecies(this);
		}

		public override string Name
		{
			get
			{
				return "Function optimization";
			}
		}

		public override double CalcFitness(Individual individual)
		{
			double min = -10.0;
			double max = 10.0;

			double x = ToDouble(individual, min, max);

			return CalcFunctionValue(x);
		}
		
		static private double CalcFunctionValue(double x)
		{
            return x * -1 * x;
		}
		
		public override double CalcDistance(Individual individualA, Individual individualB)
		{
            return base.CalcDistance(individualA, individualB);
		}

		static private double ToDouble(Individual individual, double min, double max)
		{
			double value = 0.0;
			
			long basis = 1;
			long entireValue = 0;
			long entireRange = 0;

			for (int i = 0; i < individual.Genome.CountGenomeElements; ++i)
			{
				// Each element in state 2 sets bit i, so element 0 is the lowest bit; entireRange
				// ends as all ones, which is 65535 for 16 elements.
				if (individual.Genome.GetGenomeElementState(i) == 2)
				{
					entireValue |= (basis << i);
				}
				entireRange = (entireRange << 1) + 1;
			}
			
			// For example, only element 0 set gives -10 + 20 * 1/65535 ≈ -9.9997; all elements set
			// give 10 and a fitness of -100; an empty genome gives 0/0, which is NaN.
			value = min + (max - min) * ((double)entireValue / entireRange);
			
			return value;
		}
	}
}

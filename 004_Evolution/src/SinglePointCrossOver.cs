/*
 * Single point crossover: one cut index is chosen, and every genome element from 0 up to and
 * including that index is exchanged between the two individuals, so the prefix moves and the tail
 * stays. At gene level the cut lands on the last element of a randomly chosen gene, so only whole
 * genes move.
 */
using System.ComponentModel;

namespace Evolution
{
    /// <summary>
    /// Summary description for SinglePointCrossOver.
    /// </summary>
    public sealed class SinglePointCrossOver : CrossOver
    {
        public SinglePointCrossOver() 
			: base(RecombinatorType.SinglePointCrossOver)
        {
        }

		private SinglePointCrossOver(SinglePointCrossOver toCopy)
			: base(toCopy)
		{
		}
		
		public override EvolutionObject Clone() 
		{
			return new SinglePointCrossOver(this);
		}

        /// <summary>
        /// The name of the recombination operator.
        /// </summary>
        [
        Category("General"),
        Description("The name of the recombination operator.")
        ]
        public override string Name {get {return "Single point crossing over";}}

        protected override void Operate(Individual individualA, Individual individualB)
        {
            if (null == individualA) throw new System.ArgumentNullException("individualA");
            if (null == individualB) throw new System.ArgumentNullException("individualB");

            if (this.CanOperate) 
            {
                int length     = individualA.Genome.CountGenomeElements;
                int geneCount  = individualA.Genome.CountGenes;
                // The value -1 stands for no cut; if OperationLevel matches none of the cases
                // below, the swap loop runs zero times.
                int swapUntilIndex = -1;

                switch (this.OperationLevel)
                {
                    case GeneticLevel.GenomeElement:
                        swapUntilIndex = EvolutionRandom.Next(length);
                        break;
                    
                    case GeneticLevel.Gene:
                        // Example: with genes ending at elements 2, 5 and 9, drawing gene 1 puts
                        // the cut at 5, so elements 0 to 5 are swapped.
                        swapUntilIndex = individualA.Genome.GetGeneEndPos(EvolutionRandom.Next(geneCount));
                        break;

					case GeneticLevel.Genome:
						swapUntilIndex = EvolutionRandom.Next(length);
						break;
                }
                
                
                // The bound is inclusive, so a cut at 0 still swaps element 0.
                for (int i = 0; i <= swapUntilIndex; i++) 
                {
                    int swapA = individualA.Genome.GetGenomeElementState(i);
                    int swapB = individualB.Genome.GetGenomeElementState(i);

                    individualA.Genome.SetGenomeElementState(i, swapB);
                    individualB.Genome.SetGenomeElementState(i, swapA);
                }
            }
        }
    }
}

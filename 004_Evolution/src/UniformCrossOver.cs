/*
 * Uniform crossover: each position is swapped between the two genomes on its own coin flip, so
 * each element, or each whole gene at gene level, ends up in either individual independently.
 * CrossOver.Recombine calls Operate for each pair, and both genomes change in place.
 */
using System.ComponentModel;

namespace Evolution
{
    public sealed class UniformCrossOver : CrossOver
    {
        public UniformCrossOver() 
			: base(RecombinatorType.UniformCrossOver)
        {
        }
		
		private UniformCrossOver(UniformCrossOver toCopy)
			: base(toCopy)
		{
		}

		public override EvolutionObject Clone() 
		{
			return new UniformCrossOver(this);
		}
		

		/// <summary>
        /// The name of the recombination operator.
        /// </summary>
        [
        Category("General"),
        Description("The name of the recombination operator.")
        ]
        public override string Name {get {return "Uniform crossing over";}}

        protected override void Operate(Individual individualA, Individual individualB)
        {
            if (null == individualA) throw new System.ArgumentNullException("individualA");
            if (null == individualB) throw new System.ArgumentNullException("individualB");

            // When CanOperate is false, both genomes are left unchanged.
            if (this.CanOperate) 
            {
                IGenome genA = individualA.Genome;
                IGenome genB = individualB.Genome;

                switch (this.OperationLevel)
                {
					case GeneticLevel.GenomeElement:
					case GeneticLevel.Genome:
					{
						int length    = genA.CountGenomeElements;

                        // Each element gets its own NextCoin, so with 8 elements anywhere from
                        // none to all 8 may be swapped.
                        for (int i = 0; i < length; i++) 
                        {
							if (EvolutionRandom.NextCoin())
							{
								int swapTmp = genA.GetGenomeElementState(i);
								genA.SetGenomeElementState(i, genB.GetGenomeElementState(i));
								genB.SetGenomeElementState(i, swapTmp);
							}
                        }
						break;
					}
						
					
					case GeneticLevel.Gene:
					{
						int geneCount = genA.CountGenes;

						for (int i = 0; i < geneCount; i++) 
						{
							if (EvolutionRandom.NextCoin())
							{
								// Gene bounds are read from genA only and are inclusive; the same
								// positions are swapped in genB, and the end position is read
								// again on each pass.
								int swap = genA.GetGeneStartPos(i);
								for (int j = swap; j <= genA.GetGeneEndPos(i); j++) 
								{
									int swapTmp = genA.GetGenomeElementState(j);
									genA.SetGenomeElementState(j, genB.GetGenomeElementState(j));
									genB.SetGenomeElementState(j, swapTmp);
								}
							}
						}
						break;
					}
				}				                  
            }
        }
    }
}

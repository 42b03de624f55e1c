/*
 * Crossover that exchanges one randomly chosen spot between two genomes. At element or genome
 * level that spot is a single element index; at gene level it is every element of one randomly
 * chosen gene. CrossOver.Recombine supplies each pair, and Operate changes both genomes in place.
 */
using System.ComponentModel;

namespace Evolution
{
    public sealed class SingleGeneCrossOver : CrossOver
    {
        public SingleGeneCrossOver() 
			: base(RecombinatorType.SingleGeneCrossOver)
        {
        }
		
		private SingleGeneCrossOver(SingleGeneCrossOver toCopy)
			: base(toCopy)
		{
		}

		public override EvolutionObject Clone() 
		{
			return new SingleGeneCrossOver(this);
		}
		

		/// <summary>
        /// The name of the recombination operator.
        /// </summary>
        [
        Category("General"),
        Description("The name of the recombination operator.")
        ]
        public override string Name {get {return "Single gene crossing over";}}

        protected override void Operate(Individual individualA, Individual individualB)
        {
            if (null == individualA) throw new System.ArgumentNullException("individualA");
            if (null == individualB) throw new System.ArgumentNullException("individualB");

            // When CanOperate is false, both genomes are returned unchanged.
            if (this.CanOperate) 
            {
                IGenome genA = individualA.Genome;
                IGenome genB = individualB.Genome;

                switch (this.OperationLevel)
                {
					case GeneticLevel.GenomeElement:
					case GeneticLevel.Genome:
					{
						// determine random position
						int randomPos = EvolutionRandom.Next(genA.CountGenomeElements);
						
						// make swap
						int swapTmp = genA.GetGenomeElementState(randomPos);
						genA.SetGenomeElementState(randomPos, genB.GetGenomeElementState(randomPos));
						genB.SetGenomeElementState(randomPos, swapTmp);
						break;
					}
					
					
					case GeneticLevel.Gene:
					{
						// determine random gene
						int randomGene = EvolutionRandom.Next(genA.CountGenes);
						
						// determine start and end position
						int from = genA.GetGeneStartPos(randomGene);
						// Gene bounds are read from genA and are inclusive; the same positions are
						// written in genB.
						int to   = genA.GetGeneEndPos(randomGene);

						// make swap
						for (int i = from; i <= to; i++) 
						{
							// Example: for a gene spanning elements 4 to 6, this loop swaps
							// elements 4, 5 and 6 between the genomes.
							int swapTmp = genA.GetGenomeElementState(i);
							genA.SetGenomeElementState(i, genB.GetGenomeElementState(i));
							genB.SetGenomeElementState(i, swapTmp);
						}
						break;
					}
				}				                  
            }
        }
    }
}

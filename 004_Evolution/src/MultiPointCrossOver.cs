/*
 * Multi-point crossover: the genome is cut into consecutive segments of random length, and each
 * segment is exchanged between the two individuals on its own coin flip. At element or genome
 * level a segment counts genome elements; at gene level it counts genes, and a chosen gene swaps
 * all of its elements. CrossOver.Recombine calls Operate for each pair it builds, and both genomes
 * change in place.
 */
using System.ComponentModel;

namespace Evolution
{
    public sealed class MultiPointCrossOver : CrossOver
    {
        public MultiPointCrossOver() 
			: base(RecombinatorType.MultiPointCrossOver)
        {
        }

		private MultiPointCrossOver(MultiPointCrossOver toCopy)
			: base(toCopy)
		{
		}
		
		public override EvolutionObject Clone() 
		{
			return new MultiPointCrossOver(this);
		}
		
        /// <summary>
        /// The name of the recombination operator.
        /// </summary>
        [
        Category("General"),
        Description("The name of the recombination operator.")
        ]
        public override string Name {get {return "Multiple point crossing over";}}

        protected override void Operate(Individual individualA, Individual individualB)
        {
            if (null == individualA) throw new System.ArgumentNullException("individualA");
            if (null == individualB) throw new System.ArgumentNullException("individualB");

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
                        int swapFrom  = 0;
                        int swapUntil = EvolutionRandom.Next(length);

                        // Segments are inclusive ranges from swapFrom to swapUntil. Example with
                        // length 10: a first draw of 3 gives segment 0 to 3; then 4 plus a draw of
                        // 2 gives 4 to 6; then 7 plus a draw of 5 is 12, which ends the loop, so
                        // elements 7 to 9 stay where they are.
                        while (swapUntil < length) 
                        {
                            if (EvolutionRandom.NextCoin())
                            {
                                for (int j = swapFrom; j <= swapUntil; j++) 
                                {
                                    int swapTmp = genA.GetGenomeElementState(j);
                                    genA.SetGenomeElementState(j, genB.GetGenomeElementState(j));
                                    genB.SetGenomeElementState(j, swapTmp);
                                }
                            }
                            
                            // The pre-increment moves the start just past the finished segment
                            // before the next draw is added, so segments never overlap, and a draw
                            // of 0 gives a one-element segment.
                            swapFrom = ++swapUntil;
							swapUntil += EvolutionRandom.Next(length);
                        }
						break;
					}

					case GeneticLevel.Gene:
					{
						int geneCount = genA.CountGenes;
						int swapFromGene  = 0;
						int swapUntilGene = EvolutionRandom.Next(geneCount);

						while (swapUntilGene < geneCount) 
						{
							if (EvolutionRandom.NextCoin())
							{
								for (int j = swapFromGene; j <= swapUntilGene; j++) 
								{
									// Gene bounds come from genA only, and the same element
									// positions are written in genB; the end position is read
									// again on each pass of the inner loop.
									int swap = genA.GetGeneStartPos(j);
									for (int k = swap; k <= genA.GetGeneEndPos(j); k++) 
									{
										int swapTmp = genA.GetGenomeElementState(k);
										genA.SetGenomeElementState(k, genB.GetGenomeElementState(k));
										genB.SetGenomeElementState(k, swapTmp);
									}
								}
							}
                            
							swapFromGene = ++swapUntilGene;
							swapUntilGene += EvolutionRandom.Next(geneCount);
						}
						break;
                    }
                }
            }
        }
    }
}

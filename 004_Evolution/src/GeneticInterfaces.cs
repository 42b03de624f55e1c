using System;
using System.Linq;

namespace Evolution
{
	///<summary>
	/// Denotes the type of fitness in a coevolution elements
	/// </summary>
    public enum FitnessType
    {
        // raw fitness as it comes from evaluation
        Raw,                
        // mapped fitness according to the fitness mapping method
        Mapped,              
        // fitness scaled in a roulette
        Final
    };
	
	/// <summary>
	/// It marks different genetic levels for reproduction mechanisms in a genetic algorithm (e.g. mutation, crossover, etc.)
	/// </summary>
	public enum GeneticLevel
	{
		/// <summary>
		/// Lowest-level, gene alleles can be changed/replaced during reproduction.
		/// </summary>
		GenomeElement,
		/// <summary>
		/// Middle-level, genes can be changed/replaced during reproduction.
		/// </summary>
		Gene,
		/// <summary>
		/// Highest-level, genomes can be changed/replaced during reproduction.
		/// </summary>
		Genome
	}
	
	/// <summary>
	/// It defines the common interface to provide encapsulation of genetic-level logic
	/// </summary>
	public interface IGenome
	{		
        /// <summary>
        /// It copies values from another object of the same type
        /// </summary>
        /// <param name="other">It must be of the same type</param>
        void CopyFrom(IGenome other);
		
		/// <summary>
		/// Copy-constructor, it returns a clone of the given object
		/// </summary>
		/// <returns>A clone with the same values</returns>
		IGenome CreateClone();
		
		/// <summary>
		/// The total number of genome elements
		/// </summary>
		int CountGenomeElements { get; }
		
		/// <summary>
		/// It returns a conservation constraint for the genome element
		/// </summary>
		/// <param name="index">An index of the genome element</param>
		/// <returns>It returns a value [0;1] where 0 means not conserved, 1 means fully conserved</returns>
		double GetGenomeElementConservation(int index);
		
		/// <summary>
		/// It returns a manifold identifier for the genome element
		/// </summary>
		/// <param name="index">An index of the genome element</param>
		/// <returns>It returns the manifold identifier, unconstrained has value 0, disjuncted crossover partners have different non-zero values</returns>
		int GetGenomeElementManifold(int index);	
		
		/// <summary>
		/// It returns a state of the genome element
		/// </summary>
		///<param name="index">An index of the genome element</param>
		/// <returns>It returns the state of the genome element (active has value 1, frozen (passive) has value 0)</returns>
		int GetGenomeElementState(int index);
		
		/// <summary>
		/// It returns a value of the genome element
		/// </summary>
		///<param name="index">An index of the genome element</param>
		/// <returns>It returns the value of the genome element which is a floating-point number (double)</returns>
		double GetGenomeElementValue(int index);
		
		///<summary>
		///It sets a conservation constraint for the genome element
		/// </summary>
		/// <param name="index">An index of the genome element</param>
		///<param name="value">It has value [0;1] where 0 means not conserved, 1 means fully conserved</param>
		void SetGenomeElementConservation(int index, double value);
		
		///<summary>
		///It sets a state of the genome element
		/// </summary>
		/// <param name="index">An index of the genome element</param>
		///<param name="state">It defines the state of the genome element (active = 1, frozen (passive) = 0)</param>
		void SetGenomeElementState(int index, int state);
		
		/// <summary>
		/// It sets a value of the genome element
		/// </summary>
		///<param name="index">An index of the genome element</param>
		/// <param name="value">It accepts the value of the genome element which is a floating-point number (double)</param>
		void SetGenomeElementValue(int index, double value);
		
		/// <summary>
		/// The total number of genes
		/// </summary>
		int CountGenes { get; }
		
		/// <summary>
		/// It returns a length of particular gene
		/// </summary>
		///<param name="index">Index of gene whose length is going to be returned</param>
		/// <returns>It returns the gene length</returns>
		int GetGeneLength(int index);
		
		/// <summary>
		/// It returns an end position of the gene
		/// </summary>
		///<param name="index">Index of gene whose end position is going to be returned</param>
		/// <returns>It return an index of the genome element for the gene end</returns>
		int GetGeneEndPos(int index);
		
		/// <summary>
		/// It returns a start position of the gene
		/// </summary>
		///<param name="index">Index of gene whose start position is going to be returned</param>
		/// <returns>It return an index of the genome element for the gene start</returns>
		int GetGeneStartPos(int index);
	}
}

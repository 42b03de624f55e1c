using System;
using System.Collections.Generic;

namespace Evolution
{
	/// <summary>
	/// A genome of discrete elements. Element i takes a state in 1..n(i), where n(i) is its number
	/// of states; its value is the state mapped linearly onto [0, 1]. Consecutive elements form
	/// the genes.
	/// </summary>
	public class Genome : IGenome
	{
		public Genome()
		{
		}

		/// <summary>
		/// Adds an element with the given number of states; it starts in state 1.
		/// </summary>
		public void AddGenomeElement(int countStates)
		{
			if (countStates < 1) throw new ArgumentOutOfRangeException("countStates", countStates, "The number of states of a genome element must satisfy condition: n ≥ 1");
			this.countStates.Add(countStates);
			this.states.Add(1);
			this.conservations.Add(0.0);
		}

		/// <summary>
		/// Adds a gene made of the next elements that no gene covers yet.
		/// </summary>
		public void AddGene(int length)
		{
			int start = this.CountGenes > 0 ? this.GetGeneEndPos(this.CountGenes - 1) + 1 : 0;
			if (length < 1 || start + length > this.CountGenomeElements) throw new ArgumentOutOfRangeException("length", length, "A gene must cover at least one of the genome elements not yet in a gene");
			this.geneStarts.Add(start);
			this.geneLengths.Add(length);
		}

		public void CopyFrom(IGenome other)
		{
			if (null == other) throw new ArgumentNullException("other");
			if (other.CountGenomeElements != this.CountGenomeElements) throw new ArgumentException("The genomes differ in their number of genome elements", "other");
			for (int i = 0; i < this.states.Count; i++)
			{
				this.states[i] = other.GetGenomeElementState(i);
				this.conservations[i] = other.GetGenomeElementConservation(i);
			}
		}

		public IGenome CreateClone()
		{
			Genome clone = new Genome();
			clone.countStates.AddRange(this.countStates);
			clone.states.AddRange(this.states);
			clone.conservations.AddRange(this.conservations);
			clone.geneStarts.AddRange(this.geneStarts);
			clone.geneLengths.AddRange(this.geneLengths);
			return clone;
		}

		public int CountGenomeElements {get {return this.states.Count;}}

		public double GetGenomeElementConservation(int index)
		{
			return this.conservations[index];
		}

		/// <summary>
		/// This genome has no crossover constraints, so every element lies in manifold 0.
		/// </summary>
		public int GetGenomeElementManifold(int index)
		{
			if (index < 0 || index >= this.states.Count) throw new ArgumentOutOfRangeException("index");
			return 0;
		}

		public int GetGenomeElementState(int index)
		{
			return this.states[index];
		}

		/// <summary>
		/// State 1 gives 0 and state n gives 1; an element with one state gives 0.
		/// </summary>
		public double GetGenomeElementValue(int index)
		{
			int n = this.countStates[index];
			return (n > 1) ? (double)(this.states[index] - 1) / (n - 1) : 0.0;
		}

		public void SetGenomeElementConservation(int index, double value)
		{
			if (value < 0.0 || value > 1.0) throw new ArgumentOutOfRangeException("value", value, "A conservation must satisfy condition: c e [0, 1]");
			this.conservations[index] = value;
		}

		public void SetGenomeElementState(int index, int state)
		{
			if (state < 1 || state > this.countStates[index]) throw new ArgumentOutOfRangeException("state", state, "The state of a genome element must satisfy condition: s e [1, n]");
			this.states[index] = state;
		}

		/// <summary>
		/// The range [0, 1] is cut into n equal parts, one per state; 1 itself gives state n.
		/// </summary>
		public void SetGenomeElementValue(int index, double value)
		{
			if (value < 0.0 || value > 1.0) throw new ArgumentOutOfRangeException("value", value, "The value of a genome element must satisfy condition: v e [0, 1]");
			int n = this.countStates[index];
			this.states[index] = Math.Min(1 + (int)(value * n), n);
		}

		public int CountGenes {get {return this.geneStarts.Count;}}

		public int GetGeneLength(int index)
		{
			return this.geneLengths[index];
		}

		public int GetGeneEndPos(int index)
		{
			return this.geneStarts[index] + this.geneLengths[index] - 1;
		}

		public int GetGeneStartPos(int index)
		{
			return this.geneStarts[index];
		}

		private List<int> countStates = new List<int>();
		private List<int> states = new List<int>();
		private List<double> conservations = new List<double>();
		private List<int> geneStarts = new List<int>();
		private List<int> geneLengths = new List<int>();
	}
}

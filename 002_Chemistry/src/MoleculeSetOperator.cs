/*
 * Groups molecules from several input lists by equality under Molecule.Compare and reports the
 * union or the intersection of those lists. Callers construct it, call Initialize, then call
 * DoNextCycle until it returns false. Each cycle files one molecule into a sorted map from a
 * representative molecule to its MoleculeSetInfo. ResultSet reads that map, Reset clears it for
 * another pass, and Close drops the inputs.
 */
using System;
using System.Collections.Generic;
using Base;

namespace Chemistry
{
	public class MoleculeSetOperator : IStructureProcessor, Base.IIterativeProcessor
	{
		private IList<IList<Molecule>> moleculeSets = null;
		private Base.SetOperation setOperation = SetOperation.Intersection;

		/// <summary>
		/// Each key is the first molecule seen for its equal group, and later equal molecules go
		/// into that key's info.
		/// </summary>
		private SortedList<Molecule, MoleculeSetInfo> moleculeBasicSet = null;

		// current cycle variables
		private int moleculeSetIndex = 0;
		/// <summary>
		/// These two indexes form a cursor to the next molecule: the input list index and the
		/// position within that list.
		/// </summary>
		private int moleculeIndex = 0;

		private int countCycles = 0;

		public MoleculeSetOperator(IList<IList<Molecule>> moleculeSets, Base.SetOperation setOperation): base()
		{
			this.moleculeSets = moleculeSets;
			this.setOperation = setOperation;
		}

		public bool IsInitialized
		{
			get { return (moleculeSets != null); }
		}

		public void Initialize()
		{
			int capacity = 0;
			for (int i = 0; i < moleculeSets.Count; i++)
				capacity += moleculeSets[i].Count;

			// The capacity is the total input count, which bounds the number of distinct keys;
			// with zero inputs the default-capacity constructor is used.
			moleculeBasicSet = ((capacity > 0) ? new SortedList<Molecule,MoleculeSetInfo>(capacity, new MoleculeComparer())
				: new SortedList<Molecule,MoleculeSetInfo>(new MoleculeComparer()) );
		}

		public void Reset()
		{
			if (this.IsInitialized)
			{
				moleculeBasicSet.Clear();

				moleculeSetIndex = 0;
				moleculeIndex = 0;

				countCycles = 0;
			}
		}

		public void Close()
		{
			if (this.IsInitialized)
			{
				// release resources
				moleculeSets = null;
				moleculeBasicSet = null;

				moleculeSetIndex = 0;
				moleculeIndex = 0;

				countCycles = 0;
			}
		}

		// IIterativeProcessor interface
		public int CountCycles
		{
			get { return countCycles; }
		}

		public double Progress
		{
			get { return CalcProgress(); }
		}

		public bool DoNextCycle()
		{
			bool result = false;

			if (this.IsInitialized)
			{
				if (moleculeSetIndex < moleculeSets.Count)
				{
					// Skips empty or finished lists, so lists of sizes 2, 0 and 1 yield three
					// cycles, in order.
					while (moleculeSetIndex < moleculeSets.Count && moleculeIndex >= moleculeSets[moleculeSetIndex].Count)
					{
						moleculeSetIndex++;
						moleculeIndex = 0;
					}

					if (moleculeSetIndex < moleculeSets.Count)
					{
						Molecule molecule = moleculeSets[moleculeSetIndex][moleculeIndex];

						MoleculeSetInfo setInfo = null;
						if (moleculeBasicSet.TryGetValue(molecule, out setInfo))
						{
							setInfo.AddInstanceToSet(moleculeSetIndex, molecule);
						}
						else
						{
							// The info is sized to the number of input sets, so its slot indexes
							// match moleculeSetIndex.
							setInfo = new MoleculeSetInfo(moleculeSets.Count);
							setInfo.AddInstanceToSet(moleculeSetIndex, molecule);
							moleculeBasicSet.Add(molecule, setInfo);
						}

						moleculeIndex++;
						countCycles++;

						result = true;
					}
				}
			}

			return result;
		}

		// specific methods for getting the result
		public IList<MoleculeSetInfo> ResultSet
		{
			get
			{
				List<MoleculeSetInfo> setInfos = new List<MoleculeSetInfo>();

				if (this.IsInitialized)
				{
					if (moleculeBasicSet.Count > 0)
					{
						setInfos.Capacity = moleculeBasicSet.Count;

						if (setOperation == SetOperation.Union)
						{
							foreach (KeyValuePair<Molecule,MoleculeSetInfo> pair in moleculeBasicSet)
								setInfos.Add(pair.Value);
						}

						// Intersection keeps only the groups found in every input set, and any
						// other operation value yields an empty list.
						if (setOperation == SetOperation.Intersection)
						{
							foreach (KeyValuePair<Molecule,MoleculeSetInfo> pair in moleculeBasicSet)
								if (pair.Value.AppearsInAllSets())
									setInfos.Add(pair.Value);
						}
					}
				}

				return setInfos;
			}
		}

		// private methods
		private double CalcProgress()
		{
			int countMolecules = 0;
			for (int i = 0; i < moleculeSets.Count; i++)
				countMolecules += moleculeSets[i].Count;

			// Gives the fraction of all input molecules processed so far, for example 3 of 12
			// gives 0.25.
			return (double)countCycles / countMolecules;
		}
	}
}

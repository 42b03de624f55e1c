/*
 * Defines a yes/no test on a molecule and a composite that combines several such tests with
 * logical AND.
 */
using System;
using System.Collections.Generic;
using static Chemistry.PeriodicTable;

namespace Chemistry
{
	public abstract class ChemicalFilter
	{
		protected ChemicalFilter()
		{
		}

		public abstract bool CanPass(Molecule molecule);
	}

	public class CompositeChemicalFilter : ChemicalFilter
	{
		List<ChemicalFilter> chemicalFilters = new List<ChemicalFilter>();

		public CompositeChemicalFilter()
		{
		}

		public int CountFilters
		{
			get { return chemicalFilters.Count; }
		}

		public void Add(ChemicalFilter chemicalFilter)
		{
			if (chemicalFilter == null) throw new ArgumentNullException("chemicalFilter");
			chemicalFilters.Add(chemicalFilter);
		}

		public override bool CanPass(Molecule molecule)
		{
			// Starts true, so an empty composite passes every molecule; the loop stops at the
			// first filter that rejects, and later filters are not evaluated.
			bool canPass = true;
			for (int i = 0; i < chemicalFilters.Count; i++)
			{
				canPass &= chemicalFilters[i].CanPass(molecule);
				if (!canPass)
				{
					break ;
				}
			}

			return canPass;
		}
	}
}

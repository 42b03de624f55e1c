/*
 * Niche selection: Initialize gathers the protected individuals of a population into a list, and
 * Select returns one of them at random by reference. The copy constructor copies the references,
 * so copies share the same individual objects.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Evolution
{
	/// <summary>
	/// Summary description for NicheSelector.
	/// </summary>
	public class UniformNicheSelector : Selector
	{
		public UniformNicheSelector() 
			: base(SelectorType.UniformNicheSelection)
		{
		}

		private UniformNicheSelector(UniformNicheSelector toCopy)
			: base(toCopy)
		{
            foreach (Individual i in toCopy.niches) this.niches.Add(i);
        }

		public override EvolutionObject Clone() 
		{
			return new UniformNicheSelector(this);
		}

        [
        Category("General"),
        Description("The name of the selection operator.")
        ]
        public override string Name {get {return "Uniform niche selection";}}

 
		public override void Initialize(Population newPopulation)
		{
			if (null == newPopulation) throw new ArgumentNullException("newPopulation");

            // Clearing first means a second Initialize replaces the niches instead of adding to
            // them.
            this.niches.Clear();

            for (int i = 0; i < newPopulation.Size; i++)
            {
                Individual ind = newPopulation[i];
                if (ind.IsProtected) this.niches.Add(ind);
            }
		}


		public override Individual Select() 
		{
			if (this.CanOperate) 
			{
				// Only individuals that were protected at the last Initialize call can be
				// returned.
				int idx = EvolutionRandom.Next(niches.Count);
				return this.niches[idx];
			}
			
			return null;
		}

        private List<Individual> niches = new List<Individual>(Population.DefaultSize);
    }
}

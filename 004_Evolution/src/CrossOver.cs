using System.ComponentModel;

namespace Evolution
{
	/// <summary>
	/// Summary description for CrossOver.
	/// </summary>
	public abstract class CrossOver : Recombinator
	{
        protected abstract void Operate(Individual individualA, Individual individualB);

        private PairBuilder pairBuilder = new RandomPairBuilder();

        protected CrossOver(RecombinatorType recombinatorType)
            : base(recombinatorType)
        {
        }

        protected CrossOver(CrossOver toCopy)
			: base(toCopy)
		{	
			if (null == toCopy) throw new System.ArgumentNullException("toCopy");
            // The pair builder is shared by reference with the source, not cloned, so both
            // operators build pairs into the same object.
            this.pairBuilder = toCopy.pairBuilder;
        }


		/// <summary>
		/// The strategy used to build pairs of individuals.
		/// </summary>
		/// <exception cref="T:ArgumentNullException">
		/// <P>If you try to set this property to a zero reference.</P>
		/// </exception>
        [Browsable(false)]
       	public PairBuilder PairBuilder 
		{
			get {return this.pairBuilder;}
			set
			{
				// The setter refuses null, but the field is still checked in Recombine.
				if (null == value) throw new System.ArgumentNullException("PairBuider");
                this.pairBuilder = value;
			}
		}

        public override void Recombine(Population population)
        {
            if (null == this.pairBuilder) throw new System.InvalidOperationException("CrossOver.Recombine: No strategy for building pairs of individuals specified");
            // Pairs are rebuilt from the population on every call, and each pair is changed in
            // place by Operate.
            this.pairBuilder.BuildPairs(population);

            for (int i = 0; i < this.pairBuilder.CountPairs; i++)
            {
                Pair p = this.pairBuilder[i];
                this.Operate(p.IndividualA, p.IndividualB);
            }
        }
    }
}

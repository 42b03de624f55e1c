/*
 * Base for recombination operators: it keeps a RecombinatorType that is set at construction and
 * carried over by the copy constructor, and it leaves Recombine to subclasses such as CrossOver,
 * which pairs the individuals of a population and applies Operate to each pair.
 */
using System.ComponentModel;

namespace Evolution
{    
	/// <summary>
	/// Summary description for Recombinator.
	/// </summary>
    public abstract class Recombinator : GeneticOperator
    {
        protected Recombinator(RecombinatorType recombinatorType)
        {
            this.recombinatorType = recombinatorType;
        }

        protected Recombinator(Recombinator toCopy)
			: base(toCopy)
		{
			if (null == toCopy) throw new System.ArgumentNullException("toCopy");
			this.recombinatorType = toCopy.recombinatorType;
		}

        public abstract void Recombine(Population population);
        
		/// <summary>
		/// This is a parameter cluster. 
		/// </summary>
        [Browsable(false)]
        public RecombinatorType RecombinatorType {get {return this.recombinatorType;}}

		public static RecombinatorType GetRecombinatorType(Recombinator recombinator)
		{
			// A null recombinator maps to RecombinatorType.None instead of throwing.
			return null == recombinator ? RecombinatorType.None : recombinator.RecombinatorType;
		}

        private RecombinatorType recombinatorType = RecombinatorType.None;
    }
}

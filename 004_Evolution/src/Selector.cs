/*
 * Base for selection schemes: each keeps a SelectorType that is set at construction. In the shown
 * subclasses, Select reads the population or niches stored by Initialize, so Initialize must run
 * first; NonOverlappedPopulation copies the parent when Select returns null.
 */
using System.ComponentModel;

namespace Evolution
{
	/// <summary>
	/// Summary description for Selector.
	/// </summary>
	public abstract class Selector : ProbabilisticOperator
	{
        protected Selector(SelectorType selectorType)
        {
            this.selectorType = selectorType;
        }

		protected Selector(Selector toCopy)
			: base(toCopy)
		{	
			if (null == toCopy) throw new System.ArgumentNullException("toCopy");
            this.selectorType = toCopy.selectorType;
        }


		#region Abstract methods

		public abstract void Initialize(Population newPopulation);

		public abstract Individual Select();

		#endregion
		
		[Browsable(false)]
		public SelectorType SelectorType {get {return this.selectorType;}}

		public static SelectorType GetSelectorType(Selector selector)
		{
			// A null selector maps to SelectorType.None instead of throwing.
			return null == selector ? SelectorType.None : selector.SelectorType;
		}

		
		private SelectorType selectorType = SelectorType.None;
	}
}

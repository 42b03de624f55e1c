using System;
using System.ComponentModel;
using Base;

namespace Evolution
{
	public abstract class EvolutionElement : EvolutionObject
	{
		protected EvolutionElement()
		{
		}

		/// <summary>
		/// Initializes a new instance of this class
		/// </summary>
		/// <param name="toCopy"></param>
		protected EvolutionElement(EvolutionElement toCopy)
			: base(toCopy)
		{
			if (toCopy == null)
			{
				throw new ArgumentNullException("toCopy");
			}

			// A copy shares the same process reference rather than cloning it.
			this.evolutionProcess = toCopy.evolutionProcess;
		}
		
		/// <summary>
		/// Gets or sets the evolution process this element belongs to
		/// </summary>
		[Browsable(false)]
		public EvolutionProcess EvolutionProcess
		{
			set
			{
				this.evolutionProcess = value;
			}
			get
			{
				return this.evolutionProcess;
			}
		}

		/// <summary>
		/// Represents a strong reference
		/// </summary>
		private EvolutionProcess evolutionProcess = null;
	}
}

using System;
using System.ComponentModel;

namespace Evolution
{
	/// <summary>
	/// Description of classic generational model.
	/// </summary>
	public class NonOverlappedPopulation : Population
	{
		public NonOverlappedPopulation()
		{
		}

		private NonOverlappedPopulation(NonOverlappedPopulation toCopy) 
			: base(toCopy)
		{
			this.idxBuffer = new int[toCopy.idxBuffer.Length];

			for (int i = 0; i < toCopy.idxBuffer.Length-1; i++)
				this.idxBuffer[i] = toCopy.idxBuffer[i];
		}

		
		/// <summary>
		/// Clone this population.
		/// </summary>
		/// <returns>
		/// <para>A copy of this population.</para>
		/// </returns>
		public override EvolutionObject Clone() 
		{
			return new NonOverlappedPopulation(this);
		}
		
		
		/// <summary>
		/// The name of this population.
		/// </summary>
		[
		Category("General"),
		Description("The name of the population.")
		]
		public override string Name {get {return "Non overlapped population";}}
		
		
		/// <summary>
		/// This methods builds the new generation of the given population by using
		/// the genetic operators installed.
		/// </summary>
		public override void BuildNextGeneration(Selector selector)
		{
			// Without a selector this throws rather than copying parents unchanged.
			if (null == selector) throw new InvalidOperationException("NonOverlappedGeneration.BuildNextGeneration: No selection scheme specified");
			Individuals currentGen = this.GenerationCurrent;
			// GenerationNew is fetched before idxBuffer is sized, and its getter resizes the
			// buffer to the current count.
			Individuals newGen     = this.GenerationNew;

            // if we have more individuals, enlarge the idxBuffer
            if (this.idxBuffer.Length < currentGen.Count) 
            {
                this.idxBuffer = null;
                this.idxBuffer = new int[currentGen.Count];
            }

            int protectedCount = 0; // indicates the number of individuals we have to protect
			for (int i = 0; i < currentGen.Count; i++)
			{
#region PROCREATION
                Individual parent    = currentGen[i];
                // Protected parents are not selected over. Their indices are collected and they
                // are moved across afterwards.
                if (!parent.IsProtected) 
                {
                    Individual child     = newGen[i];
					Individual offspring = selector.Select();
                    // A selector returns null when it declines to operate. The parent at the same
                    // position is then carried over unchanged.
                    if (null != offspring) 
					{
						child.CopyFrom(offspring);
					}
					else
					{
						child.CopyFrom(parent);
					}
                    child.IsProtected = false;
                }
                else
                {
                    this.idxBuffer[protectedCount] = i;
                    protectedCount++;
                }
#endregion
			}
            
            // copy the protected individuals into the new generation
            for (int i = 0; i < protectedCount; i++) 
            {
                Individual parent = currentGen[this.idxBuffer[i]];
                Individual child  = newGen.Replace(parent, idxBuffer[i]);
                currentGen.Replace(child, this.idxBuffer[i]);
            }

			// From here on the offspring are the current generation and the parents sit in the
			// buffer.
			this.MakeGenerationNewTheCurrent();
		}


        private int[] idxBuffer = new int[Population.DefaultSize];
	}
}

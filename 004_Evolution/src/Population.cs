namespace Evolution
{
    using System;
    using System.ComponentModel;

    /// <summary>
    /// Summary description for Population.
    /// </summary>
    public abstract class Population : EvolutionObject
    {
        public event EventHandler SizeChanged;
        public const int DefaultSize = 200;

        protected Population() 
        {
        }

        /// <summary>
        /// Initializes a new instance of the <B>Population</B> class.
        /// </summary>
        /// <param name="toCopy">The source of the copy.</param>
        /// <exception cref="T:System.ArgumentNullException">
        /// <P>Argument <I>toCopy</I> must not be equal to zero (Nothing if Visual Basic).</P>
        /// </exception>
		/// <remarks>
		/// <P>This copy constructor copies any values of the source that are stored as members.</P>
		/// <P><B>ATTENTION:</B> It does not replace references by clones.</P> 
		/// </remarks>
        protected Population(Population toCopy) : base(toCopy)
        {
            if (null == toCopy) throw new ArgumentNullException("toCopy");

            // Species is cloned through EvolutionObject.Clone, and each individual of both buffers
            // is cloned, so the copy owns its own individuals. The permanent niches are not
            // copied.
            this.species = EvolutionObject.Clone(toCopy.species) as Species;
            
            // This assumes the source's generation buffer holds at least Size entries. The Size
            // setter and CreateIndividuals keep both buffers the same length.
            for (int i = 0; i < toCopy.Size; i++)
            {
                this.individuals.Add(toCopy.individuals[i].Clone() as Individual);
				this.generationBuffer.Add(toCopy.generationBuffer[i].Clone() as Individual);
            }
            
            // Three slots per statistic, indexed by the numeric value of FitnessType. Slot 2 is
            // what the selectors read as the final fitness.
            for (int i = 0; i < 3; i++)
            {
                this.totalFitness[i] = toCopy.totalFitness[i];
                this.minFitness[i]   = toCopy.minFitness[i];
                this.maxFitness[i]   = toCopy.maxFitness[i];
                this.meanFitness[i]  = toCopy.meanFitness[i];
            }
        }

        /// <summary>
        /// This method builds the next generation of this population.
        /// </summary>
        /// <param name="selector">The selection scheme used to choose the offsprings.</param>
        public abstract void BuildNextGeneration(Selector selector);

        /// <summary>
        /// This operator returns the individual with the given index.
        /// </summary>
        /// <param name="index">The index of the requested individual.</param>
        /// <returns>
        /// <P>The individual of the current population that has the given index.</P>
        /// </returns>
        public Individual this[int index]
        {
            get {return this.individuals[index];}
        }

        
        /// <summary>
        /// This property returns the number of individuals covered by this population.
        /// </summary>
        /// <exception cref="T:System.ArgumentOutOfRangeException">
        /// <P>If you try to set this property to a value smaller than zero.</P>
        /// </exception>
        /// <remarks>
        /// <P>This is a browsable property.</P>
        /// </remarks>
        [
        Category("Individuals"),
        Description("The number of individuals building the population.")
        ]
        public int Size
        {
            get
            {
                return this.individuals.Count;
            }

            set
            {
                // Zero is allowed and empties both buffers.
                if (value < 0) throw new ArgumentOutOfRangeException("Size", value, "The size of a population must satisfy condition: s ≥ 0");

                // Both buffers are resized together, so index i is valid in the current generation
                // and the buffer alike. SizeChanged fires only when the count really changes.
                if (value != this.individuals.Count)
                {
                    this.EnsureSize(this.individuals, value);
                    this.EnsureSize(this.generationBuffer, value);
                    if (null != SizeChanged) SizeChanged(this, new EventArgs());
                }
            }
        }

        private void EnsureSize(Individuals theIndividuals, int size)
        {
            // New individuals can only come from the species, so resizing before Species is set
            // throws, even when shrinking.
            if (null == this.species)
            {
                throw new InvalidOperationException("Population.EnsureSize: No species specified");
            }
            
            int curSize = theIndividuals.Count;
            int dif = size - curSize;

            if (dif > 0)
            {
                // Added individuals are initialized at once. CreateIndividuals, by contrast, adds
                // them uninitialized.
                for (int i = 0; i < dif; i++)
                {
                    Individual newInd = this.species.CreateIndividual();
                    newInd.Initialize();
                    theIndividuals.Add(newInd);
                }
            }

            if (dif < 0)
            {
                dif *= -1;
                // Shrinking drops individuals from the end, so the lower indices keep their
                // individuals.
                for (int i = 0; i < dif; i++)
                {
                    theIndividuals.Delete(theIndividuals.Count - 1);
                }
            }
        }

        /// <summary>
        /// Summary description for Species.
        /// </summary>
        /// <exception cref="T:System.ArgumentNullException">
        /// <P>If you try to set this property to a zero reference.</P>
        /// </exception>
        /// <remarks>
        /// <para>This property will be used during the creation of individuals for this
        /// population.</para>
        /// 
        /// <para>This is not a browsable property.</para>
        /// </remarks>
        [Browsable(false)]
        public Species Species 
        {
            get {return this.species;}
            set 
            {
                if (null == value) throw new ArgumentNullException("Species");
                this.species = value;
                // Setting a species registers this population with it and then replaces every
                // individual. Any existing individuals and their state are lost.
                this.species.Add(this);
                this.CreateIndividuals();
            }
        }

        /// <summary>
        /// This methods creates individuals for each individual covered by this
        /// population.
        /// </summary>
        public void CreateIndividuals()
        {
            int size = this.individuals.Count;
            // An empty population is filled to DefaultSize (200). Otherwise the current count is
            // kept, for example 50 stays 50.
            if (0 == size) size = DefaultSize;
            this.individuals.Clear();
            this.generationBuffer.Clear();

            for (int i = 0; i < size; i++)
            {
                this.individuals.Add(this.species.CreateIndividual());
                this.generationBuffer.Add(this.species.CreateIndividual());
            }
        }

        /// <summary>
        /// This methods initializes the current population with randomly generated 
        /// individuals.
        /// </summary>
        public void Initialize()
        {
            // Initializing clears the protected flag on every individual, so niches marked earlier
            // no longer survive BuildNextGeneration.
            for (int i = 0; i < this.individuals.Count; i++)
            {
                Individual ind = this.individuals[i];
                ind.Initialize();
                ind.IsProtected = false;
            }

            // The species sees the individuals only after each one has been initialized.
            this.species.Initialize(this.individuals);
        }

        
        /// <summary>
        /// This property returns the current generation, containing the individuals
        /// of the parent's generation.
        /// </summary>
        [Browsable(false)]
        protected Individuals GenerationCurrent {get {return this.individuals;}}

        /// <summary>
        /// This property returns the generation buffer in which the offsprings are
        /// saved.
        /// </summary>
        [Browsable(false)]
        protected Individuals GenerationNew 
        {
            get
            {
                // The buffer is resized to match the current generation before it is handed out,
                // so subclasses can index it in step with GenerationCurrent.
                this.EnsureSize(this.generationBuffer, this.individuals.Count);
                return this.generationBuffer;
            }
        }

        /// <summary>
        /// This methods switches the individual buffers.
        /// </summary>
        protected void MakeGenerationNewTheCurrent()
        {
            // Only the references are swapped and nothing is copied. The old parents become the
            // buffer that the next generation overwrites.
            Individuals swap = this.individuals;
            this.individuals = this.generationBuffer;
            this.generationBuffer = swap;
        }

        /// <summary>
        /// Calcuates max, min, average, and total fitness of the current children
        /// population.
        /// </summary>
        public void CalcStatistics()
        {
            int i;
            for (i = 0; i < 3; i++) 
            {
                this.totalFitness[i] = 0.0;
                this.meanFitness[i]  = 0.0;
                // Max starts at MinValue and min at MaxValue, so the first individual sets both.
                // With an empty population these sentinels remain, and total and mean stay 0.
                this.maxFitness[i]   = double.MinValue;
                this.minFitness[i]   = double.MaxValue;
            }

            int size = this.individuals.Count;
            
            for (i = 0; i < size; i++) 
            {
                Individual ind = this.individuals[i];
                this.totalFitness[Fitness.Raw] += ind.Fitness[Fitness.Raw];
                this.totalFitness[Fitness.Mapped] += ind.Fitness[Fitness.Mapped];
                this.totalFitness[Fitness.Final] += ind.Fitness[Fitness.Final];

                // The mean is summed as fitness divided by size per individual. For fitnesses 2, 4
                // and 6 that gives 2/3 + 4/3 + 6/3 = 4. The division never runs when size is 0.
                this.meanFitness[Fitness.Raw]  += ind.Fitness[Fitness.Raw] / size;
                this.meanFitness[Fitness.Mapped]  += ind.Fitness[Fitness.Mapped] / size;
                this.meanFitness[Fitness.Final]  += ind.Fitness[Fitness.Final] / size;

                if (ind.Fitness[Fitness.Raw] > this.maxFitness[Fitness.Raw]) this.maxFitness[Fitness.Raw] = ind.Fitness[Fitness.Raw];
                if (ind.Fitness[Fitness.Mapped] > this.maxFitness[Fitness.Mapped]) this.maxFitness[Fitness.Mapped] = ind.Fitness[Fitness.Mapped];
                if (ind.Fitness[Fitness.Final] > this.maxFitness[Fitness.Final]) this.maxFitness[Fitness.Final] = ind.Fitness[Fitness.Final];

                if (ind.Fitness[Fitness.Raw] < this.minFitness[Fitness.Raw]) this.minFitness[Fitness.Raw] = ind.Fitness[Fitness.Raw];
                if (ind.Fitness[Fitness.Mapped] < this.minFitness[Fitness.Mapped]) this.minFitness[Fitness.Mapped] = ind.Fitness[Fitness.Mapped];
                if (ind.Fitness[Fitness.Final] < this.minFitness[Fitness.Final]) this.minFitness[Fitness.Final] = ind.Fitness[Fitness.Final];
            }    
        }

        public double GetIndividualFitness(int index, FitnessType fitnessType)
        {
            return this.individuals[index].Fitness[(int)fitnessType];
        }

        public double GetMaxFitness(FitnessType fitnessType)
        {
            return this.maxFitness[(int)fitnessType];
        }

        public double GetMinFitness(FitnessType fitnessType)
        {
            return this.minFitness[(int)fitnessType];
        }

        public double GetMeanFitness(FitnessType fitnessType)
        {
            return this.meanFitness[(int)fitnessType];
        }

        public double GetTotalFitness(FitnessType fitnessType)
        {
            return this.totalFitness[(int)fitnessType];
        }

        /// <summary>
        /// The individuals are sorted according to the givenfitness type.
        /// </summary>
        /// <param name="fitnessType">The fitness type the individuals shall be
        /// sorted by.</param>
        public void Sort(FitnessType fitnessType)
        {
            // The sort reorders only the current generation. The buffer and any index kept by a
            // caller are not adjusted.
            this.individuals.Sort(fitnessType);
        }

        
        /// <summary>
        /// This property returns the number of permanent niches.
        /// </summary>
        /// <remarks>
        /// <para>This is not a browsable property.</para>
        /// </remarks>
        [Browsable(false)]
        public int CountPermanentNiches
        {
            get {return this.permanentNiches.Count;}
        }

        public void ClearPermanentNiches()
        {
            this.permanentNiches.Clear();
        }

        public Individual GetPermanentNiche(int index)
        {
            return this.permanentNiches[index];
        }

        /// <summary>
        /// Adds a copy of the given individual to the permanent niches.
        /// </summary>
        /// <param name="individual">The individual to keep as a niche.</param>
        /// <exception cref="T:System.ArgumentNullException">
        /// <P>If argument <I>individual</I> is a zero reference.</P>
        /// </exception>
        public void MakeNiche(Individual individual)
        {
            if (null == individual) throw new ArgumentNullException("individual");
            // The niche stores a clone, so later changes to the individual do not alter it.
            this.permanentNiches.Add(individual.Clone() as Individual);
        }

        private Species species = null;
        private Individuals individuals = new Individuals();
        private Individuals generationBuffer = new Individuals();
        
        private double[] totalFitness = new double[3];
        private double[] minFitness = new double[3];
        private double[] maxFitness = new double[3];
        private double[] meanFitness = new double[3];

        private Individuals permanentNiches = new Individuals();
    }
}

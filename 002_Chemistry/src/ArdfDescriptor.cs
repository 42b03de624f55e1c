/*
 * Computes an atomic radial distribution function for a molecular system. For each sample distance
 * r it sums, over every unordered atom pair, exp(−B·(r − d)²) weighted by the product of a chosen
 * atomic property, then multiplies by the scaling factor s. Assigning MolecularSystem on the base
 * class runs Initialize, which captures the atom array with or without hydrogens. Calculate must
 * then fill the shared vX and vY vectors, which GetResult copies out. Most setters raise
 * PropertyChanged, but none of them recomputes results.
 */
using Mathematics;
using Space3D;
using System;

namespace Chemistry
{
	public class ArdfDescriptor : MolecularCalculator<double>
	{
		#region Types
		/// <summary>
		/// One precomputed pair entry holding both atoms and their distance, so the distance is
		/// reused for every sample instead of being recomputed.
		/// </summary>
		private struct AtomPair
		{
			internal Atom atomA;
			internal Atom atomB;
			internal double distance;
		}
		#endregion // Types

		#region Methods
		/// <summary>
		/// Lists each unordered pair once (i &lt; j), giving n·(n−1)/2 entries; for example, 4
		/// atoms give 6 pairs in order (0,1), (0,2), (0,3), (1,2), (1,3), (2,3). Returns null only
		/// for an empty array, while a single atom yields an empty pair array.
		/// </summary>
		private static AtomPair[] CreateAtomPairCache(Atom[] atoms)
		{
			AtomPair[] atomPairs = null;
			int atomCount = atoms.Length;
			if (atomCount > 0)
			{
				int atomPairCount = atomCount * (atomCount - 1) / 2;
				atomPairs = new AtomPair[atomPairCount];

				Atom atomA = null;
				Atom atomB = null;

				int k = 0;

				for (int i = 0; i < atomCount - 1; ++i)
				{
					atomA = atoms[i];

					for (int j = i + 1; j < atomCount; ++j)
					{
						atomB = atoms[j];

						atomPairs[k].atomA = atomA;
						atomPairs[k].atomB = atomB;
						atomPairs[k].distance = Vector3D.CalcDistance(atomA, atomB);

						++k;
					}
				}
			}

			return atomPairs;
		}

		public override IChemicalCalculator<double> CreateNew()
		{
			return new ArdfDescriptor();
		}

		#region Methods [public]
		/// <summary>
		/// Calculates the normalized atomic radial distribution function of a molecular system for the defined distances.
		/// </summary>
		public override void Calculate()
		{
            // atomVector is set only by Initialize, so this throws until MolecularSystem has been
            // assigned.
            if (atomVector == null)
                throw new System.InvalidOperationException("ArdfDescriptor.Calculate: Calculator is not initialized");

			// Ensure correct dimension of result vector
			EnsureVectorDimension(vX);
			// Both vectors are checked against Resolution before the loops below write indices 0
			// to Resolution − 1.
			EnsureVectorDimension(vY);

			// The cache is rebuilt on every call, so atom positions changed since the last call
			// are picked up.
			atomPairCache = CreateAtomPairCache(atomVector);
			double step, r;

			int k;
			// Two cases: 
			// a) Atom pair caching is feasible -> calculations are fast
			// b) Atom pair caching is not feasible: The atom array (atomVector) contains too many
			//	  items. Thus atom pairs cannot be arranged in memory -> calculations are slow, 
			//	  because the distance between the two atoms in each pair must be calculated separately
			if (atomPairCache != null)
			{
				// With the defaults rMin = 1, rMax = 11 and R = 100, step is 0.1 and r runs 1.0,
				// 1.1, …, 10.9. rMax itself is never sampled because k stops at R − 1.
				step = (maxDistance - minDistance) / resolution;

				for (k = 0; k < resolution; ++k)
				{
					r = minDistance + k * step;

					vX[k] = r;
					vY[k] = CalcArdfValue(atomPairCache, r);
				}
			}
			else
			{
				// Reached only when the cache is null, which happens for an empty atom array;
				// there every value comes out as 0.
				step = (maxDistance - minDistance) / resolution;

				for (k = 0; k < resolution; ++k)
				{
					r = minDistance + k * step;

					vX[k] = r;
					vY[k] = CalcArdfValue(atomVector, r);
				}
			}

			// Normalize the data in the vector
			if (normalize)
				NormalizeArdfVector(vY);
		}

		/// <summary>
		/// Returns the ARDF values for the define calculation resolution. 
		/// Call this method after calculation finished.
		/// </summary>
		public override void GetResult(Vector<double> x)
		{
			// Ensure correct dimension of result vector
			EnsureVectorDimension(x);

			// Only copies vY, so it returns whatever the last Calculate produced and recomputes
			// nothing.
			for (int i = 0; i < vY.Dimension; ++i)
				x[i] = vY[i];
		}

		/// <summary>
		/// Returns the r and ARDF values for the define calculation resolution. 
		/// Call this method after calculation finished.
		/// </summary>
		public override void GetResult(Vector<double> x, Vector<double> y)
		{
			// Ensure correct dimension of result vector
			EnsureVectorDimension(x);
			EnsureVectorDimension(y);

			for (int i = 0; i < vX.Dimension; ++i)
			{
				x[i] = vX[i];
				y[i] = vY[i];
			}
		}

		/// <summary>
		/// Calculates the current value of the normalized atomic radial distribution function.
		/// </summary>
		public double GetValue(double distance)
		{
			// Unlike Calculate, evaluates a single distance on demand through the uncached path.
			// It recomputes every pair distance on each call and ignores Normalize.
			if (MolecularSystem == null)
				throw new System.InvalidOperationException("ArdfDescriptor.GetValue: No molecular system was specified");

			return CalcArdfValue(atomVector, distance);
		}
		#endregion // Methods [public]

        #region Methods [private]
        /// <summary>
        /// Performs n·(n−1)/2 distance computations per call. Each pair adds exp(−B·shift²)·pA·pB.
        /// For example, with B = 100 a pair 0.1 Å from r contributes exp(−1) ≈ 0.37 of its weight,
        /// and a pair 0.3 Å away only exp(−9) ≈ 0.0001, so B sets how sharply the peaks fall off.
        /// </summary>
        private double CalcArdfValue(Atom[] atoms, double distance)
        {
            double result = 0.0;

            int atomCount = atoms.Length;
            for (int i = 0; i < atomCount - 1; ++i)
            {
                Atom atomA = atoms[i];

                for (int j = i + 1; j < atomCount; ++j)
                {
                    Atom atomB = atoms[j];

                    double realDistance = Vector3D.CalcDistance(atomA, atomB);
                    double shift = distance - realDistance;

                    double val = Math.Exp(-this.resolutionFactor * shift * shift);
                    double unitA = GetAtomicProperty(atomA);
                    double unitB = GetAtomicProperty(atomB);
                    val *= (unitA * unitB);

                    result += val;
                }
            }

            // The scaling factor multiplies the whole sum once, so it changes the height of the
            // curve but not its shape.
            result *= this.scalingFactor;

            return result;
        }

		/// <summary>
		/// Same sum as the atom-array overload, but reads distances from the cache; the two must
		/// stay in step for cached and uncached results to agree.
		/// </summary>
		private double CalcArdfValue(AtomPair[] atomPairs, double distance)
		{
			double result = 0.0;

			for (int i = 0; i < atomPairs.Length; ++i)
			{
				double shift = distance - atomPairs[i].distance;

				double val = Math.Exp(-this.resolutionFactor * shift * shift);
				double unitA = GetAtomicProperty(atomPairs[i].atomA);
				double unitB = GetAtomicProperty(atomPairs[i].atomB);
				val *= (unitA * unitB);

				result += val;
			}

			result *= this.scalingFactor;

			return result;
		}

		/// <summary>
		/// None and any unlisted value return 1.0, which makes the sum purely geometric.
		/// AtomicNumber uses the numeric value of the Element enum.
		/// </summary>
		private double GetAtomicProperty(Atom atom)
		{
			switch (atomicProperty)
			{
				case Chemistry.AtomicProperty.None:
					return 1.0;
				case Chemistry.AtomicProperty.AtomicNumber:
					return (int)atom.Element;
				case Chemistry.AtomicProperty.Charge:
					return atom.Charge;
				case Chemistry.AtomicProperty.ElectroNegativity:
					return ChemicalData.GetElectroNegativity(atom.Element);
				case Chemistry.AtomicProperty.Mass:
					return atom.Mass;
				case Chemistry.AtomicProperty.VanDerWaalsRadius:
					return atom.VanDerWaalsRadius;
				default:
					return 1.0;
			}
		}

		/// <summary>
		/// Scales the vector so its largest value becomes 1. Because max starts at 0, if no value
		/// is positive the division is by zero and yields NaN or infinities.
		/// </summary>
		private static void NormalizeArdfVector(Vector<double> ardfVector)
		{
			int dim = ardfVector.Dimension;

			double max = 0.0;
			for (int i = 0; i < dim; ++i)
				if (max < ardfVector[i])
					max = ardfVector[i];

			for (int i = 0; i < dim; ++i)
				ardfVector[i] = ardfVector[i] / max;
		}
		#endregion // Methods [private]
		#endregion // Methods

		#region Properties [protected]
		/// <summary>
		/// The base EnsureVectorDimension passes this as the required size of vX, vY and caller
		/// vectors, which ties all of them to Resolution.
		/// </summary>
		protected override int VectorDimension
		{
			get { return resolution; }
		}
		#endregion // Properties [protected]

        #region Properties [public]

		[System.ComponentModel.Category("Switches")] 
		[System.ComponentModel.Description("Indicates whether to include hydrogen atoms into calculations.")] 
		public bool IncludeHydrogens
		{
			// Read only by Initialize, so a change takes effect the next time MolecularSystem is
			// assigned; this setter raises no PropertyChanged.
			get	{ return includeHydrogens; }
			set	{ includeHydrogens = value; }
		}

		[System.ComponentModel.Browsable(false)]
		public override string LabelX
		{
			get { return "r[Å]"; }
		}

		[System.ComponentModel.Browsable(false)]
		public override string LabelY
		{
			get { return "D(r)"; }
		}

		[System.ComponentModel.Category("General")]
		[System.ComponentModel.Description("The name of the calculation.")]
		public override string Name
		{
			get { return "Atomic Radial Distribution Function (ARDF)"; }
		}

		public override ResultType[] GetResultTypes()
		{
			// Advertises both the sampled vector (GetResult(x)) and the r-to-value function
			// (GetResult(x, y)).
			return new ResultType[2]{ResultType.Vector, ResultType.Function};
		}

		[System.ComponentModel.Category("Parameters")]
		[System.ComponentModel.Description("The atomic property to include into ARDF calculations.")]
		public AtomicProperty AtomicProperty
		{
			get { return atomicProperty; }
			set
			{
				atomicProperty = value;
				OnPropertyChanged();
			}
		}

		[System.ComponentModel.Category("Parameters")]
		[System.ComponentModel.Description("The resolution of the ARDF calculation, i.e. the number R of distance " +
											 "values r for which to calculate ardf(r).")]
		public int Resolution
		{
			get { return resolution; }
			set
			{
				// Rejecting R < 1 keeps the step (rMax − rMin)/R from dividing by zero and
				// guarantees at least one sample.
				if (value < 1)
					throw new ArgumentOutOfRangeException("Resolution", "The resolution R of ARDF calculation " +
																		"must satisfy condition: R ≥ 1");
				resolution = value;
				OnPropertyChanged();
			}
		}

		[System.ComponentModel.Category("Parameters")]
		[System.ComponentModel.Description("The upper boundary of the calculation intervall r ϵ [rMin, rMax].")]
		public double MaxDistance
		{
			get { return maxDistance; }
			set
			{
				if (value < 0.0)
					throw new ArgumentOutOfRangeException("MaxDistance", "A distance must satisfy condition: r ≥ 0");

				// Each bound is checked against the other's current value, so the order of
				// assignment matters. Moving [1, 11] to [12, 20] fails if MinDistance = 12 is set
				// before MaxDistance = 20.
				if (value < this.minDistance)
					throw new ArgumentOutOfRangeException("MaxDistance",
						"The upper distance boundary must satisfy condition: rMax ≥ rMin");

				maxDistance = value;
				OnPropertyChanged();
			}
		}

		[System.ComponentModel.Category("Parameters")]
		[System.ComponentModel.Description("The lower boundary of the calculation intervall r ϵ [rMin, rMax].")]
		public double MinDistance
		{
			get { return minDistance; }
			set
			{
				if (value < 0.0)
					throw new ArgumentOutOfRangeException("MinDistance", "A distance must satisfy condition: r ≥ 0");

				if (value > this.maxDistance)
					throw new ArgumentOutOfRangeException("MinDistance",
						"The lower distance boundary must satisfy condition: rMin ≤ rMax");

				minDistance = value;
				OnPropertyChanged();
			}
		}

		[System.ComponentModel.Category("Parameters")]
		[System.ComponentModel.Description("The scaling factor of the ARDF function.")]
		public double ScalingFactor
		{
			get { return scalingFactor; }
			set
			{
				if (value < 0.0)
					throw new ArgumentOutOfRangeException("ScalingFactor", "The scaling factor must satisfy condition: s ≥ 0");

				scalingFactor = value;
				OnPropertyChanged();
			}
		}

		[System.ComponentModel.Category("Parameters")]
		[System.ComponentModel.Description("The resolution factor of the ARDF function.")]
		public double ResolutionFactor
		{
			get { return resolutionFactor; }
			set
			{
				// B must be strictly positive; at B = 0 every pair would weigh exp(0) = 1 whatever
				// its distance.
				if (value <= 0.0)
					throw new ArgumentOutOfRangeException("ResolutionFactor","The resolution factor must satisfy condition: B > 0");

				resolutionFactor = value;
				OnPropertyChanged();
			}
		}

		[System.ComponentModel.Category("Switches")]
		[System.ComponentModel.Description("Indicates whether to normalize calculation results.")]
		public bool Normalize
		{
			get { return normalize; }
			set
			{
				// Unlike the other parameter setters, raises PropertyChanged only when the value
				// actually changes.
				if (normalize != value)
				{
					normalize = value;
					OnPropertyChanged();
				}
			}
		}
		#endregion // Properties [public]

		#region Methods [public]
		/// <summary>
		/// Assigns fields directly, which bypasses setter validation and raises no PropertyChanged.
		/// The molecular system, atom array and results are not copied.
		/// </summary>
		public void CopySettingsFrom(ArdfDescriptor other)
		{
			if (other == null)
				throw new ArgumentNullException("other");

			resolution = other.resolution;
			resolutionFactor = other.resolutionFactor;
			maxDistance = other.maxDistance;
			minDistance = other.minDistance;
			scalingFactor = other.scalingFactor;
			normalize = other.normalize;
			atomicProperty = other.atomicProperty;
			includeHydrogens = other.includeHydrogens;
		}
		#endregion // Methods [public]

		#region Methods [protected override]
		protected override void Initialize()
		{
			// Cleared first so no atoms from a previous system survive this call.
			atomVector = null;

			if (MolecularSystem != null)
				atomVector = this.IncludeHydrogens ? MolecularSystem.GetAtoms() :
				                                     MolecularSystem.GetAtomsExcept(PeriodicTable.Element.H);
			else
                throw new InvalidOperationException("ArdfDescriptor.Initialize: No molecular system was specified");
		}
		#endregion // Methods [protected]

		#region Constructors [public]
		public ArdfDescriptor()
		{ 
		}
		#endregion // Constructors [public]

		#region Fields
		private int resolution = 100;			// Resolution R of calculation
		private double resolutionFactor = 100;	// Resolution factor B
		private double maxDistance = 11.0;		// Maximal distance rMax to consider
		private double minDistance = 1.0;		// Minimal distance rMin to consider
		private double scalingFactor = 0.1;		// Scaling factor s
		private bool normalize = false;			// Indicates whether to normalize calculation results

		private Atom[] atomVector = null;					// Atom vector, for faster access to atoms
		private AtomPair[] atomPairCache = null;			// Atom pair caches, for faster calculation

		private AtomicProperty atomicProperty = AtomicProperty.None;

		/// <summary>
		/// Sized for the default Resolution of 100; Calculate passes both vectors through
		/// EnsureVectorDimension for other resolutions.
		/// </summary>
		private Vector<double> vX = new Vector<double>(100);
		private Vector<double> vY = new Vector<double>(100);

		private bool includeHydrogens = false;
		#endregion // Fields
	} // class ArdfDescriptor
} // namespace Chemistry

/*
 * Collects, for each molecule of the molecular system, pairs of non-hydrogen atoms that lie far
 * apart through bonds and whose spatial distance falls inside a set range. Each pair is recorded
 * with an integer distance bin in a GeometricAtomPairStore, which merges repeated pairs into one
 * entry with a rising Multiplicity. Calculate must run before the store holds anything, and every
 * run clears what came before. Filled descriptors can be compared through a weighted overlap
 * score, merged into one descriptor that keeps pairs shared by all but one input, and written to
 * or read from a binary stream.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using Space3D;
using Mathematics;
using Evolution;
using Base;

namespace Chemistry
{
	public class GeometricAtomPairDescriptor : MolecularCalculator<double>
	{
		//
		// Gap store
		//
		GeometricAtomPairStore gapStore = new GeometricAtomPairStore();

		//
		// Protected parameters
		//
		int minBondDistance = 4;

		/// <summary>
		/// Lower edge of the accepted distance range and the origin of bin 0, in the same units as
		/// the atom coordinates.
		/// </summary>
		double minGapDistance = 3.5;

		/// <summary>
		/// Upper edge of the accepted range; a distance equal to it is still kept.
		/// </summary>
		double maxGapDistance = 15.0;

		/// <summary>
		/// Width of one distance bin; with the defaults, distances from 3.5 up to 4.25 fall in bin
		/// 0 and those from 4.25 up to 5.0 in bin 1.
		/// </summary>
		double distanceDelta = 0.75;

		#region Constructors and destructor

		public GeometricAtomPairDescriptor()
		{
		}

		#endregion

		#region MolecularChemicalCalculator<double> Members

		public override IChemicalCalculator<double> CreateNew()
		{
			return new GeometricAtomPairDescriptor();
		}

		[Description("The name of the descriptor.")]
		[Category("General")]
		public override string Name
		{
			get
			{
				return "Geometric Atom Pair Descriptor (GAP)";
			}
		}

		public override ResultType[] GetResultTypes()
		{
			return new ResultType[] {ResultType.Vector}; 
		}

		[Category("Parameters")]
		[Description("The minimum distance for a GAP.")]
		public double MinGapDistance
		{
			get
			{
				return this.minGapDistance;
			}
			set
			{
				if (value < 0.0)
					throw new ArgumentOutOfRangeException("MinGapDistance", "A distance must satisfy condition: d ≥ 0");

				// Min must stay below Max, so widening the range upward means setting
				// MaxGapDistance first: moving from 3.5..15 to 20..30 by setting Min to 20 first
				// throws, because 20 ≥ 15.
				if (value >= this.maxGapDistance)
					throw new ArgumentOutOfRangeException("MinGapDistance", "The minimum distance for a GAP must satisfy condition: dMin < dMax");

				this.minGapDistance = value;
			}
		}

		[Category("Parameters")]
		[Description("The maximum distance for a GAP.")]
		public double MaxGapDistance
		{
			get
			{
				return this.maxGapDistance;
			}
			set
			{
				if (value < 0.0)
					throw new ArgumentOutOfRangeException("MaxGapDistance", "A distance must satisfy condition: d ≥ 0");

				if (value <= this.minGapDistance)
					throw new ArgumentOutOfRangeException("MaxGapDistance", "The maximum distance for a GAP must satisfy condition: dMax > dMin");

				this.maxGapDistance = value;
			}
		}

		[Category("Parameters")]
		[Description("The distance increment that defines a distance bin.")]
		public double DistanceDelta
		{
			get
			{
				return this.distanceDelta;
			}
			set
			{
				if (value < 0.0)
					throw new ArgumentOutOfRangeException("DistanceDelta", "A distance must satisfy condition: d ≥ 0");

				this.distanceDelta = value;
			}
		}

		[Category("Parameters")]
		[Description("The minimum bond distance for a GAP.")]
		public int MinBondDistance
		{
			get
			{
				return this.minBondDistance;
			}
			set
			{
				if (value < 0)
					throw new ArgumentOutOfRangeException("MinBondDistance", "A bond distance must satisfy condition: l ≥ 0");

				this.minBondDistance = value;
			}
		}

		/// <summary>
		/// Writes the four fields directly, so the property checks do not run, and leaves the gap
		/// store and the molecular system as they were.
		/// </summary>
		public void CopySettingsFrom(GeometricAtomPairDescriptor other)
		{
			if (other == null)
				throw new ArgumentNullException("other");

			this.minBondDistance = other.minBondDistance;
			this.minGapDistance = other.minGapDistance;
			this.maxGapDistance = other.maxGapDistance;
			this.distanceDelta = other.distanceDelta;
		}

		#endregion

		#region MolecularCalculator<double> Members

		/// <summary>
		/// Requires a molecular system to be assigned and starts with an empty gap store.
		/// </summary>
		protected override void Initialize()
		{
			if (this.MolecularSystem == null)
				throw new InvalidOperationException("GeometricAtomPairDescriptor.Initialize: No molecular system was specified");

			this.Reset();
		}

		/// <summary>
		/// Every molecule's pairs go into the one shared store, so a pair found in two molecules
		/// becomes a single entry with Multiplicity 2. With no molecular system, the store is still
		/// cleared and stays empty.
		/// </summary>
		public override void Calculate()
		{
			// Reset the result
			//
			this.Reset();

			// Create the GAPs
			//
			if (this.MolecularSystem != null)
			{
				for (int i = 0; i < this.MolecularSystem.CountMolecules; ++i)
				{
					this.CreateGaps(this.MolecularSystem[i]);
				}
			}
		}

		public override void GetResult(Vector<double> x)
		{
			throw new NotImplementedException("GeometricAtomPairDescriptor.GetResult");
		}

		#endregion

		#region Private Methods

		// Resets this descriptor
		//
		private void Reset()
		{
			this.gapStore.Clear();
		}

		private void CreateGaps(Molecule molecule)
		{
			bool useExclusionSphere = true;

			if (useExclusionSphere)
			{
				int countAtoms = molecule.CountAtoms;

				// Because j starts at i + 1, each unordered atom pair is seen once, and a molecule
				// with fewer than two atoms yields nothing.
				for (int i = 0; i < countAtoms - 1; ++i)
				{
					Atom atomI = molecule.GetAtom(i);

					// We do not consider hydrogens
					//
					if (atomI.Element == PeriodicTable.Element.H)
						continue;

					Atom[] connectedAtoms = null;
					// Atoms returned here for atomI and minBondDistance are skipped as partners,
					// so bond-near neighbours never form a pair.
					connectedAtoms = Molecule.GetConnectedAtoms(atomI, this.minBondDistance, true);

					for (int j = i + 1; j < countAtoms; ++j)
					{
						Atom atomJ = molecule.GetAtom(j);

						// We do not consider hydrogens
						//
						if (atomJ.Element == PeriodicTable.Element.H)
							continue;

						if (Array.IndexOf(connectedAtoms, atomJ) < 0)
						{
							double distance = Space3D.Vector3D.CalcDistance(atomI, atomJ);

							// Both ends are inclusive, so distances of exactly 3.5 and exactly
							// 15.0 are accepted with the defaults.
							if (distance >= this.minGapDistance && distance <= this.maxGapDistance)
							{
								// The cast truncates toward zero. For example, a distance of 5.0
								// gives (5.0 − 3.5) / 0.75 = 2, so bin 2, and a distance of 15.0
								// gives 11.5 / 0.75 = 15.33, so bin 15.
								int distanceBin = (int)((distance - this.minGapDistance) / this.distanceDelta);
								// The store either adds a new entry or increments the Multiplicity
								// of the equal entry it already holds.
								this.gapStore.Add(atomI, atomJ, distanceBin);
							}
						}
					}
				}
			}
			else
			{
				int countAtoms = molecule.CountAtoms;

				for (int i = 0; i < countAtoms - 1; ++i)
				{
					Atom atomI = molecule.GetAtom(i);

					// We do not consider hydrogens
					//
					if (atomI.Element == PeriodicTable.Element.H)
						continue;
	
					for (int j = i + 1; j < countAtoms; ++j)
					{
						Atom atomJ = molecule.GetAtom(j);

						// We do not consider hydrogens
						//
						if (atomJ.Element == PeriodicTable.Element.H)
							continue;

						if (atomI.GetConnectivity(atomJ) != Atom.Connectivity.NonBonded)
							continue;

						double distance = Space3D.Vector3D.CalcDistance(atomI, atomJ);

						if (distance >= this.minGapDistance && distance <= this.maxGapDistance)
						{
							int distanceBin = (int)((distance - this.minGapDistance) / this.distanceDelta);
							this.gapStore.Add(atomI, atomJ, distanceBin);
						}
					}
				}
			}
		}

		#endregion

		#region Public Methods

		#region Pharmacophoric Descriptor

		private static void GetCommonGaps(GeometricAtomPairDescriptor a, GeometricAtomPairDescriptor b,
			List<Pair<GeometricAtomPair, GeometricAtomPair>> result)
		{
			// Walks every gap of a and pairs it with its match in b. The search in b tries both
			// hash orders, so a gap recorded with its atoms swapped still matches.
			for (int i = 0; i < a.gapStore.Count; ++i)
			{
				GeometricAtomPair gapA = a.gapStore[i];

				GeometricAtomPair foundGap = b.gapStore.Find(gapA);

				if (foundGap != null)
				{
					// Store the found gaps in the result set for merging
					//
					Pair<GeometricAtomPair, GeometricAtomPair> commonGaps =
						new Pair<GeometricAtomPair, GeometricAtomPair>(gapA, foundGap);

					result.Add(commonGaps);
				}
			}
		}

		/// <summary>
		/// The result is a new descriptor with default settings and no molecular system. Only its
		/// gap store is filled, with new GeometricAtomPair objects built from the inputs. An empty
		/// list produces an empty store.
		/// </summary>
		public static GeometricAtomPairDescriptor CreatePharmacophoricDescriptor(
			IList<GeometricAtomPairDescriptor> descriptors)
		{
			if (descriptors == null)
				throw new ArgumentNullException("descriptors");

			GeometricAtomPairDescriptor pharmacophoricDescriptor = new GeometricAtomPairDescriptor();

			bool useGapsInCommon = false;

			if (useGapsInCommon)
			{
				// This approach considers only the GAPs that are found 
				// in every descriptor provided by the user.
				//
				List<Pair<GeometricAtomPairDescriptor, GeometricAtomPairDescriptor>> allowedPairs =
					ListExt.CreatePairs<GeometricAtomPairDescriptor>(descriptors);

				// Iterate over all unique descriptor pairs
				//
				for (int i = 0; i < allowedPairs.Count; ++i)
				{
					// Get the current descriptor pair
					//
					Pair<GeometricAtomPairDescriptor, GeometricAtomPairDescriptor> currentPair = allowedPairs[i];

					// this will contain those gaps that are common in the two descriptors
					//
					List<Pair<GeometricAtomPair, GeometricAtomPair>> commonGaps =
						new List<Pair<GeometricAtomPair, GeometricAtomPair>>();

					// Find the gaps in common
					//
					GetCommonGaps(currentPair.ItemA, currentPair.ItemB, commonGaps);

					// Add all or update the found gaps
					//
					for (int j = 0; j < commonGaps.Count; ++j)
					{
						// For each pair of inputs, every common gap adds 1 to the Multiplicity of
						// the matching entry in the result, or creates that entry starting at 1.
						GeometricAtomPair addGap = pharmacophoricDescriptor.gapStore.Find(commonGaps[j].ItemA);

						if (addGap == null)
						{
							// Add the new gap to the pharmacophoric store
							//
							addGap = new GeometricAtomPair(commonGaps[j].ItemA);
							addGap.Multiplicity = 1;

							pharmacophoricDescriptor.gapStore.Add(addGap);
						}
						else
							addGap.Multiplicity += 1;
					}
				}
			}
			else
			{
				// This approach considers all the GAPs that are provided.
				//
				for (int i = 0; i < descriptors.Count; ++i)
				{
					// Get the current descriptor.
					//
					GeometricAtomPairDescriptor currentDescriptor = descriptors[i];

					// Each input gap either creates an entry at Multiplicity 1 or raises the
					// matching entry by 1. Entries below descriptors.Count − 1 are then removed.
					// With four inputs, a gap found in three is kept and a gap found in two is
					// dropped; with a single input the threshold is 0, so every gap survives.
					for (int j = 0; j < currentDescriptor.gapStore.Count; ++j)
					{
						GeometricAtomPair currentGap = pharmacophoricDescriptor.gapStore.Find(
							currentDescriptor.gapStore[j]);

						// Add all or update the found gaps
						//
						if (currentGap == null)
						{
							// Add the new gap to the pharmacophoric store
							//
							currentGap = new GeometricAtomPair(currentDescriptor.gapStore[j]);
							// The input gap's own multiplicity is discarded; here Multiplicity
							// counts how often the gap was met across the inputs.
							currentGap.Multiplicity = 1;

							pharmacophoricDescriptor.gapStore.Add(currentGap);
						}
						else
							currentGap.Multiplicity += 1;
					}
				}

				// Keep only those gaps occurring at least in all but one of
				// the descriptors.
				//
				pharmacophoricDescriptor.gapStore.RemoveGapsBelowMultiplicity(descriptors.Count - 1);
			}

			return pharmacophoricDescriptor;
		}

		/// <summary>
		/// Defined as 1 − CalcSimilarity, so for two stores with positive weights the value runs
		/// from 0 for a perfect match upward.
		/// </summary>
		public double CalcDistance(GeometricAtomPairDescriptor gapDescriptor)
		{
			return 1.0 - this.CalcSimilarity(gapDescriptor);
		}

		/// <summary>
		/// Adds up min(Multiplicity) × Weight over every matching pair of gaps, then divides twice
		/// that sum by the sum of both stores' Multiplicity × Weight totals. Example: this store
		/// holds one gap with Multiplicity 2 and the other store holds the same gap with
		/// Multiplicity 3, both with Weight 1. The sum is 2, the totals are 2 and 3, and the result
		/// is 2·2 / 5 = 0.8.
		/// </summary>
		public double CalcSimilarity(GeometricAtomPairDescriptor gapDescriptor)
		{
			if (gapDescriptor == null)
				throw new ArgumentNullException("gapDescriptor");

			double normalizedSimilarity = 0.0;

			// An empty store on this side always gives 0, whatever the other store holds.
			if (this.gapStore.Count > 0)
			{
				double thisSum = this.gapStore.SumWeights;
				double otherSum = gapDescriptor.gapStore.SumWeights;

				double sum = 0.0;

				for (int i = 0; i < this.gapStore.Count; ++i)
				{
					GeometricAtomPair current = this.gapStore[i];

					for (int j = 0; j < gapDescriptor.gapStore.Count; ++j)
					{
						GeometricAtomPair other = gapDescriptor.gapStore[j];

						// Compares every gap with every gap, so the cost grows with the product of
						// both store sizes.
						if (current.IsEqual(other))
						{
							// Only this descriptor's Weight is used, so the score can differ when
							// the two sides are swapped if their weights differ.
							double commonMultiplicity = Math.Min(current.Multiplicity, other.Multiplicity);
							commonMultiplicity *= current.Weight;
						
							sum += commonMultiplicity;
						}
					}
				}

				normalizedSimilarity = 2.0 * sum / (thisSum + otherSum);
			}

			return normalizedSimilarity;
		}

		#endregion

		#region Persistence

		/// <summary>
		/// Reads the store, then the three distances, in the order Save writes them. The molecular
		/// system is set to null, so a later Calculate just clears the loaded gaps.
		/// </summary>
		public void Load(BinaryReader stream)
		{
			this.MolecularSystem = null;
			this.gapStore.Load(stream);
			this.minGapDistance = stream.ReadDouble();
			this.maxGapDistance = stream.ReadDouble();
			this.distanceDelta = stream.ReadDouble();
		}

		/// <summary>
		/// The layout is the store's own data followed by the min distance, the max distance and
		/// the bin width; Load depends on this exact order.
		/// </summary>
		public void Save(BinaryWriter stream)
		{
			this.gapStore.Save(stream);
			stream.Write(this.minGapDistance);
			stream.Write(this.maxGapDistance);
			stream.Write(this.distanceDelta);
		}

		#endregion

		public void DebugOut(TextWriter outStream)
		{
			for (int i = 0; i < this.gapStore.Count; ++i)
			{
				GeometricAtomPair gap = this.gapStore[i];
				gap.DebugOut(outStream);
			}
		}

		/// <summary>
		/// Opens the file through StreamWriter, which creates or overwrites it, and closes it when
		/// the using block ends.
		/// </summary>
		public void DebugOut(string path)
		{
			using (StreamWriter sw = new StreamWriter(path))
			{
				this.DebugOut(sw);
			}
		}

		/// <summary>
		/// Adds the store's own GeometricAtomPair objects to the caller's list without clearing
		/// that list first.
		/// </summary>
		public void GetGeometricAtomPairs(IList<GeometricAtomPair> gaps)
		{
			if (gaps == null)
				throw new ArgumentNullException("gaps");

			for (int i = 0; i < this.gapStore.Count; ++i)
				gaps.Add(this.gapStore[i]);
		}

		#endregion
	}
}

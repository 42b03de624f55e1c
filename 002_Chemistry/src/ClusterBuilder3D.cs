namespace Chemistry
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Windows.Forms;

	using Base;
	using Mathematics;
	using Space3D;

	/// <summary>
	/// Implements certain iterative algorithm for a three-dimensional clustering with a given distance measure.
	/// </summary>
	public class ClusterBuilder3D : IStructureProcessor, IIterativeProcessor
	{
		private IList<Molecule> molecules = null;

		private List<MolecularSystem> clusters = new List<MolecularSystem>(100);

		private MolecularDistanceCalculator3D molecularDistanceCalculator = new MolecularDistanceCalculator3D();

		/// <summary>
		/// Stored in radians; the default is 30 degrees. The property below converts it only while
		/// the descriptor is Torsions.
		/// </summary>
		private double maxInClusterDistance = MathExt.ToRadians(30.0);

		private int countCycles = 0;

		/// <summary>
		/// A standard constructor for a new object implementing the algorithm for clustering.
		/// </summary>
		public ClusterBuilder3D() { }

		/// <summary>
		/// An array of clusters built by the algorithm.
		/// </summary>
		[Browsable(false)]
		public MolecularSystem[] Clusters
		{
			get { return clusters.ToArray(); }
		}

		#region Methods and properties that play role of parameters and means to construct clusters

		/// <summary>
		/// The metric specifying the higher dimensional (hyperdimensional) space in which the molecular structures can
		/// be located.
		/// </summary>
		[Category("Distance Calculation")]
		[Description("The metric to use for calculating a measure of distance.")]
		public Metric Metric
		{
			get { return molecularDistanceCalculator.Metric; }
			set { molecularDistanceCalculator.Metric = value; }
		}

		/// <summary>
		/// The quantitative descriptor of a three-dimensional molecular structure.
		/// </summary>
		[Category("Distance Calculation")]
		[Description("The descriptor of 3-dimensional molecular structure.")]
		public MolecularDescriptorType3D MolecularDescriptorType
		{
			get { return molecularDistanceCalculator.MolecularDescriptorType; }
			set {
				// Assigned only when the value actually changes.
				if (value != molecularDistanceCalculator.MolecularDescriptorType)
				{
					double distance = MaxInClusterDistance;
					molecularDistanceCalculator.MolecularDescriptorType = value;
					MaxInClusterDistance = distance;
				}
			}
		}

		/// <summary>
		/// The maximum structural distance a given molecular structure can have within a cluster. For the torsional
		/// distance calculations degrees must be provided.
		/// </summary>
		[Category("Distance Calculation")]
		[Description("The maximum structural distance allowed within a cluster. For torsional distance, degrees must " +
		"be provided.")]
		public double MaxInClusterDistance
		{
			// A value set while the descriptor is Torsions is stored in radians. If the descriptor
			// is changed afterwards, the stored number is converted so the visible value is kept.
			get { return (MolecularDescriptorType == MolecularDescriptorType3D.Torsions) ?
					MathExt.ToDegrees(maxInClusterDistance) : maxInClusterDistance; }
			set {
				if (value <= 0.0)
					throw new ArgumentOutOfRangeException("MaxInClusterDistance",
						"The value of structural distance must satisfy condition: d > 0");

				if (MolecularDescriptorType == MolecularDescriptorType3D.Torsions)
					maxInClusterDistance = MathExt.ToRadians(value);
				else maxInClusterDistance = value;
			}
		}

		#endregion

		#region IIterativeProcessor members

		/// <summary>
		/// Initializes the object for clustering a given set of compounds. Both the eclisped and staggered molecular
		/// structures should be provided in order to be able to compute the torsional distance coherently.
		/// </summary>
		/// <param name="moleculeSet">A set of compounds.</param>
		public void Initialize(IList<Molecule> moleculeSet)
		{
			if (moleculeSet == null)
				throw new ArgumentNullException("moleculeSet");

			molecules = moleculeSet;
			clusters.Clear();
			countCycles = 0;
			// Alignment moves atoms in the molecules the caller passed in; the list itself is
			// kept, not copied.
			AlignMolecules();
		}

		/// <summary>
		/// Normalized progress information is of the value from the interval [0, 1]. The upper bound of the interval
		/// indicates the full progress of the process, while the lower bound indicates the beginning of the iterative
		/// procedure.
		/// </summary>
		[Browsable(false)]
		public double Progress
		{
			// Counts one cycle per molecule; for 4 molecules after 3 cycles this is 0.75. An empty
			// set gives 0/0, which is NaN.
			get { return IsInitialized ? (double)countCycles / (double)molecules.Count : 0.0; }
		}

		#endregion

		#region IStructureProcessor members

		/// <summary>
		/// Indicates whether an object implements all members of the interface.
		/// </summary>
		[Browsable(false)]
		public bool IsInitialized
		{
			get { return (molecules != null); }
		}

		#endregion

		/// <summary>
		/// Centers the centers of the mass of the molecules to the origin of the coordinate system and, places, if
		/// possible, the pivot points to the axes. The default pivot points are used for this purpose.
		/// </summary>
		private void AlignMolecules()
		{
			if (molecules != null)
			{
				if (molecules.Count > 0)
				{
					// Pivot atoms come from the first molecule, and their ids are then looked up
					// in every molecule, so all molecules must share atom ids.
					Atom[] pivotAtoms = MolecularAligner.GetDefaultPivotAtoms(molecules[0], false);
					if (pivotAtoms.Length == 3)
					{
						// Saving atom ids for pivot atoms
						int atomId0 = pivotAtoms[0].Id;
						int atomId1 = pivotAtoms[1].Id;
						int atomId2 = pivotAtoms[2].Id;

						for (int i = 0; i < molecules.Count; ++i)
						{
							Molecule molecule = molecules[i];
							// The array from the first molecule is reused and filled with this
							// molecule's atoms of the same ids.
							pivotAtoms[0] = molecule.FindAtom(atomId0);
							pivotAtoms[1] = molecule.FindAtom(atomId1);
							pivotAtoms[2] = molecule.FindAtom(atomId2);
							MolecularAligner.AlignToOrigin(molecule, pivotAtoms[0], pivotAtoms[1], pivotAtoms[2]);
						}
					}
					else throw new OperationFailedException("Cannot align molecules: No pivot atoms found",
						"ClusterBuilder.AlignMolecules");
				}
			}
		}

		/// <summary>
		/// The number of cycles (iterations) performed by the iterative procedure.
		/// </summary>
		[Browsable(false)]
		public int CountCycles
		{
			get { return countCycles; }
		}

		/// <summary>
		/// Calculates the next iteration of the iterative process.
		/// </summary>
		/// <returns>true if the next iteration is performed successfully, otherwise false.</returns>
		public bool DoNextCycle()
		{
			bool result = false;
			if (IsInitialized)
			{
				// Each call places exactly one molecule, in list order; after the last one it
				// returns false.
				if (countCycles < molecules.Count)
				{
					Molecule molecule;	// The molecular structure that is to be clustered
					
					// Checking if the application of the cluster algorithm is a subject
					if (clusters.Count > 0)
					{
						// Checking if the current molecule can be added to some cluster
						molecule = molecules[countCycles++];
						molecularDistanceCalculator.MolecularSystemA = molecule;
						bool isAdded = false;
						for (int i = 0; i < clusters.Count; ++i)
						{
							MolecularSystem cluster = clusters[i];
							bool clusterMember = true;
							bool equivMolecule = false;
							for (int j = 0; j < cluster.CountMolecules; ++j)
							{
								Molecule clusterMolecule = cluster[j];
								// Skipped when the same instance is already in the cluster,
								// because its distance to itself would count as equivalent.
								if (!ReferenceEquals(molecule, clusterMolecule))
								{
									molecularDistanceCalculator.MolecularSystemB = clusterMolecule;
									double distance = molecularDistanceCalculator.Distance;
									// Keeps the Windows Forms UI responsive during long runs; this
									// means it must be called on the UI thread, and other UI
									// events may run in the middle of a cycle.
									Application.DoEvents();
									// A distance within 0.001 of zero counts as a duplicate: the
									// molecule is assigned to this cluster but not added again.
									if (MathExt.IsEqual(distance, 0.0, 0.001))
									{
										equivMolecule = true;
										break;
									}
									// Every existing member must be closer than the limit
									// (complete linkage), so one distant member rejects the
									// cluster. The molecule goes to the first cluster that
									// qualifies, which makes the result depend on input order.
									if (distance >= maxInClusterDistance)
									{
										clusterMember = false;
										break;
									}
								}
							}
							if (clusterMember)
							{
								if (!equivMolecule)
									cluster.Add(molecule);
								isAdded = true;
								break;
							}
						}

						// Creating new cluster if the current molecule cannot be added to any existing cluster
						if (!isAdded)
						{
							MolecularSystem cluster = new MolecularSystem();
							cluster.Add(molecule);
							clusters.Add(cluster);
						}
					}
					else
					{
						// Creating new cluster, as the building of the clusters has not been commenced
						MolecularSystem cluster = new MolecularSystem();
						cluster.Add(molecules[countCycles++]);
						clusters.Add(cluster);
					}
					result = true;
				}
			}
			return result;
		}

		/// <summary>
		/// Cleans up the kernel memory of the data needed to perform the calculations.
		/// </summary>
		public void Close() { }

		/// <summary>
		/// Restarts the iterative procedure starting with the first cycle.
		/// The object must have been before initialized.
		/// </summary>
		public void Reset()
		{
			// Starts the cycles again without aligning a second time; the molecules keep the
			// alignment done by Initialize.
			clusters.Clear();
			countCycles = 0;
		}

	}

}

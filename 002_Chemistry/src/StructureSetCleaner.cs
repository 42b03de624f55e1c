using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;

using Mathematics;

namespace Chemistry {
	/// <summary>
	/// Cleaner of a structure set.
	/// </summary>
	public class StructureSetCleaner {
		#region Data
		private List<IMolecularSystem> structureSet = null;
		private List<IMolecularSystem> structureSetCleaned = null;

		private MolecularDistanceCalculator3D distanceCalculator = new MolecularDistanceCalculator3D();
		/// <summary>
		/// Stored as a fraction in the range 0 to 1, while the property exposes a percentage: 30 %
		/// is stored as 0.3.
		/// </summary>
		private double maxStructureSimilarity = 0.3;
		private bool mergeCleanedMolecules = true;
		#endregion Data

		#region Constructors (1)
		public StructureSetCleaner() { }
		#endregion Constructors

		#region Properties (5)
		[Browsable(false)]
		public IMolecularSystem[] CleanedStructureSet  {
			// Throws until Initialize has created the list.
			get { return this.structureSetCleaned.ToArray(); }
		}


		/// <summary>
		/// Distance metric used in calculating a measure of distance.
		/// </summary>
		[Description("The metric to use for calculating a measure of distance.")]
		[Category("Distance Calculation")]
		public Metric Metric {
			get { return this.distanceCalculator.Metric; }
			set { this.distanceCalculator.Metric = value; }
		}

		[Description("The descriptor of 3-dimensional molecular structure.")]
		[Category("Distance Calculation")]
		public MolecularDescriptorType3D MolecularDescriptorType {
			get { return this.distanceCalculator.MolecularDescriptorType; }
			set { this.distanceCalculator.MolecularDescriptorType = value; }
		}

		/// <summary>
		/// Maximum similarity [%] allowed between two molecular structures: A and B.
		/// </summary>
		[Description("The maximum similarity [%] allowed between two molecular structures A and B.")]
		[Category("Structure Cleanup")]
		public double MaxStructureSimilarity {
			get { return 100.0 * this.maxStructureSimilarity; }
			set {
				if (value < 0.0 || value > 100.0)
					throw new ArgumentOutOfRangeException("MaxStructureSimilarity", "A similarity [%] must satisfy condition: s ϵ [0, 100].");

				this.maxStructureSimilarity = value / 100.0;
			}
		}


		/// <summary>
		/// Defines whether to merge all cleaned molecules to one molecular system.
		/// </summary>
		[Description("Defines whether to merge all cleaned molecules to one molecular system.")]
		[Category("Structure Cleanup")]
		public bool MergeCleanedMolecules {
			get { return this.mergeCleanedMolecules; }
			set { this.mergeCleanedMolecules = value; }
		}
		#endregion Properties

		#region Public Methods
		public void Initialize(string[] filePaths) {
			// Check input of the method
			if (filePaths == null) throw new ArgumentNullException("path");

			// Initialize input and output molecules
			this.structureSet = new List<IMolecularSystem>(filePaths.Length);
			this.structureSetCleaned = new List<IMolecularSystem>(filePaths.Length);

			// Load molecules from a specified file
			for (int k = 0; k < filePaths.Length; k++) {
				// Check wether the file exists
				if (File.Exists(filePaths[k])) {
					// Files that are missing, unsupported, or in any format other than HIN are
					// skipped silently, so structureSet may hold fewer entries than paths were
					// given.
					if (ChemicalFile.IsSupportedChemicalFileFormat(filePaths[k])) {
						ChemicalFileFormat chemicalFileFormat = ChemicalFile.GetChemicalFileFormat(filePaths[k]);

						if (chemicalFileFormat == ChemicalFileFormat.Hin) {
							using (ChemicalFile cf = new HinFile(filePaths[k])) {
								MolecularSystem loadedStructure = new MolecularSystem();

								// Load atom coordinates of the molecule
								cf.Open(ChemicalObjectStore.OpenMode.Read);
								cf.Load(loadedStructure);

								// Set up internal coordinate system...
								loadedStructure.SetupInternalCoordinates();

								// ...transform molecule from the Cartesian to the internal coordinate system.
								loadedStructure.CartesianToInternal();

								// Place the molecular system in the collection
								this.structureSet.Add(loadedStructure);
							}
						}
					}
				}
			}
		}


		public void CleanStructureSet() {
			this.EliminateStructureDuplicates();
		}


		/// <summary>
		/// Greedy filter: each structure is compared only with those already kept, in input order,
		/// so the result depends on that order. The first structure is always kept.
		/// </summary>
		private void EliminateStructureDuplicates() {
			// With no loaded structures, the previous cleaned result is left in place.
			if (this.structureSet.Count > 0) {
				// Clear cleaned structure set before structure cleaning...
				this.structureSetCleaned.Clear();

				// Add the first structure to the cleaned structure set
				this.structureSetCleaned.Add(structureSet[0]);

				// Go over all structures and compare each structure with structures in the cleaned set
				for (int sik = 1; sik < this.structureSet.Count; sik++) {
					// Current molecule being removed...
					IMolecularSystem A = this.structureSet[sik];

					// ...compare structure A with already created structures ...
					bool increaseCleanedStructures = true;

					for (int scsk = 0; scsk < this.structureSetCleaned.Count; scsk++) {
						IMolecularSystem B = this.structureSetCleaned[scsk];

						// Calculate distance between the A structure and the already checked structure B...
						distanceCalculator.MolecularSystemA = A;
						// The calculator is shared, so both systems are reassigned before every
						// Distance read.
						distanceCalculator.MolecularSystemB = B;

						double distanceAB = distanceCalculator.Distance;
						double similarityAB = DistanceFunctions.CalcSimilarity(distanceAB, /*convert2Percent =*/ false);

						// ...If a molecule is dissimilar(larger than request value), put it into output structure, otherwise neglect...
						if (similarityAB > this.maxStructureSimilarity) { // Molecules are similar
							increaseCleanedStructures = false;
							break;
						} 
					}

					if (increaseCleanedStructures) {
						// ...set name of the A structure...
						if (string.IsNullOrWhiteSpace(A.Name))
							A.Name = "Cleaned" + this.structureSetCleaned.Count.ToString();
						else
							A.Name = A.Name + "_Cleaned";

						// ...cache the new molecular system
						this.structureSetCleaned.Add(A);
					}
				}

				// Should each molecule of the structure be added as a separate molecular system, or
				// should cleaned molecular system be joined into a one resulting molecular system?
				if (this.mergeCleanedMolecules) {
					// Create a temp molecular system
					MolecularSystem mergedMolecularSystems = new MolecularSystem();
					for (int msk = 0; msk < this.structureSetCleaned.Count; msk++) {
						// Cycle over all molecules in a cleaned molecular system...
						IMolecularSystem imolsys = this.structureSetCleaned[msk];

						for (int mk = 0; mk < imolsys.CountMolecules; mk++) {
							Molecule molecule = imolsys.GetMolecule(mk);

							// ...set name of molecules contained in the molecular system...
							if (string.IsNullOrWhiteSpace(molecule.Name))
								molecule.Name = "Cleaned" + mk.ToString();
							else
								molecule.Name = molecule.Name + "_Cleaned";

							// ...include molecule in the final result
							mergedMolecularSystems.Add(molecule);
						}
					}

					// Clear the structure set and add one merged molecular system
					this.structureSetCleaned.Clear();
					// After merging, the cleaned set always holds exactly one system, with no name.
					this.structureSetCleaned.Add(mergedMolecularSystems);
				}
			}
		}
		#endregion

		#region Export data
		/// <summary>
		/// Exports structure set cleaned to chemical files.
		/// </summary>
		/// <param name="directory">The directory to which to save the files.</param>
		public void ExportCleanedStructureSet(string directory) {
			// Sanity checks
			if (directory == null) throw new ArgumentNullException("directory");
			if (!Directory.Exists(directory)) throw new DirectoryNotFoundException("Directory does not exist: " + directory);

			// Save molecules...
			for (int k = 0; k < this.structureSetCleaned.Count; k++) {
				IMolecularSystem mm = this.structureSetCleaned[k];

				// ...create new file
				string name = string.IsNullOrWhiteSpace(mm.Name) ? "Cleaned" : mm.Name;
				string fileFullName = Path.Combine(directory, name + ChemicalFile.GetChemicalFileExtension(ChemicalFileFormat.Hin));
				using (ChemicalFile cf = new HinFile(fileFullName)) {
					// Systems that are not a concrete MolecularSystem are passed to Save as null.
					cf.Save(mm as MolecularSystem);
				}
			}
		}
		#endregion
	}
}

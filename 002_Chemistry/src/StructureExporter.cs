using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.IO;
using System.Text;
using System.Windows.Forms.Design;

using Base;
using Mathematics;

namespace Chemistry {
	/// <summary>
	/// Class StructureExporter saves molecular structures to structure files.
	/// </summary>
	public class StructureExporter {
		#region Data

		/// <summary>
		/// The molecular mechanics to be used for structure optimization.
		/// </summary>
		private IMolecularMechanics molecularMechanics = null;


		/// <summary>
		/// An array of structures to export to a structure file.
		/// </summary>
		private List<StructureInfo> structuresToExport = new List<StructureInfo>();


		/// <summary>
		/// The mode for exporting significant structures to a chemical file. 
		/// </summary>
		private StructureExportMode structureExportMode = StructureExportMode.Optimizeds;


		/// <summary>
		/// The format of the export chemical file. 
		/// </summary>
		private StructureExportFormat structureExportFormat = StructureExportFormat.Hin;


		/// <summary>
		/// The structure storage in the exported structure file.
		/// </summary>
		private StructureExportStorage structureExportStorage = StructureExportStorage.SeparateStructureFiles;


		/// <summary>
		/// The directory with structure files. If the directory specified does not exist it is created.
		/// During the creation of the export structure files, the specified structure filename without 
		/// extension suffix is added to the specified directory if the directory does not exist. 
		/// If the directory does exist the requested export structure file is created in this very directory. 
		/// </summary>
		private string targetDirectory = string.Empty;

		/// <summary>
		/// When true, files are named by energy (for example -30.1066); otherwise they are named by
		/// 1-based rank.
		/// </summary>
		private bool useEnergyAsPrefix = true;

		private string fileNameIdent = string.Empty;

		private string fileNameSuffix = string.Empty;

		private string separatorChar = "_";

		#endregion Data

		#region Constructors (1)
		public StructureExporter(IMolecularMechanics molecularMechanics) {
			if (molecularMechanics == null) throw new ArgumentNullException("molecularMechanics");

			this.molecularMechanics = molecularMechanics;

			// Set a dirrctory for output HIN files
			this.targetDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
		}
		#endregion Constructors

		#region Properties (8)
		/// <summary>
		/// Gets or sets the type of the export file format.
		/// </summary>
		[Description("The chemical file format used for saving structures to structure files.")]
		[Category("Structure Export")]
		public StructureExportFormat StructureExportFormat {
			get { return this.structureExportFormat; }
			set { this.structureExportFormat = value; }
		}


		[Description("The category of structures to be saved to structure files.")]
		[Category("Structure Export")]
		public StructureExportMode StructureExportMode {
			get { return this.structureExportMode; }
			set { this.structureExportMode = value; }
		}


		[Description("The way structures are combined and saved to structure files.")]
		[Category("Structure Export")]
		public StructureExportStorage StructureExportStorage {
			get { return this.structureExportStorage; }
			set { this.structureExportStorage = value; }
		}


		/// <summary>
		/// Gets or sets the directory with structure files.
		/// </summary>
		/// <remarks>
		/// If the directory specified does not exist it is created.
		/// During the creation of the export structure files, the specified structure filename without 
		/// extension suffix is added to the specified directory if the directory does not exist. 
		/// If the directory does exist the requested export structure file is created in this very directory. 
		/// </remarks>
		[Category("Structure Export")]
		[System.ComponentModel.Editor(typeof(FolderNameEditor), typeof(UITypeEditor))]
		[Description("The output directory.")]
		public string TargetDirectory {
			get { return this.targetDirectory; }
			set {
				if (value == null) throw new ArgumentNullException("TargetDirectory");
				// The property is never created on demand: a missing directory is rejected here
				// and again in Export.
				if (!Directory.Exists(value)) throw new ArgumentException("The specified directory does not exist:\n" + value, "TargetDirectory");

				this.targetDirectory = value;
			}
		}


		[Description("The suffix of the generated filename.")]
		[Category("Filename Generation")]
		public string FileNameSuffix {
			get { return this.fileNameSuffix; }
			set {
				if (value == null) throw new ArgumentNullException("FileNameSuffix");
				if (FileExt.ContainsInvalidFileNameChars(value)) throw new ArgumentException("The suffix contains invalid characters [" + FileExt.InvalidFileNameCharsForDisplay + "]", "FileNameSuffix");
				this.fileNameSuffix = value;
			}
		}


		[Category("Filename Generation")]
		[Description("The structure identifier of the generated filename.")]
		public string FileNameIdent {
			get { return this.fileNameIdent; }
			set {
				if (value == null) throw new ArgumentNullException("FileNameIdent");
				if (FileExt.ContainsInvalidFileNameChars(value)) throw new ArgumentException("The structure identifier contains invalid characters [" + FileExt.InvalidFileNameCharsForDisplay + "]", "FileNameIdent");
				this.fileNameIdent = value;
			}
		}


		[Category("Filename Generation")]
		[Description("Determines whether to use the energy of a structure instead of a rank number as the prefix of the generated filename.")]
		public bool UseEnergyAsPrefix {
			get { return this.useEnergyAsPrefix; }
			set { this.useEnergyAsPrefix = value; }
		}
		#endregion Properties

		#region Public Methods
		/// <summary>
		/// Adds structures to be processed.
		/// </summary>
		/// <param name="structures">An array of structures.</param>
		public void AddStructuresToProcess(StructureInfo[] structures) {
			if (structures == null) throw new ArgumentNullException("structures");

			this.structuresToExport.AddRange(structures);
		}

		public int Export() {
			if (!Directory.Exists(this.targetDirectory))
				throw new InvalidOperationException("StructureExporter.Export: Target directory does not exist:\n" + this.targetDirectory);

			// The value returned is the number of queued structures, not a count of files actually
			// written. The queue is not cleared afterwards, so repeated calls export the same
			// structures again.
			int countPrinted = this.structuresToExport.Count;

			if (countPrinted > 0) {
				// Set up a molecular system to modify before exporting
				MolecularSystem[] processingMolecularSystems = new MolecularSystem[2];
				// Slot 0 holds the optimized geometry and slot 1 the native one. In Natives mode
				// both slots are filled because slot 0 is named unconditionally further down.
				switch(this.structureExportMode) {
					case StructureExportMode.Optimizeds:
						processingMolecularSystems[0] = this.molecularMechanics.MolecularModel.MolecularSystem.Clone();
						break;
					case StructureExportMode.Natives: 
					case StructureExportMode.NativesAndOptimizeds:
						processingMolecularSystems[0] = this.molecularMechanics.MolecularModel.MolecularSystem.Clone();
						processingMolecularSystems[1] = this.molecularMechanics.MolecularModel.MolecularSystem.Clone();
						break;
				}

				// Export selected structures to the export file
				for (int k = 0; k < this.structuresToExport.Count; k++) {
					// Update the molecular system with the conformer of the structure to be printed ...
					switch(this.structureExportMode) {
						case StructureExportMode.Natives:
							// ... with the conformer of the selected structure ...
							processingMolecularSystems[1].SetCartesianCoordinates(this.structuresToExport[k].CartesianCoordinatesNative);
							break;
						case StructureExportMode.Optimizeds:
							// ... with the conformer of the selected structure ...
							processingMolecularSystems[0].SetCartesianCoordinates(this.structuresToExport[k].CartesianCoordinates);
							break;
						case StructureExportMode.NativesAndOptimizeds:
							// ... with the conformer of the selected structure ...
							processingMolecularSystems[0].SetCartesianCoordinates(this.structuresToExport[k].CartesianCoordinates);
							processingMolecularSystems[1].SetCartesianCoordinates(this.structuresToExport[k].CartesianCoordinatesNative);
							break;
					}

					// ... assign it the rank number
					string fileNameWithoutExtension = CalcFileNameWithoutExtension(/*structureRank = */k + 1, this.structuresToExport[k]);

					// ... and the name
					processingMolecularSystems[0].Name = fileNameWithoutExtension;

					// Slot 0 is always non-null for the three defined modes; any other mode value
					// would already have failed on the Name assignment above.
					if (processingMolecularSystems[0] != null)
						for (int j = 0; j < processingMolecularSystems[0].CountMolecules; j++) {
							Molecule molecule = processingMolecularSystems[0][j];
							molecule.Name = fileNameWithoutExtension + separatorChar + (j + 1).ToString();
						}

					if (processingMolecularSystems[1] != null)
						for (int j = 0; j < processingMolecularSystems[1].CountMolecules; j++) {
							Molecule molecule = processingMolecularSystems[1][j];
							molecule.Name = fileNameWithoutExtension + separatorChar + (j + 1).ToString() + separatorChar + "native"; 
						}

					// Do saving ...

					// ... set export file fileName ...
					string chemicalFileFullName = fileNameWithoutExtension + ChemicalFile.GetChemicalFileExtension(ToChemicalFileFormat(this.structureExportFormat));
					// Files with the same name overwrite each other, for example two structures
					// with the same energy to four decimals when UseEnergyAsPrefix is set.
					string fileFullName = Path.Combine(this.targetDirectory, chemicalFileFullName);

					// ... create a file ...
					ChemicalFile chemicalFile = ChemicalFile.CreateChemicalFile(fileFullName);
					try {
						chemicalFile.Open(ChemicalObjectStore.OpenMode.Write);

						switch (this.structureExportMode) {
							case StructureExportMode.Natives:
								chemicalFile.Save(processingMolecularSystems[1]);
								break;
							case StructureExportMode.Optimizeds:
								chemicalFile.Save(processingMolecularSystems[0]);
								break;
							case StructureExportMode.NativesAndOptimizeds:
								// ... create new molecular system and save it ...
								MolecularSystem msToPrint = new MolecularSystem();
								msToPrint.Name = processingMolecularSystems[0].Name;

								for (int j = 0; j < processingMolecularSystems[0].CountMolecules; j++)
									msToPrint.Add(processingMolecularSystems[0][j]);

								for (int j = 0; j < processingMolecularSystems[1].CountMolecules; j++)
									msToPrint.Add(processingMolecularSystems[1][j]);

								chemicalFile.Save(msToPrint);
								break;
						}

						chemicalFile.Close();
					} finally {
						if (chemicalFile != null) chemicalFile.Dispose();
					}
				}
			}

			return countPrinted;
		}
		#endregion

		#region Private Methods
		public string CalcFileNameTemplate() {
			// Produces a sample file name for display, using rank 1 and an example energy, for
			// example "-30.1066_ident_suffix.hin".
			return this.CalcFileNameWithoutExtension(/*structureRank = */1, /*structureEnergy = */-30.1066, this.fileNameIdent, this.fileNameSuffix) + ChemicalFile.GetChemicalFileExtension(ToChemicalFileFormat(this.structureExportFormat));
		}


		private string CalcFileNameWithoutExtension(int structureRank, StructureInfo structureInfo) {
			return CalcFileNameWithoutExtension(structureRank, structureInfo.Energy, this.fileNameIdent, this.fileNameSuffix);
		}

		private string CalcFileNameWithoutExtension(int rank, double energy, string ident, string suffix) {
			StringBuilder sbNewName = new StringBuilder();

			if (this.useEnergyAsPrefix)
				sbNewName.Append(/*prefix = */energy.ToString("F4"));
			else
				sbNewName.Append(/*prefix = */rank.ToString());

			// An ident or suffix that is empty or only whitespace is skipped, so no stray
			// separator is added.
			if (!string.IsNullOrWhiteSpace(ident))
				sbNewName.Append(separatorChar + ident);

			if (!string.IsNullOrWhiteSpace(suffix))
				sbNewName.Append(separatorChar + suffix);

			return sbNewName.ToString();
		}

		private static ChemicalFileFormat ToChemicalFileFormat(StructureExportFormat structureExportFormat) {
			switch (structureExportFormat) {
				case StructureExportFormat.Csf: return ChemicalFileFormat.Csf;
				case StructureExportFormat.Hin: return ChemicalFileFormat.Hin;
				case StructureExportFormat.Sdf: return ChemicalFileFormat.Sdf;
				default: throw new NotImplementedException("StructureExporter.ToChemicalFileFormat: Cannot convert export file format: " + structureExportFormat.ToString() + " to a chemical file format");
			}
		}
		#endregion
	}
}

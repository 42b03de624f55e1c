namespace Chemistry {
	/// <summary>
	/// StructureOptimizer perfoming structure optimization using an external molecular mechanics package.
	/// </summary>
	public class StructureOptimizerHyperChem : StructureOptimizer {
		#region Data
		/// <summary>
		/// The <see cref="MolecularModel"/> to be optimized.
		/// </summary>
		private MolecularModel molecularModel = null;

		/// <summary>
		/// A list of selected structures.
		/// </summary>
		private System.Collections.Generic.List<StructureInfo> structureInfos = new System.Collections.Generic.List<StructureInfo>(100);

		/// <summary>
		/// Upper bound of the energy window above the lowest energy; RemoveHighEnergyStructures
		/// drops entries whose energy exceeds the first entry's energy plus this value.
		/// </summary>
		private double maxEnergyAboveBest = 3.0;

		/// <summary>
		/// Energy difference below which two optimized structures count as duplicates; the setter
		/// rejects negative values but zero is accepted.
		/// </summary>
		private double minEnergyDifference = 0.05;

		/// <summary>
		/// Held as a double, so a fractional limit such as 2.5 passes the setter; only negative
		/// values are rejected.
		/// </summary>
		private double maxOptimizedStructures = 100;

		private int countCycles = 0;
		#endregion

		#region Constructors (1)
		public StructureOptimizerHyperChem() { }
		#endregion

		#region Properties (5)
		[System.ComponentModel.Browsable(false)]
		public override bool IsInitialized {
			// Initialization only requires a non-null model; passing null to Initialize returns
			// the optimizer to the uninitialized state.
			get { return (this.molecularModel != null); }
		}

		public void Initialize(MolecularModel molecularModel) {
			this.molecularModel = molecularModel;
		}

		[System.ComponentModel.Browsable(false)]
		public MolecularModel MolecularModel {
			get { return this.molecularModel; }
		}


		/// <summary>
		/// Gets the number of selected structures.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public int CountStructures {
			get { return this.structureInfos.Count; }
		}


		/// <summary>
		/// Gets the lowest energy.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public double LowestEnergy {
			// Assumes the list is kept sorted by ascending energy, so the first entry is the best;
			// an empty list reports 0.0, which cannot be told apart from a real zero energy.
			get {
				double lowestEnergy = 0.0;
				if (this.structureInfos.Count > 0)
					lowestEnergy = this.structureInfos[0].Energy;
				return lowestEnergy;
			}
		}


		/// <summary>
		/// Sets the selected structure.
		/// </summary>
		public int SelectedStructure {
			set { SetSelectedStructure(value); }
		}

		public StructureInfo GetStructureInfo(int index) {
			return this.structureInfos[index];
		}
		#endregion Properties (5)

		#region Private Methods
		/// <summary>
		/// An index out of range throws from the list indexer. Internal coordinates are recomputed
		/// after the Cartesian ones are set so both representations describe the same geometry.
		/// </summary>
		private void SetSelectedStructure(int index) {
			if (this.structureInfos[index].CartesianCoordinates != null) {
				this.molecularModel.MolecularSystem.SetCartesianCoordinates(this.structureInfos[index].CartesianCoordinates);
				this.molecularModel.MolecularSystem.CartesianToInternal();
			}
		}
		#endregion

		#region IStructureOptimizer members

		public override int CountCycles {
			get { return this.countCycles; }
		}


		public override void Close() {
		}

		public override bool DoNextCycle() {
			throw new System.NotImplementedException("StructureOptimizerHyperChem.DoNextCycle");
		}


		/// <summary>
		/// The given structure is optimized from its coordinates, and the result is added to the
		/// selected list, which stays sorted by ascending energy.
		/// </summary>
		public void Optimize(StructureInfo structureToOptimize) {
			StructureInfo structureInfo = new StructureInfo();
			structureInfo.Found = 1;
			this.molecularModel.MolecularSystem.SetCartesianCoordinates(structureToOptimize.CartesianCoordinates);

			// Set external molecular mechanics parameters
			this.molecularModel.MolecularSystem.HyperChemPut(/*refreshCharges =*/ true);

			// Optimize (minimize) selected structure with the external molecular mecanics 
			HyperChem.InhibitRedisplay(true);

			// Calculate the energy of the native structure (before optimization)
			HyperChem.DoSinglePoint();
			// The single-point energy is taken before DoOptimization so that EnergyNative holds
			// the energy of the unrelaxed input geometry.
			structureInfo.EnergyNative = HyperChem.TotalEnergy();

			// Here, do optimization (call HyperChem: geometry-optimize)
			HyperChem.DoOptimization();
			structureInfo.Energy = HyperChem.TotalEnergy();

			// Get RMS gradient
			structureInfo.RmsGradient = HyperChem.RmsGradient();

			// Update internal molecule.
			int count = this.molecularModel.MolecularSystem.CountCartesianCoordinates;
			// The buffer is sized from the internal molecular system, so the external package must
			// hold the same atoms in the same order for the copy to line up.
			structureInfo.CartesianCoordinates = new double[count];
			HyperChem.GetMolecularSystemCoordinates(structureInfo.CartesianCoordinates, count);
			// Redisplay is re-enabled only on the normal path; an exception from any earlier
			// external call leaves redisplay inhibited.
			HyperChem.InhibitRedisplay(false);
			this.structureInfos.Add(structureInfo);
			this.structureInfos.Sort(StructureInfo.CompareByEnergy);
		}

		/// <summary>
		/// Removes conformers of too high energies from the selected list.
		/// </summary>
		public void RemoveHighEnergyStructures() {
			// Relies on the list being sorted by ascending energy so that trimming from the end
			// removes the worst entries first. The first entry is the reference, and its energy is
			// never above maxEnergy, so the loop stops before the list becomes empty.
			if (this.structureInfos.Count > 1) {
				// For example, a best energy of -30.0 with the default window of 3.0 keeps entries
				// up to -27.0.
				double maxEnergy = this.structureInfos[0].Energy + this.maxEnergyAboveBest;
				while (this.structureInfos[this.structureInfos.Count - 1].Energy > maxEnergy)
					this.structureInfos.RemoveAt(this.structureInfos.Count - 1);
			}
		}


		/// <summary>
		/// Only the selected list and the cycle counter are cleared; the molecular model and the
		/// tuning parameters are kept.
		/// </summary>
		public override void Reset() {
			this.structureInfos.Clear();
			this.countCycles = 0;
		}


		/// <summary>
		/// Gets or sets the energy window dE with respect to the best energy found E'. 
		/// Energies E > (E' + dE) are discarded.
		/// </summary>
		[System.ComponentModel.Category("Energy")]
		[System.ComponentModel.Description("The energy window dE with respect to the best energy found E'. Energies E > (E' + dE) are discarded.")]
		public double MaxEnergyAboveBest {
			get { return this.maxEnergyAboveBest; }
			set {
				if (value < 0.0)
					throw new System.ArgumentOutOfRangeException("StructureOptimizerHyperChem.MaxEnergyAboveBest", "The value of the energy window above the best energy found must satisfy condition: dE > 0");

				this.maxEnergyAboveBest = value;
			}
		}


		/// <summary>
		/// Gets or sets the smallest energy difference dE allowed between two optimized structures. 
		/// Structures of energies |(E1 - E2)| &lt; dE are considered duplicates.
		/// </summary>
		[System.ComponentModel.Description("The smallest energy difference dE allowed between two optimized structures. Structures of energies |(E1 - E2)| < dE are considered duplicates.")]
		[System.ComponentModel.Category("Energy")]
		public double MinEnergyDifference {
			get { return this.minEnergyDifference; }
			set {
				if (value < 0.0)
					throw new System.ArgumentOutOfRangeException("StructureOptimizerHyperChem.MinEnergyDifference", "The value of the smallest energy allowed between two conformeres must satisfy condition: dE > 0");

				this.minEnergyDifference = value;
			}
		}


		/// <summary>
		/// Gets or sets the maximum number of optimized structures to hold. 
		/// </summary>
		[System.ComponentModel.Category("Energy")]
		[System.ComponentModel.Description("The maximum number of optimized structures to hold.")]
		public double MaxOptimizedStructures {
			get { return this.maxOptimizedStructures; }
			set {
				if (value < 0)
					throw new System.ArgumentOutOfRangeException("StructureOptimizerHyperChem.MaxOptimizedStructures", "The value of the maximum number of optimized structures to hold must satisfy condition: m > 0");

				this.maxOptimizedStructures = value;
			}
		}
		#endregion
	}
}

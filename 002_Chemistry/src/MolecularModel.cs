using System;
using System.Collections.Generic;
using System.Diagnostics;

using Base;
using Space3D;
using static Chemistry.PeriodicTable;

namespace Chemistry
{
	#region MolecularModel

	/// <summary>A molecular model that consists of a molecular system and several 
	/// associated calculator and molecule objects.</summary>
	/// <remarks>A molecular model describes a (molecular) system, which comprises of 
	/// one or several molecules by associating to each molecule one or several 
	/// calculators. Calculators can be associated with the entire molecular 
	/// system or with individual molecules.</remarks>
	/// <seealso cref="Chemistry.MolecularSystem"/>
	/// <seealso cref="Chemistry.Molecule"/>
	/// <seealso cref="Chemistry.MolecularCalculator"/>
	public class MolecularModel
	{
		#region Members

		/// <summary>Reference to the molecular system associated with this model.</summary>
		private MolecularSystem molecularSystem = null;

		/// <summary>List of all molecule entries of this model.</summary>
		private List<MoleculeEntry> moleculeEntries = new List<MoleculeEntry>(5);

		/// <summary>Reference to the force field associated with this model.</summary>
        private ForceField forceField = null;

        /// <summary>Reference to the energy minimizer associated with this model.</summary>
        private EnergyMinimizer energyMinimizer = null;

		/// <summary>List of all molecular calculators (not relating to individual molecules)
		/// of this molecular mechanics model.</summary>
		private List<MolecularCalculator<double>> molecularCalculators = new List<MolecularCalculator<double>>(5);

		#endregion

		#region Construction

		/// <summary>Initializes a new instance of the <see cref="MolecularModel"/> class.</summary>
		/// <param name="molecularSystem">The molecular system to associate with this model.</param>
		/// <exception cref="ArgumentNullException">
		/// <paramref name="molecularSystem"/> is a null reference.
		/// </exception>
		public MolecularModel(MolecularSystem molecularSystem)
		{
			if (molecularSystem == null)
				throw new ArgumentNullException("molecularSystem");

			// The model keeps a reference to the caller's system and modifies it in place during
			// initialization.
			this.molecularSystem = molecularSystem;

			Initialize();
		}

		#endregion

		#region Public Properties

		/// <summary>Returns a reference to the molecular system associated with this model.</summary>
		public MolecularSystem MolecularSystem
		{
			get 
			{
				return molecularSystem; 
			}
		}

		#endregion

		#region Initialization

		/// <summary>
		/// Initializes the system.
		/// </summary>
		private void Initialize()
		{
			try
			{
				// complete the specification of the molecular system and determine its molecule types
				Prepare(this.MolecularSystem);
				// Classification reorders molecules by type, so it must run before the force field
				// and the molecule entries, which are built against the final order.
				Classify(this.MolecularSystem);

				// setup the force field
				forceField = SetupForceField(molecularSystem);

				// setup an energy minimizer for the force field
				energyMinimizer = (this.ForceField != null) ? SetupEnergyMinimizer (this.ForceField) : null;
            
				// create molecule entries
				UpdateMoleculeEntries();
			}
			catch (Exception exception)
			{
				// Any setup failure surfaces as OperationFailedException. Only the original
				// message is carried over, not the exception object.
				throw new OperationFailedException("Cannot setup a molecular model: " +  exception.Message, 
					"MolecularModel.Initialize");
			}
		}


        #endregion

		#region Public Methods

		/// <summary>Adds the specified molecular system to this model.</summary>
		/// <param name="other">The other molecular system.</param>
		/// <exception cref="ArgumentNullException"><paramref name="other"/> is a null reference.</exception>
		public void Merge(MolecularSystem other)
		{
			if (other == null)
				throw new ArgumentNullException("other");

			// The incoming system is prepared on its own first, so its molecules arrive with bond
			// types and hydrogens completed.
			Prepare(other);

			// add all molecules of the other system individually
			for (int i = 0; i < other.CountMolecules; i++)
				molecularSystem.Add(other[i]);
				
			// classify all molecules again
			Classify(molecularSystem);

			// the force field's caches and ligand and target lists follow the new order
			if (forceField is ForceFieldBase)
				((ForceFieldBase)forceField).HandleMoleculesReordered();

			// Only molecules without an entry get a new one; existing entries and their
			// calculators are kept.
			UpdateMoleculeEntries();
		}

		#endregion

        #region Private Methods - Setup


		private static void Classify(MolecularSystem molecularSystem)
		{
			// classify all molecules
			molecularSystem.TryDetermineMoleculeTypes();
			// This reorders the molecules in the system. Indices taken before this call may then
			// point to different molecules.
			molecularSystem.ReorderByMoleculeTypes();
			
			// mark ligand atoms
			molecularSystem.MarkLigandAtoms();
		}

		/// <summary>Prepares the molecular system for classification.</summary>
		/// <param name="molecularSystem">The molecular system to prepare.</param>
		/// 
		/// <remarks>Currently, preparation of the molecular system consists of
		/// <list type="bullet">
		/// <item>Removing all lone pairs.</item>
		/// <item>Assign bonding the types of all molecules.</item>
		/// <item>Calculating the hydrogen coordinates of all molecules.</item>
		/// <item>Adding missing hydrogens and calculate the new hydrogen's coordinates.</item>
		/// <item>Initializing the H-bond donors and acceptors.</item>
		/// <item>Initializing the internal coordinates.</item>
		/// </list>
		/// </remarks>
		private static void Prepare(MolecularSystem molecularSystem)
		{
			// remove lone pairs
			if (molecularSystem.HasLonePairs)
				molecularSystem.RemoveLonePairs();

			// assign bonding types of all molecules as needed
			for (int i = 0; i < molecularSystem.CountMolecules; i++)
			{
				Molecule molecule = molecularSystem[i];

                // assign bond types for non-specified bonds
				if (molecule.HasMark(Molecule.MoleculeNeedsBondTypes))
				{
					// Bond types are assigned before any hydrogens are added or placed.
					MolecularModeller.AssignBondTypes(molecule);
					molecule.Unmark(Molecule.MoleculeNeedsBondTypes);
				}

                // calculate coordinates of non-specified H atoms
                if (molecule.HasMark(Molecule.MoleculeNeedsHydrogenCoordinates))
                {
                    MolecularModeller.CalculateHydrogenCoordinates3D(molecule);
                    molecule.Unmark(Molecule.MoleculeNeedsHydrogenCoordinates);
                }

				// assign hydrogens
				if (molecule.HasMark(Molecule.MoleculeNeedsHydrogens))
				{
					// Coordinates are computed right after adding hydrogens, because the added
					// atoms have no positions of their own.
					MolecularModeller.AddHydrogens(molecule);
					MolecularModeller.CalculateHydrogenCoordinates3D(molecule);
					molecule.Unmark (Molecule.MoleculeNeedsHydrogens);
				}
			}

			// Donors and acceptors are determined after all hydrogens exist, since the added
			// hydrogens take part.
			molecularSystem.CalcHydrogenDonorsAndAcceptors();

			// Internal coordinates must be set up before the Cartesian positions are converted
			// into them.
			molecularSystem.SetupInternalCoordinates();

			molecularSystem.CartesianToInternal();
		}

		/// <summary>Creates an energy minimizer for the specified force field.</summary>
		private static EnergyMinimizer SetupEnergyMinimizer (ForceField forceField)
		{
			EnergyMinimizer minimizer = null;

			try
			{
				minimizer = new ConjugateGradientMinimizer(forceField);
				minimizer.Setup();
			}
			catch (Exception)
			{
				throw;
			}

			return minimizer;
		}

		/// <summary>
		/// Creates a force field for the specified molecular system.
		/// </summary>
		/// <param name="molecularSystem">
		/// The molecular system for which to create a force field.	
		/// </param>
		private static ForceField SetupForceField (MolecularSystem molecularSystem)
		{
			ForceField forceField = null;

			try
			{
				AmberVersion amberVersion = AmberVersion.Amber94;
				// The force field is fixed to the Amber94 parameter set.
				forceField = new Amber(molecularSystem, amberVersion);
				
				forceField.Initialize();
			}
			catch (Exception)
			{
				throw;
			}

			return forceField;
		}

        #endregion

		#region Molecule Entry Methods

		/// <summary>
		/// Creates new molecule entries for all molecules that do not yet have molecule entries.
		/// </summary>
		private void UpdateMoleculeEntries()
		{
			for (int i = 0; i < molecularSystem.CountMolecules; i++)
			{
				Molecule molecule = molecularSystem[i];

				// Molecules are matched by reference. Calling this repeatedly never creates a
				// duplicate entry.
				if (FindMoleculeEntry(molecule) == null)
				{
					MoleculeEntry entry = new MoleculeEntry(molecule);
					moleculeEntries.Add(entry);
				}
			}
		}

		#endregion

		#region Pairwise Ligand-Target Calculations

		/// <summary>Prepares the force field for pairwise ligand-target calculations.</summary>
		/// <param name="gridCenter">The grid center.</param>
		/// <param name="gridRange">The grid range.</param>
		/// <param name="gridDelta">The grid delta.</param>
		public void PrepareLigandTargetCalculations(Vector3D gridCenter, double gridRange, double gridDelta)
		{
			if (forceField != null)
				forceField.PrepareLigandTargetCalculations(gridCenter, gridRange, gridDelta);
		}

        #endregion

		#region Molecule Management

		/// <summary>Returns the total number of molecules of this molecular model.</summary>
		public int CountMolecules
		{
			get
			{
				// This counts model entries, not molecules in the system; the two agree only while
				// every molecule has an entry.
				return moleculeEntries.Count;
			}
		}

		/// <summary>Determines whether the specified molecule is associated with this molecular model.</summary>
		/// <param name="molecule">The molecule to test.</param>
		/// <returns>Returns <see langword="true"/> if the specified molecule is associated with <see langword="this"/> 
		/// molecular model, and returns <see langword="false"/> if the specified molecule is not associated with 
		/// <see langword="this"/> molecular model.</returns>
		public bool Contains (Molecule molecule)
		{
			return (FindMoleculeEntry(molecule) != null);
		}

		/// <summary>Determines whether the specified molecules are associated with this molecular model.</summary>
		/// <param name="molecules">The array of molecules to test.</param>
		/// <returns>Returns <see langword="true"/> if the specified molecules are associated with <see langword="this"/> 
		/// molecular model, and returns <see langword="false"/> if not all of the specified molecules are associated with 
		/// <see langword="this"/> molecular model.</returns>
		public bool Contains (Molecule[] molecules)
		{
			bool contains = true;

			// An empty array yields true.
			for (int i = 0; i < molecules.Length; i++)
			{
				if (!Contains(molecules[i]))
				{
					contains = false;
					break;
				}
			}

			return contains;
		}

		/// <summary>
		/// Determines whether this model's molecular system contains the specified molecule type.
		/// </summary>
		/// <param name="moleculeType">The molecule type to test.</param>
		/// <returns>Returns <see langword="true"/> if the molecular system contains a molecule 
		/// of the specified molecule type, and returns <see langword="false"/> if the molecular 
		/// does not contain a molecule of the specified molecule type.</returns>
		public bool Contains (MoleculeType moleculeType)
		{
			return molecularSystem.Contains(moleculeType);
		}

		/// <summary>Find the molecular shape of the specified molecule.</summary>
		/// <param name="molecule">The molecule.</param>
		/// <returns>Returns the molecular shape of the molecule, or <see langword="null"/> if 
		/// the molecular shape cannot be determined, for exaple, because the specified molecule 
		/// is not associated with this molecular model.</returns>
		public MolecularShape3D FindMolecularShape (Molecule molecule)
		{
			MoleculeEntry entry = FindMoleculeEntry(molecule);
			return (entry != null) ? entry.molecularShape : null;
		}

		/// <summary>Find the molecular shape of the molecule containing the specified amino acid.</summary>
		/// <param name="aminoAcid">The amino acid.</param>
		/// <returns>Returns the molecular shape of the molecule containing the amino acid, or <see langword="null"/>
		/// if the molecular shape cannot be determined, for exaple, because the specified amino 
		/// acid is not associated with this molecular model.</returns>
		public MolecularShape3D FindMolecularShape (AminoAcid aminoAcid)
		{
			MoleculeEntry entry = FindMoleculeEntry(aminoAcid);
			return (entry != null) ? entry.molecularShape : null;
		}

		/// <summary>Returns the molecule at the specified index.</summary>
		/// <param name="index">The index.</param>
		/// <returns>The molecule at the specified index.</returns>
		public Molecule GetMolecule (int index)
		{
			return moleculeEntries[index].molecule;
		}

		/// <summary>Returns the molecular shape of the molecule at the specified index.</summary>
		/// <param name="index">The index.</param>
		/// <returns>The molecular shape of the molecule at the specified index.</returns>
		public MolecularShape3D GetMolecularShape (int index)
		{
			return moleculeEntries[index].molecularShape;
		}

		/// <summary>
		/// Returns the molecular surface shape of the molecule at the specified index.
		/// </summary>
		/// <param name="index">The index.</param>
		/// <returns>The molecular surface shape of the molecule at the specified index.</returns>
		public MolecularSurfaceShape GetMolecularSurfaceShape (int index)
		{
			return moleculeEntries[index].molecularSurfaceShape;
		}

		/// <summary>Removes the molecule and all associated calculators from this molecular model.</summary>
		/// <param name="molecule">The molecule to be removed.</param>
		/// <exception cref="ArgumentNullException"><paramref name="molecule"/> is a null reference.</exception>
		public void Remove(Molecule molecule)
		{
			if (molecule == null)
				throw new ArgumentNullException("molecule");

			MoleculeEntry entry = FindMoleculeEntry(molecule);

			if (entry == null)
			{
				throw new InvalidOperationException(
					"MolecularModel.Remove: The specified molecule is not part of this molecular model: " 
					+ molecule.Name);
			}
			
			// The entry is dropped before the molecule leaves the system, which also discards its
			// calculators.
			moleculeEntries.Remove(entry);
			molecularSystem.Remove (molecule);
		}

		/// <summary>Removes the specified molecules and all associated calculators from this molecular model.</summary>
		/// <param name="molecules">The array of molecules to be removed.</param>
		/// <exception cref="ArgumentNullException"><paramref name="molecules"/> is a null reference.</exception>
		public void Remove(Molecule[] molecules)
		{
			if (molecules == null)
				throw new ArgumentNullException("molecules");

			for (int i = 0; i < molecules.Length; i++)
			{
				MoleculeEntry entry = FindMoleculeEntry(molecules[i]);

				if (entry == null)
				{
					throw new InvalidOperationException(
						"MolecularModel.Remove: The specified molecule is not part of this molecular model: " 
						+ molecules[i].Name);
				}
			
				// Each molecule is checked and its entry dropped one at a time. The system removal
				// happens once at the end.
				moleculeEntries.Remove(entry);
			}

			molecularSystem.Remove (molecules);
		}

		/// <summary>
		/// Removes the molecules in this molecular system of the specified molecule type and 
		/// removes all associated calculators.
		/// </summary>
		/// <remarks>
		/// This method removes the specified molecule types including any molecules containing them
		/// and the calculators associated with these molecules
		/// </remarks>
		/// <param name="moleculeType">The molecule type to be removed.</param>
		public void Remove(MoleculeType moleculeType)
		{
			Molecule[] molecules = molecularSystem.GetMolecules(moleculeType);
			this.Remove(molecules);
		}

		#endregion

		#region Calculator Management

		/// <summary>
		/// Adds the specified calculator at this
		/// model of the molecular mechanics system.
		/// </summary>
		/// <param name="calculator">
		/// The enrgy calculator to add to this model.
		/// </param>
		public void Add(MolecularCalculator<double> calculator)
		{
			if (calculator == null)
				throw new ArgumentNullException("calculator");

			// A calculator bound to the whole system is stored at model level. One bound to a
			// single molecule goes into that molecule's entry.
			if (calculator.MolecularSystem == molecularSystem)
			{
				Debug.Assert(molecularSystem == calculator.MolecularSystem, 
					"Calculator is not associated with this molecular system/model: MolecularModel.Add.calculator!");

				molecularCalculators.Add (calculator);
			}
			else if (calculator.MolecularSystem != null)
			{
				Debug.Assert(calculator.MolecularSystem is Molecule, 
					"Expected an IMolecularSystem of type Molecule: MolecularModel.Add");

				// The molecule must already have an entry; otherwise entry is null and the add
				// fails.
				MoleculeEntry entry = FindMoleculeEntry(calculator.MolecularSystem as Molecule);

				Debug.Assert (entry != null, 
					"Entry for molecule not found: MolecularModel.Add.calculator!");

				entry.molecularCalculators.Add (calculator);
			}
			else
			{
				throw new ArgumentException(
					"The specified calculator is not associated with a molecular system or a molecule", "calculator");
			}
		}

		/// <summary>Determines whether the specified calculator is contained in this molecular model.</summary>
		/// <param name="calculator">The calculator.</param>
		/// <returns>Returns <see langword="true"/> if the calculator is contained in this model, and
		/// returns <see langword="false"/> otherwise.</returns>
		public bool Contains(MolecularCalculator<double> calculator)
		{
			// This assumes a non-null calculator; the branch choice mirrors Add.
			if (calculator.MolecularSystem == molecularSystem)
			{
				return molecularCalculators.Contains(calculator);
			}
			else
			{
				Debug.Assert(calculator.MolecularSystem is Molecule, 
					"Expected an IMolecularSystem of type Molecule: MolecularModel.Contains");

				MoleculeEntry entry = FindMoleculeEntry(calculator.MolecularSystem as Molecule);
			
				if (entry != null) 
					return entry.molecularCalculators.Contains (calculator);
				else
					return false;
			}
		}

		/// <summary>
		/// Removes the specified calculator from this
		/// model of the molecular system.
		/// </summary>
		/// <remarks>
		/// This method is usually automatically called upon calling the dispose
		/// method of the corresponding compound in cases where it is part of a model:
		/// In these cases the model keeps references to the compounds it refers to.
		/// </remarks>
		/// <param name="calculator">
		/// The calculator to remove from this model.
		/// </param>
		public void Remove (MolecularCalculator<double> calculator)
		{
			if (calculator == null)
				throw new ArgumentNullException("calculator");

			if (calculator.MolecularSystem == molecularSystem)
			{
				Debug.Assert(molecularSystem == calculator.MolecularSystem, 
					"Calculator is not associated with this molecular system/model: MolecularModel.Add.calculator!");

				molecularCalculators.Remove(calculator);
			}
			else if (calculator.MolecularSystem != null)
			{
				Debug.Assert(calculator.MolecularSystem is Molecule, 
					"Expected an IMolecularSystem of type Molecule: MolecularModel.Remove");

				MoleculeEntry entry = FindMoleculeEntry(calculator.MolecularSystem as Molecule);

				Debug.Assert (entry != null, 
					"Entry for molecule not found: MolecularModel.Add.calculator!");

				entry.molecularCalculators.Remove (calculator);
			}
			else
			{
				throw new ArgumentException(
					"The specified calculator is not associated with a molecular system or a molecule", "calculator");
			}
		}

		#endregion

		#region Energy Minimization

		/// <summary>
		/// Returns the energy minimizer applied to situations where the molecular mechanics
		/// system tries to minimize its energy.
		/// </summary>
		/// <remarks>
		/// Tn general, the molecular mechanics system automatically
		/// sets up its miniimzer upon being initialized.
		/// </remarks>
		public EnergyMinimizer EnergyMinimizer
		{
			get
			{
				return energyMinimizer;
			}
		}

		/// <summary>
		/// The internal force field object
		/// that is used to calculate the energy of interactions
		/// between the internal compounds.
		/// </summary>
		public ForceField ForceField
		{
			get
			{
				return forceField;
			}
		}

		/// <summary>Determines whether the molecular setting contains a force field.</summary>
		public bool HasForceField
		{
			get 
			{
				return (forceField != null);
			}
		}

		/// <summary>Calculates the next forces acting on the atoms of this molecular setting.</summary>
		public void CalcForces()
		{
			if (forceField != null)
				forceField.CalcForces();
		}

		/// <summary>Calculates the RMS gradient.</summary>
		public double CalcRmsGradient()
		{
			return (forceField != null) ? forceField.CalcRmsGradient() : 0;
		}

		/// <summary>
		/// Calculates the total energy of the molecular mechanics system.
		/// </summary>
		public double CalcEnergy()
		{
			return (forceField != null) ? forceField.CalcEnergy() : 0;
		}

		/// <summary>Calculates the total potential energy of the specified type.</summary>
		/// <param name="energyType">The type of energy calculation to perform.</param>
		public double CalcEnergy(ForceField.EnergyType energyType)
		{
			double energy = 0;

			if (forceField != null)
			{
				// The energy terms are saved, only the requested term is enabled for one
				// evaluation, and then the saved set is restored. This leaves the force field's
				// configuration as it was.
				bool[] previouslyEnabled = forceField.GetEnabledEnergyTerms(); 
				forceField.EnableEnergyTerms(false);
				forceField.Enable(energyType, true);

				energy = forceField.CalcEnergy();
				
				forceField.EnableEnergyTerms(previouslyEnabled);
			}

			return energy;
		}

        /// <summary>Calculates the total intermolecular potential energy.</summary>
        public double CalcInterMolecularEnergy()
		{
			return (forceField != null) ? forceField.CalcInterMolecularEnergy() : 0;
		}

        /// <summary>Calculates the total inter-molecular potential energy of the specified type.</summary>
		/// <param name="energyType">The type of energy calculation to perform.</param>
        public double CalcInterMolecularEnergy(ForceField.EnergyType energyType)
		{
			double energy = 0;

			if (forceField != null)
			{
				// Same save, enable-one, restore pattern as CalcEnergy(energyType), here for
				// intermolecular energy.
				bool[] previouslyEnabled = forceField.GetEnabledEnergyTerms(); 
				forceField.EnableEnergyTerms(false);
				forceField.Enable(energyType, true);

				energy = forceField.CalcInterMolecularEnergy();

				forceField.EnableEnergyTerms(previouslyEnabled);
			}

			return energy;
		}

		/// <summary>Calculates the total potential energy associated with the ligand molecules of this molecular setting.</summary>
		public double CalcLigandEnergy()
		{
			return (forceField != null) ? forceField.CalcLigandEnergy() : 0;
		}

		/// <summary>
		/// Calculates the total ligand-target potential energy.
		/// </summary>
		public double CalcLigandTargetEnergy()
		{
			return (forceField != null) ? forceField.CalcLigandTargetEnergy() : 0;
		}

		/// <summary>
		/// Calculates a single point, usually within an optimization process.
		/// </summary>
        public double CalcSinglePoint()
		{
			return (forceField != null) ? forceField.CalcSinglePoint() : 0;
		}


		#endregion

		#region Private methods

		/// <summary>Finds the molecule excry belonging to the specified molecule.</summary>
		/// <param name="molecule">The molecule.</param>
		/// <returns>The molecule entry belonging to the specified molecule,
		/// or <see langword="null"/> if no entry could be found.</returns>
		private MoleculeEntry FindMoleculeEntry(Molecule molecule)
		{
			MoleculeEntry entry = null;

			for (int i = 0; i < moleculeEntries.Count; i++)
			{
				// Comparison is by reference and stops at the first match.
				if (moleculeEntries[i].molecule == molecule)
				{
					entry = moleculeEntries[i];
					break;
				}
			}
			
			return entry;
		}

		/// <summary>Finds the molecule excry containing the specified amino acid.</summary>
		/// <param name="aminoAcid">The amino acid.</param>
		/// <returns>The molecule entry belonging to the specified amino acid,
		/// or <see langword="null"/> if no entry could be found.</returns>
		private MoleculeEntry FindMoleculeEntry(AminoAcid aminoAcid)
		{
			MoleculeEntry entry = null;

			for (int i = 0; i < moleculeEntries.Count; i++)
			{
				Molecule molecule = moleculeEntries[i].molecule;

				// Only peptide molecules can contain amino acids; other molecule types are
				// skipped.
				if (molecule is Peptide)
				{
					Peptide peptide = molecule as Peptide;

					if (peptide.Contains(aminoAcid))
					{
						entry = moleculeEntries[i];
						break;
					}
				}
			}
			
			return entry;
		}

		#endregion

        #region MoleculeEntry

		/// <summary>
		/// Holds information about a molecule of this molecular model.
		/// </summary>
		private class MoleculeEntry
		{
			/// <summary>The molecule associated with this molecule entry.</summary>
			public Molecule molecule = null;

			/// <summary>The molecular shape associated with this molecule entry.</summary>
			public MolecularShape3D molecularShape = null;

			/// <summary>The molecular surface shape associated with this molecule entry.</summary>
			public MolecularSurfaceShape molecularSurfaceShape = null;

			/// <summary>The molecular calculators associated with this molecule entry.</summary>
			public List<MolecularCalculator<double>> molecularCalculators = 
				new List<MolecularCalculator<double>>(5);

			/// <summary>Initializes a new instance of the <see cref="MoleculeEntry"/> class.</summary>
			/// <param name="molecule">The molecule to assoociate with the entry.</param>
			public MoleculeEntry (Molecule molecule)
			{
				this.molecule = molecule;

				// Both shapes are created once, when the entry is made, and are not refreshed if
				// the molecule changes later.
				molecularShape = molecule.CreateShape() as MolecularShape3D;
				molecularSurfaceShape = molecule.MolecularSurface.CreateShape() as MolecularSurfaceShape;
			}
		}

		#endregion
	}

	#endregion
}

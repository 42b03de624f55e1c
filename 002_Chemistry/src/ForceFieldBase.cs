using System;
using System.Collections.Generic;

using Base;
using Space3D;

namespace Chemistry
{

	/// <summary>
	/// Abstract base class of force fields.
	/// </summary>

	public abstract class ForceFieldBase : ForceField
	{

		#region Private data members

		private MolecularSystem						molecularSystem = null;
		/// <summary>
		/// There is one slot per EnergyType value, indexed by the enum's integer value. A slot
		/// stays null until Add stores a term of that type.
		/// </summary>
		private ForceFieldTerm[]					forceFieldTerms = new ForceFieldTerm[7];
		private List<NonBondedAtomPair>[]			nonBondedCache = null;
		private AtomVector							movableAtoms = null;
		
		/// <summary>
		/// This is the upper bound on the total pairs summed over all molecules. Above it, the
		/// cache is dropped entirely.
		/// </summary>
		private const int							maxNonBondedCacheEntries = 5000000;

		#endregion

		#region Constructor

		/// <summary>
		/// Initializes an instance of this class.
		/// </summary>
		/// <param name="molecularSystem">Reference to the molecular system this instance applies to.</param>

		protected ForceFieldBase(MolecularSystem molecularSystem)
		{
			if(molecularSystem == null) throw new ArgumentNullException("molecularSystem");

			this.molecularSystem = molecularSystem;
		}

		#endregion

		#region Public properties

		/// <summary>
		/// Gets the name of the force field.
		/// </summary>

		public override string Name { get { return "Generic force field"; } }

		#endregion

		#region Protected properties

		/// <summary>
		/// Gets the molecular system associated with this force field.
		/// </summary>

		internal override MolecularSystem MolecularSystem { get { return molecularSystem; } }

		#endregion

		#region Protected methods

		/// <summary>
		/// Adds an energy term to the specified force field type.
		/// </summary>
		/// <param name="forceFieldTerm">An instance of a derived class of ForceFieldTerm.</param>

		protected void Add(ForceFieldTerm forceFieldTerm)
		{
			if(forceFieldTerm == null) throw new ArgumentNullException("forceFieldTerm");
			forceFieldTerm.ForceField = this;
			int type = (int)forceFieldTerm.EnergyType;
			// A later Add of the same EnergyType replaces the earlier term.
			forceFieldTerms[type] = forceFieldTerm;
		}

		/// <summary>
		/// Retrieves an energy term instance of the requested force field type.
		/// </summary>
		/// <param name="energyType">Type of energy term.</param>
		/// <returns>Instance of the specified energy term.</returns>

		protected ForceFieldTerm GetForceFieldTerm(ForceField.EnergyType energyType)
		{
			// This returns null for a type that has no term. Callers guard with IsEnabled first.
			return forceFieldTerms[(int)energyType];
		}

		#endregion
		
		#region Energy terms management

		/// <summary>
		/// Enables or disables an energy term.
		/// </summary>
		/// <param name="energyType">Type of the energy term to enable or disable.</param>
		/// <param name="enabled">True to enable, false to disable.</param>

		public override void Enable(ForceField.EnergyType energyType, bool enabled)
		{
			// Enabling a type that has no term is silently ignored, so IsEnabled stays false for
			// it.
			if(forceFieldTerms[(int)energyType] != null)
				forceFieldTerms[(int)energyType].Enabled = enabled;
		}

		/// <summary>
		/// Queries whether a certain energy term is enabled or not.
		/// </summary>
		/// <param name="energyType">Type of energy term to query.</param>
		/// <returns>True if enabled, false if disabled.</returns>

		public override bool IsEnabled(ForceField.EnergyType energyType)
		{
			return (forceFieldTerms[(int)energyType] != null ? forceFieldTerms[(int)energyType].Enabled : false);
		}

		/// <summary>
		/// Indicates whether the non-bonded pair list must be updated or not, depending on which
		/// energy terms are active.
		/// </summary>

		private bool MustUpdateNonBondedCache
		{
			get
			{
				// A refresh is needed only when the cache exists and at least one pair-based term
				// is enabled. When the cache is null, this returns false whatever terms are
				// enabled.
				return (nonBondedCache != null &&
						(IsEnabled(ForceField.EnergyType.VanDerWaals ) ||
						 IsEnabled(ForceField.EnergyType.ElectroStatic) ||
						 IsEnabled(ForceField.EnergyType.HBond) ||
						 IsEnabled(ForceField.EnergyType.Solvation)));
			}
		}

		#endregion

		#region Public methods

		#region Initialization

		public override void Initialize()
		{
			// Parameters must be loaded before terms are set up, and both must succeed before any
			// assignment runs.
			if(!LoadForceFieldParams()) throw new Base.OperationFailedException("Failed to load force field parameters", "ForceFieldBase.Initialize");

			if(!SetupForceFieldTerms()) throw new Base.OperationFailedException("Failed to setup force field energy terms", "ForceFieldBase.Initialize");

			// Atom types are ensured before parameters are assigned, because the assignment steps
			// act on typed atoms.
			EnsureAtomTypes();
			AssignForceFieldParams();
			// The cache is built before movable atoms are computed. Both depend on the current
			// molecule list.
			SetupNonBondedCache();
			RecalcMovableAtoms();

			molecularSystem.MoleculeAdded += new EventHandler<MoleculeAddedEventArgs>(MolecularSystem_MoleculeAdded);
			molecularSystem.MoleculeRemoved += new EventHandler<MoleculeRemovedEventArgs>(MolecularSystem_MoleculeRemoved);
			molecularSystem.MoleculesRemoved += new EventHandler<MoleculesRemovedEventArgs>(MolecularSystem_MoleculesRemoved);

			// Handlers are attached to the molecules present now; a molecule added later gets them
			// when it is added.
			for(int index = 0; index < molecularSystem.CountMolecules; index++)
			{
				Molecule molecule = molecularSystem[index];
				molecule.MoleculeTypeChanged += new EventHandler<MoleculeEventArgs>(Molecule_MoleculeTypeChanged);
				molecule.HydrogensAdded += new EventHandler<MoleculeEventArgs>(Molecule_HydrogensAdded);
				molecule.MechanicsActiveChanged += new EventHandler<MoleculeEventArgs>(Molecule_MechanicsActiveChanged);
				molecule.MechanicsStationaryChanged += new EventHandler<MoleculeEventArgs>(Molecule_MechanicsStationaryChanged);
			}
		}

		#endregion

		#region Chemical energy calculation

		public override void CalcMechanicsParameters()
		{
			// Types are reassigned first so that parameter assignment uses the fresh types.
			AssignAtomTypes();
			AssignForceFieldParams();
		}

		#endregion

		#endregion

		#region Protected methods

		#region Abstract methods

		protected abstract bool LoadForceFieldParams();
		protected abstract bool SetupForceFieldTerms();
		
		protected abstract void AssignAtomTypes(Molecule molecule);
		protected abstract void AssignBondStretchParams(Molecule molecule);
		protected abstract void AssignAngleBendParams(Molecule molecule);
		protected abstract void AssignTorsionalParams(Molecule molecule);
		protected abstract void AssignVanDerWaalsParams(Molecule molecule);
		protected abstract void AssignHBondParams(Molecule molecule);
		protected abstract void EnsureAtomTypes(Molecule molecule);

		#endregion

		#region Assignment of atom types and force field parameters
		
		private void AssignAtomTypes()
		{
			for(int index = 0; index < molecularSystem.CountMolecules; index++)
				AssignAtomTypes(molecularSystem[index]);
		}

		private void AssignForceFieldParams()
		{
			for(int index = 0; index < molecularSystem.CountMolecules; index++)
			{
				Molecule molecule = molecularSystem[index];
				AssignForceFieldParams(molecule);
			}
		}

		private void AssignForceFieldParams(Molecule molecule)
		{
			AssignBondStretchParams(molecule);
			AssignAngleBendParams(molecule);
			AssignTorsionalParams(molecule);
			AssignVanDerWaalsParams(molecule);
			AssignHBondParams(molecule);
		}

		protected virtual bool CanAssignBondStretchParam(Bond bond) { return(true); }
		protected virtual bool CanAssignAngleBendParam(BondAngle bondAngle) { return(true); }
		protected virtual bool CanAssignTorsionalParams(BondTorsion bondTorsion) { return(true); }
		protected virtual bool CanAssignVanDerWaalsParam(Atom atom) { return(true); }
		protected virtual bool CanAssignHBondParams(Atom atomA, Atom atomB) { return(true); }

		#endregion

		#region Management of missing hydrogen atoms

		private void EnsureAtomTypes()
		{
			for(int index = 0; index < molecularSystem.CountMolecules; index++)
			{
				Molecule molecule = molecularSystem[index];
				EnsureAtomTypes(molecule);
			}
		}

		#endregion

		#region Neighbor lists

		internal List<NonBondedAtomPair> GetNonBondedCache(Molecule molecule)
		{
			if(nonBondedCache != null)
			{
				// The cache is indexed by molecule position, so it must be rebuilt whenever
				// molecules are added or removed. The event handlers below do this.
				int index = molecularSystem.IndexOf(molecule);
				return nonBondedCache[index];
			}
			else
				return null;
		}

		/// <summary>
		/// This rebuilds the whole pair cache from scratch for every molecule, using current
		/// coordinates.
		/// </summary>
		private void SetupNonBondedCache()
		{
			if(nonBondedCache != null)
			{
				// Only the last slot is skipped, and it is neither cleared nor nulled; every other
				// list is cleared before the whole array is released below.
				for(int index = 0; index < nonBondedCache.Length - 1; index++)
				{
					nonBondedCache[index].Clear();
					nonBondedCache[index] = null;
				}

				nonBondedCache = null;
			}

			long count = 0;

			for(int index = 0, length = molecularSystem.CountMolecules; index < length; index++)
			{
				int countAtoms = molecularSystem[index].CountAtoms;
				// Each molecule adds n(n-1)/2 atom pairs. Three molecules of 1000 atoms give 3 *
				// 499500 = 1498500 pairs. The sum is a long, so a molecule of many thousand atoms
				// does not wrap past int.MaxValue.
				count += ((long)countAtoms * (countAtoms - 1)) / 2;
			}

			// Only intramolecular pairs are counted against the limit. When the limit is exceeded,
			// no cache is kept at all, and GetNonBondedCache returns null for every molecule.
			bool store = (count <= maxNonBondedCacheEntries);

			if(store)
			{
				nonBondedCache = new List<NonBondedAtomPair>[molecularSystem.CountMolecules];

				for(int Index = 0; Index < molecularSystem.CountMolecules; Index++)
				{
					Molecule molecule = molecularSystem[Index];

					int countAtoms = molecule.CountAtoms;
					nonBondedCache[Index] = new List<NonBondedAtomPair>((countAtoms * (countAtoms - 1)) / 2);

					for(int a = 0, length = countAtoms - 1; a < length; a++)
					{
						Atom atom = molecule.GetAtom(a);

						for(int b = a + 1; b < countAtoms; b++)
						{
							Atom neighbor = molecule.GetAtom(b);

							Atom.Connectivity connectivity = Atom.Connectivity.NonBonded;
							
							// Connectivity is only looked up for pairs closer than this cutoff.
							// Pairs farther apart are always treated as NonBonded.
							const double distanceCut = 4.62;

							double distance = Vector3D.CalcDistance(atom, neighbor);
							if(distance < distanceCut)
							{
								connectivity = atom.GetConnectivity(neighbor);
							}

							// Pairs whose connectivity is neither 1-4 nor non-bonded are never
							// stored, so later terms never see them. 1-4 pairs are stored with
							// their flag set.
							if(connectivity == Atom.Connectivity.Connected14 || connectivity == Atom.Connectivity.NonBonded)
							{
								NonBondedAtomPair pair = new NonBondedAtomPair(atom, neighbor, connectivity == Atom.Connectivity.Connected14);
								// The distance is stored at build time. It is refreshed before
								// energy or force evaluation only if MustUpdateNonBondedCache
								// holds.
								pair.distance = distance;
								nonBondedCache[Index].Add(pair);
							}
						}
					}
				}
			}
			else
				nonBondedCache = null;
		}

		private void UpdateNonBondedCache(Molecule molecule)
		{
			List<NonBondedAtomPair> pairs = GetNonBondedCache(molecule);

			if(pairs != null)
			{
				for(int index = 0; index < pairs.Count; index++)
				{
					NonBondedAtomPair pair = pairs[index];

					double distance = Vector3D.CalcDistance(pair.atomA, pair.atomB);
					pair.distance = distance;
				}
			}
		}

		private void UpdateNonBondedCache()
		{
			for(int index = 0; index < molecularSystem.CountMolecules; index++)
			{
				Molecule molecule = molecularSystem[index];
				// Molecules that are not mechanics-active keep the distances from their last
				// update.
				if(!molecule.MechanicsActive) continue;

				UpdateNonBondedCache(molecule);
			}
		}

		#endregion

		#region Energy and force calculation

		private double CalcEnergy(ForceField.EnergyType energyType)
		{
			// A disabled or absent term contributes 0 to the total.
			return(IsEnabled(energyType) ? GetForceFieldTerm(energyType).CalcEnergy(molecularSystem) : 0.0);
		}

		private double CalcInterMolecularEnergy(ForceField.EnergyType energyType)
		{
			return(IsEnabled(energyType) ? GetForceFieldTerm(energyType).CalcInterMolecularEnergy(molecularSystem) : 0.0);
		}

		private void CalcForces(ForceField.EnergyType energyType)
		{
			if(IsEnabled(energyType)) GetForceFieldTerm(energyType).CalcForces(molecularSystem);
		}

		#endregion

		#endregion

		#region Public methods

		#region Energy and force calculation

		public override double CalcEnergy()
		{
			double energy = 0.0;

			if(MustUpdateNonBondedCache) UpdateNonBondedCache();

			energy += CalcEnergy(ForceField.EnergyType.BondStretch);
			energy += CalcEnergy(ForceField.EnergyType.AngleBend);
			energy += CalcEnergy(ForceField.EnergyType.Torsional);
			energy += CalcEnergy(ForceField.EnergyType.VanDerWaals);
			energy += CalcEnergy(ForceField.EnergyType.ElectroStatic);
			energy += CalcEnergy(ForceField.EnergyType.HBond);
			energy += CalcEnergy(ForceField.EnergyType.Solvation);

			return energy;
		}

		public override double CalcInterMolecularEnergy()
		{
			double energy = 0.0;

			// With zero or one molecule there are no intermolecular pairs, so the result is 0.
			if(molecularSystem.CountMolecules > 1)
			{
				energy += CalcInterMolecularEnergy(ForceField.EnergyType.VanDerWaals);
				energy += CalcInterMolecularEnergy(ForceField.EnergyType.ElectroStatic);
				energy += CalcInterMolecularEnergy(ForceField.EnergyType.HBond);
				energy += CalcInterMolecularEnergy(ForceField.EnergyType.Solvation);
			}

			return energy;
		}

		public override double CalcLigandEnergy()
		{
			double energy = 0.0;

			int ligands = molecularSystem.CountLigands;
			for(int index = 0; index < ligands; index++)
			{
				Molecule molecule = molecularSystem.GetLigand(index);

				// Only the ligand's own pair list is refreshed here, not the whole system.
				if(MustUpdateNonBondedCache) UpdateNonBondedCache(molecule);

				// Solvation is not summed for ligands, unlike CalcEnergy.
				if(IsEnabled(ForceField.EnergyType.BondStretch ))	energy += GetForceFieldTerm(ForceField.EnergyType.BondStretch ).CalcEnergy(molecule);
				if(IsEnabled(ForceField.EnergyType.AngleBend   ))	energy += GetForceFieldTerm(ForceField.EnergyType.AngleBend   ).CalcEnergy(molecule);
				if(IsEnabled(ForceField.EnergyType.Torsional   ))	energy += GetForceFieldTerm(ForceField.EnergyType.Torsional   ).CalcEnergy(molecule);
				if(IsEnabled(ForceField.EnergyType.VanDerWaals ))	energy += GetForceFieldTerm(ForceField.EnergyType.VanDerWaals ).CalcEnergy(molecule);
				if(IsEnabled(ForceField.EnergyType.ElectroStatic))	energy += GetForceFieldTerm(ForceField.EnergyType.ElectroStatic).CalcEnergy(molecule);
				if(IsEnabled(ForceField.EnergyType.HBond       ))	energy += GetForceFieldTerm(ForceField.EnergyType.HBond       ).CalcEnergy(molecule);
			}

			return energy;
		}

		public override double CalcLigandTargetEnergy()
		{
			double energy = 0.0;

			return energy;
		}

		public override void CalcForces()
		{
			if(MustUpdateNonBondedCache) UpdateNonBondedCache();

			// Forces are zeroed before the terms run, since each term accumulates into the atoms'
			// force vectors.
			molecularSystem.ResetAtomicForces();

			CalcForces(ForceField.EnergyType.BondStretch);
			CalcForces(ForceField.EnergyType.AngleBend);
			CalcForces(ForceField.EnergyType.Torsional);
			CalcForces(ForceField.EnergyType.VanDerWaals);
			CalcForces(ForceField.EnergyType.ElectroStatic);
			CalcForces(ForceField.EnergyType.HBond);
			CalcForces(ForceField.EnergyType.Solvation);
		}

		/// <summary>
		/// Energies are summed first, then forces are reset and recomputed. Both use the same cache
		/// refresh.
		/// </summary>
		public override double CalcSinglePoint()
		{
			double energy = 0.0;

			if(MustUpdateNonBondedCache) UpdateNonBondedCache();

			energy += CalcEnergy(ForceField.EnergyType.BondStretch);
			energy += CalcEnergy(ForceField.EnergyType.AngleBend);
			energy += CalcEnergy(ForceField.EnergyType.Torsional);
			energy += CalcEnergy(ForceField.EnergyType.VanDerWaals);
			energy += CalcEnergy(ForceField.EnergyType.ElectroStatic);
			energy += CalcEnergy(ForceField.EnergyType.HBond);
			energy += CalcEnergy(ForceField.EnergyType.Solvation);

			molecularSystem.ResetAtomicForces();

			CalcForces(ForceField.EnergyType.BondStretch);
			CalcForces(ForceField.EnergyType.AngleBend);
			CalcForces(ForceField.EnergyType.Torsional);
			CalcForces(ForceField.EnergyType.VanDerWaals);
			CalcForces(ForceField.EnergyType.ElectroStatic);
			CalcForces(ForceField.EnergyType.HBond);
			CalcForces(ForceField.EnergyType.Solvation);

			return energy;
		}

		public override double CalcRmsGradient()
		{
			double sumSqr = 0.0;
			int count = 0;

			for(int index = 0; index < molecularSystem.CountMolecules; index++)
			{
				Molecule molecule = molecularSystem[index];
				for(int a = 0; a < molecule.CountAtoms; a++)
				{
					Atom atom = molecule.GetAtom(a);
					sumSqr += atom.Force.SquareLength;
					count++;
				}
			}

			// This is the RMS over 3 components per atom. For 2 atoms with squared force lengths 3
			// and 9, the result is sqrt(12 / 6) = sqrt(2). With no atoms, count is 0 and the
			// division gives NaN.
			sumSqr = Math.Sqrt(sumSqr / (3 * count));
			return sumSqr;
		}

		#endregion

		#endregion

		#region Internal properties and methods

		internal override AtomVector MovableAtoms { get { return movableAtoms; } }

		private AtomVector CalcMovableAtoms()
		{
			return new AtomVector(molecularSystem.GetMovableAtoms());
		}

		private void RecalcMovableAtoms()
		{
			movableAtoms = CalcMovableAtoms();
		}

		internal override void UpdateMolecularSystem()
		{
			molecularSystem.CartesianToInternal();
		}

		/// <summary>Rebuilds what follows the order of the molecules, after the system was reordered.</summary>
		internal void HandleMoleculesReordered()
		{
			SetupNonBondedCache();
			RecalcMovableAtoms();
			HandleMoleculeTypeChanged(null);
		}

		#endregion
	
		#region Event handling

		private void Molecule_HydrogensAdded(object sender, MoleculeEventArgs e)
		{
			// Events from molecules outside this system are rejected rather than processed.
			if(!molecularSystem.Contains(e.Molecule)) throw new ArgumentException("The specified molecule is not part of the molecular system associated with this force field", "e");

			HandleMoleculeHydrogensAdded(e);
		}

		private void Molecule_HydrogensRemoved(object sender, MoleculeEventArgs e)
		{
			if(!molecularSystem.Contains(e.Molecule)) throw new ArgumentException("The specified molecule is not part of the molecular system associated with this force field", "e");

			HandleMoleculeHydrogensRemoved(e);
		}

		private void Molecule_MechanicsActiveChanged(object sender, MoleculeEventArgs e)
		{
			if(!molecularSystem.Contains(e.Molecule)) throw new ArgumentException("The specified molecule is not part of the molecular system associated with this force field", "e");

			HandleMoleculeMechanicsActiveChanged(e);
		}

		private void Molecule_MechanicsStationaryChanged(object sender, MoleculeEventArgs e)
		{
			if(!molecularSystem.Contains(e.Molecule)) throw new ArgumentException("The specified molecule is not part of the molecular system associated with this force field", "e");

			HandleMoleculeMechanicsStationaryChanged(e);
		}

		private void Molecule_MoleculeTypeChanged(object sender, MoleculeEventArgs e)
		{
			if(!molecularSystem.Contains(e.Molecule)) throw new ArgumentException("The specified molecule is not part of the molecular system associated with this force field", "e");

			HandleMoleculeTypeChanged(e);
		}

		private void MolecularSystem_MoleculeAdded(object sender, MoleculeAddedEventArgs e)
		{
			if(!molecularSystem.Contains(e.Molecule)) throw new ArgumentException("The specified molecule is not part of the molecular system associated with this force field", "e");

			e.Molecule.MoleculeTypeChanged += new EventHandler<MoleculeEventArgs>(Molecule_MoleculeTypeChanged);
			e.Molecule.HydrogensAdded += new EventHandler<MoleculeEventArgs>(Molecule_HydrogensAdded);
			e.Molecule.MechanicsActiveChanged += new EventHandler<MoleculeEventArgs>(Molecule_MechanicsActiveChanged);
			e.Molecule.MechanicsStationaryChanged += new EventHandler<MoleculeEventArgs>(Molecule_MechanicsStationaryChanged);
			HandleMolecularSystemMoleculeAdded(e);
		}

		/// <summary>
		/// No membership check is made here, since the molecule has already left the system.
		/// </summary>
		private void MolecularSystem_MoleculeRemoved(object sender, MoleculeRemovedEventArgs e)
		{
			HandleMolecularSystemMoleculeRemoved(e);
		}

		private void MolecularSystem_MoleculesRemoved(object sender, MoleculesRemovedEventArgs e)
		{
			HandleMolecularSystemMoleculesRemoved(e);
		}

		#endregion

		#region Event handlers

		/// <summary>
		/// Handles an event raised by a molecule instance of this molecular system when hydrogen atoms have been added to the molecule.
		/// </summary>
		/// <param name="e">Information pertaining to the event.</param>

		protected virtual void HandleMoleculeHydrogensAdded(MoleculeEventArgs e)
		{
			// Adding hydrogens changes the atom set, so types and parameters are recomputed for
			// this molecule, then the pair cache and the movable atoms are rebuilt.
			AssignAtomTypes(e.Molecule);
			AssignForceFieldParams(e.Molecule);
			SetupNonBondedCache();
			RecalcMovableAtoms();
		}

		/// <summary>
		/// Handles an event raised by a molecule instance of this molecular system when hydrogen atoms have been removed from the molecule.
		/// </summary>
		/// <param name="e">Information pertaining to the event.</param>

		protected virtual void HandleMoleculeHydrogensRemoved(MoleculeEventArgs e)
		{
			AssignAtomTypes(e.Molecule);
			AssignForceFieldParams(e.Molecule);
			SetupNonBondedCache();
			RecalcMovableAtoms();
		}

		/// <summary>
		/// Handles an event raised when the molecule's Mechanics Active property changes.
		/// </summary>
		/// <param name="e">Information pertaining to the event.</param>

		protected void HandleMoleculeMechanicsActiveChanged(MoleculeEventArgs e)
		{
			RecalcMovableAtoms();
		}

		/// <summary>
		/// Handles an event raised when the molecule's Mechanics Stationary property changes.
		/// </summary>
		/// <param name="e">Information pertaining to the event.</param>

		protected void HandleMoleculeMechanicsStationaryChanged(MoleculeEventArgs e)
		{
			RecalcMovableAtoms();
		}

		/// <summary>
		/// Handles an event raised when the molecule's type property changes.
		/// </summary>
		/// <param name="e">Information pertaining to the event.</param>

		protected virtual void HandleMoleculeTypeChanged(MoleculeEventArgs e)
		{
			// nothing to do here
		}

		/// <summary>
		/// Handles an event raised by a molecular system instance associated with this instance when a molecule has been added to the molecular system.
		/// </summary>
		/// <param name="e">Information pertaining to the event.</param>

		protected virtual void HandleMolecularSystemMoleculeAdded(MoleculeAddedEventArgs e)
		{
			AssignAtomTypes(e.Molecule);
			AssignForceFieldParams(e.Molecule);
			// The cache is rebuilt after assignment, because its indices follow the new molecule
			// list.
			SetupNonBondedCache();
			RecalcMovableAtoms();
		}

		/// <summary>
		/// Handles an event raised by a molecular system instance associated with this instance when a molecule has been removed from the molecular system.
		/// </summary>
		/// <param name="e">Information pertaining to the event.</param>

		protected virtual void HandleMolecularSystemMoleculeRemoved(MoleculeRemovedEventArgs e)
		{
			// Removal shifts molecule indices, so the whole cache is rebuilt.
			SetupNonBondedCache();
			RecalcMovableAtoms();
		}

		/// <summary>
		/// Handles an event raised by a molecular system instance associated with this instance when molecules have been removed from the molecular system.
		/// </summary>
		/// <param name="e">Information pertaining to the event.</param>

		protected virtual void HandleMolecularSystemMoleculesRemoved(MoleculesRemovedEventArgs e)
		{
			SetupNonBondedCache();
			RecalcMovableAtoms();
		}
	
		#endregion
	
	}

}

using System;
using System.Collections.Generic;
using Base;

namespace Chemistry
{
	/// <summary>
	/// Implements the nonbonded potential energy term
	/// for a forcefield as a composition of other terms.
	/// </summary>
	/// <remarks>
	/// Here is how to use this class manually to calculate energies and forces:
	/// <code>
	/// // create a forcefield and at least two nonbonded energy terms to it
	/// MMFF94Forcefield ff = new MMFF94Forcefield();
	///
	/// // The nonbonded term is already a part of the forcefield
	/// // So we can access it by looking it by looking it up
	/// NonBondedTerm nonbondedTerm = (NonBondedTerm)ff.FindEnergyTerm(typeof(NonBondedTerm));
	/// 
	/// VanDerWaalsTerm vdwTerm = new VanDerWaalsTerm(ff);
	/// ElectrostaticTerm elecTerm = new ElectrostaticTerm(ff);
	/// nonbondedTerm.Add(vdwTerm); // add a vdwTerm
	/// nonbondedTerm.Add(elecTerm); // add an electrostatic term
	/// 
	/// // now create a molecule
	/// Molecule mol = new Moelcule();
	/// // ... add atoms and bonds here ...
	/// 
	/// // assign atomic masses and extended atom types to all atoms
	/// ff.AssignMasses(mol);
	/// ff.AssignExpandedAtomTypes(mol);
	/// 
	/// // now calculate the total nonbonded energy of the molecule
	/// double energy = nonbondedTerm.CalcEnergy(mol);
	/// 
	/// // or calculate the nonbonded energy between two molecules
	/// double energywitheachother = nonbondedTerm.CalcEnergyInter(molA, molB);
	/// 
	/// // or calculate the nonbonded forces
	/// nonbondedTerm.CalcForcesInter(molA, molB);
	/// </code>
	/// </remarks>
	public class NonBondedTerm : ForceFieldTermIntraInter
	{
		/// <summary>
		/// Member terms are unique by reference and by energy type; Add enforces both.
		/// </summary>
		List<ForceFieldTermIntraInter> forceFieldTerms =
			new List<ForceFieldTermIntraInter>(3);

		/// <summary>
		/// Instanties a new instance of the <see cref="NonBondedTerm"/> class.
		/// </summary>
		public NonBondedTerm()
		{
		}
	
		/// <summary>
		/// The type of the energy term.
		/// </summary>
		public override ForceField.EnergyType EnergyType
		{
			// A composite has no single energy type, so asking for one throws.
			get { throw new NotImplementedException("NonBondedTerm.EnergyType"); }
		}

		/// <summary>
		/// Calculates the intramolecular nonbonded (electrostatic and van der waals)
		/// energy of the specifed molecule.
		/// </summary>
		/// <param name="molecule">The molecule for which to calculate the Van der Waals energy.
		/// </param>
		/// <returns>The nonbonded (electrostatic and van der waals) energy.</returns>
		public override double CalcEnergy(Molecule molecule)
		{
			// Member terms are not summed here; the result is always 0 regardless of the members
			// added.
			return 0;
		}

		/// <summary>
		/// Calculates the intermolecular nonbonded (electrostatic and van der waals)
		/// energy between the two specifed molecules.
		/// </summary>
		/// <param name="moleculeA">The molecule A.</param>
		/// <param name="moleculeB">The molecule B.</param>
		/// <returns>The nonbonded (electrostatic and van der waals) energy.</returns>
		public override double CalcEnergyInter(Molecule moleculeA, Molecule moleculeB)
		{
			return 0;
		}
			
		/// <summary>
		/// Calculates the intramolecular nonbonded (electrostatic and van der waals)
		/// forces of the specified molecule.
		/// </summary>
		/// <param name="molecule">The molecule for which to calculate the Van der Waals
		/// forces.</param>
		/// <remarks>The calculated forces are added to the atomic <see cref="Atom.Force"/>
		/// vectors.</remarks>
		public override void CalcForces(Molecule molecule)
		{
		}

		/// <summary>
		/// Calculates the intermolecular nonbonded (electrostatic and van der waals)
		/// forces between the two specifed molecules.
		/// </summary>
		/// <param name="moleculeA">The molecule A.</param>
		/// <param name="moleculeB">The molecule B.</param>
		/// <remarks>The calculated forces are added to the atomic <see cref="Atom.Force"/>
		/// vectors of the atoms of both molecules.</remarks>
		public override void CalcForcesInter(Molecule moleculeA, Molecule moleculeB)
		{
		}

		/// <summary>
		/// Adds a new forcefield term of type <see cref="ForceFieldTermIntraInter"/>.
		/// </summary>
		/// <param name="forceFieldTerm">The force field term to add. May not be a null reference.</param>
		/// <exception cref="ArgumentNullException">The forcefield term
		/// is a null reference.</exception>
		/// <exception cref="DuplicateObjectException">The forcefield term is already a part of this
		/// NonBondedTerm object.</exception>
		/// <exception cref="ArgumentException">There is already a part of this object that is of
		/// the same type (has the same enery type) as the term to add.</exception>
		public void Add(ForceFieldTermIntraInter forceFieldTerm)
		{
			if (forceFieldTerm == null) throw new ArgumentNullException("forceFieldTerm");
			// The reference check comes first so that re-adding the same object reports a
			// duplicate rather than a type clash.
			if (this.forceFieldTerms.Contains(forceFieldTerm)) throw new DuplicateObjectException("Forcefield term is already part of the nonbonded term: " + ForceField.EnergyTypeToString(forceFieldTerm.EnergyType) ,"forceFieldTerm");
			if (FindForceFieldTerm(forceFieldTerm.EnergyType) != null) throw new ArgumentException("A forcefield term of this type is already part of the nonbonded term: " + ForceField.EnergyTypeToString(forceFieldTerm.EnergyType) , "forceFieldTerm");

			// Every member is bound to this term's force field when it is added; a later change of
			// this term's ForceField is not passed on to the members.
			forceFieldTerm.ForceField = this.ForceField;
			this.forceFieldTerms.Add(forceFieldTerm);
		}
			
		/// <summary>
		/// Looks up a member forcefield term with a given energy type.
		/// </summary>
		/// <param name="energyType">The energy type of the forcefield term.</param>
		/// <returns>The forcefield term or a null reference if none was found with the given
		/// energy type.</returns>
		private ForceFieldTermIntraInter FindForceFieldTerm(ForceField.EnergyType energyType)
		{
			ForceFieldTermIntraInter ff = null;

			for (int i = 0; i < forceFieldTerms.Count; i++)
			{
				if (forceFieldTerms[i].EnergyType == energyType)
				{
					ff = forceFieldTerms[i];
					break;
				}
			}
			// Returns the first match; Add ensures there is at most one per type.
			return ff; // do not find -> return null
		}

		/// <summary>
		/// Gets a member forcefield term with a given energy type.
		/// </summary>
		/// <param name="energyType">The energy type of the forcefield term.</param>
		/// <returns>The forcefield term or a null reference if none was found with the given
		/// energy type.</returns>
		/// <remarks>For a more objectifed approach use the typed variant
		/// <see cref="ForceField.GetEnergyTerm">ForceField.GetEnergyTerm</see> variant.
		/// </remarks>
		public ForceFieldTermIntraInter GetForceFieldTerm(ForceField.EnergyType energyType)
		{
			return FindForceFieldTerm(energyType);
		}

		/// <summary>
		/// Enables or disables a member forcefield term with a given type.
		/// </summary>
		/// <param name="energyType">The type of the member force field term.</param>
		/// <param name="enabled"><c>true</c> to enable or <c>false</c> to disable.</param>
		public void Enable(ForceField.EnergyType energyType, bool enabled)
		{
			ForceFieldTermIntraInter ff = FindForceFieldTerm(energyType);
			// An unknown energy type is silently ignored.
			if (ff != null) ff.Enabled = enabled;
		}

		/// <summary>
		/// Determines wether or not a member forcefield term with a given type is enabled.
		/// </summary>
		/// <param name="energyType">The energy type of the member force field term.</param>
		/// <returns><c>true</c> if the member forcefield term is enabled or <c>false</c> if
		/// it is disabled or not found..</returns>
		public bool IsEnabled(ForceField.EnergyType energyType)
		{
			ForceFieldTermIntraInter ff = FindForceFieldTerm(energyType);
			return ff != null ? ff.Enabled : false;
		}
	}
}

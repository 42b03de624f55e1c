/*
 * Simulates chemistry on top of the XSpace evolutionary space, with molecules as abstracta,
 * orbitals as interfaces and covalent bonds as interactions. Initialize clears the space, stores a
 * fragment distribution and a bond table, and stocks the space with freshly built fragment
 * molecules. The overridden hooks decide bonding: CanFormInteraction accepts two singly occupied
 * orbitals only if the bond they would form is single, double or triple and listed in the bond
 * table. FormInteraction pairs the orbitals into a CBond, and TriggerInteraction fuses the two
 * molecules into one and empties the originals. The bond table must be set by Initialize before
 * any feasibility check.
 */
using System;
using System.Diagnostics;

using System.Collections.Generic;



using Base;
using static Chemistry.PeriodicTable;
using Evolution.Lorlavia;

namespace Chemistry.Chemesis
{
	/// <summary>
	/// This class represents the chemical universe: an evolutionary and combinatorial space
	/// of chemical interfaces ( = AO orbitals) and their interactions (= pairing of unpaired
	/// electrons between orbitals to form valence bonds).  Chemical abstracta ( = atoms or
	/// molecules) located in the underlying evolutionary space are meant to represent 
	/// general chemical abstractions cooked up by the chemist.
	/// </summary>
	public class CChemicalXSpace : XSpace
	{
		/// <summary>
		/// Both are set only by Initialize and nulled by Reset; CreateResources and IsBondFeasible
		/// dereference them, so Initialize has to run first.
		/// </summary>
		private FragmentDistribution fragmentDistribution = null;
		private BondInformation bondInformation           = null;

		private bool   useInteractionProbabilityScale = true;
		private double interactionProbabilityScale    = 1.0;
		/// <summary>
		/// The setter throws ArgumentOutOfRangeException for values below 0 or above 1, so 0 and 1
		/// themselves are accepted.
		/// </summary>
		public double InteractionProbabilityScale
		{
			get { return interactionProbabilityScale; }
			set
			{ 
				if ((value < 0.0) ||
					(value > 1.0)) throw new ArgumentOutOfRangeException("InteractionProbabilityScale", "The scaling factor for interaction probabilities must satisfy condition: f ϵ [0, 1]");
				interactionProbabilityScale = value;
			}
		}
		public bool UseInteractionProbabilityScale
		{
			get { return useInteractionProbabilityScale; }
			set { useInteractionProbabilityScale = value; }
		}

		#region Ctor

		public CChemicalXSpace()
		{

		}

		#endregion

		#region Initialize()

		/// <param name="fragmentDistribution">The distribution of chemical fragments used to stock the space.</param>
		/// <param name="bondInformation">The set of bonds that may be formed within the space.</param>
		public void Initialize(FragmentDistribution fragmentDistribution, BondInformation bondInformation)
		{
			// Arguments are checked before Reset, so a call with a null argument throws without
			// clearing the current space.
			if (fragmentDistribution == null)
				throw new ArgumentNullException("fragmentDistribution");
			if (bondInformation == null)
				throw new ArgumentNullException("bondInformation");

			// Reset must come before the assignments below because it nulls both fields; with the
			// order reversed they would end up null.
			Reset();

			this.fragmentDistribution = fragmentDistribution;
			this.bondInformation      = bondInformation;

			// CreateResources reads fragmentDistribution, so it has to follow the assignments.
			CreateResources();
		}

		/// <summary>
		/// Clears the base space first, then drops the fragment distribution and bond table; the
		/// probability scale settings are kept.
		/// </summary>
		protected override void Reset()
		{
			base.Reset();

			fragmentDistribution = null;
			bondInformation      = null;
		}

		#endregion

		#region CalculateInteractionScore()

		/// <summary>
		/// Every pair of interfaces gets the same score of 1.0; neither the interfaces nor
		/// normalize affect the result.
		/// </summary>
		protected override double CalculateInteractionScore(        
			IInterface interfaceA, 
			IInterface interfaceB,
			bool       normalize)
		{
			return 1.0;
		}

		#endregion

		#region CanFormInteraction()

		/// <summary>
		/// Bad arguments throw: null, a non-COrbital, or an orbital whose Abstract is not a
		/// CMolecule. A chemically impossible pairing only returns false.
		/// </summary>
		protected override bool CanFormInteraction(IInterface interfaceA, IInterface interfaceB)
		{
			if (interfaceA == null)
				throw new ArgumentNullException("interfaceA");
			if (interfaceB == null)
				throw new ArgumentNullException("interfaceB");

			if (!(interfaceA is COrbital))
				throw new InvalidCastException("The specified interface I(A) is not of expected type [COrbital]: interfaceA");
			if (!(interfaceB is COrbital))
				throw new InvalidCastException("The specified interface I(B) is not of expected type [COrbital]: interfaceB");

			COrbital orbitalA = interfaceA as COrbital;
			COrbital orbitalB = interfaceB as COrbital;

			if (!(orbitalA.Abstract is CMolecule))
				throw new InvalidCastException("The specified interface I(A) is not associated with a molecule of expected type [CMolecule]: interfaceA");
			if (!(orbitalB.Abstract is CMolecule))
				throw new InvalidCastException("The specified interface I(B) is not associated with a molecule of expected type [CMolecule]: interfaceB");

			CAtom atomA = orbitalA.Atom;
			CAtom atomB = orbitalB.Atom;

			//  If both orbitals are unpaired then we can interact them to form a valence bond.  
			//  Furthermore, the resulting bond will consume a pair of unpaired electrons (i.e.
			//  the molecules will undergo an inter-molecular chemical reaction)...
			if ((orbitalA.OrbitalState != OrbitalState.OneValenceElectron) ||
				(orbitalB.OrbitalState != OrbitalState.OneValenceElectron))
				return false;

			//  Find and check the expected bond order.
			BondType expectedBondType = GetExpectedBondTypeSilent(atomA, atomB);
			// The expected type comes from the count of 2-electron bonds already joining the two
			// atoms. Any result other than Single, Double or Triple rejects the pair.
			if ((expectedBondType != BondType.Single) &&	
				(expectedBondType != BondType.Double) &&	
				(expectedBondType != BondType.Triple))
				return false;

			//  So far it is impossible to predict the outcome of a possible chemical 
			//  reaction based on steric factors etc.  Therefore, as long as we are in
			//  the realm of the desired bond, and as long as this bond is present in this
			//  particular chemical universe (there is purely no need to raise exceptions
			//  within this condition since any situation encountered is perfectly valid
			//  and should be considered a regular though rare outcome of a combinatorial
			//  event) we will continue bonding..
			if (!IsBondFeasible(atomA, atomB,
				expectedBondType))
				return false;

			//  So in the event of a valence bond event we know that we are dealing with
			//  interface with infinite resource, e.g. chemical molecules the formation
			//  of new offspring bonds etc. are not constrained by the imminent exhaustion
			//  of system resources.  (In short we are dealing with non-elitist interfaces)
			this.InteractionConsumesAbstracta = true;
			this.RestockConsumedAbstracta     = true;

			// The two flags above are written only when every check has passed; a rejected pair
			// leaves their earlier values in place.
			return true;
		}

		/// <summary>
		/// Delegates the mapping from a count of 2-electron bonds to a bond type to CBond.
		/// </summary>
		private static BondType GetBondType(int count2ElectronBonds)
		{
			return CBond.GetBondType(count2ElectronBonds);
		}
		/// <summary>
		/// Counts the 2-electron bonds already joining the two atoms and maps that count through
		/// CBond.GetBondType.
		/// </summary>
		private static BondType GetBondType(CAtom atomA, CAtom atomB)
		{
			int count2ElectronBonds = GetCountExisting2ElectronBondsAB(atomA, atomB);
			return GetBondType(count2ElectronBonds);
		}

		private static BondType GetExpectedBondType(int count2ElectronBonds)
		{
			return CBond.GetExpectedBondType(count2ElectronBonds);
		}
		/// <summary>
		/// Same count as GetBondType, mapped through CBond.GetExpectedBondType instead.
		/// </summary>
		private static BondType GetExpectedBondType(CAtom atomA, CAtom atomB)
		{
			int count2ElectronBonds = GetCountExisting2ElectronBondsAB(atomA, atomB);
			return GetExpectedBondType(count2ElectronBonds);
		}

		private static BondType GetExpectedBondTypeSilent(int count2ElectronBonds)
		{
			return CBond.GetExpectedBondTypeSilent(count2ElectronBonds);
		}
		/// <summary>
		/// Same lookup as GetExpectedBondType but through CBond's silent variant; this is the
		/// overload CanFormInteraction calls.
		/// </summary>
		private static BondType GetExpectedBondTypeSilent(CAtom atomA, CAtom atomB)
		{
			int count2ElectronBonds = GetCountExisting2ElectronBondsAB(atomA, atomB);
			return GetExpectedBondTypeSilent(count2ElectronBonds);
		}

		/// <summary>
		/// Counts from each atom's side. The Debug.Assert checks that both views agree but is
		/// compiled out of release builds, where only atom A's count is returned.
		/// </summary>
		private static int GetCountExisting2ElectronBondsAB(CAtom atomA, CAtom atomB)
		{
			int count2ElectronBondsAB = atomA.GetCount2ElectronBondsTo(atomB);
			int count2ElectronBondsBA = atomB.GetCount2ElectronBondsTo(atomA);

			Debug.Assert(
				count2ElectronBondsAB == count2ElectronBondsBA, "CChemicalXSpace.GetcCountExisting2ElectronBonds: The number of 2-electron bonds between atoms A and B is not consistent");

			return atomA.GetCount2ElectronBondsTo(atomB);
		}

		/// <summary>
		/// Linear scan of the bond table that stops at the first BondInfo defined for the two
		/// elements, in either order, with this bond type; an empty table makes every bond
		/// infeasible.
		/// </summary>
		private bool IsBondFeasible(CAtom atomA, CAtom atomB, BondType bondType)
		{
			bool isFeasible = false;

			for (int i=0; i<bondInformation.CountBondInfos; i++)
			{
				BondInfo bondInfo = bondInformation[i];
				if (bondInfo.IsDefinedFor(atomA.Element, atomB.Element, bondType))
				{
					isFeasible = true;
					break;
				}
			}

			return isFeasible;
		}

		#endregion

		#region FormI(AB)

		/// <summary>
		/// Unlike CanFormInteraction, this also requires both orbitals to be Mutable. It throws
		/// rather than returning false when either orbital cannot bond.
		/// </summary>
		protected override IInteraction FormInteraction(
			IInterface interfaceA, 
			IInterface interfaceB)
		{
			if (interfaceA == null)
				throw new ArgumentNullException("interfaceA");
			if (interfaceB == null)
				throw new ArgumentNullException("interfaceB");

			if (!(interfaceA is COrbital))
				throw new InvalidCastException("The specified interface I(A) is not of the expected type [COrbital]: interfaceA");
			if (!(interfaceB is COrbital))
				throw new InvalidCastException("The specified interface I(B) is not of the expected type [COrbital]: interfaceB");

			COrbital orbitalA = interfaceA as COrbital;
			COrbital orbitalB = interfaceB as COrbital;

			if (orbitalA.OrbitalType  != OrbitalType.Mutable              ||
				orbitalA.OrbitalState != OrbitalState.OneValenceElectron)
				throw new InvalidOperationException("The specified orbital O(A) is not able to build a valence bond");
			if (orbitalB.OrbitalType  != OrbitalType.Mutable              ||
				orbitalB.OrbitalState != OrbitalState.OneValenceElectron)
				throw new InvalidOperationException("The specified orbital O(B) is not able to build a valence bond");

			//  Since interaction exhaustion has been specified in [CanFormInteraction]
			//  as being consumable (hereby we are instantiating a consumable),
			//  we can now alter the metadata of the orbitals properly...
			orbitalA.OrbitalState = OrbitalState.TwoValenceElectrons;
			orbitalB.OrbitalState = OrbitalState.TwoValenceElectrons;

			// Both orbitals are now paired, so a second call with either of them throws.
			// CreateChemicalFragment uses this same path to pre-bond the atoms inside a fragment.
			return new CBond(orbitalA, orbitalB);
		}

		#endregion

		#region FormAB(I)

		/// <summary>
		/// Registers the bond with both of its atoms and builds one molecule from the two source
		/// molecules and the bond, then empties the sources. The returned array holds exactly that
		/// one molecule.
		/// </summary>
		protected override IAbstract[] TriggerInteraction(IInteraction interactionAB)
		{
			if (interactionAB == null)
				throw new ArgumentNullException("interactionAB");

			if (!(interactionAB is CBond))
				throw new InvalidCastException("The specified interaction is not of expected type [CBond]");
			if (!(interactionAB.InterfaceA is COrbital))
				throw new InvalidCastException("The specified interface I(A) is not of the expected type [COrbital]: interfaceA");
			if (!(interactionAB.InterfaceB is COrbital))
				throw new InvalidCastException("The specified interface I(B) is not of the expected type [COrbital]: interfaceB");

			COrbital orbitalA = interactionAB.InterfaceA as COrbital;
			COrbital orbitalB = interactionAB.InterfaceB as COrbital;

			CMolecule moleculeA = orbitalA.Molecule;
			CMolecule moleculeB = orbitalB.Molecule;

			CBond bondAB = interactionAB as CBond;
			bondAB.AtomA.Add(bondAB);
			bondAB.AtomB.Add(bondAB);

			//  At this point we expect the specified bond to forge a bridge
			//  between moleculeA and moleculeB (one can consider this process
			//  to be 'fusion'); the resulting CMolecule will contain all atoms,
			//  as well as co-valence bonds, that were originally separately
			//  located within the two given source-molecules (which of course
			//  do not exist anymore in the chemical universe).
			CMolecule moleculeAB = new CMolecule(moleculeA, moleculeB, bondAB);

			//  It is important to clear the two source-molecules after having
			//  created the new molecule (which will implicitly copy all bonds
			//  into its internal structure).
			moleculeA.Clear();
			moleculeB.Clear();

			return new IAbstract[] {moleculeAB};
		}

		#endregion

		#region Resource (re-)charge

		#region CreateChemicalFragment() + helpers

		/// <summary>
		/// Builds the atoms and internal bonds of one fragment; atom ids restart at 1 on every
		/// call, so they are unique only within a fragment. Each singly occupied orbital is an open
		/// valence: CH3 gets one, CH2 two, CH three and C four. Orbitals set to TwoValenceElectrons
		/// or TwoFreeElectrons are never accepted by CanFormInteraction.
		/// </summary>
		private Pair<IAbstract[], IInteraction[]> CreateChemicalFragment(Fragment fragment)
		{
			int     atomId = 1;
			List<IAbstract> chemicalFragment        = new List<IAbstract>(4);
			List<IInteraction> chemicalFragmentBond = new List<IInteraction>(4);

			switch (fragment)
			{
				case Fragment.CH3:
				{
					ElectronicState elementState = new ElectronicState();
					elementState.Element = PeriodicTable.Element.C;
					elementState.Add(OrbitalType.Mutable, OrbitalState.TwoValenceElectrons);
					elementState.Add(OrbitalType.Mutable, OrbitalState.TwoValenceElectrons);
					elementState.Add(OrbitalType.Mutable, OrbitalState.TwoValenceElectrons);
					elementState.Add(OrbitalType.Mutable, OrbitalState.OneValenceElectron);
					CAtom chemicalElement = new CAtom(elementState);

					chemicalElement.Id    = atomId++;

					chemicalFragment.Add(chemicalElement);
					break;
				}
				case Fragment.CH2:
				{
					ElectronicState elementState = new ElectronicState();
					elementState.Element = PeriodicTable.Element.C;
					elementState.Add(OrbitalType.Mutable, OrbitalState.TwoValenceElectrons);
					elementState.Add(OrbitalType.Mutable, OrbitalState.TwoValenceElectrons);
					elementState.Add(OrbitalType.Mutable, OrbitalState.OneValenceElectron);
					elementState.Add(OrbitalType.Mutable, OrbitalState.OneValenceElectron);
					CAtom chemicalElement = new CAtom(elementState);

					chemicalElement.Id    = atomId++;

					chemicalFragment.Add(chemicalElement);
					break;
				}
				case Fragment.CH:
				{
					ElectronicState elementState = new ElectronicState();
					elementState.Element = PeriodicTable.Element.C;
					elementState.Add(OrbitalType.Mutable, OrbitalState.TwoValenceElectrons);
					elementState.Add(OrbitalType.Mutable, OrbitalState.OneValenceElectron);
					elementState.Add(OrbitalType.Mutable, OrbitalState.OneValenceElectron);
					elementState.Add(OrbitalType.Mutable, OrbitalState.OneValenceElectron);
					CAtom chemicalElement = new CAtom(elementState);

					chemicalElement.Id    = atomId++;

					chemicalFragment.Add(chemicalElement);
					break;
				}
				case Fragment.C:
				{
					ElectronicState elementState = new ElectronicState();
					elementState.Element = PeriodicTable.Element.C;
					elementState.Add(OrbitalType.Mutable, OrbitalState.OneValenceElectron);
					elementState.Add(OrbitalType.Mutable, OrbitalState.OneValenceElectron);
					elementState.Add(OrbitalType.Mutable, OrbitalState.OneValenceElectron);
					elementState.Add(OrbitalType.Mutable, OrbitalState.OneValenceElectron);
					CAtom chemicalElement = new CAtom(elementState);

					chemicalElement.Id    = atomId++;

					chemicalFragment.Add(chemicalElement);
					break;
				}
				// Nitrogen's TwoFreeElectrons orbital stays out of bonding; NH2, NH and N leave
				// one, two and three open valences.
				case Fragment.NH2:
				{
					ElectronicState elementState = new ElectronicState();
					elementState.Element = PeriodicTable.Element.N;
					elementState.Add(OrbitalType.Mutable, OrbitalState.TwoFreeElectrons);
					elementState.Add(OrbitalType.Mutable, OrbitalState.TwoValenceElectrons);
					elementState.Add(OrbitalType.Mutable, OrbitalState.TwoValenceElectrons);
					elementState.Add(OrbitalType.Mutable, OrbitalState.OneValenceElectron);
					CAtom chemicalElement = new CAtom(elementState);

					chemicalElement.Id    = atomId++;

					chemicalFragment.Add(chemicalElement);
					break;
				}
				case Fragment.NH:
				{
					ElectronicState elementState = new ElectronicState();
					elementState.Element = PeriodicTable.Element.N;
					elementState.Add(OrbitalType.Mutable, OrbitalState.TwoFreeElectrons);
					elementState.Add(OrbitalType.Mutable, OrbitalState.TwoValenceElectrons);
					elementState.Add(OrbitalType.Mutable, OrbitalState.OneValenceElectron);
					elementState.Add(OrbitalType.Mutable, OrbitalState.OneValenceElectron);
					CAtom chemicalElement = new CAtom(elementState);

					chemicalElement.Id    = atomId++;

					chemicalFragment.Add(chemicalElement);
					break;
				}
				case Fragment.N:
				{
					ElectronicState elementState = new ElectronicState();
					elementState.Element = PeriodicTable.Element.N;
					elementState.Add(OrbitalType.Mutable, OrbitalState.TwoFreeElectrons);
					elementState.Add(OrbitalType.Mutable, OrbitalState.OneValenceElectron);
					elementState.Add(OrbitalType.Mutable, OrbitalState.OneValenceElectron);
					elementState.Add(OrbitalType.Mutable, OrbitalState.OneValenceElectron);
					CAtom chemicalElement = new CAtom(elementState);

					chemicalElement.Id    = atomId++;

					chemicalFragment.Add(chemicalElement);
					break;
				}
				// OH and O keep two TwoFreeElectrons orbitals and leave one and two open valences
				// respectively.
				case Fragment.OH:
				{
					ElectronicState elementState = new ElectronicState();
					elementState.Element = PeriodicTable.Element.O;
					elementState.Add(OrbitalType.Mutable, OrbitalState.TwoFreeElectrons);
					elementState.Add(OrbitalType.Mutable, OrbitalState.TwoFreeElectrons);
					elementState.Add(OrbitalType.Mutable, OrbitalState.TwoValenceElectrons);
					elementState.Add(OrbitalType.Mutable, OrbitalState.OneValenceElectron);
					CAtom chemicalElement = new CAtom(elementState);

					chemicalElement.Id    = atomId++;

					chemicalFragment.Add(chemicalElement);
					break;
				}
				case Fragment.O:
				{
					ElectronicState elementState = new ElectronicState();
					elementState.Element = PeriodicTable.Element.O;
					elementState.Add(OrbitalType.Mutable, OrbitalState.TwoFreeElectrons);
					elementState.Add(OrbitalType.Mutable, OrbitalState.TwoFreeElectrons);
					elementState.Add(OrbitalType.Mutable, OrbitalState.OneValenceElectron);
					elementState.Add(OrbitalType.Mutable, OrbitalState.OneValenceElectron);
					CAtom chemicalElement = new CAtom(elementState);

					chemicalElement.Id    = atomId++;

					chemicalFragment.Add(chemicalElement);
					break;
				}
				// Carbon orbitals 1 and 2 are the singly occupied ones used for the two bonds to
				// oxygen, and carbon orbital 3 stays open. The oxygen indices depend on the layout
				// CAtom(Element.O, true) creates; FormInteraction throws if a chosen orbital is
				// not Mutable and singly occupied.
				case Fragment.HCO:
				{
					ElectronicState carbonState = new ElectronicState();
					carbonState.Element = PeriodicTable.Element.C;
					carbonState.Add(OrbitalType.Mutable, OrbitalState.TwoValenceElectrons);
					carbonState.Add(OrbitalType.Mutable, OrbitalState.OneValenceElectron);
					carbonState.Add(OrbitalType.Mutable, OrbitalState.OneValenceElectron);
					carbonState.Add(OrbitalType.Mutable, OrbitalState.OneValenceElectron);
					CAtom carbon1 = new CAtom(carbonState);
					
					CAtom oxygen1 = new CAtom(Element.O, true);

					carbon1.Id = atomId++;
					oxygen1.Id = atomId++;

					IInteraction bond1 = FormInteraction(carbon1.GetOrbital(1), oxygen1.GetOrbital(2));
					IInteraction bond2 = FormInteraction(carbon1.GetOrbital(2), oxygen1.GetOrbital(3));

					chemicalFragment.Add(carbon1);
					chemicalFragment.Add(oxygen1);

					chemicalFragmentBond.Add(bond1);
					chemicalFragmentBond.Add(bond2);
					break;
				}
				case Fragment.CO:
				{
					CAtom carbon1 = new CAtom(Element.C, true);
					CAtom oxygen1 = new CAtom(Element.O, true);

					carbon1.Id = atomId++;
					oxygen1.Id = atomId++;

					IInteraction bond1 = FormInteraction(carbon1.GetOrbital(0), oxygen1.GetOrbital(2));
					IInteraction bond2 = FormInteraction(carbon1.GetOrbital(1), oxygen1.GetOrbital(3));

					chemicalFragment.Add(carbon1);
					chemicalFragment.Add(oxygen1);

					chemicalFragmentBond.Add(bond1);
					chemicalFragmentBond.Add(bond2);
					break;
				}
				// In oxygen2's explicit state only orbital 3 is singly occupied; bond3 consumes
				// it, so oxygen2 ends with no open valence.
				case Fragment.COOH:
				{
					CAtom carbon1 = new CAtom(Element.C, true);
					CAtom oxygen1 = new CAtom(Element.O, true);

					carbon1.Id = atomId++;
					oxygen1.Id = atomId++;

					ElectronicState oxygenState = new ElectronicState();
					oxygenState.Element = PeriodicTable.Element.O;
					oxygenState.Add(OrbitalType.Mutable, OrbitalState.TwoFreeElectrons);
					oxygenState.Add(OrbitalType.Mutable, OrbitalState.TwoFreeElectrons);
					oxygenState.Add(OrbitalType.Mutable, OrbitalState.TwoValenceElectrons);
					oxygenState.Add(OrbitalType.Mutable, OrbitalState.OneValenceElectron);
					CAtom oxygen2 = new CAtom(oxygenState);

					oxygen2.Id = atomId++;

					IInteraction bond1 = FormInteraction(carbon1.GetOrbital(0), oxygen1.GetOrbital(2));
					IInteraction bond2 = FormInteraction(carbon1.GetOrbital(1), oxygen1.GetOrbital(3));
					IInteraction bond3 = FormInteraction(carbon1.GetOrbital(2), oxygen2.GetOrbital(3));

					chemicalFragment.Add(carbon1);
					chemicalFragment.Add(oxygen1);
					chemicalFragment.Add(oxygen2);

					chemicalFragmentBond.Add(bond1);
					chemicalFragmentBond.Add(bond2);
					chemicalFragmentBond.Add(bond3);
					break;
				}
				// Both oxygens come from CAtom(Element.O, true) here, so bond3 uses oxygen2's
				// orbital 2 rather than the orbital 3 used in COOH.
				case Fragment.COO:
				{
					CAtom carbon1 = new CAtom(Element.C, true);
					CAtom oxygen1 = new CAtom(Element.O, true);
					CAtom oxygen2 = new CAtom(Element.O, true);

					carbon1.Id = atomId++;
					oxygen1.Id = atomId++;
					oxygen2.Id = atomId++;

					IInteraction bond1 = FormInteraction(carbon1.GetOrbital(0), oxygen1.GetOrbital(2));
					IInteraction bond2 = FormInteraction(carbon1.GetOrbital(1), oxygen1.GetOrbital(3));
					IInteraction bond3 = FormInteraction(carbon1.GetOrbital(2), oxygen2.GetOrbital(2));

					chemicalFragment.Add(carbon1);
					chemicalFragment.Add(oxygen1);
					chemicalFragment.Add(oxygen2);

					chemicalFragmentBond.Add(bond1);
					chemicalFragmentBond.Add(bond2);
					chemicalFragmentBond.Add(bond3);
					break;
				}
				// Each carbon has orbitals 1 to 3 singly occupied. Pairing 1 with 1 and 2 with 2
				// gives two 2-electron bonds between them and leaves orbital 3 open on each, two
				// open valences in all.
				case Fragment.HCsp2sp2CH:
				{
					ElectronicState carbon1_State = new ElectronicState();
					carbon1_State.Element = PeriodicTable.Element.C;
					carbon1_State.Add(OrbitalType.Mutable, OrbitalState.TwoValenceElectrons);
					carbon1_State.Add(OrbitalType.Mutable, OrbitalState.OneValenceElectron);
					carbon1_State.Add(OrbitalType.Mutable, OrbitalState.OneValenceElectron);
					carbon1_State.Add(OrbitalType.Mutable, OrbitalState.OneValenceElectron);
					CAtom carbon1 = new CAtom(carbon1_State);

					ElectronicState carbon2_State = new ElectronicState();
					carbon2_State.Element = PeriodicTable.Element.C;
					carbon2_State.Add(OrbitalType.Mutable, OrbitalState.TwoValenceElectrons);
					carbon2_State.Add(OrbitalType.Mutable, OrbitalState.OneValenceElectron);
					carbon2_State.Add(OrbitalType.Mutable, OrbitalState.OneValenceElectron);
					carbon2_State.Add(OrbitalType.Mutable, OrbitalState.OneValenceElectron);
					CAtom carbon2 = new CAtom(carbon2_State);

					carbon1.Id = atomId++;
					carbon2.Id = atomId++;

					IInteraction bond1 = FormInteraction(carbon1.GetOrbital(1), carbon2.GetOrbital(1));
					IInteraction bond2 = FormInteraction(carbon1.GetOrbital(2), carbon2.GetOrbital(2));

					chemicalFragment.Add(carbon1);
					chemicalFragment.Add(carbon2);

					chemicalFragmentBond.Add(bond1);
					chemicalFragmentBond.Add(bond2);
					break;
				}
				// Uses the same carbon layout as HCsp2sp2CH and bonds its orbitals 1 and 2 to
				// nitrogen orbitals 1 and 2; carbon orbital 3 remains open.
				case Fragment.HCsp2sp2N:
				{
					ElectronicState carbon1_State = new ElectronicState();
					carbon1_State.Element = PeriodicTable.Element.C;
					carbon1_State.Add(OrbitalType.Mutable, OrbitalState.TwoValenceElectrons);
					carbon1_State.Add(OrbitalType.Mutable, OrbitalState.OneValenceElectron);
					carbon1_State.Add(OrbitalType.Mutable, OrbitalState.OneValenceElectron);
					carbon1_State.Add(OrbitalType.Mutable, OrbitalState.OneValenceElectron);
					CAtom carbon1 = new CAtom(carbon1_State);

					CAtom nitrogen1 = new CAtom(Element.N, true);

					carbon1.Id   = atomId++;
					nitrogen1.Id = atomId++;

					IInteraction bond1 = FormInteraction(carbon1.GetOrbital(1), nitrogen1.GetOrbital(1));
					IInteraction bond2 = FormInteraction(carbon1.GetOrbital(2), nitrogen1.GetOrbital(2));

					chemicalFragment.Add(carbon1);
					chemicalFragment.Add(nitrogen1);

					chemicalFragmentBond.Add(bond1);
					chemicalFragmentBond.Add(bond2);
					break;
				}
				// Uses orbitals 0 and 1 of two constructor-built carbons for the two 2-electron
				// bonds.
				case Fragment.Csp2sp2C:
				{
					CAtom carbon1 = new CAtom(Element.C, true);
					CAtom carbon2 = new CAtom(Element.C, true);

					carbon1.Id = atomId++;
					carbon2.Id = atomId++;

					IInteraction bond1 = FormInteraction(carbon1.GetOrbital(0), carbon2.GetOrbital(0));
					IInteraction bond2 = FormInteraction(carbon1.GetOrbital(1), carbon2.GetOrbital(1));

					chemicalFragment.Add(carbon1);
					chemicalFragment.Add(carbon2);

					chemicalFragmentBond.Add(bond1);
					chemicalFragmentBond.Add(bond2);
					break;
				}

				// Any Fragment value without a case here throws NotImplementedException, which
				// also aborts CreateResources.
				default:
				{
					throw new NotImplementedException("CChemicalXSpace.CreateChemicalFragment: There is no electronic configuration available for this type of chemical fragment: " + fragment.ToString());
				}
			}

			// Single-atom fragments return an empty bond array.
			return new Pair<IAbstract[], IInteraction[]>(chemicalFragment.ToArray(), chemicalFragmentBond.ToArray());
		}

		#endregion

		/// <summary>
		/// Builds GetFrequency(fragment, true) separate copies of each fragment. Every copy comes
		/// from a fresh CreateChemicalFragment call, so no atom or orbital is shared between
		/// molecules. The inner loop bound is re-read on each pass.
		/// </summary>
		private void CreateResources()
		{
			for (int i=0; i<fragmentDistribution.CountFragmentInfos; i++)
			{
				Fragment fragment = fragmentDistribution.GetFragment(i);

				for (int j=0; j<fragmentDistribution.GetFrequency(fragment, true); j++)
				{
					Pair<IAbstract[], IInteraction[]> chemicalFragment = CreateChemicalFragment(fragment);
				
					CMolecule molecule = new CMolecule();

					for (int k=0; k<chemicalFragment.ItemA.Length; k++)
						molecule.Add(chemicalFragment.ItemA[k]);
					for (int k=0; k<chemicalFragment.ItemB.Length; k++)
						molecule.Add(chemicalFragment.ItemB[k]);

					// Every orbital of every atom, paired or not, is associated with the molecule
					// that now holds it.
					for (int k=0; k<molecule.CountAtoms; k++)
					{
						CAtom chemicalElement = molecule.GetAtom(k) as CAtom;

						for (int a=0; a<chemicalElement.CountOrbitals; a++)
						{
							COrbital elementOrbital = chemicalElement.GetOrbital(a);
							elementOrbital.AssociateTo(molecule);
						}
					}

					//
					//  Any new-born fragment will be immediately located within the 
					//  space, thus taking up space.
					//
					base.Add(molecule, true);
				}
			}
		}

		#endregion

		/// <summary>
		/// Returns a fresh, uninitialized space: its fragment distribution and bond table stay null
		/// and its scale settings keep their defaults until Initialize is called.
		/// </summary>
		protected override XSpace CreateNewSpace()
		{
			return new CChemicalXSpace();
		}

		#region GetMolecules()

		/// <summary>
		/// Collects the abstracta of all pools in pool order. An entry that is not a CMolecule
		/// becomes null through the as cast and still takes a slot in the result.
		/// </summary>
		public CMolecule[] GetMolecules()
		{
			List<CMolecule> allMolecules = new List<CMolecule>(this.Size);

			for (int i=0; i<base.CountPools; i++)
			{
				Pool pool = this.GetPool(i);
				IList<IAbstract> poolMolecules = pool.GetAbstracta();

				for (int j=0; j<poolMolecules.Count; j++)
				{
					CMolecule molecule = poolMolecules[j] as CMolecule;
					allMolecules.Add(molecule);
				}
			}

			return allMolecules.ToArray();
		}

		#endregion

		#region IsBond()

		/// <summary>
		/// True when both pairs hold the same two elements, in either order.
		/// </summary>
		private static bool IsBond(Element elementA, Element elementB, Element givenElementA, Element givenElementB)
		{
			return ((elementA == givenElementA) && (elementB == givenElementB)) ||
				   ((elementA == givenElementB) && (elementB == givenElementA));
		}

		#endregion

		#region BondedAtomPair

		/// <summary>
		/// Pairs two atoms with the count of 2-electron bonds between them, which the setter keeps
		/// between 1 and 3.
		/// </summary>
		private class BondedAtomPair
		{
			private CAtom atomA = null;
			private CAtom atomB = null;

			private int count2ElectronBonds = 0;

			public BondedAtomPair(CAtom atomA, CAtom atomB)
			{
				this.atomA = atomA;
				this.atomB = atomB;
			}

			public CAtom AtomA{ get { return atomA; } }
			public CAtom AtomB{ get { return atomB; } }

			/// <summary>
			/// The count starts at 0 and only the setter enforces 1 to 3, so a pair that was never
			/// assigned reports BondType.None.
			/// </summary>
			public int Count2ElectronBonds
			{
				get { return count2ElectronBonds; }
				set
				{ 
					if (value < 1)
						throw new ArgumentOutOfRangeException("Count2ElectronBonds", "A bonded pair of atoms must be connected by at least one 2-electron bond");
					if (value > 3)
						throw new ArgumentOutOfRangeException("Count2ElectronBonds", "A bonded pair of atoms can at most be connected by three 2-electron bonds");

					count2ElectronBonds = value; 
				}
			}

			/// <summary>
			/// A count of 1, 2 or 3 maps to Single, Double or Triple; any other count, including
			/// the initial 0, gives None.
			/// </summary>
			public BondType BondType
			{ 
				get 
				{ 
					switch (count2ElectronBonds)
					{
						case 1:	 { return BondType.Single; }
						case 2:	 { return BondType.Double; }
						case 3:	 { return BondType.Triple; }
						default: { return BondType.None;   }
					}
				}
			}

			/// <summary>
			/// True for the stored atoms in either order, compared with ==.
			/// </summary>
			public bool Contains(CAtom atomA, CAtom atomB)
			{
				return ((this.atomA == atomA) && 
						(this.atomB == atomB)) ||
					   ((this.atomA == atomB) &&
						(this.atomB == atomA));
			}

			public override string ToString()
			{
				return ToString(atomA, atomB, this.BondType);
			}
			/// <summary>
			/// Joins the two element names with -, = or ≡ for single, double and triple bonds and a
			/// separate character for aromatic ones. None and any other type throw
			/// NotImplementedException, so ToString() on a pair whose count was never set throws.
			/// </summary>
			public static string ToString(
			   CAtom     atomA,
			   CAtom     atomB,
               BondType  bondType)
			{
				switch (bondType)
				{
					case BondType.Single:	{ return atomA.Element + "-" + atomB.Element; }
					case BondType.Double:	{ return atomA.Element + "=" + atomB.Element; }
					case BondType.Triple:	{ return atomA.Element + "≡" + atomB.Element; }
					case BondType.Aromatic:	{ return atomA.Element + "։" + atomB.Element; }
					default: { throw new NotImplementedException("Cannot provide a string representation for the specified bond type: " + bondType); }
				}
			}
		}
		#endregion
	}
}

using System;
using System.Collections.Generic;
using System.Diagnostics;
using Base;
using Evolution.Lorlavia;

#region Namespace Imports
#endregion
namespace Chemistry.Chemesis
{
    /// <summary>
    /// <para>Represents a chemical space. <see cref="Evolution.Lorlavia.Space">A space</see> is an infinite data container
    /// comprising a set of resources and their fitness scores for a set of reactions at a best known state.</para>
    /// </summary>
    public class CChemicalSpace : Space
    {
        #region Private Members
        private FragmentDistribution    fragmentDistribution    = null;
        private BondInformation         bondInformation         = null;
        private int                     nextUnboundAtomID       = 1;
        #endregion
        //
        #region [Public] Dynamic Properties
        /// <summary>Indicates whether to scale the interaction probability between atoms (given in the range [0, 1]).</summary>
        private bool useInteractionProbabilityScale             = true;
        /// <summary>
        /// Gets or sets the scaling factor in the range [0, 1] for boosting the interaction probability when connecting two <see cref="Orbital.OrbitalState.OneValenceElectron"/> orbitals (=1 indicates maximum inteaction probability).
        /// </summary>
        /// <exception cref="ArgumentOutOfRangeException"></exception>
        public double InteractionProbabilityScale
        {
            get { return interactionProbabilityScale; }
            set
            {
                if(value<0 || value>1) throw new ArgumentOutOfRangeException("InteractionProbabilityScale", "The scaling factor for interaction probabilities must satisfy condition: f ϵ [0, 1]");
                interactionProbabilityScale         = value;
            }
        }
        /// <summary>Indicates wether to scale the interaction probability between atoms (=true) or not (=false).</summary>
        public bool UseInteractionProbabilityScale
        {
            get { return useInteractionProbabilityScale; }
            set { useInteractionProbabilityScale = value; }
        }
        private double interactionProbabilityScale              = 1; 
        #endregion
        //
        //
        #region Construction & Destruction
        /// <summary>Creates a new <see cref="CChemicalSpace">chemical space</see> instance.</summary>
        public CChemicalSpace() : base()
        {
        }
        /// <summary>Initializes/resets this chemical entity.</summary>
        /// <param name="fragmentDistribution"></param>
        /// <param name="bondInformation"></param>
        public void Initialize(FragmentDistribution fragmentDistribution, BondInformation bondInformation)
        {
            if(fragmentDistribution == null)    throw new ArgumentNullException("fragmentDistribution");
            if(bondInformation == null)         throw new ArgumentNullException("bondInformation");
            //
            Reset();
            this.fragmentDistribution           = fragmentDistribution;
            this.bondInformation                = bondInformation;
            //
            CreateResources();
        }
        /// <summary>See <see cref="Evolution.Lorlavia.Space">Space base class</see> for details.</summary>
        protected override void Reset()
        {
            base.Reset();
            fragmentDistribution                = null;
            bondInformation                     = null;
        }
        #endregion
        //
        #region Evolution.Lorlavia.Space: Interaction Handling
        /// <summary>See <see cref="Evolution.Lorlavia.Space">Space base class</see> for details.</summary>
        /// <exception cref="ArgumentNullException">If <paramref name="abstractA"/> or <paramref name="abstractB"/> is <see langword="null"/></exception>
        /// <exception cref="ArgumentException">If <paramref name="abstractA"/> or <paramref name="abstractB"/> is not of expected type <see cref="CAtom"/></exception>
        protected override double CalculateInteractionScore(IAbstract abstractA, IAbstract abstractB, bool normalize)
        {
            if(abstractA == null)                                               throw new ArgumentNullException("abstractA");
            if(abstractB == null)                                               throw new ArgumentNullException("abstractB");
            if(!(abstractA is CAtom))                                           throw new ArgumentException("The passed argument isn't of expected type [CAtom]", "abstractA");
            if(!(abstractB is CAtom))                                           throw new ArgumentException("The passed argument isn't of expected type [CAtom]", "abstractB");

            // determine the element pair to be bonded
            double              score                               = 0;
            CAtom               atomA                               = abstractA as CAtom;
            CAtom               atomB                               = abstractB as CAtom;
            // determine number of already existing two-electron bond(s)
            int                 countExisting2ElectronBonds         = GetCountExisting2ElectronBondsAB(atomA, atomB);
            // Two or more existing 2-electron bonds already make a double bond, so any further
            // bond type would be triple or beyond; more than two is rejected as not scorable and
            // reported as NaN rather than as an exception.
            if(countExisting2ElectronBonds > 2)                     return Double.NaN;
            // The expected type is the bond this interaction would create next: with zero existing
            // 2-electron bonds it is a single bond, with one it is a double bond.
            BondType            expectedBondType                    = GetExpectedBondType(countExisting2ElectronBonds);

            // The lookup can return null for an element pair with no table entry; the score then
            // stays 0 and is changed only by the bonuses below.
            BondInfo            bondInfo                            = bondInformation.FindBondInfo(atomA.Element, atomB.Element, expectedBondType);
            if(bondInfo != null)
            {
                // Only thermodynamic and statistical sources contribute a base score; any other
                // data source leaves the score at 0.
                switch(bondInfo.BondDataSource)
                {
                    case BondDataSource.Thermodynamics:
                    case BondDataSource.Statistics:           score       = bondInfo.Energy2eBondRelative;    break;
                    default:                                  break;
                }
            }

            // ---------- SINGLE bond ------------------------------------------------------------------
            if(expectedBondType == BondType.Single)                                 // single bond        (i.e., one bond between atoms pair)
            {
                // 1,3-repulsion (nearest neighbour repulsion)
                double  alpha               = 0;
                // An atom pair already linked through a 1,3 path but not directly would close a
                // three-membered ring, so the pair is rejected. The subtraction before the return
                // never reaches the caller.
                if(atomA.Is13ConnectedTo(atomB) && !atomA.IsConnectedTo(atomB))     // atom pair connected over three atoms (only, and not directly)
                {
                    alpha                   = 115.4;    // kilo-Joules per mole
                    score                   -= alpha;
                    return Double.NaN;      // no bond formation allowed (membership access restrictions)
                }
                // 1,4-repulsion
                else
                if(atomA.Is14ConnectedTo(atomB) && !atomA.IsConnectedTo(atomB))     // atom pair connected over four atoms (only, and not directly)
                {
                    alpha                   = 110.1;    // kilo-Joules per mole
                    score                   -= alpha;
                    return Double.NaN;      // no bond formation allowed (membership access restrictions)
                }
            }

            // ---------- DOUBLE bond ------------------------------------------------------------------
            if(expectedBondType == BondType.Double)                                 // double bond        (i.e., two bonds between atoms pair)
            {
                // return no bond formation allowed (membership access restrictions)
                if(atomA.HasDoubleBond() || atomB.HasDoubleBond())      return Double.NaN; 
            }
            // ---------- TRIPLE bond ------------------------------------------------------------------
            if(expectedBondType == BondType.Triple)                                 // triple bond        (i.e., three bonds between atoms pair)
            {
                // no bond formation allowed (membership access restrictions)
                return Double.NaN; 
            }

            // ---------- ADVANTAGES SCORE BOOST -------------------------------------------------------
            // SPECIAL CASE (Conjugated Double Bond)
            if(expectedBondType == BondType.Double)
            {
                // This bonus can only apply to a double bond that passed the check above, so
                // neither atom already has a double bond.
                if(atomA.HasConjugatedDoubleBond() || atomB.HasConjugatedDoubleBond())
                {
                    score                   += 14.6;    // kilo-Joules per mole
                }
            }

            // SPECIAL CASE (O=C-O)
            if(expectedBondType == BondType.Single)
            {
                // ---------- atom/orbital states analysis ---------------------------------------------
                //                  State of bond C-O="single bond" results from ...
                if(atomA.Element==PeriodicTable.Element.C && atomB.Element==PeriodicTable.Element.O)
                {
                    // This is a single C–O bond on a carbon that already has a C=O double bond. It
                    // builds an O=C–O pattern and gets a fixed bonus of 15. The mirror check below
                    // covers the case where the arguments come in as O,C.
                    if(atomA.GetCountBondsFrom2ElectronBonds(BondType.Double, PeriodicTable.Element.O) > 0)
                    {
                        score               += 15;
                    }
                }
                //
                if(atomB.Element==PeriodicTable.Element.C && atomA.Element==PeriodicTable.Element.O)
                {
                    if(atomB.GetCountBondsFrom2ElectronBonds(BondType.Double, PeriodicTable.Element.O) > 0)
                    {
                        score               += 15;
                    }
                }
            }

            // ---------- DISADVANTAGES SCORE REDUCTION ------------------------------------------------
            if(expectedBondType == BondType.Double)
            {
                // invalid (can alternatively build an aromatic bond)
                if(atomA.Element==PeriodicTable.Element.C && atomB.Element==PeriodicTable.Element.O)
                {
                    // This case is a double bond to O on a carbon that already has a single bond
                    // to O. It subtracts 15 from the score.
                    if(atomA.GetCountBondsFrom2ElectronBonds(BondType.Single, PeriodicTable.Element.O) > 0)
                    {
                        score               -= 15;
                    }   
                }
                //
                // invalid (can alternatively build an aromatic bond)
                if(atomB.Element==PeriodicTable.Element.C && atomA.Element==PeriodicTable.Element.O)
                {
                    if(atomB.GetCountBondsFrom2ElectronBonds(BondType.Single, PeriodicTable.Element.O) > 0)
                    {
                        score               -= 15;
                    }   
                }
            }

            // ---------- normalize score (if flag is set) ---------------------------------------------
            if(normalize)
            {
                // Normalization divides by bondInfo.Energy, so a pair without a table entry has
                // no score. Each ratio is capped at 1 but has no lower bound, so a negative score
                // stays negative. Example: with score 300, Energy 400 and a table maximum of 600,
                // the result is (0.75 + 0.5) / 2 = 0.625, and with a scale of 0.8 it becomes 0.5.
                if(bondInfo == null)                                    return Double.NaN;
                double                  normalized2eBondRelative        = score / bondInfo.Energy;              if(normalized2eBondRelative > 1)        normalized2eBondRelative    = 1;
                double                  normalizedMax2eBondRelative     = score / bondInformation.GetMaxEnergy2eBondRelative();
                if(normalizedMax2eBondRelative > 1)                     normalizedMax2eBondRelative = 1;
                // The value is the mean of the pair-relative ratio and the table-wide ratio, so a
                // bond ranks both against its own reference energy and against the strongest bond
                // in the table.
                score                                                   = (normalized2eBondRelative + normalizedMax2eBondRelative) / 2;
                //
                if(useInteractionProbabilityScale)
                    score                                              *= interactionProbabilityScale;
            }
            return score;
        }
        /// <summary>See <see cref="Evolution.Lorlavia.Space">Space base class</see> for details.</summary>
        /// <exception cref="InvalidCastException">Thrown when any of the passed interfaces isn't a valid element of this space instance (wrong interface)</exception>
        protected override bool CanFormInteraction(IInterface interfaceA, IInterface interfaceB)
        {
            if(interfaceA == null)                                  throw new ArgumentNullException("interfaceA");
            if(interfaceB == null)                                  throw new ArgumentNullException("interfaceB");
            // up-cast
            if(!(interfaceA.Abstract is CAtom))                     throw new InvalidCastException("The passed interface [interfaceA] is not associated with an atom of expected type [CAtom]");
            if(!(interfaceB.Abstract is CAtom))                     throw new InvalidCastException("The passed interface [interfaceB] is not associated with an atom of expected type [CAtom]");
            CAtom               atomA                               = interfaceA.Abstract as CAtom;
            CAtom               atomB                               = interfaceB.Abstract as CAtom;
            //
            // protect null hypothesis atoms A or B
            if(atomA.GetCountOrbitals(OrbitalState.OneValenceElectron) <= 0
            || atomB.GetCountOrbitals(OrbitalState.OneValenceElectron) <= 0)    return false;
            //
            // determine possible bond type and restrict bond feasibility (atom pairs without possible bonding)
            //
            BondType            expectedBondType                                = GetExpectedBondTypeSilent(atomA, atomB);
            if(!(expectedBondType == BondType.Single || expectedBondType == BondType.Double || expectedBondType == BondType.Triple))
                return false;
            // The check only asks whether any table entry is defined for the element pair and bond
            // type. Scoring happens separately in CalculateInteractionScore.
            if(!IsBondFeasible(atomA, atomB, expectedBondType))
                return false;
            return true;
        }
        #region StaticAtoms Bond Type Utility Methods
        private static BondType GetBondType(int count2ElectronBonds)
        {
            return CBond.GetBondType(count2ElectronBonds);
        }
        private static BondType GetBondType(CAtom atomA, CAtom atomB)
        {
            int         count2ElectronBonds         = GetCountExisting2ElectronBondsAB(atomA, atomB);
            return GetBondType(count2ElectronBonds);
        }
        private static BondType GetExpectedBondType(int count2ElectronBonds)
        {
            return CBond.GetExpectedBondType(count2ElectronBonds);
        }
        private static BondType GetExpectedBondType(CAtom atomA, CAtom atomB)
        {
            int         count2ElectronBonds         = GetCountExisting2ElectronBondsAB(atomA, atomB);
            return GetExpectedBondType(count2ElectronBonds);
        }
        private static BondType GetExpectedBondTypeSilent(int count2ElectronBonds)
        {
            return CBond.GetExpectedBondTypeSilent(count2ElectronBonds);
        }
        private static BondType GetExpectedBondTypeSilent(CAtom atomA, CAtom atomB)
        {
            int         count2ElectronBonds         = GetCountExisting2ElectronBondsAB(atomA, atomB);
            return GetExpectedBondTypeSilent(count2ElectronBonds);
        }
        private static int GetCountExisting2ElectronBondsAB(CAtom atomA, CAtom atomB)
        {
            int         count2ElectronBondsA        = atomA.GetCount2ElectronBondsTo(atomB);
            int         count2ElectronBondsB        = atomB.GetCount2ElectronBondsTo(atomA);
            // Both atoms have to record the same number of shared bonds. The check runs only in
            // debug builds, and the returned count is always taken from A's side.
            Debug.Assert(count2ElectronBondsA == count2ElectronBondsB, "CChemicalXSpace.GetcCountExisting2ElectronBonds: The number of 2-electron bonds between atoms A and B is not consistent");
            return atomA.GetCount2ElectronBondsTo(atomB);
        }
        private bool IsBondFeasible(CAtom atomA, CAtom atomB, BondType bondType)
        {
            bool            isFeasible          = false;
            for(int i=0; i<bondInformation.CountBondInfos; i++)
            {
                BondInfo    bondInfo            = bondInformation[i];
                if(bondInfo.IsDefinedFor(atomA.Element, atomB.Element, bondType))       { isFeasible = true;    break; }
            }
            return isFeasible;
        }
        #endregion
        /// <summary>See <see cref="Evolution.Lorlavia.Space">Space base class</see> for details.</summary>
        /// <exception cref="ArgumentNullException">If <paramref name="interfaceA"/> or <paramref name="interfaceB"/> is <see langword="null"/></exception>
        /// <exception cref="InvalidCastException">If <paramref name="interfaceA"/> or <paramref name="interfaceB"/> is not of expected type <see cref="COrbital"/></exception>
        /// <exception cref="InvalidOperationException">If <paramref name="interfaceA"/> or <paramref name="interfaceB"/> is not able to build a valence bond</exception>
        protected override IInteraction FormInteraction(IInterface interfaceA, IInterface interfaceB)
        {
            if(interfaceA == null)                              throw new ArgumentNullException("interfaceA");
            if(interfaceB == null)                              throw new ArgumentNullException("interfaceB");
            if(!(interfaceA is COrbital))                       throw new InvalidCastException("The specified interface A is not of the expected type [COrbital]");
            if(!(interfaceB is COrbital))                       throw new InvalidCastException("The specified interface B is not of the expected type [COrbital]");
            // up-cast 
            COrbital            orbitalA                        = interfaceA as COrbital;
            COrbital            orbitalB                        = interfaceB as COrbital;
            // Only mutable half-filled orbitals may pair up. Orbitals that are already bonded or
            // hold a lone pair are refused with an exception.
            if(!(orbitalA.OrbitalType==OrbitalType.Mutable 
            && orbitalA.OrbitalState==OrbitalState.OneValenceElectron)) throw new InvalidOperationException("The specified orbital A is not able to build a valence bond");
            if(!(orbitalB.OrbitalType==OrbitalType.Mutable 
            && orbitalB.OrbitalState==OrbitalState.OneValenceElectron)) throw new InvalidOperationException("The specified orbital B is not able to build a valence bond");

            // <Application Specific>
            // build two-electron bond
            orbitalA.OrbitalState               = OrbitalState.TwoValenceElectrons;
            orbitalB.OrbitalState               = OrbitalState.TwoValenceElectrons;
            //
            CBond               bond            = new CBond(orbitalA, orbitalB);
            // Each atom has to receive the bond, because the 2-electron bond counts and
            // neighbourhood queries are read from the per-atom connection tables.
            bond.AtomA.Add(bond);   // update connection table
            bond.AtomB.Add(bond);   // update connection table
            return bond;
        }
        /// <summary>See <see cref="Evolution.Lorlavia.Space">Space base class</see> for details.</summary>
        /// <exception cref="ArgumentNullException">If <paramref name="interactionAB"/> is <see langword="null"/></exception>
        protected override IAbstract[] TriggerInteraction(IInteraction interactionAB)
        {
            if(interactionAB == null)                                   throw new ArgumentNullException("interactionAB");
            // Triggering produces no new abstracts in this space.
            return null;
        }

        #endregion
        //
        //
        #region [Protected] Evolution.Lorlavia.Space: Virtual Methods
        /// <summary>Separate auxiliary function for initializing chemical fragments.</summary>
        private Pair<IAbstract[], IInteraction[]> CreateChemicalFragment(Fragment fragment)
        {
            // Ids continue from the last fragment created in this space, so atoms from different
            // fragment instances get distinct ids. ToMolecule matches atoms by Id, so those ids
            // must be unique within one molecule.
            int                         unboundAtomID       = nextUnboundAtomID;
            // This method builds the atoms of one fragment and any internal bonds, and returns
            // them as a pair of arrays. Bonds are formed through FormInteraction, so the chosen
            // orbital indices have to point to mutable half-filled orbitals.
            List<IAbstract>             newAtoms            = new List<IAbstract>(4);
            List<IInteraction>          newBonds            = new List<IInteraction>(4);
            // create atoms
            switch(fragment)
            {
                #region H3C, H2C, HC, C, H2N, HN, N, HO, O
                // Orbitals that are already in the bonded state stand for implicit hydrogens or
                // other sigma bonds. Only the half-filled orbitals remain open for bonding in the
                // space.
                case Fragment.CH3:                      // 4-valence :    "methyl"   integer charge 0
                {
                    // create new (unbound) atom
                    ElectronicState         electronicState      = new ElectronicState();
                    electronicState.Element                      = PeriodicTable.Element.C;

                    // Add sigma bonds of an sp3 hybrid
                    electronicState.Add(OrbitalType.Mutable, OrbitalState.TwoValenceElectrons);
                    electronicState.Add(OrbitalType.Mutable, OrbitalState.TwoValenceElectrons);
                    electronicState.Add(OrbitalType.Mutable, OrbitalState.TwoValenceElectrons);

                    // Add the fourth one-valence electron
                    electronicState.Add(OrbitalType.Mutable, OrbitalState.OneValenceElectron);

                    // Add the final atom
                    CAtom         atomCH3  = new CAtom(electronicState);
                    atomCH3.Id  = unboundAtomID++;
                    newAtoms.Add(atomCH3);
                    break;
                } 
                case Fragment.CH2:                      // 4-valence :    "dicarbene"  integer charge 0
                {
                    // create new (unbound) atom
                    ElectronicState         electronicState      = new ElectronicState();
                    electronicState.Element                      = PeriodicTable.Element.C;

                    // Add sigma bonds of an sp hybrid
                    electronicState.Add(OrbitalType.Mutable, OrbitalState.TwoValenceElectrons);
                    electronicState.Add(OrbitalType.Mutable, OrbitalState.TwoValenceElectrons);

                    // Add the remaining electrons from two pi-bonds
                    electronicState.Add(OrbitalType.Mutable, OrbitalState.OneValenceElectron);
                    electronicState.Add(OrbitalType.Mutable, OrbitalState.OneValenceElectron);

                    // Add the final atom
                    CAtom         atomCH2  = new CAtom(electronicState);
                    atomCH2.Id  = unboundAtomID++;
                    newAtoms.Add(atomCH2);
                    break;
                }
                case Fragment.CH:                       // 4-valence :    "carbyne"   integer charge 0
                {
                    // create new (unbound) atom
                    ElectronicState     electronicState      = new ElectronicState();
                    electronicState.Element                  = PeriodicTable.Element.C;

                    // Add sigma bond of an sp hybrid
                    electronicState.Add(OrbitalType.Mutable, OrbitalState.TwoValenceElectrons);

                    // Add the remaining electrons from three pi-bonds
                    electronicState.Add(OrbitalType.Mutable, OrbitalState.OneValenceElectron);
                    electronicState.Add(OrbitalType.Mutable, OrbitalState.OneValenceElectron);
                    electronicState.Add(OrbitalType.Mutable, OrbitalState.OneValenceElectron);

                    // Add the final atom
                    CAtom       atomCH  = new CAtom(electronicState);
                    atomCH.Id   = unboundAtomID++;
                    newAtoms.Add(atomCH);
                    break;
                }
                case Fragment.C:                        // 4-valence ===> "carbon"    integer charge 0
                {
                    // create new (unbound) atom
                    ElectronicState     electronicState      = new ElectronicState();
                    electronicState.Element                  = PeriodicTable.Element.C;

                    // Add three one-valence electrons from three pi-bonds
                    electronicState.Add(OrbitalType.Mutable, OrbitalState.OneValenceElectron);
                    electronicState.Add(OrbitalType.Mutable, OrbitalState.OneValenceElectron);
                    electronicState.Add(OrbitalType.Mutable, OrbitalState.OneValenceElectron);

                    // Add the fourth one-valence electron
                    electronicState.Add(OrbitalType.Mutable, OrbitalState.OneValenceElectron);

                    // Add the final atom
                    CAtom       atomC  = new CAtom(electronicState);
                    atomC.Id    = unboundAtomID++;
                    newAtoms.Add(atomC);
                    break;
                }
                case Fragment.NH2:                      // 5-valence :    "amino"    integer charge 0
                {
                    // create new (unbound) atom
                    ElectronicState     electronicState      = new ElectronicState();
                    electronicState.Element                  = PeriodicTable.Element.N;

                    // Add the two free electrons sp (TRANSITION:+inactive|-active)
                    electronicState.Add(OrbitalType.Mutable, OrbitalState.TwoFreeElectrons);

                    // Add sigma bonds of an sp hybrid (TRANSITION:-inactive|+active) (+2 active)
                    electronicState.Add(OrbitalType.Mutable, OrbitalState.TwoValenceElectrons);
                    electronicState.Add(OrbitalType.Mutable, OrbitalState.TwoValenceElectrons);

                    // Add the final one-valence electron
                    electronicState.Add(OrbitalType.Mutable, OrbitalState.OneValenceElectron);

                    // Add the final atom
                    CAtom       atomNH2  = new CAtom(electronicState);
                    atomNH2.Id  = unboundAtomID++;
                    newAtoms.Add(atomNH2);
                    break;
                }
                case Fragment.NH:                       // 5-valence :    "imido"    integer charge 0
                {
                    // create new (unbound) atom
                    ElectronicState         electronicState      = new ElectronicState();
                    electronicState.Element                      = PeriodicTable.Element.N;

                    // Add the two free electrons sp (TRANSITION:+inactive|-active)
                    electronicState.Add(OrbitalType.Mutable, OrbitalState.TwoFreeElectrons);

                    // Add sigma bond of an sp hybrid  (TRANSITION:-inactive|+active) (+1 active)
                    electronicState.Add(OrbitalType.Mutable, OrbitalState.TwoValenceElectrons);

                    // Add the two electrons of two pi-bonds
                    electronicState.Add(OrbitalType.Mutable, OrbitalState.OneValenceElectron);
                    electronicState.Add(OrbitalType.Mutable, OrbitalState.OneValenceElectron);

                    // Add the final atom
                    CAtom       atomNH  = new CAtom(electronicState);
                    atomNH.Id   = unboundAtomID++;
                    newAtoms.Add(atomNH);
                    break;
                }
                case Fragment.N:                        // 5-valence :    "nitrene"  integer charge 0
                {
                    // create new (unbound) atom
                    ElectronicState         electronicState      = new ElectronicState();
                    electronicState.Element                      = PeriodicTable.Element.N;

                    // Add the two free electrons sp (TRANSITION:+inactive|-active)
                    electronicState.Add(OrbitalType.Mutable, OrbitalState.TwoFreeElectrons);

                    // Add three electrons of the three pi-bonds
                    electronicState.Add(OrbitalType.Mutable, OrbitalState.OneValenceElectron);
                    electronicState.Add(OrbitalType.Mutable, OrbitalState.OneValenceElectron);
                    electronicState.Add(OrbitalType.Mutable, OrbitalState.OneValenceElectron);

                    // Add the final atom
                    CAtom       atomN  = new CAtom(electronicState);
                    atomN.Id    = unboundAtomID++;
                    newAtoms.Add(atomN);
                    break;
                }
                case Fragment.OH:                       // 6-valence :    "hydroxy"  integer charge 0
                {
                    // create new (unbound) atom
                    ElectronicState         electronicState      = new ElectronicState();
                    electronicState.Element                      = PeriodicTable.Element.O;

                    // Add the two free electrons sp (TRANSITION:+inactive|-active)
                    electronicState.Add(OrbitalType.Mutable, OrbitalState.TwoFreeElectrons);
                    // Add another two free electrons sp (TRANSITION:+inactive|-active)
                    electronicState.Add(OrbitalType.Mutable, OrbitalState.TwoFreeElectrons);

                    // Add sigma bond of an sp hybrid
                    electronicState.Add(OrbitalType.Mutable, OrbitalState.TwoValenceElectrons);
                    // Add the final electron of a pi-bond
                    electronicState.Add(OrbitalType.Mutable, OrbitalState.OneValenceElectron);

                    // Add the final atom
                    CAtom       atomOH  = new CAtom(electronicState);
                    atomOH.Id   = unboundAtomID++;
                    newAtoms.Add(atomOH);
                    break;
                }
                case Fragment.O:                        // 6-valence :    "oxo"      integer charge 0
                {
                    // create new (unbound) atom
                    ElectronicState         electronicState      = new ElectronicState();
                    electronicState.Element                      = PeriodicTable.Element.O;

                    // Add the two free electrons sp (TRANSITION:+inactive|-active)
                    electronicState.Add(OrbitalType.Mutable, OrbitalState.TwoFreeElectrons);
                    // Add another two free electrons sp (TRANSITION:+inactive|-active)
                    electronicState.Add(OrbitalType.Mutable, OrbitalState.TwoFreeElectrons);

                    // Add the last two electrons of the two pi-bonds
                    electronicState.Add(OrbitalType.Mutable, OrbitalState.OneValenceElectron);
                    electronicState.Add(OrbitalType.Mutable, OrbitalState.OneValenceElectron);

                    // Add the final atom
                    CAtom       atomO  = new CAtom(electronicState);
                    atomO.Id    = unboundAtomID++;
                    newAtoms.Add(atomO);
                    break;
                }
                #endregion
                #region HCO, CO
                case Fragment.HCO:
                {
                    //  H-C(=O),  H-C=O
                    // create new (unbound) atom C
                    ElectronicState         electronicState      = new ElectronicState();
                    electronicState.Element                      = PeriodicTable.Element.C;

                    // Add sigma bond of an sp hybrid (spX, spXpY, ...)
                    electronicState.Add(OrbitalType.Mutable, OrbitalState.TwoValenceElectrons);

                    // Add the illustrated electron of two pi-bonds
                    electronicState.Add(OrbitalType.Mutable, OrbitalState.OneValenceElectron);
                    electronicState.Add(OrbitalType.Mutable, OrbitalState.OneValenceElectron);
                    electronicState.Add(OrbitalType.Mutable, OrbitalState.OneValenceElectron);

                    // Add the final atom
                    CAtom       atomC  = new CAtom(electronicState);
                    atomC.Id    = unboundAtomID++;


                    // create new (unbound) atom O
                    CAtom       atomO  = new CAtom(PeriodicTable.Element.O, true);
                    atomO.Id    = unboundAtomID++;


                    // form bonds
                    IInteraction    interactionAB   = FormInteraction(atomC.GetOrbital(1), atomO.GetOrbital(2));
                    IInteraction    interactionBC   = FormInteraction(atomC.GetOrbital(2), atomO.GetOrbital(3));


                    // accumulate items on our list of new items
                    newAtoms.Add(atomC);
                    newAtoms.Add(atomO);
                    newBonds.Add(interactionAB);
                    newBonds.Add(interactionBC);
                    break;
                }
                case Fragment.CO:
                {
                    //                 [ O - C  - O ]
                    //  ACTIVE ORBITALS    1   2  / 4
                    //                           3 
                    //  
                    //                              COO:            selected   orbitals:   2    3
                    //                              attach new atoms to selected orbitals
                    //                              check all atoms procd. for preconditions
                    //                              create bonds


                    // create new atom
                    CAtom       atomC  = new CAtom(PeriodicTable.Element.C, true);
                    atomC.Id    = unboundAtomID++;

                    // create new atom
                    CAtom       atomO  = new CAtom(PeriodicTable.Element.O, true);
                    atomO.Id    = unboundAtomID++;


                    // form bonds
                    IInteraction    interactionAA   = FormInteraction(atomC.GetOrbital(0), atomO.GetOrbital(2));
                    IInteraction    interactionBC   = FormInteraction(atomC.GetOrbital(1), atomO.GetOrbital(3));

                    // accumulate items on our list of new items
                    newAtoms.Add(atomC);
                    newAtoms.Add(atomO);
                    newBonds.Add(interactionAA);
                    newBonds.Add(interactionBC);
                    break;
                }
                case Fragment.COOH:
                {
                    //                 [ O - C - O ]
                    //  ACTIVE ORBITALS    1   2  / 4
                    //                           3 
                    //  ---- COOH ----
                    //                              COO:            selected   orbitals:   2    3
                    //                              attach new atoms to selected orbitals
                    //                              check all atoms procd. for preconditions
                    //                              create bonds
                    //  ---- COOH ----
                    //                              COOH:           selected   orbitals:   2    4
                    //                              attach new atoms to selected orbitals
                    //                              check all atoms procd. for preconditions
                    //                              create bonds

                    // create new atom
                    CAtom       atomC  = new CAtom(PeriodicTable.Element.C, true);
                    atomC.Id    = unboundAtomID++;

                    // create new atom
                    CAtom       atomO1  = new CAtom(PeriodicTable.Element.O, true);
                    atomO1.Id    = unboundAtomID++;


                    // create new (unbound) atom
                    ElectronicState     electronicState      = new ElectronicState();
                    electronicState.Element                  = PeriodicTable.Element.O;

                    // Add the two free electrons sp (TRANSITION:+inactive|-active)
                    electronicState.Add(OrbitalType.Mutable, OrbitalState.TwoFreeElectrons);
                    // Add another two free electrons sp (TRANSITION:+inactive|-active)
                    electronicState.Add(OrbitalType.Mutable, OrbitalState.TwoFreeElectrons);

                    // Add sigma bond of an sp hybrid
                    electronicState.Add(OrbitalType.Mutable, OrbitalState.TwoValenceElectrons);

                    // Add the final electron of a pi-bond
                    electronicState.Add(OrbitalType.Mutable, OrbitalState.OneValenceElectron);

                    // Add the final atom
                    CAtom       atomO2  = new CAtom(electronicState);
                    atomO2.Id   = unboundAtomID++;


                    // form bonds
                    IInteraction    interactionAA   = FormInteraction(atomC.GetOrbital(0), atomO1.GetOrbital(2));
                    IInteraction    interactionBC   = FormInteraction(atomC.GetOrbital(1), atomO1.GetOrbital(3));
                    //
                    IInteraction    interactionAD   = FormInteraction(atomC.GetOrbital(2), atomO2.GetOrbital(3));

                    // accumulate items on our list of new items
                    newAtoms.Add(atomC);
                    newAtoms.Add(atomO1);
                    newAtoms.Add(atomO2);
                    newBonds.Add(interactionAA);
                    newBonds.Add(interactionBC);
                    newBonds.Add(interactionAD);
                    break;
                }
                case Fragment.COO:
                {
                    //                 [ O - C- O ]
                    //  ACTIVE ORBITALS    1   2  / 4
                    //                           3 
                    //  
                    //                              COO:            selected   orbitals:   2    3
                    //                              attach new atoms to selected orbitals
                    //                              check all atoms procd. for preconditions
                    //                              create bonds

                    // create new atom
                    CAtom       atomC  = new CAtom(PeriodicTable.Element.C, true);
                    atomC.Id    = unboundAtomID++;

                    // create new atom
                    CAtom       atomO1  = new CAtom(PeriodicTable.Element.O, true);
                    atomO1.Id    = unboundAtomID++;

                    // create new atom
                    CAtom       atomO2  = new CAtom(PeriodicTable.Element.O, true);
                    atomO2.Id    = unboundAtomID++;


                    // form bonds
                    IInteraction    interactionAA   = FormInteraction(atomC.GetOrbital(0), atomO1.GetOrbital(2));
                    // The second bond uses O1's orbital 3, completing the C=O double bond.
                    IInteraction    interactionBC   = FormInteraction(atomC.GetOrbital(1), atomO1.GetOrbital(3));
                    //
                    IInteraction    interactionAD   = FormInteraction(atomC.GetOrbital(2), atomO2.GetOrbital(2));

                    // accumulate items on our list of new items
                    newAtoms.Add(atomC);
                    newAtoms.Add(atomO1);
                    newAtoms.Add(atomO2);
                    newBonds.Add(interactionAA);
                    newBonds.Add(interactionBC);
                    newBonds.Add(interactionAD);
                    break;
                }
                #endregion
                #region  H-C(sp2)=  and  C(sp2)=
                case Fragment.HCsp2sp2CH:
                {
                    // create new (unbound) atom C
                    ElectronicState     electronicState_0      = new ElectronicState();
                    electronicState_0.Element                  = PeriodicTable.Element.C;

                    // Add sigma bond of an sp hybrid (spX, spXpY, ...)
                    electronicState_0.Add(OrbitalType.Mutable, OrbitalState.TwoValenceElectrons);

                    // Add the illustrated electron of two pi-bonds
                    electronicState_0.Add(OrbitalType.Mutable, OrbitalState.OneValenceElectron);
                    electronicState_0.Add(OrbitalType.Mutable, OrbitalState.OneValenceElectron);
                    electronicState_0.Add(OrbitalType.Mutable, OrbitalState.OneValenceElectron);

                    // Add the final atom
                    CAtom       atomC_0  = new CAtom(electronicState_0);
                    atomC_0.Id    = unboundAtomID++;


                    // create new (unbound) atom C
                    ElectronicState     electronicState_1      = new ElectronicState();
                    electronicState_1.Element                  = PeriodicTable.Element.C;

                    // Add sigma bond of an sp hybrid (spX, spXpY, ...)
                    electronicState_1.Add(OrbitalType.Mutable, OrbitalState.TwoValenceElectrons);

                    // Add the illustrated electron of two pi-bonds
                    electronicState_1.Add(OrbitalType.Mutable, OrbitalState.OneValenceElectron);
                    electronicState_1.Add(OrbitalType.Mutable, OrbitalState.OneValenceElectron);
                    electronicState_1.Add(OrbitalType.Mutable, OrbitalState.OneValenceElectron);

                    // Add the final atom
                    CAtom       atomC_1  = new CAtom(electronicState_1);
                    atomC_1.Id    = unboundAtomID++;


                    // form bonds
                    IInteraction    interactionAB   = FormInteraction(atomC_0.GetOrbital(1), atomC_1.GetOrbital(1));
                    IInteraction    interactionBC   = FormInteraction(atomC_0.GetOrbital(2), atomC_1.GetOrbital(2));


                    // accumulate items on our list of new items
                    newAtoms.Add(atomC_0);
                    newAtoms.Add(atomC_1);
                    newBonds.Add(interactionAB);
                    newBonds.Add(interactionBC);
                    break;
                }
                case Fragment.HCsp2sp2N:
                {
                    // create new (unbound) atom C
                    ElectronicState     electronicState_0      = new ElectronicState();
                    electronicState_0.Element                  = PeriodicTable.Element.C;

                    // Add sigma bond of an sp hybrid (spX, spXpY, ...)
                    electronicState_0.Add(OrbitalType.Mutable, OrbitalState.TwoValenceElectrons);

                    // Add the illustrated electron of two pi-bonds
                    electronicState_0.Add(OrbitalType.Mutable, OrbitalState.OneValenceElectron);
                    electronicState_0.Add(OrbitalType.Mutable, OrbitalState.OneValenceElectron);
                    electronicState_0.Add(OrbitalType.Mutable, OrbitalState.OneValenceElectron);

                    // Add the final atom
                    CAtom       atomC_0  = new CAtom(electronicState_0);
                    atomC_0.Id    = unboundAtomID++;


                    // create new (unbound) atom N
                    CAtom       atomN_0  = new CAtom(PeriodicTable.Element.N, true);
                    atomN_0.Id    = unboundAtomID++;


                    // form bonds
                    IInteraction    interactionAB   = FormInteraction(atomC_0.GetOrbital(1), atomN_0.GetOrbital(1));
                    IInteraction    interactionBC   = FormInteraction(atomC_0.GetOrbital(2), atomN_0.GetOrbital(2));


                    // accumulate items on our list of new items
                    newAtoms.Add(atomC_0);
                    newAtoms.Add(atomN_0);
                    newBonds.Add(interactionAB);
                    newBonds.Add(interactionBC);
                    break;
                }
                case Fragment.Csp2sp2C:
                {
                    // create new atom
                    CAtom       atom0  = new CAtom(PeriodicTable.Element.C, true);
                    atom0.Id    = unboundAtomID++;

                    // create new atom
                    CAtom       atom1  = new CAtom(PeriodicTable.Element.C, true);
                    atom1.Id    = unboundAtomID++;


                    // form bonds
                    IInteraction    interactionAB   = FormInteraction(atom0.GetOrbital(0), atom1.GetOrbital(0));
                    IInteraction    interactionBC   = FormInteraction(atom0.GetOrbital(1), atom1.GetOrbital(1));


                    // accumulate items on our list of new items
                    newAtoms.Add(atom0);
                    newAtoms.Add(atom1);
                    newBonds.Add(interactionAB);
                    newBonds.Add(interactionBC);
                    break;
                }
                #endregion
                // Fragment kinds not listed above cannot be created, and reaching this point stops
                // resource creation.
                default:    throw new NotImplementedException("CChemicalSpace.CreateChemicalFragment: There is no electronic configuration available for this type of chemical fragment: " + fragment.ToString());
            }
            nextUnboundAtomID                               = unboundAtomID;
            return new Pair<IAbstract[], IInteraction[]>(newAtoms.ToArray(), newBonds.ToArray());
        }
        /// <summary>See <see cref="Evolution.Lorlavia.Space">Space base class</see> for details.</summary>
        /// <remarks>Unbound atoms are created and added to this space that may be used in the course of the simulation.</remarks>
        private void CreateResources()
        {
            for(int i=0; i<fragmentDistribution.CountFragmentInfos; i++)
            {
                Fragment                        fragment            = fragmentDistribution.GetFragment(i);
                // GetFrequency is evaluated again on every pass of the loop. Each count creates an
                // independent copy of the fragment.
                for(int j=0; j<fragmentDistribution.GetFrequency(fragment, true); j++)
                {
                    Pair<IAbstract[], IInteraction[]> atomsBonds      = CreateChemicalFragment(fragment);
                    //
                    int                         k                   = 0;
                    // Atoms are added to the space before their bonds.
                    for(; k<atomsBonds.ItemA.Length; k++)   base.Add(atomsBonds.ItemA[k]);
                    k=0;
                    for(; k<atomsBonds.ItemB.Length; k++)   base.Add(atomsBonds.ItemB[k]);
                }
            }
        }
        #endregion
        //
        //
        #region cloning Feature
        /// <summary>
        /// See <see cref="Evolution.Lorlavia.Space">Space base class</see> for details.
        /// </summary>
        /// <returns></returns>
        protected override Space CreateNewSpace()
        {
            return new CChemicalSpace();
        }
        /// <summary>See <see cref="Evolution.Lorlavia.Space">Space base class</see> for details.</summary>
        /// <param name="subSpace"></param>
        /// <param name="size"></param>
        /// <param name="nonFinalized"></param>
        /// <exception cref="InvalidCastException">If the passed sub space is not of expected type <see cref="CChemicalSpace"/>.</exception>
        protected override void InitializeSubSpace(Space subSpace, int size, bool nonFinalized)
        {
            // Sub-spaces share the distribution and bond tables by reference and copy the scaling
            // settings, so scoring inside a sub-space behaves the same as in this space.
            if(!(subSpace is CChemicalSpace))           throw new InvalidCastException("MolecularEvolution.CreateSubSpace: The passed sub space is not of expected type [CChemicalSpace]");
            CChemicalSpace      chemcialSpace           = subSpace as CChemicalSpace;
            base.InitializeSubSpace(chemcialSpace, size, nonFinalized);
            //
            chemcialSpace.fragmentDistribution          = fragmentDistribution;
            chemcialSpace.bondInformation               = bondInformation;
            chemcialSpace.useInteractionProbabilityScale= useInteractionProbabilityScale;
            chemcialSpace.interactionProbabilityScale   = interactionProbabilityScale;
        }
        #endregion
        #region Converter Methods from Space to Molecule(s)
        /// <summary>Converts the sub spaces contained by this chemical space instance to valid molecule instances.</summary>
        /// <returns>An array of molecule instances (<see cref="CMolecule" />) or an empty array if none available.</returns>
        public CMolecule[] GetMolecules()
        {
            IList<Pair<IList<IAbstract>, IList<IInteraction>>> subSystems = ExtractSubSystems();
            if(subSystems.Count > 0)
            {
                List<CMolecule>         results             = new List<CMolecule>(subSystems.Count);
                for(int i=0; i<subSystems.Count; i++)
                {
                    Pair<IList<IAbstract>, IList<IInteraction>>   subSystemPair = subSystems[i];
                    IList<IAbstract>    atoms               = subSystemPair.ItemA;
                    IList<IInteraction> bonds               = subSystemPair.ItemB;
                    //
                    CMolecule           molecule            = ToMolecule(atoms, bonds);
                    // A subsystem with no bonds produces no atoms here, so isolated atoms are left
                    // out of the result.
                    if(molecule.CountAtoms > 0)
                    {
                        results.Add(molecule);
                    }
                }
                return results.ToArray();
            }
            else return new CMolecule[0];
        }
        private static CMolecule ToMolecule(IList<IAbstract> atoms, IList<IInteraction> bonds)
        {
            CMolecule               molecule            = new CMolecule();
            // Bonds are grouped per atom pair, so several 2-electron bonds on one pair collapse
            // into a single double or triple connection.
            List<BondedAtomPair>    bondedAtomPairs     = new List<BondedAtomPair>(3 * atoms.Count + 1);
            // 1) Determine bonded atom pairs from bonds
            for(int i=0; i<bonds.Count; i++)
            {
                // Every interaction is assumed to be a CBond; any other type would cause a
                // NullReferenceException here.
                CBond               bond                = bonds[i] as CBond;
                CAtom               atomA               = bond.AtomA as CAtom;
                CAtom               atomB               = bond.AtomB as CAtom;
                BondedAtomPair      bondedAtomPair      = null;
                for(int j=0; j<bondedAtomPairs.Count; j++)
                {
                    BondedAtomPair  bap                 = bondedAtomPairs[j];
                    // The lookup is a linear search over pairs, so grouping costs O(bonds ×
                    // pairs).
                    if(bap.Contains(atomA, atomB))      { bondedAtomPair = bap; break; }
                }
                if(bondedAtomPair == null)
                {
                    bondedAtomPair                      = new BondedAtomPair(atomA, atomB);
                    bondedAtomPairs.Add(bondedAtomPair);
                }
                // A new pair starts at a count of 0, and the first increment sets it to 1. A
                // fourth bond on the same pair throws an exception.
                bondedAtomPair.Count2ElectronBonds      += 1;
            }
            // 2) Construct membership graph from/and connection table
            for(int i=0; i<bondedAtomPairs.Count; i++)
            {
                BondedAtomPair      bondedAtomPair      = bondedAtomPairs[i];
                CAtom               cAtomA              = bondedAtomPair.AtomA;
                CAtom               cAtomB              = bondedAtomPair.AtomB;
                // Atoms are cloned once per Id. Ids that repeat within one subsystem would merge
                // distinct atoms into one.
                Atom                atomA               = molecule.FindAtom(cAtomA.Id);
                if(atomA == null)
                {
                    atomA                               = cAtomA.Clone() as Atom;
                    molecule.Add(atomA);
                }
                Atom                atomB               = molecule.FindAtom(cAtomB.Id);
                if(atomB == null)
                {
                    atomB                               = cAtomB.Clone() as Atom;
                    molecule.Add(atomB);
                }
                molecule.Connect(atomA.Id, atomB.Id, bondedAtomPair.BondType);
            }
            // 3) Finalize molecule
            molecule.RecalcAtomNumbering();
            return molecule;
        }
        private static bool IsBond(PeriodicTable.Element elementA, PeriodicTable.Element elementB, PeriodicTable.Element givenElementA, PeriodicTable.Element givenElementB)
        {
            if((elementA==givenElementA) && (elementB==givenElementB))      return true;
            else
            if((elementA==givenElementB) && (elementB==givenElementA))      return true;
            else                                                            return false;
        }

        #region Private classes
        private class BondedAtomPair
        {
            #region Private Members
            private CAtom       atomA                           = null;
            private CAtom       atomB                           = null;
            private int         count2ElectronBonds             = 0;
            #endregion
            public BondedAtomPair(CAtom atomA, CAtom atomB)
            {
                this.atomA          = atomA;
                this.atomB          = atomB;
            }
            public CAtom AtomA      { get { return atomA; } }
            public CAtom AtomB      { get { return atomB; } }
            public int Count2ElectronBonds
            {
                get { return count2ElectronBonds; }
                set 
                {
                    // The valid range is 1 to 3, which matches the single, double and triple bond
                    // types.
                    if(value < 1)   throw new ArgumentOutOfRangeException("Count2ElectronBonds", "A bonded pair of atoms must be connected by at least one 2-electron bond");
                    if(value > 3)   throw new ArgumentOutOfRangeException("Count2ElectronBonds", "A bonded pair of atoms can at most be connected by three 2-electron bonds");
                    count2ElectronBonds = value;
                }
            }
            public BondType BondType
            {
                get
                {
                    switch(count2ElectronBonds)
                    {
                        case 1:     return Chemistry.BondType.Single;
                        case 2:     return Chemistry.BondType.Double;
                        case 3:     return Chemistry.BondType.Triple;
                        default:    return Chemistry.BondType.None;
                    }
                }
            }
            public bool Contains(CAtom atomA, CAtom atomB)
            {
                if((this.atomA == atomA) && (this.atomB == atomB))  return true;
                if((this.atomA == atomB) && (this.atomB == atomA))  return true;
                return false;
            }
            public override string ToString()
            {
                return ToString(atomA, atomB, this.BondType);
            }
            public static string ToString(CAtom atomA, CAtom atomB, BondType bondType)
            {
                switch(bondType)
                {
                    case Chemistry.BondType.Single:     return atomA.Element.ToString() + "-" + atomB.Element.ToString();
                    case Chemistry.BondType.Double:     return atomA.Element.ToString() + "=" + atomB.Element.ToString();
                    case Chemistry.BondType.Triple:     return atomA.Element.ToString() + "≡" + atomB.Element.ToString();
                    case Chemistry.BondType.Aromatic:   return atomA.Element.ToString() + "։" + atomB.Element.ToString();
                    default:
                        throw new NotImplementedException("Cannot provide a string representation for the specified bond type: " + bondType.ToString());
                }
            }
        }
        #endregion
        #endregion
    }
}

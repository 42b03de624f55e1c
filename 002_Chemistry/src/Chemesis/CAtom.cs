/*
 * Models an atom as a list of orbitals built from an ElectronicState, and exposes it through
 * IAbstract as an entity whose orbitals are its interfaces and whose bonds are its interactions.
 * Every bond added through the interface must be a single 2-electron CBond, so a double or triple
 * bond is stored as two or three single bonds to the same neighbour. The bond-type queries rebuild
 * multiplicity: they list distinct neighbours, count the 2-electron bonds to each, and map that
 * count through CBond.GetBondType. Orbital states drive the flags, since paired valence electrons
 * make the atom interacting and an unpaired one keeps it unfinalized.
 */
namespace Chemistry.Chemesis {
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using static Chemistry.PeriodicTable;
    using Evolution.Lorlavia;

    public class CAtom : Atom, IAbstract {
        /// <summary>
        /// Orbitals owned by this atom, created once in the constructors; no member here adds or
        /// removes entries later.
        /// </summary>
        private List<COrbital> orbitals = null;

        /// <summary>
        /// The base shell electron count serves only as the list's initial capacity; the orbitals
        /// come from a fresh ElectronicState for the element, with mutableOrbitals passed to it.
        /// </summary>
        public CAtom(Element element, bool mutableOrbitals) : base(element) {
            int shellElectronMax = CountShellElectrons;
            orbitals = new List<COrbital>(shellElectronMax);

            ElectronicState electronicState = new ElectronicState(element, mutableOrbitals);
            for (int i = 0; i < electronicState.CountOrbitals; i++) {
                COrbital orbital = new COrbital(this, electronicState.GetOrbitalType(i), electronicState.GetOrbitalState(i));
                orbitals.Add(orbital);
            }
        }

        /// <summary>
        /// Copies each orbital's type and state from the supplied state in index order, with this
        /// atom as owner.
        /// </summary>
        public CAtom(ElectronicState electronicState) : base(electronicState.Element) {
            if (electronicState == null) throw new ArgumentNullException("electronicState");

            orbitals = new List<COrbital>(electronicState.CountOrbitals);
            for (int i = 0; i < electronicState.CountOrbitals; i++) {
                COrbital orbital = new COrbital(this, electronicState.GetOrbitalType(i), electronicState.GetOrbitalState(i));
                orbitals.Add(orbital);
            }
        }

        /// <summary>
        /// Used by Clone and Replicate: each orbital is recreated with the same type and state but
        /// owned by the copy, so the new atom's orbitals do not refer back to the source atom.
        /// </summary>
        private CAtom(CAtom toCopy) : base(toCopy) {
            orbitals = new List<COrbital>(toCopy.orbitals.Count);
            for (int i = 0; i < toCopy.orbitals.Count; i++) {
                COrbital original = toCopy.orbitals[i];
                COrbital copy = new COrbital(this, original.OrbitalType, original.OrbitalState);
                orbitals.Add(copy);
            }
        }

        #region IAbstract implementation
        public AbstractType AbstractType {
            get { return AbstractType.Entity; }
        }

        /// <summary>
        /// True as soon as one orbital holds two valence electrons; an atom with no orbitals is not
        /// interacting.
        /// </summary>
        public bool IsInteracting {
            get {
                bool isInteracting = false;
                for (int i = 0; i < orbitals.Count; i++) {
                    COrbital orbital = orbitals[i];
                    if (orbital.OrbitalState == OrbitalState.TwoValenceElectrons) {
                        isInteracting = true;
                        break;
                    }
                }
                return isInteracting;
            }
        }

        /// <summary>
        /// False while any orbital still holds a single valence electron; otherwise, including with
        /// an empty list, the atom counts as finalized.
        /// </summary>
        public bool IsFinalized {
            get {
                bool isFinalized = true;
                for (int i = 0; i < orbitals.Count; i++) {
                    COrbital orbital = orbitals[i];
                    if (orbital.OrbitalState == OrbitalState.OneValenceElectron) {
                        isFinalized = false;
                        break;
                    }
                }
                return isFinalized;
            }
        }

        /// <summary>
        /// Backed by the base marker flags, so setting true or false sets or clears
        /// AtomMarkers.Processed.
        /// </summary>
        public bool Processed {
            get { return HasMark(AtomMarkers.Processed); }
            set {
                if (value == true)
                    Mark(AtomMarkers.Processed);
                else
                    Unmark(AtomMarkers.Processed);
            }
        }

        /// <summary>
        /// An atom carries no continuous state value, so this is always zero.
        /// </summary>
        public double State {
            get { return 0f; }
        }

        public int Type {
            get { return (int)Element; }
        }

        public int CountOrbitals {
            get { return orbitals.Count; }
        }

        /// <summary>
        /// Each orbital is one interface, matching GetInterface, which indexes the same list.
        /// </summary>
        public int CountInterfaces {
            get { return orbitals.Count; }
        }

        public int CountAbstracta {
            get { return 0; }
        }

        /// <summary>
        /// Equal to the bond count because Add accepts only single 2-electron bonds, so each stored
        /// bond is one interaction.
        /// </summary>
        public int CountInteractions {
            get { return CountBonds; }
        }

        public int Count2ElectronBonds {
            get { return CountBonds; }
        }

        /// <summary>
        /// Clone and Replicate both go through the private copy constructor, so a copy gets its own
        /// orbitals.
        /// </summary>
        public override Atom Clone() {
            return new CAtom(this);
        }

        public IAbstract Replicate() {
            return new CAtom(this);
        }

        public IInterface GetInterface(int index) {
            return orbitals[index];
        }

        /// <summary>
        /// Throws for any argument: an atom aggregates no other abstracta, consistent with
        /// CountAbstracta being zero.
        /// </summary>
        public void Add(IAbstract abstractX) {
            throw new NotSupportedException("CAtom.Add(abstractX): An atom is a basic entity and therefore cannot aggregate another atom");
        }

        /// <summary>
        /// Checks run in order: null gives ArgumentNullException, a non-CBond gives
        /// InvalidCastException, and a CBond that is not BondType.Single gives ArgumentException. A
        /// double bond therefore has to be added as two single CBonds.
        /// </summary>
        public void Add(IInteraction interaction) {
            if (interaction == null) throw new ArgumentNullException("interaction");
            if (!(interaction is CBond)) throw new InvalidCastException("The passed argument 'interaction' is not of expected type [CBond]");
            if (!((interaction as CBond).BondType == BondType.Single)) throw new ArgumentException("The passed bond is expected to be a 2-electron bond of BondType.Single", "interaction");

            base.Add(interaction as Bond);
        }

        public IAbstract GetAbstract(int index) {
            throw new NotSupportedException("CAtom.GetAbstract(index): An atom is a basic entity and therefore cannot include another atom");
        }

        /// <summary>
        /// Throws InvalidOperationException when the bond at index is a plain Bond rather than a
        /// CBond.
        /// </summary>
        public IInteraction GetInteraction(int index) {
            Bond bond = GetBond(index);
            if (!(bond is CBond)) throw new InvalidOperationException("CAtom.GetInteraction: The requested valence bond of this CAtom-instance is not of expected type [CBond]");
            return bond as CBond;
        }
        #endregion

        /// <summary>
        /// Counts orbitals in the given state; returns zero for an atom without orbitals.
        /// </summary>
        public int GetCountOrbitals(OrbitalState orbitalState) {
            int count = 0;
            for (int i = 0; i < orbitals.Count; i++) {
                if (orbitalState == orbitals[i].OrbitalState)
                    count++;
            }
            return count;
        }

        public COrbital GetOrbital(int index) {
            return orbitals[index];
        }

        /// <summary>
        /// True when every stored bond is a single 2-electron bond, and also when there are no
        /// bonds; stops at the first bond of another type.
        /// </summary>
        public bool CheckFor2ElectronBonds() {
            bool allSingleBonds = true;
            for (int i = 0; i < CountBonds; i++) {
                Bond bond = GetBond(i);
                if (bond.BondType != BondType.Single) {
                    allSingleBonds = false;
                    break;
                }
            }

            return allSingleBonds;
        }

        /// <summary>
        /// Drops repeated neighbours while keeping first-seen order, so a neighbour joined by
        /// several 2-electron bonds appears once.
        /// </summary>
        private Atom[] GetConnectedAtomsFrom2ElectronBonds() {
            List<Atom> atoms = new List<Atom>(4);
            Atom[] connectedAtoms = GetConnectedAtoms();
            for (int i = 0; i < connectedAtoms.Length; i++) {
                if (!atoms.Contains(connectedAtoms[i]))
                    atoms.Add(connectedAtoms[i]);
            }
            return atoms.ToArray();
        }

        /// <summary>
        /// Applies the same deduplication to the neighbours of the given element returned by the
        /// base.
        /// </summary>
        private Atom[] GetConnectedAtomsFrom2ElectronBonds(Element element) {
            List<Atom> atoms = new List<Atom>(4);
            Atom[] connectedAtoms = GetConnectedAtoms(element);
            for (int i = 0; i < connectedAtoms.Length; i++) {
                if (!atoms.Contains(connectedAtoms[i]))
                    atoms.Add(connectedAtoms[i]);
            }
            return atoms.ToArray();
        }

        /// <summary>
        /// Counts the bonds whose other end is atom; a double bond stored as two single bonds
        /// yields 2. Throws ArgumentNullException for null.
        /// </summary>
        public int GetCount2ElectronBondsTo(CAtom atom) {
            if (atom == null) throw new ArgumentNullException("atom");

            int count2ElectronBonds = 0;
            for (int i = 0; i < CountBonds; i++) {
                Bond bond = GetBond(i);
                Atom connectedAtom = bond.GetAtomConnectedTo(this);
                if (connectedAtom == atom)
                    count2ElectronBonds++;
            }

            return count2ElectronBonds;
        }

        /// <summary>
        /// Classifies each distinct neighbour by its 2-electron bond count. With two bonds to one
        /// oxygen and one to a hydrogen, oxygen maps to Double and hydrogen to Single, so asking
        /// for Double returns 1. Neighbours must be CAtom instances, or the null from the cast
        /// makes GetCount2ElectronBondsTo throw.
        /// </summary>
        public int GetCountBondsFrom2ElectronBonds(BondType bondType) {
            int count = 0;
            Atom[] connectedAtoms = GetConnectedAtomsFrom2ElectronBonds();
            for (int i = 0; i < connectedAtoms.Length; i++) {
                CAtom connectedAtom = connectedAtoms[i] as CAtom;
                int count2ElectronBonds = GetCount2ElectronBondsTo(connectedAtom);
                // In debug builds, checks that both atoms record the same number of 2-electron
                // bonds between them.
                Debug.Assert(count2ElectronBonds == connectedAtom.GetCount2ElectronBondsTo(this),
                                "CAtom.GetCountBonds(BondType): Inconsistent 2-electron bonding state of connected atoms A=" + ToString() + " and B=" + connectedAtom.ToString()
                            );
                if (bondType == CBond.GetBondType(count2ElectronBonds)) count++;
            }

            return count;
        }

        /// <summary>
        /// Applies the same classification only to neighbours of element; the element check repeats
        /// the filter of the neighbour lookup.
        /// </summary>
        public int GetCountBondsFrom2ElectronBonds(BondType bondType, Element element) {
            int count = 0;
            Atom[] connectedAtoms = GetConnectedAtomsFrom2ElectronBonds(element);
            for (int i = 0; i < connectedAtoms.Length; i++) {
                CAtom connectedAtom = connectedAtoms[i] as CAtom;
                if (connectedAtom.Element == element) {
                    int count2ElectronBonds = GetCount2ElectronBondsTo(connectedAtom);
                    Debug.Assert(count2ElectronBonds == connectedAtom.GetCount2ElectronBondsTo(this),
                                    "CAtom.GetCountBonds(BondType): Inconsistent 2-electron bonding state of connected atoms A=" + ToString() + " and B=" + connectedAtom.ToString()
                                );
                    if (bondType == CBond.GetBondType(count2ElectronBonds)) count++;
                }
            }

            return count;
        }

        public bool HasDoubleBond() {
            return (GetCountBondsFrom2ElectronBonds(BondType.Double) > 0);
        }

        /// <summary>
        /// For each bond, takes the atom at the far end and returns true as soon as that neighbour
        /// has at least one double bond by the classification above.
        /// </summary>
        public bool HasConjugatedDoubleBond() {
            bool isConjugatedDoubleBond = false;
            for (int i = 0; i < CountBonds; i++) {
                Bond bond = GetBond(i);
                CAtom conjugatedAtom = bond.GetAtomConnectedTo(this) as CAtom;
                int conjugatedDoubleBondCount = conjugatedAtom.GetCountBondsFrom2ElectronBonds(BondType.Double);
                if (conjugatedDoubleBondCount > 0) {
                    isConjugatedDoubleBond = true;
                    break;
                }
            }
            return isConjugatedDoubleBond;
        }

        /// <summary>
        /// Writes ToString to the debug output listeners.
        /// </summary>
        public void DebugOut() {
            Debug.WriteLine(ToString());
        }
    }
}

/*
 * Represents a bond between two atoms through the two orbitals that form it, and exposes it as an
 * IInteraction whose interfaces are those orbitals. Its static helpers translate between the
 * number of 2-electron bonds joining a pair of atoms and a bond type. GetBondType classifies an
 * existing count, and the expected variants give the type that one more bond would produce.
 */
namespace Chemistry.Chemesis {
    using System;
    using Evolution.Lorlavia;

    public class CBond : Bond, IInteraction {
        /// <summary>
        /// Orbitals on each atom that form this bond, returned as InterfaceA and InterfaceB.
        /// </summary>
        private COrbital orbitalA = null;
        private COrbital orbitalB = null;

        /// <summary>
        /// Defaults to BondType.Single, the only type CAtom.Add accepts.
        /// </summary>
        public CBond(COrbital orbitalA, COrbital orbitalB) : base(orbitalA.Atom, orbitalB.Atom, BondType.Single) {
            if (orbitalA == null) throw new ArgumentNullException("orbitalA");
            if (orbitalB == null) throw new ArgumentNullException("orbitalB");

            this.orbitalA = orbitalA;
            this.orbitalB = orbitalB;
        }

        /// <summary>
        /// Allows any bond type, though CAtom.Add rejects a bond whose type is not Single.
        /// </summary>
        public CBond(COrbital orbitalA, COrbital orbitalB, BondType bondType) : base(orbitalA.Atom, orbitalB.Atom, bondType) {
            if (orbitalA == null) throw new ArgumentNullException("orbitalA");
            if (orbitalB == null) throw new ArgumentNullException("orbitalB");

            this.orbitalA = orbitalA;
            this.orbitalB = orbitalB;
        }

        #region IInteraction implementation
        public IInterface InterfaceA {
            get {
                return orbitalA;
            }
        }
        public IInterface InterfaceB {
            get {
                return orbitalB;
            }
        }
        public InteractionDirection InteractionDirection {
            get { return InteractionDirection.Neutral; }
        }
        public InteractionResult InteractionResult {
            get { return InteractionResult.CreatesC; }
        }
        public InteractionType InteractionType {
            get { return InteractionType.Permanent; }
        }
        /// <summary>
        /// Given one of the bonded CAtoms, returns the other; any other IAbstract yields null, and
        /// null throws.
        /// </summary>
        public IAbstract GetAbstractAssociatedTo(IAbstract xAbstract) {
            if (xAbstract == null) throw new ArgumentNullException("xAbstract");

            if (xAbstract is CAtom) return GetAtomConnectedTo(xAbstract as CAtom) as CAtom;
            else return null;
        }
        #endregion

        /// <summary>
        /// Maps the number of 2-electron bonds joining two atoms to their bond type: 1, 2 and 3
        /// give Single, Double and Triple. Any other count, including 0, throws.
        /// </summary>
        public static BondType GetBondType(int count2ElectronBonds) {
            switch (count2ElectronBonds) {
                case 1: return BondType.Single;
                case 2: return BondType.Double;
                case 3: return BondType.Triple;
                default: throw new ArgumentOutOfRangeException("count2ElectronBonds",
                                                                "For calculating a valid bond type the number of 2-electron bonds must satisfy condition: #2eb ϵ [1, 3]");
            }
        }

        /// <summary>
        /// Gives the type after one more 2-electron bond: 0 existing bonds give Single, 1 gives
        /// Double, 2 gives Triple; other counts throw.
        /// </summary>
        public static BondType GetExpectedBondType(int count2ElectronBonds) {
            switch (count2ElectronBonds) {
                case 0: return BondType.Single;
                case 1: return BondType.Double;
                case 2: return BondType.Triple;
                default: throw new ArgumentOutOfRangeException("count2ElectronBonds",
                                                                "For calculating a valid expected bond type the number of 2-electron bonds must satisfy condition: #2eb ϵ [0, 2]");
            }
        }

        /// <summary>
        /// Returns BondType.None instead of throwing, for example with 3 existing bonds.
        /// </summary>
        public static BondType GetExpectedBondTypeSilent(int count2ElectronBonds) {
            try {
                return GetExpectedBondType(count2ElectronBonds);
            } catch (ArgumentOutOfRangeException) { }
            return BondType.None;
        }
    }
}

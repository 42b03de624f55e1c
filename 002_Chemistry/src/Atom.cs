#define DEBUG

#region Using Directives

using System;
using System.Collections.Generic;
using System.Diagnostics;

using Base;
using PeriodicTable = Chemistry.PeriodicTable;
using Point3D = Space3D.Point3D;
using Vector3D = Space3D.Vector3D;

#endregion

namespace Chemistry
{
    /// <summary>
    /// Provides functionality to manage, configure and handle atoms chemically (e.g. via a rich set of extension members).
    /// </summary>
    /// <remarks>
    /// Atom objects represent atoms chemically, such as in a molecular structure or any other chemical structure.
    /// As such, the Atom type extends and enhances the functionality of its base type, the class
    /// <see cref="Point3D">Space3D.Point3D</see>.
    /// </remarks>
    /// <threadsafety static="true" instance="false"/>
    /// <seealso cref="Space3D.Point3D"/>
    public class Atom : Point3D
    {
        #region Constructors and Destructor

        #region Public

        /// <overloads>
        /// Initializes a new instance of the Atom class.
        /// </overloads>
        /// <summary>
        /// Initializes a new instance of the Atom class to be the default Atom object.
        /// </summary>
        public Atom() {}
        /// <summary>
        /// Initializes a new instance of the Atom class to be bound to a specified chemical element.
        /// </summary>
        /// <param name="element">
        /// An element of the periodic table.
        /// </param>
        public Atom(PeriodicTable.Element element)
        {
            Element = element;
        }

        #endregion
        #region Protected

        /// <summary>
        /// Initializes a new instance of the Atom class to be a copy of a specific Atom object.
        /// </summary>
        /// <param name="toCopy">
        /// The Atom object to be copied. 
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// The Atom object to be copied is a null reference (Nothing).
        /// </exception>
        protected Atom(Atom toCopy) : base(toCopy)
        {
            // Bonds, hydrogen bonds and markers are not copied, so a clone starts without bonds
            // and without marks.
            element = toCopy.element;
            name = toCopy.name;
            charge = toCopy.charge;
            formalCharge = toCopy.formalCharge;
            vanDerWaalsRadius = toCopy.vanDerWaalsRadius;
            chirality = toCopy.chirality;
            residueIndex = toCopy.residueIndex;
            mechanicsType = toCopy.mechanicsType;
            forceFieldParam = toCopy.forceFieldParam;
            // The force is copied by value into this atom's own point, so the copy never shares a
            // force with the source.
            force.Set(toCopy.force);
        }

        #endregion

        #endregion

        #region Clone

        /// <summary>
        /// Clones this Atom object.
        /// </summary>
        /// <returns>
        /// The new Atom object that is a deep copy, with members of value types identically and members of reference 
        /// types refering to the duplicates of this Atom object's original members.
        /// </returns>
        public virtual Atom Clone()
        {
            return new Atom(this);
        }

        #endregion

        #region Properties

        #region Public

        /// <summary>
        /// Gets or sets the electric charge of the atom.
        /// </summary>
        /// <remarks>
        /// A negative value corresponds to a negative charge and a positive value corresponds to a positive charge.
        /// </remarks>
        public double Charge
        {
            get
            {
                return charge;
            }
            set
            {
                charge = value;
            }
        }
        /// <summary>
        /// Gets or sets the chirality of the Atom object.
        /// </summary>
        public Chirality Chirality
        {
            get
            {
                return chirality;
            }
            set
            {
                chirality = value;
            }
        }
        /// <summary>
        /// Gets the three-dimensional force <b>f</b> acting on the atom.
        /// </summary>
        /// <value>
        /// The force <b>f</b> acting on the atom.<br/>
        /// This force is expected to be the negative derivative of a potential described in kcal/mol/Å, such as 
        /// <b>f</b> = -∂U(<i>x</i>, <i>y</i>, <i>z</i>), with U(<i>x</i>, <i>y</i>, <i>z</i>) representing the 
        /// potential used such as e.g. force fields.
        /// </value>
        public Point3D Force
        {
            get
            {
                return force;
            }
        }
        /// <summary>
        /// Gets or sets the parameters of the force field to which the atom belongs.
        /// </summary>
        /// <value>
        /// The parameters of the force field to which this atom belongs to.
        /// </value>
        public VanDerWaalsParam ForceFieldParam
        {
            get
            {
                return forceFieldParam;
            }
            set
            {
                forceFieldParam = value;
            }
        }
        /// <summary>
        /// Gets or sets the formal charge of the atom.
        /// </summary>
        /// <remarks>
        /// <para>
        /// The formal charge of an atom is an arithmetic sum of all its chemically relevant bonds. Hereby, single bonds
        /// contribute zero charge, doubles bonds contribute -1 charge and triple bonds contribute -2 charge. 
        /// </para>
        /// <para>
        /// The formal charge describes regional distributions of electric charge of chemically bonded atoms, thus 
        /// summing up the charge of all atoms in a structure model such as a molecule.
        /// </para>
        /// </remarks>
        /// <seealso href="http://en.wikipedia.org/wiki/Formal_charge">Formal Charge</seealso>
        public int FormalCharge
        {
            get
            {
                return formalCharge;
            }
            set
            {
                // Only -4 to +4 is accepted; GetElectronicState handles only -1, 0 and +1 and
                // throws for other values.
                if (value < -4 || value > 4)
                    throw new ArgumentOutOfRangeException("FormalCharge", 
                        "The formal charge must satisfy condition: c e [-4, +4]");

                formalCharge = value;
            }
        }
        /// <summary>
        /// Gets or sets the mechanics type of the atom. 
        /// </summary>
        /// <exception cref="ArgumentNullException">
        /// The new mechanics type for this atom is a null reference (Nothing).
        /// </exception>
        public string MechanicsType
        {
            get
            {
                return mechanicsType;
            }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("MechanicsType");

                mechanicsType = value;
            }
        }
        /// <summary>
        /// Gets or sets the name of the Atom object.
        /// </summary>
        /// <exception cref="ArgumentNullException">
        /// The new name for this Atom object is a null reference (Nothing).
        /// </exception>
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("Name");

                name = value;
            }
        }
        /// <summary>
        /// Gets or sets the chemical element the atom corresponds to.
        /// </summary>
        /// <value>
        /// The element that is assigned to this atom.
        /// </value>
        public PeriodicTable.Element Element
        {
            get
            {
                return element;
            }
            set
            {
                element = value;
                // Setting the element also resets the radius and the mass, overwriting any values
                // set before.
                vanDerWaalsRadius =
                    ChemicalData.GetAtomicRadius(element, ChemicalData.AtomicRadiusSet.Mayo90);
                Mass = PeriodicTable.GetAtomicMass(element);
            }
        }
        /// <summary>
        /// Gets the atomic number of the chemical element associated with the atom.
        /// </summary>
        public int AtomicNumber
        {
            get
            {
                return PeriodicTable.GetAtomicNumber(element);
            }
        }
        /// <summary>
        /// Gets or sets the index of a residue the atom belongs to.
        /// </summary>
        /// <value>
        /// The index <i>i</i> of a residue the atom belongs to, where <i>i</i> satisfies <i>i</i> &gt;= 0 as an 
        /// index is not supposed to be negative.<br/>
        /// If i is -1, the atom is not expected to belong to any residue.
        /// </value>
        /// <exception cref="ArgumentOutOfRangeException">
        /// When attempting to set an out-of-range residue index value. The residue index value must satisfy the 
        /// expression <i>i</i> &gt;= 0.
        /// </exception>
        public int ResidueIndex
        {
            get
            {
                return residueIndex;
            }
            set
            {
                if (value < 0)
                    throw new ArgumentOutOfRangeException("ResidueIndex", 
                        "The residue index must satisfy condition: i ≥ 0");

                residueIndex = value;
            }
        }
        #endregion
        #region Van der Waals

        /// <summary>
        /// Gets the van der Waals radius of the atom.
        /// </summary>
        public double VanDerWaalsRadius
        {
            get
            {
                return vanDerWaalsRadius;
            }
        }
        #endregion
        #region Basic

        /// <summary>
        /// Gets the number of electrons associated with all electric shells of the atom.
        /// </summary>
        /// <value>
        /// The number <i>n</i> of electrons associated with the atom, where <i>n</i> satisfies <i>n</i> &gt;= ZERO.
        /// </value>
        /// <remarks>
        /// The returned count represents the amount of electrons corresponding with the electric shells of the
        /// atomic nucleus, such as e.g. <i>K</i>-shell, <i>L</i>-shell, <i>M</i>-shell, <i>N</i>-shell, 
        /// <i>O</i>-shell, <i>P</i>-shell and <i>Q</i>-shell electrons.
        /// </remarks>
        public int CountShellElectrons
        {
            get
            {
                return PeriodicTable.GetCountShellElectrons(Element);
            }
        }

        /// <summary>
        /// Gets the number of electrons chemically bonded to the atom.
        /// </summary>
        /// <value>
        /// The number <i>n</i> of electrons chemically bonded to the atom, where <i>n</i> satisfies <i>n</i> &gt;= ZERO.
        /// </value>
        /// <remarks>
        /// The returned count represents the amount of bonded electrons corresponding with the chemical bonds the
        /// is involved. This includes all the electrons involved in single bonds, double bonds, triple bonds and
        /// aromatic bonds.
        /// </remarks>
        public int CountBondedElectrons
        {
            get
            {
                int eBonded = 0;
                int eAromatic = 0;
                for (int i = 0; i < bonds.Count; ++i)
                {
                    // ... how many electron are in the bond?
                    // aromatic bonds are handled outside the for-loop
                    Bond bond = bonds[i];
                    switch (bond.BondType)
                    {
                        case BondType.Single:
                            ++eBonded;
                            break;
                        case BondType.Double:
                            eBonded += 2;
                            break;
                        case BondType.Triple:
                            eBonded += 3;
                            break;
                        case BondType.Aromatic:
                            ++eAromatic;
                            break;
                    }
                }
                // Two or more aromatic bonds count as one electron each plus one shared electron;
                // e.g. three aromatic bonds give 3 + 1 = 4 bonded electrons on top of any others.
                if (eAromatic > 1)
                {
                    eBonded += eAromatic + 1;
                }
                // A lone aromatic bond that is also the atom's only bond counts as two electrons,
                // replacing anything summed before; a lone aromatic bond next to other bonds adds
                // nothing.
                if ((eAromatic == 1) && (bonds.Count == 1))
                {
                    eBonded = 2;
                }
                return eBonded;
            }
        }
        /// <summary>
        /// Gets the number of electrons associated with the atom's pi electron system.
        /// </summary>
        /// <value>
        /// The number <i>n</i> of pi electrons associated with the atom, where <i>n</i> satisfies <i>n</i> &gt;= ZERO.
        /// </value>
        /// <remarks>
        /// The returned count represents the amount of electrons corresponding with the atoms's pi electron system, such
        /// as e.g. any double bonds or partially aromatic bonds the atom is involved. This doesn't include e.g. electrons
        /// corresponding with the atomic nucleus electric shells (S, L, M, N, O, P, Q - shell electrons).
        /// Furthermore, the pi electron system refers to the count of electrons delocalized as a whole, rather than local
        /// to single bonds between atoms.
        /// </remarks>
        public int CountPiElectrons
        {
            get
            {
                int ePi = 0;
                // double bond
                ePi += GetCountBonds(BondType.Double);
                // aromatic bond
                int eAromatic = GetCountBonds(BondType.Aromatic);
                // Aromatic bonds add one pi electron only when there are at least two of them,
                // matching the shared electron added in CountBondedElectrons.
                ePi += (eAromatic > 1) ? 1 : 0;
                // triple bond
                ePi += GetCountBonds(BondType.Triple) * 2;
                // edge case; see CountBondedElectrons
                if ((eAromatic == 1) && (bonds.Count == 1))
                {
                    // Overrides the sum, so a single aromatic bond as the only bond always yields
                    // two pi electrons, the same edge case as in CountBondedElectrons.
                    ePi = 2;
                }
                return ePi;
            }
        }
        /// <summary>
        /// Gets the number of free valence electrons of the atom.
        /// </summary>
        /// <param name="useFormalCharge">
        /// Whether the formal charge of the atom is taken into account; otherwise a formal charge of zero is assumed.
        /// </param>
        public int GetCountFreeValenceElectrons(bool useFormalCharge)
        {
            int fElectrons = 0;
            int eCharge = 0, eShell = 0, eBonded = 0, eFree = 0, eMaxBonded = 0;
            if (useFormalCharge == true)
            {
                GetElectronicState(out eCharge, out eShell, out eBonded, out eFree, out eMaxBonded);
                // Free valence electrons are the remaining bonding capacity; e.g. neutral carbon
                // with three single bonds gives 4 - 3 = 1.
                fElectrons = eMaxBonded - eBonded;
            }
            else
            {
                // The formal charge is cleared temporarily because GetElectronicState reads the
                // field directly; it must be restored afterwards, and an exception from
                // GetElectronicState leaves it at zero.
                int backupCharge = formalCharge;
                formalCharge = 0;

                GetElectronicState(out eCharge, out eShell, out eBonded, out eFree, out eMaxBonded);
                fElectrons = eMaxBonded - eBonded;

                formalCharge = backupCharge;
            }
            return fElectrons;
        }
        /// <summary>
        /// Gets the number of free electron pairs of the atom.
        /// </summary>
        /// <param name="useFormalCharge">
        /// Whether the formal charge of the atom is taken into account; otherwise a formal charge of zero is assumed.
        /// </param>
        public int GetCountFreeElectronPairs(bool useFormalCharge)
        {
            int fElectronPairs = 0;
            int eCharge = 0, eShell = 0, eBonded = 0, eFree = 0, eMaxBonded = 0;

            if (useFormalCharge == true)
            {
                GetElectronicState(out eCharge, out eShell, out eBonded, out eFree, out eMaxBonded);
                // Integer division turns free electrons into pairs; e.g. a neutral halogen with
                // six free electrons has three pairs.
                fElectronPairs = eFree / 2;
            }
            else
            {
                // Same temporary reset as in GetCountFreeValenceElectrons; the backup must be
                // written back, and an exception skips that restore.
                int backupCharge = formalCharge;
                formalCharge = 0;
                GetElectronicState(out eCharge, out eShell, out eBonded, out eFree, out eMaxBonded);
                fElectronPairs = eFree / 2;
                formalCharge = backupCharge;
            }
            return fElectronPairs;
        }
        /// <summary>
        /// Determines the electronic state of the atom from its element, formal charge and bonds.
        /// </summary>
        private void GetElectronicState(out int eCharge, out int eShell, out int eBonded,
            out int eFree, out int eMaxBonded)
        {
            // eCharge and eShell are taken straight from the formal charge and the element; only
            // eFree and eMaxBonded depend on the element and charge branches below.
            eCharge = formalCharge;
            eShell = CountShellElectrons;
            // eBonded is read before the switch because the phosphorus and sulphur branches choose
            // their state by the number of bonded electrons.
            eBonded = CountBondedElectrons;
            eFree = 0;
            eMaxBonded = 0;

            int eAromatic;

            bool stateNotDetermined = false;
            switch (element)
            {
                case PeriodicTable.Element.H:
                    if (formalCharge == 0)
                    {
                        eFree = 0;
                        eMaxBonded = 1;
                    }
                    else if (formalCharge == 1)
                    {
                        eFree = 0;
                        eMaxBonded = 0;
                    }
                    else if (formalCharge == -1)
                    {
                        eFree = 2;
                        eMaxBonded = 0;
                    }
                    else stateNotDetermined = true;
                    break;
                case PeriodicTable.Element.B:
                    if (formalCharge == 0)
                    {
                        eFree = 0;
                        eMaxBonded = 3;
                    }
                    else if (formalCharge == 1)
                    {
                        eFree = 0;
                        eMaxBonded = 2;
                    }
                    else if (formalCharge == -1)
                    {
                        eFree = 0;
                        eMaxBonded = 4;
                    }
                    else stateNotDetermined = true;
                    break;
                case PeriodicTable.Element.C:
                    if (formalCharge == 0)
                    {
                        eFree = 0;
                        eMaxBonded = 4;
                    }
                    else if (formalCharge == 1)
                    {
                        eFree = 0;
                        eMaxBonded = 3;
                    }
                    else if (formalCharge == -1)
                    {
                        eFree = 2;
                        eMaxBonded = 3;
                    }
                    else stateNotDetermined = true;
                    break;
                case PeriodicTable.Element.N:
                    if (formalCharge == 0)
                    {
                        // sp3-state
                        eAromatic = GetCountBonds(BondType.Aromatic);
                        // A neutral nitrogen with exactly one aromatic bond is given four bonding
                        // electrons and no lone pair.
                        if (eAromatic == 1)
                        {
                            eFree = 0;
                            eMaxBonded = 4;
                        }
                        else
                        {
                            eFree = 2;
                            eMaxBonded = 3;
                            // sp2-state
                            if (eAromatic >= 2)
                                eFree -= 2;
                        }

                    }
                    else if (formalCharge == 1)
                    {
                        eFree = 0;
                        eMaxBonded = 4;
                    }
                    else if (formalCharge == -1)
                    {
                        eFree = 4;
                        eMaxBonded = 2;
                    }
                    else stateNotDetermined = true;
                    break;
                case PeriodicTable.Element.O:
                    if (formalCharge == 0)
                    {
                        // sp3-state
                        eAromatic = GetCountBonds(BondType.Aromatic);
                        if (eAromatic == 1)
                        {
                            eFree = 4;
                            eMaxBonded = 2;
                        }
                        else
                        {
                            eFree = 4;
                            eMaxBonded = 2;
                            // sp2-state
                            if (eAromatic == 2)
                                eFree -= 2;
                        }
                    }
                    else if (formalCharge == 1)
                    {
                        eFree = 2;
                        eMaxBonded = 3;
                    }
                    else if (formalCharge == -1)
                    {
                        eFree = 6;
                        eMaxBonded = 1;
                    }
                    else stateNotDetermined = true;
                    break;
                case PeriodicTable.Element.P:
                    if (formalCharge == 0)
                    {
                        // Neutral phosphorus is split by bonded electrons: 0 or 4–5 gives a
                        // five-electron bonding capacity, 1–3 gives three plus a lone pair, and
                        // more than 5 cannot be determined.
                        if (eBonded == 0)
                        {
                            eFree = 0;
                            eMaxBonded = 5;
                        }
                        else if ((eBonded > 0) && (eBonded <= 3))
                        {
                            // sp3-state
                            eFree = 2;
                            eMaxBonded = 3;
                            // sp2-state
                            if (GetCountBonds(BondType.Aromatic) >= 2)
                                eFree -= 2;
                        }
                        else if ((eBonded > 3) && (eBonded <= 5))
                        {
                            eFree = 0;
                            eMaxBonded = 5;
                        }
                        else stateNotDetermined = true;
                    }
                    else if (formalCharge == 1)
                    {
                        eFree = 0;
                        eMaxBonded = 4;
                    }
                    else if (formalCharge == -1)
                    {
                        if (eBonded <= 2)
                        {
                            eFree = 4;
                            eMaxBonded = 2;
                        }
                        else stateNotDetermined = true;
                    }
                    else stateNotDetermined = true;
                    break;
                case PeriodicTable.Element.S:
                    if (formalCharge == 0)
                    {
                        // Neutral sulphur with no bonds, or with more than six bonded electrons,
                        // falls through to an undetermined state and makes the method throw.
                        if ((eBonded > 0) && (eBonded <= 2))
                        {
                            // sp3-state
                            eFree = 4;
                            eMaxBonded = 2;
                            if (GetCountBonds(BondType.Aromatic) == 2)
                                // sp2-state
                                eFree -= 2;
                        }
                        else if ((eBonded > 2) && (eBonded <= 4))
                        {
                            eFree = 2;
                            eMaxBonded = 4;
                        }
                        else if ((eBonded > 4) && (eBonded <= 6))
                        {
                            eFree = 0;
                            eMaxBonded = 6;
                        }
                        else stateNotDetermined = true;
                    }
                    else if (formalCharge == 1)
                    {
                        eFree = 2;
                        eMaxBonded = 3;
                    }
                    else if (formalCharge == -1)
                    {
                        // Negatively charged sulphur is handled only with exactly one bonded
                        // electron; any other count throws.
                        if (eBonded == 1)
                        {
                            eFree = 6;
                            eMaxBonded = 1;
                        }
                        else stateNotDetermined = true;
                    }
                    else stateNotDetermined = true;
                    break;
                case PeriodicTable.Element.F:
                case PeriodicTable.Element.Cl:
                case PeriodicTable.Element.Br:
                case PeriodicTable.Element.I:
                    if (formalCharge == 0)
                    {
                        eFree = 6;
                        eMaxBonded = 1;
                    }
                    else if (formalCharge == -1)
                    {
                        eFree = 8;
                        eMaxBonded = 0;
                    }
                    else stateNotDetermined = true;
                    break;
                default:
                    stateNotDetermined = true;
                    break;
            }

            // The exception is thrown after the switch, so every out value has already been
            // assigned when it leaves.
            if (stateNotDetermined)
                throw new OperationFailedException("Cannot calculate electronic state of atom: " + 
                    ToString(), "Atom.GetElectronicState");
        }
        /// <summary>
        /// Determines whether the atom possesses a plausible electronic state.
        /// </summary>
        /// <returns>
        ///   <b>true</b> if the atom behaves electrically plausible, otherwise <b>false</b>.
        /// </returns>
        /// <remarks>
        /// This method determines, whether the atom behaves electrically plausible. This means, the atom keeps its 
        /// overall electron balance, assuming a valid electronic state, where the bonded electrons, the formal charge
        /// and the free valence electrons do not exceed the electrons of the atom's shells. If the atom would be in an
        /// invalid electronic state, the method would return <b>false</b>.
        /// </remarks>
        public bool CheckElectronicState()
        {
            int eCharge = 0, eShell = 0, eBonded = 0, eFree = 0, eMaxBonded = 0;
            GetElectronicState(out eCharge, out eShell, out eBonded, out eFree, out eMaxBonded);
            // The sum of bonded electrons, formal charge and free electrons may not exceed the
            // element's shell electron count; an undetermined state throws rather than returning
            // false.
            return (eBonded + eCharge + eFree <= eShell);
        }
        /// <summary>
        /// Gets the hybridization state of the Atom instance.
        /// </summary>
        /// <remarks>
        /// The hybridization is obtained by calculating for all Bond objects connected to this Atom instance.
        /// </remarks>
        /// <seealso href="http://en.wikipedia.org/wiki/Hybridization">Hybridization</seealso>
        public Hybridization Hybridization
        {
            get
            {
                return ChemistryCalculator.CalcHybridization(this);
            }
        }
        /// <summary>
        /// Determines whether the atom belongs to a group of the periodic table.
        /// </summary>
        /// <param name="group">
        /// A group of the periodic table.
        /// </param>
        /// <returns>
        ///   <b>true</b> if the atom belongs to the group in the periodic table that is defined by the argument group,
        ///   otherwise <b>false</b>.
        /// </returns>
        public bool IsInPeriodicGroup(PeriodicTable.Group group)
        {
            return (PeriodicTable.GetGroup(element) == group) ? true : false;
        }
        /// <summary>
        /// Determines whether an atom is in a partial sp2 hybridization state.
        /// </summary>
        /// <value>
        ///   <b>true</b> if the atom is in a partial sp2 hybridization state, otherwise <b>false</b>.
        /// </value>
        /// <remarks>
        /// <para>
        /// An atom is considered to be in a partial sp2 hybridization state, if is is neither in pure sp3, nor pure sp2
        /// hybridization state. This is the case when the following set rules is full-filled:<br/>
        /// - The atom needs at least one electron pair suitable for implementing a double bond. <br/>
        /// - The neighbouring atom, at least one, possesses an electron pair suitable for implementing a double bond.
        /// </para>
        /// <para>
        /// This situation is e.g. encountered in aniline, where the <i>nitrogen</i> atom already provides for electron
        /// pairs that facilitate an sp3 hybridization state, while the electron pairs as well plausibly aim for the
        /// integration of the nitrogen atom into the benzene ring, thus behaving aromatic. Although no pure
        /// hybridization would lead to a complete fulfilling of both aims, a cocktail of hybridization states can be 
        /// adjusted to match the double requirements. As the individual aims couldn't be met fully but only partially 
        /// with respect to the general hybridization state, this chemical situation is called partial sp2
        /// hybridization.
        /// </para>
        /// <para>
        /// Example of spatial arrangements in the partial sp2 hybridization case are: <br/>
        /// 1. <i>sp3</i> hybridization: tetrahedron, angle 109,47°<br/>
        /// 2. <i>sp2</i> hybridization: triangle, angle 120°<br/>
        /// 3. <i>partial sp2</i> hybridization: pyramidalization, examples: aniline (C6H5NH2), flat prototype.
        /// </para>
        /// </remarks>

        public bool IsPartialSp2
        {
            get
            {
                bool partialSp2 = false;

                // Only atoms with no pi electrons can qualify; any double, triple or multiple
                // aromatic bonds rule out the partial sp2 state.
                int ePi = CountPiElectrons;
                // This calls GetElectronicState, so an element without a table entry makes this
                // property throw.
                if (ePi == 0)
                {
                    // sp3 hybridization state
                    int fElectronPairs = GetCountFreeElectronPairs(false);
                    // at least 1 (yet probably unpaired) electron is required...on the N atom.
                    if (fElectronPairs > 0)
                    {
                        // sp2 hybridization state
                        // (at least) one neighbouring atom may possess a pi bond.
                        for (int c = 0; c < CountBonds; ++c)
                        {
                            // The neighbour only needs one double or aromatic bond; the first
                            // match ends the scan.
                            Atom n = GetConnectedAtom(c);
                            if ((n.GetCountBonds(BondType.Double) > 0) || (n.GetCountBonds(BondType.Aromatic) > 0))
                            {
                                partialSp2 = true;
                                break;
                            }
                        }
                    }
                }
                return partialSp2;
            }
        }
        #endregion
        #region Related to atom-atom bonds

        /// <summary>
        /// Gets the number of bonds connected to the atom.
        /// </summary>
        /// <value>
        /// The number <i>n</i> of bonds connected to the atom, where <i>n</i> satisfies <i>n</i> &gt;= ZERO.
        /// </value>
        public int CountBonds
        {
            get
            {
                return bonds.Count;
            }
        }
        /// <summary>
        /// Gets the number of multiple bonds <i>n</i> for all bonds of the atom, where <i>n</i> 
        /// satisfies <i>n</i> &gt;= ZERO.
        /// </summary>
        public int CountMultipleBonds
        {
            get
            {
                int count = 0;
                for (int index = 0; index < bonds.Count; ++index)
                {
                    Bond b = bonds[index];
                    if ((b.BondType == BondType.Double) || (b.BondType == BondType.Triple) ||
                        (b.BondType == BondType.Aromatic))
                    {
                        ++count;
                    }
                }
                return count;
            }
        }
        /// <summary>
        /// Gets the number of bonds <i>n</i> of the atom that participate in a ring.
        /// </summary>
        /// <value>
        /// The number <i>n</i> of bonds of this atom that participate in a ring, where <i>n</i> satisfies
        /// <i>n</i> &gt;= ZERO.
        /// </value>
        public int CountRingBonds
        {
            get
            {
                int count = 0;
                for (int index = 0; index < bonds.Count; ++index)
                    if (bonds[index].HasMark(BondMarkers.Ring))
                        ++count;
                return count;
            }
        }
        #endregion

        #endregion

        #region Methods

        #region Related to atom-atom bonds

        /// <summary>
        /// Adds a chemical bond to an atom, making a new chemical connection between them denoted by a Bond instance.
        /// </summary>
        /// <param name="bond">
        /// The chemical bond to be added to the atom.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// The chemical bond to be added to the atom is a null reference (Nothing).
        /// </exception>
        /// <exception cref="ArgumentException">
        /// The type of the chemical bond is not specified and thus connecting the atoms would not be feasible.
        /// </exception>
        /// <exception cref="ArgumentException">
        /// The Atom object doesn't participate in the chemical bond, thus the connectivity is incomplete.
        /// </exception>
        /// <exception cref="DuplicateObjectException">
        /// The Atom object is already connected via the specified chemical bond.
        /// This would lead to multiple bonding, which is not acceptable.
        /// </exception>
        public void Add(Bond bond)
        {
            if (bond == null)
                throw new ArgumentNullException("bond");
            // Hydrogen bonds are kept in a separate list and must go through AddHydrogenBond, so
            // covalent bonds here never have type None or HBridge.
            if (bond.BondType == BondType.None)
                throw new ArgumentException("Connecting atoms via unspecified bond types is not feasible", "bond");
            if (bond.BondType == BondType.HBridge)
                throw new ArgumentException("Connecting atoms via hydrogen bonds is not feasible", "bond");
            // The bond must already name this atom as one of its ends, so the caller builds the
            // bond first and then adds it to both atoms.
            if (!bond.Contains(this))
                throw new ArgumentException("Bond " + bond.ToString() + " is not a valence bond of atom " + 
                    ToString(), "bond");
            // Duplicates are checked per Bond object; a second, distinct Bond between the same two
            // atoms is still accepted, and CheckConnectivity reports that case.
            if (Contains(bond))
                throw new DuplicateObjectException("Atom is already connected via this bond: " + 
                    bond.ToString(), "bond");

            // Only this atom's list changes; the partner atom needs its own Add call for the
            // connection to be seen from both sides.
            bonds.Add(bond);
        }
        /// <summary>
        /// Determines whether the atom contains a specified chemical bond.
        /// </summary>
        /// <param name="bond">
        /// The chemical bond to be tested for.
        /// </param>
        /// <returns>
        ///   <b>true</b> if the atom contains the specified chemical bond, otherwise <b>false</b>.
        /// </returns>
        private bool Contains(Bond bond)
        {
            return this.bonds.Contains(bond);
        }
        /// <summary>
        /// Checks for plausibility of atom-to-atom connections (chemical bonds).
        /// </summary>
        /// <param name="message">
        /// If the check succeeds, no message is returned; otherwise a message pops up explaining details about
        /// the check that has failed.
        /// </param>
        /// <returns>
        /// <b>true</b> if the check completes successfully; otherwise <b>false</b>.
        /// </returns>
        /// <remarks>
        /// Most important, all atom pairs must connect solely through exactly one chemical bond. Connecting atoms A, B
        /// more than once would lead to incorrect chemical bonding.
        /// </remarks>
        public bool CheckConnectivity(out string message)
        {
            bool ok = true;
            message = string.Empty;
            // Neighbours are collected as they appear; a neighbour seen twice means two Bond
            // objects link the same pair.
            List<Atom> atoms = new List<Atom>(6);
            for (int i = 0; i < this.bonds.Count; ++i)
            {
                Bond b = bonds[i];
                Atom a = b.GetAtomConnectedTo(this);
                if (atoms.Contains(a))
                {
                    ok = false;
                    // The scan continues after a failure, so the message describes the last
                    // duplicate found, not the first.
                    message = "Detected an incorrect second chemical bond connecting atoms A and B twice: " + 
                        b.ToString();
                }
                else atoms.Add(a);
            }
            return ok;
        }
        /// <overloads>
        /// Finds the Bond object that connects this atom with another atom.
        /// </overloads>
        /// <summary>
        /// Finds a chemical bond of the atom that connects this atom with a given other atom.
        /// </summary>
        /// <param name="atom">
        /// An Atom object with which this atom is expected to be connected.
        /// </param>
        /// <returns>
        /// The Bond object that represents the connectivity between this atom and the given atom, 
        /// or a null reference (Nothing) if no Bond object meets this criteria.
        /// </returns>
        public Bond FindBondTo(Atom atom)
        {
            Bond foundBond = null;
            for (int i = 0; i < bonds.Count; ++i)
            {
                Bond bond = bonds[i];
                // Returns the first matching bond in insertion order, or null when the atoms are
                // not bonded.
                if (bond.Connects(this, atom))
                {
                    foundBond = bond;
                    break;
                }
            }
            return foundBond;
        }
        /// <summary>
        /// Finds a chemical bond of the atom that connects this atom with a given other atom.
        /// </summary>
        /// <param name="atomId">
        /// The unique identifier of an Atom object with which this atom is expected to be connected to.
        /// </param>
        /// <returns>
        /// The Bond object that represents the connectivity between this atom and the given atom, 
        /// or a null reference (Nothing) if no Bond object meets this criteria.
        /// </returns>
        public Bond FindBondTo(int atomId)
        {
            Bond foundBond = null;
            for (int i = 0; i < bonds.Count; ++i)
            {
                Bond bond = bonds[i];
                // Compares by identifier rather than reference, so an atom that shares this Id
                // also matches.
                if (bond.Connects(Id, atomId))
                {
                    foundBond = bond;
                    break;
                }
            }
            return foundBond;
        }
        /// <summary>
        /// Gets a particular chemical bond of the atom by its index among all bonds of the atom.
        /// </summary>
        /// <param name="index">
        /// The index of a bond among all chemical bonds.
        /// </param>
        /// <returns>
        /// The chemical bond that represents the atom-to-atom connection.
        /// </returns>
        /// <exception cref="ArgumentOutOfRangeException">
        /// The index of the chemical bond is out of range.
        /// </exception> 
        public Bond GetBond(int index)
        {
            // An index outside 0 to CountBonds - 1 raises ArgumentOutOfRangeException from the
            // list.
            return bonds[index];
        }
        /// <overloads>
        /// Gets the bonds that are connected to the atom in a list-like manner.
        /// </overloads>
        /// <summary>
        /// Gets all bond objects that are connected to the atom.
        /// </summary>
        /// <returns>
        /// An array of Bond objects that denote all atom-to-atom connections (chemical bonds) of the atom.
        /// </returns>
        public Bond[] GetBonds()
        {
            // The list is copied into a new array, so changing the array does not change the
            // atom's bonds.
            return bonds.ToArray();
        }
        /// <summary>
        /// Gets all bond objects that are connected to the atom, except all connections to hydrogen atoms.
        /// </summary>
        /// <returns>
        /// An array of Bond objects that denote all atom-to-atom connections (chemical bonds) of the atom, excluding
        /// those to hydrogen atoms. This method is handy for atoms favoured with higher precedence than hydrogen, such
        /// as carbon, nitrogen, oxygen, sulphur, phosphorus, and halogen atoms.
        /// </returns>
        public Bond[] GetBondsToNonHydrogens()
        {
            List<Bond> nonHydrogenBonds = new List<Bond>(4);
            for (int i = 0; i < bonds.Count; ++i)
            {
                Bond bond = bonds[i];
                Atom atom = bond.GetAtomConnectedTo(this);
                if (atom.Element != PeriodicTable.Element.H)
                {
                    nonHydrogenBonds.Add(bond);
                }
            }
            return nonHydrogenBonds.ToArray();
        }
        /// <summary>
        /// Gets all bond objects that are connected to the atom, except all connections to some specific atoms.
        /// </summary>
        /// <param name="atoms">
        /// An array of atoms representing blacklisted atoms that shouldn't be subject of all returned chemical bonds of
        /// this atom.
        /// </param>
        /// <returns>
        /// An array of Bond objects that denote all atom-to-atom connections (chemical bonds) of the atom, excluding
        /// those to the blacklisted atoms.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// The array of blacklisted atoms is a null reference (Nothing).
        /// </exception> 
        public Bond[] GetBondsExceptTo(Atom[] atoms)
        {
            if (atoms == null)
                throw new ArgumentNullException("atoms");

            List<Bond> exceptToBonds = new List<Bond>(4);
            for (int i = 0; i < bonds.Count; ++i)
            {
                Bond bond = bonds[i];
                Atom atom = bond.GetAtomConnectedTo(this);
                // Atoms are excluded by membership in the given array; an empty array returns
                // every bond.
                if (!ArrayExt.Contains(atoms, atom))
                {
                    exceptToBonds.Add(bond);
                }
            }
            return exceptToBonds.ToArray();
        }
        /// <summary>
        /// Gets the atom connected through a chemical bond with this atom by the bond's index within all
        /// chemical bonds of the atom. 
        /// </summary>
        /// <param name="bondIndex">
        /// The index of a chemical bond of the atom.
        /// </param>
        public Atom GetConnectedAtom(int bondIndex)
        {
            return bonds[bondIndex].GetAtomConnectedTo(this);
        }
        /// <summary>
        /// Gets the count of the atoms of a specific element connected to the atom.
        /// </summary>
        /// <param name="chemicalElement">
        /// A chemical element of the periodic table.
        /// </param>
        /// <returns>
        /// The count of neighbouring atoms connected to the atom.
        /// </returns>
        public int GetCountConnectedAtoms(PeriodicTable.Element chemicalElement)
        {
            int count = 0;
            for (int i = 0; i < this.bonds.Count; ++i)
                if (GetConnectedAtom(i).element == chemicalElement)
                    ++count;

            return count;
        }

        /// <summary>
        /// Counts neighbours of any element other than the given one; CountConnectedNonHydrogens
        /// and IsTerminalNonHydrogen depend on this.
        /// </summary>
        public int GetCountConnectedAtomsExcept(PeriodicTable.Element chemicalElement)
        {
            int count = 0;
            for (int i = 0; i < this.bonds.Count; ++i)
                if (GetConnectedAtom(i).element != chemicalElement)
                    ++count;

            return count;
        }
        /// <summary>
        /// Gets the number of non-hydrogen atoms connected to the atom.
        /// </summary>
        /// <value>
        /// The number <i>n</i> of non-hydrogen atoms connected to the atom.
        /// </value>
        public int CountConnectedNonHydrogens
        {
            get
            {
                return GetCountConnectedAtomsExcept(PeriodicTable.Element.H);
            }
        }
            /// <summary>
        /// Gets all atoms that are connected to this atom through a chemical bond.
        /// </summary>
        /// <returns>
        /// An array of atoms neighbouring to this atom.
        /// </returns>
        public Atom[] GetConnectedAtoms()
        {
            List<Atom> connectedAtoms = new List<Atom>(6);
            for (int i = 0; i < bonds.Count; ++i)
            {
                Bond bond = bonds[i];
                Atom atom = bond.GetAtomConnectedTo(this);
                connectedAtoms.Add(atom);
            }
            return connectedAtoms.ToArray();
        }
        /// <summary>
        /// Gets all atoms of a specific element that are connected to this atom through a chemical bond.
        /// </summary>
        /// <param name="chemicalElement">
        /// A chemical element of the periodic table.
        /// </param>
        /// <returns>
        /// An array of atoms neighbouring to this atom.
        /// </returns>
        public Atom[] GetConnectedAtoms(PeriodicTable.Element chemicalElement)
        {
            List<Atom> connectedAtoms = new List<Atom>(4);
            for (int i = 0; i < bonds.Count; ++i)
            {
                Bond bond = bonds[i];
                Atom atom = bond.GetAtomConnectedTo(this);
                if (atom.element == chemicalElement)
                {
                    connectedAtoms.Add(atom);
                }
            }
            return connectedAtoms.ToArray();
        }

        /// <summary>
        /// Gets all atoms connected to this atom through a chemical bond, except those of a specific element.
        /// </summary>
        /// <param name="chemicalElement">
        /// A chemical element of the periodic table.
        /// </param>
        /// <returns>
        /// An array of atoms neighbouring to this atom.
        /// </returns>
        public Atom[] GetConnectedAtomsExcept(PeriodicTable.Element chemicalElement)
        {
            List<Atom> connectedAtoms = new List<Atom>(4);
            for (int i = 0; i < bonds.Count; ++i)
            {
                Bond bond = bonds[i];
                Atom atom = bond.GetAtomConnectedTo(this);
                if (atom.element != chemicalElement)
                {
                    connectedAtoms.Add(atom);
                }
            }
            return connectedAtoms.ToArray();
        }

        /// <summary>
        /// Gets all atoms of a specific element that are connected to this atom through a specific chemical bond.
        /// </summary>
        /// <param name="chemicalElement">
        /// A chemical element of the periodic table.
        /// </param>
        /// <param name="bondType">
        /// A chemical bond type.
        /// </param>
        /// <returns>
        /// An array of atoms neighbouring to this atom.
        /// </returns>
        public Atom[] GetConnectedAtoms(PeriodicTable.Element chemicalElement, BondType bondType)
        {
            // The assertion only runs in debug builds; hydrogen bonds never reach this list, so
            // HBridge would simply find nothing.
            Debug.Assert(bondType != BondType.HBridge, 
                "Atom.GetConnectedAtoms: Hydrogen bonds are not handled by this method");

            List<Atom> connectedAtoms = new List<Atom>(4);
            for (int i = 0; i < bonds.Count; ++i)
            {
                Bond bond = bonds[i];
                if (bond.BondType == bondType)
                {
                    Atom atom = bond.GetAtomConnectedTo(this);
                    if (atom.element == chemicalElement)
                    {
                        connectedAtoms.Add(atom);
                    }
                }
            }
            return connectedAtoms.ToArray();
        }
        /// <summary>
        /// Gets all atoms connected to this atom, selected by a marker indicating a specific role in a functional
        /// moiety (also functional group).
        /// </summary>
        /// <param name="atomMarker">
        /// An atom marker indicating a particular role of an atom in a functional moiety.
        /// </param>
        /// <param name="exclusive">
        /// By default, the method returns all atoms tagged with the atom marker. If exclusive evaluates to <b>true</b>, 
        /// the method returns all atoms not tagged with the atom marker.
        /// </param>
        /// <returns>
        /// An array of atoms neighbouring to this atom.
        /// </returns>
        public Atom[] GetConnectedAtoms(AtomMarkers atomMarker, bool exclusive)
        {
            List<Atom> connectedAtoms = new List<Atom>(4);
            for (int i = 0; i < bonds.Count; ++i)
            {
                Bond bond = bonds[i];
                Atom atom = bond.GetAtomConnectedTo(this);
                // With exclusive set, the test is inverted and only neighbours without the marker
                // are returned.
                bool ok = exclusive ? !atom.HasMark(atomMarker) : atom.HasMark(atomMarker);
                if (ok)
                {
                    connectedAtoms.Add(atom);
                }
            }
            return connectedAtoms.ToArray();
        }
        /// <summary>
        /// Gets the number of bonds of a particular bond type that are connected to the atom.
        /// </summary>
        /// <returns>
        /// The number of bonds of the particular bond type that are connected to the atom.
        /// </returns>
        public int GetCountBonds(BondType bondType)
        {
            // HBridge bonds live in the separate hydrogen bond list, so counting them here would
            // always give zero.
            Debug.Assert(bondType != BondType.HBridge, 
                "Atom.GetCountBonds: Hydrogen bonds are not handled by this method");

            int numberBonds = 0;
            for (int bond = 0; bond < bonds.Count; bond++)
            {
                if (bonds[bond].BondType == bondType)
                    numberBonds++;
            }
            return numberBonds;
        }
        /// <summary>
        /// Gets the number of bonds of a particular bond type that are connected to the atom and an additional atom
        /// of a specific element.
        /// </summary>
        /// <param name="bondType">
        /// A bond type.
        /// </param>
        /// <param name="chemicalElement">
        /// A chemical element of the periodic table.
        /// </param>
        /// <returns>
        /// The number of bonds of the particular bond type that are connected to the atom and an additional atom
        /// of a specific element.
        /// </returns>
        public int GetCountBonds(BondType bondType, PeriodicTable.Element chemicalElement)
        {
            Debug.Assert(bondType != BondType.HBridge, 
                "GetCountBonds: Hydrogen bonds are not handled by this method");

            int count = 0;
            for (int i = 0; i < bonds.Count; ++i)
            {
                Bond bond = bonds[i];
                if (bond.BondType == bondType)
                {
                    Atom atom = bond.GetAtomConnectedTo(this);
                    if (atom.element == chemicalElement)
                        count++;
                }
            }
            return count;
        }
        /// <summary>
        /// Gets the relationship between the atom and another atom in terms of whether these atoms are one-to-two, 
        /// one-to-three etc., connected through a covalent chemical bonds.
        /// </summary>
        /// <exception cref="ArgumentNullException">
        /// The concerned other atom is a null reference (Nothing).
        /// </exception>
        public Connectivity GetConnectivity(Atom atom)
        {
            if (ReferenceEquals(atom, null))
                throw new ArgumentNullException("atom");

            // 1-2 connection
            for (int i = 0; i < bonds.Count; ++i)
                if (ReferenceEquals(bonds[i].GetAtomConnectedTo(this), atom))
                    return Connectivity.Connected12;

            // 1-3 connection
            for (int thisAtomBond = 0; thisAtomBond < bonds.Count; ++thisAtomBond)
            {
                Atom neighbour = bonds[thisAtomBond].GetAtomConnectedTo(this);
                for (int neighbourAtomBond = 0; neighbourAtomBond < neighbour.bonds.Count; 
                     ++neighbourAtomBond)
                {
                    // The path walks back through the neighbour's own bonds, so this atom itself
                    // is found at 1-3; asking for this atom returns Connected13 when it has any
                    // bonds.
                    Atom thisAtom = neighbour.bonds[neighbourAtomBond].GetAtomConnectedTo(neighbour);
                    if (ReferenceEquals(thisAtom, atom))
                        return Connectivity.Connected13;
                }
            }
            // 1-4 connection
            for (int thisAtomBond = 0; thisAtomBond < bonds.Count; ++thisAtomBond)
            {
                Atom neighbour = bonds[thisAtomBond].GetAtomConnectedTo(this);
                for (int neighbourAtomBond = 0; neighbourAtomBond < neighbour.bonds.Count; 
                     ++neighbourAtomBond)
                {
                    // No visited set is kept, so paths may go back and forth, e.g.
                    // this-neighbour-this-neighbour counts as a 1-4 link to that neighbour only if
                    // no shorter match was found first.
                    Atom neighbour2 = 
                        neighbour.bonds[neighbourAtomBond].GetAtomConnectedTo(neighbour);
                    for (int neighbour2AtomBond = 0; neighbour2AtomBond < neighbour2.bonds.Count; 
                         ++neighbour2AtomBond)
                    {
                        Atom thisAtom = neighbour2.bonds[neighbour2AtomBond].
                            GetAtomConnectedTo(neighbour2);
                        if (ReferenceEquals(thisAtom, atom))
                            return Connectivity.Connected14;
                    }
                }
            }
            // Atoms more than three bonds apart, and atoms in separate fragments, are both
            // reported as NonBonded.
            return Connectivity.NonBonded;
        }
        /// <summary>
        /// Is the atom connected to a specific atom via a chemical bond?
        /// </summary>
        /// <param name="atom">
        /// An atom.
        /// </param>
        /// <returns>
        /// <b>true</b> if the atom is connected to the specified atom via a chemical bond, otherwise <b>false</b>.
        /// </returns>
        public bool IsConnectedTo(Atom atom)
        {
            return (FindBondTo(atom) != null) ? true : false;
        }
        /// <summary>
        /// Is the atom connected to a specific atom via a chemical bond through an intermediate third atom?
        /// </summary>
        /// <param name="atom">
        /// An atom.
        /// </param>
        /// <returns>
        /// <b>true</b> if the atom is connected to the specified atom via a chemical bond through an intermediate third
        /// atom, otherwise <b>false</b>.
        /// </returns>
        public bool Is13ConnectedTo(Atom atom)
        {
            // The walk may come back to this atom, so an atom with any bond is 1-3 connected to
            // itself; a direct neighbour can also match through a shared ring.
            for (int i = 0; i < this.CountBonds; ++i)
            {
                Atom n = this.GetConnectedAtom(i);
                for (int j = 0; j < n.CountBonds; ++j)
                {
                    Atom f = n.GetConnectedAtom(j);
                    if (ReferenceEquals(f, atom))
                        return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Is the atom connected to a specific atom via a chemical bond through two intermediate atoms?
        /// </summary>
        /// <param name="atom">
        /// An atom.
        /// </param>
        /// <returns>
        /// <b>true</b> if the atom is connected to the specified atom via a chemical bond through two intermediate
        /// atoms, otherwise <b>false</b>.
        /// </returns>
        public bool Is14ConnectedTo(Atom atom)
        {
            // Paths are not kept simple, so direct neighbours, e.g. along
            // this-neighbour-this-neighbour, also count as 1-4 connected.
            for (int i = 0; i < this.CountBonds; ++i)
            {
                Atom n = this.GetConnectedAtom(i);
                for (int j = 0; j < n.CountBonds; ++j)
                {
                    Atom n2 = n.GetConnectedAtom(j);
                    for (int k = 0; k < n2.CountBonds; ++k)
                    {
                        Atom f = n2.GetConnectedAtom(k);
                        if (ReferenceEquals(f, atom))
                            return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Is the atom connected to a specific chemical element via a specific bond type?
        /// </summary>
        /// <param name="chemicalElement">
        /// A chemical element of the periodic table.
        /// </param>
        /// <param name="bondType">
        /// A chemical bond type.
        /// </param>
        /// <returns>
        /// <b>true</b> if the atom is connected to the specified chemical element via a specific bond type, otherwise
        /// <b>false</b>.
        /// </returns>
        public bool IsConnectedTo(PeriodicTable.Element chemicalElement, BondType bondType)
        {
            Debug.Assert(bondType != BondType.HBridge, 
                "Atom.IsConnectedTo: Hydrogen bonds are not handled by this method");

            bool result = false;
            for (int i = 0; i < bonds.Count; ++i)
            {
                Bond bond = bonds[i];
                if (bond.BondType == bondType)
                {
                    Atom atom = bond.GetAtomConnectedTo(this);
                    if (atom.element == chemicalElement)
                    {
                        result = true;
                        break;
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Is the atom connected to any atom of a specified list?
        /// </summary>
        /// <param name="atoms">
        /// A list of atoms.
        /// </param>
        /// <returns>
        /// <b>true</b> if the atom is connected to any atom of a specified list, otherwise <b>false</b>.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// The specified list of atoms is a null reference (Nothing).
        /// </exception>
        public bool IsConnectedToOneOf(IList<Atom> atoms)
        {
            if (atoms == null)
                throw new ArgumentNullException("atoms");
            
            bool result = false;
            for (int i = 0; i < bonds.Count; ++i)
            {
                if (atoms.Contains(bonds[i].GetAtomConnectedTo(this)))
                {
                    result = true;
                    break;
                }
            }
            return result;
        }
        /// <summary>
        /// Is the atom a terminal one, thus not a hydrogen atom and connected to only one non-hydrogen atom?
        /// </summary>
        /// <value>
        /// <b>true</b> if the atom is a terminal one, otherwise <b>false</b>.
        /// </value>
        public bool IsTerminalNonHydrogen
        {
            get
            {
                // Hydrogen neighbours are ignored, so a methyl carbon with one heavy-atom
                // neighbour counts as terminal.
                return ((element != PeriodicTable.Element.H) &&
                        (GetCountConnectedAtomsExcept(PeriodicTable.Element.H) == 1));
            }
        }
        /// <summary>
        /// Removes a chemical bond from an atom, unmaking a chemical connection between them denoted by a Bond 
        /// instance.
        /// </summary>
        /// <param name="bond">
        /// The chemical bond to be removed to the atom.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// The chemical bond to be removed to the atom is a null reference (Nothing).
        /// </exception>
        /// <exception cref="InvalidOperationException">
        /// The Atom object does not participate in the chemical bond, thus removing the connectivity is not defined.
        /// </exception>
        public void Remove(Bond bond)
        {
            if (bond == null)
                throw new ArgumentNullException("bond");
            // The membership check comes first, so removing a bond that is not attached throws
            // instead of doing nothing.
            if (!bonds.Contains(bond))
                throw new InvalidOperationException("Cannot remove bond " + bond.ToString() + 
                    ": This bond is not a valence bond of atom " +  ToString());
           
            // Only this atom's list changes; the partner atom keeps the bond until its own Remove
            // is called.
            bonds.Remove(bond);
        }
        public void RemoveBonds()
        {
            // Clears this atom's bonds only; partner atoms still hold references to the same Bond
            // objects.
            bonds.Clear();
        }

        /// <summary>
        /// Atom is electron withdrawing?
        /// </summary>
        /// <param name="atom">
        /// The atom.
        /// </param>
        /// <remarks>
        /// <b>Nitrogen</b>, <b>oxygen</b>, <b>sulphur</b>, <b>fluorine</b>, <b>chlorine</b> and <b>bromine</b> act as
        /// electron withdrawing atoms, although this apparently is a simplified assumption.
        /// </remarks>
        private static bool CalcIsElectronWithdrawing(Atom atom)
        {
            // Iodine is left out of this list, unlike in CalcIsHalogen.
            return ((atom.Element == PeriodicTable.Element.N) || 
                    (atom.Element == PeriodicTable.Element.O) ||
                    (atom.Element == PeriodicTable.Element.S) ||
                    (atom.Element == PeriodicTable.Element.F) ||
                    (atom.Element == PeriodicTable.Element.Cl) ||
                    (atom.Element == PeriodicTable.Element.Br)) ? true : false;
        }
        /// <summary>
        /// Atom is a halogen?
        /// </summary>
        /// <param name="atom">
        /// The atom.
        /// </param>
        private static bool CalcIsHalogen(Atom atom)
        {
            return ((atom.Element == PeriodicTable.Element.F) || 
                    (atom.Element == PeriodicTable.Element.Cl) ||
                    (atom.Element == PeriodicTable.Element.Br) || 
                    (atom.Element == PeriodicTable.Element.I) ||
                    (atom.Element == PeriodicTable.Element.At)) ? true : false;
        }
        /// <summary>
        /// Is the atom a hetero atom, thus not a carbon and not a hydrogen atom?
        /// </summary>
        /// <param name="atom">
        /// The atom.
        /// </param>
        private static bool CalcIsHetero(Atom atom)
        {
            return ((atom.Element != PeriodicTable.Element.H) && (atom.Element != PeriodicTable.Element.C)) ?
                   true : false;
        }
        /// <summary>
        /// Atom is non-hydrogen?
        /// </summary>
        /// <param name="atom">
        /// The atom.
        /// </param>
        private static bool CalcIsNonHydrogen(Atom atom)
        {
            return ((atom.Element != PeriodicTable.Element.H)) ? true : false;
        }
        /// <summary>
        /// Is electron withdrawing?
        /// </summary>
        /// <value>
        /// <b>true</b> if the atom is electron withdrawing, otherwise <b>false</b>.
        /// </value>
        /// <remarks>
        /// <b>Nitrogen</b>, <b>oxygen</b>, <b>sulphur</b>, <b>fluorine</b>, <b>chlorine</b> and <b>bromine</b> act as
        /// electron withdrawing atoms, although this apparently is a simplified assumption.
        /// </remarks>
        public bool IsElectronWithdrawing
        {
            get
            {
                return CalcIsElectronWithdrawing(this);
            }
        }
        /// <summary>
        /// Is the atom a halogen?
        /// </summary>
        /// <value>
        /// <b>true</b> if the atom is a halogen, otherwise <b>false</b>.
        /// </value>
        public bool IsHalogen
        {
            get
            {
                return CalcIsHalogen(this);
            }
        }
        /// <summary>
        /// Is the atom a hetero atom, thus no carbon and no hydrogen atom?
        /// </summary>
        /// <value>
        /// <b>true</b> if the Atom object is a hetero atom, otherwise <b>false</b>.
        /// </value>
        public bool IsHetero
        {
            get
            {
                return CalcIsHetero(this);
            }
        }
        /// <summary>
        /// Is the atom a non-hydrogen atom?
        /// </summary>
        /// <value>
        /// <b>true</b> if the Atom object is non-hydrogen, otherwise <b>false</b>.
        /// </value>
        public bool IsNonHydrogen
        {
            get
            {
                return CalcIsNonHydrogen(this);
            }
        }
        #endregion

        #region Related to hydrogen bonds

        /// <summary>
        /// Gets the number of hydrogen bonds the atom is connected via.
        /// </summary>
        /// <value>
        /// The number <i>n</i> of hydrogen bonds the atom is connected via.
        /// </value>
        public int CountHydrogenBonds
        {
            get
            {
                // The hydrogen bond list is created on first use, so a null list means zero
                // hydrogen bonds.
                return this.hydrogenBonds != null ? this.hydrogenBonds.Count : 0;
            }
        }
        /// <summary>
        /// Adds a hydrogen bond to the atom.
        /// </summary>
        /// <param name="hydrogenBond">
        /// The hydrogen bond to be added to the atom.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// The hydrogen bond to be added to the atom is a null reference (Nothing). 
        /// </exception>
        /// <exception cref="ArgumentException">
        /// The specified bond to be added to the atom is not a hydrogen bond. 
        /// </exception>
        /// <exception cref="ArgumentException">
        /// The specified hydrogen bond to be added to the atom is not connected to the atom. 
        /// </exception>
        /// <exception cref="DuplicateObjectException">
        /// The specified bond to be added to the atom is already assigned to the atom.
        /// </exception>
        internal void AddHydrogenBond(Bond hydrogenBond)
        {
            if (hydrogenBond == null)
                throw new ArgumentNullException("hydrogenBond");
            if (hydrogenBond.BondType != BondType.HBridge)
                throw new ArgumentException("The specified bond is not a hydrogen bond", "hydrogenBond");
            if (!hydrogenBond.Contains(this))
                throw new ArgumentException("The specified hydrogen bond is not connected to this atom", "hydrogenBond");

            // The list is made lazily, so atoms that never take part in a hydrogen bond carry no
            // list.
            if (this.hydrogenBonds == null)
                this.hydrogenBonds = new List<Bond>(2);

            if (this.hydrogenBonds.Contains(hydrogenBond))
                throw new DuplicateObjectException("The specified hydrogen bond is already connected to this atom", "hydrogenBond");
                
            hydrogenBonds.Add(hydrogenBond);
        }
        /// <summary>
        /// Gets a hydrogen bond of the atom by its index.
        /// </summary>
        /// <param name="index">
        /// An index of a hydrogen bond of the atom.
        /// </param>
        /// <returns>
        /// The hydrogen bond at the given index of the atom.
        /// </returns>
        /// <exception cref="ArgumentOutOfRangeException">
        /// The specified index of the hydrogen bond is out of range.
        /// </exception>
        public Bond GetHydrogenBond(int index)
        {
            // With no list yet, any index returns null instead of throwing; once the list exists,
            // a bad index throws.
            return (this.hydrogenBonds != null) ? this.hydrogenBonds[index] : null;
        }
        /// <summary>
        /// Remove a specific hydrogen bond from the atom.
        /// </summary>
        /// <param name="hydrogenBond">
        /// The hydrogen bond to be removed from the atom.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// The hydrogen bond to be removed from the atom is a null reference (Nothing). 
        /// </exception>
        /// <exception cref="ArgumentException">
        /// The specified hydrogen bond is not connected to the atom. 
        /// </exception>
        internal void RemoveHydrogenBond(Bond hydrogenBond)
        {
            if (hydrogenBond == null)
                throw new ArgumentNullException("hydrogenBond");
                
            // With no list, removal is a silent no-op instead of the ArgumentException raised for
            // an unknown bond.
            if (this.hydrogenBonds != null)
            {
                if (!this.hydrogenBonds.Contains(hydrogenBond))
                    throw new ArgumentException("The specified hydrogen bond is not connected to this atom", "hydrogenBond");

                this.hydrogenBonds.Remove(hydrogenBond);
            }    
        }
        /// <summary>
        /// Removes all hydrogen bonds from the atom.
        /// </summary>
        internal void RemoveHydrogenBonds()
        {
            if (this.hydrogenBonds != null)
                this.hydrogenBonds.Clear();
        }
        #endregion

        #region Related to hydrogen atoms

        /// <summary>
        /// Determines whether the atom is a hydrogen donor and/or acceptor and marks it accordingly.
        /// </summary>
        /// <remarks>
        /// The atom is marked with HydrogenDonor, HydrogenAcceptor, or both.
        /// </remarks>
        public void CalcIsHydrogenDonorAcceptor()
        {
            // Counts hydrogen neighbours; one or more marks N, O or F as a donor.
            int hDonors =
                GetCountConnectedAtoms(PeriodicTable.Element.H);
            int eBonded = CountBondedElectrons;
            switch (this.element)
            {
                case PeriodicTable.Element.N:
                    if (hDonors > 0)
                        this.Mark(AtomMarkers.HydrogenDonor);
                    // Marks are only added, never cleared, so a second call after bond changes
                    // keeps stale marks unless ResetMarks runs first.
                    if ((eBonded <= 3) &&
                        // ring nitrogen in partial sp2 state (e.g. pyrrole) is no acceptor
                        (!this.IsPartialSp2))
                            this.Mark(AtomMarkers.HydrogenAcceptor);
                    break;
                case PeriodicTable.Element.O:
                    if (hDonors > 0)
                        this.Mark(AtomMarkers.HydrogenDonor);
                    // Oxygen accepts only with at most two bonded electrons and outside the
                    // partial sp2 state; a double bond alone meets the count limit.
                    if ((eBonded <= 2) && (!this.IsPartialSp2))
                        this.Mark(AtomMarkers.HydrogenAcceptor);
                    break;
                case PeriodicTable.Element.F:
                    if (hDonors > 0)
                        this.Mark(AtomMarkers.HydrogenDonor);
                    // Fluorine does not check IsPartialSp2, so this path never reaches
                    // GetElectronicState.
                    if (eBonded <= 1)
                        this.Mark(AtomMarkers.HydrogenAcceptor);
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Determines whether the atom is a hydrogen donor, maybe also acting as a hydrogen acceptor.
        /// </summary>
        /// <param name="exclusive">
        /// Evaluate <b>true</b> in order to force the method to return a positive result only when the atom is
        /// a hydrogen donor but not a hydrogen acceptor at the same time.
        /// </param>
        /// <returns>
        /// <b>true</b> if the atom is a hydrogen donor and/or hydrogen acceptor.<br/>
        /// <b>true</b> if the atom is a hydrogen donor but not a hydrogen acceptor when the parameter <i>exclusive</i>
        /// evaluates to <b>true</b>.
        /// </returns>
        public bool IsHydrogenDonor(bool exclusive)
        {
            return exclusive ? 
                HasMark(AtomMarkers.HydrogenDonor) && !HasMark(AtomMarkers.HydrogenAcceptor) : 
                HasMark(AtomMarkers.HydrogenDonor);
        }
        /// <summary>
        /// Determines whether the atom is a hydrogen acceptor, maybe also acting as a hydrogen donor.
        /// </summary>
        /// <param name="exclusive">
        /// Evaluate <b>true</b> in order to force the method to return a positive result only when the atom is
        /// a hydrogen acceptor but not a hydrogen donor at the same time.
        /// </param>
        /// <returns>
        /// <b>true</b> if the atom is a hydrogen donor and/or hydrogen acceptor.<br/>
        /// <b>true</b> if the atom is a hydrogen acceptor but not a hydrogen donor when the parameter <i>exclusive</i>
        /// evaluates to <b>true</b>.
        /// </returns>
        public bool IsHydrogenAcceptor(bool exclusive)
        {
            return exclusive ?
                !HasMark(AtomMarkers.HydrogenDonor) && HasMark(AtomMarkers.HydrogenAcceptor) :
                HasMark(AtomMarkers.HydrogenAcceptor);
        }
        /// <summary>
        /// Determines whether the atom is a hydrogen donor and a hydrogen acceptor.
        /// </summary>
        /// <returns>
        /// <b>true</b> if the atom is a hydrogen donor as well as a hydrogen acceptor.
        /// </returns>
        public bool IsHydrogenDonorAndAcceptor()
        {
            return HasMark(AtomMarkers.HydrogenDonor) && HasMark(AtomMarkers.HydrogenAcceptor);
        }
        /// <summary>
        /// Determines whether the atom is a hydrogen donor or a hydrogen acceptor.
        /// </summary>
        /// <returns>
        /// <b>true</b> if the atom is a hydrogen donor or a hydrogen acceptor.
        /// </returns> 
        public bool IsHydrogenDonorOrAcceptor()
        {
            return HasMark(AtomMarkers.HydrogenDonor) || HasMark(AtomMarkers.HydrogenAcceptor);
        }
        #endregion

        #endregion

        #region Object Member Overrides

        /// <summary>
        /// Gets a string representation of the instance of the Atom type.
        /// </summary>
        /// <returns>
        /// A string containing the value of the current state of this instance of the Atom type.
        /// </returns>
        public override string ToString()
        {
            // The text is element plus Id, e.g. an oxygen atom with Id 5 gives "O(5)"; exception
            // messages in this class use it.
            return element.ToString() + "(" + Id.ToString() + ")";
        }

        #endregion

        #region Statics

        #region Sorting

        /// <summary>
        /// Orders atoms by Id for use as a Comparison delegate, e.g. in List.Sort; both arguments
        /// must be non-null.
        /// </summary>
        public static int CompareAtomsByIdAscending(Atom x, Atom y)
        {
            if (x.Id < y.Id)
                return -1;
            else if (x.Id > y.Id)
                return 1;
            else
                return 0;
        }

        #endregion

        #endregion

        #region Atom Markers and associated Routines

        /// <summary>
        /// Gets the markers of the atom.
        /// </summary>
        /// <value>
        /// The markers of the atom.
        /// </value>
        public AtomMarkers AtomMarkers
        {
            get
            {
                return atomMarkers;
            }
        }
        /// <summary>
        /// Determines whether the atom contains a particular Atom Marker.
        /// </summary>
        /// <param name="atomMarker">
        /// An Atom Marker to be tested for.
        /// </param>
        /// <returns>
        /// true if the atom contains the Atom Marker atomMarker; otherwise false.
        /// </returns>
        public bool HasMark(AtomMarkers atomMarker)
        {
            // Several flags can be passed at once; the result is true if any one of them is set.
            return (atomMarkers & atomMarker) != AtomMarkers.Null;
        }
        /// <summary>
        /// Marks the atom with a given Atom Marker.
        /// </summary>
        /// <param name="atomMarker">
        /// An Atom Marker.
        /// </param>
        public void Mark(AtomMarkers atomMarker)
        {
            // Bitwise OR adds the marker and keeps the others, so marking twice has no further
            // effect.
            atomMarkers = atomMarkers | atomMarker;
        }
        /// <summary>
        /// Unmarks all Atom Markers of the atom.
        /// </summary>
        public void ResetMarks()
        {
            atomMarkers = AtomMarkers.Null;
        }
        /// <summary>
        /// Unmarks the atom category 'atom is a...'.
        /// </summary>
        /// <param name="atomMarker">
        /// An Atom Marker.
        /// </param>
        public void Unmark(AtomMarkers atomMarker)
        {
            // The cast to long clears every bit of the given marker and keeps the rest; unmarking
            // an absent marker changes nothing.
            atomMarkers = (AtomMarkers) ((long) atomMarkers & ~ (long) atomMarker);
        }
        #endregion

        #region Enumerations

        /// <summary>
        /// Provides possible values for representing the relationship between two atoms in terms
        /// whether these atoms are one-to-two, one-to-three etc., connected through a covalent chemical bonds. 
        /// </summary>
        public enum Connectivity
        {
            Connected12 = 0, Connected13, Connected14, NonBonded
        }
        #endregion
        #region Fields

        PeriodicTable.Element element = PeriodicTable.Element.Any;
        string name = string.Empty;
        double charge = 0.0;
        int formalCharge = 0;
        double vanDerWaalsRadius = 0.0;

        AtomMarkers atomMarkers = AtomMarkers.Null;
        List<Bond> bonds = new List<Bond>(4);
        List<Bond> hydrogenBonds = null;

        Chirality chirality = Chirality.None;
        /// <summary>
        /// -1 means no residue; the ResidueIndex setter rejects negatives, so this value can come
        /// back only through the default or a copy.
        /// </summary>
        int residueIndex = -1;

        string mechanicsType = string.Empty;
        VanDerWaalsParam forceFieldParam = null;

        /// <summary>
        /// The force is held as a mutable point; the Force getter returns this same instance, so
        /// callers change it in place.
        /// </summary>
        Point3D force = new Point3D();
        #endregion
    }
}

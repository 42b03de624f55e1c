/*
 * Event data types for changes to molecules and molecular systems. MoleculeEventArgs carries one
 * molecule and MolecularSystemEventArgs carries the system; the added and removed variants extend
 * the latter with the affected molecule or array of molecules. Each constructor stores the
 * references it is given without null checks or copying, and read-only properties expose them.
 */
using System;

using Mathematics;

namespace Chemistry
{
    public class MoleculeEventArgs: EventArgs
    {
        #region Private data members.

        private Molecule molecule;

        #endregion // Private data members.

        #region Constructors.

        public MoleculeEventArgs(Molecule molecule)
        {
            this.molecule = molecule;
        }

        #endregion // Constructors.

        #region Public properties.

        public Molecule Molecule
        {
            get
            {
                return molecule;
            }
        }

        #endregion // Public properties.
    }

    public class MolecularSystemEventArgs: EventArgs
    {
        #region Private data members.

        private MolecularSystem molecularSystem;

        #endregion // Private data members.

        #region Constructors.

        public MolecularSystemEventArgs(MolecularSystem molecularSystem)
        {
            this.molecularSystem = molecularSystem;
        }

        #endregion // Constructors.

        #region Public properties.

        public MolecularSystem MolecularSystem
        {
            get
            {
                return molecularSystem;
            }
        }

        #endregion // Public properties.
    }

    /// <summary>
    /// Derives from MolecularSystemEventArgs rather than from MoleculeEventArgs, so one object
    /// gives handlers both the system and the added molecule.
    /// </summary>
    public class MoleculeAddedEventArgs: MolecularSystemEventArgs
    {
        #region Private data members.

        private Molecule molecule;

        #endregion // Private data members.

        #region Constructors

        public MoleculeAddedEventArgs(MolecularSystem molecularSystem, Molecule molecule)
            : base(molecularSystem)
        {
            this.molecule = molecule;
        }

        #endregion // Constructors.

        #region Public properties.

        public Molecule Molecule
        {
            get
            {
                return molecule;
            }
        }

        #endregion // Public properties.
    }

    /// <summary>
    /// Same shape as MoleculeAddedEventArgs, carrying the removed molecule.
    /// </summary>
    public class MoleculeRemovedEventArgs: MolecularSystemEventArgs
    {
        #region Private data members.

        private Molecule molecule;

        #endregion // Private data members.

        #region Constructors

        public MoleculeRemovedEventArgs(MolecularSystem molecularSystem, Molecule molecule)
            : base(molecularSystem)
        {
            this.molecule = molecule;
        }

        #endregion // Constructors.

        #region Public properties.

        public Molecule Molecule
        {
            get
            {
                return molecule;
            }
        }

        #endregion // Public properties.
    }

    public class MoleculesRemovedEventArgs: MolecularSystemEventArgs
    {
        #region Private data members.

        /// <summary>
        /// The array is kept exactly as passed in. Every handler therefore sees the same instance,
        /// and any change one handler makes to its elements is visible to the other handlers and to
        /// the caller.
        /// </summary>
        private Molecule[] molecules;

        #endregion // Private data members.

        #region Constructors

        /// <summary>
        /// A null or empty array is stored without complaint.
        /// </summary>
        public MoleculesRemovedEventArgs(MolecularSystem molecularSystem, Molecule[] molecules)
            : base(molecularSystem)
        {
            this.molecules = molecules;
        }

        #endregion // Constructors.

        #region Public properties.

        public Molecule[] Molecules
        {
            get
            {
                return molecules;
            }
        }

        #endregion // Public properties.
    }
}

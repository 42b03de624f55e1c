using System;

#if (DEBUG)
#endif

namespace Chemistry
{
    /// <summary>
    /// Abstract class for easy input/output operation with molecules, reactions, and mechanisms.
    /// </summary>
    /// <remarks>
    /// This class implements the base implementation of the chemical input/output operations.
    /// The class itself is declared to be abstract and it is advised that it is properly subclassed
    /// and configured to perform specialised input/output of chemical objects such as files.
    /// </remarks> 
    public abstract class ChemicalObjectStore
    {
        /// <summary>
        /// Closes this store.
        /// </summary>
        /// <remarks>
        /// This method closes a store's open file.
        /// Concrete implementations of subclasses should override this method.
        /// </remarks>
        public abstract void Close();

        /// <summary>
        /// Opens this store for I/O operations in the provided open mode.
        /// </summary>
        /// <remarks>
        /// This method opens a store's file for I/O operations in the provided open mode.
        /// Open mode determines whether the file is to be opened for reading <see cref="ChemicalObjectStore.OpenMode.Read"/>
        /// or writing <see cref="ChemicalObjectStore.OpenMode.Write"/> or appending <see cref="ChemicalObjectStore.OpenMode.Append"/>.
        /// </remarks>
        public abstract void Open(OpenMode mode);

        /// <summary>
        /// Loads the specified molecular system from this store.
        /// </summary>
        /// <exception cref="System.ArgumentNullException">The argument <see cref="MolecularSystem"/> is null.</exception>
        public abstract void Load(MolecularSystem molecularSystem);

        /// <summary>
        /// Saves the specified molecular system to this store.
        /// </summary>
        /// <exception cref="System.ArgumentNullException">The argument <see cref="MolecularSystem"/> is null.</exception>
        public abstract void Save(MolecularSystem molecularSystem);

        /// <summary>
        /// Iterates to next molecule in the sequence <see cref="ChemicalObjectStore"/>.
        /// </summary>
        public abstract bool Next(Molecule molecule);

        /// <summary>
        /// Appends structure a molecule to the end of the sequence <see cref="ChemicalObjectStore"/>.
        /// </summary>
        public abstract void Append(Molecule molecule);

        /// <summary>
        /// Defines an abstract enumeration of the modes of open operation <see cref="OpenMode"/>
        /// that can be used when opening this store for subsequent input/output operations.
        /// </summary>
        public enum OpenMode
        {
            Read, Write, Browse, Append
        }
    }
}

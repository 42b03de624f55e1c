using System;
using System.Diagnostics;

using Space3D;

namespace Chemistry
{
    /// <summary>
    /// When geometric optimization is performed on a <see cref="Molecule"/>,
    /// the rules for atom movement are determined by analysing the implicite
    /// force field.
    /// The <see cref="AtomVector"/> class provides functionality to perform
    /// such modifications of <see cref="Atom"/> positions, based on the atom's
    /// current position and force.
    /// Additionally this class is able to 'remember' or 'backup' the atomic
    /// positions.
    /// </summary>
    public class AtomVector
    {
        private Atom[] atoms = new Atom[0];
        private Vector3D[] positionBuffer = new Vector3D[0];

        #region Interface

        /// <summary>
        /// Initializes a new instance of the <see cref="AtomVector"/> class.
        /// </summary>
        public AtomVector() : base() {}

        /// <summary>
        /// Initializes this instance with the specified atom list.
        /// </summary>
        /// <param name="atoms">The array of atoms to populate this instance with.
        /// <seealso cref="Length"/>
        /// <seealso cref="this"/></param>
        public AtomVector(Atom[] atoms) : this()
        {
            if (atoms == null)
                throw new ArgumentNullException("atoms");
            // An empty array leaves both buffers empty, so later Restore and Move work on zero
            // atoms.
            if (atoms.Length > 0)
            {
                ResizeAtoms(atoms.Length);
                ResizePositionBuffer(atoms.Length);
                for (int i = 0; i < atoms.Length; i++)
                    this.atoms[i] = atoms[i];
            }
        }

        /// <summary>
        /// Gets the length of this <see cref="AtomVector"/> instance, i.e.
        /// the number of atoms it refers to.
        /// </summary>
        /// <value>An integer number representing the length of this
        /// <see cref="AtomVector"/></value>
        /// <seealso cref="this"/>
        public int Length
        { get { return atoms.Length; } }

        /// <summary>
        /// Returns the <see cref="Atom"/> instance for the specified index.
        /// </summary>
        /// <param name="index">A zero-based number that must be inside
        /// <see cref="Length"/></param>
        /// <returns>The referenced <see cref="Atom"/> instance</returns>
        public Atom this[int index]
        { get { return atoms[index]; } }

        private void ResizeAtoms(int size)
        {
            if (atoms.Length == size)
                return;
            atoms = new Atom[size];
            for (int i = 0; i < size; i++)
                atoms[i] = null;
        }

        private void ResizePositionBuffer(int size)
        {
            if (positionBuffer.Length == size)
                return;
            positionBuffer = new Vector3D[size];
            for (int i = 0; i < size; i++)
                positionBuffer[i] = new Vector3D();
        }
        
        /// <summary>
        /// Restores the backup of atomic positions from the latest call of
        /// the <see cref="StorePositions"/> method.
        /// </summary>
        public void RestorePositions()
        {
            int size = atoms.Length;
            // With no matching backup nothing is restored, so a StorePositions call must come
            // first.
            if (positionBuffer.Length == size)
            {
                for (int i = 0; i < size; i++)
                    atoms[i].Set(positionBuffer[i]);
            }
        }

        /// <summary>
        /// Stores all current atomic positions, in order to restore them
        /// later using the <see cref="RestorePositions"/> method.
        /// </summary>
        /// <seealso cref="RestorePositions"/>
        public void StorePositions()
        {
            // Resizing keeps the buffer aligned with the atom list, which Restore and Move
            // require.
            int size = atoms.Length;
            ResizePositionBuffer(size);
            for (int i = 0; i < size; i++)
                positionBuffer[i].Set(atoms[i]);
        }

        /// <summary>
        /// Changes the positions of all <see cref="Atom"/> instances of this
        /// <see cref="AtomVector"/> according to the specified <see cref="Gradient"/>
        /// and the specified step size.
        /// </summary>
        /// <param name="gradient">A <see cref="Gradient"/> instance that represents
        /// the atomic force of all atoms</param>
        /// <param name="step">The step in the direction of the atom's force</param>
        public void Move(Gradient gradient, double step)
        {
            if (gradient == null)
                throw new ArgumentNullException("gradient");
            int size = atoms.Length;
            // A gradient of another length is ignored without any exception.
            if (gradient.CountForces == size)
            {
                if (positionBuffer.Length == size)
                {
                    for (int i = 0; i < size; i++)
                    {
                        Atom atom = atoms[i];
                        // Every move starts from the stored positions, not the current ones, so
                        // repeated calls with different steps probe along one line instead of
                        // adding up.
                        atom.Set(positionBuffer[i]);
                        atom.AddStretched(gradient[i], step);
                    }
                }
                else
                {
                    Debug.Fail("AtomVector.Move: Unexpected else block called");
                    for (int i = 0; i < size; i++)
                    {
                        Atom atom = atoms[i];
                        atom.AddStretched(gradient[i], step);
                    }
                }
            }
        }

        #endregion
    }
}

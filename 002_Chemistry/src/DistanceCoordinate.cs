#region Using Directives

using System;
using System.Windows;

#endregion

namespace Chemistry
{
    /// <summary>
    /// Defines the coordinates between two <see cref="Atom"/> instances.
    /// </summary>
    public class DistanceCoordinate : InternalCoordinate
    {
        #region Fields

        /// <summary>
        /// No description available.
        /// </summary>
        private Atom[] atoms = new Atom[2];

        #endregion

        #region Constructors and Destructor

        /// <summary>
        /// Initializes a new instance of the <see cref="DistanceCoordinate"/> class.
        /// </summary>
        /// <param name="atomA">An atom of a pair of atoms with a bond beween two atom.</param>
        /// <param name="atomB">An atom of a pair of atoms with a bond beween two atom.</param>
        public DistanceCoordinate(Atom atomA, Atom atomB)
            : base()
        {
            // Casting to object checks for a real null reference even if Atom overloads ==, so
            // both stored atoms are never null.
            if ((object)atomA == null)
            {
                throw new ArgumentNullException("atomA");
            }

            if ((object)atomB == null)
            {
                throw new ArgumentNullException("atomB");
            }

            // Slot 0 backs AtomA and slot 1 backs AtomB; the same atom may be passed twice.
            this.atoms[0] = atomA;
            this.atoms[1] = atomB;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets atom A.
        /// </summary>
        public Atom AtomA
        {
            get
            {
                return this.atoms[0];
            }
        }

        /// <summary>
        /// Gets atom B.
        /// </summary>
        public Atom AtomB
        {
            get
            {
                return this.atoms[1];
            }
        }

        #endregion

        #region Methods and Functions

        /// <summary>
        /// The calculate.
        /// </summary>
        protected override double Calculate()
        {
            // Each atom is converted to a Space3D vector, so the result reflects atom positions at
            // call time; swapping the atoms gives the same distance.
            return
				Space3D.Vector3D.CalcDistance(this.atoms[0], this.atoms[1]);
        }

        /// <summary>
        /// The contains.
        /// </summary>
        /// <param name="atom">
        /// The atom.
        /// </param>
        public bool Contains(Atom atom)
        {
            // Reference comparison via object casts, so an overloaded equality on Atom is bypassed
            // and only these exact instances count; a null argument always gives false because
            // both stored atoms are non-null.
            return (object)atom == (object)this.atoms[0] || (object)atom == (object)this.atoms[1];
        }

        /// <summary>
        /// The is defined by.
        /// </summary>
        /// <param name="atomA">
        /// The atom A.
        /// </param>
        /// <param name="atomB">
        /// The atom B.
        /// </param>
        public bool IsDefinedBy(Atom atomA, Atom atomB)
        {
            // Order-insensitive: (A, B) and (B, A) both match, also by reference identity only.
            return ((object)atomA == (object)this.atoms[0] && (object)atomB == (object)this.atoms[1]) || ((object)atomA == (object)this.atoms[1] && (object)atomB == (object)this.atoms[0]);
        }

        #endregion
    }
}

using System;
using System.Diagnostics;
using Space3D;

namespace Chemistry
{
    /// <summary>
    /// When attempting a geometry optimization on a <see cref="Molecule"/>,
    /// some scoring function is used to place the atoms in a way the total scores
    /// are minimized.
    /// Because a scoring function typically calculates a two or three dimensional
    /// energy surface, the derivative(s) of these functions yield forces acting on
    /// each individual <see cref="Atom"/>, represented by a <see cref="Vector3D"/>
    /// instance.
    /// The <see cref="Gradient"/> class is a container for atomic <see cref="Vector3D"/>
    /// instances. It exposes properties to calculate norms etc.
    /// </summary>
    public class Gradient
    {
        #region Interface

        /// <summary>
        /// Initializes a new instance of the <see cref="Gradient"/> class.
        /// </summary>
        public Gradient() : base() {}

        /// <summary>
        /// Gets the number of forces/vectors the gradient provides.
        /// </summary>
        /// <value>An integer value that represents the size of the lists exposed
        /// by this instance.</value>
        /// <seealso cref="this"/>
        public int CountForces
        { get { return forces.Length; } }

        /// <summary>
        /// Returns a <see cref="Vector3D"/> for a specified index.
        /// </summary>
        /// <param name="index">A 0-based number that must be inside the
        /// <see cref="CountForces"/> boundary</param>
        /// <returns>The <see cref="Vector3D"/> instance for the specified
        /// index.</returns>
        public Vector3D this[int index]
        { get { return forces[index]; } }

        /// <summary>
        /// Gets the total norm of this <see cref="Gradient"/>, i.e. |g|, which
        /// is the square root of the sum of all squared lengths of
        /// <see cref="this"/>.
        /// </summary>
        public double Norm
        { get { return norm; } }

        /// <summary>
        /// Gets the inverse value of <see cref="Norm"/>, but <see cref="Double.NaN"/>
        /// if the latter is 0.0.
        /// </summary>
        public double InverseNorm
        { get { return inv_norm; } }

        /// <summary>
        /// Gets the RMS of all force vectors. This represents is an average
        /// over the squared lengths of all <see cref="this"/> instances.
        /// Specifically this value equals <c>Norm / sqrt(3 * CountForces)</c>.
        /// </summary>
        public double Rms
        { get { return rms; } }

        /// <summary>
        /// Gets a value indicating whether this instance holds forces that
        /// were set from atomic <see cref="Atom.Force"/> instances and not
        /// invalidated since.
        /// </summary>
        public bool IsValid
        { get { return valid_; } }

        /// <summary>
        /// Produces an exact-value copy of the specified gradient.
        /// </summary>
        /// <param name="gradient">The gradient to clone</param>
        public void Set(Gradient gradient)
        {
            if (gradient == null)
                throw new ArgumentNullException("gradient");
            // Resize keeps existing vectors when the length matches, so the values are copied into
            // them.
            Resize(gradient.forces.Length);
            for (int i = 0; i < this.forces.Length; i++)
                this.forces[i].Set(gradient.forces[i]);
            this.norm = gradient.norm;
            this.inv_norm = gradient.inv_norm;
            this.rms = gradient.rms;
            this.valid_ = gradient.valid_;
        }

        /// <summary>
        /// Updates this <see cref="Gradient"/> instance for the specified
        /// atoms' force vectors.
        /// </summary>
        /// <param name="atoms">An <see cref="AtomVector"/> instance that provides
        /// the required atomic force vectors.</param>
        /// <seealso cref="Atom.Force"/>
        public void SetForces(AtomVector atoms)
        {
            if (atoms == null)
                throw new ArgumentNullException("atoms");
            int size = atoms.Length;
            Resize(size);
            norm = 0.0;
            for (int i = 0; i < size; i++)
            {
                // Forces are stored negated, so each vector points along the energy gradient,
                // opposite to the force.
                Vector3D force = forces[i];
                force.Set(atoms[i].Force);
                force.Invert();
                // norm holds the sum of squares until the square root below.
                norm += force.SquareLength;
            }
            this.norm = Math.Sqrt(norm);
            // Computed from the square root, so this is 1/|g|; zero forces give NaN.
            this.inv_norm = (norm > 0) ? 1.0 / norm : Double.NaN;
            // Example: three atoms with |g| = 3 give 3 / sqrt(9) = 1. An empty atom vector gives
            // NaN.
            this.rms = (size > 0) ? norm / Math.Sqrt(3.0 * size) : Double.NaN;
            this.valid_ = true;
        }

        /// <summary>
        /// Calculates an estimation of the Fletcher-Powell search direction using the
        /// <see cref="Gradient"/> of this iteration, the <see cref="Gradient"/> of the
        /// initial, i.e. last minimization step and the weighting factor between the
        /// initial and the new (i.e. the current) search direction.
        /// </summary>
        /// <param name="initialGradient">The <see cref="Gradient"/> that was last
        /// calculated.</param>
        /// <param name="beta">The beta control <see cref="Double"/> value, that 
        /// determines the gradient's weight in the equation.</param>
        public void SetSearchDirection(Gradient initialGradient, double beta)
        {
            if (initialGradient == null)
                throw new ArgumentNullException("initialGradient");
            #region Debug
            Debug.Assert(initialGradient.CountForces == this.CountForces,
                "Gradient.SetSearchDirection: Different number of forces");
            #endregion
            // Assumes this instance already holds the same number of vectors; no resize happens,
            // only a debug check.
            int size = initialGradient.forces.Length;
            norm = 0.0;
            for (int i = 0; i < size; i++)
            {
                // New direction = beta · current − initial, per vector; validity is left
                // unchanged.
                forces[i].Stretch(beta);
                forces[i].Subtract(initialGradient.forces[i]);
                norm += forces[i].SquareLength;
            }
            this.norm = Math.Sqrt(norm);
            this.inv_norm = (norm > 0) ? 1.0 / norm : Double.NaN;
            this.rms = (size > 0) ? norm / Math.Sqrt(3.0 * size) : Double.NaN;
        }

        private void Resize(int size)
        {
            // Existing vector values are discarded only when the length changes.
            if (forces.Length == size)
                return;
            Vector3D[] newForces = new Vector3D[size];
            for (int i = 0; i < size; i++)
                newForces[i] = new Vector3D();
            forces = newForces;
        }

        /// <summary>
        /// Calculates the dot (or scalar) product with another <see cref="Gradient"/>
        /// instance.
        /// </summary>
        /// <param name="gradient">The second <see cref="Gradient"/> instance to
        /// calculate the dot product with.</param>
        /// <returns>The dot product of both <see cref="Gradient"/> instances expressed
        /// as <see cref="Double"/>.</returns>
        /// <exception cref="ArgumentNullException">If <paramref name="gradient"/> equals
        /// <see langword="null"/>.</exception>
        /// <exception cref="ArgumentException">If the specified gradient instance does
        /// not have the required number of <see cref="Vector3D"/> instances.</exception>
        public double GetDotProduct(Gradient gradient)
        {
            if (gradient == null)
                throw new ArgumentNullException("gradient");
            if (gradient.forces.Length != forces.Length)
                throw new ArgumentException(
                    "The specified gradient does not provide the required number of force vectors", "gradient");
            double result = 0.0;
            for (int i = 0; i < forces.Length; i++)
                result += forces[i].GetDotProduct(gradient.forces[i]);
            return result;
        }

        /// <summary>
        /// Inverts all <see cref="Vector3D"/> instances of this gradient.
        /// </summary>
        public void Invert()
        {
            for (int i = 0; i < forces.Length; i++)
                forces[i].Invert();
        }

        /// <summary>
        /// Marks this instance as invalid.
        /// </summary>
        public void Invalidate() {valid_ = false;}

        #endregion

        #region Attributes

        private double norm = 0.0;
        private double inv_norm = 0.0;
        private double rms = 0.0;
        private bool valid_ = false;
        private Vector3D[] forces = new Vector3D[0];
        
        #endregion
    }
}

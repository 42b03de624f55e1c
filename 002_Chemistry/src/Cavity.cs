using System;
using System.ComponentModel;

using Space3D;

namespace Chemistry {

    /// <summary>
    /// A cavity is a spherical structure around a specified center
    /// in the Space3D space. It has two boundaries, an inner and an outer one.
    /// </summary>
    public class Cavity {

        #region Constructors and Destructor

        /// <summary>
        /// Creates a new cavity.
        /// </summary>
        public Cavity() { }

        /// <summary>
        /// The copy constructor.
        /// </summary>
        /// <param name="toCopy">A cavity to copy into the new object. Must be non-null.</param>
        private Cavity(Cavity toCopy) {
            // The center is copied by value, so the clone and the original move independently.
            center.Set(toCopy.center);
            radiusInner = toCopy.radiusInner;
            radiusOuter = toCopy.radiusOuter;
        }

        public Cavity Clone() {
            return new Cavity(this);
        }

        #endregion

        #region Properties and Indexers

        /// <summary>
        /// The center of the cavity.
        /// </summary>
        [Browsable(false)]
        public Vector3D Center {
            get { return center; }
            // The value is copied into the existing center vector.
            set { center.Set(value); } 
        }

        /// <summary>
        /// The radius of the inner boundary surface of the cavity.
        /// </summary>
        [Browsable(false)]
        public double RadiusInner {
            get { return radiusInner; }
        }

        /// <summary>
        /// The radius of the outer boundary surface of the cavity.
        /// </summary>
        [Browsable(false)]
        public double RadiusOuter {
            get { return radiusOuter; }
        }

        /// <summary>
        /// It sets the boundary radii of the cavity.
        /// </summary>
        /// <param name="inner">A radius of the inner surface of the cavity. Must be greater than 0.</param>
        /// <param name="outer">A radius of the outer surface of the cavity. Must be greater than the inner radius.</param>
        public void SetRadii(double inner, double outer) {
            // Both radii are checked before either is stored, so a rejected call leaves the
            // previous radii unchanged. Until SetRadii succeeds, both radii stay 0.
            if (inner <= 0) throw new ArgumentOutOfRangeException("inner", "The inner radius of a cavity must satisfy condition: rInner > 0");
            if (outer <= 0) throw new ArgumentOutOfRangeException("outer", "The outer radius of a cavity must satisfy condition: rOuter > 0");
            // The inner radius must be strictly smaller than the outer one, so a zero-thickness
            // shell is not allowed.
            if (inner >= outer) throw new ArgumentException("The radii of a cavity must satisfy condition: rInner < rOuter");
            radiusInner = inner;
            radiusOuter = outer;
        }

        #endregion

        #region Fields

        Vector3D center = new Vector3D();
        double radiusInner = 0;
        double radiusOuter = 0;

        #endregion
    }
}

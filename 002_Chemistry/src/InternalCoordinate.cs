#region Using Directives

using System.Windows;

#endregion

namespace Chemistry
{
    /// <summary>
    /// The internal coordinate class.
    /// </summary>
    public abstract class InternalCoordinate : ICoordinate
    {
        #region Fields

        /// <summary>
        /// No description available.
        /// </summary>
        private bool isDeterministic = false;

        /// <summary>
        /// No description available.
        /// </summary>
        private double _value = 0.0;

        #endregion

        #region Constructors and Destructor

        /// <summary>
        /// Initializes a new instance of this class. The
        /// <see cref="InternalCoordinate"/> class.
        /// </summary>
        protected InternalCoordinate()
            : base()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether this coordinate is deterministic.
        /// </summary>
        public bool IsDeterministic
        {
            get
            {
                return this.isDeterministic;
            }

            set
            {
                // Only stored and returned; nothing in this class reads the flag when calculating.
                this.isDeterministic = value;
            }
        }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        public double Value
        {
            get
            {
                // Returns the last cached value, which is 0.0 until Recalculate or the setter is
                // first called.
                return this._value;
            }

            set
            {
                // Assigning here bypasses Calculate, so the stored value need not match the
                // geometry until the next Recalculate.
                this._value = value;
            }
        }

        #endregion

        #region Methods and Functions

        /// <summary>
        /// The calculate.
        /// </summary>
        protected abstract double Calculate();

        #endregion

        #region ICoordinate Members

        /// <summary>
        /// The recalculate.
        /// </summary>
        public void Recalculate()
        {
            // Value is only a cached result, refreshed solely here; the Value setter can overwrite
            // it, and it stays stale after atoms move until this runs again.
            this._value = this.Calculate();
        }

        #endregion
    }
}

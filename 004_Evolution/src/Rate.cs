/*
 * Base for rates: subclasses supply Value, and IsValidRate is the range check that ConstantRate
 * applies to Constant.
 */
namespace Evolution
{
    /// <summary>
    /// The base class for rates.
    /// </summary>
    public abstract class Rate : EvolutionProperty
    {
        protected Rate()
        {
        }

        protected Rate(Rate toCopy) 
            : base(toCopy)
        {
        }

        /// <summary>
        /// Both bounds are inclusive, so 0.0 and 1.0 pass, while NaN fails both comparisons.
        /// </summary>
        public static bool IsValidRate(double value)
        {
            if (value >= 0.0 && value <= 1.0) return true;
            return false;
        }
        
        public abstract double Value {get;}
    }
}

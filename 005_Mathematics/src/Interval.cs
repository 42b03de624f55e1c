using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Mathematics
{
    /// <summary>
    /// Represents the mathematical concept of an interval I[], a set of values between a lower and upper limit. I[] contains a pair of lower and upper
    /// values a and b of type double, where a and b are the lower or upper limit than can be defined as a = lim x-&gt;0^+ I[inf] and b = lim x-&gt;0^+ I[sup].
    /// The set includes all possible values I[x] between a and b (jacent values are separated by infinitely small distances x) with a ≤ x ≤ b.
    /// Although, the concept of intervals is basically founded on continous functions without discontinuities, empirical applications of intervals
    /// are used with float or double types. Those type of intervals are used to compute boundary values that can be less but not smaller than the
    /// mathematical limits lim x-&gt;0^+ I[inf] and lim x+-0^+ I[sup].
    /// </summary>
    /// <remarks>
    /// Mathematical Notation of Intervals:
    /// I[] = <c>(</c> a, b ] with a &lt; x ≤ b denotes a left-open interval
    /// I[] = [ a, b <c>)</c> with a ≤ x &lt; b denotes a right-open interval
    /// I[] = <c>(</c> a, b <c>)</c> with a &lt; x &lt; b denotes an open interval
    /// I[] = [ a, b ] with a ≤ x ≤ b denotes a closed interval
    /// </remarks>
    public class Interval
    {
        /// <summary>
        /// Gets the lower limit of the interval.
        /// </summary>
        private double lower = 0;

        /// <summary>
        /// Gets the upper limit of the interval
        /// </summary>
        private double upper = 0;

        /// <summary>
        /// Initializes a new <see cref="Interval"/> instance.
        /// </summary>
        /// <param name="lower">The lower limit.</param>
        /// <param name="upper">The upper limit, which must be higher than or equal to the lower limit.</param>
        /// <exception cref="ArgumentException">
        /// Thrown when <paramref name="lower"/> is not lower than or equal to <paramref name="upper"/>.
        /// </exception>
        public Interval(double lower, double upper)
        {
            // Written as a negated test so that NaN in either limit is also rejected, since every
            // comparison with NaN is false. Equal limits are allowed and give a zero-length
            // interval.
            if (!(lower <= upper)) throw new ArgumentException("The boundaries of an interval must satisfy condition: lower ≤ upper");

            this.lower = lower;
            this.upper = upper;
        }

        /// <summary>
        /// Initialies a new <see cref="Interval"/> instance using an existing one.
        /// </summary>
        /// <param name="toCopy">The <see cref="Interval"/> instance to be copied.</param>
        /// <exception cref="ArgumentNullException">
        /// Thrown when <paramref name="toCopy"/> is <c>null</c>.
        /// </exception>
        protected Interval(Interval toCopy)
        {
            if (toCopy == null) throw new ArgumentNullException("toCopy");

            // Copies the fields without repeating the constructor's limit check.
            lower = toCopy.lower;
            upper = toCopy.upper;
        }

        /// <summary>
        /// Gets the lower limit of the interval that is not infinitely small.
        /// </summary>
        public double Lower
        {
            get { return lower; }
        }

        /// <summary>
        /// Gets the upper limit of the interval that is not infinitely high.
        /// </summary>
        public double Upper
        {
            get { return upper; }
        }

        /// <summary>
        /// Gets the length of the interval, which is defined as upper limit - lower limit.
        /// </summary>
        public double Length
        {
            // Never negative while lower ≤ upper holds; the shift methods move both limits
            // together, so [1, 4] keeps length 3 after Increment(2), up to rounding.
            get { return upper - lower; }
        }

        /// <summary>
        /// Always returns a plain Interval built by the copy constructor, also when called on a
        /// derived type.
        /// </summary>
        public Interval Clone()
        {
            return new Interval(this);
        }

        public bool Intersects(Interval other)
        {
            if (other == null) throw new ArgumentNullException("other");
            // Touching limits do not count: JoinsLower and JoinsUpper, like IsBefore, IsAfter and
            // Undefined, return false, e.g. [0, 1] and [1, 2] do not intersect.
            switch (GetRelation(other))
            {
                case IntervalRelation.IsEqual:
                case IntervalRelation.IsWithin:
                case IntervalRelation.IsSuperimposed:
                case IntervalRelation.OverlappsLower:
                case IntervalRelation.OverlappsUpper:
                case IntervalRelation.StartsAtLower:
                case IntervalRelation.EndsAtUpper:
                    return true;

                default: return false;
            }
        }

        public virtual void Increment()
        {
            throw new NotImplementedException("Interval.Increment");
        }

        public virtual void Decrement()
        {
            throw new NotImplementedException("Interval.Decrement");
        }

        /// <summary>
        /// Increments the interval by a <paramref name="value"/> into the direction of its limits.
        /// </summary>
        /// <param name="value">A positive numeric value.</param>
        public void Increment(double value)
        {
            // Only non-negative amounts are accepted; the direction comes from choosing Increment
            // or Decrement. Both limits move by the same amount, e.g. [1, 3] incremented by 2
            // becomes [3, 5].
            if (value < 0) throw new ArgumentOutOfRangeException("value", "The shifting increment dx must satisfy condition: dx ≥ 0");

            lower += value;
            upper += value;
        }

        /// <summary>
        /// Decrements the interval by a <paramref name="value"/> into the direction of its limits.
        /// </summary>
        /// <param name="value">A positive numeric value.</param>
        public void Decrement(double value)
        {
            // Same rule as Increment: [3, 5] decremented by 2 becomes [1, 3].
            if (value < 0) throw new ArgumentOutOfRangeException("value", "The shifting decrement dx must satisfy condition: dx ≥ 0");

            lower -= value;
            upper -= value;
        }

        /// <summary>
        /// Subdivides the interval into a specified count of subintervals.
        /// </summary>
        /// <param name="subIntervals">The count of subintervals.</param>
        /// <returns>An array of <see cref="Interval"/>s.</returns>
        /// <remarks>
        /// The subdivision of an interval I[], whose length is the difference upper limit - lower limit, reduces the length of the
        /// subintervals' length to length ÷ subintervals.
        /// </remarks>
        public Interval[] Subdivide(int subIntervals)
        {
            if (subIntervals < 1) throw new ArgumentOutOfRangeException("subIntervals", "The number of subintervals must satisfy condition: s ≥ 1");

            Interval[] result = new Interval[subIntervals];
            // Example: [0, 10] split into 4 gives subLength 2.5 and the parts [0, 2.5], [2.5, 5],
            // [5, 7.5], [7.5, 10]. A zero-length interval yields that many zero-length parts.
            double subLength = Length / subIntervals;

            for (int i = 0; i < subIntervals; i++)
            {
                // Each start is computed from the original lower limit, not from the previous
                // part's end, so rounding does not build up; the last upper limit can still differ
                // slightly from this.upper. The local lower hides the field, hence this.lower.
                double lower = this.lower + i * subLength;
                double upper = lower + subLength;
                result[i] = new Interval(lower, upper);
            }

            return result;
        }

        /// <summary>
        /// Subdivides the interval into subintervals of equal length.
        /// </summary>
        /// <param name="subIntervalLength">The length of each equivalent but not necessarily continous subinterval.</param>
        /// <returns>An array of <see cref="Interval"/>s with the mentioned length or less (last element).</returns>
        public Interval[] Subdivide(double subIntervalLength)
        {
            // A length of zero always yields an empty array, because the first candidate's upper
            // limit equals its lower limit and relates as JoinsLower. A zero-length host also
            // yields an empty array.
            if (subIntervalLength < 0) throw new ArgumentOutOfRangeException("subIntervalLength", "A length must satisfy condition: l ≥ 0");

            List<Interval> subIntervals = new List<Interval>();
            // Candidates move by repeated addition, so rounding builds up with each step, unlike
            // the count overload.
            Interval temp = Interval.FromStartAndLength(lower, subIntervalLength);
            bool subIntervalIsAvailable = true;

            while (subIntervalIsAvailable)
            {
                // The candidate is A and the host is B, so relations read from the candidate's
                // side. Example: [0, 10] with length 4 gives [0, 4], [4, 8] and a clipped [8, 10];
                // with length 5 the loop ends after [5, 10], when the next candidate [10, 15]
                // joins the upper limit.
                IntervalRelation relation = GetRelation(temp, this);
                switch (relation)
                { /* The subinterval fits into the host interval */
                    case IntervalRelation.StartsAtLower:
                    case IntervalRelation.IsWithin:
                    case IntervalRelation.IsEqual:
                    case IntervalRelation.EndsAtUpper:
                        // A copy is stored because temp is shifted right afterwards; storing temp
                        // itself would leave every entry pointing at the same, last-shifted
                        // object.
                        subIntervals.Add(temp.Clone());
                        temp.Increment(subIntervalLength);
                        break;

                    /* This interval overlapps the interval's upper bound, which means
                     * that the upper bound shall define the subinterval's end limit. The
                     * last subinterval has a length that is lower than the defined length.
                     * This should not be a critical issue..
                     */
                    case IntervalRelation.OverlappsUpper:
                        // Clipped to the host's upper limit. This case also covers a first
                        // candidate longer than the whole interval, e.g. [0, 10] with length 15
                        // gives the single part [0, 10].
                        Interval lastInterval = new Interval(temp.lower, this.upper);
                        subIntervals.Add(lastInterval);
                        subIntervalIsAvailable = false;
                        break;

                    default:
                        subIntervalIsAvailable = false;
                        break;
                }
            }

            return subIntervals.ToArray();
        }

        /// <summary>
        /// Creates an <see cref="Interval"/> instance from the specified starting point and length.
        /// </summary>
        /// <param name="lower">The start of the interval.</param>
        /// <param name="length">The length of the interval which must be null or positive.</param>
        /// <returns>A new <see cref="Interval"/> instance.</returns>
        public static Interval FromStartAndLength(double lower, double length)
        {
            // NaN passes this test but is then rejected by the constructor, because lower + NaN
            // fails its lower ≤ upper check.
            if (length < 0) throw new ArgumentOutOfRangeException("length", "A length must satisfy condition: l ≥ 0");

            return new Interval(lower, lower + length);
        }

        public IntervalRelation GetRelation(Interval other)
        {
            if (other == null) throw new ArgumentNullException("other");
            return GetRelation(this, other);
        }

        /// <summary>
        /// Compares two unlimited values x and y with -inf ≤ x ≤ +inf and -inf ≤ y ≤ +inf.
        /// </summary>
        /// <param name="x">An unlimited double with -inf ≤ x ≤ +inf.</param>
        /// <param name="y">An unlimited double with -inf ≤ y ≤ +inf.</param>
        /// <returns>
        /// -1 if x &lt; y, 0 if x = y, +1 if x &gt; y.
        /// </returns>
        public static int Compare(double x, double y)
        {
            // Any NaN operand returns 0, because NaN is neither less nor greater than any value,
            // so it counts as equal to everything.
            if (x < y) return -1;
            else if (x > y) return +1;
            return 0;
        }

        /// <summary>
        /// Compares two <see cref="Interval"/>s with respect to their limits and determines the relative position of interval B to interval A.
        /// </summary>
        /// <param name="intervalA">An <see cref="Interval"/>.</param>
        /// <param name="intervalB">Another <see cref="Interval"/>.</param>
        /// <returns></returns>
        public static IntervalRelation GetRelation(Interval intervalA, Interval intervalB)
        {
            if (intervalA == null) throw new ArgumentNullException("intervalA");
            if (intervalB == null) throw new ArgumentNullException("intervalB");

            // The tests below depend on their order: after the first two returns A.upper >
            // B.lower holds, and after the next group A.lower < B.upper holds before the
            // containment tests run.
            int cmpUpperToLower = Compare(intervalA.upper, intervalB.lower);
            int cmpLowerToUpper = Compare(intervalA.lower, intervalB.upper);
            int cmpLowerToLower = Compare(intervalA.lower, intervalB.lower);
            int cmpUpperToUpper = Compare(intervalA.upper, intervalB.upper);

            /**** INTERVALS OUTSIDE OF INTERVALB[] ****/

            /* Interval A[] is completely below interval B[]. */
            if (cmpUpperToLower < 0) return IntervalRelation.IsBefore; /* A[x] < B[x] */

            /* Interval A[]'s upper limit is equal to interval B[]'s lower limit. */
            else if (cmpUpperToLower == 0) return IntervalRelation.JoinsLower; /* A.up == B.low */

            /* Interval A[]'s upper limit is higher than interval B[]'s lower limit, while
             * interval A[]'s lower limit is below interval B[]'s lower limit.
             */
            if (cmpUpperToLower > 0 && cmpLowerToLower < 0 && cmpUpperToUpper <= 0) return IntervalRelation.OverlappsLower; /* A.low < B.low */

            /* Interval A[]'s lower limit is lower than interval B[]'s upper limit, while
             * interval A[]'s upper limit is higher than interval B[]'s upper limit.
             */
            if (cmpLowerToUpper < 0 && cmpUpperToUpper > 0 && cmpLowerToLower >= 0) return IntervalRelation.OverlappsUpper; /* A.up > B.up */

            /* Interval A[]'s lower limit is equal to interval B[]'s upper limit. */
            if (cmpLowerToUpper == 0) return IntervalRelation.JoinsUpper; /* A.low == B.up */

            /* Interval A[] is completely above interval B[]. */
            if (cmpLowerToUpper > 0) return IntervalRelation.IsAfter; /* A.low > B.up */

            /**** INTERVALS WHICH FIT INTO INTERVALB[] ****/

            /* Interval A[] starts at the lower limit of interval B[]. */
            if (cmpLowerToLower == 0 && cmpUpperToUpper < 0) return IntervalRelation.StartsAtLower; /* A.low == B.low && A.up < B.up */

            /* Interval A[] is within the definition of interval B[]. */
            if (cmpLowerToLower > 0 && cmpUpperToUpper < 0) return IntervalRelation.IsWithin; /* A.low > B.low && A.up < B.up */

            /* Interval A[] is equal to interval B[]. */
            if (cmpLowerToLower == 0 && cmpUpperToUpper == 0) return IntervalRelation.IsEqual; /* A.low == B.low && A.up == B.up */

            /* Interval A[] is superimposed by interval B[]. */
            if (cmpLowerToLower < 0 && cmpUpperToUpper > 0) return IntervalRelation.IsSuperimposed; /* A.low < B.low && A.up > B.up */

            /* Interval A[] ends at the upper limit of interval B[]. */
            if (cmpLowerToLower > 0 && cmpUpperToUpper == 0) return IntervalRelation.EndsAtUpper; /* A.low > B.low && A.up == B.up */

            // Debug.Fail stops only in builds with DEBUG defined; otherwise Undefined is returned,
            // which Intersects treats as no intersection.
            Debug.Fail("Interval: GetRelation: The relative position of the intervals A[] and B[] could not be determined!");
            return IntervalRelation.Undefined;
        }

        /// <summary>
        /// Checks if this instance is definied within the boundaries of another interval.
        /// </summary>
        /// <param name="other">Another <see cref="Interval"/> that represents the boundaries.</param>
        /// <returns>
        /// <c>true</c> if this instance's limits are within the boundaries of <paramref name="other"/>, otherwise
        /// <c>false</c>.
        /// </returns>
        public bool IsWithin(Interval other)
        {
            if (other == null) throw new ArgumentNullException("other");
            // Only strict containment counts: sharing either limit with other, or equalling it,
            // returns false, e.g. [0, 2] is not within [0, 5].
            return GetRelation(this, other) == IntervalRelation.IsWithin;
        }

        /// <summary>
        /// Gets a <see cref="String"/> representation of this interval.
        /// </summary>
        /// <returns>A <see cref="String"/>.</returns>
        public override string ToString()
        {
            // F2 rounds to two decimals and uses the current culture, so [1.5, 2] prints as
            // [1.50,2.00], or as [1,50,2,00] where the decimal separator is a comma.
            return "[" + lower.ToString("F2") + "," + upper.ToString("F2") + "]";
        }
    }
}

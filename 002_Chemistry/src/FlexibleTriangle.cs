/*
 * Models a triangle whose three sides each have a length range and a parameter in [0, 1], and
 * turns those parameters into side lengths and then into vertex positions in the XY plane.
 * InternalToCartesian runs the two steps in order. RecalculateSideLengths maps the parameters to
 * lengths through the generalized coordinates q1, q2 and q3 and checks the results against the
 * bounds. RecalculatePoints then places the vertices: in a standard frame with A at the origin and
 * B on the x-axis, or, for non-Base triangles, by keeping A and B where they are and placing only
 * C. Callers change a parameter through SetParameter, and the new lengths and positions appear
 * only after a recomputation, started either by its flag or by calling InternalToCartesian. Two
 * static methods sample grids of generalized coordinates or side lengths and collect every
 * accepted combination as points of a Function3D, and further private methods compute side lengths
 * with the same structure but bound q2 and q3 in other ways.
 */
using System;
using System.Diagnostics;
using Space3D;
using Mathematics;

namespace Chemistry
{
    /// <summary>
    /// Represents a flexible triangle within the field of Sphere Packing Problem
    /// </summary>
    public class FlexibleTriangle : Skeleton3D<Space3D.Point3D>
    {
        #region Fields
        /// <summary>
        /// Tolerance for side lengths: CheckBoundaryConditions lets a computed side lie outside its
        /// [min, max] interval by up to this amount before throwing, which absorbs rounding from
        /// the q2 and q3 arithmetic.
        /// </summary>
        private const double LengthNull = 1E-06;
        /// <summary>
        /// Tolerance used by CalculatePointC: a slightly negative squared height within this margin
        /// is treated as zero, and with c = 0 the sides a and b count as equal within it.
        /// </summary>
        private const double ValueNull = 1E-06;

        /// <summary>
        /// Base triangles put A at the origin and B on the x-axis and derive c from their own
        /// bounds; any other type takes c from the current distance between A and B and moves only
        /// C.
        /// </summary>
        private FlexibleTriangleType flexibleTriangleType = FlexibleTriangleType.Base;
        /// <summary>
        /// Index 0 holds side a, 1 holds b and 2 holds c, as read by the a, b and c properties;
        /// CalculatePointC treats a as segment BC, b as AC and c as AB.
        /// </summary>
        private FlexibleTriangleSide[] flexibleTriangleSides = new FlexibleTriangleSide[]
        {
            new FlexibleTriangleSide(),
            new FlexibleTriangleSide(),
            new FlexibleTriangleSide()
        };

        /// <summary>
        /// Generalized coordinates written by the side-length recalculation; q1 holds the length of
        /// c. When both a and b are flexible, q2 is the share of c given to a and q3 the extra
        /// length added to both, so a = q1*q2 + q3 and b = q1*(1 - q2) + q3; in the other branches
        /// q2 and q3 just hold the lengths of a and b.
        /// </summary>
        private double q1 = 0.0;
        private double q2 = 0.0;
        private double q3 = 0.0;

        #endregion

        #region Class constructors & destructors

        /// <summary>
        /// Constructs a default triangle with all its sides being flexible and containing no right angles and obtuse angles
        /// </summary>
        public FlexibleTriangle()
        {
            // A, B and C read the points back by position, so adding them in this order makes the
            // first point A, the second B and the third C.
            this.Add(new Point3D(1));
            this.Add(new Point3D(2));
            this.Add(new Point3D(3));
            
            // Connects the vertices pairwise so the skeleton forms the closed outline 1-2, 2-3,
            // 3-1.
            this.Connect(1, 2);
            this.Connect(2, 3);
            this.Connect(3, 1);

            // c ranges over [0, 1] and a and b over [0, 2]; these also meet the rule the other
            // constructors enforce, that each maximum is at most the sum of the other two (1 ≤ 4,
            // 2 ≤ 3).
            this.c.IsFlexible = true;
            this.c.MinSideLength = 0.0;
            this.c.MaxSideLength = 1.0;
            // A flexible side starts at parameter 0.5, the middle of whatever range the
            // recalculation derives for it; the parameter of a fixed side is never read, so 0.0
            // there has no effect.
            this.c.Parameter = (c.IsFlexible) ? 0.5 : 0.0;

            this.a.IsFlexible = true;
            this.a.MinSideLength = 0.0;
            this.a.MaxSideLength = 2.0;
            this.a.Parameter = (a.IsFlexible) ? 0.5 : 0.0;

            this.b.IsFlexible = true;
            this.b.MinSideLength = 0.0;
            this.b.MaxSideLength = 2.0;
            this.b.Parameter = (b.IsFlexible) ? 0.5 : 0.0;

            // Base makes RecalculatePoints reset A and B, so this triangle is always laid out in
            // the standard frame.
            this.flexibleTriangleType = FlexibleTriangleType.Base;

            // Must run after all three sides are configured. With these defaults it gives c = 0.5,
            // a = b = 1.125 and vertices A = (0, 0, 0), B = (0.5, 0, 0) and C ≈ (0.25, 1.097, 0).
            this.InternalToCartesian();
        }

        /// <summary>
        /// Constructs a triangle with the specified boundaries for the lengths of its sides
        /// </summary>
        /// <param name="cMin">Minimum side length for triangle side c</param>
        /// <param name="cMax">Maximum side length for triangle side c</param>
        /// <param name="aMin">Minimum side length for triangle side a</param>
        /// <param name="aMax">Maximum side length for triangle side a</param>
        /// <param name="bMin">Minimum side length for triangle side b</param>
        /// <param name="bMax">Maximum side length for triangle side b</param>
        public FlexibleTriangle(double cMin, double cMax, double aMin, double aMax, double bMin, double bMax)
        {
            // Every bound must be non-negative; the first negative one found, in the order cMin,
            // cMax, aMin, aMax, bMin, bMax, is named in the ArgumentOutOfRangeException.
            if (cMin < 0.0) throw new ArgumentOutOfRangeException("cMin",
                "The minimum length of triangle side c must satisfy condition: cMin ≥ 0");

            if (cMax < 0.0) throw new ArgumentOutOfRangeException("cMax",
                 "The maximum length of triangle side c must satisfy condition: cMax ≥ 0");

            if (aMin < 0.0) throw new ArgumentOutOfRangeException("aMin",
                "The minimum length of triangle side a must satisfy condition: aMin ≥ 0");

            if (aMax < 0.0) throw new ArgumentOutOfRangeException("aMax",
                "The maximum length of triangle side a must satisfy condition: aMax ≥ 0");

            if (bMin < 0.0) throw new ArgumentOutOfRangeException("bMin",
                "The minimum length of triangle side b must satisfy condition: bMin ≥ 0");

            if (bMax < 0.0) throw new ArgumentOutOfRangeException("bMax",
                "The maximum length of triangle side b must satisfy condition: bMax ≥ 0");


            // A side may be fixed (min equal to max, which makes IsFlexible false below), but its
            // range may not be inverted.
            if (cMax < cMin) throw new ArgumentException(
                "The boundaries for triangle side c must satisfy condition: cMin ≤ cMax");

            if (aMax < aMin) throw new ArgumentException(
                "The boundaries for triangle side a must satisfy condition: aMin ≤ aMax");
            
            if (bMax < bMin) throw new ArgumentException(
                "The boundaries for triangle side b must satisfy condition: bMin ≤ bMax");


            // Each upper limit may not exceed the sum of the other two, otherwise even the longest
            // allowed sides could not close a triangle around it. For example cMax = 5 with aMax =
            // bMax = 2 is rejected because 5 > 4. Lower limits take no part in these comparisons.
            if (cMax > aMax + bMax) throw new ArgumentOutOfRangeException("cMax",
               "The specified value for the upper limit cMax violates condition: cMax <= aMax + bMax");

            if (aMax > bMax + cMax) throw new ArgumentOutOfRangeException("aMax",
               "The specified value for the upper limit aMax violates condition: aMax <= bMax + cMax");

            if (bMax > aMax + cMax) throw new ArgumentOutOfRangeException("bMax",
               "The specified value for the upper limit bMax violates condition: bMax <= aMax + cMax");


            // Same vertex layout and edge cycle as the parameterless constructor, so A, B and C
            // again map to positions 0, 1 and 2.
            this.Add(new Point3D(1));
            this.Add(new Point3D(2));
            this.Add(new Point3D(3));

            this.Connect(1, 2);
            this.Connect(2, 3);
            this.Connect(3, 1);

            // A side is flexible only when its range has positive width; for a fixed side the
            // recalculation uses MinSideLength, which then equals MaxSideLength.
            this.c.IsFlexible = (cMax > cMin);
            this.c.MinSideLength = cMin;
            this.c.MaxSideLength = cMax;
            this.c.Parameter = (c.IsFlexible) ? 0.5 : 0.0;

            this.a.IsFlexible = (aMax > aMin);
            this.a.MinSideLength = aMin;
            this.a.MaxSideLength = aMax;
            this.a.Parameter = (a.IsFlexible) ? 0.5 : 0.0;

            this.b.IsFlexible = (bMax > bMin);
            this.b.MinSideLength = bMin;
            this.b.MaxSideLength = bMax;
            this.b.Parameter = (b.IsFlexible) ? 0.5 : 0.0;

            this.flexibleTriangleType = FlexibleTriangleType.Base;

            // Computes side lengths and vertices immediately, so a new triangle is consistent from
            // the start; bounds that admit no valid shape surface here as an exception from the
            // recalculation.
            InternalToCartesian();
        }

        /// <summary>
        /// Builds a triangle on the supplied vertices instead of new ones, with the same bound
        /// checks as the public constructor. For a Base type InternalToCartesian moves A and B into
        /// the standard frame; for any other type A and B keep their positions, c is re-measured
        /// from them on every recalculation, and the recalculation asserts that c is not flexible,
        /// so such callers give cMin equal to cMax.
        /// </summary>
        internal FlexibleTriangle(Point3D pointA, Point3D pointB, Point3D pointC,
            double cMin, double cMax, double aMin, double aMax, double bMin, double bMax, 
            FlexibleTriangleType flexibleTriangleType)
        {
            if (cMin < 0.0) throw new ArgumentOutOfRangeException("cMin",
                "The minimum length of triangle side c must satisfy condition: cMin ≥ 0");

            if (cMax < 0.0) throw new ArgumentOutOfRangeException("cMax",
                 "The maximum length of triangle side c must satisfy condition: cMax ≥ 0");

            if (aMin < 0.0) throw new ArgumentOutOfRangeException("aMin",
                "The minimum length of triangle side a must satisfy condition: aMin ≥ 0");

            if (aMax < 0.0) throw new ArgumentOutOfRangeException("aMax",
                "The maximum length of triangle side a must satisfy condition: aMax ≥ 0");

            if (bMin < 0.0) throw new ArgumentOutOfRangeException("bMin",
                "The minimum length of triangle side b must satisfy condition: bMin ≥ 0");

            if (bMax < 0.0) throw new ArgumentOutOfRangeException("bMax",
                "The maximum length of triangle side b must satisfy condition: bMax ≥ 0");


            if (cMax < cMin) throw new ArgumentException(
                "The boundaries for triangle side c must satisfy condition: cMin ≤ cMax");

            if (aMax < aMin) throw new ArgumentException(
                "The boundaries for triangle side a must satisfy condition: aMin ≤ aMax");

            if (bMax < bMin) throw new ArgumentException(
                "The boundaries for triangle side b must satisfy condition: bMin ≤ bMax");


            if (cMax > aMax + bMax) throw new ArgumentOutOfRangeException("cMax",
               "The specified value for the upper limit cMax violates condition: cMax <= aMax + bMax");

            if (aMax > bMax + cMax) throw new ArgumentOutOfRangeException("aMax",
               "The specified value for the upper limit aMax violates condition: aMax <= bMax + cMax");

            if (bMax > aMax + cMax) throw new ArgumentOutOfRangeException("bMax",
               "The specified value for the upper limit bMax violates condition: bMax <= aMax + cMax");


            // Order matters: pointA becomes A at position 0, pointB becomes B and pointC becomes
            // C.
            this.Add(pointA);
            this.Add(pointB);
            this.Add(pointC);

            this.c.IsFlexible = (cMax > cMin);
            this.c.MinSideLength = cMin;
            this.c.MaxSideLength = cMax;
            this.c.Parameter = (c.IsFlexible) ? 0.5 : 0.0;

            this.a.IsFlexible = (aMax > aMin);
            this.a.MinSideLength = aMin;
            this.a.MaxSideLength = aMax;
            this.a.Parameter = (a.IsFlexible) ? 0.5 : 0.0;

            this.b.IsFlexible = (bMax > bMin);
            this.b.MinSideLength = bMin;
            this.b.MaxSideLength = bMax;
            this.b.Parameter = (b.IsFlexible) ? 0.5 : 0.0;

            // Set before InternalToCartesian because the type decides how c and the vertices are
            // derived.
            this.flexibleTriangleType = flexibleTriangleType;

            InternalToCartesian();
        }
        #endregion 

        #region Class properties

        /// <summary>
        /// Vertices by the position they were added in; every constructor adds exactly three points
        /// before any of these are read.
        /// </summary>
        private Point3D A
        {
            get { return this.GetPoint(0); }
        }

        private Point3D B
        {
            get { return this.GetPoint(1); }
        }

        private Point3D C
        {
            get { return this.GetPoint(2); }
        }

        /// <summary>
        /// Sides follow the usual naming: a lies opposite A (segment BC), b opposite B (AC) and c
        /// opposite C (AB).
        /// </summary>
        private FlexibleTriangleSide a
        {
            get { return flexibleTriangleSides[0]; }
        }

        private FlexibleTriangleSide b
        {
            get { return flexibleTriangleSides[1]; }
        }

        private FlexibleTriangleSide c
        {
            get { return flexibleTriangleSides[2]; }
        }

        #endregion

        #region Class methods

        /// <summary>
        /// Throws a plain System.Exception naming the first side, in the order c, a, b, whose
        /// computed length lies outside its [min, max] interval. With strictEvaluation false the
        /// tolerant branch applies: with aMax = 2, a length of 2.0000005 passes while 2.00001
        /// throws.
        /// </summary>
        private void CheckBoundaryConditions()
        {
            // Numerical stability evaluation
            bool strictEvaluation = false;

            // The strict branch compares without any margin; it runs only if the flag above is set
            // to true.
            if (strictEvaluation)
            {
                // No fault tolerance in boundary values is allowed

                if (!(c.SideLength >= c.MinSideLength) || !(c.SideLength <= c.MaxSideLength))
                    throw new System.Exception(
                        "FlexibleTriangle.CheckBoundaryConditions: " +
                        "The length of triangle side c violates boundary condition: c ϵ [cMin, cMax]");

                if (!(a.SideLength >= a.MinSideLength) || !(a.SideLength <= a.MaxSideLength))
                    throw new System.Exception(
                        "FlexibleTriangle.CheckBoundaryConditions: " +
                        "The length of triangle side a violates boundary condition: a ϵ [aMin, aMax]");

                if (!(b.SideLength >= b.MinSideLength) || !(b.SideLength <= b.MaxSideLength))
                    throw new System.Exception(
                        "FlexibleTriangle.CheckBoundaryConditions: " +
                        "The length of triangle side b violates boundary condition: b ϵ [bMin, bMax]");
            }
            else
            {
                double delta = LengthNull;

                // Adding delta to the length lowers the effective minimum and subtracting it
                // raises the effective maximum, so the accepted interval is [min - delta, max +
                // delta].
                if (!(c.SideLength + delta >= c.MinSideLength) || !(c.SideLength - delta <= c.MaxSideLength))
                    throw new System.Exception(
                        "FlexibleTriangle.CheckBoundaryConditions: " +
                        "The length of triangle side c violates boundary condition: c ϵ [cMin, cMax]");

                if (!(a.SideLength + delta >= a.MinSideLength) || !(a.SideLength - delta <= a.MaxSideLength))
                    throw new System.Exception(
                        "FlexibleTriangle.CheckBoundaryConditions: " +
                        "The length of triangle side a violates boundary condition: a ϵ [aMin, aMax]");

                if (!(b.SideLength + delta >= b.MinSideLength) || !(b.SideLength - delta <= b.MaxSideLength))
                    throw new System.Exception(
                        "FlexibleTriangle.CheckBoundaryConditions: " +
                        "The length of triangle side b violates boundary condition: b ϵ [bMin, bMax]");
            }
        }

        /// <summary>
        /// Reports whether the side's range has positive width, as decided in the constructor; any
        /// value other than a, b or c reaches the default branch and throws.
        /// </summary>
        public bool IsFlexible(TriangleSide triangleSide)
        {
            switch (triangleSide)
            {
                case TriangleSide.a:
                    return this.a.IsFlexible;

                case TriangleSide.b:
                    return this.b.IsFlexible;

                case TriangleSide.c:
                    return this.c.IsFlexible;

                default:
                    throw new ArgumentException("triangleSide",
                        "Cannot check the specified triangle side for being flexible: " + triangleSide.ToString());
            }
        }

        /// <summary>
        /// Returns the stored parameter in [0, 1], not a length. For a it selects q2 and for b it
        /// selects q3 within the ranges the recalculation derives, or the length directly when only
        /// one of them is flexible; for c it places the length between cMin and cMax on a Base
        /// triangle.
        /// </summary>
        public double GetParameter(TriangleSide triangleSide)
        {
            switch (triangleSide)
            {
                case TriangleSide.a:
                    return this.a.Parameter;

                case TriangleSide.b:
                    return this.b.Parameter;

                case TriangleSide.c:
                    return this.c.Parameter;

                default:
                    throw new ArgumentException("triangleSide",
                        "Cannot provide a generalized geometric parameter for the specified triangle side: " +
                        triangleSide.ToString());
            }
        }

        /// <summary>
        /// The range check runs before the switch, so an out-of-range value throws without touching
        /// any side. With updateCartesians false only the parameter is stored: side lengths and
        /// vertices keep their old values until InternalToCartesian runs, so several parameters can
        /// be changed before a single recomputation.
        /// </summary>
        public void SetParameter(TriangleSide triangleSide, double value, bool updateCartesians)
        {
            if (value < 0.0 || value > 1.0) throw new ArgumentOutOfRangeException("value",
                "A generalized geometric parameter must satisfy condition: t ϵ [0, 1]");

            switch (triangleSide)
            {
                case TriangleSide.a:
                    a.Parameter = value;
                    break;

                case TriangleSide.b:
                    b.Parameter = value;
                    break;

                case TriangleSide.c:
                    c.Parameter = value;
                    break;

                default:
                    throw new ArgumentException("triangleSide",
                        "Cannot apply a generalized geometric parameter for the specified triangle side: " +
                        triangleSide.ToString());
            }

            // The recomputation can throw when the new parameter leads to an empty range or an
            // out-of-bounds side; the parameter has already been stored by then and stays set.
            if (updateCartesians) InternalToCartesian();
        }

        /// <summary>
        /// Returns the length from the last recalculation, so after SetParameter with
        /// updateCartesians false it still reflects the previous parameters.
        /// </summary>
        public double GetSideLength(TriangleSide triangleSide)
        {
            switch (triangleSide)
            {
                case TriangleSide.a:
                    return this.a.SideLength;

                case TriangleSide.b:
                    return this.b.SideLength;

                case TriangleSide.c:
                    return this.c.SideLength;

                default:
                    throw new ArgumentException("triangleSide",
                        "Cannot provide a length for the specified triangle side: " +
                        triangleSide.ToString());
            }
        }

        /// <summary>
        /// Calculates cartesian coordinates of the triangle vertices from the triangle generalized coordinates
        /// </summary>
        public void InternalToCartesian()
        {
            // Side lengths come first because RecalculatePoints reads them; for a non-Base
            // triangle the side-length step also measures c from the current A and B, so those
            // must already be positioned.
            this.RecalculateSideLengths();
            this.RecalculatePoints();
        }

        /// <summary>
        /// Calculates Cartesian coordinates for the triangle point C from the triangle side lengths, assuming that 
        /// triangle vertex A is at (0, 0) and triangle vertex B is at (c, 0) 
        /// </summary>
        public static Vector3D CalculatePointC(double a, double b, double c)
        {
            // These assertions act only in debug builds; the formulas below assume non-negative
            // lengths.
            Debug.Assert(a >= 0.0, "FlexibleTriangle.CalcPointC: The length of triangle side a must satisfy condition: a ≥ 0");
            Debug.Assert(b >= 0.0, "FlexibleTriangle.CalcPointC: The length of triangle side b must satisfy condition: b ≥ 0");
            Debug.Assert(c >= 0.0, "FlexibleTriangle.CalcPointC: The length of triangle side c must satisfy condition: c ≥ 0");

            double x, y;

            if (c > 0.0)
            {
                // From |AC| = b and |BC| = a, with A at the origin and B at (c, 0): x² + y² = b²
                // and (x - c)² + y² = a²; subtracting gives x = (b² - a² + c²) / (2c). For a = b =
                // 1.125 and c = 0.5 this yields x = 0.25.
                x = (b * b - a * a + c * c) / (2.0 * c);
                // y holds the squared height b² - x² until the square root below; it turns
                // negative when a, b and c cannot form a triangle, e.g. a = b = 1 and c = 3 give x
                // = 1.5 and y = 1 - 2.25 = -1.25.
                y = b * b - x * x;

                // With this flag true, a negative squared height would yield a point with a
                // negated y coordinate instead of an error; as set, the else branch applies.
                bool allowNegativeValue = false;
                if (allowNegativeValue)
                {
                    double factor = 1.0;
                    if (y < 0.0) { factor = -1.0; y = Math.Abs(y); }
                    y = factor * Math.Sqrt(y);
                }
                else
                {
                    // Small negative values make C lie on line AB with zero height; larger ones
                    // throw OperationFailedException.
                    if (y < 0)
                    {
                        // In the case of mathematical errors: |y| < ValueNull <=> y ~= 0
                        if (MathExt.IsZero(y, FlexibleTriangle.ValueNull)) y = 0.0;
                        else throw new Base.OperationFailedException(
                                 "Calculated a considerable negative value for y: Cannot apply square root operation",
                                 "FlexibleTriangle.CalcPointC");
                    }

                    // After the square root y ≥ 0, so in this branch C lies on the non-negative y
                    // side of AB in the standard frame.
                    y = Math.Sqrt(y);
                }

                return new Vector3D(x, y, 0.0);
            }
            else
            {
                // With c = 0, A and B coincide, so C can be placed only if a equals b, exactly or
                // within ValueNull; it then goes on the y-axis at distance a from the origin.
                if (a != b && !MathExt.IsEqual(a, b, FlexibleTriangle.ValueNull))
                    throw new Base.OperationFailedException(
                        "In the case of triangle side c = 0 it has to apply a = b", "FlexibleTriangle.CalcPointC");

                x = 0.0;
                y = a;

                return new Vector3D(x, y, 0.0);
            }
        }

        /// <summary>
        /// Calculates cartesian coordinates for point C on the basis of side lengths of the flexible triangle.
        /// </summary>
        private void RecalculatePoints()
        {
            // C is first computed in the standard frame (A at the origin, B at (c, 0)). For Base
            // that frame is applied directly to all three vertices. Otherwise A and B stay put and
            // C is carried over: the vector AB is given the length |AC| = b, rotated about the Z
            // axis by the angle GetInternalAngle reports between the standard-frame C and the x
            // unit vector, and added to A.
            Vector3D pointC = CalculatePointC(this.a.SideLength, this.b.SideLength, this.c.SideLength);

            if (this.flexibleTriangleType == FlexibleTriangleType.Base)
            {
                this.A.Set(0.0, 0.0, 0.0);
                this.B.Set(this.c.SideLength, 0.0, 0.0);
                this.C.Set(pointC);
            }
            else
            {
                double angle = pointC.GetInternalAngle(Vector3D.Ex);
                Vector3D vectorAB = Vector3D.CalcDifference(this.B, this.A);

                // A zero AB vector has no direction to rotate, so C cannot be placed and the call
                // throws.
                if (Vector3D.IsNull(vectorAB))
                    throw new Base.OperationFailedException(
                     "In the case of 'c=0 => A=B' point C of a child triangle is not defined clearly",
                     "FlexibleTriangle.RecalculatePoints");                

                vectorAB.SetLength(pointC.Length);
                vectorAB.Rotate(CartesianAxis3D.Z, angle);

                // Only C is written in this branch; A and B keep the positions they already had.
                this.C.SetToSum(this.A, vectorAB);
            }
        }

        /// <summary>
        /// Recalculates triangle side lengths: c; a; b, on the basis of q1, q2 and q3, and doing this taking into account 
        /// constrains provided by system of flexible triangles (q1 is defined by side length of a parent triangle, and q2, 
        /// q3 are generalized coordinates that parametrize a conformational space of a child flexible triangle).
        /// </summary>
        private void RecalculateSideLengths()
        {
            // DEBUG only switches the trace output; Debug.WriteLine and Debug.Assert compile only
            // when the DEBUG symbol is defined, so release builds neither print nor assert.
            bool DEBUG = true;

            // A Base triangle takes c from its own parameter: c = cMin + t*(cMax - cMin), so
            // bounds [0, 1] with t = 0.5 give 0.5; a fixed c is cMin.
            if (this.flexibleTriangleType == FlexibleTriangleType.Base)
            {
                // triangle side c is flexible
                this.c.SideLength =
                    (this.c.IsFlexible) ?
                    this.c.MinSideLength + this.c.Parameter * (this.c.MaxSideLength - this.c.MinSideLength) :
                    this.c.MinSideLength;
            }
            else
            {
                // In the case of a triangle with a specific flexible triangle type triangle sides need additional 
                // evaluation w.r.t. triangle side c
                Debug.Assert(c.IsFlexible == false, "The triangle side c of a child triangle cannot be flexible");

                // A non-Base triangle measures c from the current A and B, and a zero distance
                // throws, so among triangles of this kind the c = 0 branches below are reached
                // only by Base ones.
                double distanceAB = Vector3D.CalcDistance(this.A, this.B);
                if (!(distanceAB > 0.0))
                    throw new Base.OperationFailedException(
                        "The length of triangle side c provided by the parent triangle violates condition: c > 0", 
                        "FlexibleTriangle.RecalculateSideLengths");
                
                // All three values of c are overwritten, so the c bounds given to the constructor
                // have no lasting effect on a non-Base triangle.
                this.c.MaxSideLength = this.c.MinSideLength = this.c.SideLength = distanceAB;
            }

            // It's essential to recalculate triangle sides in a certain order:
            // a, b & c (start with defining 'c' that is required to evaluate generalized coordinates q2 & q3), 

            if (this.a.IsFlexible && this.b.IsFlexible)
            {
                this.q1 = this.c.SideLength;

                // q1 = c is the denominator of the q2 range formulas, which is why c = 0 is
                // handled in its own branch.
                if (this.c.SideLength > 0.0)
                {
                    #region The case: c > 0
                    double q2Min = 0.0;
                    double q2Max = 0.0;

                    double temp1 = 0.0;
                    double temp2 = 0.0;
                    bool checkMinMax = true;

                    if (checkMinMax)
                    {
                        // The q2 range comes from two views of the bounds. With q3 = 0, a = q1*q2
                        // and b = q1*(1 - q2) give q2 ≥ 1 - bMax/q1 and q2 ≤ aMax/q1. Since a - b
                        // = q1*(2*q2 - 1) for any q3, requiring aMin - bMax ≤ a - b ≤ aMax - bMin
                        // gives q2 ≥ (q1 - bMax + aMin)/(2*q1) and q2 ≤ (q1 - bMin + aMax)/(2*q1).
                        // temp1 and temp2 choose which form each end uses.
                        temp1 = q1 - b.MaxSideLength;
                        temp2 = q1 - a.MaxSideLength;

                        // Example: q1 = 3 with a and b in [1, 2]: temp1 = 1 ≥ aMin = 1, so q2Min =
                        // 1 - 2/3 ≈ 0.33; likewise temp2 = 1 ≥ bMin gives q2Max = 2/3 ≈ 0.67.
                        if (temp1 >= a.MinSideLength) q2Min = 1.0 - b.MaxSideLength / this.q1;
                        else q2Min = (this.q1 - b.MaxSideLength + a.MinSideLength) / (2.0 * this.q1);

                        if (temp2 >= b.MinSideLength) q2Max = a.MaxSideLength / this.q1;
                        else q2Max = (this.q1 - b.MinSideLength + a.MaxSideLength) / (2.0 * this.q1);

                        // normalization
                        if (DEBUG) System.Diagnostics.Debug.WriteLine(
                             "Calculated: q2 ϵ [" + q2Min.ToString("F2") + "," + q2Max.ToString("F2") + "]");
                        // Clamping q2 to [0, 1] keeps |a - b| = q1*|2*q2 - 1| at most q1 = c, one
                        // of the conditions for the three lengths to close a triangle. For the
                        // default triangle the raw range [-1.5, 2.5] becomes [0, 1].
                        q2Min = Math.Max(0.0, q2Min);
                        q2Max = Math.Min(1.0, q2Max);
                        if (DEBUG) System.Diagnostics.Debug.WriteLine(
                            "Normalized: q2 ϵ [" + q2Min.ToString("F2") + "," + q2Max.ToString("F2") + "]");

                        // A range inverted by less than 1e-03 collapses to the single value q2Max;
                        // a larger inversion throws OperationFailedException because the bounds
                        // admit no q2.
                        if (!(q2Min <= q2Max))
                        {
                            string msg = " The calculated values of q2Min = " + q2Min.ToString("F2") + " and q2Max = "
                                + q2Max.ToString("F2") + "do not satisfy condition q2Min <= q2Max strictly";

                            if (MathExt.IsEqual(q2Min, q2Max, 1E-03))
                            {
                                q2Min = q2Max;

                                if (DEBUG) System.Diagnostics.Debug.WriteLine(msg +
                                    ": CORRECTING TO: q2Min = q2Max");
                            }
                            else
                            {
                                if (DEBUG) System.Diagnostics.Debug.WriteLine(msg +
                                    ": OPERATION FAILED");

                                throw new Base.OperationFailedException(
                                    "The calculated values of q2Min = " + q2Min.ToString("F2") + " and q2Max = "
                                    + q2Max.ToString("F2") + "do not satisfy condition q2Min <= q2Max",
                                    "FlexibleTriangle.RecalculateSideLengths");
                            }
                        }
                    }
                    else 
                    {
                        q2Min = 0.0;
                        q2Max = 1.0;
                    }

                    // a's parameter picks q2 linearly inside the range: 0 gives q2Min and 1 gives
                    // q2Max; in the example above t = 0.5 gives q2 = 0.5.
                    this.q2 = q2Min + a.Parameter * (q2Max - q2Min);

                    // comp1 and comp2 are a and b before the shared q3 is added; they split c in
                    // the ratio q2 : (1 - q2), so comp1 + comp2 = q1.
                    double comp1 = this.q1 * this.q2;
                    double comp2 = this.q1 - this.q1 * this.q2;

                    // The basic idea: 'q3' must satisfy all conditions set with respect to sides of the triangle 
                    // at once. The below code is an exemplification of this strategy.
                    double q3Min = Math.Max(a.MinSideLength - comp1, b.MinSideLength - comp2);
                    // q3 is added to both sides, so its range is the intersection of [aMin -
                    // comp1, aMax - comp1] and [bMin - comp2, bMax - comp2]; with comp1 = comp2 =
                    // 1.5 and a, b in [1, 2] this is [-0.5, 0.5].
                    double q3Max = Math.Min(a.MaxSideLength - comp1, b.MaxSideLength - comp2);

                    // normalization
                    if (DEBUG) System.Diagnostics.Debug.WriteLine(
                        "Calculated: q3 ϵ [" + q3Min.ToString("F2") + "," + q3Max.ToString("F2") + "]");
                    // q3 ≥ 0 makes a + b = c + 2*q3 at least c, the other triangle condition. Only
                    // the lower end is clamped, so a negative q3Max leaves an inverted range for
                    // the check below; the example's [-0.5, 0.5] becomes [0, 0.5].
                    q3Min = Math.Max(0.0, q3Min);
                    if (DEBUG) System.Diagnostics.Debug.WriteLine(
                        "Normalized: q3 ϵ [" + q3Min.ToString("F2") + "," + q3Max.ToString("F2") + "]");

                    // Same 1e-03 tolerance as for q2: a barely inverted range collapses to q3Max,
                    // anything wider throws.
                    if (!(q3Min <= q3Max))
                    {
                        string msg = " The calculated values of q3Min = " + q3Min.ToString("F2") + " and q3Max = "
                            + q3Max.ToString("F2") + "do not satisfy condition q3Min <= q3Max strictly";

                        if (MathExt.IsEqual(q3Min, q3Max, 1E-03))
                        {
                            q3Min = q3Max;

                            if (DEBUG) System.Diagnostics.Debug.WriteLine(msg +
                                ": CORRECTING TO: q3Min = q3Max");
                        }
                        else
                        {
                            if (DEBUG) System.Diagnostics.Debug.WriteLine(msg +
                                ": OPERATION FAILED");

                            throw new Base.OperationFailedException(
                                "The calculated values of q3Min = " + q3Min.ToString("F2") + " and q3Max = "
                                + q3Max.ToString("F2") + "do not satisfy condition q3Min <= q3Max",
                                "FlexibleTriangle.RecalculateSideLengths");
                        }
                    }

                    // b's parameter picks q3 in its range; t = 0.5 on [0, 0.5] gives 0.25, so for
                    // c = 3 both a and b become 1.5 + 0.25 = 1.75.
                    this.q3 = q3Min + b.Parameter * (q3Max - q3Min);
                    
                    this.a.SideLength = comp1 + this.q3;
                    this.b.SideLength = comp2 + this.q3;

                    if (DEBUG)
                    {
                        System.Diagnostics.Debug.WriteLine("q1 = " + this.q1.ToString("F2"));
                        System.Diagnostics.Debug.WriteLine("q2 = " + this.q2.ToString("F2"));
                        System.Diagnostics.Debug.WriteLine("q3 = " + this.q3.ToString("F2"));

                        System.Diagnostics.Debug.WriteLine("c = " + this.c.SideLength.ToString("F2"));
                        System.Diagnostics.Debug.WriteLine("a = " + this.a.SideLength.ToString("F2"));
                        System.Diagnostics.Debug.WriteLine("b = " + this.b.SideLength.ToString("F2"));
                        System.Diagnostics.Debug.WriteLine(string.Empty);
                    }

                    // Bounds are checked here for this branch and once more at the end of the
                    // method.
                    CheckBoundaryConditions();
                    #endregion
                }
                else
                {
                    #region The case: c = 0
                    // With c = 0 the q1 terms vanish, so a = b = q3; q2 still follows a's
                    // parameter but does not affect the lengths.
                    double q2Min = 0.0;
                    double q2Max = 1.0;

                    this.q2 = q2Min + a.Parameter * (q2Max - q2Min);

                    // q3 must lie in both side ranges at once, [max(aMin, bMin), min(aMax, bMax)];
                    // for a and b in [0, 2] at t = 0.5 both sides become 1.
                    double q3Min = Math.Max(a.MinSideLength, b.MinSideLength);
                    double q3Max = Math.Min(a.MaxSideLength, b.MaxSideLength);

                    this.q3 = q3Min + b.Parameter * (q3Max - q3Min);

                    this.a.SideLength = this.q1 * this.q2 + this.q3;
                    this.b.SideLength = this.q1 * (1.0 - this.q2) + this.q3;

                    // Both lengths are 0 plus q3 for finite q2, so the exact equality holds.
                    Debug.Assert(a.SideLength == b.SideLength,
                        "FlexibleTriangle.RecalculateSideLengths: " +
                        "In the case of c = 0 condition a = b must be satisfied");
                    #endregion
                }
            }
            else if (this.a.IsFlexible && !this.b.IsFlexible)
            {
                #region b is computed, a is flexible
                // b is fixed at bMin and stored in q3, while a's length goes into q2 directly, so
                // here q2 is a length rather than a ratio.
                this.q1 = this.c.SideLength;
                if (this.c.SideLength > 0.0)
                {
                    this.q3 = this.b.MinSideLength;

                    // Triangle inequality with b and c fixed: |c - b| ≤ a ≤ c + b, then
                    // intersected with [aMin, aMax]. Example: c = 3, b = 1 and a in [1, 4] give
                    // [2, 4], and t = 0.5 makes a = 3.
                    double maxLength = this.c.SideLength + this.b.MinSideLength;
                    double minLength = (this.c.SideLength >= this.b.MinSideLength) ?
                        this.c.SideLength - this.b.MinSideLength : this.b.MinSideLength - this.c.SideLength;

                    minLength = Math.Max(a.MinSideLength, minLength);
                    maxLength = Math.Min(a.MaxSideLength, maxLength);

                    this.q2 = minLength + a.Parameter * (maxLength - minLength);

                    this.a.SideLength = this.q2;
                    this.b.SideLength = this.q3;
                }
                else
                {
                    // With c = 0 a triangle needs a = b, so a takes b's fixed length without
                    // consulting a's parameter or bounds; the final CheckBoundaryConditions throws
                    // if that length lies outside [aMin, aMax] by more than LengthNull.
                    this.q3 = this.b.MinSideLength;
                    this.q2 = this.b.MinSideLength;

                    this.a.SideLength = this.q2;
                    this.b.SideLength = this.q3;
                }
                #endregion
            }
            else if (this.b.IsFlexible && !this.a.IsFlexible)
            {
                #region a is computed, b is flexible
                this.q1 = this.c.SideLength;
                if (this.c.SideLength > 0.0)
                {
                    // Mirror of the previous branch: a is fixed at aMin and stored in q2, and b's
                    // length, stored in q3, ranges over |c - a| ≤ b ≤ c + a within [bMin, bMax].
                    this.q2 = this.a.MinSideLength;

                    double maxLength = this.c.SideLength + this.a.MinSideLength;
                    double minLength = (this.c.SideLength >= this.a.MinSideLength) ?
                        this.c.SideLength - this.a.MinSideLength : this.a.MinSideLength - this.c.SideLength;


                    minLength = Math.Max(b.MinSideLength, minLength);
                    maxLength = Math.Min(b.MaxSideLength, maxLength);

                    this.q3 = minLength + b.Parameter * (maxLength - minLength);

                    this.a.SideLength = this.q2;
                    this.b.SideLength = this.q3;
                }
                else
                {
                    // c = 0 forces b = a, so b takes a's fixed length regardless of its own
                    // parameter.
                    this.q2 = this.a.MinSideLength;
                    this.q3 = this.a.MinSideLength;

                    this.a.SideLength = this.q2;
                    this.b.SideLength = this.q3;
                }
                #endregion
            }
            else
            {
                #region Both a & b are computed
                this.q1 = this.c.SideLength;

                // With a and b both fixed, their lengths are their minimums, which equal their
                // maximums; no parameter is read.
                this.q2 = this.a.MinSideLength;
                this.q3 = this.b.MinSideLength;

                this.a.SideLength = this.q2;
                this.b.SideLength = this.q3;
                #endregion
            }

            if (DEBUG)
            {
                System.Diagnostics.Debug.WriteLine("q1 = " + this.q1.ToString("F2"));
                System.Diagnostics.Debug.WriteLine("q2 = " + this.q2.ToString("F2"));
                System.Diagnostics.Debug.WriteLine("q3 = " + this.q3.ToString("F2"));

                System.Diagnostics.Debug.WriteLine("c = " + this.c.SideLength.ToString("F2"));
                System.Diagnostics.Debug.WriteLine("a = " + this.a.SideLength.ToString("F2"));
                System.Diagnostics.Debug.WriteLine("b = " + this.b.SideLength.ToString("F2"));
                System.Diagnostics.Debug.WriteLine(string.Empty);
            }

            // Final check for every branch; it throws System.Exception, while the range checks
            // above throw OperationFailedException.
            CheckBoundaryConditions();
        }

        /// <summary>
        /// Alternative side-length computation with the same branches as RecalculateSideLengths
        /// except for two flexible sides with c &gt; 0. There the q2 range is the intersection of
        /// [aMin/q1, aMax/q1] and [(q1 - bMax)/q1, (q1 - bMin)/q1], the bounds of a and b taken
        /// with q3 = 0, and an end outside [0, 1] or an inverted range throws instead of being
        /// clamped or tolerated. Example: q1 = 3 with a and b in [1, 2] gives [1/3, 2/3]; q1 = 0.5
        /// with aMin = 1 gives q2Min = 2 and throws.
        /// </summary>
        private void RecalculateSideLengthsVer2()
        {
            bool DEBUG = false;

            if (this.flexibleTriangleType == FlexibleTriangleType.Base)
            {
                // triangle side c is flexible
                this.c.SideLength =
                    (this.c.IsFlexible) ?
                    this.c.MinSideLength + this.c.Parameter * (this.c.MaxSideLength - this.c.MinSideLength) :
                    this.c.MinSideLength;
            }
            else
            {
                // In the case of a triangle with a specific flexible triangle type triangle sides need additional 
                // evaluation w.r.t. triangle side c
                Debug.Assert(c.IsFlexible == false, "The triangle side c of a child triangle cannot be flexible");

                double distanceAB = Vector3D.CalcDistance(this.A, this.B);
                if (!(distanceAB > 0.0))
                    throw new Base.OperationFailedException(
                        "The length of triangle side c provided by the parent triangle violates condition: c > 0", 
                        "FlexibleTriangle.RecalculateSideLengths");
                
                this.c.MaxSideLength = this.c.MinSideLength = this.c.SideLength = distanceAB;
            }

            // It's essential to recalculate triangle sides in a certain order:
            // a, b & c (start with defining 'c' that is required to evaluate generalized coordinates q2 & q3), 

            if (this.a.IsFlexible && this.b.IsFlexible)
            {
                this.q1 = this.c.SideLength;

                if (this.c.SideLength > 0.0)
                {
                    #region The case: c > 0
                    double r21 = 0.0;
                    double r22 = 0.0;
                    double r23 = 0.0;
                    double r24 = 0.0;

                    if (this.q1 == 0.0) this.q1 = FlexibleTriangle.LengthNull;

                    r21 = this.a.MinSideLength / this.q1;
                    r22 = this.a.MaxSideLength / this.q1;
                    r23 = (this.q1 - this.b.MaxSideLength) / this.q1;
                    r24 = (q1 - b.MinSideLength) / this.q1;

                    double q2Min = Math.Max(r21, r23);
                    double q2Max = Math.Min(r22, r24);

                    // Each end of the q2 range must already lie in [0, 1]; this version gives no
                    // 1e-03 tolerance.
                    if (!(q2Min >= 0.0 && q2Min <= 1.0))
                        throw new Base.OperationFailedException(
                            "The calculated value of q2Min = " + q2Min.ToString("F2") + " does not satisfy condition: q2Min ϵ [0, 1]",
                            "FlexibleTriangle.RecalculateSideLengths");

                    if (!(q2Max >= 0.0 && q2Max <= 1.0))
                        throw new Base.OperationFailedException(
                            "The calculated value of q2Max = " + q2Max.ToString("F2") + " does not satisfy condition: q2Max ϵ [0, 1]",
                            "FlexibleTriangle.RecalculateSideLengths");

                    if (!(q2Min <= q2Max))
                        throw new Base.OperationFailedException(
                            "The calculated values of q2Min = " + q2Min.ToString("F2") + " and q2Max = "
                            + q2Max.ToString("F2") + "do not satisfy condition q2Min <= q2Max",
                            "FlexibleTriangle.RecalculateSideLengths");

                    if (DEBUG) System.Diagnostics.Debug.WriteLine(
                        "Calculated: q2 ϵ [" + q2Min.ToString("F2") + "," + q2Max.ToString("F2") + "]");
                    q2Min = Math.Max(0.0, q2Min);
                    q2Max = Math.Min(1.0, q2Max);
                    if (DEBUG) System.Diagnostics.Debug.WriteLine(
                        "Normalized: q2 ϵ [" + q2Min.ToString("F2") + "," + q2Max.ToString("F2") + "]");

                    if (!(q2Min <= q2Max))
                        throw new Base.OperationFailedException(
                            "The calculated values of q2Min = " + q2Min.ToString("F2") + " and q2Max = "
                            + q2Max.ToString("F2") + "do not satisfy condition q2Min <= q2Max",
                            "FlexibleTriangle.RecalculateSideLengths");

                    this.q2 = q2Min + a.Parameter * (q2Max - q2Min);

                    double comp1 = this.q1 * this.q2;
                    double comp2 = this.q1 - this.q1 * this.q2;

                    double r31 = this.a.MinSideLength - comp1;
                    double r32 = this.a.MaxSideLength - comp1;
                    double r33 = this.b.MinSideLength - comp2;
                    double r34 = this.b.MaxSideLength - comp2;

                    // The basic idea: 'q3' must satisfy all conditions set with respect to sides of the triangle 
                    // at once. The below code is an exemplification of this strategy.
                    double q3Min = Math.Max(r31, r33);
                    double q3Max = Math.Min(r32, r34);

                    // The q3 range is tested before q3Min is clamped to 0, again without
                    // tolerance.
                    if (!(q3Min <= q3Max))
                        throw new Base.OperationFailedException(
                            "The calculated values of q3Min = " + q3Min.ToString("F2") + " and q3Max = "
                            + q3Max.ToString("F2") + "do not satisfy condition q3Min <= q3Max",
                            "FlexibleTriangle.RecalculateSideLengths");

                    if (DEBUG) System.Diagnostics.Debug.WriteLine(
                        "Calculated: q3 ϵ [" + q3Min.ToString("F2") + "," + q3Max.ToString("F2") + "]");
                    q3Min = Math.Max(0.0, q3Min);
                    if (DEBUG) System.Diagnostics.Debug.WriteLine(
                        "Normalized: q3 ϵ [" + q3Min.ToString("F2") + "," + q3Max.ToString("F2") + "]");

                    this.q3 = q3Min + b.Parameter * (q3Max - q3Min);

                    this.a.SideLength = this.q1 * this.q2 + this.q3;
                    this.b.SideLength = this.q1 * (1.0 - this.q2) + this.q3;
                    #endregion
                }
                else
                {
                    #region The case: c = 0
                    double r21 = 0.0;
                    double r22 = 1.0;

                    this.q2 = r21 + a.Parameter * (r22 - r21);

                    double r31 = Math.Max(this.a.MinSideLength, this.b.MinSideLength);
                    double r32 = Math.Min(this.a.MaxSideLength, this.b.MaxSideLength);

                    this.q3 = r31 + this.b.Parameter * (r32 - r31);

                    this.a.SideLength = this.q1 * this.q2 + this.q3;
                    this.b.SideLength = this.q1 * (1.0 - this.q2) + this.q3;

                    Debug.Assert(this.a.SideLength == this.b.SideLength,
                        "FlexibleTriangle.RecalculateSideLengths: " +
                        "In the case of c = 0 condition a = b must be satisfied");
                    #endregion
                }
            }
            else if (this.a.IsFlexible && !this.b.IsFlexible)
            {
                #region b is computed, a is flexible
                // The branches with at most one flexible side match RecalculateSideLengths.
                this.q1 = this.c.SideLength;
                if (this.c.SideLength > 0.0)
                {
                    this.q3 = this.b.MinSideLength;

                    double maxLength = this.c.SideLength + this.b.MinSideLength;
                    double minLength = (this.c.SideLength >= this.b.MinSideLength) ?
                        this.c.SideLength - this.b.MinSideLength : this.b.MinSideLength - this.c.SideLength;

                    minLength = Math.Max(this.a.MinSideLength, minLength);
                    maxLength = Math.Min(this.a.MaxSideLength, maxLength);

                    this.q2 = minLength + this.a.Parameter * (maxLength - minLength);

                    this.a.SideLength = this.q2;
                    this.b.SideLength = this.q3;
                }
                else
                {
                    this.q3 = this.b.MinSideLength;
                    this.q2 = this.b.MinSideLength;

                    this.a.SideLength = this.q2;
                    this.b.SideLength = this.q3;
                }
                #endregion
            }
            else if (this.b.IsFlexible && !this.a.IsFlexible)
            {
                #region a is computed, b is flexible
                this.q1 = this.c.SideLength;
                if (this.c.SideLength > 0.0)
                {
                    this.q2 = this.a.MinSideLength;

                    double maxLength = this.c.SideLength + this.a.MinSideLength;
                    double minLength = (this.c.SideLength >= this.a.MinSideLength) ?
                        this.c.SideLength - this.a.MinSideLength : this.a.MinSideLength - this.c.SideLength;


                    minLength = Math.Max(this.b.MinSideLength, minLength);
                    maxLength = Math.Min(this.b.MaxSideLength, maxLength);

                    this.q3 = minLength + this.b.Parameter * (maxLength - minLength);

                    this.a.SideLength = this.q2;
                    this.b.SideLength = this.q3;
                }
                else
                {
                    this.q2 = this.a.MinSideLength;
                    this.q3 = this.a.MinSideLength;

                    this.a.SideLength = this.q2;
                    this.b.SideLength = this.q3;
                }
                #endregion
            }
            else
            {
                #region Both a & b are computed
                this.q1 = this.c.SideLength;

                this.q2 = this.a.MinSideLength;
                this.q3 = this.b.MinSideLength;

                this.a.SideLength = this.q2;
                this.b.SideLength = this.q3;
                #endregion
            }

            if (DEBUG)
            {
                System.Diagnostics.Debug.WriteLine("q1 = " + this.q1.ToString("F2"));
                System.Diagnostics.Debug.WriteLine("q2 = " + this.q2.ToString("F2"));
                System.Diagnostics.Debug.WriteLine("q3 = " + this.q3.ToString("F2"));

                System.Diagnostics.Debug.WriteLine("c = " + this.c.SideLength.ToString("F2"));
                System.Diagnostics.Debug.WriteLine("a = " + this.a.SideLength.ToString("F2"));
                System.Diagnostics.Debug.WriteLine("b = " + this.b.SideLength.ToString("F2"));
                System.Diagnostics.Debug.WriteLine(string.Empty);
            }

            // The two-flexible branch here does not call CheckBoundaryConditions itself, so this
            // call is the only bounds check.
            CheckBoundaryConditions();
        }

        /// <summary>
        /// Samples the generalized coordinates on a regular grid and returns, as points of a
        /// Function3D labelled q1, q2, q3, each sample whose side lengths c = q1, a = q1*q2 + q3
        /// and b = q1*(1 - q2) + q3 lie within the bounds and pass Triangle.IsValidTriangle. Unlike
        /// the side-length recalculation, q2 and q3 are not limited to [0, 1] or to non-negative
        /// values here.
        /// </summary>
        public static Function3D CalcConformationalSpaceUseGeneralizedCoordinates(
            double cMin, double cMax, double aMin, double aMax, double bMin, double bMax, bool cIsConst)
        {
            Function3D ccs = new Function3D();
            ccs.VariableNameX = "q1"; ccs.VariableNameY = "q2"; ccs.VariableNameZ = "q3";

            // The sampling box is [-5, 5] on every axis regardless of the bounds, so when c varies
            // no sample has c above 5.
            double q1Min = -5.0; double q1Max = 5.0; double q2Min = -5.0; double q2Max = 5.0; double q3Min = -5.0; double q3Max = 5.0;

            double q1; double q2; double q3;

            double c; double a; double b;

            if (cIsConst)
            {
                // With a constant c, q1 is pinned at cMax and only q2 and q3 vary; cMin is not
                // consulted.
                q1 = cMax;
                c = q1;
                // 500 steps of 0.02 give up to 501 values per axis, about 251,000 samples;
                // accumulated rounding can push the last value just past 5 so it is skipped.
                int attempts = 500;

                double q2Step = (q2Max - q2Min) / attempts;
                double q3Step = (q3Max - q3Min) / attempts;

                for (q2 = q2Min; q2 <= q2Max; q2 += q2Step)
                {
                    for (q3 = q3Min; q3 <= q3Max; q3 += q3Step)
                    {
                        a = q1 * q2 + q3;
                        b = q1 * (1 - q2) + q3;

                        if (b >= bMin && b <= bMax && a >= aMin && a <= aMax)
                        {
                            if (Mathematics.Triangle.IsValidTriangle(a, b, c))
                            {
                                // Each point is numbered CountPoints + 1 at the time it is added,
                                // so accepted samples are numbered consecutively as long as Add
                                // raises the count by one.
                                ccs.Add(new Point3D(ccs.CountPoints + 1, q1, q2, q3));
                            }
                        }
                    }
                }
            }
            else
            {
                // 100 steps of 0.1 per axis give up to 101³, about 1.03 million, samples, each
                // tested against all three bounds.
                int attempts = 100;

                double q1Step = (q1Max - q1Min) / attempts;
                double q2Step = (q2Max - q2Min) / attempts;
                double q3Step = (q3Max - q3Min) / attempts;

                for (q1 = q1Min; q1 <= q1Max; q1 += q1Step)
                {
                    for (q2 = q2Min; q2 <= q2Max; q2 += q2Step)
                    {
                        for (q3 = q3Min; q3 <= q3Max; q3 += q3Step)
                        {
                            c = q1;
                            a = q1 * q2 + q3;
                            b = q1 * (1 - q2) + q3;

                            // Example: q1 = 3, q2 = 0.5 and q3 = 0.25 give c = 3 and a = b = 1.75,
                            // which is kept for c in [3, 3] and a, b in [1, 2] if IsValidTriangle
                            // accepts it.
                            if (c >= cMin && c <= cMax && b >= bMin && b <= bMax && a >= aMin && a <= aMax)
                            {
                                if (Mathematics.Triangle.IsValidTriangle(a, b, c))
                                {
                                    ccs.Add(new Point3D(ccs.CountPoints + 1, q1, q2, q3));
                                }
                            }
                        }
                    }
                }
            }

            return ccs;
        }

        /// <summary>
        /// Samples the side lengths themselves on a grid inside their bounds and keeps each
        /// combination that Triangle.IsValidTriangle accepts, stored as a point with X = c, Y = a
        /// and Z = b.
        /// </summary>
        public static Function3D CalcConformationalSpaceUseTriangleSideLengths(
            double cMin, double cMax, double aMin, double aMax, double bMin, double bMax, bool cIsConst)
        {
            Function3D ccs = new Function3D();
            ccs.VariableNameX = "c"; ccs.VariableNameY = "a"; ccs.VariableNameZ = "b";

            double c; double a; double b;

            if (cIsConst)
            {
                // c is pinned at cMax; cMin is not consulted.
                c = cMax;
                // 100 steps per axis give up to 101 × 101 = 10,201 pairs of a and b.
                int attempts = 100;

                // A zero-width range gets an infinite step, so its loop runs once at the minimum
                // and then exceeds the maximum; a step of 0 would never advance. An inverted range
                // fails the loop test at once and contributes no samples.
                double bStep = (bMax > bMin) ? (bMax - bMin) / attempts : double.PositiveInfinity;
                double aStep = (aMax > aMin) ? (aMax - aMin) / attempts : double.PositiveInfinity;

                for (a = aMin; a <= aMax; a += aStep)
                {
                    for (b = bMin; b <= bMax; b += bStep)
                    {
                        if (Mathematics.Triangle.IsValidTriangle(a, b, c))
                        {
                            ccs.Add(new Point3D(ccs.CountPoints + 1, c, a, b));
                        }
                    }
                }
            }
            else
            {
                // The coarser 20 steps per axis keep the three nested loops at up to 21³ = 9,261
                // samples.
                int attempts = 20;

                double cStep = (cMax > cMin) ? (cMax - cMin) / attempts : double.PositiveInfinity;
                double bStep = (bMax > bMin) ? (bMax - bMin) / attempts : double.PositiveInfinity;
                double aStep = (aMax > aMin) ? (aMax - aMin) / attempts : double.PositiveInfinity;

                for (c = cMin; c <= cMax; c += cStep)
                {
                    for (a = aMin; a <= aMax; a += aStep)
                    {
                        for (b = bMin; b <= bMax; b += bStep)
                        {
                            if (Mathematics.Triangle.IsValidTriangle(a, b, c))
                            {
                                ccs.Add(new Point3D(ccs.CountPoints + 1, c, a, b));
                            }
                        }
                    }
                }
            }

            return ccs;
        }

        /// <summary>
        /// Lists the vertex ids and the bounds of a, b and c; for the default triangle the bounds
        /// read [aMin=0,aMax=2][bMin=0,bMax=2][cMin=0,cMax=1]. For a non-Base triangle the c bounds
        /// shown are the last measured distance between A and B, and numbers follow the current
        /// culture's formatting.
        /// </summary>
        public override string ToString()
        {
            return "{A=" + A.Id + ",B=" + B.Id + ",C=" + C.Id + "}[aMin=" + this.a.MinSideLength +
                ",aMax=" + this.a.MaxSideLength + "][bMin=" + this.b.MinSideLength + ",bMax=" +
                this.b.MaxSideLength + "][cMin=" + this.c.MinSideLength + ",cMax=" + this.c.MaxSideLength + "]";
        }
            
        #region OLD VERSION

        /// <summary>
        /// Variant of the side-length computation with no separate c = 0 case. An inverted q2 range
        /// is tolerated up to 1e-03 as in RecalculateSideLengths but is otherwise reported through
        /// Debug.Fail rather than an exception, the q3 range is used without a check, and for
        /// non-Base triangles a zero distance between A and B only trips a debug assertion. It also
        /// logs side triples that fail Triangle.IsValidTriangle before the final bounds check.
        /// </summary>
        private void RecalculateSideLengthsVer1()
        {
            bool DEBUG = true;

            double q2Min = 0.0;
            double q2Max = 0.0;

            double maxLength; double minLength;

            if (this.flexibleTriangleType == FlexibleTriangleType.Base)
            {
                // triangle side c is flexible
                this.c.SideLength =
                    (this.c.IsFlexible) ?
                    this.c.MinSideLength + this.c.Parameter * (this.c.MaxSideLength - this.c.MinSideLength) :
                    this.c.MinSideLength;
            }
            else
            {
                // In the case of a triangle with a specific flexible triangle type triangle sides need additional 
                // evaluation w.r.t. triangle side c
                Debug.Assert(c.IsFlexible == false, "The triangle side c of a child triangle cannot be flexible");

                double distanceAB = Vector3D.CalcDistance(this.A, this.B);
                Debug.Assert(distanceAB > 0.0, "The side length for c provided by the parent triangle violates condition: c > 0");

                this.c.MaxSideLength = this.c.MinSideLength = this.c.SideLength = distanceAB;
            }

            // It's essential to recalculate triangle sides in a certain order:
            // a, b & c (start with defining 'c' that is required to evaluate generalized coordinates q2 & q3), 

            if (this.a.IsFlexible && this.b.IsFlexible)
            {
                #region Case:  a is flexible & b is flexible


                this.q1 = this.c.SideLength;
                q2Min = 0.0;
                q2Max = 0.0;

                double temp1 = 0.0;
                double temp2 = 0.0;
                bool checkMinMax = true;

                if (checkMinMax)
                {
                    temp1 = q1 - b.MaxSideLength;
                    temp2 = q1 - a.MaxSideLength;

                    if (temp1 >= a.MinSideLength) q2Min = 1.0 - b.MaxSideLength / this.q1;
                    else q2Min = (this.q1 - b.MaxSideLength + a.MinSideLength) / (2.0 * this.q1);

                    if (temp2 >= b.MinSideLength) q2Max = a.MaxSideLength / this.q1;
                    else q2Max = (this.q1 - b.MinSideLength + a.MaxSideLength) / (2.0 * this.q1);

                    // normalization
                    if (DEBUG) System.Diagnostics.Debug.WriteLine(
                        "Calculated: q2 ϵ [" + q2Min.ToString("F2") + "," + q2Max.ToString("F2") + "]");
                    q2Min = Math.Max(0.0, q2Min);
                    q2Max = Math.Min(1.0, q2Max);
                    if (DEBUG) System.Diagnostics.Debug.WriteLine(
                        "Normalized: q2 ϵ [" + q2Min.ToString("F2") + "," + q2Max.ToString("F2") + "]");

                    // In release builds Debug.Fail does nothing, so processing continues with the
                    // inverted range.
                    if (!(q2Min <= q2Max))
                    {
                        if (MathExt.IsEqual(q2Min, q2Max, 1E-03)) q2Min = q2Max;
                        else Debug.Fail("Assertion failed: q2Min ≤ q2Max");
                    }
                }
                else { q2Min = 0.0; q2Max = 1.0; }
                
                this.q2 = q2Min + a.Parameter * (q2Max - q2Min);

                double comp1 = this.q1 * this.q2;
                double comp2 = this.q1 - this.q1 * this.q2;

                // The basic idea: 'q3' must satisfy all conditions set with respect to sides of the triangle 
                // at once. The below code is an exemplification of this strategy.
                double q3Min = Math.Max(a.MinSideLength - comp1, b.MinSideLength - comp2);
                double q3Max = Math.Min(a.MaxSideLength - comp1, b.MaxSideLength - comp2);

                // normalization
                if (DEBUG) System.Diagnostics.Debug.WriteLine(
                    "Calculated: q3 ϵ [" + q3Min.ToString("F2") + "," + q3Max.ToString("F2") + "]");
                q3Min = Math.Max(0.0, q3Min);
                if (DEBUG) System.Diagnostics.Debug.WriteLine(
                    "Normalized: q3 ϵ [" + q3Min.ToString("F2") + "," + q3Max.ToString("F2") + "]");



                this.q3 = q3Min + b.Parameter * (q3Max - q3Min);


                this.a.SideLength = comp1 + this.q3;
                this.b.SideLength = comp2 + this.q3;

                if (DEBUG)
                {
                    System.Diagnostics.Debug.WriteLine("q1 = " + this.q1.ToString("F2"));
                    System.Diagnostics.Debug.WriteLine("q2 = " + this.q2.ToString("F2"));
                    System.Diagnostics.Debug.WriteLine("q3 = " + this.q3.ToString("F2"));

                    System.Diagnostics.Debug.WriteLine("c = " + this.c.SideLength.ToString("F2"));
                    System.Diagnostics.Debug.WriteLine("a = " + this.a.SideLength.ToString("F2"));
                    System.Diagnostics.Debug.WriteLine("b = " + this.b.SideLength.ToString("F2"));
                    System.Diagnostics.Debug.WriteLine(string.Empty);
                }

                #endregion
            }
            else if (this.a.IsFlexible && !this.b.IsFlexible)
            {
                #region b is computed, a is flexible
                this.q1 = this.c.SideLength;

                this.q3 = this.b.MinSideLength;

                // These one-flexible branches apply the triangle-inequality interval even for c =
                // 0, where it shrinks to the single value bMin before being intersected with a's
                // bounds.
                maxLength = this.c.SideLength + this.b.MinSideLength;
                minLength = (this.c.SideLength >= this.b.MinSideLength) ?
                    this.c.SideLength - this.b.MinSideLength : this.b.MinSideLength - this.c.SideLength;

                minLength = Math.Max(a.MinSideLength, minLength);
                maxLength = Math.Min(a.MaxSideLength, maxLength);

                this.q2 = minLength + a.Parameter * (maxLength - minLength);

                this.a.SideLength = this.q2;
                this.b.SideLength = this.q3;
                #endregion
            }
            else if (this.b.IsFlexible && !this.a.IsFlexible)
            {
                #region a is computed, b is flexible
                this.q1 = this.c.SideLength;

                this.q2 = this.a.MinSideLength;

                maxLength = this.c.SideLength + this.a.MinSideLength;
                minLength = (this.c.SideLength >= this.a.MinSideLength) ?
                    this.c.SideLength - this.a.MinSideLength : this.a.MinSideLength - this.c.SideLength;


                minLength = Math.Max(b.MinSideLength, minLength);
                maxLength = Math.Min(b.MaxSideLength, maxLength);

                this.q3 = minLength + b.Parameter * (maxLength - minLength);

                this.a.SideLength = this.q2;
                this.b.SideLength = this.q3;
                #endregion
            }
            else
            {
                #region Both a & b are computed
                this.q1 = this.c.SideLength;

                this.q2 = this.a.MinSideLength;
                this.q3 = this.b.MinSideLength;

                this.a.SideLength = this.q2;
                this.b.SideLength = this.q3;
                #endregion
            }

            // This log only reports: the method continues and relies on CheckBoundaryConditions,
            // which tests the bounds but not the triangle inequality.
            if (!Triangle.IsValidTriangle(this.a.SideLength, this.b.SideLength, this.c.SideLength))
                System.Diagnostics.Debug.WriteLine("Invalid triangle sides: a = " + this.a.SideLength.ToString("F2") +
                    ", b = " + this.b.SideLength.ToString("F2") + ", c = " + this.c.SideLength.ToString("F2"));

            CheckBoundaryConditions();
        }

        /// <summary>
        /// Variant in which each minimum is an offset: for two flexible sides with c &gt; 0, a =
        /// aMin + q1*q2 + q3 and b = bMin + q1*(1 - q2) + q3. q2 must keep q1*q2 within a's width
        /// and q1*(1 - q2) within b's width, giving [0, (aMax - aMin)/q1] intersected with [1 -
        /// (bMax - bMin)/q1, 1]; an empty intersection throws.
        /// </summary>
        private void RecalculateSideLengthsTestVer3()
        {
            bool DEBUG = true;

            if (this.flexibleTriangleType == FlexibleTriangleType.Base)
            {
                // triangle side c is flexible
                this.c.SideLength =
                    (this.c.IsFlexible) ?
                    this.c.MinSideLength + this.c.Parameter * (this.c.MaxSideLength - this.c.MinSideLength) :
                    this.c.MinSideLength;
            }
            else
            {
                // In the case of a triangle with a specific flexible triangle type triangle sides need additional 
                // evaluation w.r.t. triangle side c
                Debug.Assert(c.IsFlexible == false, "The triangle side c of a child triangle cannot be flexible");

                double distanceAB = Vector3D.CalcDistance(this.A, this.B);
                if (!(distanceAB > 0.0))
                    throw new Base.OperationFailedException(
                        "The length of triangle side c provided by the parent triangle violates condition: c > 0", 
                        "FlexibleTriangle.RecalculateSideLengths");
                
                this.c.MaxSideLength = this.c.MinSideLength = this.c.SideLength = distanceAB;
            }

            // It's essential to recalculate triangle sides in a certain order:
            // a, b & c (start with defining 'c' that is required to evaluate generalized coordinates q2 & q3), 

            if (this.a.IsFlexible && this.b.IsFlexible)
            {
                this.q1 = this.c.SideLength;

                if (this.c.SideLength > 0.0)
                {
                    #region The case: c > 0
                    double q2Min = 0.0;
                    double q2Max = 0.0;

                    // The numerator aMin - aMin is 0, so q2Min is 0; likewise q2_2Max is 1.
                    q2Min = (this.a.MinSideLength - this.a.MinSideLength) / this.q1;
                    q2Max = (this.a.MaxSideLength - this.a.MinSideLength) / this.q1;

                    // Example: q1 = 3 with a and b in [1, 2] gives [0, 0.33] and [0.67, 1], which
                    // do not overlap, so this variant throws where RecalculateSideLengths yields a
                    // = b = 1.75.
                    double q2_2Min = 1.0 - (this.b.MaxSideLength - this.b.MinSideLength) / this.q1;
                    double q2_2Max = 1.0 - (this.b.MinSideLength - this.b.MinSideLength) / this.q1;

                    if (DEBUG)
                    {
                        System.Diagnostics.Debug.WriteLine("q2Mina = " + q2Min.ToString("F2"));
                        System.Diagnostics.Debug.WriteLine("q2Maxa = " + q2Max.ToString("F2"));
                        System.Diagnostics.Debug.WriteLine("q2Minb = " + q2_2Min.ToString("F2"));
                        System.Diagnostics.Debug.WriteLine("q2Maxb = " + q2_2Max.ToString("F2"));
                    }

                    double q2_3Min = Math.Max(q2Min, q2_2Min);
                    double q2_3Max = Math.Min(q2Max, q2_2Max);

                    if (DEBUG)
                    {
                        System.Diagnostics.Debug.WriteLine("q2Min = " + q2_3Min.ToString("F2"));
                        System.Diagnostics.Debug.WriteLine("q2Max = " + q2_3Max.ToString("F2"));
                    }

                    if (!(q2_3Min <= q2_3Max))
                        throw new Base.OperationFailedException(
                            "The calculated values of q2Min = " + q2_3Min.ToString("F2") + " and q2Max = " + q2_3Max.ToString("F2") + 
                            "do not satisfy condition q2Min <= q2Max",
                            "FlexibleTriangle.RecalculateSideLengths");

                    this.q2 = q2_3Min + a.Parameter * (q2_3Max - q2_3Min);

                    double a_ = this.a.MinSideLength + this.q1 * this.q2;
                    double b_ = this.b.MinSideLength + this.q1 * (1.0 - this.q2);

                    // The q3 ranges are measured from a_ and b_, which already include the
                    // minimums, so q3_2Min = -q1*q2 and q3_4Min = -q1*(1 - q2).
                    double q3_2Min = this.a.MinSideLength - a_;
                    double q3_2Max = this.a.MaxSideLength - a_;

                    double q3_4Min = this.b.MinSideLength - b_;
                    double q3_4Max = this.b.MaxSideLength - b_;

                    if (DEBUG)
                    {
                        System.Diagnostics.Debug.WriteLine("q3Mina = " + q3_2Min.ToString("F2"));
                        System.Diagnostics.Debug.WriteLine("q3Maxa = " + q3_2Max.ToString("F2"));
                        System.Diagnostics.Debug.WriteLine("q3Minb = " + q3_4Min.ToString("F2"));
                        System.Diagnostics.Debug.WriteLine("q3Maxb = " + q3_4Max.ToString("F2"));
                    }

                    // The basic idea: 'q3' must satisfy all conditions set with respect to sides of the triangle 
                    // at once. The below code is an exemplification of this strategy.
                    double q3_3Min = Math.Max(q3_2Min, q3_4Min);
                    double q3_3Max = Math.Min(q3_2Max, q3_4Max);

                    if (DEBUG)
                    {
                        System.Diagnostics.Debug.WriteLine("q3Min = " + q3_3Min.ToString("F2"));
                        System.Diagnostics.Debug.WriteLine("q3Max = " + q3_3Max.ToString("F2"));
                    }

                    if (!(q3_3Min <= q3_3Max))
                        throw new Base.OperationFailedException(
                            "The calculated values of q3Min = " + q3_3Min.ToString("F2") + " and q3Max = " + q3_3Max.ToString("F2") +
                            "do not satisfy condition q3Min <= q3Max",
                            "FlexibleTriangle.RecalculateSideLengths");

                    // The clamp to 0 comes after the emptiness test, so it cannot trigger that
                    // exception.
                    q3_3Min = Math.Max(0.0, q3_3Min);

                    this.q3 = q3_3Min + b.Parameter * (q3_3Max - q3_3Min);

                    this.a.SideLength = a_ + this.q3;
                    this.b.SideLength = b_ + this.q3;
                    #endregion
                }
                else
                {
                    #region The case: c = 0
                    double q2Min = 0.0;
                    double q2Max = 1.0;

                    this.q2 = q2Min + a.Parameter * (q2Max - q2Min);

                    double q3Min = Math.Max(a.MinSideLength, b.MinSideLength);
                    double q3Max = Math.Min(a.MaxSideLength, b.MaxSideLength);

                    this.q3 = q3Min + b.Parameter * (q3Max - q3Min);

                    this.a.SideLength = this.q1 * this.q2 + this.q3;
                    this.b.SideLength = this.q1 * (1.0 - this.q2) + this.q3;

                    Debug.Assert(this.a.SideLength == this.b.SideLength,
                        "FlexibleTriangle.RecalculateSideLengths: " +
                        "In the case of c = 0 condition a = b must be satisfied");
                    #endregion
                }
            }
            else if (this.a.IsFlexible && !this.b.IsFlexible)
            {
                #region b is computed, a is flexible
                this.q1 = this.c.SideLength;
                if (this.c.SideLength > 0.0)
                {
                    this.q3 = this.b.MinSideLength;

                    double maxLength = this.c.SideLength + this.b.MinSideLength;
                    double minLength = (this.c.SideLength >= this.b.MinSideLength) ?
                        this.c.SideLength - this.b.MinSideLength : this.b.MinSideLength - this.c.SideLength;

                    minLength = Math.Max(this.a.MinSideLength, minLength);
                    maxLength = Math.Min(this.a.MaxSideLength, maxLength);

                    this.q2 = minLength + this.a.Parameter * (maxLength - minLength);

                    this.a.SideLength = this.q2;
                    this.b.SideLength = this.q3;
                }
                else
                {
                    this.q3 = this.b.MinSideLength;
                    this.q2 = this.b.MinSideLength;

                    this.a.SideLength = this.q2;
                    this.b.SideLength = this.q3;
                }
                #endregion
            }
            else if (this.b.IsFlexible && !this.a.IsFlexible)
            {
                #region a is computed, b is flexible
                this.q1 = this.c.SideLength;
                if (this.c.SideLength > 0.0)
                {
                    this.q2 = this.a.MinSideLength;

                    double maxLength = this.c.SideLength + this.a.MinSideLength;
                    double minLength = (this.c.SideLength >= this.a.MinSideLength) ?
                        this.c.SideLength - this.a.MinSideLength : this.a.MinSideLength - this.c.SideLength;


                    minLength = Math.Max(this.b.MinSideLength, minLength);
                    maxLength = Math.Min(this.b.MaxSideLength, maxLength);

                    this.q3 = minLength + this.b.Parameter * (maxLength - minLength);

                    this.a.SideLength = this.q2;
                    this.b.SideLength = this.q3;
                }
                else
                {
                    this.q2 = this.a.MinSideLength;
                    this.q3 = this.a.MinSideLength;

                    this.a.SideLength = this.q2;
                    this.b.SideLength = this.q3;
                }
                #endregion
            }
            else
            {
                #region Both a & b are computed
                this.q1 = this.c.SideLength;

                this.q2 = this.a.MinSideLength;
                this.q3 = this.b.MinSideLength;

                this.a.SideLength = this.q2;
                this.b.SideLength = this.q3;
                #endregion
            }

            if (DEBUG)
            {
                System.Diagnostics.Debug.WriteLine("q1 = " + this.q1.ToString("F2"));
                System.Diagnostics.Debug.WriteLine("q2 = " + this.q2.ToString("F2"));
                System.Diagnostics.Debug.WriteLine("q3 = " + this.q3.ToString("F2"));

                System.Diagnostics.Debug.WriteLine("c = " + this.c.SideLength.ToString("F2"));
                System.Diagnostics.Debug.WriteLine("a = " + this.a.SideLength.ToString("F2"));
                System.Diagnostics.Debug.WriteLine("b = " + this.b.SideLength.ToString("F2"));
                System.Diagnostics.Debug.WriteLine(string.Empty);
            }

            CheckBoundaryConditions();
        }

        /// <summary>
        /// Variant where q2 spans all of [0, 1] straight from a's parameter and only q3 is
        /// constrained, to [aMin - q1*q2, aMax - q1*q2] and [bMin - q1*(1 - q2), bMax - q1*(1 -
        /// q2)]. Example: q1 = 3 with a and b in [1, 2]: parameter 0.5 gives q2 = 0.5 and q3 in
        /// [-0.5, 0.5], clamped to [0, 0.5], so a = b = 1.75 at b's parameter 0.5; parameter 0
        /// gives q2 = 0 and q3 in [1, -1], and the call throws.
        /// </summary>
        private void RecalculateSideLengthsTestVer2()
        {
            bool DEBUG = true;

            if (this.flexibleTriangleType == FlexibleTriangleType.Base)
            {
                // triangle side c is flexible
                this.c.SideLength =
                    (this.c.IsFlexible) ?
                    this.c.MinSideLength + this.c.Parameter * (this.c.MaxSideLength - this.c.MinSideLength) :
                    this.c.MinSideLength;
            }
            else
            {
                // In the case of a triangle with a specific flexible triangle type triangle sides need additional 
                // evaluation w.r.t. triangle side c
                Debug.Assert(c.IsFlexible == false, "The triangle side c of a child triangle cannot be flexible");

                double distanceAB = Vector3D.CalcDistance(this.A, this.B);
                if (!(distanceAB > 0.0))
                    throw new Base.OperationFailedException(
                        "The length of triangle side c provided by the parent triangle violates condition: c > 0", 
                        "FlexibleTriangle.RecalculateSideLengths");
                
                this.c.MaxSideLength = this.c.MinSideLength = this.c.SideLength = distanceAB;
            }

            // It's essential to recalculate triangle sides in a certain order:
            // a, b & c (start with defining 'c' that is required to evaluate generalized coordinates q2 & q3), 

            if (this.a.IsFlexible && this.b.IsFlexible)
            {
                this.q1 = this.c.SideLength;

                if (this.c.SideLength > 0.0)
                {
                    #region The case: c > 0
                    double q2Min = 0.0;
                    double q2Max = 1.0;

                    // q2 is taken from a's parameter without any range derived from the side
                    // bounds.
                    this.q2 = q2Min + a.Parameter * (q2Max - q2Min);

                    double a_ = this.q1 * this.q2;
                    double b_ = this.q1 * (1 - this.q2);

                    double q3Min_1 = this.a.MinSideLength - a_;
                    double q3Min_2 = this.b.MinSideLength - b_;

                    double q3Max_1 = this.a.MaxSideLength - a_;
                    double q3Max_2 = this.b.MaxSideLength - b_;

                    // The basic idea: 'q3' must satisfy all conditions set with respect to sides of the triangle 
                    // at once. The below code is an exemplification of this strategy.
                    double q3Min = Math.Max(q3Min_1, q3Min_2);
                    double q3Max = Math.Min(q3Max_1, q3Max_2);

                    if (!(q3Min <= q3Max))
                        throw new Base.OperationFailedException(
                            "The calculated values of q3Min = " + q3Min.ToString("F2") + " and q3Max = " + q3Max.ToString("F2") +
                            "do not satisfy condition q3Min <= q3Max",
                            "FlexibleTriangle.RecalculateSideLengths");

                    // normalization
                    if (DEBUG) System.Diagnostics.Debug.WriteLine(
                        "Calculated: q3 ϵ [" + q3Min.ToString("F2") + "," + q3Max.ToString("F2") + "]");
                    // This clamp message is written whether or not DEBUG is set, because it calls
                    // Debug.WriteLine directly.
                    if (q3Min < 0.0)
                    {
                        System.Diagnostics.Debug.WriteLine("Must correct: q3Min = 0");
                        q3Min = 0.0;
                    }
                    if (DEBUG) System.Diagnostics.Debug.WriteLine(
                        "Normalized: q3 ϵ [" + q3Min.ToString("F2") + "," + q3Max.ToString("F2") + "]");

                    this.q3 = q3Min + b.Parameter * (q3Max - q3Min);

                    this.a.SideLength = this.q1 * this.q2 + this.q3;
                    this.b.SideLength = this.q1 * (1 - this.q2) + this.q3;
                    #endregion
                }
                else
                {
                    #region The case: c = 0
                    double q2Min = 0.0;
                    double q2Max = 1.0;

                    this.q2 = q2Min + a.Parameter * (q2Max - q2Min);

                    double q3Min = Math.Max(a.MinSideLength, b.MinSideLength);
                    double q3Max = Math.Min(a.MaxSideLength, b.MaxSideLength);

                    this.q3 = q3Min + b.Parameter * (q3Max - q3Min);

                    this.a.SideLength = this.q1 * this.q2 + this.q3;
                    this.b.SideLength = this.q1 * (1.0 - this.q2) + this.q3;

                    Debug.Assert(this.a.SideLength == this.b.SideLength,
                        "FlexibleTriangle.RecalculateSideLengths: " +
                        "In the case of c = 0 condition a = b must be satisfied");
                    #endregion
                }
            }
            else if (this.a.IsFlexible && !this.b.IsFlexible)
            {
                #region b is computed, a is flexible
                this.q1 = this.c.SideLength;
                if (this.c.SideLength > 0.0)
                {
                    this.q3 = this.b.MinSideLength;

                    double maxLength = this.c.SideLength + this.b.MinSideLength;
                    double minLength = (this.c.SideLength >= this.b.MinSideLength) ?
                        this.c.SideLength - this.b.MinSideLength : this.b.MinSideLength - this.c.SideLength;

                    minLength = Math.Max(this.a.MinSideLength, minLength);
                    maxLength = Math.Min(this.a.MaxSideLength, maxLength);

                    this.q2 = minLength + this.a.Parameter * (maxLength - minLength);

                    this.a.SideLength = this.q2;
                    this.b.SideLength = this.q3;
                }
                else
                {
                    this.q3 = this.b.MinSideLength;
                    this.q2 = this.b.MinSideLength;

                    this.a.SideLength = this.q2;
                    this.b.SideLength = this.q3;
                }
                #endregion
            }
            else if (this.b.IsFlexible && !this.a.IsFlexible)
            {
                #region a is computed, b is flexible
                this.q1 = this.c.SideLength;
                if (this.c.SideLength > 0.0)
                {
                    this.q2 = this.a.MinSideLength;

                    double maxLength = this.c.SideLength + this.a.MinSideLength;
                    double minLength = (this.c.SideLength >= this.a.MinSideLength) ?
                        this.c.SideLength - this.a.MinSideLength : this.a.MinSideLength - this.c.SideLength;


                    minLength = Math.Max(this.b.MinSideLength, minLength);
                    maxLength = Math.Min(this.b.MaxSideLength, maxLength);

                    this.q3 = minLength + this.b.Parameter * (maxLength - minLength);

                    this.a.SideLength = this.q2;
                    this.b.SideLength = this.q3;
                }
                else
                {
                    this.q2 = this.a.MinSideLength;
                    this.q3 = this.a.MinSideLength;

                    this.a.SideLength = this.q2;
                    this.b.SideLength = this.q3;
                }
                #endregion
            }
            else
            {
                #region Both a & b are computed
                this.q1 = this.c.SideLength;

                this.q2 = this.a.MinSideLength;
                this.q3 = this.b.MinSideLength;

                this.a.SideLength = this.q2;
                this.b.SideLength = this.q3;
                #endregion
            }

            if (DEBUG)
            {
                System.Diagnostics.Debug.WriteLine("q1 = " + this.q1.ToString("F2"));
                System.Diagnostics.Debug.WriteLine("q2 = " + this.q2.ToString("F2"));
                System.Diagnostics.Debug.WriteLine("q3 = " + this.q3.ToString("F2"));

                System.Diagnostics.Debug.WriteLine("c = " + this.c.SideLength.ToString("F2"));
                System.Diagnostics.Debug.WriteLine("a = " + this.a.SideLength.ToString("F2"));
                System.Diagnostics.Debug.WriteLine("b = " + this.b.SideLength.ToString("F2"));
                System.Diagnostics.Debug.WriteLine(string.Empty);
            }

            CheckBoundaryConditions();
        }

        /// <summary>
        /// Variant whose q2 range uses only the lower bounds with q3 = 0: q2 ≥ aMin/q1 from a =
        /// q1*q2 and q2 ≤ 1 - bMin/q1 from b = q1*(1 - q2); an inverted range throws. For q1 = 3
        /// with a and b in [1, 2] this gives [0.33, 0.67]. The q3 range is then checked before
        /// q3Min is clamped to 0.
        /// </summary>
        private void RecalculateSideLengthsTestVer1()
        {
            bool DEBUG = false;

            if (this.flexibleTriangleType == FlexibleTriangleType.Base)
            {
                // triangle side c is flexible
                this.c.SideLength =
                    (this.c.IsFlexible) ?
                    this.c.MinSideLength + this.c.Parameter * (this.c.MaxSideLength - this.c.MinSideLength) :
                    this.c.MinSideLength;
            }
            else
            {
                // In the case of a triangle with a specific flexible triangle type triangle sides need additional 
                // evaluation w.r.t. triangle side c
                Debug.Assert(c.IsFlexible == false, "The triangle side c of a child triangle cannot be flexible");

                double distanceAB = Vector3D.CalcDistance(this.A, this.B);
                if (!(distanceAB > 0.0))
                    throw new Base.OperationFailedException(
                        "The length of triangle side c provided by the parent triangle violates condition: c > 0", 
                        "FlexibleTriangle.RecalculateSideLengths");
                
                this.c.MaxSideLength = this.c.MinSideLength = this.c.SideLength = distanceAB;
            }

            // It's essential to recalculate triangle sides in a certain order:
            // a, b & c (start with defining 'c' that is required to evaluate generalized coordinates q2 & q3), 

            if (this.a.IsFlexible && this.b.IsFlexible)
            {
                this.q1 = this.c.SideLength;

                if (this.c.SideLength > 0.0)
                {
                    #region The case: c > 0

                    if (this.q1 == 0.0) this.q1 = FlexibleTriangle.LengthNull;

                    double q2Min = this.a.MinSideLength / this.q1;
                    double q2Max = 1.0 - this.b.MinSideLength / this.q1;

                    // q2Min is capped only from above and q2Max only from below; with non-negative
                    // bounds q2Min ≥ 0 and q2Max ≤ 1 already hold.
                    q2Min = Math.Min(1.0, q2Min);
                    q2Max = Math.Max(0.0, q2Max);

                    if (!(q2Min >= 0.0 && q2Min <= 1.0))
                        throw new Base.OperationFailedException(
                            "The calculated value of q2Min = " + q2Min.ToString("F2") + " does not satisfy condition: q2Min ϵ [0, 1]",
                            "FlexibleTriangle.RecalculateSideLengths");

                    if (!(q2Max >= 0.0 && q2Max <= 1.0))
                        throw new Base.OperationFailedException(
                            "The calculated value of q2Max = " + q2Max.ToString("F2") + " does not satisfy condition: q2Max ϵ [0, 1]",
                            "FlexibleTriangle.RecalculateSideLengths");

                    if (!(q2Min <= q2Max))
                        throw new Base.OperationFailedException(
                            "The calculated values of q2Min = " + q2Min.ToString("F2") + " and q2Max = "
                            + q2Max.ToString("F2") + "do not satisfy condition q2Min <= q2Max",
                            "FlexibleTriangle.RecalculateSideLengths");

                    if (DEBUG) System.Diagnostics.Debug.WriteLine(
                        "Calculated: q2 ϵ [" + q2Min.ToString("F2") + "," + q2Max.ToString("F2") + "]");

                    this.q2 = q2Min + a.Parameter * (q2Max - q2Min);

                    double comp1 = this.q1 * this.q2;
                    double comp2 = this.q1 - this.q1 * this.q2;



                    // The basic idea: 'q3' must satisfy all conditions set with respect to sides of the triangle 
                    // at once. The below code is an exemplification of this strategy.

                    double temp31 = this.a.MinSideLength - comp1;
                    double temp32 = this.a.MaxSideLength - comp1;
                    double temp33 = this.b.MinSideLength - comp2;
                    double temp34 = this.b.MaxSideLength - comp2;

                    // q3 must satisfy all four limits at once, so the larger lower limit and the
                    // smaller upper limit bound it.
                    double q3Min = Math.Max(temp31, temp33);
                    double q3Max = Math.Min(temp32, temp34);

                    if (!(q3Min <= q3Max))
                        throw new Base.OperationFailedException(
                            "The calculated values of q3Min = " + q3Min.ToString("F2") + " and q3Max = "
                            + q3Max.ToString("F2") + "do not satisfy condition q3Min <= q3Max",
                            "FlexibleTriangle.RecalculateSideLengths");

                    if (DEBUG) System.Diagnostics.Debug.WriteLine(
                        "Calculated: q3 ϵ [" + q3Min.ToString("F2") + "," + q3Max.ToString("F2") + "]");
                    q3Min = Math.Max(0.0, q3Min);
                    if (DEBUG) System.Diagnostics.Debug.WriteLine(
                        "Normalized: q3 ϵ [" + q3Min.ToString("F2") + "," + q3Max.ToString("F2") + "]");

                    this.q3 = q3Min + b.Parameter * (q3Max - q3Min);

                    this.a.SideLength = this.q1 * this.q2 + this.q3;
                    this.b.SideLength = this.q1 * (1.0 - this.q2) + this.q3;
                    #endregion
                }
                else
                {
                    #region The case: c = 0
                    double q2Min = 0.0;
                    double q2Max = 1.0;

                    this.q2 = q2Min + a.Parameter * (q2Max - q2Min);

                    double q3Min = Math.Max(a.MinSideLength, b.MinSideLength);
                    double q3Max = Math.Min(a.MaxSideLength, b.MaxSideLength);

                    this.q3 = q3Min + b.Parameter * (q3Max - q3Min);

                    this.a.SideLength = this.q1 * this.q2 + this.q3;
                    this.b.SideLength = this.q1 * (1.0 - this.q2) + this.q3;

                    Debug.Assert(this.a.SideLength == this.b.SideLength,
                        "FlexibleTriangle.RecalculateSideLengths: " +
                        "In the case of c = 0 condition a = b must be satisfied");
                    #endregion
                }
            }
            else if (this.a.IsFlexible && !this.b.IsFlexible)
            {
                #region b is computed, a is flexible
                this.q1 = this.c.SideLength;
                if (this.c.SideLength > 0.0)
                {
                    this.q3 = this.b.MinSideLength;

                    double maxLength = this.c.SideLength + this.b.MinSideLength;
                    double minLength = (this.c.SideLength >= this.b.MinSideLength) ?
                        this.c.SideLength - this.b.MinSideLength : this.b.MinSideLength - this.c.SideLength;

                    minLength = Math.Max(this.a.MinSideLength, minLength);
                    maxLength = Math.Min(this.a.MaxSideLength, maxLength);

                    this.q2 = minLength + this.a.Parameter * (maxLength - minLength);

                    this.a.SideLength = this.q2;
                    this.b.SideLength = this.q3;
                }
                else
                {
                    this.q3 = this.b.MinSideLength;
                    this.q2 = this.b.MinSideLength;

                    this.a.SideLength = this.q2;
                    this.b.SideLength = this.q3;
                }
                #endregion
            }
            else if (this.b.IsFlexible && !this.a.IsFlexible)
            {
                #region a is computed, b is flexible
                this.q1 = this.c.SideLength;
                if (this.c.SideLength > 0.0)
                {
                    this.q2 = this.a.MinSideLength;

                    double maxLength = this.c.SideLength + this.a.MinSideLength;
                    double minLength = (this.c.SideLength >= this.a.MinSideLength) ?
                        this.c.SideLength - this.a.MinSideLength : this.a.MinSideLength - this.c.SideLength;


                    minLength = Math.Max(this.b.MinSideLength, minLength);
                    maxLength = Math.Min(this.b.MaxSideLength, maxLength);

                    this.q3 = minLength + this.b.Parameter * (maxLength - minLength);

                    this.a.SideLength = this.q2;
                    this.b.SideLength = this.q3;
                }
                else
                {
                    this.q2 = this.a.MinSideLength;
                    this.q3 = this.a.MinSideLength;

                    this.a.SideLength = this.q2;
                    this.b.SideLength = this.q3;
                }
                #endregion
            }
            else
            {
                #region Both a & b are computed
                this.q1 = this.c.SideLength;

                this.q2 = this.a.MinSideLength;
                this.q3 = this.b.MinSideLength;

                this.a.SideLength = this.q2;
                this.b.SideLength = this.q3;
                #endregion
            }

            if (DEBUG)
            {
                System.Diagnostics.Debug.WriteLine("q1 = " + this.q1.ToString("F2"));
                System.Diagnostics.Debug.WriteLine("q2 = " + this.q2.ToString("F2"));
                System.Diagnostics.Debug.WriteLine("q3 = " + this.q3.ToString("F2"));

                System.Diagnostics.Debug.WriteLine("c = " + this.c.SideLength.ToString("F2"));
                System.Diagnostics.Debug.WriteLine("a = " + this.a.SideLength.ToString("F2"));
                System.Diagnostics.Debug.WriteLine("b = " + this.b.SideLength.ToString("F2"));
                System.Diagnostics.Debug.WriteLine(string.Empty);
            }

            CheckBoundaryConditions();
        }
        #endregion
        #endregion

        #region Auxiliary classes

        /// <summary>
        /// Holder for one side's flexibility flag, bounds, computed length and parameter, with no
        /// validation of its own; the constructors check the bounds and SetParameter checks the
        /// parameter range.
        /// </summary>
        private class FlexibleTriangleSide
        {
            /// <summary>
            /// Every constructor replaces these defaults before first use, except SideLength, which
            /// the side-length recalculation computes in every branch.
            /// </summary>
            bool isFlexible = false;
            double minSideLength = 1.0;
            double maxSideLength = 1.0;
            double sideLength = 1.0;
            double parameter = 1.0; // geometric parameter t, t ∈ [0, 1]

            public FlexibleTriangleSide() { }

            public bool IsFlexible
            {
                get { return isFlexible; }
                set { isFlexible = value; }
            }

            public double MaxSideLength
            {
                get { return maxSideLength; }
                set { maxSideLength = value; }
            }

            public double MinSideLength
            {
                get { return minSideLength; }
                set { minSideLength = value; }
            }

            public double SideLength
            {
                get { return sideLength; }
                set { sideLength = value; }
            }

            public double Parameter
            {
                get { return parameter; }
                set { parameter = value; }
            }
        }

        #endregion
    }
}

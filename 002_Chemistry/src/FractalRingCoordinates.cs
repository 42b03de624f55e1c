#define DEBUG

namespace Chemistry
{
    using System;
    using System.Diagnostics;
    using Base;
    using Space3D;
    using Mathematics;

    /// <summary>
    /// Represents the base class for fractal recursive representations of ring molecules
    /// </summary>
    public abstract class FractalRingCoordinates : RingCoordinates
    {
        #region Declarations

        #region Constants
        /// <summary>
        /// the double value that can be regarded as length null (singularity in dx/0)
        /// </summary>
        protected const double LengthNull = 0.000001;

        /// <summary>
        /// the double value that can be regarded as value null (singularity in dx/0)
        /// </summary>
        protected const double ValueNull = 0.000001;

        /// <summary>
        /// the double value that can be regarded as side-length null (singularity in dx/0)
        /// </summary>
        protected const double SideLengthNull = 0.000001;
        #endregion

        #region Data
        /// <summary>
        /// a stuct defining a fractal triangle
        /// </summary>
        public class Triangle
        {
            /// <summary>
            /// the surrounding triangle
            /// </summary>
            public Triangle parent = null;

            /// <summary>
            /// the embdeded triangles placed at b and c
            /// </summary>
            public Triangle[] child = new Triangle[3];

            /// <summary>
            /// the defining instance of the main branch
            /// </summary>
            public TernaryBranch mainBranch = TernaryBranch.Root;

            /// <summary>
            /// the three points A, B, C
            /// </summary>
            public Point3D[] point = new Point3D[3];

            /// <summary>
            /// the three triangle sides flexibility states
            /// </summary>
            public bool[] flexible = new bool[3];

            /// <summary>
            /// the three triangle sides foldability states
            /// </summary>
            public bool[] foldable = new bool[3];

            /// <summary>
            /// the three triangle sides of length a, b, c
            /// </summary>
            public double[] l = new double[3];

            /// <summary>
            /// the minimum length of a triangle side restricted by inner demands of boundaries to the surrounding triangle
            /// </summary>
            public double[] lmin = new double[3];

            /// <summary>
            /// the maximum length of a triangle side restricted by inner demands of boundaries to surrounding triangle
            /// </summary>
            public double[] lmax = new double[3];

            /// <summary>
            /// the maximum value of the free triangle side defining coordinate 
            /// </summary>
            public double[] qfMax = new double[3];

            /// <summary>
            /// the shift value of the triangle side defining coordinates
            /// </summary>
            public double[] s = new double[3];

            /// <summary>
            /// the localisation factor of the triangle side defining coordinates 
            /// </summary>
            public double[] f = new double[3];

            /// <summary>
            /// the scaled value of the triangle side defining coordinates
            /// </summary>
            public double[] qs = new double[3];

            /// <summary>
            /// the scaled and shifted value of the triangle side defining coordinates
            /// </summary>
            public double[] qf = new double[3];

            /// <summary>
            /// the metric factor for the triangle side of length c
            /// </summary>
            public double p = 1.0;

            /// <summary>
            /// the metric factors for the triangle sides of length a and b
            /// </summary>
            public double[] pf = { -1, +1 };

            /// <summary>
            /// Gets the triangle point A
            /// </summary>
            public Point3D A
            {
                // Index 0 holds A, index 1 holds B and index 2 holds C, matching the TrianglePoint
                // order used when the points are assigned.
                get { return this.point[0]; }
            }

            /// <summary>
            /// Gets the triangle point B
            /// </summary>
            public Point3D B
            {
                get { return this.point[1]; }
            }

            /// <summary>
            /// Gets the triangle point C
            /// </summary>
            public Point3D C
            {
                get { return this.point[2]; }
            }

            /// <summary>
            /// Gets the triangle side of length "a"
            /// </summary>
            public double a
            {
                // Side a lies opposite A, so it runs from C to B; it is measured from the current
                // points, not read from l[0], and the two agree only after RecalculatePoints2D has
                // run.
                get { return Vector3D.CalcDistance(this.point[2], this.point[1]); }
            }

            /// <summary>
            /// Gets the triangle side of length "b"
            /// </summary>
            public double b
            {
                // Side b lies opposite B, so it runs from C to A.
                get { return Vector3D.CalcDistance(this.point[2], this.point[0]); }
            }

            /// <summary>
            /// Gets the triangle side of length "c"
            /// </summary>
            public double c
            {
                // Side c lies opposite C and forms the baseline from A to B that a child triangle
                // takes over from its parent.
                get { return Vector3D.CalcDistance(this.point[1], this.point[0]); }
            }
        }
        #endregion

        /// <summary>
        /// a stuct defining a ring coordinates denoted by a specific definition within a fractal triangle
        /// </summary>
        public class RingCoordinate
        {
            private RingCoordinateType ringCoordinateType;

            private Triangle triangle;

            private TriangleSide triangleSide;

            /// <summary>
            /// Binds one normalized coordinate to a single side of a single triangle; the value
            /// itself lives in triangle.s at the index of that side, so no copy is held here.
            /// </summary>
            public RingCoordinate(RingCoordinateType ringCoordinateType, Triangle triangle, TriangleSide triangleSide)
            {
                this.ringCoordinateType = ringCoordinateType;
                this.triangle = triangle;
                this.triangleSide = triangleSide;
            }

            public RingCoordinateType RingCoordinateType
            {
                get
                {
                    return this.ringCoordinateType;
                }
            }

            public Triangle Triangle
            {
                get
                {
                    return this.triangle;
                }
            }

            public TriangleSide TriangleSide
            {
                get
                {
                    return this.triangleSide;
                }
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// standard empty constructor
        /// </summary>
        protected FractalRingCoordinates()
        {
        }
        #endregion

        #region Protected/Private methods

        /// <summary>
        /// recalculates the three triangle side lengths of the specified triangle in R²
        /// attention: if the triangle has child triangles embdeded, the triangle side c
        /// of each embdeded child traingle houses the entire network of embdeded triangles
        /// that directly emerge from the three triangle sides a and b of the parent triangle
        /// </summary>
        /// <param name="triangle">the triangle whose side lengths are to be recalculated</param>
        protected static void RecalculateSideLengths2D(Triangle triangle)
        {
            // Tracing is switched off by a local constant, so every isTraceActive branch below is
            // dead unless it is edited to true.
            bool isTraceActive = false;
            double q1 = 0.0, q2 = 0.0, q3 = 0.0;
            double q2Min, q2Max, q3Min, q3Max;
            
            // recalculate triangle side property through procrustean transformation,
            // if the specified triangle is an inner traingle, i.e. has a parent triangle,
            // the triangle side of length c is determined by the respective value of the parent;
            // otherwise the length c of the triangle side is calculated by the supplied coordinate value
            if (triangle.parent == null)
            {
                // get the 4th coordinate value q1 and scale and shift to the respective interval
                if (triangle.flexible[2])
                    triangle.l[2] = triangle.lmin[2] + (triangle.s[2] * (triangle.lmax[2] - triangle.lmin[2]));
                else triangle.l[2] = triangle.lmin[2];
            }
            else
            {
                // taking into account the embdeded child triangle structure, the triangle side of length c
                // CANNOT BE FLEXIBLE: simply outsource the corresponding section of coordintes to next level child triangle
                Debug.Assert(!triangle.flexible[2], "The triangle side c of a child triangle cannot be flexible");

                // check whether triangle side of length c has a positive length
                double l = Vector3D.CalcDistance(triangle.point[0], triangle.point[1]);
                // The negated comparison also rejects NaN, since NaN > 0 is false.
                if (!(l > 0.0))
                    throw new OperationFailedException("The length of triangle side c provided by the parent triangle violates condition: c > 0", "FractalRingCoordinates.RecalculateSideLengths2D");

                // the length of the side is determinded by the positions of the triangle base points
                // A and B spanning up the baseline of length c, i.e. take positions of A and B and
                // scale and shift to interval [lMin, lMax], where lMin = lMax = c
                triangle.l[2] = triangle.lmin[2] = triangle.lmax[2] = l;
            }

            // recalculate values of q2 and q3 and scale depending on foldability state
            if (triangle.flexible[0] && triangle.flexible[1])
            {
                // scale q2 to full unit interval
                q1 = triangle.l[2];
                // A zero baseline cannot be split proportionally by q2, so c = 0 takes the
                // degenerate branch below.
                if (triangle.l[2] > 0.0)
                {
                    // normal case with c > 0: state of triangle is at least bifoldable
                    // set auxiliary variables
                    q2Min = 0.0;
                    q2Max = 0.0;
                    // Always true, so the else branch with the fixed interval [0, 1] is never
                    // reached.
                    bool minMaxState = true;

                    // calculate q2 interval: provide handling for specified edge cases
                    if (minMaxState)
                    {
                        // q2 can range fully within unit interval: q2 ϵ [0, 1]
                        // with local constraints qMin and qMax being defined trivially by setting the folding angles such that:
                        //    * alpha = beta = PI
                        // (preset folding angles of two flexible sides to maximum possible value such that triangle side has zero length)
                        // this implies the following local functional constraints for the sides a and b:
                        //    * bMax = lMax + a - c = lMax + a - b1 - a1 = lMax + a - q1 - a1
                        //    * aMax = lMax + b - c = lMax + b - b1 - a1 = lMax + b - q1 - a1
                        //    * 1) bMax <= qMax
                        //    * 2) a >= lMax - qMax + q1 + a1
                        //    * 3) aMax <= qMax
                        //    * 4) b >= lMax - qMax + q1 + a1
                        // with local constraints qMin and qMax being defined non-trivially by setting the folding angles
                        // such that AT LEAST the bonds a or b reach their maximum length before the origin of the shortest
                        // bond of corresponding coorindate qMax reaches its maximum value:
                        //    * ((bmax≥lmax OR a≥lmin) => alpha=PI) OR ((amax≥lmax OR b≥lmin) => beta=PI)
                        //    * sets qMin<>0 in specific cases, leading to:
                        //    * 1+2) bMax >= qMax OR a >= qMax - qMin + a1 <=> bMax - qMax >= 0 OR a + qMin - qMax - a1 >= 0
                        //    * 3+4) aMax >= qMax OR b >= qMax - qMin + a1 <=> aMax - qMax >= 0 OR b + qMin - qMax - a1 >= 0

                        // calculate lower threshold of q2 interval
                        if (q1 - triangle.lmax[1] + triangle.lmin[0] >= triangle.lmin[0])
                            q2Min = 1.0 - (triangle.lmax[1] / q1);
                        else q2Min = (q1 - triangle.lmax[1] + triangle.lmin[0]) / (2.0 * q1);

                        // calculate upper threshold of q2 interval
                        if (q1 - triangle.lmax[0] + triangle.lmin[1] >= triangle.lmin[1])
                            q2Max = triangle.lmax[0] / q1;
                        else q2Max = (q1 - triangle.lmin[1] + triangle.lmax[0]) / (2.0 * q1);

                        // The thresholds are computed before clamping; they may fall outside [0,
                        // 1] until they are normalized below.
                        if (isTraceActive)
                            System.Diagnostics.Debug.WriteLine("Calculated: q2 ϵ [" + q2Min.ToString("F2") + "," + q2Max.ToString("F2") + "]");

                        // normalize results
                        q2Min = Math.Max(0.0, q2Min);
                        // Example: with q1 = 2, lmax[0] = 3 and lmin[1] = 0.000001 the first upper
                        // branch gives 3 / 2 = 1.5, which is clamped to 1.
                        q2Max = Math.Min(1.0, q2Max);

                        if (isTraceActive)
                            System.Diagnostics.Debug.WriteLine("Normalized: q2 ϵ [" + q2Min.ToString("F2") + "," + q2Max.ToString("F2") + "]");

                        // handle singularity in min-max procedure
                        if (!(q2Min <= q2Max))
                        {
                            string messageBase = " The calculated values of q2Min = " + q2Min.ToString("F2") + " and q2Max = " + q2Max.ToString("F2") + " do not satisfy condition q2Min <= q2Max strictly";
                            // A crossing smaller than ValueNull is treated as rounding noise and
                            // collapsed to one point, so q2 becomes fixed at that value.
                            if (MathExt.IsEqual(q2Min, q2Max, ValueNull))
                            {
                                q2Min = q2Max;
                                if (isTraceActive)
                                    System.Diagnostics.Debug.WriteLine(messageBase + ": CORRECTING TO: q2Min = q2Max");
                            }
                            else
                            {
                                if (isTraceActive)
                                    System.Diagnostics.Debug.WriteLine(messageBase + ": OPERATION FAILED");

                                // A real gap means no side lengths inside the bounds can fit this
                                // baseline.
                                throw new OperationFailedException("The calculated values of q2Min = " + q2Min.ToString("F2") + " and q2Max = " + q2Max.ToString("F2") + " do not satisfy condition q2Min <= q2Max", "FractalRingCoordinates.RecalculateSideLengths2D");
                            }
                        }
                    }
                    else
                    {
                        // the state of the triangle is defined by bifoldable (bfb) sides that can span up
                        // the complete unit interval, and linearly foldable foldable (aaa) / (bbb) or non-foldable (aaf) / (bbf) sides,
                        // that can NOT reach the unit interval and therfore must define local boundary conditions 0-1:
                        // local constraints qMax and qMin are defined trivially by setting the angles group-wise such that alpha=beta=PI/0
                        // this implies the following local functional constraints for bMax and aMax:
                        // bMax = lMax + a - c = lMax + a - b1 - a1 = lMax + a - q1 - a1
                        // aMax = lMax + b - c = lMax + b - b1 - a1 = lMax + b - q1 - a1
                        // implying: bMax <= qMax, a >= 0; aMax <= qMax, b >= 0
                        // implying consequently in the interval limits: qMin = 0, qMax = 1
                        q2Min = 0.0;
                        q2Max = 1.0;
                    }

                    // perform scaling
                    q2 = q2Min + (triangle.s[0] * (q2Max - q2Min));
                    // The baseline c is split at q2 into cTemp, the part for side a, and l23 = q1
                    // - cTemp, the part for side b; both sides then receive the same extra length
                    // q3.
                    double cTemp = q1 * q2;

                    // scale q3 to calculated interval
                    double l23 = q1 - cTemp;
                    // q3 must keep a = cTemp + q3 and b = l23 + q3 inside their own [lmin, lmax].
                    // Example: c = 2 and q2 = 0.5 give cTemp = l23 = 1, and lmax = 3 for both
                    // sides gives q3Max = 2.
                    q3Min = Math.Max((triangle.lmin[0] - cTemp), (triangle.lmin[1] - l23));
                    q3Max = Math.Min((triangle.lmax[0] - cTemp), (triangle.lmax[1] - l23));

                    if (isTraceActive)
                        System.Diagnostics.Debug.WriteLine("Calculated: q3 ϵ [" + q3Min.ToString("F2") + "," + q3Max.ToString("F2") + "]");

                    // normalize results
                    q3Min = Math.Max(0.0, q3Min);

                    // Only q3Min is clamped to 0; q3Max can still be negative and is then caught
                    // by the check below.
                    if (isTraceActive)
                        System.Diagnostics.Debug.WriteLine("Normalized: q3 ϵ [" + q3Min.ToString("F2") + "," + q3Max.ToString("F2") + "]");

                    // handle singularity in min-max procedure
                    if (!(q3Min <= q3Max))
                    {
                        string messageBase = " The calculated values of q3Min = " + q3Min.ToString("F2") + " and q3Max = " + q3Max.ToString("F2") + " do not satisfy condition q3Min <= q3Max strictly";
                        if (MathExt.IsEqual(q3Min, q3Max, ValueNull))
                        {
                            q3Min = q3Max;
                            if (isTraceActive)
                                System.Diagnostics.Debug.WriteLine(messageBase + ": CORRECTING TO: q3Min = q3Max");
                        }
                        else
                        {
                            if (isTraceActive)
                                System.Diagnostics.Debug.WriteLine(messageBase + ": OPERATION FAILED");

                            throw new OperationFailedException("The calculated values of q3Min = " + q3Min.ToString("F2") + " and q3Max = " + q3Max.ToString("F2") + " do not satisfy condition q3Min <= q3Max", "FractalRingCoordinates.RecalculateSideLengths2D");
                        }
                    }

                    // s[1] steps q3 linearly across its interval, so 0.5 gives its midpoint.
                    q3 = q3Min + (triangle.s[1] * (q3Max - q3Min));

                    // recalculate the originating sides
                    triangle.l[0] = cTemp + q3;
                    // Since a - b = cTemp - l23, the difference between the sides never exceeds c,
                    // so side c is never longer than a + b.
                    triangle.l[1] = l23 + q3;

                    if (isTraceActive)
                    {
                        System.Diagnostics.Debug.WriteLine("q1 = " + q1.ToString("F2"));
                        System.Diagnostics.Debug.WriteLine("q2 = " + q2.ToString("F2"));
                        System.Diagnostics.Debug.WriteLine("q3 = " + q3.ToString("F2"));
                        System.Diagnostics.Debug.WriteLine("c = " + triangle.l[2].ToString("F2"));
                        System.Diagnostics.Debug.WriteLine("a = " + triangle.l[0].ToString("F2"));
                        System.Diagnostics.Debug.WriteLine("b = " + triangle.l[1].ToString("F2"));
                        System.Diagnostics.Debug.WriteLine(string.Empty);
                    }
                }
                else
                {
                    // degenerated singularity case with c = 0: state of triangle is at least foldable: (bbb) or (bbf)
                    // set parameters to perform fully planar construction

                    // set loacl boundary conditions (no foldability)
                    q2Min = 0.0;
                    // With c = 0, q2 has no effect on the side lengths because q1 is 0.
                    q2Max = 1.0;

                    // perform scaling
                    q2 = q2Min + (triangle.s[0] * (q2Max - q2Min));

                    // scale q3 to calculated interval
                    q3Min = Math.Max(triangle.lmin[0], triangle.lmin[1]);
                    q3Max = Math.Min(triangle.lmax[0], triangle.lmax[1]);
                    // The shared extra length must lie within both sides' bounds, so the
                    // intersection of the two intervals is used.
                    q3 = q3Min + (triangle.s[1] * (q3Max - q3Min));

                    // recalculate the originating sides
                    triangle.l[0] = (q1 * q2) + q3;
                    triangle.l[1] = (q1 * (1.0 - q2)) + q3;
                    // Exact equality holds because q1 is 0, which leaves both sides equal to q3.
                    Debug.Assert(triangle.l[0] == triangle.l[1], "FractalRingCoordinates.RecalculateSideLengths2D: In the case of c = 0 condition a = b must be satisfied");
                }
            }
            else if (triangle.flexible[0] && !triangle.flexible[1])
            {
                // scale q2 to full unit interval
                q1 = triangle.l[2];
                if (triangle.l[2] > 0.0)
                {
                    // normal case with c > 0: state of triangle is unifoldable (bff)

                    // calculate lower and upper bounds and then scale q2
                    q3 = triangle.lmin[1];
                    // With b fixed at lmin[1], the triangle inequality limits a to the range |c -
                    // b| to c + b, further cut to a's own bounds.
                    q3Max = triangle.l[2] + triangle.lmin[1];
                    q3Min = (triangle.l[2] >= triangle.lmin[1] ? triangle.l[2] - triangle.lmin[1] : triangle.lmin[1] - triangle.l[2]);
                    q3Min = Math.Max(triangle.lmin[0], q3Min);
                    q3Max = Math.Min(triangle.lmax[0], q3Max);
                    // In this branch q2 carries the length of side a, and s[0] scales it across
                    // the allowed range.
                    q2 = q3Min + (triangle.s[0] * (q3Max - q3Min));

                    // recalculate q3 parameter: the transitive bondy given by lMin[1], 
                    // i.e. the length of the free unit-foldable side that is defined as minimum length.
                    // the value of q3 is thereby recalculated from length of the linearily foldable bridge side
                    // and the origianting landscape-side:
                    // q2 = sMin + (s * (sMax - sMin)) where sMin = a1 >= 0 and sMax = a1 + lMax
                    // l2 = q2 = q3 + lMin -> so q3 = val - lMin
                    triangle.l[0] = q2;
                    // b stays at its fixed length lmin[1], which for a non-flexible side equals
                    // lmax[1].
                    triangle.l[1] = q3;
                }
                else
                {
                    // singularity case with c = 0: state of triangle is flat-foldable (bff)
                    // the two flexible triangle sides a and b provide exactly the same coordinate
                    q3 = triangle.lmin[1];
                    q2 = triangle.lmin[1];
                    triangle.l[0] = q2;
                    triangle.l[1] = q3;
                }
            }
            else if (triangle.flexible[1] && !triangle.flexible[0])
            {
                // scale q2 to full unit interval
                q1 = triangle.l[2];
                if (triangle.l[2] > 0.0)
                {
                    // normal case with c > 0: state of triangle is unifoldable (fbb)

                    // calculate lower and upper bounds and then scale q2
                    q2 = triangle.lmin[0];
                    // This mirrors the branch above: a is fixed at lmin[0], and b is limited to |c
                    // - a| to c + a and then to its own bounds.
                    q3Max = triangle.l[2] + triangle.lmin[0];
                    q3Min = (triangle.l[2] >= triangle.lmin[0] ? triangle.l[2] - triangle.lmin[0] : triangle.lmin[0] - triangle.l[2]);
                    q3Min = Math.Max(triangle.lmin[1], q3Min);
                    q3Max = Math.Min(triangle.lmax[1], q3Max);
                    // Here the coordinate is s[1], the value stored for side B.
                    q3 = q3Min + (triangle.s[1] * (q3Max - q3Min));

                    // recalculate q3 parameter: the transitive bondy given by lMin[0], 
                    // i.e. the length of the free unit-foldable side that is defined as minimum length.
                    // the value of q3 is thereby recalculated from length of the linearily foldable bridge side
                    // and the origianting landscape-side:
                    // q3 = sMin + (s * (sMax - sMin)) where sMin = c1 = b1 - a1 >= 0 and sMax = c1 + lMax
                    // l2 = q3 = q2 + lMin -> so q2 = val - lMin
                    triangle.l[0] = q2;
                    triangle.l[1] = q3;
                }
                else
                {
                    // singularity case with c = 0: state of triangle is flat-foldable (fbb)
                    // the two flexible triangle sides a and b provide exactly the same coordinate
                    q2 = triangle.lmin[0];
                    // With c = 0 the triangle inequality forces b = a, so b takes a's fixed length
                    // and s[1] is ignored.
                    q3 = triangle.lmin[0];
                    triangle.l[0] = q2;
                    triangle.l[1] = q3;
                }
            }
            else
            {
                // parameters remain unchanged -> no flexible sides -> degenerated singularity case: state of triangle is flat-foldable (fff)
                // the triangle is not flexible at all
                q1 = triangle.l[2];
                // With no flexible side, both sides take their fixed lengths and no coordinate
                // value is read.
                q2 = triangle.lmin[0];
                q3 = triangle.lmin[1];
                triangle.l[0] = q2;
                triangle.l[1] = q3;
            }

            if (isTraceActive)
            {
                System.Diagnostics.Debug.WriteLine("q1 = " + q1.ToString("F2"));
                System.Diagnostics.Debug.WriteLine("q2 = " + q2.ToString("F2"));
                System.Diagnostics.Debug.WriteLine("q3 = " + q3.ToString("F2"));
                System.Diagnostics.Debug.WriteLine("c = " + triangle.l[2].ToString("F2"));
                System.Diagnostics.Debug.WriteLine("a = " + triangle.l[0].ToString("F2"));
                System.Diagnostics.Debug.WriteLine("b = " + triangle.l[1].ToString("F2"));
                System.Diagnostics.Debug.WriteLine(string.Empty);
            }

            // check boundary conditions of calculated values of recalculated triangle side lengths
            CheckBoundaryConditions(triangle);
        }

        /// <summary>
        /// recalculates the positions of the 3 triangle points of the specified triangle in R²
        /// </summary>
        /// <param name="triangle">the triangle whose points are to be recalculated</param>
        protected static void RecalculatePoints2D(Triangle triangle)
        {
            // C is computed in a local frame with its base on the x-axis; it is placed into world
            // coordinates below.
            Vector3D c = FlexibleTriangle.CalculatePointC(triangle.l[0], triangle.l[1], triangle.l[2]);
            // A root triangle defines the frame, with A at the origin and B on the x-axis at
            // distance c.
            if (triangle.parent == null)
            {
                // the branch starts from root, set absolute points
                triangle.point[0].Set(0.0, 0.0, 0.0);
                triangle.point[1].Set(triangle.l[2], 0.0, 0.0);
                triangle.point[2].Set(c);
            }
            else
            {
                // child branch takes its base points A and B from parent triangle:
                // take the C position of the child and rotate to orgininal position
                // if (A == B), the triangle is fixed and no rotation is performed

                // get twist angle along the main rotational axis
                double twistAngle = c.GetInternalAngle(Vector3D.Ex);

                // set the rotation operator around ez axis
                Vector3D rotRoot = Vector3D.CalcDifference(triangle.point[1], triangle.point[0]);
                // Without a direction from A to B, the rotation that places C cannot be defined.
                if (Vector3D.IsNull(rotRoot))
                    throw new OperationFailedException("In the case of [c = 0  =>  A = B] point C of a child triangle is not defined clearly", "FractalRingCoordinates.RecalculatePoints2D");

                // Scaling the baseline direction to |AC| and turning it by C's angle from the
                // x-axis gives AC in the parent's frame.
                rotRoot.SetLength(c.Length);
                // This turns about the z-axis only, so a result kept in the plane depends on A and
                // B having z = 0.
                rotRoot.Rotate(CartesianAxis3D.Z, twistAngle);

                // update the respective point position
                triangle.point[2].SetToSum(triangle.point[0], rotRoot);
            }
        }

        /// <summary>
        /// helper method that is called to actively ensure the boundary conditions for triangle-sides
        /// </summary>
        /// <param name="triangle">the triangle for whose sides to check</param>
        protected static void CheckBoundaryConditions(Triangle triangle)
        {
            // Tracing is always off here, so the relaxed check is the one that always runs.
            bool isTraceActive = false;
            if (isTraceActive)
            {
                // strict but problematic:
                if (!(triangle.l[2] >= triangle.lmin[2] && triangle.l[2] <= triangle.lmax[2]))
                    throw new Exception("FractalRingCoordinates.CheckBoundaryConditions: The length of triangle side c violates boundary condition: c ϵ [cMin, cMax]");
                if (!(triangle.l[0] >= triangle.lmin[0] && triangle.l[0] <= triangle.lmax[0]))
                    throw new Exception("FractalRingCoordinates.CheckBoundaryConditions: The length of triangle side a violates boundary condition: a ϵ [aMin, aMax]");
                if (!(triangle.l[1] >= triangle.lmin[1] && triangle.l[1] <= triangle.lmax[1]))
                    throw new Exception("FractalRingCoordinates.CheckBoundaryConditions: The length of triangle side b violates boundary condition: b ϵ [bMin, bMax]");
            }
            else
            {
                // more relaxed version:
                double delta = ValueNull;
                // A tolerance of ValueNull absorbs rounding from the scaling steps, where exact
                // bounds can miss by the last bits.
                if (!(triangle.l[2] + delta >= triangle.lmin[2] && triangle.l[2] - delta <= triangle.lmax[2]))
                    throw new Exception("FractalRingCoordinates.CheckBoundaryConditions: The length of triangle side c violates boundary condition: c ϵ [cMin, cMax]");
                if (!(triangle.l[0] + delta >= triangle.lmin[0] && triangle.l[0] - delta <= triangle.lmax[0]))
                    throw new Exception("FractalRingCoordinates.CheckBoundaryConditions: The length of triangle side a violates boundary condition: a ϵ [aMin, aMax]");
                if (!(triangle.l[1] + delta >= triangle.lmin[1] && triangle.l[1] - delta <= triangle.lmax[1]))
                    throw new Exception("FractalRingCoordinates.CheckBoundaryConditions: The length of triangle side b violates boundary condition: b ϵ [bMin, bMax]");
            }
        }
        #endregion
    }
    /* end:class */
}
/* end:namespace */

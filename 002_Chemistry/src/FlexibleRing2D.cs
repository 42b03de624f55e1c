/*
 * Builds a cycle of N points with equal edge lengths laid out in the XY plane, then describes its
 * shape by N − 3 ring coordinates taken from a triangulation of the ring. The constructor checks
 * its arguments and places the points. SetupRingCoordinates must be called afterwards: it asks
 * FractalRingTriangulatorPS for triangles over the ring, wraps each triangle's three points in a
 * FlexibleTriangle, and records every side that triangle reports as flexible. The ring-coordinate
 * getter and setter then read and write parameters on those triangles, and
 * RingCoordinatesToCartesians calls InternalToCartesian on each triangle. The pseudo-coordinate
 * members expose no coordinates.
 */
using System;
using System.Collections.Generic;

using Base;

using Mathematics;
using Space3D;

namespace Chemistry
{
    /// <summary>
    /// The FlexibleRing2D type.
    /// </summary>
    public class FlexibleRing2D : Skeleton3D<Point3D>
    {
        #region Private constant members

        /// <summary>
        /// First value of the side-length pair given to FlexibleTriangle for a side whose id span
        /// covers more than one ring edge; a side spanning a single edge gets 1.0 there instead.
        /// </summary>
        private const double EdgeLengthNull = 1E-6;

        #endregion
        
        #region Private data members

        /// <summary>
        /// Ties one ring coordinate to the triangle and side that hold its value. The accessors
        /// read and write through these pairs, so the order of ringCoordinates fixes the coordinate
        /// indices.
        /// </summary>
        private struct RingCoordinate
        {
            public FlexibleTriangle FlexibleTriangle;
            public TriangleSide TriangleSide;

            public RingCoordinate(FlexibleTriangle flexibleTriangle, TriangleSide triangleSide)
            {
                this.FlexibleTriangle = flexibleTriangle;
                this.TriangleSide = triangleSide;
            }
        }

        /// <summary>
        /// Filled by SetupFlexibleTriangles in the triangulator's output order: base triangle
        /// first, then each level of children, so every triangle comes after its parent. Empty
        /// until SetupRingCoordinates runs.
        /// </summary>
        private List<FlexibleTriangle> flexibleTriangles = new List<FlexibleTriangle>();
        /// <summary>
        /// One entry per flexible side, side a before side b within each triangle;
        /// SetupRingCoordinates throws unless this ends up with exactly N − 3 entries.
        /// </summary>
        private List<RingCoordinate> ringCoordinates = new List<RingCoordinate>();

        #endregion

        #region Constructors and destructor

        /// <summary>
        /// Constructs an instance of an object of type FlexibleRing2D.
        /// </summary>
        /// <param name="ringSize">The size of a ring: <b>N</b>.</param>
        /// <param name="edgeLength">The length of an edge: <b><i>l</i></b>.</param>
        public FlexibleRing2D(int ringSize, double edgeLength)
        {
            // Three points make the smallest cycle; the triangulator's base triangle would also
            // get colliding ids for N = 2.
            if (ringSize < 3)
            {
                throw new System.ArgumentOutOfRangeException(
                    "ringSize",
                    "The size of a ring must satisfy condition: n ≥ 3"
                );
            }

            // Written as a negated comparison so that NaN is rejected together with zero and
            // negative lengths.
            if (!(edgeLength > 0.0))
            {
                throw new System.ArgumentOutOfRangeException(
                    "edgeLength",
                    "The length of an edge must satisfy condition: l > 0"
                );
            }

            this.Initialize(ringSize, edgeLength);
        }
        
        #endregion
        
        #region Private methods
        
        /// <summary>
        /// Creates the points and the cycle edges, then walks from the origin along the angles from
        /// RegularPolygon.GetPolarAngles so that each placed edge has length edgeLength. It builds
        /// no triangles or ring coordinates.
        /// </summary>
        private void Initialize(int ringSize, double edgeLength)
        {
            #region Constructs a cycle graph C_n
            int N = ringSize;

            for (int i = 0; i < N; ++i)
            {
                // Points get ids 1 to N in creation order at indexes 0 to N − 1; Connect below
                // works on these ids, GetPoint on the indexes.
                this.Add(new Point3D(i + 1));
            }

            for (int i = 1; i < N; ++i)
            {
                this.Connect(i, i + 1);
            }

            // The closing edge from id N back to id 1 turns the path into a cycle.
            this.Connect(N, 1);
            #endregion

            #region Initial conformation of a ring - an isosceles polygon
            double[] polarAngles = RegularPolygon.GetPolarAngles(ringSize);

            // initial position
            this.GetPoint(0).Set(Vector3D.Null);

            // The first edge runs along +x, so index 1 sits at (l, 0, 0) and the ring's
            // orientation is fixed.
            this.GetPoint(1).Set(edgeLength, 0.0, 0.0);
            Point3D prior = this.GetPoint(1);

            for (int i = 2; i < N; ++i)
            {
                // Each further point is the previous one plus a step of length l in direction
                // polarAngles[i − 1]; for N = 4 the points at indexes 2 and 3 use polarAngles[1]
                // and polarAngles[2].
                double x = edgeLength * System.Math.Cos(polarAngles[i - 1]);
                double y = edgeLength * System.Math.Sin(polarAngles[i - 1]);
                double z = 0.0;

                Point3D point = this.GetPoint(i);
                {
                    point.Set(x, y, z);
                    point.Add(prior); // translate by previous point
                }

                prior = point;
            }
            #endregion
        }
        
        #endregion

        #region Public members: Function3D Members

        /// <summary>
        /// The number of ring coordinates: <code>N-3</code>.
        /// </summary>
        public int CountRingCoordinates
        {
            // Zero until SetupRingCoordinates has run; afterwards N − 3, because that method
            // throws for any other count.
            get { return ringCoordinates.Count; }
        }

        /// <summary>
        /// Gets the generalized ring coordinate Q with the given index.
        /// </summary>
        /// <param name="index">The index of a ring coordinate.</param>
        /// <returns>The coordinate Q value.</returns>
        public double GetRingCoordinate(int index)
        {
            // List indexer: an index outside 0 to CountRingCoordinates − 1, which includes every
            // index before setup, throws ArgumentOutOfRangeException.
            RingCoordinate coordinate = ringCoordinates[index];

            return coordinate.FlexibleTriangle.GetParameter(coordinate.TriangleSide);
        }

        /// <summary>
        /// Sets the generalized ring coordinate Q with the given index.
        /// </summary>
        /// <param name="index">The index of a ring coordinate.</param>
        /// <param name="value">The coordinate Q value.</param>
        public void SetRingCoordinate(int index, double value)
        {
            RingCoordinate coordinate = ringCoordinates[index];

            // Writes only the triangle's parameter, passing false as the third argument. Cartesian
            // positions are handled separately by RingCoordinatesToCartesians.
            coordinate.FlexibleTriangle.SetParameter(coordinate.TriangleSide, value, false);
        }

        /// <summary>
        /// Gets the generalized ring coordinate Q domain with the given index.
        /// </summary>
        /// <param name="index">The index of a ring coordinate.</param>
        /// <returns>The coordinate Q domain: <c>(0, 1)</c>.</returns>
        public double[] GetRingCoordinateDomain(int index)
        {
            // Returns a new array {0, 1} on each call and ignores index, so callers may change it
            // without side effects.
            double[] domain = new double[2];
            domain[1] = 1.0;

            return domain;
        }

        /// <summary>
        /// Computes for all flexible triangles the complementary coordinate.
        /// </summary>
        public void RingCoordinatesToCartesians()
        {
            // Runs through the triangles in list order, base first and every child after its
            // parent, calling InternalToCartesian on each one.
            for (int i = 0; i < flexibleTriangles.Count; ++i)
            {
                flexibleTriangles[i].InternalToCartesian();
            }
        }

        /// <summary>
        /// Sets up "flexible triangles" and "generalized ring coordinates".
        /// The method should be called after creation of an instance.
        /// </summary>
        public void SetupRingCoordinates()
        {
            // Rebuilds the triangle list from scratch, so repeated calls replace the triangles
            // instead of appending to them.
            this.SetupFlexibleTriangles();

            ringCoordinates.Clear();

            for (int i = 0; i < flexibleTriangles.Count; ++i)
            {
                FlexibleTriangle triangle = flexibleTriangles[i];

                // Asks the FlexibleTriangle itself which sides are flexible, not the static
                // IsFlexible helper below; side c is never recorded as a coordinate.
                if (triangle.IsFlexible(TriangleSide.a))
                {
                    ringCoordinates.Add(new RingCoordinate(triangle, TriangleSide.a));
                }

                if (triangle.IsFlexible(TriangleSide.b))
                {
                    ringCoordinates.Add(new RingCoordinate(triangle, TriangleSide.b));
                }
            }

            int N = this.CountPoints;
            // Example N = 5: the triangles by id are (5,1,3), (3,1,2) and (5,3,4), and only the
            // base gets flexible length pairs, for sides a and b, matching 2 = N − 3. If the count
            // differs, the exception leaves both lists filled.
            if (ringCoordinates.Count != N - 3)
            {
                throw new Base.OperationFailedException(
                    "The number of generalized coordinates differs from the expected theoretical value: N-3",
                    "FlexibleRing2D.SetupRingCoordinates"
                );
            }
        }

        /// <summary>
        /// Turns each id triangle from FractalRingTriangulatorPS into a FlexibleTriangle over the
        /// ring's points. Sides a and b get a length pair chosen by the static IsFlexible test, and
        /// the E and F lengths stay 1.0.
        /// </summary>
        private void SetupFlexibleTriangles()
        {
            flexibleTriangles.Clear();

            #region Triangulation of a ring: PS or MS

            // PS triangulation
            FractalRingTriangulator triangulator = new FractalRingTriangulatorPS();

            FractalRingTriangulator.Triangle[] triangles = triangulator.Triangulate(this.CountPoints);

            for (int i = 0; i < triangles.Length; ++i)
            {
                FractalRingTriangulator.Triangle triangle = triangles[i];

                // Corners are fetched by index: IdToIndex maps triangulator id N to index 0 and
                // any other id k to index k.
                Point3D pointA = this.GetPoint(triangle.IndexA);
                Point3D pointB = this.GetPoint(triangle.IndexB);
                Point3D pointC = this.GetPoint(triangle.IndexC);

                double defaultValue = 1.0;
                double nullValue = EdgeLengthNull;

                double flexibleA = defaultValue;
                double flexibleB = defaultValue;

                double lengthSideA = defaultValue;
                double lengthSideB = defaultValue;
                double lengthSideC = defaultValue;
                double lengthSideD = defaultValue;
                double lengthSideE = defaultValue;
                double lengthSideF = defaultValue;

                // longer triangle
                if (triangle.TriangleType == FractalRingTriangulator.TriangleType.Base)
                {
                    lengthSideE = lengthSideF = defaultValue;

                    // SideA
                    if (FlexibleRing2D.IsFlexible(TriangleSide.a, triangle))
                    {
                        // A flexible side a, whose span from IdB to IdC covers more than one ring
                        // edge, gets the pair (1E-6, IdC − IdB); for base (5,1,3) that is (1E-6,
                        // 2).
                        lengthSideA = nullValue;
                        lengthSideB = defaultValue * (triangle.IdC - triangle.IdB);
                    }
                    else
                    {
                        // A side spanning a single ring edge gets (1, 1).
                        lengthSideA = defaultValue;
                        lengthSideB = defaultValue;
                    }

                    // SideB
                    if (FlexibleRing2D.IsFlexible(TriangleSide.b, triangle))
                    {
                        // Side b spans IdC to IdA; for base (5,1,3) it gets (1E-6, 5 − 3 = 2).
                        lengthSideC = nullValue;
                        lengthSideD = defaultValue * (triangle.IdA - triangle.IdC);
                    }
                    else
                    {
                        lengthSideC = defaultValue;
                        lengthSideD = defaultValue;
                    }

                    // The base triangle is built with FlexibleTriangleType.Base directly, the same
                    // value ToFlexibleTriangleType returns for it.
                    flexibleTriangles.Add(
                        new FlexibleTriangle(
                            pointA, pointB, pointC,
                            lengthSideE, lengthSideF,
                            lengthSideA, lengthSideB,
                            lengthSideC, lengthSideD,
                            FlexibleTriangleType.Base
                        )
                    );
                }
                // shorter triangle
                else
                {
                    // SideA
                    if (FlexibleRing2D.IsFlexible(TriangleSide.a, triangle))
                    {
                        lengthSideA = nullValue;
                        lengthSideB = defaultValue * (triangle.IdC - triangle.IdB);
                    }
                    else
                    {
                        lengthSideA = defaultValue;
                        lengthSideB = defaultValue;
                    }

                    // SideB
                    if (FlexibleRing2D.IsFlexible(TriangleSide.b, triangle))
                    {
                        lengthSideC = nullValue;
                        lengthSideD = defaultValue * (triangle.IdA - triangle.IdC);
                    }
                    else
                    {
                        lengthSideC = defaultValue;
                        lengthSideD = defaultValue;
                    }

                    // TriangleType
                    FlexibleTriangleType type = FlexibleRing2D.ToFlexibleTriangleType(triangle.TriangleType);

                    // Left and right children use the same length rules as the base and differ
                    // only in the type, which comes from ToFlexibleTriangleType.
                    flexibleTriangles.Add(
                        new FlexibleTriangle(
                            pointA, pointB, pointC,
                            lengthSideE, lengthSideF,
                            lengthSideA, lengthSideB,
                            lengthSideC, lengthSideD,
                            type
                        )
                    );
                }
            }

            // for visualization: boundary only
            bool boundaryOnly = false;
            if (boundaryOnly)
            {
                for (int i = 1; i < triangles.Length; ++i)
                {
                    Point3D pointA = this.GetPoint(triangles[i].IndexA);
                    Point3D pointB = this.GetPoint(triangles[i].IndexB);

                    this.Connect(pointA.Id, pointB.Id);
                }
            }

            #endregion
        }

        /// <summary>
        /// Side a spans ids B to C, side b C to A, side c B to A. A side counts as flexible when
        /// its span is more than one edge, so another ring point lies between its ends. Triangle
        /// (3,1,2): side a spans 2 − 1 = 1 and is rigid. Any other enum value gives false.
        /// </summary>
        private static bool IsFlexible(TriangleSide triangleSide, FractalRingTriangulator.Triangle triangle)
        {
            switch(triangleSide)
            {
                case TriangleSide.a:
                {
                    return triangle.IdC - triangle.IdB > 1;
                }
                case TriangleSide.b:
                {
                    return triangle.IdA - triangle.IdC > 1;
                }
                case TriangleSide.c:
                {
                    return triangle.IdA - triangle.IdB > 1;
                }
            }

            return false;
        }

        /// <summary>
        /// Maps the triangulator's type to the FlexibleTriangle type of the same name; a value
        /// outside the three cases falls back to Base.
        /// </summary>
        private static FlexibleTriangleType ToFlexibleTriangleType(FractalRingTriangulator.TriangleType triangleType)
        {
            switch(triangleType)
            {
                case FractalRingTriangulator.TriangleType.Base:
                {
                    return FlexibleTriangleType.Base;
                }
                case FractalRingTriangulator.TriangleType.Left:
                {
                    return FlexibleTriangleType.Left;
                }
                case FractalRingTriangulator.TriangleType.Right:
                {
                    return FlexibleTriangleType.Right;
                }
            }

            return FlexibleTriangleType.Base;
        }

        #endregion

        #region Public members: PseudoFunction3D Members

        /// <summary>
        /// Pseudo ring coordinate of variable dimension.
        /// </summary>
        public int CountPseudoRingCoordinates
        {
            // Returns zero, so no index is in range for the pseudo-coordinate accessors that
            // follow.
            get { return 0; }
        }

        /// <summary>
        /// Gets the generalized pseudo ring coordinate Q with the given index.
        /// </summary>
        /// <param name="index">The index of a pseudo ring coordinate.</param>
        /// <returns>The pseudo ring coordinate Q value.</returns>
        public double GetPseudoRingCoordinate(int index)
        {
            // Returns NaN for every index without any range check.
            return double.NaN;
        }

        /// <summary>
        /// Sets the generalized pseudo ring coordinate Q with the given index.
        /// </summary>
        /// <param name="index">The index of a pseudo ring coordinate.</param>
        /// <param name="value">The pseudo ring coordinate Q value.</param>
        public void SetPseudoRingCoordinate(int index, double value)
        {
        }

        /// <summary>
        /// Gets the generalized pseudo ring coordinate Q domain with the given index.
        /// </summary>
        /// <param name="index">The index of a pseudo ring coordinate.</param>
        /// <returns>The pseudo ring coordinate Q domain: <c>(NaN, NaN)</c>.</returns>
        public double[] GetPseudoRingCoordinateDomain(int index)
        {
            // Both bounds are NaN, so every comparison against this domain evaluates to false.
            double[] domain = new double[2];
            
            domain[0] = double.NaN;
            domain[1] = double.NaN;

            return domain;
        }

        #endregion
    }
}

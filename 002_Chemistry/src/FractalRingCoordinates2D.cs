namespace Chemistry
{
    using System;
    using System.Collections.Generic;
    using Base;
    using Space3D;
    using Mathematics;

    /// <summary>
    /// Represents an arbitrary hierarchical structure based on hierarchical nesting of occurrences of triangular transformations (scaling, stretching, rotating) of a starting triangle.
    /// </summary>
    public class FractalRingCoordinates2D : FractalRingCoordinates
    {
        #region Declarations

        #region Data
        /// <summary>
        /// the vertices of the ring
        /// </summary>
        private Point3D[] vR = null;

        /// <summary>
        /// the bond lengths of the ring
        /// </summary>
        private double[] beta = null;
        #endregion

        #region Fields

        /// <summary>
        /// the triangles on which the recursive subdivision bases
        /// </summary>
        private List<FractalRingCoordinates.Triangle> triangles = null;

        #endregion

        #region Ring Coordinate Paramters
        /// <summary>
        /// the collection of generalized ring coordinates
        /// </summary>
        private List<RingCoordinate> ringCoordinates = null;

        /// <summary>
        /// the domain in which the generalized ring coordinates are defined
        /// </summary>
        private double[] ringCoordinateDomain = { 0.0, 1.0 };
        #endregion

        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="FractalRingCoordinates2D"/> class.
        /// </summary>
        /// <param name="ringSize">Size of the ring.</param>
        /// <param name="bondLength">Length of the bond.</param>
        public FractalRingCoordinates2D(int ringSize, double bondLength)
        {
            // initialize data structure
            this.Initialize2D(ringSize, bondLength);

            // setup the recursive triangle representation
            this.SetupTriangleFractal2D();

            // collect the recursive ring coordinates
            this.SetupRingCoordinates2D();

            // assign default values
            this.AssignRingCoordinateDefaults2D();
        }        

        /// <summary>
        /// Initializes a new instance of the <see cref="FractalRingCoordinates2D"/> class.
        /// </summary>
        /// <param name="ringSize">Size of the ring.</param>
        /// <param name="bondLengths">The bond lengths.</param>
        public FractalRingCoordinates2D(int ringSize, double[] bondLengths)
        {            
            // initialize data structure
            this.Initialize2D(ringSize, bondLengths);

            // setup the recursive triangle representation
            this.SetupTriangleFractal2D();

            // collect the recursive ring coordinates
            this.SetupRingCoordinates2D();

            // assign default values
            this.AssignRingCoordinateDefaults2D();
        }
        #endregion

        #region Public properties

        /// <summary>
        /// Gets the size of the ring.
        /// </summary>
        public int RingSize
        {
            // This returns 0 only before initialization; after construction the array has at least
            // 4 vertices.
            get { return ((this.vR != null) ? this.vR.Length : 0); }
        }

        /// <summary>
        /// Gets a copies set of the triangles on which the recursive subdivision bases.
        /// </summary>
        internal Triangle[] Triangles
        {
            // The array is new, but its elements are the same Triangle objects, so changes made
            // through them reach this instance.
            get { return this.triangles.ToArray(); }
        }

        /// <summary>
        /// Gets the total number of Ring-Coordinates.
        /// </summary>
        public override int CountRingCoordinates
        {
            // After construction this is always N - 3, which SetupRingCoordinates2D enforces.
            get { return this.ringCoordinates.Count; }
        }

        /// <summary>
        /// Gets the type of the Ring-Coordinates.
        /// </summary>
        public override RingCoordinatesType RingCoordinatesType
        {
            get { return RingCoordinatesType.FractalRecursive; }
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Gets the Ring-Coordinate specified by the index-value.
        /// </summary>
        /// <param name="index">The index of the Ring-Coordinate to be obtained.</param>
        /// <returns>The Ring-Coordinate value specified by then index-value.</returns>
        public override double GetRingCoordinate(int index)
        {
            // The value returned is the normalized input s, not a length; lengths follow only from
            // CalculateCartesianCoordinates.
            return this.ringCoordinates[index].Triangle.s[(int)this.ringCoordinates[index].TriangleSide];
        }

        /// <summary>
        /// Sets the Ring-Coordinate specified by the index-value.
        /// </summary>
        /// <param name="index">The index of the Ring-Coordinate to be obtained.</param>
        /// <param name="value">The Ring-Coordinate-value that is going to be set.</param>
        /// <exception cref="System.ArgumentOutOfRangeException">value - The value of a generalized ring coordinate must satisfy condition: q ϵ [0, 1].</exception>
        public override void SetRingCoordinate(int index, double value)
        {
            // Only the stored value changes here, and positions stay stale until
            // CalculateCartesianCoordinates is called.
            if (!(value >= this.ringCoordinateDomain[0] && value <= this.ringCoordinateDomain[1]))
                throw new ArgumentOutOfRangeException("value", "The value of a generalized ring coordinate must satisfy condition: q ϵ [0, 1]");

            this.ringCoordinates[index].Triangle.s[(int)this.ringCoordinates[index].TriangleSide] = value;
        }

        /// <summary>
        /// Gets the domain of a single Ring-Coordinate.
        /// </summary>
        /// <param name="index">The index of the Coordinate-Data.</param>
        /// <returns>An array containing the minimum at index=0 and the maximum at index=1</returns>
        public override double[] GetRingCoordinateDomain(int index)
        {
            // The same array is shared by every index and every caller, so writing into it changes
            // the domain check in SetRingCoordinate.
            return this.ringCoordinateDomain;
        }

        /// <summary>
        /// Gets the type of a single Ring-Coordinate.
        /// </summary>
        /// <param name="index">The index of the Ring-Coordinate.</param>
        public override RingCoordinateType GetRingCoordinateType(int index)
        {
            return this.ringCoordinates[index].RingCoordinateType;
        }

        /// <summary>
        /// Calculates the cartesian coordinates of the ring on the basis of the values the generalized ring coordinates 
        /// are set to.
        /// </summary>
        public override void CalculateCartesianCoordinates()
        {
            // recalculate all triangles
            for (int a = 0; a < this.triangles.Count; a++)
            {
                // The order matters: each triangle reads its base points, and a child reads them
                // from its parent, so parents must come before children in the list. The lengths
                // must be recalculated before the points.
                RecalculateSideLengths2D(this.triangles[a]);
                RecalculatePoints2D(this.triangles[a]);
            } // end for
        }

        /// <summary>
        /// Gets the cartesian coordinates.
        /// </summary>
        /// <param name="ringVertices">The ring-vertices.</param>
        /// <exception cref="System.ArgumentNullException">ringVertices</exception>
        /// <exception cref="System.ArgumentException">The size of the specified buffer for the ring-vertices does not match the ring-size.;ringVertices</exception>
        public override void GetCartesianCoordinates(IList<Point3D> ringVertices)
        {
            if (ringVertices == null) throw new ArgumentNullException("ringVertices");
            if (ringVertices.Count != this.vR.Length)
                throw new ArgumentException("The size of the specified buffer for the ring vertices does not match the ring size", "ringVertices");

            for (int a = 0; a < this.vR.Length; a++)
            {
                // Only X and Y are copied; the caller's Z values are left untouched.
                ringVertices[a].X = this.vR[a].X;
                ringVertices[a].Y = this.vR[a].Y;
            }
        }

        /// <summary>
        /// Gets the cartesian coordinates.
        /// </summary>
        /// <param name="atoms">The atoms.</param>
        /// <exception cref="System.ArgumentNullException">atoms</exception>
        /// <exception cref="System.ArgumentException">The size of the specified buffer for the ring-vertices does not match the ring-size.;ringVertices</exception>
        public override void GetCartesianCoordinates(IList<Atom> atoms)
        {
            if (atoms == null) throw new ArgumentNullException("atoms");
            if (atoms.Count != this.vR.Length)
                throw new ArgumentException("The size of the specified buffer for the ring vertices does not match the ring size", "atoms");

            for (int a = 0; a < this.vR.Length; a++)
            {
                atoms[a].X = this.vR[a].X;
                atoms[a].Y = this.vR[a].Y;
            }
        }

        /// <summary>
        /// Sets the cartesian coordinates.
        /// </summary>
        /// <param name="ringVertices">The ring-vertices.</param>
        /// <exception cref="System.ArgumentNullException">ringVertices</exception>
        /// <exception cref="System.ArgumentException">The size of the specified buffer for the ring-vertices does not match the ring-size.;ringVertices</exception>
        public override void SetCartesianCoordinates(IList<Point3D> ringVertices)
        {
            if (ringVertices == null) throw new ArgumentNullException("ringVertices");
            if (ringVertices.Count != this.vR.Length)
                throw new ArgumentException("The size of the specified buffer for the ring vertices does not match the ring size", "ringVertices");

            for (int a = 0; a < this.vR.Length; a++)
                this.vR[a].Set(ringVertices[a].X, ringVertices[a].Y, 0.0);
        }

        /// <summary>
        /// Sets the cartesian coordinates.
        /// </summary>
        /// <param name="atoms">The atoms.</param>
        /// <exception cref="System.ArgumentNullException">atoms</exception>
        /// <exception cref="System.ArgumentException">The size of the specified buffer for the ring-vertices does not match the ring-size.;ringVertices</exception>
        public override void SetCartesianCoordinates(IList<Atom> atoms)
        {
            if (atoms == null) throw new ArgumentNullException("atoms");
            if (atoms.Count != this.vR.Length)
                throw new ArgumentException("The size of the specified buffer for the ring vertices does not match the ring size", "atoms");

            for (int a = 0; a < this.vR.Length; a++)
                this.vR[a].Set(atoms[a].X, atoms[a].Y, 0.0);
        }
        #endregion

        #region Protected/Private methods

        /// <summary>
        /// initializes the ring data structure with a uniform bond length
        /// </summary>
        /// <param name="ringSize">Size of the ring.</param>
        /// <param name="bondLength">Length of the bond.</param>
        private void Initialize2D(int ringSize, double bondLength)
        {
            // N - 3 coordinates are required, so N = 4 is the smallest ring with one degree of
            // freedom.
            if (ringSize < 4)
                throw new ArgumentOutOfRangeException("ringSize", "The size of a flexible ring in R² must satisfy condition: N ≥ 4");
            if (!(bondLength > 0.0))
                throw new ArgumentOutOfRangeException("bondLength", "The length of a bond must satisfy condition: β > 0");

            // create ring vertices and bond lengths
            this.vR = new Point3D[ringSize];
            this.beta = new double[ringSize];
            for (int a = 0; a < ringSize; a++)
            {
                // The vertices are shared by reference with the triangles' points, so moving a
                // triangle point moves the ring vertex.
                this.vR[a] = new Point3D(a + 1);
                this.beta[a] = bondLength;
            }

            // create the containers
            this.triangles = new List<FractalRingCoordinates.Triangle>(ringSize - 2);
            // The capacities follow from the triangulation: N - 2 triangles and N - 3 coordinates.
            this.ringCoordinates = new List<RingCoordinate>(ringSize - 3);
        }

        /// <summary>
        /// initializes the ring data structure with individual bond lengths
        /// </summary>
        /// <param name="ringSize">Size of the ring.</param>
        /// <param name="bondLengths">The bond lengths.</param>
        private void Initialize2D(int ringSize, double[] bondLengths)
        {
            if (ringSize < 4)
                throw new ArgumentOutOfRangeException("ringSize", "The size of a flexible ring in R² must satisfy condition: N ≥ 4");
            if (bondLengths == null) throw new ArgumentNullException("bondLengths");
            if (ringSize != bondLengths.Length)
                throw new ArgumentException("The number of specified bond lengths must equal the specified ring size", "bondLengths");
            for (int a = 0; a < ringSize; a++)
            {
                // The negated comparison also rejects NaN values.
                if (!(bondLengths[a] > 0.0))
                    throw new ArgumentOutOfRangeException("bondLengths", "The length of a bond must satisfy condition: β > 0");
            }

            // create ring vertices and bond lengths
            this.vR = new Point3D[ringSize];
            this.beta = new double[ringSize];
            for (int a = 0; a < ringSize; a++)
            {
                this.vR[a] = new Point3D(a + 1);
                // Bond a joins vertex a to vertex a + 1, and the last bond closes the ring.
                this.beta[a] = bondLengths[a];
            }

            // create the containers
            this.triangles = new List<FractalRingCoordinates.Triangle>(ringSize - 2);
            this.ringCoordinates = new List<RingCoordinate>(ringSize - 3);
        }

        /// <summary>
        /// determines whether the specified side of the native triangle is flexible
        /// </summary>
        /// <param name="triangleSide">The triangle side.</param>
        /// <param name="triangle">The triangle.</param>
        /// <returns>true if the side spans more than one bond</returns>
        private static bool IsFlexible2D(TriangleSide triangleSide, FractalRingTriangulator.Triangle triangle)
        {
            switch (triangleSide)
            {
                case TriangleSide.a:
                    // The side is flexible when it spans more than one bond of ring indices,
                    // measured from the smaller to the larger index. A difference of 1 means the
                    // side is a single rigid bond.
                    return (triangle.IdC - triangle.IdB) > 1;

                case TriangleSide.b:
                    return (triangle.IdA - triangle.IdC) > 1;

                case TriangleSide.c:
                    return (triangle.IdA - triangle.IdB) > 1;
            }

            return false;
        }

        /// <summary>
        /// Assigns default values a 2D scheme of flexible and rigid link bond coordinates.
        /// </summary>
        private void AssignRingCoordinateDefaults2D()
        {
            // 0.5 puts each coordinate in the middle of its interval; the call goes through the
            // setter, so the domain check applies.
            for (int a = 0; a < this.CountRingCoordinates; a++)
                this.SetRingCoordinate(a, 0.5);
        }

        /// <summary>
        /// sets up the recursive flexible link coordinate scheme
        /// </summary>
        private void SetupRingCoordinates2D()
        {
            // delete all ring coordinates
            this.ringCoordinates.Clear();

            // iterate over all triangles and collect the flexible coordinates
            for (int a = 0; a < this.triangles.Count; a++)
            {
                Triangle triangle = this.triangles[a];
                // The coordinates are appended in the order c, a, b within each triangle, which
                // fixes the public index of each coordinate.
                if (triangle.flexible[(int)TriangleSide.c])
                    this.ringCoordinates.Add(new RingCoordinate(RingCoordinateType.Stretching, triangle, TriangleSide.c));

                if (triangle.flexible[(int)TriangleSide.a])
                    this.ringCoordinates.Add(new RingCoordinate(RingCoordinateType.Stretching, triangle, TriangleSide.a));

                if (triangle.flexible[(int)TriangleSide.b])
                    this.ringCoordinates.Add(new RingCoordinate(RingCoordinateType.Stretching, triangle, TriangleSide.b));
            } // end for

            // check ring coordinates
            int ringSize = this.RingSize;
            // A ring in the plane has N - 3 internal degrees of freedom, so any other count means
            // the triangulation produced an inconsistent flexibility pattern.
            if (this.ringCoordinates.Count != ringSize - 3)
                throw new OperationFailedException("the number of generalized coordinates differs from the expected theoretical value: N-3", "FractalRingCoordinates2D.SetupRingCoordinates2D");
        }

        /// <summary>
        /// the length of the stretched chain of bonds from the vertex of one triangulation id to that of a
        /// greater one; ids below N are the vertex indexes
        /// </summary>
        private double CalculateChainLength2D(int idFrom, int idTo)
        {
            double length = 0.0;
            for (int id = idFrom; id < idTo; id++)
                length += this.beta[id];
            return length;
        }

        /// <summary>
        /// computes the Ternary Scheme 2D
        /// </summary>
        private void SetupTriangleFractal2D()
        {
            // delete all triangle coordinates
            this.triangles.Clear();

            // configure recursive triangle coordinates
            FractalRingTriangulator ringTriangulation = new FractalRingTriangulatorMS();
            FractalRingTriangulator.Triangle[] nativeTriangles = ringTriangulation.Triangulate(this.RingSize);
            Dictionary<FractalRingTriangulator.Triangle, Triangle> triaDict = new Dictionary<FractalRingTriangulator.Triangle, Triangle>(this.RingSize - 2);

            // define triangle set
            for (int a = 0; a < nativeTriangles.Length; a++)
            {
                // get the ring triangle
                FractalRingTriangulator.Triangle nativeTriangle = nativeTriangles[a];

                // create the base triangle
                Triangle triangle = new Triangle();
                // The points are assigned by reference to the shared ring vertices, not copied, so
                // neighbouring triangles stay joined.
                triangle.point[(int)TrianglePoint.A] = this.vR[nativeTriangle.IndexA];
                triangle.point[(int)TrianglePoint.B] = this.vR[nativeTriangle.IndexB];
                triangle.point[(int)TrianglePoint.C] = this.vR[nativeTriangle.IndexC];

                // configure base triangle
                if (nativeTriangle.TriangleType == FractalRingTriangulator.TriangleType.Base)
                {
                    // set flexibility
                    triangle.flexible[(int)TriangleSide.c] = false;
                    triangle.lmin[(int)TriangleSide.c] = triangle.lmax[(int)TriangleSide.c] = this.beta[nativeTriangle.IndexA];

                    // a
                    if (FractalRingCoordinates2D.IsFlexible2D(TriangleSide.a, nativeTriangle))
                    {
                        triangle.flexible[(int)TriangleSide.a] = true;
                        // The minimum is kept just above zero to avoid a zero-length side.
                        triangle.lmin[(int)TriangleSide.a] = SideLengthNull;
                        triangle.lmax[(int)TriangleSide.a] = this.CalculateChainLength2D(nativeTriangle.IdB, nativeTriangle.IdC);
                    }
                    else
                    {
                        triangle.flexible[(int)TriangleSide.a] = false;
                        triangle.lmin[(int)TriangleSide.a] = triangle.lmax[(int)TriangleSide.a] = this.CalculateChainLength2D(nativeTriangle.IdB, nativeTriangle.IdC);
                    }

                    // b
                    if (FractalRingCoordinates2D.IsFlexible2D(TriangleSide.b, nativeTriangle))
                    {
                        triangle.flexible[(int)TriangleSide.b] = true;
                        triangle.lmin[(int)TriangleSide.b] = SideLengthNull;
                        triangle.lmax[(int)TriangleSide.b] = this.CalculateChainLength2D(nativeTriangle.IdC, nativeTriangle.IdA);
                    }
                    else
                    {
                        triangle.flexible[(int)TriangleSide.b] = false;
                        triangle.lmin[(int)TriangleSide.b] = triangle.lmax[(int)TriangleSide.b] = this.CalculateChainLength2D(nativeTriangle.IdC, nativeTriangle.IdA);
                    }
                }
                else
                {
                    // set flexibility
                    triangle.flexible[(int)TriangleSide.c] = false;
                    triangle.lmin[(int)TriangleSide.c] = triangle.lmax[(int)TriangleSide.c] = this.beta[nativeTriangle.IndexA];

                    // a
                    if (FractalRingCoordinates2D.IsFlexible2D(TriangleSide.a, nativeTriangle))
                    {
                        triangle.flexible[(int)TriangleSide.a] = true;
                        triangle.lmin[(int)TriangleSide.a] = SideLengthNull;
                        triangle.lmax[(int)TriangleSide.a] = this.CalculateChainLength2D(nativeTriangle.IdB, nativeTriangle.IdC);
                    }
                    else
                    {
                        triangle.flexible[(int)TriangleSide.a] = false;
                        triangle.lmin[(int)TriangleSide.a] = triangle.lmax[(int)TriangleSide.a] = this.CalculateChainLength2D(nativeTriangle.IdB, nativeTriangle.IdC);
                    }

                    // b
                    if (FractalRingCoordinates2D.IsFlexible2D(TriangleSide.b, nativeTriangle))
                    {
                        triangle.flexible[(int)TriangleSide.b] = true;
                        triangle.lmin[(int)TriangleSide.b] = SideLengthNull;
                        triangle.lmax[(int)TriangleSide.b] = this.CalculateChainLength2D(nativeTriangle.IdC, nativeTriangle.IdA);
                    }
                    else
                    {
                        triangle.flexible[(int)TriangleSide.b] = false;
                        triangle.lmin[(int)TriangleSide.b] = triangle.lmax[(int)TriangleSide.b] = this.CalculateChainLength2D(nativeTriangle.IdC, nativeTriangle.IdA);
                    }
                }

                this.triangles.Add(triangle);
                triaDict.Add(nativeTriangle, triangle);
            } // end for

            // setup rererence schema
            Triangle parentTriangle, childTriangle0, childTriangle1;
            // Links are set only after all triangles exist, so any parent or child can be found in
            // the dictionary no matter the order.
            foreach (KeyValuePair<FractalRingTriangulator.Triangle, Triangle> keyValuePair in triaDict)
            {
                FractalRingTriangulator.Triangle nativeTriangle = keyValuePair.Key;
                Triangle triangle = keyValuePair.Value;

                // setup parent-triangle references
                if (nativeTriangle.Parent != null)
                {
                    parentTriangle = null;
                    if (triaDict.TryGetValue(nativeTriangle.Parent, out parentTriangle))
                        triangle.parent = parentTriangle;
                } // end if

                // setup child-triangle references
                if (nativeTriangle.Child[0] != null)
                {
                    childTriangle0 = null;
                    if (triaDict.TryGetValue(nativeTriangle.Child[0], out childTriangle0))
                        triangle.child[0] = childTriangle0;
                } // end if

                if (nativeTriangle.Child[1] != null)
                {
                    childTriangle1 = null;
                    if (triaDict.TryGetValue(nativeTriangle.Child[1], out childTriangle1))
                        triangle.child[1] = childTriangle1;

                } // end if
            } // end foreach
        }
        #endregion
    }
    /* end:class */
}
/* end:namespace */

/*
 * Parametrizes a flexible N-membered ring (N > 5) in 3D. The inner ring of about half the vertices
 * is triangulated recursively, and each remaining vertex becomes the apex of an outer triangle.
 * The constructor renumbers and reorders the vertices and sorts outer triangles into right, left
 * and middle branches. It then creates N-5 stretching and folding coordinates plus flapping pseudo
 * coordinates, and sets side-length bounds. Triangles share the Point3D objects in vR, so every
 * fold moves ring vertices directly. The #define keeps System.Diagnostics.Debug output and asserts
 * compiled in this file.
 */
#define DEBUG
namespace Chemistry
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;

    using Base;
    using Space3D;
    using Mathematics;

    /// <summary>
    /// Generalized internal coordinates of a flexible rings in R³, which are
    /// based on a recursive decomposition scheme (generic fractal approach)
    /// (EXPERIMENTAL)
    /// <para>Implementation of algorithms to setup generalized internal coordinates
    /// for generic flexible rings in three-dimensional space
    /// (self-avoiding 2N-gons and self-avoiding (2N+1)-gons).</para>
    /// <para>This class becomes usefull for example to setup general parametric forms
    /// for the one-dimensional manifold of ring conformations, or to apply perturbations
    /// to a given ring conformation.</para>
    /// </summary>
    public class FractalRingCoordinates3D : FractalRingCoordinates
    {
        /// <summary>
        /// Integer positions of corners A, B and C inside Triangle.point, so point[ptocA] is corner
        /// A; FoldRingVertices3D, AssignOuterRingParameters and the debug output use the raw
        /// indices 0, 1 and 2 for the same corners.
        /// </summary>
        private const int ptocA = (int)TrianglePoint.A, ptocB = (int)TrianglePoint.B, ptocC = (int)TrianglePoint.C;
        /// <summary>
        /// Value ranges reported by GetRingCoordinateDomain and enforced by SetRingCoordinate;
        /// these static arrays are handed out themselves, not copied, so they are shared by every
        /// instance and every caller.
        /// </summary>
        private static double[] ringCoordinateDomainStretching = new double[] { 0.0, 1.0 };
        private static double[] ringCoordinateDomainFolding = new double[] { 0.0, 1.0 };
        /// <summary>
        /// Flapping values are checked only against the two ends of this range:
        /// SetPseudoRingCoordinate accepts exactly -1 or 1, which choose between the two rotation
        /// solutions in RecalculateOuterRing3D.
        /// </summary>
        private static double[] pseudoRingCoordinateDomain = new double[] { -1.0, 1.0 };
        /// <summary>
        /// Ring vertices; after RearrangeRingVertexArray each one sits at slot IdToIndex(Id). The
        /// triangles reference these same objects, so moving a triangle corner moves the ring
        /// vertex itself.
        /// </summary>
        private Point3D[] vR        = null;
        /// <summary>
        /// Preset bond lengths and angles, one per array slot in the order given to the
        /// constructor; id-based lookups go through IdToIndex (GetPredefinedBondLength,
        /// GetPredefinedBondAngle, CalculateMaxDistance), while GetPresetBondAngle and
        /// CheckBondAngles use the slot index directly.
        /// </summary>
        private double[] beta       = null;
        private double[] alpha      = null;
        /// <summary>
        /// Inner triangles keep triangulator order with the root at index 0; outer triangles end up
        /// as right branch by ascending apex id, then left branch by descending apex id, then the
        /// middle triangle for even rings.
        /// </summary>
        private List<Triangle> trianglesInner   = null;
        private List<Triangle> trianglesOuter   = null;
        /// <summary>
        /// Filled by SplitOuterTrianglesByBranches; the middle triangle exists only for even rings
        /// and stays null for odd ones.
        /// </summary>
        private List<Triangle> rightBranchTriangles   = null;
        private List<Triangle> leftBranchTriangles    = null;
        private Triangle middleBranchTriangle         = null;
        /// <summary>
        /// Generalized coordinates, all stretching entries first and then all folding entries; each
        /// entry names a triangle and one of its sides and reads or writes that triangle's s or f
        /// array.
        /// </summary>
        private List<RingCoordinate> ringCoordinates  = null;
        private List<RingCoordinate> pseudoRingCoordinates = null;
        /// <summary>
        /// Constant length of side c for every non-root inner triangle: the third side of a
        /// triangle with two legs of 1.54 enclosing the given angle in radians.
        /// </summary>
        private double DefSideLengthInner = Mathematics.Triangle.CalcSideC(1.54, 1.54, 1.9106332362490186);
        /// <summary>
        /// Twice the Bondi carbon radius, the same sum that CalculateMinDistance returns.
        /// </summary>
        private double MinSideLengthInner = 2 * ChemicalData.GetAtomicRadius(PeriodicTable.Element.C, 
                                                                             ChemicalData.AtomicRadiusSet.Bondi64);
        /// <summary>
        /// Largest fold angle in radians for sides a and b of inner triangles: index 0 for the root
        /// triangle (70°), index 1 for all other inner triangles (π). A folding coordinate f in [0,
        /// 1] becomes maxFoldingAngle[ri] * (2f - 1).
        /// </summary>
        private double[] maxFoldingAngle = new double[] { MathExt.ToRadians(70),  Math.PI };
        /// <summary>
        /// Largest fold angle for side c of the even-ring root triangle, the fold that moves only
        /// the middle triangle's apex.
        /// </summary>
        private double MaxFoldingAngleMidChild = Math.PI;
        /// <summary>
        /// Scale factors applied to the stretching bounds in AssignInnerRingParameters, index 0 for
        /// the root triangle and index 1 for the others; at 1.0 the bounds are the raw zigzag and
        /// contact distances.
        /// </summary>
        private double[] stretchingScaleMax = new double[] { 1.00, 1.00 };
        private double[] stretchingScaleMin = new double[] { 1.00, 1.00 };
        /// <summary>
        /// Tolerance in radians (0.1°) used by CheckBondAngles to count real bond angles that
        /// differ from the preset alpha values.
        /// </summary>
        private double BondAngleTolerance = MathExt.ToRadians(0.1);
        /// <summary>
        /// When true, the constructor and the Cartesian recalculation write triangle, coordinate
        /// and bond-angle listings to the debug output.
        /// </summary>
        private bool debugOut = false;
        /// <summary>
        /// Endpoints of the vectors used in the latest outer-ring step of RecalculateOuterRing3D:
        /// [0] is the shared vertex, [1] the far end of the previous bond (vecS), the current bond
        /// (vecT) or the rotation axis (vecR); every outer triangle overwrites them.
        /// </summary>
        public Point3D[] vecR = new Point3D[] { new Point3D(), new Point3D() };
        public Point3D[] vecS = new Point3D[] { new Point3D(), new Point3D() };
        public Point3D[] vecT = new Point3D[] { new Point3D(), new Point3D() };
        /// <summary>
        /// Local-frame copies of R, S and T; CalculateRotationAngle writes them only when the
        /// computed cosine had to be clamped into [-1, 1].
        /// </summary>
        public Point3D vecRs = new Point3D();
        public Point3D vecSs = new Point3D();
        public Point3D vecTs = new Point3D();
                
        /// <summary>
        /// Uses one bond length and one bond angle for every vertex. The call order matters: ids
        /// are reassigned before vR is reordered by id, branches are assigned before outer
        /// triangles are split and sorted, and the coordinate lists and bounds read the final ids
        /// and order.
        /// </summary>
        public FractalRingCoordinates3D(int ringSize, double bondLength, double bondAngle)
        {
            Initialize(ringSize, bondLength, bondAngle);
            // TRIANGULATION
            SetupInnerRing();
            SetupOuterRing();
            ReassignRingVertexIds();
            RearrangeRingVertexArray();
            AssignMainBranchesToTriangles();
            SplitOuterTrianglesByBranches();
            RearrangeOuterTriangles();
            // SETUP RING COORDINATES
            SetupRingCoordinates();
            AssignRingCoordinateDefaults();
            SetupPseudoRingCoordinates();
            AssignPseudoRingCoordinateDefaults();
            // SETUP PHYSICAL BOUNDARIES
            AssignInnerRingParameters();
            AssignOuterRingParameters();
            // CHECKS
            PerformChecks();
            // DEBUG
            if (debugOut)
                DebugOut();
        }

        /// <summary>
        /// Same pipeline as the scalar constructor, but with per-vertex bond lengths and angles;
        /// both arrays must hold exactly ringSize entries.
        /// </summary>
        public FractalRingCoordinates3D(int ringSize, double[] bondLengths, double[] bondAngles)
        {
            Initialize(ringSize, bondLengths, bondAngles);
            // TRIANGULATION
            SetupInnerRing();
            SetupOuterRing();
            ReassignRingVertexIds();
            RearrangeRingVertexArray();
            AssignMainBranchesToTriangles();
            SplitOuterTrianglesByBranches();
            RearrangeOuterTriangles();
            // SETUP RING COORDINATES
            SetupRingCoordinates();
            AssignRingCoordinateDefaults();
            SetupPseudoRingCoordinates();
            AssignPseudoRingCoordinateDefaults();
            // SETUP PHYSICAL BOUNDARIES
            AssignInnerRingParameters();
            AssignOuterRingParameters();
            // CHECKS
            PerformChecks();
            // DEBUG
            if (debugOut)
                DebugOut();
        }
                
        private void Initialize(int ringSize, double bondLength, double bondAngle)
        {
            // N must be at least 6; CalculateInnerRingSize, IsOddRingSize and the coordinate count
            // N-5 all rely on this.
            if (ringSize < 6)
                throw new ArgumentOutOfRangeException("ringSize", 
                    "The size of a flexible ring in R³ must satisfy condition: N > 5");
            
            // Written as negated comparisons so that NaN also fails: NaN >= 0.5 is false, so !(NaN
            // >= 0.5) is true and the call throws.
            if (!(bondLength >= 0.5) || !(bondLength <= 3.0))
            {
                string lowerLimit = 0.5.ToString("F2");
                string upperLimit = 3.0.ToString("F2");
                throw new ArgumentOutOfRangeException("bondLength", 
                     "The length of a bond must satisfy condition: β ϵ [" + lowerLimit + ", " + upperLimit + "]");
            }

            // The accepted range is [π/3, π] radians, i.e. 60° to 180°; the message states the
            // limits in degrees.
            if (!(bondAngle >= Math.PI / 3) || !(bondAngle <= Math.PI))
            {
                string lowerLimit = MathExt.ToDegrees(Math.PI / 3).ToString("F2");
                string upperLimit = MathExt.ToDegrees(Math.PI).ToString("F2");
                throw new ArgumentOutOfRangeException("bondAngles", 
                    "The angle between two bonds must satisfy condition: α ϵ [" + lowerLimit + ", " + upperLimit + "]");
            }
                
            // All three arrays get N slots; vR is later replaced by a reordered copy in
            // RearrangeRingVertexArray, while beta and alpha keep this slot order.
            vR      = new Point3D[ringSize];
            beta    = new double[ringSize];
            alpha   = new double[ringSize];

            for (int i = 0; i < ringSize; i++)
            {
                vR[i]      = new Point3D(i + 1);
                beta[i]    = bondLength;
                alpha[i]   = bondAngle;
            }
                        
            // These are capacities only. An inner ring of k vertices yields k-2 triangles, and
            // there are k-1 outer triangles for odd N and k for even N. For N = 7, k = 4 gives 2
            // inner and 3 outer triangles; for N = 8, k = 4 gives 2 inner and 4 outer triangles.
            int ringSizeInner       = CalculateInnerRingSize(ringSize);
            trianglesInner          = new List<Triangle>(ringSizeInner - 2);
            int ringSizeOuter       = CalculateCountOuterTriangles(ringSize);
            trianglesOuter          = new List<Triangle>(ringSizeOuter);
            ringCoordinates         = new List<RingCoordinate>(ringSize - 5);
            pseudoRingCoordinates   = new List<RingCoordinate>();
        }

        /// <summary>
        /// Applies the same range checks as the scalar overload to every entry, plus null and
        /// length checks, all before any array is allocated; the first bad value throws and names
        /// its array.
        /// </summary>
        private void Initialize(int ringSize, double[] bondLengths, double[] bondAngles)
        {
            if (ringSize < 6)
                throw new ArgumentOutOfRangeException("ringSize", 
                    "The size of a flexible ring in R³ must satisfy condition: N > 5");

            if (bondLengths == null)
                throw new ArgumentNullException("bondLengths");

            if (bondAngles == null)
                throw new ArgumentNullException("bondAngles");

            if (ringSize != bondLengths.Length)
                throw new ArgumentException("The number of specified bond lengths must equal the specified ring size",
                    "bondLengths");

            if (ringSize != bondAngles.Length)
                throw new ArgumentException("The number of specified bond angles must equal the specified ring size",
                    "bondAngles");

            for (int i = 0; i < ringSize; i++)
            {
                if (!(bondLengths[i] >= 0.5) || !(bondLengths[i] <= 3.0))
                {
                    string lowerLimit = 0.5.ToString("F2");
                    string upperLimit = 3.0.ToString("F2");
                    throw new ArgumentOutOfRangeException("bondLengths", 
                         "The length of a bond must satisfy condition: β ϵ [" + lowerLimit + ", " + upperLimit + "]");
                }

                if (!(bondAngles[i] >= Math.PI / 3) || !(bondAngles[i] <= Math.PI))
                {
                    string lowerLimit = MathExt.ToDegrees(Math.PI / 3).ToString("F2");
                    string upperLimit = MathExt.ToDegrees(Math.PI).ToString("F2");
                    throw new ArgumentOutOfRangeException("bondAngles",
                        "The angle between two bonds must satisfy condition: α ϵ [" + lowerLimit + ", " + upperLimit + "]");
                }
            }

            vR      = new Point3D[ringSize];
            beta    = new double[ringSize];
            alpha   = new double[ringSize];

            for (int i = 0; i < ringSize; i++)
            {
                vR[i]      = new Point3D(i + 1);
                beta[i]    = bondLengths[i];
                alpha[i]   = bondAngles[i];
            }

            int ringSizeInner       = CalculateInnerRingSize(ringSize);
            trianglesInner          = new List<Triangle>(ringSizeInner - 2);
            int ringSizeOuter       = CalculateCountOuterTriangles(ringSize);
            trianglesOuter          = new List<Triangle>(ringSizeOuter);
            ringCoordinates         = new List<RingCoordinate>(ringSize - 5);
            pseudoRingCoordinates   = new List<RingCoordinate>();
        }

        /// <summary>
        /// Returns zero only before Initialize has run; InnerRingSize and IsOddRing pass this value
        /// to helpers that throw for sizes below 6.
        /// </summary>
        public int RingSize
        {
            get { return vR != null ? vR.Length : 0; }
        }

        /// <summary>
        /// Number of vertices in the triangulated inner ring: (N+1)/2 for odd N and N/2 for even N,
        /// e.g. 5 for both N = 9 and N = 10.
        /// </summary>
        public int InnerRingSize
        {
            get { return CalculateInnerRingSize(this.RingSize); }
        }

        public bool IsOddRing
        {
            get { return IsOddRingSize(this.RingSize); }
        }

        internal IList<Triangle> TrianglesInner
        {
            get { return trianglesInner; }
        }

        internal IList<Triangle> TrianglesOuter
        {
            get { return trianglesOuter; }
        }

        #region << RingCoordinates >>

        public override int CountRingCoordinates
        {
            get { return ringCoordinates.Count; }
        }

        public override RingCoordinatesType RingCoordinatesType
        {
            get { return RingCoordinatesType.FractalRecursive; }
        }

        /// <summary>
        /// Looks up the triangle and side behind the coordinate and returns that side's stored s
        /// value (stretching) or f value (folding); any other type gives NaN. An index outside the
        /// coordinate list throws from the list indexer.
        /// </summary>
        public override double GetRingCoordinate(int index)
        {
            double value = Double.NaN;
            RingCoordinate rc = ringCoordinates[index];

            switch (rc.RingCoordinateType)
            {
                case RingCoordinateType.Stretching:
                    value = rc.Triangle.s[(int)rc.TriangleSide];                
                    break;
                case RingCoordinateType.Folding:
                    value = rc.Triangle.f[(int)rc.TriangleSide];
                    break;
            }

            return value;
        }

        /// <summary>
        /// Only stores the value on the triangle; no vertex moves until
        /// CalculateCartesianCoordinates runs again.
        /// </summary>
        public override void SetRingCoordinate(int index, double value)
        {
            RingCoordinate rc = ringCoordinates[index];

            switch (rc.RingCoordinateType)
            {
                case RingCoordinateType.Stretching:
                    if (!(value >= ringCoordinateDomainStretching[0]) || !(value <= ringCoordinateDomainStretching[1]))
                        throw new ArgumentOutOfRangeException("value",
                            "The value of a generalized ring stretching coordinate must satisfy condition: q ϵ [0, 1]");

                    rc.Triangle.s[(int)rc.TriangleSide] = value;
                    break;
                case RingCoordinateType.Folding:
                    if (!(value >= ringCoordinateDomainFolding[0]) || !(value <= ringCoordinateDomainFolding[1]))
                        throw new ArgumentOutOfRangeException("value",
                            "The value of a generalized ring folding coordinate must satisfy condition: q ϵ [-1, +1]");

                    rc.Triangle.f[(int)rc.TriangleSide] = value;
                    break;
            }
        }

        /// <summary>
        /// Returns the shared static range array itself, so a caller that writes into it changes
        /// the range for every instance and for the checks in SetRingCoordinate.
        /// </summary>
        public override double[] GetRingCoordinateDomain(int index)
        {
            RingCoordinate rc = ringCoordinates[index];

            switch (rc.RingCoordinateType)
            {
                case RingCoordinateType.Stretching:
                    return ringCoordinateDomainStretching;
                case RingCoordinateType.Folding:
                    return ringCoordinateDomainFolding;
                default:
                    throw new NotImplementedException("No domain available for ring coordinate type: " + rc.RingCoordinateType.ToString());
            }
        }
        
        public override RingCoordinateType GetRingCoordinateType(int index)
        {
            return ringCoordinates[index].RingCoordinateType;
        }

        /// <summary>
        /// Builds the generalized coordinates from the flexible flags that SetupInnerRing set. Each
        /// flexible side a or b of an inner triangle is marked foldable and yields one stretching
        /// and one folding coordinate. Even rings add a single folding coordinate for root side c.
        /// For odd N, N-5 is even and matches these pairs; for even N, N-5 is odd and the extra
        /// root fold supplies the odd one. Any other count throws.
        /// </summary>
        private void SetupRingCoordinates()
        {
            ringCoordinates.Clear();

            int ringSize = this.RingSize;

            // Create lists of stretching and folding coordinates
            List<RingCoordinate> rcSs = new List<RingCoordinate>();
            // Stretching and folding entries are gathered separately so that, with k stretching
            // entries, index i and index i + k refer to the same triangle side; for even rings the
            // root side-c fold comes last.
            List<RingCoordinate> rcFs = new List<RingCoordinate>();

            // Iterate inner triangles considering child-sharing sides as fixed
            for (Int32 i = 0; i < trianglesInner.Count; i++)
            {
                Triangle tri = trianglesInner[i];

                if (tri.flexible[0])
                {
                    tri.foldable[0] = true;
                    rcSs.Add(new RingCoordinate(RingCoordinateType.Stretching, tri, TriangleSide.a));
                    rcFs.Add(new RingCoordinate(RingCoordinateType.Folding, tri, TriangleSide.a));
                }

                if (tri.flexible[1])
                {
                    tri.foldable[1] = true;
                    rcSs.Add(new RingCoordinate(RingCoordinateType.Stretching, tri, TriangleSide.b));
                    rcFs.Add(new RingCoordinate(RingCoordinateType.Folding, tri, TriangleSide.b));
                }
            }

            // In case of even rings we must include the root specific side as additional generalized folding coordinate
            if (!IsOddRingSize(ringSize))
            {
                // The root is trianglesInner[0]. Its side c joins the vertices numbered N-1 and 1,
                // and folding it moves only the apex of the middle outer triangle (see
                // FoldRingVertices3D).
                Triangle tri = trianglesInner[0];

                tri.foldable[2] = true;
                rcFs.Add(new RingCoordinate(RingCoordinateType.Folding, tri, TriangleSide.c));
            }

            ringCoordinates.AddRange(rcSs);
            ringCoordinates.AddRange(rcFs);

            // Runs after both lists have been appended, so when the count is wrong the exception
            // leaves ringCoordinates filled.
            if (ringCoordinates.Count != ringSize - 5)
                throw new OperationFailedException("The number of generalized ring coordinates differs from the expected theoretical value: N-5",
                    "FractalRingCoordinates3D.SetupRingCoordinates");
        }

        /// <summary>
        /// Sets every coordinate to 0.5, the middle of [0, 1]. For folding this means no fold,
        /// because MakeFoldingCoordinateSigned maps 0.5 to 0.
        /// </summary>
        private void AssignRingCoordinateDefaults()
        {
            for (int i = 0; i < ringCoordinates.Count; i++)
            {
                RingCoordinate rc = ringCoordinates[i];

                switch (rc.RingCoordinateType)
                {
                    case RingCoordinateType.Stretching:
                        rc.Triangle.s[(int)rc.TriangleSide] = 0.5;
                        break;
                    case RingCoordinateType.Folding:
                        rc.Triangle.f[(int)rc.TriangleSide] = 0.5;
                        break;
                }
            }
        }

        /// <summary>
        /// Reads the current geometry back into internal coordinates without moving any vertex. For
        /// each inner triangle it builds a frame from A→B and A→C. For each foldable side with a
        /// child it stores the side length in qs and the signed angle between the two triangle
        /// normals in qf. Debug lines are written here regardless of debugOut.
        /// </summary>
        public override void CalculateRingCoordinates()
        {
            for (int i = 0; i < trianglesInner.Count; i++)
            {
                Triangle ti = trianglesInner[i];
                double a = ti.a;
                double b = ti.b;
                double c = ti.c;

                // Slot 0 holds the frame of the triangle itself; slots 1, 2 and 3 hold the frames
                // of its children on sides a, b and c.
                CartesianSystem3D[] csIs = { new CartesianSystem3D(), new CartesianSystem3D(), new CartesianSystem3D(), new CartesianSystem3D() };

                // Setup a vector attached to the root point of the considered triangle for further processing
                Vector3D vT = new Vector3D(ti.A);

                // Calculate the sides of the triangle as functions of the points attached
                Vector3D vAB = new Vector3D(Vector3D.CalcDifference(ti.B, ti.A));
                Vector3D vAC = new Vector3D(Vector3D.CalcDifference(ti.C, ti.A));

                // Calculate new coordinate system from reference vectors attached to triangle
                csIs[0].SetupFromXYPlaneVectors(vAB, vAC);

                System.Diagnostics.Debug.WriteLine("INTERNAL FOLDING COORDINATES OF INNER TRIANGLE: " + (i + 1).ToString());

                // Case I.: Side "a" is foldable and the child triangle connected to side "a" of current triangle exists
                if ((ti.foldable[0]) && (ti.child[0] != null))
                {
                    System.Diagnostics.Debug.WriteLine("RIGHT CHILD TRIANGLE");

                    Triangle ch = ti.child[0];
                    Vector3D vAB_ch = new Vector3D(Vector3D.CalcDifference(ch.B, ch.A));
                    Vector3D vAC_ch = new Vector3D(Vector3D.CalcDifference(ch.C, ch.A));

                    // Comparing the z axes of both frames gives the angle between the plane
                    // normals, which is unsigned; its sign is then taken from the side of the
                    // parent plane on which the child's apex lies.
                    csIs[1].SetupFromXYPlaneVectors(vAB_ch, vAC_ch);

                    // Calculate the folding angle about side "a" as the angle between the normals of both triangle planes
                    double phi_Y = csIs[0].Ez.GetInternalAngle(csIs[1].Ez);

                    // Calculate the resulting height of the folded point C (side "a" fixed) over the local xy plane
                    Vector3D tp = new Vector3D();
                    tp.SetToDifference(ch.C, vT);
                    csIs[0].TransformTo(CartesianSystem3D.World, tp);
                    
                    // Side a uses the negated sign of the apex height, while sides b and c use it
                    // unchanged; Math.Sign returns 0 for an apex exactly in the parent plane,
                    // which zeroes the stored angle.
                    double sign = -Math.Sign(tp.Z);
                    phi_Y *= sign;

                    // Assign values of the recalculated parameters
                    ti.qs[0] = a;
                    ti.qf[0] = phi_Y;

                    System.Diagnostics.Debug.WriteLine("Calculated stretching distance qs(a) = " + a.ToString("F2"));                            
                    System.Diagnostics.Debug.WriteLine("Calculated folding angle qf(a) = " + MathExt.ToDegrees(phi_Y).ToString("F2"));
                    System.Diagnostics.Debug.WriteLine("Current folding angle qf(a) = " + MathExt.ToDegrees(ti.qf[0]).ToString("F2"));
                    System.Diagnostics.Debug.WriteLine("Current folding coordinate f(a) = " + ti.f[0].ToString());
                    System.Diagnostics.Debug.WriteLine(string.Empty);
                }

                // Case II.: Side "b" is foldable and the child triangle connected to side "b" of current triangle exists
                if ((ti.foldable[1]) && (ti.child[1] != null))
                {
                    System.Diagnostics.Debug.WriteLine("LEFT CHILD TRIANGLE");

                    Triangle ch = ti.child[1];
                    Vector3D vAB_ch = new Vector3D(Vector3D.CalcDifference(ch.B, ch.A));
                    Vector3D vAC_ch = new Vector3D(Vector3D.CalcDifference(ch.C, ch.A));

                    csIs[2].SetupFromXYPlaneVectors(vAB_ch, vAC_ch);

                    // Calculate the folding angle about side "b" as the angle between the normals of both triangle planes
                    double phi_Y = csIs[0].Ez.GetInternalAngle(csIs[2].Ez);

                    // Calculate the resulting height of the folded point C (side "b" fixed) over the local xy plane
                    Vector3D tp = new Vector3D();
                    tp.SetToDifference(ch.C, vT);
                    csIs[0].TransformTo(CartesianSystem3D.World, tp);

                    double sign = Math.Sign(tp.Z);
                    phi_Y *= sign;

                    // Assign values of the recalculated parameters
                    ti.qs[1] = b;
                    ti.qf[1] = phi_Y;

                    System.Diagnostics.Debug.WriteLine("Calculated stretching distance qs(b) = " + b.ToString("F2"));                            
                    System.Diagnostics.Debug.WriteLine("Calculated folding angle qf(b) = " + MathExt.ToDegrees(phi_Y).ToString("F2"));
                    System.Diagnostics.Debug.WriteLine("Current folding angle qf(b) = " + MathExt.ToDegrees(ti.qf[1]).ToString("F2"));
                    System.Diagnostics.Debug.WriteLine("Current folding coordinate f(b) = " + ti.f[1].ToString());
                    System.Diagnostics.Debug.WriteLine(string.Empty);
                }

                // Case III.: Side "c" is foldable and the child triangle connected to side "c" of current triangle exists (even rings only)
                if ((ti.foldable[2]) && (ti.child[2] != null))
                {
                    System.Diagnostics.Debug.WriteLine("MIDDLE CHILD TRIANGLE");

                    Triangle ch = ti.child[2];
                    Vector3D vAC_ch = new Vector3D(Vector3D.CalcDifference(ch.B, ch.A));
                    Vector3D vBC_ch = new Vector3D(Vector3D.CalcDifference(ch.C, ch.B));

                    // The middle child's plane is spanned by A→B and B→C rather than A→B and A→C;
                    // since B→C = A→C − A→B, both pairs span the same plane with the same
                    // orientation.
                    csIs[3].SetupFromXYPlaneVectors(vAC_ch, vBC_ch);

                    // Calculate the folding angle about side "c" as the angle between the normals of both triangle planes
                    double phi_Y = csIs[0].Ez.GetInternalAngle(csIs[3].Ez);

                    // Calculate the resulting height of the folded point C (side "c" fixed) over the local xy plane
                    Vector3D tp = new Vector3D();
                    tp.SetToDifference(ch.C, vT);
                    csIs[0].TransformTo(CartesianSystem3D.World, tp);

                    double sign = Math.Sign(tp.Z);
                    phi_Y *= sign;

                    // Assign values of the recalculated parameters
                    ti.qs[2] = c;
                    ti.qf[2] = phi_Y;

                    System.Diagnostics.Debug.WriteLine("Calculated stretching distance qs(c) = " + c.ToString("F2"));                            
                    System.Diagnostics.Debug.WriteLine("Calculated folding angle qf(c) = " + MathExt.ToDegrees(phi_Y).ToString("F2"));
                    System.Diagnostics.Debug.WriteLine("Current folding angle qf(c) = " + MathExt.ToDegrees(ti.qf[2]).ToString("F2"));
                    System.Diagnostics.Debug.WriteLine("Current folding coordinate f(c) = " + ti.f[2].ToString());
                    System.Diagnostics.Debug.WriteLine(string.Empty);
                }

                System.Diagnostics.Debug.WriteLine(string.Empty);
                System.Diagnostics.Debug.WriteLine(string.Empty);
            }
        }

        /// <summary>
        /// Returns what was last stored for the coordinate's side. qf is written by
        /// FoldRingVertices3D and by CalculateRingCoordinates, qs only by CalculateRingCoordinates;
        /// any other type gives 0.
        /// </summary>
        public override double GetInternalRingCoordinate(int index)
        {
            double q = 0.0;

            RingCoordinate rc = ringCoordinates[index];

            switch (rc.RingCoordinateType)
            {
                case RingCoordinateType.Stretching:
                    q = rc.Triangle.qs[(int)rc.TriangleSide];
                    break;
                case RingCoordinateType.Folding:
                    q = rc.Triangle.qf[(int)rc.TriangleSide];
                    break;
            }

            return q;
        }

        /// <summary>
        /// The getter returns a copy. The setter requires two values in [0, π] and copies them into
        /// the existing array, index 0 for the root triangle and index 1 for all other inner
        /// triangles. FoldRingVertices3D reads them on each call, so a change applies at the next
        /// CalculateCartesianCoordinates.
        /// </summary>
        [Browsable(false)]
        public double[] MaxFoldingAngles
        {
            get { return maxFoldingAngle.Clone() as double[]; }
            set 
            {
                if (value == null)
                    throw new ArgumentNullException("MaxFoldingAngles");

                if (value.Length != maxFoldingAngle.Length)
                    throw new ArgumentOutOfRangeException("MaxFoldingAngles",
                        "The array of values for the maxium ring folding angles must be of length: l = " + maxFoldingAngle.Length.ToString());

                for (int i = 0; i < value.Length; i++)
                    if (value[i] < 0 || value[i] > Math.PI)
                        throw new ArgumentOutOfRangeException("MaxFoldingAngles[" + i.ToString() + "]",
                            "The value for a maximum ring folding angle must satisfy condition: qfMax ϵ [0, π]");

                value.CopyTo(maxFoldingAngle, 0);
            }
        }

        /// <summary>
        /// Scales the upper stretching bounds, [0] for the root and [1] for other inner triangles,
        /// each within [0.5, 1]. Only AssignInnerRingParameters reads these values, and the
        /// constructor has already run it, so changing them afterwards leaves the stored lmax
        /// values as they were.
        /// </summary>
        [Browsable(false)]
        public double[] StretchingScalesMax
        {
            get { return stretchingScaleMax.Clone() as double[]; }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("StretchingScalesMax");

                if (value.Length != stretchingScaleMax.Length)
                    throw new ArgumentOutOfRangeException("StretchingScalesMax",
                        "The array of scaling factors for the upper boundary of ring stretching coordinates must be of length: l = " + stretchingScaleMax.Length.ToString());

                for (int i = 0; i < value.Length; i++)
                    if (value[i] < 0.5 || value[i] > 1.0)
                        throw new ArgumentOutOfRangeException("StretchingScalesMax[" + i.ToString() + "]",
                            "The value of the scaling factor for the upper boundary of ring stretching coordinates must satisfy condition: sf(qsMax*) ϵ [0.5, 1]");

                value.CopyTo(stretchingScaleMax, 0);
            }
        }

        /// <summary>
        /// Scales the lower stretching bounds, each within [0.75, 1.5]; like the upper scales,
        /// these values are only read by AssignInnerRingParameters during construction.
        /// </summary>
        [Browsable(false)]
        public double[] StretchingScalesMin
        {
            get { return stretchingScaleMin.Clone() as double[]; }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("StretchingScalesMin");

                if (value.Length != stretchingScaleMin.Length)
                    throw new ArgumentOutOfRangeException("StretchingScalesMin",
                        "The array of scaling factors for the lower boundary of ring stretching coordinates must be of length: l = " + stretchingScaleMin.Length.ToString());

                for (int i = 0; i < value.Length; i++)
                    if (value[i] < 0.75 || value[i] > 1.5)
                        throw new ArgumentOutOfRangeException("StretchingScalesMin[" + i.ToString() + "]",
                            "The value of the scaling factor for the lower boundary of ring stretching coordinates must satisfy condition: sf(qsMin*) ϵ [0.75, 1.5]");

                value.CopyTo(stretchingScaleMin, 0);
            }
        }

        #endregion

        #region << Pseudo Ring Coordinates >>

        public override int CountPseudoRingCoordinates
        {
            get { return pseudoRingCoordinates.Count; }
        }

        /// <summary>
        /// Returns the flapping value p of the outer triangle behind the entry, which is 1 unless
        /// it has been set.
        /// </summary>
        public override double GetPseudoRingCoordinate(int index)
        {
            return pseudoRingCoordinates[index].Triangle.p;
        }

        /// <summary>
        /// Accepts exactly -1 or 1; every other value, including 0 and anything in between, throws.
        /// In RecalculateOuterRing3D the two values select the two rotation solutions.
        /// </summary>
        public override void SetPseudoRingCoordinate(int index, double value)
        {
            if (value != pseudoRingCoordinateDomain[0] && value != pseudoRingCoordinateDomain[1])
                throw new ArgumentOutOfRangeException("value",
                    "The value of a pseudo ring coordinate must satisfy condition: p ϵ {-1, 0, 1}");

            pseudoRingCoordinates[index].Triangle.p = value;
        }

        /// <summary>
        /// The index is ignored; every pseudo coordinate shares the same static two-element array,
        /// returned without copying.
        /// </summary>
        public override double[] GetPseudoRingCoordinateDomain(int index)
        {
            return pseudoRingCoordinateDomain;
        }

        /// <summary>
        /// Creates one flapping coordinate per outer triangle outside the middle branch, in
        /// trianglesOuter order, so right-branch entries precede left-branch ones; this relies on
        /// RearrangeOuterTriangles having run. N = 7 gives 3 entries, and N = 8 also gives 3
        /// because its middle triangle is skipped.
        /// </summary>
        private void SetupPseudoRingCoordinates()
        {
            pseudoRingCoordinates.Clear();

            int ringSize = this.RingSize;

            // Create flapping coordinates for all outer triangles apart from the middle one
            for (Int32 i = 0; i < trianglesOuter.Count; i++)
            {
                Triangle tri = trianglesOuter[i];

                if (tri.mainBranch != TernaryBranch.Middle)
                {
                    RingCoordinate rc = new RingCoordinate(RingCoordinateType.Flapping, tri, TriangleSide.c);
                    pseudoRingCoordinates.Add(rc);
                }
            }
        }

        public override RingCoordinateType GetPseudoRingCoordinateType(int index)
        {
            return pseudoRingCoordinates[index].RingCoordinateType;
        }

        /// <summary>
        /// Sets p = 1 on every flapping triangle, which makes RecalculateOuterRing3D apply phi1 on
        /// right-branch triangles and −phi2 on left-branch ones.
        /// </summary>
        private void AssignPseudoRingCoordinateDefaults()
        {
            for (int i = 0; i < pseudoRingCoordinates.Count; i++)
            {
                RingCoordinate rc = pseudoRingCoordinates[i];
                System.Diagnostics.Debug.Assert(rc.RingCoordinateType == RingCoordinateType.Flapping,
                    "Flapping coordinate expected: AssignPseudoRingCoordinateDefaults");

                rc.Triangle.p = 1;
            }
        }

        #endregion

        /// <summary>
        /// Turns the current coordinate values into vertex positions. The 2D side lengths and
        /// points of all triangles are recomputed first. Then each inner triangle is folded in list
        /// order, root first. Only then is the outer ring rebuilt, because each outer apex is
        /// rotated relative to vertices already placed by the inner folds and by the preceding
        /// outer triangle.
        /// </summary>
        public override void CalculateCartesianCoordinates()
        {
            // Recalculate side lengths and points of all triangles in 2D
            for (int i = 0; i < trianglesInner.Count; i++)
            {
                FractalRingCoordinates.RecalculateSideLengths2D(trianglesInner[i]);
                FractalRingCoordinates.RecalculatePoints2D(trianglesInner[i]);
            }
            
            for (int i = 0; i < trianglesOuter.Count; i++)
            {
                FractalRingCoordinates.RecalculateSideLengths2D(trianglesOuter[i]);
                FractalRingCoordinates.RecalculatePoints2D(trianglesOuter[i]);
            }

            // Fold inner ring vertices into 3D
            for (int i = 0; i < trianglesInner.Count; i++)
            {
                // Each fold rigidly rotates the ring section cut off by one triangle side; later
                // triangles in the list then fold from the positions this step produced.
                FoldRingVertices3D(trianglesInner[i]);
            }

            // Recalculate vertices of outer ring
            RecalculateOuterRing3D();

            // Debug
            if (debugOut)
                DebugOutBondAngles();            
        }

        /// <summary>
        /// Copies positions in vR order into the caller's existing objects through Set, and the
        /// list must hold exactly N entries. After construction, slot 0 holds vertex N for odd
        /// rings, and slots 0 and 1 hold vertices N-1 and N for even rings.
        /// </summary>
        public override void GetCartesianCoordinates(IList<Point3D> ringVertices)
        {
            if (ringVertices == null)
                throw new ArgumentNullException("ringVertices");

            if (ringVertices.Count != vR.Length)
                throw new ArgumentException("The size of the specified buffer for the ring vertices does not match the ring size",
                    "ringVertices");
            
            for (int i = 0; i < vR.Length; i++)
                ringVertices[i].Set(vR[i]);
        }

        /// <summary>
        /// Same as the Point3D overload, but writes into Atom objects.
        /// </summary>
        public override void GetCartesianCoordinates(IList<Atom> atoms)
        {
            if (atoms == null)
                throw new ArgumentNullException("atoms");

            if (atoms.Count != vR.Length)
                throw new ArgumentException("The size of the specified buffer for the ring atoms does not match the ring size",
                    "atoms");

            for (int i = 0; i < vR.Length; i++)
                atoms[i].Set(vR[i]);
        }

        /// <summary>
        /// Overwrites the internal positions in vR order, and the triangle corners follow because
        /// they are the same objects. No coordinate is recomputed here; CalculateRingCoordinates
        /// reads them back from the new geometry.
        /// </summary>
        public override void SetCartesianCoordinates(IList<Point3D> ringVertices)
        {
            if (ringVertices == null)
                throw new ArgumentNullException("ringVertices");

            if (ringVertices.Count != vR.Length)
                throw new ArgumentException("The size of the specified buffer for the ring vertices does not match the ring size",
                    "ringVertices");

            for (int i = 0; i < vR.Length; i++)
                vR[i].Set(ringVertices[i]);
        }

        public override void SetCartesianCoordinates(IList<Atom> atoms)
        {
            if (atoms == null)
                throw new ArgumentNullException("atoms");

            if (atoms.Count != vR.Length)
                throw new ArgumentException("The size of the specified buffer for the ring vertices does not match the ring size",
                    "atoms");

            for (int i = 0; i < vR.Length; i++)
                vR[i].Set(atoms[i]);
        }

        /// <summary>
        /// Maps q in [0, 1] linearly onto [-1, 1]: 0 → -1, 0.5 → 0, 0.75 → 0.5, 1 → 1. Values
        /// outside the range, and NaN, throw.
        /// </summary>
        private static double MakeFoldingCoordinateSigned(double q)
        {
            if (!(q >= 0) || !(q <= 1))
                throw new ArgumentOutOfRangeException("q",
                    "The value of a generalized folding coordinate must satisfy condition: q ϵ [0, 1]");

            return -1 + q * 2;
        }
        
        /// <summary>
        /// Rotates each outer apex about its base so that the bond angle at the shared base vertex
        /// matches the preset. Right-branch triangles are visited by ascending apex id and
        /// left-branch ones by descending id, so each triangle's predecessor has already been
        /// placed. The first triangle of each branch attaches to the root triangle (odd N) or to
        /// the middle triangle (even N). Bond angles are then compared with alpha.
        /// </summary>
        private void RecalculateOuterRing3D()
        {
            // Merge branches for parsing
            List<Triangle> right = rightBranchTriangles;
            List<Triangle> left = leftBranchTriangles;
            Triangle middle = middleBranchTriangle;

            int ringSize = RingSize;

            // AB is the rotation axis along the current triangle's base. vS is the bond from the
            // shared vertex to its previously placed neighbour, and vT is the bond from the shared
            // vertex to the current apex. All three vectors start at the shared vertex.
            Vector3D AB = new Vector3D();
            Vector3D vS = new Vector3D();
            Vector3D vT = new Vector3D();
            Triangle t1 = trianglesInner[0];
            Triangle prevT = null;
            Triangle currT = null;

            // Case 1: Right Branch
            for (int i = 0; i < right.Count; i++)
            {
                currT = right[i];

                if (i == 0)
                {
                    // Odd ring, first right triangle. It shares corner B (vertex 1) with the root,
                    // and vS points from vertex 1 to root corner A (vertex N). The step therefore
                    // sets the angle at vertex 1 between vertices N and 2.
                    if (IsOddRingSize(ringSize))
                    {
                        prevT = t1;

                        vS.SetToDifference(prevT.point[ptocA], prevT.point[ptocB]);
                        vT.SetToDifference(currT.point[ptocC], currT.point[ptocB]);
                        AB.SetToDifference(currT.point[ptocA], currT.point[ptocB]);

                        // The base vertex of the current triangle must be the same vertex as in
                        // its predecessor; otherwise the step throws instead of rotating about an
                        // unrelated vertex.
                        if (prevT.point[ptocB] != currT.point[ptocB])
                            throw new Base.OperationFailedException("Right Branch: Expected precondition is not satisfied: prevTriangle.B = nextTriangle.B", 
                                "FractalRingCoordinates3D.RecalculateOuterRing3D");

                        vecS[0].Set(prevT.point[ptocB]);
                        vecS[1].Set(prevT.point[ptocA]);
                        vecT[0].Set(currT.point[ptocB]);
                        vecT[1].Set(currT.point[ptocC]);
                        vecR[0].Set(currT.point[ptocB]);
                        vecR[1].Set(currT.point[ptocA]);                        
                    }
                    else
                    {
                        // Even ring, first right triangle. It hangs off the middle triangle, whose
                        // corner A (vertex 1) is this triangle's corner B, and vS points to the
                        // middle apex (vertex N). The step again sets the angle at vertex 1
                        // between vertices N and 2.
                        prevT = middle;

                        vS.SetToDifference(prevT.point[ptocC], prevT.point[ptocA]);
                        vT.SetToDifference(currT.point[ptocC], currT.point[ptocB]);
                        AB.SetToDifference(currT.point[ptocA], currT.point[ptocB]);

                        if (prevT.point[ptocA] != currT.point[ptocB])
                            throw new Base.OperationFailedException("Right Branch: Expected precondition is not satisfied: prevTriangle.A = nextTriangle.B", 
                                "FractalRingCoordinates3D.RecalculateOuterRing3D");

                        vecS[0].Set(prevT.point[ptocA]);
                        vecS[1].Set(prevT.point[ptocC]);
                        vecT[0].Set(currT.point[ptocB]);
                        vecT[1].Set(currT.point[ptocC]);
                        vecR[0].Set(currT.point[ptocB]);
                        vecR[1].Set(currT.point[ptocA]);                        
                    }
                }
                else
                {
                    // Later right triangles chain on the previous one: the previous corner A is
                    // the current corner B, so apex ids rise by two. For example, previous apex 2
                    // (A = 3, B = 1) then current apex 4 (A = 5, B = 3) sets the angle at vertex 3
                    // between vertices 2 and 4.
                    prevT = right[i - 1];

                    vS.SetToDifference(prevT.point[ptocC], prevT.point[ptocA]);
                    vT.SetToDifference(currT.point[ptocC], currT.point[ptocB]);
                    AB.SetToDifference(currT.point[ptocA], currT.point[ptocB]);

                    if (prevT.point[ptocA] != currT.point[ptocB])
                        throw new Base.OperationFailedException("Right Branch: Expected precondition is not satisfied: prevTriangle.A = nextTriangle.B", 
                            "FractalRingCoordinates3D.RecalculateOuterRing3D");

                    vecS[0].Set(prevT.point[ptocA]);
                    vecS[1].Set(prevT.point[ptocC]);
                    vecT[0].Set(currT.point[ptocB]);
                    vecT[1].Set(currT.point[ptocC]);
                    vecR[0].Set(currT.point[ptocB]);
                    vecR[1].Set(currT.point[ptocA]);                    
                }

                // Calculate rotation angles
                double phi1, phi2;

                // The target angle is the preset bond angle at the shared vertex B of the
                // current triangle.
                if (TryCalculateRotationAngle(AB, vS, vT, GetPredefinedBondAngle(currT.point[ptocB].Id), out phi1, out phi2))
                {
                    // Fold outer ring vertex about conformational flapping coordinates
                    if (currT.p == 1)
                        FoldRingVertex3D(currT, TriangleSide.c, phi1);

                    if (currT.p == -1)
                        FoldRingVertex3D(currT, TriangleSide.c, phi2);

                    // Both solutions are stored on the triangle whichever one was applied: p = 1
                    // rotates by phi1, p = -1 by phi2.
                    currT.pf[0] = phi1;
                    currT.pf[1] = phi2;
                }
                else
                {
                    // Debug 
                    if (debugOut)
                    {
                        System.Diagnostics.Debug.WriteLine("CALCULATION OF ROTATIONAL ANGLE FAILED!");

                        System.Diagnostics.Debug.WriteLine("CURRENT TRIANGLE:");
                        DebugOut(currT);
                        System.Diagnostics.Debug.WriteLine("PREVIOUS TRIANGLE:");
                        DebugOut(prevT);
                        DebugOutBondAngles();
                    }

                    break;
                }
            }

            // Case 2: Left Branch
            for (int i = 0; i < left.Count; i++)
            {
                currT = left[i];

                if (i == 0)
                {
                    // Odd ring, first left triangle. It shares corner A (vertex N) with the root;
                    // vS points to root corner B (vertex 1) and vT to this apex (vertex N-1). The
                    // step sets the angle at vertex N between vertices 1 and N-1.
                    if (IsOddRingSize(ringSize))
                    {
                        prevT = t1;

                        vS.SetToDifference(prevT.point[ptocB], prevT.point[ptocA]);
                        vT.SetToDifference(currT.point[ptocC], currT.point[ptocA]);
                        AB.SetToDifference(currT.point[ptocB], currT.point[ptocA]);

                        if (prevT.point[ptocA] != currT.point[ptocA])
                            throw new Base.OperationFailedException("Left Branch: Expected precondition is not satisfied: prevTriangle.A = nextTriangle.A", 
                                "FractalRingCoordinates3D.RecalculateOuterRing3D");

                        vecS[0].Set(prevT.point[ptocA]);
                        vecS[1].Set(prevT.point[ptocB]);
                        vecT[0].Set(currT.point[ptocA]);
                        vecT[1].Set(currT.point[ptocC]);
                        vecR[0].Set(currT.point[ptocA]);
                        vecR[1].Set(currT.point[ptocB]);                    
                    }
                    else
                    {
                        // Even ring, first left triangle. The shared vertex is the middle
                        // triangle's corner B, root vertex N-1, and vS points to the middle apex
                        // N. The step sets the angle at vertex N-1 between vertices N and N-2.
                        prevT = middle;

                        vS.SetToDifference(prevT.point[ptocC], prevT.point[ptocB]);
                        vT.SetToDifference(currT.point[ptocC], currT.point[ptocA]);
                        AB.SetToDifference(currT.point[ptocB], currT.point[ptocA]);

                        if (prevT.point[ptocB] != currT.point[ptocA])
                            throw new Base.OperationFailedException("Left Branch: Expected precondition is not satisfied: prevTriangle.B = nextTriangle.A", 
                                "FractalRingCoordinates3D.RecalculateOuterRing3D");

                        vecS[0].Set(prevT.point[ptocB]);
                        vecS[1].Set(prevT.point[ptocC]);
                        vecT[0].Set(currT.point[ptocA]);
                        vecT[1].Set(currT.point[ptocC]);
                        vecR[0].Set(currT.point[ptocA]);
                        vecR[1].Set(currT.point[ptocB]);                        
                    }
                }
                else
                {
                    // Later left triangles: the previous corner B is the current corner A, so apex
                    // ids fall by two. For example, previous apex 8 (A = 9, B = 7) then apex 6 (A
                    // = 7, B = 5) sets the angle at vertex 7.
                    prevT = left[i - 1];

                    vS.SetToDifference(prevT.point[ptocC], prevT.point[ptocB]);
                    vT.SetToDifference(currT.point[ptocC], currT.point[ptocA]);
                    AB.SetToDifference(currT.point[ptocB], currT.point[ptocA]);

                    if (prevT.point[ptocB] != currT.point[ptocA])
                        throw new Base.OperationFailedException("Left Branch: Expected precondition is not satisfied: prevTriangle.B = nextTriangle.A", 
                            "FractalRingCoordinates3D.RecalculateOuterRing3D");

                    vecS[0].Set(prevT.point[ptocB]);
                    vecS[1].Set(prevT.point[ptocC]);
                    vecT[0].Set(currT.point[ptocA]);
                    vecT[1].Set(currT.point[ptocC]);
                    vecR[0].Set(currT.point[ptocA]);
                    vecR[1].Set(currT.point[ptocB]);                    
                }
                
                // Calculate rotation angles
                double phi1, phi2;

                // The angle is set at corner A, and AB points from A to B, the reverse of the B→A
                // axis that FoldRingVertex3D rotates about. A rotation by −φ about the reversed
                // axis equals one by φ about this axis, and the pivot is irrelevant because A and
                // B lie on the same line. Hence the negations, with p = 1 taking −phi2 and p = -1
                // taking −phi1.
                if (TryCalculateRotationAngle(AB, vS, vT, GetPredefinedBondAngle(currT.point[ptocA].Id), out phi1, out phi2))
                {
                    // Fold outer ring vertex about conformational flapping coordinates
                    if (currT.p == 1)
                        FoldRingVertex3D(currT, TriangleSide.c, -phi2);

                    if (currT.p == -1)
                        FoldRingVertex3D(currT, TriangleSide.c, -phi1);

                    currT.pf[0] = -phi1;
                    currT.pf[1] = -phi2;
                }
                else
                {
                    // Debug
                    if (debugOut)
                    {
                        System.Diagnostics.Debug.WriteLine("CALCULATION OF ROTATIONAL ANGLE FAILED!");

                        System.Diagnostics.Debug.WriteLine("CURRENT TRIANGLE:");
                        DebugOut(currT);
                        System.Diagnostics.Debug.WriteLine("PREVIOUS TRIANGLE:");
                        DebugOut(prevT);
                        DebugOutBondAngles();
                    }

                    break;
                }
            }
            
            // Debug
            if(debugOut)
                System.Diagnostics.Debug.WriteLine(string.Empty);

            // Debug
            CheckBondAngles(BondAngleTolerance);

            if (debugOut)
                DebugOutBondAngles();
        }

        /// <summary>
        /// Wraps CalculateRotationAngle: a null result becomes false with both angles set to NaN,
        /// otherwise the two candidate angles are copied out and true is returned.
        /// </summary>
        private bool TryCalculateRotationAngle(Vector3D vR, Vector3D vS, Vector3D vT, 
                                               double bondAngle, out double phi1, out double phi2)
        {
            double[] phi = this.CalculateRotationAngle(vR, vS, vT, bondAngle);

            if (phi != null)
            {
                phi1 = phi[0];
                phi2 = phi[1];
                return true;
            }
            else
            {
                phi1 = Double.NaN;
                phi2 = Double.NaN;
                return false;
            }
        }

        /// <summary>
        /// Algorithm for calculating the folding angle RotY from three 3D-cartesian
        /// points R = [R_x, R_y=0, R_z], S and T, where the bond angle between R and T plays a role
        /// in the constraints.
        /// </summary>
        /// <param name="vR"></param>
        /// <param name="vS"></param>
        /// <param name="vT"></param>
        private double[] CalculateRotationAngle(Vector3D vR, Vector3D vS, Vector3D vT,
                                                double bondAngle)
        {
            // Returns two rotation angles about R that bring T to the preset angle with S, all
            // three vectors starting at the shared vertex. In a frame with z along R and S in the
            // xz plane, rotating T about z changes only its azimuth. So S·T' = Sx·tx0·cos(phi0 +
            // φ) + Sz·tz, and equating this to |S||T|cos(bondAngle) gives cos(phi0 + φ) = c,
            // solved by φ = ±acos(c) − phi0.
            double[] phi = null;

            // Calculate the 3 axes of the coordinate system
            // by means of the Gram-Schmidt Orthonormalization
            Vector3D eZ = new Vector3D(vR);
            // eY = R × S is normal to the plane of R and S, and eX = eY × R lies in that plane, so
            // S has no y component in this frame, as the assert below checks. R parallel to S
            // gives a zero eY.
            Vector3D eY = eZ.GetVectorProduct(vS);
            Vector3D eX = eY.GetVectorProduct(eZ);
            
            // Normalizing...
            eZ.Normalize();
            eY.Normalize();
            eX.Normalize();

            // Setup transformation into local cartesian system
            CartesianSystem3D lcs = new CartesianSystem3D();
            lcs.SetupFromXYZAxes(eX, eY, eZ);
            lcs.CalcTransformMatrix(CartesianSystem3D.World);

            // Transform vectors R, S, T into the local coordinate system
            Vector3D vRs = new Vector3D(vR);
            lcs.Transform(vRs);
            Vector3D vSs = new Vector3D(vS);
            lcs.Transform(vSs);
            Vector3D vTs = new Vector3D(vT);
            lcs.Transform(vTs);

            System.Diagnostics.Debug.Assert(vSs.Y.IsEqual(0, 1e-3),
                "Expected precondition is not satisfied: vS.y = 0");

            // omega is the angle between T and the z axis. So tx0 = |T| sin(omega) is T's distance
            // from the rotation axis and ty0 = |T| cos(omega) is its z component; rotation about z
            // changes neither.
            double omega = vRs.GetInternalAngle(vTs);

            // Calculate the orthogonal projections
            double r0 = vRs.Length;
            double s0 = vSs.Length;
            double t0 = vTs.Length;

            // Decompose vector t into components x0 and y0 on orthonormalized basis e~ = eX-eY-plane with t = [|t|; theta]
            double tx0 = t0 * Math.Sin(omega);
            double ty0 = t0 * Math.Cos(omega);
            Spherics3D spT0 = vTs.GetSpherics();
            // phi0 is T's current azimuth about the z axis, taken from its spherical coordinates.
            double phi0 = spT0.Phi;

            // For debugging only due to numerical inaccuracies of arcsinus
            System.Diagnostics.Debug.Assert((tx0 * Math.Cos(phi0)).IsEqual(vTs.X, 0.0001),
                "Expected relation is not satisfied: vTs.X = tx0 * cos(phi0)");
            System.Diagnostics.Debug.Assert((tx0 * Math.Sin(phi0)).IsEqual(vTs.Y, 0.0001),
                "Expected relation is not satisfied: vTs.Y = tx0 * sin(phi0)");
            System.Diagnostics.Debug.Assert(ty0.IsEqual(vTs.Z, 0.0001),
                "Expected relation is not satisfied: vTs.Z = tz0");

            // Calculate the cosine of the rotation angle which preserves the bond angle between S and T
            double c = (s0 * t0 * Math.Cos(bondAngle) - ty0 * vSs.Z) / (tx0 * vSs.X);
            
            // When |c| > 1 no rotation reaches the target. Clamping picks cos = ±1, the reachable
            // dot product nearest the target, whatever the sign of the denominator, and the local
            // vectors are kept in vecRs, vecSs and vecTs. A zero denominator gives an infinite c,
            // which is clamped, or NaN, which passes through unchanged and yields NaN angles.
            if (!(c >= -1) || !(c <= 1))
            {
                vecRs.Set(vRs);
                vecSs.Set(vSs);
                vecTs.Set(vTs);

                // Normpath or heuristical solution
                if (c < -1)
                    c = -1;

                if (c > 1)
                    c = 1;

                // Debug
                if (debugOut)
                    System.Diagnostics.Debug.WriteLine("\nCORRECTING CALCULATED ARGUMENT FOR ACOS(c) TO: " + c.ToString("F2"));
            }

            // Example: R = (0, 0, 1), S = (1, 0, 0), T = (0, 1, 0), bond angle 90°. The frame
            // equals world axes, tx0 = 1 and tz = 0, so c = (1·1·0 − 0)/(1·1) = 0 and acos gives
            // ±90°. With phi0 = 90°, the results are 0° and −180°: T is either kept or mirrored
            // through the R–S plane.
            double phiPos = Math.Acos(c);
            double phiNeg = -phiPos;

            // Subtracting phi0 turns the two target azimuths into rotation increments from T's
            // current position, which is what FoldRingVertex3D applies.
            double phi1 = phiPos - phi0;
            double phi2 = phiNeg - phi0;

            phi = new double[] { phi1, phi2 };

            // Debug
            if (debugOut)
            {
                System.Diagnostics.Debug.WriteLine("phi0 = " + MathExt.ToDegrees(phi0).ToString("F2"));
                System.Diagnostics.Debug.WriteLine("phiPos = " + MathExt.ToDegrees(phiPos).ToString("F2"));
                System.Diagnostics.Debug.WriteLine("phiNeg = " + MathExt.ToDegrees(phiNeg).ToString("F2"));
                System.Diagnostics.Debug.WriteLine("deltaPhiPos = " + MathExt.ToDegrees(phi1).ToString("F2"));
                System.Diagnostics.Debug.WriteLine("deltaPhiNeg = " + MathExt.ToDegrees(phi2).ToString("F2"));
                System.Diagnostics.Debug.WriteLine(string.Empty);
            }

            return phi;
        }
        
        /// <summary>
        /// Applies one inner triangle's folding coordinates to the ring. For side a (corners B and
        /// C) and side b (A and C) it converts f into an angle, stores it in qf and rotates every
        /// vertex whose id lies strictly between the side's corner ids about that side. The root
        /// uses maxFoldingAngle[0], other triangles use maxFoldingAngle[1]. Example: root with f =
        /// 0.75 on side a folds by 70° × 0.5 = 35°.
        /// </summary>
        private void FoldRingVertices3D(Triangle triangle)
        {
            int ri = triangle.mainBranch != TernaryBranch.Root ? 1 : 0;
            Vector3D vDAxis;
            IList<Point3D> verticesBetween;

            if (triangle.foldable[(int)TriangleSide.a])
            {
                // Step 1: Rotate about side a (point[1] => point[2])
                vDAxis = Vector3D.CalcDifference(triangle.point[2], triangle.point[1]);

                triangle.qf[(int)TriangleSide.a] = this.maxFoldingAngle[ri] * MakeFoldingCoordinateSigned(triangle.f[(int)TriangleSide.a]);
                // GetVerticesBetween works on ids, not slots; corners 3 and 7, for instance, give
                // vertices 4, 5 and 6. These are the vertices cut off by the side, so the fold
                // moves that whole section rigidly.
                verticesBetween = this.GetVerticesBetween(triangle.point[1].Id, triangle.point[2].Id);

                for (int i = 0; i < verticesBetween.Count; i++)
                {
                    Vector3D vT = Vector3D.CalcDifference(verticesBetween[i], triangle.point[1]);
                    // Each vertex is shifted so that point[1] is the pivot, rotated by qf about
                    // the side direction, then shifted back.
                    vT.Rotate(vDAxis, triangle.qf[(int)TriangleSide.a]);
                    vT.Add(triangle.point[1]);
                    verticesBetween[i].Set(vT);
                }
            }

            if (triangle.foldable[(int)TriangleSide.b])
            {
                // Step 2: Rotate about side b (point[0] => point[2])
                vDAxis = Vector3D.CalcDifference(triangle.point[2], triangle.point[0]);

                triangle.qf[(int)TriangleSide.b] = this.maxFoldingAngle[ri] * MakeFoldingCoordinateSigned(triangle.f[(int)TriangleSide.b]);
                verticesBetween = this.GetVerticesBetween(triangle.point[0].Id, triangle.point[2].Id);

                for (int i = 0; i < verticesBetween.Count; i++)
                {
                    Vector3D vT = Vector3D.CalcDifference(verticesBetween[i], triangle.point[0]);
                    vT.Rotate(vDAxis, triangle.qf[(int)TriangleSide.b]);
                    vT.Add(triangle.point[0]);
                    verticesBetween[i].Set(vT);
                }
            }
            
            // Only the even-ring root has side c marked foldable, by SetupRingCoordinates. The
            // section between its corners N-1 and 1 is the single vertex N, the middle triangle's
            // apex, so only that point is rotated, within ±MaxFoldingAngleMidChild.
            if (triangle.foldable[(int)TriangleSide.c])
            {
                // Step 3: Rotate about side c (point[0] => point[1]) (even rings only)
                System.Diagnostics.Debug.Assert(triangle.parent == null && !IsOddRing,
                    "A rotation around triangle side c is only permissible for the root triangle in the case of odd rings!");
                                
                vDAxis = Vector3D.CalcDifference(triangle.point[1], triangle.point[0]);
                triangle.qf[(int)TriangleSide.c] = MaxFoldingAngleMidChild * MakeFoldingCoordinateSigned(triangle.f[(int)TriangleSide.c]);

                // Indices are kind of confusing, because in this case the middle triangle becomes the parent, not the child
                Vector3D vT = Vector3D.CalcDifference(triangle.child[2].point[2], triangle.point[0]);
                vT.Rotate(vDAxis, triangle.qf[(int)TriangleSide.c]);
                vT.Add(triangle.point[0]);

                // The result is written into the shared apex object, so both the middle triangle
                // and vR see the new position.
                triangle.child[2].point[2].Set(vT);
            }
        }

        /// <summary>
        /// Rotates corner C about the line through B and A by the given angle, with B as pivot, and
        /// leaves A and B in place; the sign of the angle follows the B→A axis direction.
        /// </summary>
        private void FoldRingVertex3D(Triangle triangle, TriangleSide triangleSide, double angle)
        {            
            switch (triangleSide)
            {
                case TriangleSide.a:
                    throw new System.NotImplementedException("FractalRingCoordinates3D.FoldRingVertex3D: around triangle side a");

                case TriangleSide.b:
                    throw new System.NotImplementedException("FractalRingCoordinates3D.FoldRingVertex3D: around triangle side b");

                case TriangleSide.c:
                    Vector3D vRot = Vector3D.CalcDifference(triangle.point[ptocA], triangle.point[ptocB]);
                    Vector3D vTt = Vector3D.CalcDifference(triangle.point[ptocC], triangle.point[ptocB]);
                    vTt.Rotate(vRot, angle);
                    vTt.Add(triangle.point[ptocB]);
                    triangle.point[ptocC].Set(vTt);
                    break;
            }
        }

        /// <summary>
        /// Collects the ring vertices with ids strictly between the two ids, in the order walked
        /// from the first id. It does not wrap around N, so equal or adjacent ids give an empty
        /// list; ids are mapped to slots through IdToIndex.
        /// </summary>
        private IList<Point3D> GetVerticesBetween(int vertexId1, int vertexId2)
        {
            List<Point3D> vts = new List<Point3D>();

            if (vertexId1 < vertexId2)
            {
                for (int i = vertexId1 + 1; i <= vertexId2 - 1; i++)
                {
                    int index = IdToIndex(i);
                    vts.Add(vR[index]);
                }
            }
                        
            if (vertexId1 > vertexId2)
            {
                for (int i = vertexId1 - 1; i >= vertexId2 + 1; i--)
                {
                    int index = IdToIndex(i);
                    vts.Add(vR[index]);
                }
            }
            
            return vts;
        }

        /// <summary>
        /// Odd N rounds up, e.g. N = 9 gives 5 and N = 10 also gives 5.
        /// </summary>
        private static int CalculateInnerRingSize(int ringSize)
        {
            if (!IsValidRingSize(ringSize))
                throw new ArgumentOutOfRangeException("ringSize", 
                    "The size of a flexible ring in R³ must satisfy condition: N > 5");

            return MathExt.IsOdd(ringSize) ? (ringSize + 1)/2 : ringSize/2;
        }

        /// <summary>
        /// Odd N has one outer triangle fewer than there are inner vertices. Even N has as many,
        /// the extra one being the middle triangle on the root's side c.
        /// </summary>
        private static int CalculateCountOuterTriangles(int ringSize)
        {
            if (!IsValidRingSize(ringSize))
                throw new ArgumentOutOfRangeException("ringSize", 
                    "The size of a flexible ring in R³ must satisfy condition: N > 5");

            int ri = CalculateInnerRingSize(ringSize);

            return MathExt.IsOdd(ringSize) ? ri - 1 : ri;
        }

        private static bool IsValidRingSize(int ringSize)
        {
            return ringSize > 5;
        }

        /// <summary>
        /// Throws for N &lt; 6 instead of answering, so it can only be used once RingSize is known.
        /// </summary>
        private static bool IsOddRingSize(int ringSize)
        {
            if (!IsValidRingSize(ringSize))
                throw new ArgumentOutOfRangeException("ringSize", 
                    "The size of a flexible ring in R³ must satisfy condition: N > 5");

            return MathExt.IsOdd(ringSize);
        }

        /// <summary>
        /// Sets stretching bounds for inner triangle sides: side a joins B and C, side b A and C,
        /// side c A and B. A flexible side takes lmin from the contact distance and lmax from the
        /// stretched zigzag path between its corners, each scaled. A non-flexible side gets lmin =
        /// lmax at that stretched length. Non-root triangles hold side c at DefSideLengthInner.
        /// </summary>
        private void AssignInnerRingParameters()
        {
            for (int i = 0; i < trianglesInner.Count; i++)
            {
                Triangle ti = trianglesInner[i];

                // Assign the boundaries of the stretching parameters of the triangle sides
                if (ti.mainBranch == TernaryBranch.Root)
                {
                    // The root's side c has no stretching coordinate, so both bounds equal the
                    // stretched path length counterclockwise from A to B.
                    ti.lmax[2] = ti.lmin[2] = CalculateMaxDistance(ti.point[ptocA], ti.point[ptocB], RotationalDirection.CounterClockwise);

                    if (ti.flexible[0])
                    {
                        ti.lmin[0] = this.stretchingScaleMin[0] * CalculateMinDistance(ti.point[ptocB], ti.point[ptocC]);
                        ti.lmax[0] = this.stretchingScaleMax[0] * CalculateMaxDistance(ti.point[ptocB], ti.point[ptocC], RotationalDirection.CounterClockwise);
                    }
                    else
                        ti.lmax[0] = ti.lmin[0] = CalculateMaxDistance(ti.point[ptocB], ti.point[ptocC], RotationalDirection.CounterClockwise);

                    if (ti.flexible[1])
                    {
                        ti.lmin[1] = this.stretchingScaleMin[0] * CalculateMinDistance(ti.point[ptocA], ti.point[ptocC]);
                        ti.lmax[1] = this.stretchingScaleMax[0] * CalculateMaxDistance(ti.point[ptocA], ti.point[ptocC], RotationalDirection.Clockwise);
                    }
                    else
                        ti.lmax[1] = ti.lmin[1] = CalculateMaxDistance(ti.point[ptocA], ti.point[ptocC], RotationalDirection.Clockwise);
                }
                else
                {
                    ti.lmax[2] = ti.lmin[2] = this.DefSideLengthInner;

                    if (ti.flexible[0])
                    {
                        ti.lmin[0] = this.stretchingScaleMin[1] * CalculateMinDistance(ti.point[ptocB], ti.point[ptocC]);
                        ti.lmax[0] = this.stretchingScaleMax[1] * CalculateMaxDistance(ti.point[ptocB], ti.point[ptocC], RotationalDirection.CounterClockwise);
                    }
                    else
                        ti.lmax[0] = ti.lmin[0] = CalculateMaxDistance(ti.point[ptocB], ti.point[ptocC], RotationalDirection.CounterClockwise);

                    if (ti.flexible[1])
                    {
                        ti.lmin[1] = this.stretchingScaleMin[1] * CalculateMinDistance(ti.point[ptocA], ti.point[ptocC]);
                        ti.lmax[1] = this.stretchingScaleMax[1] * CalculateMaxDistance(ti.point[ptocA], ti.point[ptocC], RotationalDirection.Clockwise);
                    }
                    else
                        ti.lmax[1] = ti.lmin[1] = CalculateMaxDistance(ti.point[ptocA], ti.point[ptocC], RotationalDirection.Clockwise);
                }
            }
        }

        /// <summary>
        /// Triangulates an inner ring of k vertices and builds one Triangle per triangulator
        /// triangle. IndexA/B/C pick objects from vR and IdA/B/C are written onto them, so a shared
        /// vertex carries one id for every triangle using it. Side c is never flexible; sides a and
        /// b are flexible when IsStretchableInner finds their corner ids non-adjacent. A second
        /// pass links parents and children 0 and 1; child 2 is added by SetupOuterRing.
        /// </summary>
        private void SetupInnerRing()
        {
            // Clear previous containers if existing
            trianglesInner.Clear();

            int ringSizeInner = CalculateInnerRingSize(RingSize);
            FractalRingTriangulator fractalRingTriangulator = new FractalRingTriangulatorMS();
            // Only the k-vertex inner ring is triangulated here; the other N − k vertices become
            // outer apexes in SetupOuterRing.
            FractalRingTriangulator.Triangle[] triangles = fractalRingTriangulator.Triangulate(ringSizeInner);

            Dictionary<FractalRingTriangulator.Triangle, Triangle> lookup =
                new Dictionary<FractalRingTriangulator.Triangle, Triangle>(ringSizeInner - 2);

            // Create triangle objects from point arrays
            for (Int32 i = 0; i < triangles.Length; i++)
            {
                var ti = triangles[i];

                Triangle triangle = new Triangle();
                triangle.point[ptocA] = vR[ti.IndexA];
                triangle.point[ptocB] = vR[ti.IndexB];
                triangle.point[ptocC] = vR[ti.IndexC];
                triangle.point[ptocA].Id = ti.IdA;
                triangle.point[ptocB].Id = ti.IdB;
                triangle.point[ptocC].Id = ti.IdC;

                // Base and secondary triangles receive the same flags; the branch only tells the
                // two kinds apart.
                if (ti.TriangleType == FractalRingTriangulator.TriangleType.Base)
                {
                    // Base triangle
                    triangle.flexible[(int)TriangleSide.c] = false;
                    triangle.flexible[(int)TriangleSide.a] = IsStretchableInner(TriangleSide.a, ti);
                    triangle.flexible[(int)TriangleSide.b] = IsStretchableInner(TriangleSide.b, ti);
                }
                else
                {
                    // Secondary triangle: only the two retractant legs are available as inner ring coordinates
                    triangle.flexible[(int)TriangleSide.c] = false;
                    triangle.flexible[(int)TriangleSide.a] = IsStretchableInner(TriangleSide.a, ti);
                    triangle.flexible[(int)TriangleSide.b] = IsStretchableInner(TriangleSide.b, ti);
                }
                
                trianglesInner.Add(triangle);

                // Register triangle in lookup list
                lookup.Add(ti, triangle);
            }

            // Setup parent - child relationships
            foreach(KeyValuePair<FractalRingTriangulator.Triangle, Triangle> kv in lookup)
            {
                FractalRingTriangulator.Triangle ti = kv.Key;
                Triangle triangle = kv.Value;

                // A link is set only when the related triangulator triangle is registered in the
                // lookup; otherwise the field stays null.
                if (ti.Parent != null)
                {
                    Triangle localTriangle = null;
                    if(lookup.TryGetValue(ti.Parent, out localTriangle))
                        triangle.parent = localTriangle;                    
                }

                if (ti.Child[0] != null)
                {
                    Triangle localTriangle = null;
                    if (lookup.TryGetValue(ti.Child[0], out localTriangle))
                        triangle.child[0] = localTriangle;
                }

                if (ti.Child[1] != null)
                {
                    Triangle localTriangle = null;
                    if (lookup.TryGetValue(ti.Child[1], out localTriangle))
                        triangle.child[1] = localTriangle;
                }
            }
        }

        /// <summary>
        /// A side is stretchable when its later corner id exceeds the earlier one by more than one,
        /// i.e. at least one id lies between them. For example, IdB = 2 and IdC = 5 make side a
        /// stretchable, while IdB = 2 and IdC = 3 do not.
        /// </summary>
        private static bool IsStretchableInner(TriangleSide triangleSide, FractalRingTriangulator.Triangle triangle)
        {
            switch (triangleSide)
            {
                case TriangleSide.a:
                    return triangle.IdC - triangle.IdB > 1;

                case TriangleSide.b:
                    return triangle.IdA - triangle.IdC > 1;

                case TriangleSide.c:
                    return triangle.IdA - triangle.IdB > 1;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Careful use: This must be registered AFTER this.SetupOuterRing()
        /// </summary>
        private void AssignOuterRingParameters()
        {
            // Outer triangle sides are held constant, with l, lmin and lmax all equal. Side a gets
            // the bond from the apex to its previous vertex (clockwise), side b the bond to its
            // next vertex, and side c the stretched path from B to A counterclockwise. It reads
            // vertex ids, so it must run after ReassignRingVertexIds.
            for (int i = 0; i < trianglesOuter.Count; i++)
            {
                Triangle ti = trianglesOuter[i];

                ti.lmax[0] = ti.l[0] = ti.lmin[0] = GetPredefinedBondLength(ti.point[2].Id, RotationalDirection.Clockwise);
                ti.lmax[1] = ti.l[1] = ti.lmin[1] = GetPredefinedBondLength(ti.point[2].Id, RotationalDirection.CounterClockwise);
                ti.lmax[2] = ti.l[2] = ti.lmin[2] = this.CalculateMaxDistance(ti.point[1], ti.point[0], RotationalDirection.CounterClockwise);
            }
        }

        /// <summary>
        /// Adds an outer triangle on every side a or b of an inner triangle that has no inner
        /// child, using vR slots from k onward as apexes. Side-a children take parent corners (C,
        /// B), side-b children take (A, C). The apex id is A.Id + B.Id − 1: for ids 3 and 2 that
        /// gives 4, and ReassignRingVertexIds later sets A and B to 5 and 3, putting the apex
        /// between them.
        /// </summary>
        private void SetupOuterRing()
        {
            int ringSize = this.RingSize;
            int id = CalculateInnerRingSize(ringSize);
            
            for (int i = 0; i < trianglesInner.Count; i++)
            {
                Triangle tri = trianglesInner[i];

                // Check for vacant child
                if (tri.child[0] == null)
                {
                    Triangle result = new Triangle();
                    result.flexible[(int)TriangleSide.a] = result.flexible[(int)TriangleSide.b] = result.flexible[(int)TriangleSide.c] = false;
                    result.parent = tri;
                    tri.child[0] = result;   // Register as child triangle
                    result.point[ptocA] = result.parent.point[ptocC];
                    result.point[ptocB] = result.parent.point[ptocB];
                    result.point[ptocC] = vR[id++];
                    result.point[ptocC].Id = result.point[ptocA].Id + result.point[ptocB].Id - 1;

                    trianglesOuter.Add(result);
                }
                    
                if (tri.child[1] == null)
                {
                    Triangle result = new Triangle();
                    result.flexible[(int)TriangleSide.a] = result.flexible[(int)TriangleSide.b] = result.flexible[(int)TriangleSide.c] = false;
                    result.parent = tri;
                    tri.child[1] = result;   // Register as child triangle
                    result.point[ptocA] = result.parent.point[ptocA];
                    result.point[ptocB] = result.parent.point[ptocC];
                    result.point[ptocC] = vR[id++];
                    result.point[ptocC].Id = result.point[ptocA].Id + result.point[ptocB].Id - 1;

                    trianglesOuter.Add(result);
                }
            }

            // This proposition applies only to even rings
            if (!this.IsOddRing)
            {
                // For even rings, a middle triangle is added on the root's side c with A and B
                // swapped relative to the root and apex id N. It is appended last so that
                // ReassignRingVertexIds finds it at the end of trianglesOuter.
                Triangle root = trianglesInner[0];
                Triangle tri = new Triangle();
                tri.flexible[(int)TriangleSide.a] = tri.flexible[(int)TriangleSide.b] = tri.flexible[(int)TriangleSide.c] = false;
                tri.parent = root;
                root.child[2] = tri;   // Register as child triangle
                tri.point[ptocA] = root.point[ptocB];
                tri.point[ptocB] = root.point[ptocA];
                tri.point[ptocC] = vR[id++];
                tri.point[ptocC].Id = ringSize;

                trianglesOuter.Add(tri);
            }
        }
        
        /// <summary>
        /// Orders both branches outward from the root: right-branch apex ids ascending (2, 4, …)
        /// and left-branch ones descending (N-1, N-3, … for odd N). RecalculateOuterRing3D depends
        /// on this, because it places each triangle relative to the one before it.
        /// </summary>
        private void RearrangeOuterTriangles()
        {
            // No sorting needed for middle triangle, single element only
            rightBranchTriangles.Sort(CompareTrianglesByIdCAscending);
            leftBranchTriangles.Sort(CompareTrianglesByIdCDescending);
            
            trianglesOuter.Clear();
            trianglesOuter.AddRange(rightBranchTriangles);
            trianglesOuter.AddRange(leftBranchTriangles);

            // The middle branch triangle will alsways remain separate from the two other branches,
            // and its default separate location at the end of the combined list of branch triangles
            // lends itself as an identification anchor and allows preserving the most intuitive id numbering.
            if (middleBranchTriangle != null)
                trianglesOuter.Add(middleBranchTriangle);
        }

        # region << Custom sorting members >>
        /// <summary>
        /// Comparison for List.Sort by the id of corner C; equal ids compare as equal.
        /// </summary>
        public static Int32 CompareTrianglesByIdCAscending(Triangle x, Triangle y)
        {
            if (x.point[ptocC].Id < y.point[ptocC].Id)
                return -1;
            if (x.point[ptocC].Id > y.point[ptocC].Id)
                return 1;
            return 0;
        }

        public static Int32 CompareTrianglesByIdCDescending(Triangle x, Triangle y)
        {
            if (x.point[ptocC].Id > y.point[ptocC].Id)
                return -1;
            if (x.point[ptocC].Id < y.point[ptocC].Id)
                return 1;
            return 0;
        }
        # endregion

        private Point3D GetRingVertex(int vertexId)
        {
            int index = IdToIndex(vertexId);
            return vR[index];
        }

        /// <summary>
        /// Maps a vertex id to its vR slot. Odd N: id N → 0, other ids unchanged (N = 7: 7 → 0, 3 →
        /// 3). Even N: N-1 → 0, N → 1, other ids → id + 1 (N = 8: 7 → 0, 8 → 1, 1 → 2, 6 → 7). Ids
        /// outside 1..N give out-of-range slots.
        /// </summary>
        internal int IdToIndex(int vertexId)
        {
            int index = -1;

            // Calculation of array indices for even rings differs from formula employed for odd rings,
            // because the order of vertex identification numbers are affected by the generating
            // fractalization algorithm for the even case.
            int ringSize = this.RingSize;

            if (IsOddRingSize(ringSize))
            {
                index = vertexId == ringSize ? 0 : vertexId;
            }
            else
            {
                if (vertexId == ringSize - 1)
                    index = 0;
                else if (vertexId == ringSize)
                    index = 1;
                else
                    index = vertexId + 1;
            }

            return index;
        }
        
        /// <summary>
        /// Internal renumbering of vR[] array to fully prevent use of ids.
        /// This must be called AFTER this.ReassignRingVertexIds().
        /// </summary>
        private void RearrangeRingVertexArray()
        {
            // Rebuilds vR so that every vertex sits at IdToIndex(Id); both branches below do the
            // same. The ids must be a permutation of 1..N, or two vertices land in one slot and
            // another slot stays null.
            int ringSize = RingSize;
            Point3D[] buffer = new Point3D[vR.Length];
            
            // Note that after using IdToIndex(..) for both even and odd cases Id and Index numbers of the v[] elements
            // are no longer guaranteed to be identic, even for odd ring sizes. Consequently, assignment
            // of v[] to buffer[] may still cause an index shift and require stepwise copying for the 
            // odd ring case as well!

            if (IsOddRingSize(ringSize))
            {
                for (int i = 0; i < vR.Length; i++)
                {
                    int index = IdToIndex(vR[i].Id);
                    buffer[index] = vR[i];
                }
            }
            else
            {
                for (int i = 0; i < vR.Length; i++)
                {
                    int index = IdToIndex(vR[i].Id);
                    buffer[index] = vR[i];
                }               
            }

            vR = buffer;
        }

        /// <summary>
        /// This method must be called after the outer triangulation,
        /// assuming that all child triangles already exist.
        /// </summary>
        private void ReassignRingVertexIds()
        {
            // Gives the root ids that make the ring cyclic around it: for odd N its base joins
            // vertices N and 1; for even N it spans N-1 to 1, with vertex N between them as the
            // middle apex. Outer triangles then take ids from their apex, A = C + 1 and B = C − 1.
            // Because corners are shared objects, these writes also renumber the inner triangles
            // that use them.
            int ringSize = RingSize;
            Triangle rootTriangle = trianglesInner[0];

            // Assign changeable vertex Id tuple to root triangle 
            // for cylical compatibility with chemical bonding
            if (IsOddRingSize(ringSize))
            {
                rootTriangle.point[ptocA].Id = ringSize;
                rootTriangle.point[ptocB].Id = 1;
            }
            else
            {
                rootTriangle.point[ptocA].Id = ringSize - 1;
                rootTriangle.point[ptocB].Id = 1;
                
                // In the case of even rings, it is further required to
                // reassign the vertex tuple to the child triangle nested into triangle side c of the root triangle.
                // This must be exactly the third child which is arranged last in the trianglesOuter member.
                Triangle childTriangle = rootTriangle.child[2];
                System.Diagnostics.Debug.Assert(childTriangle == trianglesOuter[trianglesOuter.Count - 1],
                    "The third child triangle annelated to side c of the root triangle is not identic with the last outer triangle!");

                childTriangle.point[ptocC].Id = ringSize;
                childTriangle.point[ptocA].Id = rootTriangle.point[ptocB].Id; // N.B. that the outer, left over point of the root 
                childTriangle.point[ptocB].Id = rootTriangle.point[ptocA].Id; // triangle has been reassigned before and now is at index 1
            }

            // Reassign vertex Ids of child triangles (in outer ring, therefore counted in reverse order)
            int count = IsOddRingSize(ringSize) ? trianglesOuter.Count : trianglesOuter.Count - 1;
            for (int i = 0; i < count; i++)
            {
                Triangle tri = trianglesOuter[i];

                // Reverse counting
                tri.point[ptocA].Id = tri.point[ptocC].Id + 1;
                tri.point[ptocB].Id = tri.point[ptocC].Id - 1;
            }
        }

        /// <summary>
        /// Returns a dictionary that may be used to map vertex objects (value) from
        /// a set (e.g. array, list, etc.) passed as an argument to corresponding vertex objects
        /// (key) for internal storage which is used to set up internal coordinates.
        /// </summary>
        /// <param name="ringVertices">Set of vertex objects</param>
        /// <returns>Dictionary for mapping vertices of the ring parameter set to its internal counterparts resp.</returns>
        internal Dictionary<Point3D, Point3D> GetRingVertexMap(IList<Point3D> ringVertices)
        {
            // Pairs internal and caller vertices by position. ringVertices must hold at least N
            // entries, and the map only matches vertices correctly if the caller's list follows
            // vR's order.
            Dictionary<Point3D, Point3D> dict = new Dictionary<Point3D, Point3D>(vR.Length);

            for (int i = 0; i < vR.Length; i++)
                dict.Add(vR[i], ringVertices[i]);

            return dict;
        }

        /// <summary>
        /// Determines whether a given pair of ring vertices lie in 1,4 relation at most.
        /// </summary>
        /// <param name="vertexA">Ring vertex A</param>
        /// <param name="vertexB">Ring vertex B</param>
        /// <returns>True, if the pair of vertices is nonbonded, False otherwise</returns>
        internal bool IsNonBondedPair(Point3D vertexA, Point3D vertexB)
        {
            // Only rings with more than 7 vertices can report true. Two ids count as nonbonded
            // when they are more than three steps apart in both directions around the ring. N = 10
            // with ids 2 and 6: 5 < 6 and 9 > 6, so true; ids 2 and 5 fail 5 < 5, so false. Equal
            // ids throw, but only when N > 7.
            bool areNonBonded = false;

            int ringSize = this.RingSize;

            if (ringSize > 7)
            {
                int idA = vertexA.Id;
                int idB = vertexB.Id;

                if (idA < idB)
                {
                    areNonBonded = idA + 3 < idB && idA + ringSize - 3 > idB;
                }
                else if (idA > idB)
                {
                    areNonBonded = idB + 3 < idA && idB + ringSize - 3 > idA;
                }
                else
                    throw new ArgumentException("FractalRingCoordinates3D.AreNonBonded: Identification numbers of vertices A and B must be different: idA != idB");
            }

            return areNonBonded;
        }
                
        /// <summary>
        /// Marks a triangle and every triangle reachable through children 0 and 1 with the branch.
        /// Child 2 is not followed, so the caller handles the middle triangle separately.
        /// </summary>
        private void AssignMainBranch(Triangle triangle, TernaryBranch mainBranch)
        {
            if (triangle != null)
            {
                triangle.mainBranch = mainBranch;

                if (triangle.child[0] != null)
                    AssignMainBranch(triangle.child[0], mainBranch);

                if (triangle.child[1] != null)
                    AssignMainBranch(triangle.child[1], mainBranch);
            }
        }

        /// <summary>
        /// The root's children start the three branches: child 0 right, child 1 left, child 2 (even
        /// rings only) middle. Outer triangles hang below inner ones and inherit their branch,
        /// which SplitOuterTrianglesByBranches then reads. This must run after SetupOuterRing has
        /// created the outer triangles.
        /// </summary>
        private void AssignMainBranchesToTriangles()
        {
            Triangle triRoot = trianglesInner[0];
            triRoot.mainBranch = TernaryBranch.Root;

            Triangle triRt = triRoot.child[0];
            if (triRt != null)
                AssignMainBranch(triRt, TernaryBranch.Right);

            Triangle triLt = triRoot.child[1];
            if (triLt != null)
                AssignMainBranch(triLt, TernaryBranch.Left);

            Triangle triDummy = triRoot.child[2];
            if (triDummy != null)
                AssignMainBranch(triDummy, TernaryBranch.Middle);
        }

        /// <summary>
        /// Sorts outer triangles into per-branch lists; triangles with any other branch value are
        /// left out of all three.
        /// </summary>
        private void SplitOuterTrianglesByBranches()
        {
            rightBranchTriangles = new List<Triangle>();
            leftBranchTriangles = new List<Triangle>();
            middleBranchTriangle = null;

            for (int i = 0; i < trianglesOuter.Count; i++)
            {
                Triangle tri = trianglesOuter[i];

                switch (tri.mainBranch)
                {
                    case TernaryBranch.Right:
                        rightBranchTriangles.Add(tri);
                        break;
                    case TernaryBranch.Left:
                        leftBranchTriangles.Add(tri);
                        break;
                    case TernaryBranch.Middle:
                        middleBranchTriangle = tri;
                        break;
                }
            }
        }

        /// <summary>
        /// Id-based counterpart of GetRealBondAngle: the neighbours are id − 1 and id + 1, wrapping
        /// at 1 and N, and all three are mapped through IdToIndex.
        /// </summary>
        private double CalculateBondAngle(int vertexId)
        {
            int ringSize = this.RingSize;

            if (vertexId < 1 || vertexId > ringSize)
                throw new ArgumentOutOfRangeException("vertexId", 
                    "The identification number of a ring vertex must satisfy condition: id ϵ [1, N]");

            int indexLimb1 = -1;
            int indexVertex = -1;
            int indexLimb2 = -1;

            if (vertexId == ringSize)
            {
                indexLimb1 = IdToIndex(ringSize - 1);
                indexVertex = IdToIndex(ringSize);
                indexLimb2 = IdToIndex(1);
            }
            else if (vertexId == 1)
            {
                indexLimb1 = IdToIndex(ringSize);
                indexVertex = IdToIndex(1);
                indexLimb2 = IdToIndex(2);
            }
            else
            {
                indexLimb1 = IdToIndex(vertexId - 1);
                indexVertex = IdToIndex(vertexId);
                indexLimb2 = IdToIndex(vertexId + 1);
            }
               
            Point3D vLimb1 = vR[indexLimb1];
            Point3D vVertex = vR[indexVertex];
            Point3D vLimb2 = vR[indexLimb2];

            // Calculate bond angle via scalar product (do not normalize, because this does not affect angle)
            return Vector3D.CalcAngle(vLimb1, vVertex, vLimb2);
        }

        /// <summary>
        /// Length of the bond path between two vertices laid flat in the xy plane with alternating
        /// bends, i.e. fully stretched. The first bond runs along x; each later bond is reversed,
        /// scaled and rotated by ±alpha at its joining vertex. Example: bonds 1.5 and angle 120°
        /// give (1.5, 0) + (0.75, ±1.30), length 2.598 = √(1.5² + 1.5² − 2·1.5·1.5·cos 120°). Equal
        /// ids return 0.
        /// </summary>
        private double CalculateMaxDistance(Point3D vertexStart, Point3D vertexEnd, RotationalDirection rotationalDirection)
        {
            // Calculate maximum distance as a concatenation of vectors
            int idStart = vertexStart.Id;
            int idEnd = vertexEnd.Id;
            
            if (idStart != idEnd)
            {
                int[] ids = RingVertexIterator.GetVertexIds(this.RingSize, idStart, idEnd, rotationalDirection);
                
                Vector3D vLength =  new Vector3D(this.GetPredefinedBondLength(ids[0], rotationalDirection), 0, 0);
                Vector3D vTemp = new Vector3D(vLength);
                int counter = 0;
                
                for (int i = 1; i < ids.Length - 1; i++)
                {
                    // vTemp still holds the previous bond; reversing it makes it point back from
                    // the joint, so rotating it by the bond angle gives the next bond's direction.
                    vTemp.Normalize();
                    vTemp.Invert();
                    vTemp.Stretch(this.GetPredefinedBondLength(ids[i], rotationalDirection));

                    // The bend direction alternates: the first interior vertex turns by −alpha,
                    // the next by +alpha, and so on, which keeps the path zigzagging instead of
                    // curling around.
                    double angle = counter % 2 > 0 ? this.alpha[IdToIndex(ids[i])] : -this.alpha[IdToIndex(ids[i])];

                    vTemp.Rotate(CartesianAxis3D.Z, angle);

                    vLength.Add(vTemp);

                    counter += 1;
                }

                return vLength.Length;
            }
            else
                return 0.0;
        }

        /// <summary>
        /// Returns twice the Bondi radius of carbon for any pair; the vertex arguments do not enter
        /// the result.
        /// </summary>
        private double CalculateMinDistance(Point3D vA, Point3D vB)
        {
            // Calculate minimum allowed distance between vertices non-bonded
            // as a sum of their van der Waals radii
            return ChemicalData.GetAtomicRadius(PeriodicTable.Element.C, ChemicalData.AtomicRadiusSet.Bondi64) 
                 + ChemicalData.GetAtomicRadius(PeriodicTable.Element.C, ChemicalData.AtomicRadiusSet.Bondi64);
        }

        /// <summary>
        /// Retrieves preset bond angle (angle used for stardard setup of inner ring) for
        /// a particular ring vertex.
        /// </summary>
        /// <param name="vertexId"></param>
        /// <returns></returns>
        private double GetPredefinedBondAngle(int vertexId)
        {
            // Id-based lookup of the preset angle, going through IdToIndex to reach the alpha
            // slot.
            return alpha[IdToIndex(vertexId)];
        }

        /// <summary>
        /// Retrieves preset bond length (predefined for standard setup of inner ring)
        /// of the bond adjacent to a given ring vertex in the specified rotational direction.
        /// </summary>
        /// <param name="vertexId">Particular ring vertex.</param>
        /// <param name="rotationalDirection"></param>
        /// <returns>Preset bond length</returns>
        private double GetPredefinedBondLength(int vertexId, RotationalDirection rotationalDirection)
        {
            // CounterClockwise returns beta at the vertex's own slot; Clockwise returns beta at
            // the previous vertex's slot, with vertex 1 wrapping to N. For example, with odd N =
            // 7, vertex 1 clockwise reads beta[IdToIndex(7)], which is beta[0].
            int index = -1;
            
            switch (rotationalDirection)
            {
                case RotationalDirection.Clockwise:                    
                    index = IdToIndex(vertexId == 1 ? this.RingSize : vertexId - 1);
                    return beta[index];
                case RotationalDirection.CounterClockwise:
                    index = IdToIndex(vertexId);
                    return beta[index];
                default:
                    throw new NotImplementedException("Bond length is not available for rotational direction: " + rotationalDirection.ToString());
            }
        }

        #region Public members for extet parameters (for visualization only)

        /// <summary>
        /// Returns a cartesian vertex with a particular zero based index.
        /// </summary>
        /// <param name="index">Zero-based index of a ring vertex (0 <= index < ringSize)</param>
        /// <returns>Ring Vertex</returns>
        public Point3D GetVertex(Int32 index)
        {
            // Index-based access in vR order; IdToIndex defines how these indices relate to vertex
            // ids.
            if (index < 0 || index > vR.Length - 1)
                throw new IndexOutOfRangeException("The index for accessing the vertices of a ring of size N must satisfy condition: i ϵ [0, N-1]");

            return vR[index];
        }
        
        /// <summary>
        /// Returns the preset bond angle for a particular  zero-based ring vertex index 
        /// </summary>
        /// <param name="index">Zero-based index of a ring vertex (0 <= index < ringSize)</param>
        /// <returns>Preset bond angle</returns>
        public double GetPresetBondAngle(Int32 index)
        {
            if (index < 0 || index > alpha.Length - 1)
                throw new IndexOutOfRangeException("The index for accessing a bond angle of a ring of size N must satisfy condition: i ϵ [0, N-1]");

            return alpha[index];
        }

        /// <summary>
        /// Returns the preset bond length for a particular  zero-based ring vertex index 
        /// </summary>
        /// <param name="index">Zero-based index of a ring vertex (0 <= index < ringSize)</param>
        /// <returns>Preset bond length</returns>
        public double GetPresetBondLength(Int32 index)
        {
            if (index < 0 || index > beta.Length - 1)
                throw new IndexOutOfRangeException("The index for accessing a bond length of a ring of size N must satisfy condition: i ϵ [0, N-1]");

            return beta[index];
        }

        /// <summary>
        /// Returns the real bond angle for a particular  zero-based ring vertex index 
        /// </summary>
        /// <param name="index">Zero-based index of a ring vertex (0 <= index < ringSize)</param>
        /// <returns>Real bond angle</returns>
        public double GetRealBondAngle(Int32 index)
        {
            // Angle at vR[index] between its array neighbours, with slot 0 wrapping to N−1 and N−1
            // to 0. After construction vR runs around the ring (N, 1, …, N−1 for odd N; N−1, N, 1,
            // …, N−2 for even N), so array neighbours are bonded vertices.
            if (index < 0 || index > RingSize - 1)
                throw new IndexOutOfRangeException("The index for accessing a bond angle of a ring of size N must satisfy condition: i ϵ [0, N-1]");

            double angle = 0;

            int ringSize = this.RingSize;
            int indexLimb1 = -1;
            int indexVertex = -1;
            int indexLimb2 = -1;
                        
            if (index == ringSize - 1)
            {
                indexLimb1 = ringSize - 2;
                indexVertex = ringSize - 1;
                indexLimb2 = 0;
            }
            else if (index == 0)
            {
                indexLimb1 = ringSize - 1;
                indexVertex = 0;
                indexLimb2 = 1;
            }
            else
            {
                indexLimb1 = index - 1;
                indexVertex = index;
                indexLimb2 = index + 1;
            }
                
            Point3D vLimb1 = vR[indexLimb1];
            Point3D vVertex = vR[indexVertex];
            Point3D vLimb2 = vR[indexLimb2];
            
            // Calculate bond angle via scalar product (do not normalize, because this does not affect angle)
            angle = Vector3D.CalcAngle(vLimb1, vVertex, vLimb2);

            return angle;
        }

        /// <summary>
        /// Returns the real bond length for two particular  zero-based ring vertex 
        /// indices (with respect to the ring polygon, the internal bond along the path (index, index + 1)
        /// is returned).
        /// </summary>
        /// <param name="index">Zero-based index of a ring vertex (0 <= index < ringSize)</param>
        /// <returns>Real bond length</returns>
        public double GetRealBondLength(Int32 index)
        {
            // Distance from vR[index] to the next slot, with the last slot wrapping around to slot
            // 0.
            if (index < 0 || index > RingSize - 1)
                throw new IndexOutOfRangeException("The index for accessing the bond angles of a ring of size N must satisfy condition: i ϵ [0, N-1]");

            double length = 0;

            int ringSize = this.RingSize;
            int indexStart = -1;
            int indexEnd = -1;

            if (index == ringSize - 1)
            {
                indexStart = ringSize - 1;
                indexEnd = 0;
            }
            else
            {
                indexStart = index;
                indexEnd = index + 1;
            }

            Point3D vStart = vR[indexStart];
            Point3D vEnd = vR[indexEnd];

            // Calculate bond length difference of vectors
            length = Vector3D.CalcDistance(vStart, vEnd);

            return length;
        }

        #endregion

        /// <summary>
        /// Compares each real bond angle with alpha at the same slot and counts mismatches; the
        /// result only reaches the debug output, and the method never throws or changes a vertex.
        /// </summary>
        private void CheckBondAngles(double tolerance)
        {
            int count = 0;
            bool[] results = new bool[this.RingSize];

            for (int i = 0; i < this.RingSize; i++)
            {
                double real = this.GetRealBondAngle(i);

                if (!real.IsEqual(alpha[i], tolerance))
                {
                    count += 1;
                    results[i] = false;
                }
                else
                {
                    results[i] = true;
                }
            }
                        
            // Debug
            if (debugOut)
            {
                System.Diagnostics.Debug.WriteLine("Count suboptimal bond angles: " + count.ToString());
                System.Diagnostics.Debug.Write("Success Vector: ");
                for (int i = 0; i < results.Length; i++)
                {
                    System.Diagnostics.Debug.Write(results[i] ? "1" : "0");
                }
                System.Diagnostics.Debug.WriteLine(String.Empty);
            }
        }

        /// <summary>
        /// Checks corner order. The middle triangle must have A.Id &lt; B.Id (corners 1 and N−1),
        /// and every other triangle A.Id &gt; B.Id, e.g. an outer triangle with apex 4 has A = 5
        /// and B = 3.
        /// </summary>
        private static bool Check(Triangle triangle)
        {
            if (triangle.mainBranch == TernaryBranch.Middle)
            {
                if (!(triangle.point[ptocA].Id < triangle.point[ptocB].Id))
                    return false;
            }
            else
            {
                if (!(triangle.point[ptocA].Id > triangle.point[ptocB].Id))
                    return false;
            }

            return true;
        }

        private bool CheckInnerTriangles()
        {
            for (int i = 0; i < trianglesInner.Count; i++)
                if (!Check(trianglesInner[i]))
                    return false;
            return true;
        }

        private bool CheckOuterTriangles()
        {
            for (int i = 0; i < trianglesOuter.Count; i++)
                if (!Check(trianglesOuter[i])) 
                    return false;
            return true;
        }

        /// <summary>
        /// Checks the slot layout produced by RearrangeRingVertexArray: odd N expects ids N, 1, 2,
        /// …, N−1 and even N expects N−1, N, 1, 2, …, N−2. It stops at the first mismatch.
        /// </summary>
        private bool CheckRingVertexIds()
        {
            bool result = true;

            int ringSize = this.RingSize;

            if (IsOddRingSize(ringSize))
            {
                for (int i = 0; i < vR.Length; i++)
                {
                    if (i == 0)
                        result = vR[i].Id == ringSize;
                    else
                        result = vR[i].Id == i;

                    if (!result)
                        break;
                }
            }
            else
            {
                for (int i = 0; i < vR.Length; i++)
                {
                    if (i == 0)
                        result = vR[i].Id == ringSize - 1;
                    else if (i == 1)
                        result = vR[i].Id == ringSize;
                    else
                        result = vR[i].Id == i - 1;
                    
                    if (!result)
                        break;
                }
            }

            return result;
        }

        #region << Debugging >>

        /// <summary>
        /// Lists vertex ids, triangle corners with their flags, and the current coordinate values;
        /// the constructor calls it only when debugOut is set.
        /// </summary>
        private void DebugOut()
        {
            System.Diagnostics.Debug.WriteLine(String.Empty);

            System.Diagnostics.Debug.WriteLine("Ring Vertices");
            for (int i = 0; i < vR.Length; i++)
                System.Diagnostics.Debug.WriteLine("vR[" + i.ToString() + "].Id = " + vR[i].Id.ToString());
            System.Diagnostics.Debug.WriteLine(String.Empty);

            System.Diagnostics.Debug.WriteLine("Inner Triangles");
            for (int i = 0; i < trianglesInner.Count; i++)
            {
                Triangle tri = trianglesInner[i];

                System.Diagnostics.Debug.WriteLine("Ti[" + i.ToString() + "]: A = " + tri.point[0].Id + 
                    "; B = " + tri.point[1].Id + "; C = " + tri.point[2].Id + ";");
                System.Diagnostics.Debug.WriteLine("Ti[" + i.ToString() + "]: MainBranch = " + tri.mainBranch.ToString());
                System.Diagnostics.Debug.WriteLine("Ti[" + i.ToString() + "]: a: stretchable/foldable = " + tri.flexible[0].ToString() + "/" + tri.foldable[0].ToString());
                System.Diagnostics.Debug.WriteLine("Ti[" + i.ToString() + "]: b: stretchable/foldable = " + tri.flexible[1].ToString() + "/" + tri.foldable[1].ToString());
                System.Diagnostics.Debug.WriteLine("Ti[" + i.ToString() + "]: c: stretchable/foldable = " + tri.flexible[2].ToString() + "/" + tri.foldable[2].ToString());

                System.Diagnostics.Debug.WriteLine(String.Empty);
            }

            System.Diagnostics.Debug.WriteLine("Outer Triangles");
            for (int i = 0; i < trianglesOuter.Count; i++)
            {
                Triangle tri = trianglesOuter[i];

                System.Diagnostics.Debug.WriteLine("Ti[" + i.ToString() + "]: A = " + tri.point[0].Id +
                    "; B = " + tri.point[1].Id + "; C = " + tri.point[2].Id + ";");
                System.Diagnostics.Debug.WriteLine("Ti[" + i.ToString() + "]: MainBranch = " + tri.mainBranch.ToString());
                System.Diagnostics.Debug.WriteLine("Ti[" + i.ToString() + "]: a: stretchable/foldable = " + tri.flexible[0].ToString() + "/" + tri.foldable[0].ToString());
                System.Diagnostics.Debug.WriteLine("Ti[" + i.ToString() + "]: b: stretchable/foldable = " + tri.flexible[1].ToString() + "/" + tri.foldable[1].ToString());
                System.Diagnostics.Debug.WriteLine("Ti[" + i.ToString() + "]: c: stretchable/foldable = " + tri.flexible[2].ToString() + "/" + tri.foldable[2].ToString());

                System.Diagnostics.Debug.WriteLine(String.Empty);
            }

            System.Diagnostics.Debug.WriteLine("Ring Coordinates");
            for (int i = 0; i < this.CountRingCoordinates; i++)
            {
                System.Diagnostics.Debug.WriteLine(RingCoordinates.GetSymbol(this.GetRingCoordinateType(i), i + 1) + " = " + this.GetRingCoordinate(i).ToString("F4"));
            }
            System.Diagnostics.Debug.WriteLine(String.Empty);

            System.Diagnostics.Debug.WriteLine("Pseudo Ring Coordinates (flapping)");
            for (int i = 0; i < this.CountPseudoRingCoordinates; i++)
            {
                System.Diagnostics.Debug.WriteLine(RingCoordinates.GetSymbol(this.GetPseudoRingCoordinateType(i), i + 1) + " = " + this.GetPseudoRingCoordinate(i).ToString("F1"));
            }
            System.Diagnostics.Debug.WriteLine(String.Empty);
        }

        /// <summary>
        /// Prints one triangle's corner ids, branch, flags and side lengths with their bounds.
        /// </summary>
        private static void DebugOut(Triangle t)
        {
            System.Diagnostics.Debug.WriteLine("T: A = " + t.point[0].Id + "; B = " + t.point[1].Id + "; C = " + t.point[2].Id + ";");
            System.Diagnostics.Debug.WriteLine("T: MainBranch = " + t.mainBranch.ToString());
            System.Diagnostics.Debug.WriteLine("T: a: stretchable/foldable = " + t.flexible[0].ToString() + "/" + t.foldable[0].ToString());
            System.Diagnostics.Debug.WriteLine("T: b: stretchable/foldable = " + t.flexible[1].ToString() + "/" + t.foldable[1].ToString());
            System.Diagnostics.Debug.WriteLine("T: c: stretchable/foldable = " + t.flexible[2].ToString() + "/" + t.foldable[2].ToString());

            System.Diagnostics.Debug.WriteLine("T: a: l/lmin/lmax = " + t.l[0].ToString("F5") + "/" + t.lmin[0].ToString("F5") + "/" + t.lmax[0].ToString("F5"));
            System.Diagnostics.Debug.WriteLine("T: b: l/lmin/lmax = " + t.l[1].ToString("F5") + "/" + t.lmin[1].ToString("F5") + "/" + t.lmax[1].ToString("F5"));
            System.Diagnostics.Debug.WriteLine("T: c: l/lmin/lmax = " + t.l[2].ToString("F5") + "/" + t.lmin[2].ToString("F5") + "/" + t.lmax[2].ToString("F5"));

            System.Diagnostics.Debug.WriteLine(String.Empty);
        }

        private static void DebugOutTriangles(IList<Triangle> triangles)
        {
            for (int i = 0; i < triangles.Count; i++)
                DebugOut(triangles[i]);
        }

        /// <summary>
        /// Prints the real bond angle at each slot in degrees.
        /// </summary>
        private void DebugOutBondAngles()
        {
            for (int i = 0; i < RingSize; i++)
            {
                double alphaReal_i = this.GetRealBondAngle(i);

                System.Diagnostics.Debug.WriteLine("α[" + i.ToString() + "] = " + (alphaReal_i.ToDegrees()).ToString());
            }
        }

        /// <summary>
        /// Prints id-based lookups next to index-based ones, so the two numberings can be compared
        /// vertex by vertex.
        /// </summary>
        private void DebugOutStatus()
        {
            // Methods accessing via Id
            System.Diagnostics.Debug.WriteLine("ID-BASED ACCESS VIA:");
            System.Diagnostics.Debug.WriteLine(String.Empty);

            System.Diagnostics.Debug.WriteLine("CalculateBondAngle");
            for (int i = 1; i <= RingSize; i++)
            {
                double alpha_i = this.CalculateBondAngle(i);
                System.Diagnostics.Debug.WriteLine("α[" + i.ToString() + "] = " + alpha_i.ToDegrees().ToString("F5"));
            }
            System.Diagnostics.Debug.WriteLine(String.Empty);

            System.Diagnostics.Debug.WriteLine("GetPredfefinedBondAngle");
            for (int i = 1; i <= RingSize; i++)
            {
                double alphaPre_i = this.GetPredefinedBondAngle(i);
                System.Diagnostics.Debug.WriteLine("α*[" + i.ToString() + "] = " + alphaPre_i.ToDegrees().ToString("F5"));
            }
            System.Diagnostics.Debug.WriteLine(String.Empty);

            System.Diagnostics.Debug.WriteLine("GetPredfefinedBondLength");
            for (int i = 1; i <= RingSize; i++)
            {
                double betaPre_i = this.GetPredefinedBondLength(i, RotationalDirection.CounterClockwise);
                System.Diagnostics.Debug.WriteLine("β*[" + i.ToString() + "] = " + betaPre_i.ToString("F5"));
            }
            System.Diagnostics.Debug.WriteLine(String.Empty);

            System.Diagnostics.Debug.WriteLine("GetRingVertex");
            for (int i = 1; i <= RingSize; i++)
            {
                Point3D v_i = this.GetRingVertex(i);
                System.Diagnostics.Debug.WriteLine("v[" + i.ToString() + "] = " + v_i.ToString());
            }

            // Methods accessing via list index
            System.Diagnostics.Debug.WriteLine("INDEX-BASED ACCESS VIA:");
            System.Diagnostics.Debug.WriteLine(string.Empty);

            System.Diagnostics.Debug.WriteLine("GetRealBondAngle");
            for (int i = 0; i < RingSize; i++)
            {
                double alpha_i = this.GetRealBondAngle(i);
                System.Diagnostics.Debug.WriteLine("α[" + (i + 1).ToString() + "] = " + alpha_i.ToDegrees().ToString("F5"));
            }
            System.Diagnostics.Debug.WriteLine(string.Empty);

            System.Diagnostics.Debug.WriteLine("alpha");
            for (int i = 0; i < RingSize; i++)
            {
                double alphaPre_i = this.alpha[i];
                System.Diagnostics.Debug.WriteLine("α*[" + (i + 1).ToString() + "] = " + alphaPre_i.ToDegrees().ToString("F5"));
            }
            System.Diagnostics.Debug.WriteLine(string.Empty);

            System.Diagnostics.Debug.WriteLine("beta");
            for (int i = 0; i < RingSize; i++)
            {
                double betaPre_i = this.beta[i];
                System.Diagnostics.Debug.WriteLine("β*[" + (i + 1).ToString() + "] = " + betaPre_i.ToString("F5"));
            }
            System.Diagnostics.Debug.WriteLine(string.Empty);

            System.Diagnostics.Debug.WriteLine("vR");
            for (int i = 0; i < RingSize; i++)
            {
                Point3D v_i = this.vR[i];
                System.Diagnostics.Debug.WriteLine("v[" + (i + 1).ToString() + "] = " + v_i.ToString());
            }
        }

        #endregion

        /// <summary>
        /// Consistency checks run at the end of construction; a failure only writes a line to the
        /// debug output and does not stop the constructor.
        /// </summary>
        private void PerformChecks()
        {
            // Check for consistent id numbers in ring vertices
            if (!this.CheckRingVertexIds())
            {
                System.Diagnostics.Debug.WriteLine("ERROR: IDENTIFICATION NUMBERS OF RING VERTICES ARE NOT CONSISTENT!");
            }
            
            // Check for consistency amongst triangles
            if (!this.CheckInnerTriangles())
            {
                System.Diagnostics.Debug.WriteLine("ERROR: INNER TRIANGLES ARE NOT CONSISTENT!");
            }

            if (!this.CheckOuterTriangles())
            {
                System.Diagnostics.Debug.WriteLine("ERROR: OUTER TRIANGLES ARE NOT CONSISTENT!");
            }
        }
    }
}

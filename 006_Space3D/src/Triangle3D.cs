namespace Space3D
{
  using System;
  using System.Diagnostics;
  using Mathematics;
  #region Class Triangle3D

  /// <summary>
  /// Triangle data type defined by three points.
  /// </summary>
  public class Triangle3D<TPoint3D>
    where TPoint3D : Point3D
  {
    #region Construction
    /// <summary>
    /// Public constructor with given initialization.
    /// </summary>
    /// <param name="pointA">First point vertex.</param>
    /// <param name="pointB">Second point vertex.</param>
    /// <param name="pointC">Third point vertex.</param>
    /// <exception cref="ArgumentNullException"/>
    /// <exception cref="ArgumentException"/>
    public Triangle3D(TPoint3D pointA, TPoint3D pointB, TPoint3D pointC)
    {
      if (pointA == null)
        throw new ArgumentNullException("pointA");
      if (pointB == null)
        throw new ArgumentNullException("pointB");
      if (pointC == null)
        throw new ArgumentNullException("pointC");

      // Rejects repeated point objects and side lengths refused by Mathematics.Triangle, so every
      // constructed triangle has three distinct objects.
      if (!IsValidTriangle(pointA, pointB, pointC))
        throw new ArgumentException("Points A, B, C do not define a valid triangle");

      // The points are stored by reference; moving one later changes this triangle without any new
      // validation.
      points[0] = pointA;
      points[1] = pointB;
      points[2] = pointC;
    }
    /// <summary>
    /// Protected default constructor.
    /// </summary>
    protected Triangle3D()
    {
    }
    #endregion Construction

    #region Instance properties

    /// <summary>
    /// Triangle vertex A;
    /// </summary>
    public TPoint3D PointA
    {
      get { return points[0]; }
    }
    /// <summary>
    /// Triangle vertex B;
    /// </summary>
    public TPoint3D PointB
    {
      get { return points[1]; }
    }
    /// <summary>
    /// Triangle vertex C;
    /// </summary>
    public TPoint3D PointC { 
      get { return points[2]; }
    }
    #endregion Instance properties

    #region Instance methods

    /// <summary>
    /// Gets triangle point by a given type.
    /// </summary>
    /// <param name="trianglePoint">Triangle point</param>
    /// <returns>Triangle point by specified type: A, B, C.</returns>
    public TPoint3D GetPoint(TrianglePoint trianglePoint)
    {
      switch (trianglePoint)
      {
        case TrianglePoint.A: return points[0];
        case TrianglePoint.B: return points[1];
        case TrianglePoint.C: return points[2];
        default: return null;
      }
    }
    /// <summary>
    /// Calculates mass barycenter of triangle points.
    /// </summary>
    public Vector3D CalcCircumCenter()
    {
      // The mass-weighted mean of the vertices. With equal masses, (0, 0, 0), (3, 0, 0) and (0, 3,
      // 0) give (1, 1, 0). The assert runs only in debug builds; elsewhere a total mass of zero
      // gives NaN.
      double TTotalMass = points[0].Mass + points[1].Mass + points[2].Mass;
      Debug.Assert(TTotalMass > 0.0, "Triangle3D.CalcCircumCenter: Total mass of triangle points is not a positive value");
      double TCircumCenterX = (points[0].Mass * points[0].X +
                               points[1].Mass * points[1].X +
                               points[2].Mass * points[2].X) / TTotalMass;
      double TCircumCenterY = (points[0].Mass * points[0].Y +
                               points[1].Mass * points[1].Y +
                               points[2].Mass * points[2].Y) / TTotalMass;
      double TCircumCenterZ = (points[0].Mass * points[0].Z +
                               points[1].Mass * points[1].Z +
                               points[2].Mass * points[2].Z) / TTotalMass;
      return new Vector3D(TCircumCenterX, TCircumCenterY, TCircumCenterZ);
    }
    /// <summary>
    /// Calculates circumradius of circumsphere of the triangle.
    /// </summary>
    public double CalcCircumRadius()
    {
      // Law of sines: R = |BC| / (2 sin A), with A the angle at points[0]. Example: (0, 0, 0), (1,
      // 0, 0), (0, 1, 0) gives |BC| = √2 and R ≈ 0.707.
      double TAngle = Vector3D.CalcAngle(points[1], points[0], points[2]);
      double TSide = Vector3D.CalcDistance(points[1], points[2]);
      return TSide / (2.0 * Math.Sin(TAngle));
    }
    /// <summary>
    /// Calculates the normal vector of a plane defined by PointA, PointB and PointC of the triangle.
    /// </summary>
    public Vector3D CalcNormalVector()
    {
      Vector3D TNormalVector = new Vector3D();
      // Gives (C - B) × (A - B), not unit length; its length is twice the area.
      Vector3D.CalcNormalVector(points[0], points[1], points[2], TNormalVector);
      return TNormalVector;
    }
    /// <summary>
    /// Calculates triangle side length.
    /// </summary>
    /// <param name="triangleSide">Symbol of a triangle side.</param>
    /// <returns>Value of the side length, or 0.0 if triangleSide is not defined.</returns>
    public double CalcSideLength(TriangleSide triangleSide)
    {
      switch (triangleSide)
      {
        case TriangleSide.a: return Vector3D.CalcDistance(points[1], points[2]);
        case TriangleSide.b: return Vector3D.CalcDistance(points[0], points[2]);
        case TriangleSide.c: return Vector3D.CalcDistance(points[0], points[1]);
        default: return 0.0;
      }
    }
    /// <summary>
    /// Returns a string representing the Triangle3D object.
    /// </summary>
    public override string ToString()
    {
      return "T(" + points[0].Id.ToString() + "," +
                    points[1].Id.ToString() + "," +
                    points[2].Id.ToString() + ")";
    }
    /// <summary>
    /// Tests for triangle equality by comparing criteria.
    /// </summary>
    /// <param name="pointA">First point vertex to compare.</param>
    /// <param name="pointB">Second point vertex to compare.</param>
    /// <param name="pointC">Third point vertex to compare.</param>
    public bool IsDefinedBy(TPoint3D pointA, TPoint3D pointB, TPoint3D pointC)
    {
      // Compares object references in the same vertex order; the same points given in another
      // order return false.
      return (points[0] == pointA && points[1] == pointB && points[2] == pointC);
    }
    /// <summary>
    /// Tests if a given point is located inside triangle circumsphere.
    /// </summary>
    /// <param name="point">Given point to test.</param>
    /// <exception cref="ArgumentNullException"/>
    public bool IsInsideCircumSphere(TPoint3D point)
    {
      if (point == null)
        throw new ArgumentNullException("point");
      Vector3D TCircumCenter = CalcSphereCenter();
      double TDistance = Vector3D.CalcDistance(TCircumCenter, point);
      double TCircumRadius = CalcCircumRadius();
      // A strict comparison: a point exactly at the radius counts as outside. Distance is measured
      // from the circumcenter of the triangle.
      return TDistance < TCircumRadius;
    }
    /// <summary>
    /// Calculates the geometric circumcenter of the triangle points.
    /// </summary>
    private Vector3D CalcSphereCenter()
    {
      double TAx = points[0].X - points[2].X, TAy = points[0].Y - points[2].Y, TAz = points[0].Z - points[2].Z;
      double TBx = points[1].X - points[2].X, TBy = points[1].Y - points[2].Y, TBz = points[1].Z - points[2].Z;
      double TAA = TAx * TAx + TAy * TAy + TAz * TAz;
      double TBB = TBx * TBx + TBy * TBy + TBz * TBz;
      double TNx = TAy * TBz - TAz * TBy, TNy = TAz * TBx - TAx * TBz, TNz = TAx * TBy - TAy * TBx;
      double TNN = 2.0 * (TNx * TNx + TNy * TNy + TNz * TNz);
      double TUx = TAA * TBx - TBB * TAx, TUy = TAA * TBy - TBB * TAy, TUz = TAA * TBz - TBB * TAz;
      return new Vector3D(points[2].X + (TUy * TNz - TUz * TNy) / TNN,
                          points[2].Y + (TUz * TNx - TUx * TNz) / TNN,
                          points[2].Z + (TUx * TNy - TUy * TNx) / TNN);
    }
    /// <summary>
    /// Tests if the given point is a triangle point (i.e. is a triangle vertex A, B or C).
    /// </summary>
    /// <param name="point">Given point</param>
    public bool IsTrianglePoint(TPoint3D point)
    {
      // Compares object identity, not coordinates.
      return (point == points[0] || point == points[1] || point == points[2]);
    }
    #endregion Instance methods

    #region Class methods

    /// <summary>
    /// Tests if three given points might define a triangle.
    /// </summary>
    /// <param name="pointA">Given point vertex A.</param>
    /// <param name="pointB">Given point vertex B.</param>
    /// <param name="pointC">Given point vertex C.</param>
    /// <exception cref="ArgumentNullException"/>
    public static bool IsValidTriangle(TPoint3D pointA, TPoint3D pointB, TPoint3D pointC)
    {
      if (pointA == null)
        throw new ArgumentNullException("pointA");
      if (pointB == null)
        throw new ArgumentNullException("pointB");
      if (pointC == null)
        throw new ArgumentNullException("pointC");
      // Identity check only. Distinct objects at the same position pass this test and reach the
      // side-length test with one side of zero.
      if (pointA == pointB || pointA == pointC || pointB == pointC)
        return false;
      double TSideBC = Vector3D.CalcDistance(pointB, pointC);
      double TSideAC = Vector3D.CalcDistance(pointA, pointC);
      double TSideAB = Vector3D.CalcDistance(pointA, pointB);
      return Mathematics.Triangle.IsValidTriangle(TSideBC, TSideAC, TSideAB);
    }
    #endregion Class methods
    #region Instance fields

    /// <summary>
    /// Indexes 0, 1 and 2 hold A, B and C. After the protected constructor they stay null until a
    /// derived class fills them.
    /// </summary>
    private TPoint3D[] points = { null, null, null };

    #endregion Instance fields
  }
  #endregion Class Triangle3D
}

#region Using directives

using System;
using System.Collections.Generic;

#endregion Using directives

namespace Space3D
{
  #region Static Class PointSetOperations3D

  /// <summary>
  /// Set of operations in 3D over para-metric collection IList<T> of classes of type Point3D.
  /// </summary>
  public static class PointSetOperations3D
  {
    #region Calculate methods 
    /// <summary>
    /// Calculates the center of mass vector of a set of points, given the cardinality of the set.
    /// </summary>
    /// <param name="points">Set of points.</param>
    /// <exception cref="ArgumentNullException"/>
    public static Vector3D CalcCenter<TPoint3D>(IList<TPoint3D> points)
      where TPoint3D: Point3D
    {
      if (points == null)
        throw new ArgumentNullException("points");
      // Mass-weighted mean. Example: masses 1 and 3 at x = 0 and x = 4 give x = 3. If every mass
      // is zero, the coordinates become NaN.
      if (points.Count > 0)
      {
        double TX = 0.0;
        double TY = 0.0;
        double TZ = 0.0;
        double TTotalMass = 0.0;
        for (int K = 0; K < points.Count; K++)
        {
          Point3D point = points[K];
          double TM_K = point.Mass;
          TX += TM_K * point.X;
          TY += TM_K * point.Y;
          TZ += TM_K * point.Z;
          TTotalMass += TM_K;
        }
        return new Vector3D(TX / TTotalMass, TY / TTotalMass, TZ / TTotalMass);
      }
      // An empty list yields a fresh zero vector, so callers never receive the shared
      // Vector3D.Null instance.
      return new Vector3D(Vector3D.Null);
    }
    /// <summary>
    /// Calculates total mass of a set of points.
    /// </summary>
    /// <param name="points">Set of points.</param>
    /// <exception cref="ArgumentNullException"/>
    public static double CalcMass<TPoint3D>(IList<TPoint3D> points)
      where TPoint3D : Point3D
    {
      if (points == null)
        throw new ArgumentNullException("points");
      double TTotalMass = 0.0;
      for (int K = 0; K < points.Count; K++)
        TTotalMass += points[K].Mass;
      return TTotalMass;
    }
    #endregion Calculate methods 

    #region Transform methods and operators

    /// <summary>
    /// Sets the center of a set of points.
    /// </summary>
    /// <param name="points">Set of points.</param>
    /// <param name="position">The position to move center to.</param>
    /// <exception cref="ArgumentNullException"/>
    public static void SetCenter<TPoint3D>(IList<TPoint3D> points, Vector3D position)
      where TPoint3D : Point3D
    {
      if (points == null)
        throw new ArgumentNullException("points");
      if (position == null)
        throw new ArgumentNullException("position");
      // Copies position so the caller's vector is not changed. The offset is the target minus the
      // current center. Example: center (1, 1, 1) with target (0, 0, 0) moves every point by (-1,
      // -1, -1). An empty list is left as it is.
      Vector3D TBackup = new Vector3D(position);
      TBackup.Subtract(CalcCenter(points));
      Translate(points, TBackup);
    }
    /// <summary>
    /// Rotates a set of points around an Euclidean axis.
    /// </summary>
    /// <param name="points">Set of points.</param>
    /// <param name="axis">Cartesian axis.</param>
    /// <param name="angle">Angle measure of counter-clockwise rotation around the axis.</param>
    /// <exception cref="ArgumentNullException"/>
    public static void Rotate<TPoint3D>(IList<TPoint3D> points, CartesianAxis3D axis, double angle)
      where TPoint3D : Point3D
    {
      if (points == null)
        throw new ArgumentNullException("points");
      // The center is computed once, before any point moves, so every point turns about the same
      // fixed position.
      Vector3D TPosition = CalcCenter(points);
      Rotate(points, TPosition, axis, angle);
    }
    /// <summary>
    /// Rotates a set of points around an Euclidean axis at a given position.
    /// </summary>
    /// <param name="points">Set of points.</param>
    /// <param name="center">Center of rotation.</param>
    /// <param name="axis">Cartesian axis.</param>
    /// <param name="angle">Angle measure of counter-clockwise rotation around the axis.</param>
    /// <exception cref="ArgumentNullException"/>
    public static void Rotate<TPoint3D>(IList<TPoint3D> points,
                                          Vector3D center, CartesianAxis3D axis, double angle)
      where TPoint3D : Point3D
    {
      if (points == null)
        throw new ArgumentNullException("points");
      if (center == null)
        throw new ArgumentNullException("center");
      // Each point is shifted so the center becomes the origin, rotated, then shifted back.
      // Because center is read on every pass, it must not be an element of points; that element
      // would become zero when processed.
      for (int K = 0; K < points.Count; K++)
      {
        points[K].Subtract(center);
        points[K].Rotate(axis, angle);
        points[K].Add(center);
      }
    }
    /// <summary>
    /// Rotates a set of points around an arbitrary vector axis at then center of mass position of the set.
    /// </summary>
    /// <param name="points">Set of points.</param>
    /// <param name="axis">Vector axis.</param>
    /// <param name="angle">Angle measure of counter-clockwise rotation around the axis.</param>
    /// <exception cref="ArgumentNullException"/>
    public static void Rotate<TPoint3D>(IList<TPoint3D> points, Vector3D axis, double angle)
      where TPoint3D : Point3D
    {
      if (points == null)
        throw new ArgumentNullException("points");
      if (axis == null)
        throw new ArgumentNullException("axis");
      Vector3D TPosition = CalcCenter(points);
      Rotate(points, TPosition, axis, angle);
    }
    /// <summary>
    /// Rotates a set of points around an arbitrary vector axis at a given position.
    /// </summary>
    /// <param name="points">Set of points.</param>
    /// <param name="center">Position of center of rotation.</param>
    /// <param name="axis">Vector axis.</param>
    /// <param name="angle">Angle measure of counter-clockwise rotation around the axis.</param>
    /// <exception cref="ArgumentNullException"/>
    public static void Rotate<TPoint3D>(IList<TPoint3D> points,
                                        Vector3D center, Vector3D axis, double angle)
      where TPoint3D : Point3D
    {
      if (points == null)
        throw new ArgumentNullException("points");
      if (center == null)
        throw new ArgumentNullException("center");
      if (axis == null)
        throw new ArgumentNullException("axis");
      // Same shift, rotate and shift-back pattern, with the same rule for center. Only the
      // direction of axis matters, not its length.
      for (int K = 0; K < points.Count; K++)
      {
        points[K].Subtract(center);
        points[K].Rotate(axis, angle);
        points[K].Add(center);
      }
    }

    /// <summary>
    /// Rotates coordinate values of a set of points with Euler rotations around the center of
    /// mass position of the points set.
    /// </summary>
    /// <param name="points">Set of points.</param>
    /// <param name="phi">Euler angle ϕ.</param>
    /// <param name="theta">Euler angle θ.</param>
    /// <param name="psi">Euler angle ψ.</param>
    /// <exception cref="ArgumentNullException"/>
    public static void RotateEuler<TPoint3D>(IList<TPoint3D> points, 
                                      double phi, double theta, double psi)
      where TPoint3D : Point3D
    {
      if (points == null)
        throw new ArgumentNullException("points");
      Vector3D TPosition = CalcCenter(points);
      RotateEuler(points, TPosition, phi, theta, psi);
    }
    /// <summary>
    /// Rotates coordinate Cartesian values of a set of points around a center vector axis with Euler rotations. 
    /// </summary>
    /// <param name="points">Set of points.</param>
    /// <param name="center">Position of center of rotation.</param>
    /// <param name="phi">Euler angle ϕ.</param>
    /// <param name="theta">Euler angle θ.</param>
    /// <param name="psi">Euler angle ψ.</param>
    /// <exception cref="ArgumentNullException"/>
    public static void RotateEuler<TPoint3D>(IList<TPoint3D> points, Vector3D center, 
                                           double phi, double theta, double psi)
      where TPoint3D : Point3D
    {
      if (points == null)
        throw new ArgumentNullException("points");
      if (center == null)
        throw new ArgumentNullException("center");
      double TCPH, TSPH, TCTH, TSTH, TCPS, TSPS;
      TCPH = Math.Cos(phi);
      TSPH = Math.Sin(phi);
      TCTH = Math.Cos(theta);
      TSTH = Math.Sin(theta);
      TCPS = Math.Cos(psi);
      TSPS = Math.Sin(psi);
      
      // A z-x-z Euler matrix built once for the whole set. With theta = psi = 0 and phi = π/2, (1,
      // 0, 0) becomes (0, -1, 0), which is the opposite sense to Vector3D.Rotate about Z by the
      // same angle.
      double TMXX = TCPS * TCPH - TCTH * TSPH * TSPS;
      double TMXY = TCPS * TSPH + TCTH * TCPH * TSPS;
      double TMXZ = TSPS * TSTH;
      double TMYX = -TSPS * TCPH - TCTH * TSPH * TCPS;
      double TMYY = -TSPS * TSPH + TCTH * TCPH * TCPS;
      double TMYZ = TCPS * TSTH;
      double TMZX = TSTH * TSPH;
      double TMZY = -TSTH * TCPH;
      double TMZZ = TCTH;

      for (int K = 0; K < points.Count; K++)
      {
        points[K].Subtract(center);
        points[K].Transform(TMXX, TMXY, TMXZ,
                            TMYX, TMYY, TMYZ,
                            TMZX, TMZY, TMZZ);
        points[K].Add(center);
      }
    }
    #endregion Transform methods and operators

    #region Sort methods and comparers

    /// <summary>
    /// Performs an ascending order sorting of a given collection of point objects. 
    /// <para>Compliant to: IComparer<TPoint3D>.</para>
    /// </summary>
    /// <param name="x">First object operand in comparison.</param>
    /// <param name="y">Second object operand in comparison.</param>
    /// <returns>A signed integer whose value is zero if the keys of the given objects are equal, 
    /// less than zero if x.Key is less than y.Key, greater than zero if x.Key is greater than y.Key.</returns>
    public static int ComparePointsByCoordinatesAscending<TPoint3D>(TPoint3D x, TPoint3D y)
      where TPoint3D : Point3D
    {
      // Lexicographic order: X first, then Y, then Z. Example: (1, 5, 0) sorts before (2, 0, 0).
      if (x.X < y.X) return -1;
      if (x.X > y.X) return 1;
      if (x.Y < y.Y) return -1;
      if (x.Y > y.Y) return 1;
      if (x.Z < y.Z) return -1;
      if (x.Z > y.Z) return 1;
      return 0;
    }
    /// <summary>
    /// Performs an descending order sorting of a given collection of point objects. 
    /// <para>Compliant to: IComparer<TPoint3D>.</para>
    /// </summary>
    /// <param name="x">First object operand in comparison.</param>
    /// <param name="y">Second object operand in comparison.</param>
    /// <returns>A signed integer whose value is zero if the keys of the given objects are equal, 
    /// less than zero if x.Key is greater than y.Key, greater than zero if x.Key is less than y.Key.</returns>
    public static int ComparePointsByCoordinatesDescending<TPoint3D>(TPoint3D x, TPoint3D y)
      where TPoint3D : Point3D
    {
      // Exact mirror of the ascending comparer.
      if (x.X < y.X) return 1;
      if (x.X > y.X) return -1;
      if (x.Y < y.Y) return 1;
      if (x.Y > y.Y) return -1;
      if (x.Z < y.Z) return 1;
      if (x.Z > y.Z) return -1;
      return 0;
    }
    /// <summary>
    /// Perform an ascending or descending order sorting of a list of points IList<T> (such as List<T> or RangeList<T>).
    /// </summary>
    /// <param name="points">A generic list of point objects.</param>
    /// <param name="descending">Flag to mark descending sorting, otherwise ascending.</param>
    /// <exception cref="ArgumentNullException"/>
    /// <exception cref="ArgumentException"/>
    public static void Sort<TPoint3D>(IList<TPoint3D> points, bool descending)
      where TPoint3D : Point3D
    {
      if (points == null)
        throw new ArgumentNullException("points");
      // Only List<T> is accepted; arrays and other IList<T> types throw. List<T>.Sort is not
      // stable, so points with equal keys may change their relative order.
      if (!(points is List<TPoint3D>))
        throw new ArgumentException("This IList<T> type does not support sorting", "points");
      if (descending)
        (points as List<TPoint3D>).Sort(new Comparison<TPoint3D>(ComparePointsByCoordinatesDescending));
      else
        (points as List<TPoint3D>).Sort(new Comparison<TPoint3D>(ComparePointsByCoordinatesAscending));
    }
    /// <summary>
    /// Perform an ascending or descending order sorting by one coordinate of a list of points  
    /// IList<T> (such as List<T> or RangeList<T>).
    /// </summary>
    /// <param name="points">A generic list of point objects.</param>
    /// <param name="compareCoordinate">Cartesian coordinate.</param>
    /// <param name="descending">Flag to mark descending sorting, otherwise ascending.</param>
    /// <exception cref="ArgumentNullException"/>
    /// <exception cref="ArgumentException"/>
    public static void Sort<TPoint3D>(IList<TPoint3D> points, CartesianCoordinate3D compareCoordinate,
                                      bool descending)
      where TPoint3D : Point3D
    {
      if (points == null)
        throw new ArgumentNullException("points");
      if (!(points is List<TPoint3D>))
        throw new ArgumentException("This IList<T> type does not support sorting", "points");
      (points as List<TPoint3D>).Sort(new Vector3DComparer<TPoint3D>(compareCoordinate, descending));
    }
    /// <summary>
    /// Translates all the points of a given points list by a given direction vector.
    /// </summary>
    /// <param name="points">Given points list.</param>
    /// <param name="direction">Translation vector.</param>
    /// <exception cref="ArgumentNullException"/>
    public static void Translate<TPoint3D>(IList<TPoint3D> points, Vector3D direction)
      where TPoint3D : Point3D
    {
      if (points == null)
        throw new ArgumentNullException("points");
      if (direction == null)
        throw new ArgumentNullException("direction");
      // The same vector is added to each point. direction is read on every pass, so it must not be
      // one of the points.
      for (int K = 0; K < points.Count; K++)
        points[K].Add(direction);
    }
    #endregion Sort methods and comparers

    #region Space 3D cartesian system transform methods and operators

    /// <summary>
    /// Converts points coordinates from initial cartesian system to a given cartesian system,
    /// according to a Cartesian 3D transform operation.
    /// </summary>
    /// <param name="points">A 3D points collection .</param>
    /// <param name="cartesianSystem">A cartesian system defining the transform operation.</param>
    /// <exception cref="ArgumentNullException"/>
    public static void TransformTo<TPoint3D>(IList<TPoint3D> points,
                                             CartesianSystem3D cartesianSystem)
      where TPoint3D : Point3D
    {
      if (points == null)
        throw new ArgumentNullException("points");
      if (cartesianSystem == null)
        throw new ArgumentNullException("cartesianSystem");
      // The transform toward the target system is prepared on World once, before the loop that
      // applies it to each point.
      CartesianSystem3D.World.CalcTransformMatrix(cartesianSystem);
      for (int K = 0; K < points.Count; K++)
        CartesianSystem3D.World.Transform(points[K]);
    }
    /// <summary>
    /// Converts points coordinates from a given cartesian system to initial cartesian system,
    /// according to a Cartesian 3D transform operation.
    /// </summary>
    /// <param name="points">A 3D points collection .</param>
    /// <param name="cartesianSystem">A cartesian system defining the transform operation.</param>
    /// <exception cref="ArgumentNullException"/>
    public static void TransformFrom<TPoint3D>(IList<TPoint3D> points,
                                               CartesianSystem3D cartesianSystem)
      where TPoint3D : Point3D
    {
      if (points == null)
        throw new ArgumentNullException("points");
      if (cartesianSystem == null)
        throw new ArgumentNullException("cartesianSystem");
      // The reverse direction: the transform is prepared on the given system toward World, then
      // applied to each point.
      cartesianSystem.CalcTransformMatrix(CartesianSystem3D.World);
      for (int K = 0; K < points.Count; K++)
        cartesianSystem.Transform(points[K]);
    }
    #endregion Space 3D cartesian system transform methods and operators
  }
  #endregion Class PointSetOperations3D
}

/*
 * Gives Vector3D values, or any subclass, a sort order by one Cartesian coordinate. It is
 * ascending by default and reversed when descending is set.
 */
using System;
using System.Collections.Generic;

namespace Space3D
{
  #region Class Vector3DComparer

  /// <summary>
  /// Orders vectors (or points) by one Cartesian coordinate, ascending unless descending is set.
  /// </summary>
  public class Vector3DComparer<T> : IComparer<T> where T : Vector3D
  {
    private readonly CartesianCoordinate3D compareCoordinate;
    private readonly bool descending;

    public Vector3DComparer(CartesianCoordinate3D compareCoordinate, bool descending)
    {
      this.compareCoordinate = compareCoordinate;
      this.descending = descending;
    }

    public int Compare(T x, T y)
    {
      if (x == null) throw new ArgumentNullException("x");
      if (y == null) throw new ArgumentNullException("y");
      int result;
      // Any coordinate other than X or Y falls through to Z, including an enum value outside the
      // three named ones.
      switch (compareCoordinate)
      {
        case CartesianCoordinate3D.X: result = x.X.CompareTo(y.X); break;
        case CartesianCoordinate3D.Y: result = x.Y.CompareTo(y.Y); break;
        default: result = x.Z.CompareTo(y.Z); break;
      }
      // double.CompareTo returns -1, 0 or 1, so negating cannot overflow. For example, x.X = 1 and
      // y.X = 2 give -1 ascending and 1 descending.
      return descending ? -result : result;
    }
  }

  #endregion Class Vector3DComparer
}

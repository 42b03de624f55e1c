#region Using directives

using System;

using Mathematics;

#endregion Using directives


namespace Space3D
{
  #region Class Vector3D

  /// <summary>
  /// Vectors in 3D Euclidean vector space.
  /// </summary>
  public class Vector3D
  {
    /// <summary>
    /// Plain Cartesian coordinates. Methods that return void change this instance in place; the
    /// Calc*, Get*Product and GetSpherics methods return new values instead.
    /// </summary>
    private double x = 0.0;
    private double y = 0.0;
    private double z = 0.0;

    #region Construction

    /// <summary>
    /// Public constructor with default initialization from (0, 0, 0).
    /// </summary>
    public Vector3D()
    {
    }
    /// <summary>
    /// Public constructor with initialization from Cartesian coordinates.
    /// </summary>
    /// <param name="x">Value of Cartesian coordinate x.</param>
    /// <param name="y">Value of Cartesian coordinate y.</param>
    /// <param name="z">Value of Cartesian coordinate z.</param>
    public Vector3D(double x, double y, double z)
    {
      Set(x, y, z);
    }
    /// <summary>
    /// Public constructor with initialization from Cartesian coordinates.
    /// </summary>
    /// <param name="cartesians">Structure of Cartesian coordinates.</param>
    public Vector3D(Cartesians3D cartesians)
    {
      Set(cartesians);
    }
    /// <summary>
    /// Public constructor with initialization from Spherical coordinates.
    /// </summary>
    /// <param name="spherics">Structure of Spherical coordinates.</param>
    public Vector3D(Spherics3D spherics)
    {
      Set(spherics);
    }
    /// <summary>
    /// Public constructor with initialization from an other Vector3D type object.
    /// </summary>
    /// <param name="toCopy">Object to be copied.</param>
    public Vector3D(Vector3D toCopy)
    {
      if (toCopy == null)
        throw new ArgumentNullException("toCopy");
      Set(toCopy);
    }
    #endregion Construction

    #region Instance properties
    /// <summary>
    /// Cartesian x coordinate.
    /// </summary>
    public double X
    {
      get { return x; }
      set { x = value; }
    }
    /// <summary>
    /// Cartesian y coordinate.
    /// </summary>
    public double Y
    {
      get { return y; }
      set { y = value; }
    }
    /// <summary>
    /// Cartesian z coordinate.
    /// </summary>
    public double Z
    {
      get { return z; }
      set { z = value; }
    }
    /// <summary>
    /// Length (Euclidean norm) of vector.
    /// </summary>
    public double Length
    {
      get { return Math.Sqrt(x * x + y * y + z * z); }
    }
    /// <summary>
    /// Square length (square of Euclidean norm) of vector.
    /// </summary>
    public double SquareLength
    {
      // Avoids the square root, so it is cheaper when only comparing sizes; (3, 4, 0) gives 25,
      // while Length gives 5.
      get { return x * x + y * y + z * z; }
    }
    #endregion Instance properties

    #region Instance methods

    #region Assignment methods
    /// <summary>
    /// Initializes data fields from given Cartesian coordinates.
    /// </summary>
    /// <param name="valueX">Value of Cartesian coordinate x.</param>
    /// <param name="valueY">Value of Cartesian coordinate y.</param>
    /// <param name="valueZ">Value of Cartesian coordinate z.</param>
    public void Set(double valueX, double valueY, double valueZ)
    {
      x = valueX;
      y = valueY;
      z = valueZ;
    }
    /// <summary>
    /// Initializes data fields from given vector.
    /// </summary>
    /// <param name="vR">The vector to copy.</param>
    public void Set(Vector3D vR)
    {
      if (vR == null) throw new ArgumentNullException("vR");
      x = vR.x;
      y = vR.y;
      z = vR.z;
    }
    /// <summary>
    /// Initializes data fields from given Cartesian coordinates.
    /// </summary>
    /// <param name="cartesians">Structure of Cartesian coordinates.</param>
    public void Set(Cartesians3D cartesians)
    {
      x = cartesians.X;
      y = cartesians.Y;
      z = cartesians.Z;
    }
    /// <summary>
    /// Initializes data fields from given Spherical coordinates.
    /// </summary>
    /// <param name="spherics">Structure of Spherical coordinates.</param>
    /// <exception cref="ArgumentOutOfRangeException"/>
    public void Set(Spherics3D spherics)
    {
      // Only a negative radius is rejected, and the angles may take any value in radians. Theta is
      // measured from +z, and phi is measured in the x-y plane from +x. Example: r = 2, theta =
      // π/2, phi = 0 gives (2, 0, 0).
      if (spherics.R < 0.0)
        throw new ArgumentOutOfRangeException("spherics",
                "The spherical coordinate r must satisfy condition: r ≥ 0");
      x = Math.Abs(spherics.R) * Math.Sin(spherics.Theta) * Math.Cos(spherics.Phi);
      y = Math.Abs(spherics.R) * Math.Sin(spherics.Theta) * Math.Sin(spherics.Phi);
      z = Math.Abs(spherics.R) * Math.Cos(spherics.Theta);
    }
    #endregion Assignment methods

    #region Transform methods and operators

    /// <summary>
    /// Adds vector by Cartesian coordinates.
    /// </summary>
    /// <param name="valueX">Value of Cartesian coordinate x.</param>
    /// <param name="valueY">Value of Cartesian coordinate y.</param>
    /// <param name="valueZ">Value of Cartesian coordinate z.</param>
    public void Add(double valueX, double valueY, double valueZ)
    {
      x += valueX;
      y += valueY;
      z += valueZ;
    }
    /// <summary>
    /// Adds to given vector the value of the vector taken as parameter.
    /// </summary>
    /// <param name="vR">Vector to be added.</param>
    public void Add(Vector3D vR)
    {
      if (vR == null) throw new ArgumentNullException("vR");
      x += vR.x;
      y += vR.y;
      z += vR.z;
    }
    /// <summary>
    /// Adds to Cartesian coordinate x the given value.
    /// </summary>
    /// <param name="value">Value to be added.</param>
    public void AddX(double value)
    {
      x += value;
    }
    /// <summary>
    /// Adds to Cartesian coordinate y the given value.
    /// </summary>
    /// <param name="value">Value to be added.</param>
    public void AddY(double value)
    {
      y += value;
    }
    /// <summary>
    /// Adds to Cartesian coordinate z the given value.
    /// </summary>
    /// <param name="value">Value to be added.</param>
    public void AddZ(double value)
    {
      z += value;
    }
    /// <summary>
    /// Subtract given vector from previous vector value.
    /// </summary>
    /// <param name="vR">Vector to be subtracted.</param>
    /// <exception cref="ArgumentNullException"/>
    public void Subtract(Vector3D vR)
    {
      if (vR == null) throw new ArgumentNullException("vR");
      x -= vR.x;
      y -= vR.y;
      z -= vR.z;
    }
    /// <summary>
    /// Inverts vector orientation.
    /// </summary>
    public void Invert()
    {
      x = -x;
      y = -y;
      z = -z;
    }
    /// <summary>
    /// Normalizes vector.
    /// </summary>
    public void Normalize()
    {
      // A zero-length vector is left unchanged rather than divided by zero. Example: (0, 3, 4) has
      // length 5 and becomes (0, 0.6, 0.8).
      double TLength = Length;
      if (TLength > 0.0)
      {
        x /= TLength;
        y /= TLength;
        z /= TLength;
      }
    }
    /// <summary>
    /// Sets length to given value.
    /// </summary>
    /// <param name="length">Given length value.</param>
    /// <exception cref="ArgumentOutOfRangeException"/>
    /// <exception cref="InvalidOperationException"/>
    public void SetLength(double length)
    {
      // A target length of 0 is accepted and collapses the vector to (0, 0, 0). A zero-length
      // vector throws, because it has no direction to keep. Example: (3, 4, 0) with length 10 is
      // stretched by 2 to (6, 8, 0).
      if (length < 0.0)
        throw new ArgumentOutOfRangeException("length",
                  "The length of a vector must satisfy condition: l ≥ 0");
      double TLength = Length;
      if (TLength <= 0.0)
        throw new InvalidOperationException("Cannot assign a length to a null vector");
      if (TLength > 0.0)
        Stretch(length / TLength);
    }
    /// <summary>
    /// Stretches vector by a factor greater or equal to 0.
    /// </summary>
    /// <param name="factor">Stretching factor.</param>
    public void Stretch(double factor)
    {
      // The factor is not checked here; a factor of -1 has the same effect as Invert.
      x *= factor;
      y *= factor;
      z *= factor;
    }
    /// <summary>
    /// Adds to given vector the value of parameter vector multiplied by a factor.
    /// </summary>
    /// <param name="vR">Vector to be added.</param>
    /// <param name="factor">Stretching factor.</param>
    /// <exception cref="ArgumentNullException"/>
    public void AddStretched(Vector3D vR, double factor)
    {
      if (vR == null) throw new ArgumentNullException("vR");
      // Adds vR scaled by factor and leaves vR unchanged. Example: (1, 1, 1) plus (2, 0, 0) with
      // factor 0.5 gives (2, 1, 1).
      x += vR.x * factor;
      y += vR.y * factor;
      z += vR.z * factor;
    }
    /// <summary>
    /// Subtract from given vector the value of parameter vector multiplied by a factor.
    /// </summary>
    /// <param name="vR">Vector to be subtracted.</param>
    /// <param name="factor">Stretching factor.</param>
    /// <exception cref="ArgumentNullException"/>
    public void SubtractStretched(Vector3D vR, double factor)
    {
      if (vR == null) throw new ArgumentNullException("vR");
      x -= vR.x * factor;
      y -= vR.y * factor;
      z -= vR.z * factor;
    }
    /// <summary>
    /// Assigns the vector value to the vector product defined by parameter vectors.
    /// </summary>
    /// <param name="vU">Vector parameter.</param>
    /// <param name="vV">Vector parameter.</param>
    /// <exception cref="ArgumentNullException"/>
    public void SetToVectorProduct(Vector3D vU, Vector3D vV)
    {
      if (vU == null) throw new ArgumentNullException("vU");
      if (vV == null) throw new ArgumentNullException("vV");
      // This instance must not be vU or vV, because x is overwritten before the y and z lines read
      // it.
      x = vU.y * vV.z - vU.z * vV.y;
      y = vU.z * vV.x - vU.x * vV.z;
      z = vU.x * vV.y - vU.y * vV.x;
    }
    /// <summary>
    /// Assigns the vector value to the difference of parameter vectors.
    /// </summary>
    /// <param name="vU">Vector parameter.</param>
    /// <param name="vV">Vector parameter.</param>
    /// <exception cref="ArgumentNullException"/>
    public void SetToDifference(Vector3D vU, Vector3D vV)
    {
      if (vU == null) throw new ArgumentNullException("vU");
      if (vV == null) throw new ArgumentNullException("vV");
      // Each coordinate reads only its own components, so this instance may itself be vU or vV.
      x = vU.x - vV.x;
      y = vU.y - vV.y;
      z = vU.z - vV.z;
    }
    /// <summary>
    /// Assigns the vector value to the sum of parameter vectors.
    /// </summary>
    /// <param name="vU">Vector parameter.</param>
    /// <param name="vV">Vector parameter.</param>
    /// <exception cref="ArgumentNullException"/>
    public void SetToSum(Vector3D vU, Vector3D vV)
    {
      if (vU == null) throw new ArgumentNullException("vU");
      if (vV == null) throw new ArgumentNullException("vV");
      x = vU.x + vV.x;
      y = vU.y + vV.y;
      z = vU.z + vV.z;
    }
    /// <summary>
    /// Rotates vector around an Cartesian axis.
    /// </summary>
    /// <param name="axis">Cartesian axis type.</param>
    /// <param name="angle">Measure of rotation angle.</param>
    public void Rotate(CartesianAxis3D axis, double angle)
    {
      // The angle is in radians. Seen from the positive end of the axis, the rotation is
      // counter-clockwise; for example, (1, 0, 0) rotated about Z by π/2 gives (0, 1, 0).
      // Temporaries are needed because both new coordinates depend on both old ones.
      double TCosA = Math.Cos(angle);
      double TSinA = Math.Sin(angle);
      double TAuxY, TAuxZ, TAuxX;
      switch (axis)
      {
        case CartesianAxis3D.X: 
          TAuxY = TCosA * y - TSinA * z;
          TAuxZ = TSinA * y + TCosA * z;
          y = TAuxY;
          z = TAuxZ;
          break;
        case CartesianAxis3D.Y:
          TAuxZ = TCosA * z - TSinA * x;
          TAuxX = TSinA * z + TCosA * x;
          x = TAuxX;
          z = TAuxZ;
          break;
        case CartesianAxis3D.Z:
          TAuxX = TCosA * x - TSinA * y;
          TAuxY = TSinA * x + TCosA * y;
          x = TAuxX;
          y = TAuxY;
          break;
        // Any other enum value leaves the vector unchanged.
        default:
          break;
      }
    }
    /// <summary>
    /// Rotates vector around an axis.
    /// </summary>
    /// <param name="axis">Axis vector.</param>
    /// <param name="angle">Measure of rotation angle.</param>
    /// <exception cref="ArgumentNullException"/>
    public void Rotate(Vector3D axis, double angle)
    {
      if (axis == null) throw new ArgumentNullException("axis");
      // The direction cosines equal the components of the unit axis, so the axis length has no
      // effect. Example: (0, 0, 5) gives (0, 0, 1), and the matrix then reduces to the
      // CartesianAxis3D.Z case. This relies on Ex, Ey and Ez still holding unit vectors; readonly
      // fixes only the references, not the coordinates.
      double TCosXP = Ex.GetCosOfInternalAngle(axis);
      double TCosYP = Ey.GetCosOfInternalAngle(axis);
      double TCosZP = Ez.GetCosOfInternalAngle(axis);
      double TSinA = Math.Sin(angle);
      double TCosA = Math.Cos(angle);
      double TMA = 1.0 - TCosA;
      // Each row of the axis-angle rotation matrix reads the old x, y and z, so all three results
      // are held in temporaries before any field is written.
      double TLX = x * (TCosA + TCosXP * TCosXP * TMA) +
                 y * (-TCosZP * TSinA + TCosXP * TCosYP * TMA) +
                 z * (TCosYP * TSinA + TCosXP * TCosZP * TMA);
      double TLY = x * (TCosZP * TSinA + TCosYP * TCosXP * TMA) +
                 y * (TCosA + TCosYP * TCosYP * TMA) +
                 z * (-TCosXP * TSinA + TCosYP * TCosZP * TMA);
      double TLZ = x * (-TCosYP * TSinA + TCosZP * TCosXP * TMA) +
                 y * (TCosXP * TSinA + TCosZP * TCosYP * TMA) +
                 z * (TCosA + TCosZP * TCosZP * TMA);
      x = TLX;
      y = TLY;
      z = TLZ;
    }
    /// <summary>
    /// Transforms aggregated object.
    /// </summary>
    public void Transform(double m11, double m12, double m13,
           double m21, double m22, double m23, double m31, double m32, double m33)
    {
      // Row-major matrix: m11, m12 and m13 form the first row, which is applied to the column (x,
      // y, z). The old values are kept until all three rows are done.
      double TXPrime = m11 * x + m12 * y + m13 * z;
      double TYPrime = m21 * x + m22 * y + m23 * z;
      double TZPrime = m31 * x + m32 * y + m33 * z;
      x = TXPrime;
      y = TYPrime;
      z = TZPrime;
    }
    #endregion Transform methods and operators

    #region Testing methods and predicates

    /// <summary>
    /// Tests for vector's operands equality.
    /// <para>Vectors must have common Cartesian coordinate values.</para>
    /// </summary>
    /// <param name="vR">Reference operand of comparison.</param>
    /// <exception cref="ArgumentNullException"/>
    public bool IsEqual(Vector3D vR)
    {
      if (vR == null) throw new ArgumentNullException("vR");
      // Exact floating-point comparison; results of different computations rarely match, so the
      // tolerance overload is usually the one to use.
      return x == vR.x && y == vR.y && z == vR.z;
    }
    /// <summary>
    /// Tests for tolerance equality of two vectors.
    /// <para>Vectors must have common Cartesian coordinate values within a tolerance assigned value.</para>
    /// </summary>
    /// <param name="vR">Reference operand of comparison.</param>
    /// <param name="tolerance">Maximum allowed difference between Cartesian coordinates of operands.</param>
    /// <exception cref="ArgumentNullException"/>
    public bool IsEqual(Vector3D vR, double tolerance)
    {
      if (vR == null) throw new ArgumentNullException("vR");
      // Each coordinate is tested separately (a box, not a sphere). Example: (0, 0, 0) and (0.1,
      // 0.1, 0.1) with tolerance 0.1 count as equal, although their distance is about 0.173.
      if (Math.Abs(x - vR.x) > tolerance) return false;
      if (Math.Abs(y - vR.y) > tolerance) return false;
      if (Math.Abs(z - vR.z) > tolerance) return false;
      return true;
    }
    /// <summary>
    /// Tests if vector is null.
    /// </summary>
    public static bool IsNull(Vector3D vV)
    {
      // Here "null" means the zero vector; vV itself must be a non-null reference.
      return vV.X == 0.0 && vV.Y == 0.0 && vV.Z == 0.0;
    }
    /// <summary>
    /// Tests if vector is null.
    /// </summary>
    /// <param name="tolerance">Maximum distance from origin point.</param>
    public static bool IsNull(Vector3D vV, double tolerance)
    {
      // Same per-coordinate box test as IsEqual with a tolerance.
      return Math.Abs(vV.X) <= tolerance && Math.Abs(vV.Y) <= tolerance && Math.Abs(vV.Z) <= tolerance;
    }
    /// <summary>
    /// Tests if vector is orthogonal to a given vector.
    /// </summary>
    /// <param name="vR">Given vector.</param>
    /// <param name="tolerance">Maximum allowed deviation.</param>
    public bool IsOrthogonalTo(Vector3D vR, double tolerance)
    {
      // Uses the raw dot product, not the cosine, so the tolerance effectively scales with both
      // lengths. Example: (10, 0, 0) and (0.01, 1, 0) give 0.1. A zero vector counts as orthogonal
      // to every vector.
      double TValue = GetDotProduct(vR);
      return TValue >= -tolerance && TValue <= tolerance;
    }
    /// <summary>
    /// Tests if vector is parallel to a given vector, both having the same orientation.
    /// </summary>
    /// <param name="vA">Given vector A.</param>
    /// <param name="vB">Given vector B.</param>
    /// <param name="tolerance">Maximum allowed deviation.</param>
    /// <exception cref="ArgumentNullException"/>
    public static bool IsParallel(Vector3D vA, Vector3D vB, double tolerance)
    {
      if (vA == null) throw new ArgumentNullException("vA");
      if (vB == null) throw new ArgumentNullException("vB");
      double TCosA = vA.GetCosOfInternalAngle(vB);
      // Accepts only the same orientation; opposite vectors give a cosine of -1. A tolerance of
      // 0.01 admits angles up to about 8.1°. A zero vector yields cosine 0, so it passes only when
      // the tolerance exceeds 1.
      return TCosA > 1.0 - tolerance && TCosA <= 1.0;
    }

    #endregion Testing methods and predicates

    #region Auxiliary methods to operators of type Vector3D
    /// <summary>
    /// Returns spherical coordinates of current vector.
    /// </summary>
    public Spherics3D GetSpherics()
    {
      // Inverse of Set(Spherics3D): theta lies in [0, π] and is 0 for the zero vector, and phi
      // comes from Atan2, in (-π, π]. Example: (0, 1, 0) gives (1, π/2, π/2).
      double TR = Math.Sqrt(x * x + y * y + z * z);
      double TTheta = TR > 0.0 ? Math.Acos(z / TR) : 0.0;
      double TPhi = Math.Atan2(y, x);
      return new Spherics3D(TR, TTheta, TPhi);
    }
    /// <summary>
    /// Calculates the value of an aggregated vector as results of the dot product operation between two vectors.
    /// </summary>
    /// <param name="vR">Parameter vector used for operation.</param>
    /// <exception cref="ArgumentNullException"/>
    public double GetDotProduct(Vector3D vR)
    {
      if (vR == null) throw new ArgumentNullException("vR");
      return x * vR.x + y * vR.y + z * vR.z;
    }
    /// <summary>
    /// Calculates the value of an aggregated vector as results of the vect/axial product operation between two vectors. 
    /// </summary>
    /// <param name="vR">Second vector parameter for vector product.</param>
    /// <exception cref="ArgumentNullException"/>
    public Vector3D GetVectorProduct(Vector3D vR)
    {
      if (vR == null) throw new ArgumentNullException("vR");
      return new Vector3D(y * vR.z - z * vR.y, z * vR.x - x * vR.z, x * vR.y - y * vR.x);
    }
    /// <summary>
    /// Calculates the internal angle value between two vectors.
    /// </summary>
    /// <param name="vR">Parameter vector used in internal angle calculation.</param>
    /// <exception cref="ArgumentNullException"/>
    public double GetInternalAngle(Vector3D vR)
    {
      if (vR == null) throw new ArgumentNullException("vR");
      // The result is in radians, in [0, π].
      return Math.Acos(GetCosOfInternalAngle(vR));
    }
    /// <summary>
    /// Calculates cosine of  the internal angle value between two vectors.
    /// </summary>
    /// <param name="vR">Parameter vector used in cosine of the internal angle calculation.</param>
    /// <exception cref="ArgumentNullException"/>
    public double GetCosOfInternalAngle(Vector3D vR)
    {
      if (vR == null) throw new ArgumentNullException("vR");
      double TDividend = vR.Length * Length;
      if (TDividend > 0.0)
      {
        double TCosValue = GetDotProduct(vR) / TDividend;
        // Rounding can push the ratio just past ±1, and Math.Acos returns NaN outside [-1, 1], so
        // the value is clamped.
        if (TCosValue < -1.0)
          return -1.0;
        if (TCosValue > +1.0)
          return 1.0;
        return TCosValue;
      }
      // If either vector has zero length, the cosine is reported as 0, so GetInternalAngle returns
      // π/2.
      return 0.0;
    }
    #endregion Auxiliary methods to operators of type Vector3D

    #endregion Instance methods

    #region Class methods

    #region Calculate methods

    /// <summary>
    /// Calculates distance between two vectors.
    /// </summary>
    /// <param name="vA">Vector A</param>
    /// <param name="vB">Vector B</param>
    /// <exception cref="ArgumentNullException"/>
    public static double CalcDistance(Vector3D vA, Vector3D vB)
    {
      if (vA == null) throw new ArgumentNullException("vA");
      if (vB == null) throw new ArgumentNullException("vB");
      double TDX = vA.x - vB.x;
      double TDY = vA.y - vB.y;
      double TDZ = vA.z - vB.z;
      return Math.Sqrt(TDX * TDX + TDY * TDY + TDZ * TDZ);
    }
    /// <summary>
    /// Calculates angle between segments AB and BC, having B as the common point.
    /// </summary>
    /// <param name="vA">Vector A</param>
    /// <param name="vB">Vector B</param>
    /// <param name="vC">Vector C</param>
    /// <exception cref="ArgumentNullException"/>
    public static double CalcAngle(Vector3D vA, Vector3D vB, Vector3D vC)
    {
      if (vA == null) throw new ArgumentNullException("vA");
      if (vB == null) throw new ArgumentNullException("vB");
      if (vC == null) throw new ArgumentNullException("vC");
      // The angle at B between BA and BC. Example: A (1, 0, 0), B at the origin and C (0, 1, 0)
      // give π/2.
      _vU.Set(vA.x - vB.x, vA.y - vB.y, vA.z - vB.z);
      _vV.Set(vC.x - vB.x, vC.y - vB.y, vC.z - vB.z);
      return _vU.GetInternalAngle(_vV);
    }
    /// <summary>
    /// Calculates dihedral angle for a set of 4 vectors.
    /// </summary>
    /// <param name="vA">Vector A</param>
    /// <param name="vB">Vector B</param>
    /// <param name="vC">Vector C</param>
    /// <param name="vD">Vector D</param>
    /// <exception cref="ArgumentNullException"/>
    public static double CalcDihedralAngle(Vector3D vA, Vector3D vB, Vector3D vC, Vector3D vD)
    {
      if (vA == null) throw new ArgumentNullException("vA");
      if (vB == null) throw new ArgumentNullException("vB");
      if (vC == null) throw new ArgumentNullException("vC");
      if (vD == null) throw new ArgumentNullException("vD");
      // R is BC, S is BA and T is CD. U and V are the normals of the planes through A, B, C and
      // through B, C, D. The unsigned angle between the normals takes a positive sign when CD
      // points to the side U faces. The result lies in [-π, π].
      _vR.Set(vC.x - vB.x, vC.y - vB.y, vC.z - vB.z);
      _vS.Set(vA.x - vB.x, vA.y - vB.y, vA.z - vB.z);
      _vT.Set(vD.x - vC.x, vD.y - vC.y, vD.z - vC.z);
      _vU.SetToVectorProduct(_vR, _vS);
      _vV.SetToVectorProduct(_vR, _vT);
      double TAngle = _vU.GetInternalAngle(_vV);
      TAngle *= _vU.GetCosOfInternalAngle(_vT) >= 0.0 ? 1.0 : -1.0;
      return TAngle;
    }
    /// <summary>
    /// Calculates a vector normal to a plane defined by three vectors.
    /// </summary>
    /// <param name="vA">Vector A</param>
    /// <param name="vB">Vector B</param>
    /// <param name="vC">Vector C</param>
    /// <param name="vN">Result vector placed normal to a plane defined by given vectors.</param>
    /// <exception cref="ArgumentNullException"/>
    public static void CalcNormalVector(Vector3D vA, Vector3D vB, Vector3D vC, Vector3D vN)
    {
      if (vA == null) throw new ArgumentNullException("vA");
      if (vB == null) throw new ArgumentNullException("vB");
      if (vC == null) throw new ArgumentNullException("vC");
      if (vN == null) throw new ArgumentNullException("vN");
      // The normal is (C - B) × (A - B), not normalized; its length is twice the triangle's area.
      // Example: A (1, 0, 0), B (0, 0, 0), C (0, 1, 0) gives (0, 0, -1). Collinear points give the
      // zero vector.
      _vU.Set(vC.x - vB.x, vC.y - vB.y, vC.z - vB.z);
      _vV.Set(vA.x - vB.x, vA.y - vB.y, vA.z - vB.z);
      vN.SetToVectorProduct(_vU, _vV);
    }
    /// <summary>
    /// Calculates square distance between two vectors.
    /// </summary>
    /// <param name="vA">Vector A</param>
    /// <param name="vB">Vector B</param>
    /// <exception cref="ArgumentNullException"/>
    public static double CalcSquareDistance(Vector3D vA, Vector3D vB)
    {
      if (vA == null) throw new ArgumentNullException("vA");
      if (vB == null) throw new ArgumentNullException("vB");
      double TDX = vA.x - vB.x;
      double TDY = vA.y - vB.y;
      double TDZ = vA.z - vB.z;
      // Skips the square root; the ordering of distances is preserved, so it is suitable for
      // comparisons.
      return TDX * TDX + TDY * TDY + TDZ * TDZ;
    }
    /// <summary>
    /// Calculates the sum between two vectors.
    /// </summary>
    /// <param name="vA">Vector A</param>
    /// <param name="vB">Vector B</param>
    /// <exception cref="ArgumentNullException"/>
    public static Vector3D CalcSum(Vector3D vA, Vector3D vB)
    {
      if (vA == null) throw new ArgumentNullException("vA");
      if (vB == null) throw new ArgumentNullException("vB");
      return new Vector3D(vA.x + vB.x, vA.y + vB.y, vA.z + vB.z);
    }
    /// <summary>
    /// Calculates the difference between two vectors.
    /// </summary>
    /// <param name="vA">Vector A</param>
    /// <param name="vB">Vector B</param>
    /// <exception cref="ArgumentNullException"/>
    public static Vector3D CalcDifference(Vector3D vA, Vector3D vB)
    {
      if (vA == null) throw new ArgumentNullException("vA");
      if (vB == null) throw new ArgumentNullException("vB");
      return new Vector3D(vA.x - vB.x, vA.y - vB.y, vA.z - vB.z);
    }
    /// <summary>
    /// Calculates the value of an aggregated vector as results of the vect/axial 
    /// product operation between two vectors. 
    /// </summary>
    /// <param name="vA">Vector parameter for vector product.</param>
    /// <param name="vB">Vector parameter for vector product.</param>
    /// <exception cref="ArgumentNullException"/>
    public static Vector3D CalcVectorProduct(Vector3D vA, Vector3D vB)
    {
      if (vA == null) throw new ArgumentNullException("vA");
      if (vB == null) throw new ArgumentNullException("vB");
      return new Vector3D(vA.y * vB.z - vA.z * vB.y,
                          vA.z * vB.x - vA.x * vB.z,
                          vA.x * vB.y - vA.y * vB.x);
    }
    #endregion Calculate methods
    #endregion Class methods
    #region Instance fields

    /* 
     * PURPOSE : Static vectors for backup.
     */
    private static Vector3D _vR = new Vector3D();
    /// <summary>
    /// Scratch vectors used by CalcAngle, CalcDihedralAngle and CalcNormalVector. One set is shared
    /// by every call, and its contents last only until the next such call.
    /// </summary>
    private static Vector3D _vS = new Vector3D();
    private static Vector3D _vT = new Vector3D();
    private static Vector3D _vU = new Vector3D();
    private static Vector3D _vV = new Vector3D();

    #endregion Instance fields

    #region Public static readonly fields
    /// <summary>
    /// Identifier for vector (0, 0, 0).
    /// </summary>
    public static readonly Vector3D Null = new Vector3D(0.0, 0.0, 0.0);
    /// <summary>
    /// Identifier for vector (1, 0, 0).
    /// </summary>
    public static readonly Vector3D Ex = new Vector3D(1.0, 0.0, 0.0);
    /// <summary>
    /// Identifier for vector (0, 1, 0).
    /// </summary>
    public static readonly Vector3D Ey = new Vector3D(0.0, 1.0, 0.0);
    /// <summary>
    /// Identifier for vector (0, 0, 1).
    /// </summary>
    public static readonly Vector3D Ez = new Vector3D(0.0, 0.0, 1.0);
    #endregion Public static readonly fields
  }
  #endregion Class Vector3D
}

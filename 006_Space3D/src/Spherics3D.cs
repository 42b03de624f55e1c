namespace Space3D
{
  #region Struct Spherics3D

  /// <summary>
  /// Spherical coordinates: radius R, polar angle Theta measured from +z and azimuth Phi measured
  /// in the x-y plane from +x, both in radians (the convention of Vector3D.Set(Spherics3D)).
  /// </summary>
  public struct Spherics3D
  {
    private double r;
    private double theta;
    private double phi;

    public Spherics3D(double r, double theta, double phi)
    {
      this.r = r;
      this.theta = theta;
      this.phi = phi;
    }

    public double R { get { return r; } set { r = value; } }
    public double Theta { get { return theta; } set { theta = value; } }
    public double Phi { get { return phi; } set { phi = value; } }
  }

  #endregion Struct Spherics3D

  #region Struct Cartesians3D

  /// <summary>
  /// Plain Cartesian coordinates x, y, z.
  /// </summary>
  public struct Cartesians3D
  {
    private double x;
    private double y;
    private double z;

    public double X { get { return x; } set { x = value; } }
    public double Y { get { return y; } set { y = value; } }
    public double Z { get { return z; } set { z = value; } }
  }

  #endregion Struct Cartesians3D
}

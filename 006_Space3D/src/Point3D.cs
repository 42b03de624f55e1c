#region Using directives

using System;

using Mathematics;

#endregion Using directives

namespace Space3D
{
  #region Class Point3D

  /// <summary>
  /// A Vector3D that also carries an id, a mass and device (pixel) coordinates. Defaults are id 1,
  /// mass 1 and device position 0.
  /// </summary>
  public class Point3D : Vector3D, INode
  {
    #region Construction

    /// <summary>
    /// Public constructor for a point object with default ID.
    /// </summary>
    public Point3D()
      : base()
    { 
    }
    /// <summary>
    /// Public constructor for a point object with identification number.
    /// </summary>
    /// <param name="id">A strictly positive natural number for unique identification of the object.</param>
    /// <exception cref="ArgumentOutOfRangeException"/>
    public Point3D(int id)
      : base()
    {
      // Ids start at 1; zero and negative values are rejected, the same rule as the Id setter.
      if (id < 1)
        throw new ArgumentOutOfRangeException("id",
                "An identification number must satisfy condition: id > 0");
      this.id = id;
    }
    /// <summary>
    /// Public constructor for a point object with given values.
    /// </summary>
    /// <param name="id">A unique identification number of the object.</param>
    /// <param name="x">Cartesian coordinate x.</param>
    /// <param name="y">Cartesian coordinate y.</param>
    /// <param name="z">Cartesian coordinate z.</param>
    /// <exception cref="ArgumentOutOfRangeException"/>
    public Point3D(int id, double x, double y, double z)
      : base(x, y, z)
    {
      if (id < 1)
        throw new ArgumentOutOfRangeException("id",
                "An identification number must satisfy condition: id > 0");
      this.id = id;
    }
    /// <summary>
    /// Public constructor for a point object initializable from a Vector3D type object.
    /// </summary>
    public Point3D(Vector3D v)
      : base(v)
    {
    }
    /// <summary>
    /// Public constructor for a point object initializable from an other Point3D type object.
    /// </summary>
    /// <param name="toCopy">Object to be copied.</param>
    public Point3D(Point3D toCopy)
      : base(toCopy)
    {
      // base(toCopy) already throws on null before these fields are read. The device coordinates
      // are copied as well as the id and mass.
      id = toCopy.id;
      mass = toCopy.mass;
      xDevice = toCopy.xDevice;
      yDevice = toCopy.yDevice;
      zDevice = toCopy.zDevice;
    }
    #endregion Construction

    #region Instance properties
    /// <summary>
    /// Identification number of the object.
    /// <para>Assigned value must be a strickly positive number, otherwise an Exception is raised.</para>
    /// </summary>
    /// <exception cref="ArgumentOutOfRangeException"/>
    public int Id
    {
      get { return id; }
      set
      {
        if (value < 1)
          throw new ArgumentOutOfRangeException("Id",
                "An identification number must satisfy condition: id > 0");
        id = value;
      }
    }
    /// <summary>
    /// The mass of the point-type object.
    /// <para>Assigned value must be a non negative number, otherwise an Exception is raised.</para>
    /// </summary>
    /// <exception cref="ArgumentOutOfRangeException"/>
    public double Mass
    {
      get { return mass; }
      set
      {
        // A mass of zero is allowed. Such a point contributes nothing to CalcCenter, and if every
        // mass is zero, CalcCenter divides 0 by 0.
        if (value < 0.0)
          throw new ArgumentOutOfRangeException("Mass",
                    "A physical mass must satisfy condition: m ≥ 0");
        mass = value;
      }
    }
    /// <summary>
    /// Coordinate X relative to device origin, measured in pixel units.
    /// </summary>
    public int XDevice
    {
      get { return xDevice; }
      set { xDevice = value; }
    }
    /// <summary>
    /// Coordinate Y relative to device origin, measured in pixel units.
    /// </summary>
    public int YDevice
    {
      get { return yDevice; }
      set { yDevice = value; }
    }
    /// <summary>
    /// Coordinate Z relative to device origin, measured in pixel units.
    /// </summary>
    public double ZDevice
    {
      // Unlike XDevice and YDevice, this is kept as a double, so depth values are not rounded to
      // whole pixels.
      get { return zDevice; }
      set { zDevice = value; }
    }
    #endregion Instance properties

    #region Instance methods

    /// <summary>
    /// Copies from a given point object.
    /// </summary>
    /// <param name="other">Object to be copied.</param>
    public void CopyFrom(Point3D other)
    {
      // Copies the same fields as the copy constructor. Set throws on null before any field
      // changes.
      Set(other);
      id = other.id;
      mass = other.mass;
      xDevice = other.xDevice;
      yDevice = other.yDevice;
      zDevice = other.zDevice;
    }

    /// <summary>
    /// Returns a string representing the Point3D object.
    /// </summary>
    public override string ToString()
    {
      // Shows only the id, so different points with the same id print identically, for example
      // "P(1)".
      return ("P(" + id.ToString() + ")");
    }
    #endregion Instance methods
    #region Instance fields
    private int id = 1;
    private double mass = 1.0;
    private int xDevice = 0;
    private int yDevice = 0;
    private double zDevice = 0.0;
    #endregion Instance fields
  }
  #endregion Class Point3D  
}

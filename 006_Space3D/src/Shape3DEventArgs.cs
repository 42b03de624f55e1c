#region Using directives

using System;

#endregion Using directives

namespace Space3D
{
  /// <summary>
  /// Carries one shape that is fixed at construction and never null. This class does not derive
  /// from System.EventArgs.
  /// </summary>
  public class Shape3DEventArgs
  {
    private IShape3D shape = null;
    /// <summary>
    /// Public constructor for a Shape3DEventArgs type object with specified shape.
    /// </summary>
    /// <param name="shape">Object of 'IShape3D' type.</param>
    /// <exception cref="ArgumentNullException"/>
    public Shape3DEventArgs(IShape3D shape)
    {
      if (shape == null)
        throw new ArgumentNullException("shape");
      this.shape = shape;
    }
    /// <summary>
    /// Shape involved in event.
    /// </summary>
    public IShape3D Shape
    {
      get { return shape; }
    }
  }
}

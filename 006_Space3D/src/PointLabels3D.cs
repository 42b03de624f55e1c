namespace Space3D
{
    /// <summary>
    /// The enumeration <c>PointLabels3D</c> specifies the way how to render graphical representation of a point.
    /// </summary>
    public enum PointLabels3D : int
	{
        /// <summary>
        /// The no label.
        /// </summary>
        None = 0,
        /// <summary>
        /// The enumerated label.
        /// </summary>
        Number
    }
}

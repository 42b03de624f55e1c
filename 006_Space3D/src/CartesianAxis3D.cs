namespace Space3D
{
	/// <summary>
	/// Axes of the global coordinate system.
	/// </summary>
	public enum CartesianAxis3D
	{
        /// <summary>
        /// The X axis.
        /// </summary>
		X,
        /// <summary>
        /// The Y axis.
        /// </summary>
		Y,
        /// <summary>
        /// The Z axis.
        /// </summary>
        Z
    }
}

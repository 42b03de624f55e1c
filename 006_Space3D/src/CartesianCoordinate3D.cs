namespace Space3D
{
	/// <summary>
	/// Identifies a single coordinate of a point or vector.
	/// </summary>
	public enum CartesianCoordinate3D
	{
        /// <summary>
        /// The X coordinate.
        /// </summary>
        X,
        /// <summary>
        /// The Y coordinate.
        /// </summary>
		Y,
        /// <summary>
        /// The Z coordinate.
        /// </summary>
		Z
    }
}

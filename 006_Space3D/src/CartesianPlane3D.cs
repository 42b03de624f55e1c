namespace Space3D
{
    /// <summary>
    /// YZ is 3 rather than 2, so any code that uses these values as indexes or stores them depends
    /// on that number.
    /// </summary>
    public enum CartesianPlane3D
    {
        /// <summary>
        /// The plane XY.
        /// </summary>
        XY,
        /// <summary>
        /// The plane XZ.
        /// </summary>
        XZ,
        /// <summary>
        /// The plane YZ
        /// </summary>
        YZ = 3
    }
}

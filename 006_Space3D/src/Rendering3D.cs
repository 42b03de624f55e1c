namespace Space3D
{
    /// <summary>
    /// The enumeration <c>Rendering3D</c> specifies the way how to render shape objects.
    /// </summary>
    public enum Rendering3D : int
	{
        /// <summary>
        /// The rendering dots.
        /// </summary>
        Dots = 0,
        /// <summary>
        /// The rendering lines.
        /// </summary>
        Lines,
        /// <summary>
        /// The rendering dots and lines.
        /// </summary>
        DotsAndLines,
        /// <summary>
        /// The rendering perspective solid.
        /// </summary>
        Solid,
        /// <summary>
        /// The rendering normal vectors.
        /// </summary>
        NormalVectors
    }
}

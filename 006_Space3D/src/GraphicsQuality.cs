namespace Space3D
{
    /// <summary>
    /// Enumeration <c>GraphicsQuality</c> identifies kind of graphics rendering, trading performance against quality.
    /// </summary>
    public enum GraphicsQuality : int
	{
        /// <summary>
        /// The low the graphics quality.
        /// </summary>
        Low = 0,
        /// <summary>
        /// The high the graphics quality.
        /// </summary>
        High
    }
}

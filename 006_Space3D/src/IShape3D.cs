namespace Space3D
{
    /// <summary>
    /// Interface <c>IShape3D</c> defines a shape object which represents a geometric body.
    /// </summary>
    /// <remarks>
    /// Geometric bodies serves to create the sense of space when viewing it through an observer.
    /// </remarks>
    public interface IShape3D
	{
        /// <value>
        /// Returns <c>true</c> if this shape is visible on the projection which is specified by the current viewer.
        /// </value>
        bool Visible
		{
			get;
			set;
		}

		/// <summary>
		/// Called before Render with the same graphics object, so the shape can prepare what it
		/// needs for drawing.
		/// </summary>
		void PrepareRendering (Graphics3D graphics);
		void Render (Graphics3D graphics);
		/// <summary>
		/// Renders this shape together with another shape.
		/// </summary>
		void Render (Graphics3D graphics, IShape3D shape);
	}
}

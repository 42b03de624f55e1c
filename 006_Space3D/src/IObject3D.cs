namespace Space3D
{
    /// <summary>
    /// Interface <c>IObject3D</c> defines a three-dimensional object in space and provides functionality to transform and to rotate the object.
    /// </summary>
    public interface IObject3D
	{
        /// <value>
        /// The property <c>Center</c> returns position of the center of inertia of a three-dimensional object.
        /// </value>
        Vector3D Center
		{
			get;
		}
		
        /// <summary>
        /// Mass of the object. It goes together with Center, the center of inertia.
        /// </summary>
        double Mass
		{
			get;
		}

        /// <summary>
        /// Moves the object so that its center lies at the given position.
        /// </summary>
        void SetCenter(Vector3D position);

        /// <summary>
        /// The method <c>Rotate</c> rotates the object about X, or Y or Z axis of a global coordinate system at the origin by angle <c>angle</c>.
        /// </summary>
        void Rotate(CartesianAxis3D axis, double angle);

        /// <summary>
        /// Same as rotating about a global axis, but the axis passes through the given center
        /// instead of the origin.
        /// </summary>
        void Rotate(Vector3D center, CartesianAxis3D axis, double angle);

        /// <summary>
        /// Rotates about an arbitrary axis vector through the origin, by angle.
        /// </summary>
        void Rotate(Vector3D axis, double angle);

        /// <summary>
        /// Rotates about the axis vector placed through the given center.
        /// </summary>
        void Rotate(Vector3D center, Vector3D axis, double angle);

        /// <summary>
        /// Rotates by the three Euler angles phi, theta and psi about the origin.
        /// </summary>
        void RotateEuler(double phi, double theta, double psi);

        /// <summary>
        /// Euler-angle rotation about the given center.
        /// </summary>
        void RotateEuler(Vector3D center, double phi, double theta, double psi);

        /// <summary>
        /// The method <c>Translate</c> translates object by vector (x, y, z).
        /// </summary>
        void Translate(Vector3D direction);
		
        /// <summary>
        /// The method <c>TransformTo</c> re-computes the object coordinates from the current local system of coordinates to the new local system of coordinates defined by <c>cartesianSystem</c>.
        /// </summary>
        void TransformTo(CartesianSystem3D cartesianSystem);

        /// <summary>
        /// The method <c>TransformFrom</c> re-computes the object coordinates from the new local system of coordinates defined by <c>cartesianSystem</c> to the current local system of coordinates.
        /// </summary>
        void TransformFrom(CartesianSystem3D cartesianSystem);

        /// <summary>
        /// The method <c>CreateShape</c> creates and returns an instance of the shape object associated to the three-dimensional object.
        /// </summary>
        IShape3D CreateShape();
    }
}

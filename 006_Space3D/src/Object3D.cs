/*
 * Abstract base that implements IObject3D with every member left abstract, plus CreateShape.
 * Derived types such as Skeleton3D supply center, mass, center placement, rotations, translation
 * and transformations to and from Cartesian systems. The Rotate overloads differ by an optional
 * center and by a coordinate axis versus a vector axis.
 */
namespace Space3D {	
	public abstract class Object3D : IObject3D {

		#region IObject3D member...
		public abstract Vector3D Center { get; }

		public abstract double Mass { get; }
	
		//-------------------------------
		public abstract void SetCenter(Vector3D position);

		//-------------------------------
		public abstract void Rotate(CartesianAxis3D axis, double angle);

		public abstract void Rotate(Vector3D center, CartesianAxis3D axis, double angle);

		public abstract void Rotate(Vector3D axis, double angle);

		public abstract void Rotate(Vector3D center, Vector3D axis, double angle);
	
		public abstract void RotateEuler(double phi, double theta, double psi);

		public abstract void RotateEuler(Vector3D center, double phi, double theta, double psi);

		//-------------------------------
		public abstract void Translate(Vector3D direction);

		//-------------------------------
		public abstract void TransformTo(CartesianSystem3D cartesianSystem);
			
		public abstract void TransformFrom(CartesianSystem3D cartesianSystem);
		#endregion
		#region Public methods...
		public abstract IShape3D CreateShape();
		#endregion
	}
}

/*
 * Holds three axis vectors describing a Cartesian frame and converts vector components between two
 * such frames. The Setup methods fill the axes from three points, from two vectors or from three
 * orthogonal axes. CalcTransformMatrix stores the nine cosines between this frame's axes and
 * another frame's axes in shared fields, and Transform then applies them. TransformTo does both
 * steps in one call.
 */
using System;

namespace Space3D
{
	/// <summary>
	/// Base class for cartesian systems in a 3-dimensional Euclidean space.
	/// </summary>
	public class CartesianSystem3D
	{
		/// <summary>
		/// Shared default frame whose axes start as Vector3D.Ex, Ey and Ez.
		/// </summary>
		public static readonly CartesianSystem3D World = new CartesianSystem3D();

		/// <summary>
		/// Axis instances owned by this frame. The Setup methods write into them in place, and Ex,
		/// Ey and Ez return them directly, so changing a returned vector changes the frame.
		/// </summary>
		private Vector3D vEx = new Vector3D(Vector3D.Ex); 
		private Vector3D vEy = new Vector3D(Vector3D.Ey); 
		private Vector3D vEz = new Vector3D(Vector3D.Ez);

		/// <summary>
		/// Transform coefficients: rows 1, 2 and 3 belong to this frame's Ex, Ey and Ez, and l, m
		/// and n to the other frame's Ex, Ey and Ez. They stay zero until CalcTransformMatrix runs.
		/// </summary>
		private double l1 = 0;
		private double l2 = 0;
		private double l3 = 0;
		private double m1 = 0;
		private double m2 = 0;
		private double m3 = 0;
		private double n1 = 0;
		private double n2 = 0;
		private double n3 = 0;

		public CartesianSystem3D() {
		}

		
		public CartesianSystem3D CreateFromXYPlane(Vector3D vA, Vector3D vB, Vector3D vC) {
			if(vA == null) throw new ArgumentNullException("vA");
			if(vB == null) throw new ArgumentNullException("vB"); 
			if(vC == null) throw new ArgumentNullException("vC");
			CartesianSystem3D cs = new CartesianSystem3D();
			cs.SetupFromXYPlane(vA, vB, vC);
			return cs;
		}

		public void SetupFromXYZAxes(Vector3D vX, Vector3D vY, Vector3D vZ) {
			if(vX == null) throw new ArgumentNullException("vX");
			if(vY == null) throw new ArgumentNullException("vY");
			if(vZ == null) throw new ArgumentNullException("vZ"); 

			// The axes are checked pairwise with a tolerance of 1e-06 and stored as given, without
			// normalization.
			if(!vX.IsOrthogonalTo(vY, 1e-06))
				throw new ArgumentException("The specified vectors vX and vY are not orthogonal");
			if(!vX.IsOrthogonalTo(vZ, 1e-06))
				throw new ArgumentException("The specified vectors vX and vZ are not orthogonal");
			if(!vY.IsOrthogonalTo(vZ, 1e-06))
				throw new ArgumentException("The specified vectors vY and vZ are not orthogonal");

			vEx.Set(vX); 
			vEy.Set(vY); 
			vEz.Set(vZ); 
		}

		public void SetupFromXYPlane(Vector3D vA, Vector3D vB, Vector3D vC) {
			if(vA == null) throw new ArgumentNullException("vA");
			if(vB == null) throw new ArgumentNullException("vB"); 
			if(vC == null) throw new ArgumentNullException("vC");

			// C minus B gives the X direction and A minus B a provisional Y in the same plane; for
			// example, B=(0,0,0), C=(2,0,0) and A=(1,1,0) give Ex=(1,0,0) and Ey=(1,1,0)/√2.
			vEx.SetToDifference(vC, vB); 
			vEy.SetToDifference(vA, vB); 

			vEx.Normalize(); 
			vEy.Normalize(); 
			
			// Ez is the normalized cross product, (0,0,1) in the example; collinear points make
			// this product zero.
			vEz.SetToVectorProduct(vEx, vEy); 
			vEz.Normalize();

			// Rebuilding Ey as Ez × Ex makes it exactly perpendicular to Ex, which turns the
			// example's (1,1,0)/√2 into (0,1,0).
			vEy.SetToVectorProduct(vEz, vEx); 
			vEy.Normalize(); 
		}

		public void SetupFromXYPlaneVectors(Vector3D vX, Vector3D vXY) {
			if(vX == null) throw new ArgumentNullException("vX");
			if(vXY == null) throw new ArgumentNullException("vXY"); 

			vEx.Set(vX); 
			vEx.Normalize(); 
			
			// vXY only fixes the plane: Ez is perpendicular to both vX and vXY, and Ey is then
			// rebuilt perpendicular to Ez and Ex.
			vEz.SetToVectorProduct(vX, vXY); 
			vEz.Normalize();

			vEy.SetToVectorProduct(vEz, vEx); 
			vEy.Normalize(); 
		}

		public Vector3D Ex {
			get { return vEx; }
		}

		public Vector3D Ey {
			get { return vEy; }
		}

		public Vector3D Ez {
			get { return vEz; }
		}

		public void CalcTransformMatrix(CartesianSystem3D cartesianSystem) {
			if(cartesianSystem == null) throw new ArgumentNullException("cartesianSystem");

			// Each entry is the cosine of the angle between one of this frame's axes and one of
			// the other frame's axes.
			l1 = vEx.GetCosOfInternalAngle(cartesianSystem.vEx); 
			m1 = vEx.GetCosOfInternalAngle(cartesianSystem.vEy); 
			n1 = vEx.GetCosOfInternalAngle(cartesianSystem.vEz); 
			
			l2 = vEy.GetCosOfInternalAngle(cartesianSystem.vEx);
			m2 = vEy.GetCosOfInternalAngle(cartesianSystem.vEy);
			n2 = vEy.GetCosOfInternalAngle(cartesianSystem.vEz); 

			l3 = vEz.GetCosOfInternalAngle(cartesianSystem.vEx);
			m3 = vEz.GetCosOfInternalAngle(cartesianSystem.vEy);
			n3 = vEz.GetCosOfInternalAngle(cartesianSystem.vEz);
		}

		public void Transform(Vector3D vR) {
			if(vR == null) throw new ArgumentNullException("vR");

			// Uses the coefficients from the most recent CalcTransformMatrix call.
			vR.Transform(l1, m1, n1, l2, m2, n2, l3, m3, n3);
		}

		/// <summary>
		/// Example: with this frame's Ex=(0,1,0), Ey=(-1,0,0), Ez=(0,0,1) and World as the other
		/// frame, vR=(1,0,0) becomes (0,-1,0).
		/// </summary>
		public void TransformTo(CartesianSystem3D cartesianSystem, Vector3D vR) {
			if(vR == null) throw new ArgumentNullException("vR");

			// Recomputes all nine coefficients on every call; a null cartesianSystem is rejected
			// there.
			CalcTransformMatrix(cartesianSystem); 
			
			// Uses direct access to vector components to speed up.
			double x = vR.X;
			double y = vR.Y;
			double z = vR.Z;

			// Each new component sums the old ones, weighted by one row of cosines. The old values
			// sit in locals because vR.X is overwritten before Y and Z are computed.
			vR.X = l1 * x + m1 * y + n1 * z; 
			vR.Y = l2 * x + m2 * y + n2 * z; 
			vR.Z = l3 * x + m3 * y + n3 * z; 
		}
	}
}

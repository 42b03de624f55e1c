/*
 * Models a two-bond carbon fragment as three skeleton points: a centre at the origin and two
 * spokes of CarbonBondLength that meet at the tetrahedral angle. The orientation is held in t as
 * two unit columns of a rotation. Each rotation method fills t and then calls Transform, which
 * rebuilds the spokes from the reset pose, so positions follow from t (plus a translation after
 * CoupleTo). CalcTransformationParams works the other way and reads t back from the current
 * spokes. CoupleTo chains rotors by orienting one relative to a previous rotor's t, and
 * WriteRotationSpace tabulates t over a grid of angles.
 */
using System;
using System.IO;
using System.Text;
using Space3D;
using Mathematics;

namespace Chemistry
{
	/// <summary>
	/// Point index 0 is the left spoke end, 1 the centre and 2 the right spoke end.
	/// </summary>
	public class RigidRotor3D: Skeleton3D<Point3D>
	{
		private const double	CarbonBondLength	= 1.54;
		/// <summary>
		/// About 109.47 degrees; its cosine is -1/3, which RotateX and CoupleTo use through
		/// -Math.Cos.
		/// </summary>
		private const double	TetrahedralAngle	= 1.9106332362490186;

		private Point3D		vR		= null;		//Right spoke connecting a[i] to center A[ij]
		private Point3D		vL		= null;		//Left spoke connecting o[i] to center A[ij]

		//The sub-rotor is always constructed on rectangular topology independently of the ring topology
		//
		//                  e[i]--d[i]
		//                  /
		//                 /
		//c[i]      a[i] ~v[i] o[i]     c[i+1]
		//   \__b[i]/       \b[i+1]__/
		//
		//vs[i]..scaled spoke vector (default synthon)
		//vR, t[0]-t[2]..right spoke. e-a-o bond angle gamma[i]= acos(|vR|/|vs[i]|)
		//vL, t[3]-t[5]..left spoke. e-o-a bond angle alpha[i]=acos(|vL|/|vs[i]|)

		private Point3D		vRs		= new Point3D();
		/// <summary>
		/// vRs and vLs are the reference spokes of the reset pose: vRs = (1.54, 0, 0) and vLs ≈
		/// (-0.513, 1.452, 0). Both lie in the XY plane.
		/// </summary>
		private Point3D		vLs		= new Point3D();
		/// <summary>
		/// t[0..2] is the first column, the direction of the right spoke, and t[3..5] is the
		/// second. A third column is never needed because the reference spokes have zero Z.
		/// </summary>
		private double[]	t		= new double[6];	//Rotation/transformation matrix

		public RigidRotor3D(): base()
		{
			Add(new Point3D(1));
			Add(new Point3D(2));
			Add(new Point3D(3));

			Connect(1, 2);
			Connect(2, 3);

			vRs.X = CarbonBondLength;
			vLs.X = CarbonBondLength;
			// Rotating about Z keeps the Z component at zero, which the two-column form of t
			// relies on.
			vLs.Rotate(CartesianAxis3D.Z, TetrahedralAngle);

			// vL and vR are the skeleton's own points, so setting, rotating or transforming them
			// moves the skeleton vertices.
			vL = GetPoint(0);
			vR = GetPoint(2);
			// After Reset, CalcTransformationParams yields t = (1, 0, 0, 0, 1, 0), the identity
			// orientation.
			Reset();
			CalcTransformationParams();
		}

		/// <summary>
		/// Divides the right spoke by its reference length to get the first column. It then removes
		/// the vLs.X share of that column from the left spoke and divides by vLs.Y to get the
		/// second. This assumes the current spokes still have their reference lengths and angle.
		/// </summary>
		public void CalcTransformationParams()
		{
			t[0] = vR.X/vRs.X;
			t[1] = vR.Y/vRs.X;
			t[2] = vR.Z/vRs.X;

			t[3] = (vL.X - t[0]*vLs.X)/vLs.Y;
			t[4] = (vL.Y - t[1]*vLs.X)/vLs.Y;
			t[5] = (vL.Z - t[2]*vLs.X)/vLs.Y;
		}

		/// <summary>
		/// Restores only the positions; t is left unchanged.
		/// </summary>
		public void Reset()
		{
			GetPoint(0).Set(vLs);
			GetPoint(1).Set(Vector3D.Null);
			GetPoint(2).Set(vRs);
		}

		//Rotation is meant to be performed around origin of the coordinate system.
		public void Rotate(double q1, double q2, double q3)
		{
			// Column one is (cos q2 cos q3, cos q2 sin q3, sin q2), with q3 as azimuth about Z and
			// q2 as elevation. Column two is a unit vector orthogonal to it that q1 turns about
			// column one. For q1 = 0 it is (-sin q3, cos q3, 0).
			t[0] = Math.Cos(q2) * Math.Cos(q3);
			t[1] = Math.Cos(q2) * Math.Sin(q3);
			t[2] = Math.Sin(q2);
			t[3] = -Math.Cos(q3) * Math.Sin(q2) * Math.Sin(q1) - Math.Sin(q3) * Math.Cos(q1);
			t[4] = -Math.Sin(q3) * Math.Sin(q2) * Math.Sin(q1) + Math.Cos(q3) * Math.Cos(q1);
			t[5] = Math.Cos(q2) * Math.Sin(q1);
			Transform();
		}

		//Rotation is meant to be performed around origin of the coordinate system.
		public void RotateXYZ(double angleX, double angleY, double angleZ)
		{
			// Turns both spokes in place about X, then Y, then Z, so their lengths and angle are
			// kept. The order matters because rotations do not commute. The angles add to the
			// current orientation rather than replacing it.
			vR.Rotate(CartesianAxis3D.X, angleX);
			vL.Rotate(CartesianAxis3D.X, angleX);
			vR.Rotate(CartesianAxis3D.Y, angleY);
			vL.Rotate(CartesianAxis3D.Y, angleY);
			vR.Rotate(CartesianAxis3D.Z, angleZ);
			vL.Rotate(CartesianAxis3D.Z, angleZ);
			CalcTransformationParams();
			Transform();
		}

		//Rotation around a direction i[1](q1) = {1,0,0} corresponds to the rotation around the X axis.
		public void RotateX(double angle)
		{
			// Column one has a fixed X component of -cos(TetrahedralAngle) = 1/3 and sweeps a cone
			// about X as angle varies. At angle 0 the columns are (1/3, 0.943, 0) and (-0.943,
			// 1/3, 0).
			t[0] = -Math.Cos(TetrahedralAngle);
			t[1] = Math.Sin(TetrahedralAngle) * Math.Cos(angle);
			t[2] = Math.Sin(TetrahedralAngle) * Math.Sin(angle);
			t[3] = -Math.Sin(TetrahedralAngle);
			t[4] = -Math.Cos(TetrahedralAngle) * Math.Cos(angle);
			t[5] = -Math.Cos(TetrahedralAngle) * Math.Sin(angle);
			Transform();
		}

		/// <summary>
		/// Parameter names follow 3x3 matrix numbering: t1, t4 and t7 form the first column, and
		/// t2, t5 and t8 form the second. The values are stored without validation.
		/// </summary>
		public void Transform(double t1, double t4, double t7, double t2, double t5, double t8)
		{
			t[0] = t1;
			t[1] = t4;
			t[2] = t7;
			t[3] = t2;
			t[4] = t5;
			t[5] = t8;
			Transform();
		}

		private void Transform()
		{
			// Resetting first makes each transform act on the reference spokes instead of
			// compounding on earlier ones.
			Reset();
			vR.Transform(t[0], 0, 0, t[1], 0 , 0, t[2], 0, 0);
			// The third column is zero because the reference spokes have no Z component.
			vL.Transform(t[0], t[3], 0, t[1], t[4], 0, t[2], t[5], 0);
		}

		//Translates current sub-rotor's vertex 1 into the coordinate system of vertex 3 of another sub-rotor prevRotor.
		public void CoupleTo(RigidRotor3D prevRotor, double angle)
		{
			// d = 1/3 and e = sin(TetrahedralAngle).
			if(prevRotor == null)
				throw new ArgumentNullException("prevRotor");

			// c is the expected cosine between the two rotors' X columns. It is the negated cosine
			// of the tetrahedral angle, 1/3.
			double	a = prevRotor.vRs.X;
			double	b = vLs.X;
			double	c = -b / a;
			double	d = -Math.Cos(TetrahedralAngle);
			double	e = Math.Sin(TetrahedralAngle);
			// The previous rotor's two columns serve as the frame for the new orientation.
			double	t1p = prevRotor.t[0];
			double	t2p = prevRotor.t[1];
			double	t3p = prevRotor.t[2];
			double	t4p = prevRotor.t[3];
			double	t5p = prevRotor.t[4];
			double	t6p = prevRotor.t[5];

			// The previous columns must be unit length and orthogonal within 0.01, or an
			// ArgumentException is thrown.
			CheckTransformParams(t1p, t2p, t3p, t4p, t5p, t6p);

			// The new first column is d times the previous first column plus e times a unit vector
			// perpendicular to it. That vector starts at the previous second column and turns by
			// angle toward the cross product of the previous columns.
			t[0] = d*t1p + e*(Math.Cos(angle)*t4p + Math.Sin(angle)*(t2p*t6p - t5p*t3p));
			t[1] = d*t2p + e*(Math.Cos(angle)*t5p + Math.Sin(angle)*(t3p*t4p - t6p*t1p));
			t[2] = d*t3p + e*(Math.Cos(angle)*t6p + Math.Sin(angle)*(t1p*t5p - t4p*t2p));
			// The second column lies in the plane of the two first columns and is perpendicular to
			// the new one, because its dot product with the new first column is (d - d)/e = 0.
			t[3] = (d*t[0] - t1p)/e;
			t[4] = (d*t[1] - t2p)/e;
			t[5] = (d*t[2] - t3p)/e;

			CheckTransformParams(t[0], t[1], t[2], t[3], t[4], t[5]);
			CheckTransformation(t[0], t[1], t[2], t1p, t2p, t3p, c);
			Transform();
			// Transform rebuilds the spokes at the origin before the shift by the previous rotor's
			// point 2.
			Translate(prevRotor.GetPoint(2));
		}

		private static void CheckTransformation(double t1, double t4, double t7, double t1p, double t4p, double t7p, double cosOfInternalAngle)
		{
			// This is the dot product of the two first columns, compared with the expected cosine
			// within an absolute 0.01.
			double	a = t1*t1p + t4*t4p + t7*t7p;

			if( !MathExt.IsDifferenceNearZero(a, cosOfInternalAngle, 0.01) )
				throw new ArgumentException("RigidRotor3D.CheckTransformation: Transformation vectors (t1(i), t4(i), t7(i)) and (t1(i-1), t4(i-1), t7(i-1)) do not satisfy condition of required internal angle");
		}

		/// <summary>
		/// Checks that both columns have unit length and that their dot product is zero, each
		/// within 0.01.
		/// </summary>
		private static void CheckTransformParams(double t1, double t4, double t7, double t2, double t5, double t8)
		{
			double	a = t1*t1 + t4*t4 + t7*t7;

			if( !MathExt.IsDifferenceNearZero(a, 1.0, 0.01) )
				throw new ArgumentException("RigidRotor3D.CheckTransformParams: Transformation vector (t1, t4, t7) does not satisfy condition of unit length");
			
			a = t2*t2 + t5*t5 + t8*t8;

			if( !MathExt.IsDifferenceNearZero(a, 1.0, 0.01) )
				throw new ArgumentException("RigidRotor3D.CheckTransformParams: Transformation vector (t2, t5, t8) does not satisfy condition of unit length");

			a = t1*t2 + t4*t5 + t7*t8;

			if( !MathExt.IsDifferenceNearZero(a, 0.0, 0.01) )
				throw new ArgumentException("RigidRotor3D.CheckTransformParams: Transformation vectors (t1, t4, t7) and (t2, t5, t8) do not satify condition of orthogonality");
		}

		public void WriteRotationSpace(string path)
		{
			using(StreamWriter	outStream = new StreamWriter(path))
			{
				double delta = MathExt.ToRadians(5.0);
				double min = -Math.PI;
				double max = Math.PI;
				double[] tau = new double[3];

				WriteTransformationParams(outStream, tau, true);

				// The step is 5 degrees on each of the three axes, and the angles accumulate in
				// floating point.
				for(double x = min; x <= max; x += delta)
				{
					tau[0] = x;

					for(double y = min; y <= max; y += delta)
					{
						tau[1] = y;

						for(double z = min; z <= max; z += delta)
						{
							tau[2] = z;
							// Reset is required because RotateXYZ adds to the current orientation.
							// Without it, each grid point would start from the previous one.
							Reset();
							RotateXYZ(x, y, z);
							CalcTransformationParams();
							WriteTransformationParams(outStream, tau, false);
						}
					}
				}
			}
		}

		/// <summary>
		/// Writes one tab-separated line. The header row names tor1 to tor3 and t1, t4, t7, t2, t5,
		/// t8. Data rows give the angles in degrees and the six t values, each to six decimals.
		/// </summary>
		private void WriteTransformationParams(StreamWriter outStream, double[] tau, bool header)
		{
			StringBuilder	line = new StringBuilder();

			if(tau != null)
				for(int i = 0; i < tau.Length; i++)
				{
					if(header)
					{
						if(i > 0) line.Append("\t");
						line.Append("tor" + (i + 1).ToString());
					}
					else
					{
						if(i > 0) line.Append("\t");
						line.Append(MathExt.ToDegrees(tau[i]).ToString("F6"));
					}
				}

			if(header)
			{
				line.Append("\tt1\tt4\tt7\tt2\tt5\tt8");
			}
			else
				for(int i = 0; i < 6; i++)
				{
					line.Append("\t");
					line.Append(t[i].ToString("F6"));
				}

			outStream.WriteLine(line);
		}
	}

}

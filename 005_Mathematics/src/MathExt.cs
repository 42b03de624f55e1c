using System;
using System.Diagnostics;
using System.Text;

namespace Mathematics
{
	/// <summary>Extensions for implementation of numerical calculus and for specification of geometrical entities</summary>
	public static class MathExt
	{
		#region Fields

		/// <summary>Rad-equivalent of the half constant of PI</summary>
		public const double PiHalf = Math.PI / 2.0;
		/// <summary>Rad-equivalent of the double constant of PI</summary>
		public const double PiDouble = Math.PI * 2.0;

		#endregion


		#region Validation and Comparison Methods

		/// <summary>Determines whether the specified integer value is odd</summary>
		/// <param name="x">The integer value to test for its odd-ness</param>
		/// <returns>False, if <paramref name="x"/> is even; True, if <paramref name="x"/> is odd</returns>
		public static bool IsOdd(int x)
		{
			// Any nonzero remainder means odd; for negative x the remainder is -1, which is
			// handled.
			return ((x % 2) == 0) ? false : true;
		}

		/// <summary>Determines whether the specified variable name is valid</summary>
		/// <param name="variableName">The name of a variable</param>
		/// <returns>True, if <paramref name="variableName"/> is valid; False, otherwise</returns>
		public static bool IsValidVariableName(string variableName)
		{
			if (String.IsNullOrWhiteSpace(variableName))
				return false;
			else
			{
				for (int i = 0; i < variableName.Length; i++)
				{
					// The first character has to be a letter; later characters may be letters or
					// digits. Underscores are rejected.
					if (i == 0)
					{
						if (!Char.IsLetter(variableName[i]))
							return false;
					}
					else
					{
						if (!Char.IsLetter(variableName[i]) && !Char.IsNumber(variableName[i]))
							return false;
					}
				}

				return true;
			}
		}

		/// <summary>Determines whether the difference of values x and y is near to 0</summary>
		/// <param name="x">A value</param>
		/// <param name="y">A value</param>
		/// <param name="dz">The tolerance threshold for comparison test</param>
		/// <returns>True, if [x - y] must satisfy condition: |x - y| &lt; dz; False, otherwise</returns>
		public static bool IsDifferenceNearZero(double x, double y, double dz)
		{
			return Math.Abs(x - y) < dz;
		}

		/// <summary>Determines whether the difference of values x and y is near equal</summary>
		/// <param name="x">A value</param>
		/// <param name="y">A value</param>
		/// <param name="dz">The tolerance threshold for comparison test</param>
		/// <returns>True, if [x - y] must satisfy condition: |x - y| ≤ dz; False, otherwise</returns>
		public static bool IsEqual(this double x, double y, double dz)
		{
			// The tolerance is taken as an absolute value, so its sign does not matter, unlike
			// IsDifferenceNearZero.
			return Math.Abs(x - y) <= Math.Abs(dz);
		}

		/// <summary>Determines whether a value x is greater than a value y by more than a tolerance</summary>
		/// <param name="x">A value</param>
		/// <param name="y">A value</param>
		/// <param name="dz">The tolerance threshold for the comparison test</param>
		/// <returns>True, if x &gt; y + dz; False, otherwise</returns>
		public static bool IsGreater(double x, double y, double dz)
		{
			// A negative dz makes this test looser than a plain x > y.
			return (x > (y + dz));
		}

		/// <summary>Determines whether a value is within the limits</summary>
		/// <param name="x">A value</param>
		/// <param name="xMin">The minimum value of a limit</param>
		/// <param name="xMax">The maximum value of a limit</param>
		/// <returns>True, if x must be satisfy the following condition: xMin ≤ x ≤ xMax; False, otherwise</returns>
		public static bool IsInClosedRange(double x, double xMin, double xMax)
		{
			return x >= xMin && x <= xMax;
		}

		/// <summary>Determines whether the value of x is near 0, i.e. the absolute value</summary>
		/// <param name="x">A value</param>
		/// <param name="dx">The tolerance threshold for the comparison test</param>
		/// <returns>True, if |x| ≤ |dx|; False, otherwise</returns>
		public static bool IsZero(double x, double dx)
		{
			return Math.Abs(x) <= Math.Abs(dx);
		}

		#endregion

		#region Conversion Methods

		public static double ToRadians(this double deg)
		{
			return Math.PI * (deg / 180.0);
		}

		public static double ToDegrees(this double rad)
		{
			return 180.0 * (rad / Math.PI);
		}

		/// <summary>
		/// Maps any angle in radians into [0, 2π). Example: -π/2 becomes 3π/2 and 5π becomes π.
		/// </summary>
		public static double GetNormalizedAngle(double angle)
		{
			double sa = 0.0;

			// Anhnihiliation of periodicity
			if (angle > (-2.0 * Math.PI) && angle < Math.PI * 2.0)
			{
				if (angle < 0.0)
				{
					// Inside (-2π, 0) a single addition of 2π is enough; 0 is left unchanged.
					sa = Math.PI * 2.0 - Math.Abs(angle);
				}
				else
				{
					sa = angle;
				}
			}
			else
			{
				if (angle < 0.0)
				{
					sa = Math.Abs(angle) % (Math.PI * 2.0);

					// An exact multiple of 2π gives remainder 0 and has to stay 0 rather than
					// become 2π.
					if (sa != 0.0)
						sa = (Math.PI * 2.0) - sa;
				}
				else
				{
					sa = angle % (Math.PI * 2.0);
				}
			}

			// Assertion: 0 ≤ ϕ with ϕ ϵ [0, 2π[
			Debug.Assert(sa >= 0 && sa < Math.PI * 2.0, "MathExt.GetNormalizedAngle: Result does not satisfy condition: ϕ ϵ [0, 2π[");
			return sa;
		}

		public static double GetSignedAngle(double angle)
		{
			// Normalize angle first
			double angleN = MathExt.GetNormalizedAngle(angle);

			/* Angles between 180° and 360°
			 * By definition subsequent angles, are assigned angles ranging between -180° and 0° (clockwise rotation)
			 * Example: ϕ = 359° is modified to ϕ = -1°
			 */
			if (angleN > Math.PI)
				return -(Math.PI * 2.0 - angleN);

			return angleN;
		}

		/// <summary>
		/// Produces a text table of sample angles and their normalised forms, in degrees and
		/// radians, for inspection.
		/// </summary>
		public static string TestGetNormalizedAngle()
		{
			StringBuilder strl = new StringBuilder();
			double[] phi = { 0.0, Math.PI / 6.0, Math.PI / 4.0, Math.PI / 3.0, Math.PI * 0.5, Math.PI, Math.PI * 7.0 / 6.0, Math.PI * 5.0 / 4.0, Math.PI * 4.0 / 3.0, Math.PI * 3.0 / 2.0, Math.PI * 5.0 / 3.0, Math.PI * 7.0 / 4.0, Math.PI * 11.0 / 6.0, Math.PI * 2.0 };
			double[] mul = { 1.0, -1.0, 2.0, -2.0, 3.0, -3.0 };
			double[] vals = new double[4];

			for (int i = 0; i < mul.Length; i++)
			{
				for (int j = 0; j < phi.Length; j++)
				{
					vals[0] = mul[i] * phi[j];
					vals[1] = MathExt.GetNormalizedAngle(vals[0]);
					vals[2] = MathExt.ToDegrees(vals[0]);
					vals[3] = MathExt.ToDegrees(vals[1]);

					strl.AppendLine("AngleDeg  = " + vals[2].ToString("F3"));
					strl.AppendLine("AngleDegN = " + vals[3].ToString("F3"));
					strl.AppendLine("AngleRad  = " + vals[0].ToString("F3"));
					strl.AppendLine("AngleRadN = " + vals[1].ToString("F3"));
					strl.AppendLine("");
				}
			}

			return strl.ToString();
		}

		#endregion

		#region Power Methods

		public static int Pow(int x, int y)
		{
			// The int result wraps silently on overflow, because the arithmetic is unchecked by
			// default.
			if (y < 0)
				throw new ArgumentOutOfRangeException("y", "The power value must satisfy condition: y ? 0");

			if (y == 0)
				return 1;
			else
			{
				int pow = x;
				// Multiplies y - 1 times after starting from x. Example: Pow(3, 4) = 81.
				for (int i = 1; i < y; i++)
					pow *= x;

				return pow;
			}
		}

		public static double Pow2(this double x)
		{
			return x * x;
		}

		public static double Pow3(double x)
		{
			return x * x * x;
		}

		public static double Pow4(double x)
		{
			return x * x * x * x;
		}

		public static double Pow5(double x)
		{
			return x * x * x * x * x;
		}

		public static double Pow6(double x)
		{
			return x * x * x * x * x * x;
		}

		public static double Pow7(double x)
		{
			return x * x * x * x * x * x * x;
		}

		public static double Pow8(double x)
		{
			return x * x * x * x * x * x * x * x;
		}

		public static double Pow10(double x)
		{
			return x * x * x * x * x * x * x * x * x * x;
		}

		public static double Pow11(double x)
		{
			return x * x * x * x * x * x * x * x * x * x * x;
		}

		public static double Pow12(double x)
		{
			return x * x * x * x * x * x * x * x * x * x * x * x;
		}

		public static double Pow13(double x)
		{
			return x * x * x * x * x * x * x * x * x * x * x * x * x;
		}

		#endregion

		#region Partitioning Methods

		/// <summary>
		/// Counts the grid points -k∆ to +k∆ with k = floor(L / ∆). Example: L 1, ∆ 0.3 gives k 3
		/// and 7 states.
		/// </summary>
		public static int GetCountStatesForClosedSymInterval(double limit, double delta)
		{
			if (limit < 0.0)
				throw new ArgumentOutOfRangeException("limit", "The specification of the lower and upper limit of a symmetric interval must satisfy condition: L ≥ 0");

			if (delta < 0.0)
				throw new ArgumentOutOfRangeException("delta", "The specification of the partiton of a symmetric interval must satisfy condition:  ∆ ≥ 0");

			// This also rejects ∆ = 0 when L > 0; when both are 0 the division gives NaN and the
			// cast result is undefined.
			if (Math.Abs(delta) > Math.Abs(limit))
				throw new ArgumentException("The partition of a symmetric interval must not exceed the limits of the interval and must satisfy condition:  ∆ ≤ L");

			return (2 * (int)(limit / delta)) + 1;
		}

		#endregion

		#region Arithmetic Methods

		/// <summary>Calculates the exponential of a value</summary>
		/// <param name="x">A value</param>
		/// <returns>The value for exp(x), using a Taylor series of type: 1 + x + x2/2 + x3/6 + x4/24</returns>
		public static double ExpTaylor(double x)
		{
			// A fourth-order Taylor polynomial, only accurate near x = 0. Example: x = 1 gives
			// 2.7083 against e = 2.71828.
			return 1.0 + x + (x * x) / 2.0 + (x * x * x) / 6.0 + ((x * x * x * x) / 24.0);
		}

		#endregion

		#region Geometry Methods

		/// <summary>Calculates the intersection of an overlapped area of two circles</summary>
		/// <param name="radiusA">The radius of the first cirlce</param>
		/// <param name="radiusB">The radius of the second circle</param>
		/// <param name="distanceAB">The distance of point A of the first circle centre to point B of the second circle centre </param>
		/// <returns>The intersection area of two circles or 0, if no circles intersect each other</returns>
		public static double CalcCircleIntersectionArea(double radiusA, double radiusB, double distanceAB)
		{
			if (radiusA < 0.0)
				throw new ArgumentOutOfRangeException("radiusA", "A radius must satisfy condition: r ? 0");

			if (radiusB < 0.0)
				throw new ArgumentOutOfRangeException("radiusB", "A radius must satisfy condition: r ? 0");

			if (distanceAB < 0.0)
				throw new ArgumentOutOfRangeException("distanceAB", "A distance must satisfy condition: d ? 0");

			double area = 0.0;
			// Circles that only touch, or lie further apart, give area 0.
			if (distanceAB < (radiusA + radiusB))
			{
				double r = radiusA;
				double R = radiusB;
				double d = distanceAB;

				// One circle lies inside the other, which also covers d = 0, so the full area of
				// the smaller circle is returned.
				if (d <= Math.Abs(R - r))
					area = Math.PI * Math.Min(r, R) * Math.Min(r, R);
				else
				{
					// Cosines of the half-angles at each centre, from the law of cosines; the last
					// term subtracts twice the area of the triangle formed by the two centres and
					// one intersection point.
					double cos_α = (d * d + R * R - r * r) / (2.0 * d * R);
					double cos_β = (d * d + r * r - R * R) / (2.0 * d * r);

					area = R * R * Math.Acos(cos_α) + r * r * Math.Acos(cos_β) - 0.5 * Math.Sqrt((-d + R + r) * (d + R - r) * (d - R + r) * (d + R + r));
				}
			}

			return area;
		}

		/// <summary>Calculates the volume of a cylinder</summary>
		/// <param name="radius">The radius of the base of the cylinder</param>
		/// <param name="height">The height of the cylinder</param>
		/// <returns>The volume of the cylindric object</returns>
		public static double CalcCylindricVolume(double radius, double height)
		{
			if (radius < 0.0)
				throw new ArgumentOutOfRangeException("radius", "A radius must satisfy condition: r ? 0");

			if (height < 0.0)
				throw new ArgumentOutOfRangeException("height", "A height must satisfy condition: h ? 0");

			return radius * radius * Math.PI * height;
		}

		/// <summary>Calculates the volume of a sphere</summary>
		/// <param name="radius">The radius of the sphere</param>
		/// <returns>The volume of the spherical object</returns>
		public static double CalcSphericalVolume(this double radius)
		{
			if (radius < 0.0)
				throw new ArgumentOutOfRangeException("radius", "A radius must satisfy condition: r ? 0");

			return (4.0 / 3.0) * Math.PI * radius * radius * radius;
		}

		/// <summary>Calculates the surface area of a sphere</summary>
		/// <param name="radius">The radius of the sphere</param>
		/// <returns>The surface area of the spherical object</returns>
		public static double CalcSphericalSurfaceArea(double radius)
		{
			if (radius < 0.0)
				throw new ArgumentOutOfRangeException("radius", "A radius must satisfy condition: r ? 0");

			return 4.0 * Math.PI * radius * radius;
		}

		/// <summary>Calculates the volume of a spherical cap</summary>
		/// <param name="radius">The radius of the sphere</param>
		/// <param name="height">The height of the cap with the constraint: 0 ≤ height ≤ 2 * radius</param>
		/// <returns>The volume of the spherical cap</returns>
		public static double CalcSphericalCapVolume(double radius, double height)
		{
			if (radius < 0.0)
				throw new ArgumentOutOfRangeException("radius", "A radius must satisfy condition: r ? 0");

			if (height < 0.0)
				throw new ArgumentOutOfRangeException("height", "A height must satisfy condition: h ? 0");

			// Heights above 2r are not rejected; at h = 2r the result equals the whole sphere
			// volume.
			return (1.0 / 3.0) * Math.PI * (height * height) * ((3.0 * radius) - height);
		}

		#endregion
	}
}

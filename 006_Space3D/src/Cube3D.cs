/*
 * Builds an axis-aligned cube centred on the origin as a surface of eight corner points, twelve
 * edges and six square faces. The constructor validates the edge length, and the EdgeLength setter
 * rebuilds only when the value changes; both go through CalcSkeletonAndSurface, which clears
 * points and areas first so ids restart at 1.
 */
#region Using directives

using System;
using System.ComponentModel;

using Base;

#endregion
namespace Space3D
{
	public class Cube3D : Surface3D
	{
		double edgeLength = 1.0;

		public Cube3D(double edgeLength) : base()
		{
			if(edgeLength <= 0.0)
				throw new ArgumentOutOfRangeException("edgeLength", "The edge length of a cube must satisfy condition: l > 0");

			this.edgeLength = edgeLength;

			CalcSkeletonAndSurface();
		}

		#region EdgeLength - Property

		[Category("Geometric Parameters")]
		[Description("The edge length of the cube.")]
		public double EdgeLength
		{
			get	{ return edgeLength; }
			set
			{
				if(value <= 0.0)
					throw new ArgumentOutOfRangeException("EdgeLength", "The edge length of a cube must satisfy condition: l > 0");

				if(edgeLength != value)
				{
					edgeLength = value;

					CalcSkeletonAndSurface();
				}
			}
		}

		#endregion

		// Utility Methods
		//================
		#region Calculate - Methods

		private void CalcSkeletonAndSurface()
		{
			Clear();

			// Half the edge length: the corners sit at ±a on each axis, so edgeLength 2 puts them
			// at ±1.
			double a = edgeLength / 2.0;

			// Ids 1 to 4 form the bottom square at z = -a and 5 to 8 the top square at z = +a, in
			// the same rotational order, so id k and k + 4 lie one above the other.
			Add(new SurfacePoint3D( 1,  a, -a, -a));
			Add(new SurfacePoint3D( 2,  a,  a, -a));
			Add(new SurfacePoint3D( 3, -a,  a, -a));
			Add(new SurfacePoint3D( 4, -a, -a, -a));

			Add(new SurfacePoint3D( 5,  a, -a,  a));
			Add(new SurfacePoint3D( 6,  a,  a,  a));
			Add(new SurfacePoint3D( 7, -a,  a,  a));
			Add(new SurfacePoint3D( 8, -a, -a,  a));

			Connect(1, 2);
			Connect(2, 3);
			Connect(3, 4);
			Connect(4, 1);
			Connect(5, 6);
			Connect(6, 7);
			Connect(7, 8);
			Connect(8, 5);

			// Vertical edges join each bottom corner to the top corner directly above it.
			Connect(1, 5);
			Connect(2, 6);
			Connect(3, 7);
			Connect(4, 8);

			// GetPoint takes a zero-based index, so index k - 1 holds id k only because the points
			// were added in id order right after Clear.
			for (int i = 1; i <= 6; i++)
			{
				SurfacePoint3D[] points = new SurfacePoint3D[4];

				switch (i)
				{
					case 1:
						// face containing points 1, 2, 6, 5
						points[0] = GetPoint(0); // point 1
						points[1] = GetPoint(1); // point 2
						points[2] = GetPoint(5); // point 6
						points[3] = GetPoint(4); // point 5

						break;
					case 2:
						// face containing points 2, 3, 7, 6
						points[0] = GetPoint(1); // point 2
						points[1] = GetPoint(2); // point 3
						points[2] = GetPoint(6); // point 7
						points[3] = GetPoint(5); // point 6

						break;
					case 3:
						// face containing points 3, 4, 8, 7
						points[0] = GetPoint(2); // point 3
						points[1] = GetPoint(3); // point 4
						points[2] = GetPoint(7); // point 8
						points[3] = GetPoint(6); // point 7

						break;
					case 4:
						// face containing points 4, 1, 5, 8
						points[0] = GetPoint(3); // point 4
						points[1] = GetPoint(0); // point 1
						points[2] = GetPoint(4); // point 5
						points[3] = GetPoint(7); // point 8

						break;
					case 5:
						// face containing points 5, 6, 7, 8
						points[0] = GetPoint(4); // point 5
						points[1] = GetPoint(5); // point 6
						points[2] = GetPoint(6); // point 7
						points[3] = GetPoint(7); // point 8

						break;
					// The bottom face runs 4, 3, 2, 1, opposite to the top face's 5, 6, 7, 8, so
					// the two caps are wound in opposite directions seen from the same side.
					case 6:
						// face containing points 4, 3, 2, 1
						points[0] = GetPoint(3); // point 4
						points[1] = GetPoint(2); // point 3
						points[2] = GetPoint(1); // point 2
						points[3] = GetPoint(0); // point 1

						break;
				}

				SurfaceArea3D sa = new SurfaceArea3D(points);

				Add(sa);
			}
		}

		#endregion
	}
}

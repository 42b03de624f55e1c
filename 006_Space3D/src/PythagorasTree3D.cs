using System;
using System.Collections.Generic;

namespace Space3D {

	/// <summary>
	/// Represents the structure of the special fractal called Pythagoras Tree.
	/// </summary>
	public class PythagorasTree3D : Skeleton3D<Point3D> {

		#region Nested Classes

		/// <summary>
		/// Represents a plane in the three-dimensional space.
		/// </summary>
		private class Plane {
			
			#region Fields
			
			/// <summary>
			/// Denotes the first point of a plane.
			/// </summary>
			internal Vector3D a = new Vector3D();			
			
			/// <summary>
			/// Denotes the second point of a plane.
			/// </summary>
			internal Vector3D b = new Vector3D();

			/// <summary>
			/// Denotes the third point of a plane.
			/// </summary>
			internal Vector3D c = new Vector3D();

			/// <summary>
			/// Denotes the midpoint of a plane (i.e. the center of gravity of the triangle defined by the three points a, b, and c).
			/// </summary>
			internal Vector3D s = new Vector3D();
			#endregion
		}
		#endregion

		#region Fields

		/// <summary>
		/// Denotes the scaling factor for the height of pyramides.
		/// </summary>
		private const double pyr_stretch = 1.0;	// The length of the pyramid hull edges corresponds to the length of the prism hull edges
		
		/// <summary>
		/// Denotes the scaling factor for the height of prisms.
		/// </summary>
		private const double prs_stretch = 3.5;

		/// <summary>
		/// Denotes a scaling factor.
		/// </summary>
		private const double prs_diminish = 0.65;
	
		/// <summary>
		/// This tracks the zero-based index of the next point to add. AddToTree and SetupPyramid
		/// add the points, and each setup method then advances the counter by the same amount.
		/// </summary>
		private int cor_size = 0;

		/// <summary>
		/// Denotes the difference of how many points the pyramides are connected back to existing.
		/// </summary>
		private int pyr_back = 0;	
		
		/// <summary>
		/// Denotes the difference of how many points the prisms are connected back to existing.
		/// </summary>
		private int prs_back = 0;

		/// <summary>
		/// Denotes the difference of how many pyramides points to new planes.
		/// </summary>
		private int new_pyr = 0;

		/// <summary>
		/// Denotes the difference of how many prisms points to new planes.
		/// </summary>
		private int new_prs = 0;

		/// <summary>
		/// These offsets are used by SetupPrism to find the parent pyramid's points among earlier
		/// points. step_two and step_eight grow every third prism, and zero_to_six cycles through
		/// 0, 3 and 6.
		/// </summary>
		private int step_two = 0;
		private int step_eight = 0;
		private int zero_to_six = 0;

		/// <summary>
		/// Planes from the current level are appended, but entries are overwritten by index from
		/// new_prs and new_pyr, which restart at 0 on each level.
		/// </summary>
		private List<Plane> pris_plan = new List<Plane>();
		private List<Plane> pyra_plan = new List<Plane>();

		#endregion

		#region Constructor
		
		/// <summary>
		/// Constructs the Pythagoras tree.
		/// </summary>
		public PythagorasTree3D() : base() {
			this.CalcSkeleton();
		}
		#endregion

		
		#region Methods

		/// <summary>
		/// Calculates the skeleton of this Phytagoras tree.
		/// </summary>
		private void CalcSkeleton() {
			this.Clear();
			this.SetupTree();
			// The whole tree is scaled only after all points exist, since the setup steps use
			// unscaled geometry.
			this.Stretch(1.5);
		}

		/// <summary>
		/// Clears the skeleton of this Pythagoras tree and sets all internal auxiliary variables to zero, false or an empty collection,respectively.
		/// </summary>
		public override void Clear() {
			// Clear must reset every counter and both plane lists; otherwise a rebuild would
			// compute indices from stale offsets.
			base.Clear();
			this.pyra_plan.Clear();
			this.pris_plan.Clear();
			this.cor_size = 0;
			this.pyr_back = 0;
			this.prs_back = 0;
			this.new_pyr = 0;
			this.new_prs = 0;
			this.step_two = 0;
			this.step_eight = 0;
			this.zero_to_six = 0;
		}

		/// <summary>
		/// Each point takes id CountPoints + 1, so ids stay consecutive and equal the zero-based
		/// index plus one.
		/// </summary>
		private void AddToTree(Plane plane) {
			this.Add(new Point3D(base.CountPoints + 1, plane.a.X, plane.a.Y, plane.a.Z));
			this.Add(new Point3D(base.CountPoints + 1, plane.b.X, plane.b.Y, plane.b.Z));
			this.Add(new Point3D(base.CountPoints + 1, plane.c.X, plane.c.Y, plane.c.Z));
		}

		/// <summary>
		/// The setup code works with zero-based indices, and point ids are one-based.
		/// </summary>
		private void DoConnect(int idA, int idB) {
			this.Connect(idA + 1, idB + 1);
		}
		
		/// <summary>
		/// Sets up the base plane.
		/// </summary>
		/// <param name="cTriangle">The edge-length of the base triangle.</param>
		private void SetupBasePlane(double cTriangle) {
			Plane base_plan = new Plane();
			this.pyra_plan.Add(base_plan);
			// the base plane is a equilateral triangle

			// first point:
			pyra_plan[0].a.X = -cTriangle/2;
			// These coordinates give an equilateral triangle with side cTriangle whose centroid is
			// the origin, which is why s is set to zero. The distance to a vertex is c/sqrt(3):
			// with c = 1, y = -0.2887 for a and 0.5774 for c.
			pyra_plan[0].a.Y = -(cTriangle * Math.Sqrt(3))/6;
			pyra_plan[0].a.Z = 0;
			cor_size++;

			// second point:
			pyra_plan[0].b.X = cTriangle/2;
			pyra_plan[0].b.Y = - (cTriangle * Math.Sqrt(3))/6;
			pyra_plan[0].b.Z = 0;
			cor_size++;

			// third point:
			pyra_plan[0].c.X = 0;
			pyra_plan[0].c.Y = (cTriangle * Math.Sqrt(3))/3;
			pyra_plan[0].c.Z = 0;
			cor_size++;

			// midpoint:
			pyra_plan[0].s.X = 0;
			pyra_plan[0].s.Y = 0;
			pyra_plan[0].s.Z = 0;

			this.AddToTree(base_plan);

			this.DoConnect(0, 1);
			this.DoConnect(1, 2);
			this.DoConnect(0, 2);
			}

		

		/// <summary>
		/// Sets up a prism on top of the pyramid plane with the specified index.
		/// </summary>
		/// <param name="i">The index of the pyramid plane.</param>
		private void SetupPrism(int i) {

			Vector3D normalVector = new Vector3D();		// normal vector looking in the direction or at the top of the prism	
			Vector3D helpVector = new Vector3D();		// vector from "midpoint" to first point of base triangle
			Vector3D tmp = new Vector3D();				// vector from "midpoint" to second point of base triangle
			double prismHeight;				// height of the prism
			double dX, dY, dZ;

			
			helpVector.X = pyra_plan[i].a.X - pyra_plan[i].s.X;
			helpVector.Y = pyra_plan[i].a.Y - pyra_plan[i].s.Y;
			helpVector.Z = pyra_plan[i].a.Z - pyra_plan[i].s.Z;

			tmp.X = pyra_plan[i].b.X - pyra_plan[i].s.X;
			tmp.Y = pyra_plan[i].b.Y - pyra_plan[i].s.Y;
			tmp.Z = pyra_plan[i].b.Z - pyra_plan[i].s.Z;

			double n1, n2, n3; 
			// This is the cross product of (a - s) and (b - s), then normalised. Its sign depends
			// on the vertex order a, b, so the prism grows on the side given by that order.
			normalVector.X = n1  =  helpVector.Y	*	tmp.Z		-	helpVector.Z	*	tmp.Y;
			normalVector.Y = n2  =  helpVector.Z	*	tmp.X		-	helpVector.X	*	tmp.Z;
			normalVector.Z = n3  =  helpVector.X	*	tmp.Y		-	helpVector.Y	*	tmp.X;
			double norm = Math.Sqrt(n1 * n1 + n2 * n2 + n3 * n3);
			
			normalVector.X /= norm;
			normalVector.Y /= norm;
			normalVector.Z /= norm;			
			
			dX = pyra_plan[i].c.X - pyra_plan[i].b.X;
			dY = pyra_plan[i].c.Y - pyra_plan[i].b.Y;
			dZ = pyra_plan[i].c.Z - pyra_plan[i].b.Z;
			
			// The prism height is 3.5 times the base edge |c - b|.
			prismHeight = prs_stretch * Math.Sqrt(dX * dX + dY * dY + dZ * dZ);
			
			// The top triangle is shrunk toward the lifted centroid by a factor of 0.65, so each
			// level gets smaller.
			double di = prs_diminish;

			pris_plan.Add(new Plane());
			pris_plan[new_prs].a.X = pyra_plan[i].s.X + di * (pyra_plan[i].a.X - pyra_plan[i].s.X) + prismHeight * normalVector.X;
			pris_plan[new_prs].a.Y = pyra_plan[i].s.Y + di * (pyra_plan[i].a.Y - pyra_plan[i].s.Y) + prismHeight * normalVector.Y;
			pris_plan[new_prs].a.Z = pyra_plan[i].s.Z + di * (pyra_plan[i].a.Z - pyra_plan[i].s.Z) + prismHeight * normalVector.Z;
			
			pris_plan[new_prs].b.X = pyra_plan[i].s.X + di * (pyra_plan[i].b.X - pyra_plan[i].s.X) + prismHeight * normalVector.X;
			pris_plan[new_prs].b.Y = pyra_plan[i].s.Y + di * (pyra_plan[i].b.Y - pyra_plan[i].s.Y) + prismHeight * normalVector.Y;
			pris_plan[new_prs].b.Z = pyra_plan[i].s.Z + di * (pyra_plan[i].b.Z - pyra_plan[i].s.Z) + prismHeight * normalVector.Z;
			
			pris_plan[new_prs].c.X = pyra_plan[i].s.X + di * (pyra_plan[i].c.X - pyra_plan[i].s.X) + prismHeight * normalVector.X;
			pris_plan[new_prs].c.Y = pyra_plan[i].s.Y + di * (pyra_plan[i].c.Y - pyra_plan[i].s.Y) + prismHeight * normalVector.Y;
			pris_plan[new_prs].c.Z = pyra_plan[i].s.Z + di * (pyra_plan[i].c.Z - pyra_plan[i].s.Z) + prismHeight * normalVector.Z;
			
			pris_plan[new_prs].s.X = pyra_plan[i].s.X + prismHeight * normalVector.X;
			pris_plan[new_prs].s.Y = pyra_plan[i].s.Y + prismHeight * normalVector.Y;
			pris_plan[new_prs].s.Z = pyra_plan[i].s.Z + prismHeight * normalVector.Z;

			// p9 is the index of the first of the three new top points, and p1 to p4 are indices
			// of earlier parent points.
			int p1=0, p2=0, p3=0, p4=0, p5=0, p6=0, p7=0, p9=0;
			p9 = cor_size;
			this.AddToTree(pris_plan[new_prs]);

			// Only two increments happen here. The third happens after the connections, so
			// cor_size is then the index of the last new point.
			cor_size++;
			cor_size++;

			// prs_back equals 1 only on the first level, where the parent is the base triangle at
			// indices p9 - 3 to p9 - 1.
			if (prs_back == 1) {
				p1 = p9 - 3;
				p2 = p9 - 2;
				p4 = p9 - 1;
			} else {
				p4 = p9 - (prs_back / 3 + step_eight + zero_to_six);
				p1 = p4 - prs_back + step_two;
				p2 = p4 - prs_back + step_two + 1;
				p3 = p4 - prs_back + step_two + 2;
			}
			// zero_to_six picks which parent edge, together with the apex p4, this prism's
			// vertical edges connect to. Any other value leaves p5 to p7 at 0.
			switch (zero_to_six) {
				case 0: {
					p5 = p1;
					p6 = p2;
					p7 = p4;
					break;
				}
				case 3: {
					p5 = p2;
					p6 = p3;
					p7 = p4;
					break;
				}
				case 6: {
					p5 = p3;
					p6 = p1;
					p7 = p4;
					break;
				}
			}
			this.DoConnect(p9, p5);
			this.DoConnect(p9 + 1, p6);
			this.DoConnect(p9 + 2, p7);
			this.DoConnect(cor_size, cor_size - 1);
			this.DoConnect(cor_size - 1, cor_size - 2);
			this.DoConnect(cor_size - 2, cor_size);

			cor_size++;
			new_prs++;
		}

		/// <summary>
		/// Sets up a pyramid on top of the prism plane with the specified index.
		/// </summary>
		/// <param name="i">The index of the prism plane.</param>
		private void SetupPyramid(int i) {

			Vector3D normalVector = new Vector3D();		// normal vector looking in the direction or at the top of the pyramid	
			Vector3D helpVector = new Vector3D();		// vector from "midpoint" to first point of base triangle
			Vector3D tmp	= new Vector3D();			// vector from "midpoint" to second point of base triangle
			double pyramidHeight;			// height of the pyramid
			double dX, dY, dZ;

			
			helpVector.X = pris_plan[i].a.X - pris_plan[i].s.X;
			helpVector.Y = pris_plan[i].a.Y - pris_plan[i].s.Y;
			helpVector.Z = pris_plan[i].a.Z - pris_plan[i].s.Z;

			tmp.X = pris_plan[i].b.X - pris_plan[i].s.X;
			tmp.Y = pris_plan[i].b.Y - pris_plan[i].s.Y;
			tmp.Z = pris_plan[i].b.Z - pris_plan[i].s.Z;

			double n1, n2, n3; 
			normalVector.X = n1  =  helpVector.Y * tmp.Z - helpVector.Z * tmp.Y;
			normalVector.Y = n2  =  helpVector.Z * tmp.X - helpVector.X * tmp.Z;
			normalVector.Z = n3  =  helpVector.X * tmp.Y - helpVector.Y * tmp.X;
			double norm = Math.Sqrt(n1 * n1 + n2 * n2 + n3 * n3);
			
			normalVector.X /= norm;
			normalVector.Y /= norm;
			normalVector.Z /= norm;			
			
			// The pyramid height equals the prism's top edge |a - b|, times pyr_stretch.
			dX = pris_plan[i].a.X - pris_plan[i].b.X;
			dY = pris_plan[i].a.Y - pris_plan[i].b.Y;
			dZ = pris_plan[i].a.Z - pris_plan[i].b.Z;
			
			pyramidHeight = pyr_stretch * Math.Sqrt(dX * dX + dY * dY + dZ * dZ);
			dX = pris_plan[i].s.X + pyramidHeight * normalVector.X;
			dY = pris_plan[i].s.Y + pyramidHeight * normalVector.Y;
			dZ = pris_plan[i].s.Z + pyramidHeight * normalVector.Z;

			// Each of the three side faces of the new pyramid becomes a base plane for the next
			// level. Each face ends with the apex, so its normal points away from the pyramid.
			pyra_plan.Add(new Plane());
			pyra_plan[new_pyr].a.X = pris_plan[i].a.X;
			pyra_plan[new_pyr].a.Y = pris_plan[i].a.Y;
			pyra_plan[new_pyr].a.Z = pris_plan[i].a.Z;
			
			pyra_plan[new_pyr].b.X = pris_plan[i].b.X;
			pyra_plan[new_pyr].b.Y = pris_plan[i].b.Y;
			pyra_plan[new_pyr].b.Z = pris_plan[i].b.Z;
			
			pyra_plan[new_pyr].c.X = dX;
			pyra_plan[new_pyr].c.Y = dY;
			pyra_plan[new_pyr].c.Z = dZ;
			
			pyra_plan[new_pyr].s.X = (pyra_plan[new_pyr].a.X + pyra_plan[new_pyr].b.X + pyra_plan[new_pyr].c.X) / 3;
			pyra_plan[new_pyr].s.Y = (pyra_plan[new_pyr].a.Y + pyra_plan[new_pyr].b.Y + pyra_plan[new_pyr].c.Y) / 3;
			pyra_plan[new_pyr].s.Z = (pyra_plan[new_pyr].a.Z + pyra_plan[new_pyr].b.Z + pyra_plan[new_pyr].c.Z) / 3;
			new_pyr++;
			
			pyra_plan.Add(new Plane());
			
			pyra_plan[new_pyr].a.X = pris_plan[i].b.X;
			pyra_plan[new_pyr].a.Y = pris_plan[i].b.Y;
			pyra_plan[new_pyr].a.Z = pris_plan[i].b.Z;
			
			pyra_plan[new_pyr].b.X = pris_plan[i].c.X;
			pyra_plan[new_pyr].b.Y = pris_plan[i].c.Y;
			pyra_plan[new_pyr].b.Z = pris_plan[i].c.Z;
			
			pyra_plan[new_pyr].c.X = dX;
			pyra_plan[new_pyr].c.Y = dY;
			pyra_plan[new_pyr].c.Z = dZ;
			
			pyra_plan[new_pyr].s.X = (pyra_plan[new_pyr].a.X + pyra_plan[new_pyr].b.X + pyra_plan[new_pyr].c.X) / 3;
			pyra_plan[new_pyr].s.Y = (pyra_plan[new_pyr].a.Y + pyra_plan[new_pyr].b.Y + pyra_plan[new_pyr].c.Y) / 3;
			pyra_plan[new_pyr].s.Z = (pyra_plan[new_pyr].a.Z + pyra_plan[new_pyr].b.Z + pyra_plan[new_pyr].c.Z) / 3;
			new_pyr++;
			
			pyra_plan.Add(new Plane());
			
			pyra_plan[new_pyr].a.X = pris_plan[i].c.X;
			pyra_plan[new_pyr].a.Y = pris_plan[i].c.Y;
			pyra_plan[new_pyr].a.Z = pris_plan[i].c.Z;
			
			pyra_plan[new_pyr].b.X = pris_plan[i].a.X;
			pyra_plan[new_pyr].b.Y = pris_plan[i].a.Y;
			pyra_plan[new_pyr].b.Z = pris_plan[i].a.Z;
			
			pyra_plan[new_pyr].c.X = dX;
			pyra_plan[new_pyr].c.Y = dY;
			pyra_plan[new_pyr].c.Z = dZ;
			
			pyra_plan[new_pyr].s.X = (pyra_plan[new_pyr].a.X + pyra_plan[new_pyr].b.X + pyra_plan[new_pyr].c.X) / 3;
			pyra_plan[new_pyr].s.Y = (pyra_plan[new_pyr].a.Y + pyra_plan[new_pyr].b.Y + pyra_plan[new_pyr].c.Y) / 3;
			pyra_plan[new_pyr].s.Z = (pyra_plan[new_pyr].a.Z + pyra_plan[new_pyr].b.Z + pyra_plan[new_pyr].c.Z) / 3;

			this.Add(new Point3D(base.CountPoints + 1, dX, dY, dZ));
			
			// The apex is joined to three earlier points found by counting back pyr_back from it.
			// pyr_back then shrinks by 2 because each pyramid adds one point while the points it
			// refers to move two positions closer.
			this.DoConnect(cor_size, cor_size - pyr_back);
			this.DoConnect(cor_size, cor_size - pyr_back + 1);
			this.DoConnect(cor_size, cor_size - pyr_back + 2);
			
			pyr_back -= 2;
						
			cor_size++;
			new_pyr++;
		}

		private void SetupTree() {
			int pyraCount=0;
			cor_size = 0;

			// setup the basic plane (the plane of elevation level 0)

			this.SetupBasePlane(1.0);

			// setup all planes up to a hierarchy level of five

			int i, k, j = 1;
			int m;			
			// Each of the five levels builds j prisms and then j pyramids, and j triples each
			// time: 1, 3, 9, 27, 81. Every pyramid creates three planes for the next level.
			for (k = 0; k < 5; k++) {
				for (m = 0; m <= 1; m++) {
					switch (m) {
						case 0: {
							i = 0;
							new_prs = 0;
							zero_to_six = 0;
							step_eight = 0;
							step_two = 0;
							prs_back = j;
							for (int n = 0; n < j; n++) {
								this.SetupPrism(i);
								zero_to_six = (zero_to_six == 6) ? 0 : zero_to_six + 3;
								if ((n + 1) % 3 == 0) {
									step_eight += 8;
									step_two += 2;
								}
								i++;
							}
							break;
						}
						case 1: {
							pyraCount = 0;
							new_pyr = 0;
							pyr_back = j * 3;
							for (int n = 0; n < j; n++) {
								this.SetupPyramid(pyraCount);
								pyraCount++;
							}
							break;
						}
					}
				}
				j *= 3;
			}
		}
		#endregion
	}
}

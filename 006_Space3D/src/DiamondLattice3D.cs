using System;

namespace Space3D {

	/// <summary>
	/// Represents the skeleton of a 3D crystalline solid model that contains carbon atoms arranged in a crystal lattice like structure known as the diamond lattice.
	/// </summary>
	public class DiamondLattice3D : Skeleton3D<Point3D> {

		#region Fields
		
		/// <summary>
		/// Denotes the edge-length of a diamond lattice.
		/// </summary>
		private static double edgeLength = 2.0 * Math.Sqrt(3.0);
		#endregion

		#region Constructor

		/// <summary>
		/// Constructs the skeleton of a diamond lattice.
		/// </summary>
		public DiamondLattice3D() : base() {
			this.CalcSkeleton();
		}

		#endregion

		#region Methods

		/// <summary>
		/// Calculates the skeleton of this diamond lattice.
		/// </summary>
		private void CalcSkeleton() {
			this.Clear();
			// The loops run from -edgeLength to +edgeLength in steps of edgeLength, so 3 x 3 x 3 =
			// 27 cells are merged. Because the step is a repeated floating-point sum, the last
			// value may land just above the bound; changing the step or bounds can silently drop a
			// row.
			double xS = -edgeLength, yS = -edgeLength, zS = -edgeLength;
			double x1 = edgeLength, y1 = edgeLength, z1 = edgeLength;
			Vector3D translation = new Vector3D();
			for(double x = xS; x <= x1; x += edgeLength) {
				for(double y = yS; y <= y1; y += edgeLength) {
					for(double z = zS; z <= z1; z += edgeLength) {
						// One vector is reused for every cell, so it must be set before each
						// Translate call.
						translation.Set(x, y, z);
						ElementaryCell3D cell = CreateElementaryCell();
						cell.Translate(translation);
						this.Merge(cell);
					}
				}
			}
		}

		/// <summary>
		/// Creates an elementary cell for the diamond lattice. This cell is used to calculate the figure of the diamond lattice.
		/// </summary>
		/// <returns>
		/// Returns an elementary cell as a point set.
		/// </returns>
		public static ElementaryCell3D CreateElementaryCell() {
			ElementaryCell3D cell = new ElementaryCell3D();
			// sr2 is half the edge length, so the cell corners sit at +/-sqrt(3), about +/-1.732,
			// on each axis.
			double sr2 = edgeLength / 2.0;
			cell.Add(new Point3D(1, sr2, -sr2, -sr2));
			cell.Add(new Point3D(2, sr2, sr2, -sr2));
			cell.Add(new Point3D(3, -sr2, sr2, -sr2));
			cell.Add(new Point3D(4, -sr2, -sr2, -sr2));
			cell.Add(new Point3D(5, sr2, -sr2, sr2));
			cell.Add(new Point3D(6, sr2, sr2, sr2));
			cell.Add(new Point3D(7, -sr2, sr2, sr2));
			cell.Add(new Point3D(8, -sr2, -sr2, sr2));
			cell.Add(new Point3D(9, sr2, 0, 0));
			cell.Add(new Point3D(10, -sr2, 0, 0));
			cell.Add(new Point3D(11, 0, sr2, 0));
			cell.Add(new Point3D(12, 0, -sr2, 0));
			cell.Add(new Point3D(13, 0, 0, sr2));
			cell.Add(new Point3D(14, 0, 0, -sr2));
			Point3D temp = new Point3D(15);
			// Each of points 15 to 18 lies a quarter of the way along a body diagonal, starting
			// from the corner it is then connected to. For example, 1 + 0.25 * (7 - 1) gives
			// (sr2/2, -sr2/2, -sr2/2).
			temp.SetToDifference(cell.FindPoint(7), cell.FindPoint(1));
			temp.Stretch(0.25);
			temp.Add(cell.FindPoint(1));
			cell.Add(temp);
			cell.Connect(1, 15);
			temp = new Point3D(16);
			temp.SetToDifference(cell.FindPoint(5), cell.FindPoint(3));
			temp.Stretch(0.25);
			temp.Add(cell.FindPoint(3));
			cell.Add(temp);
			cell.Connect(3, 16);
			temp = new Point3D(17);
			temp.SetToDifference(cell.FindPoint(2), cell.FindPoint(8));
			temp.Stretch(0.25);
			temp.Add(cell.FindPoint(8));
			cell.Add(temp);
			cell.Connect(8, 17);
			temp = new Point3D(18);
			temp.SetToDifference(cell.FindPoint(4), cell.FindPoint(6));
			temp.Stretch(0.25);
			temp.Add(cell.FindPoint(6));
			cell.Add(temp);
			cell.Connect(6, 18);
			cell.Connect(16, 10);
			cell.Connect(16, 11);
			cell.Connect(16, 14);
			cell.Connect(15, 9);
			cell.Connect(15, 12);
			cell.Connect(15, 14);
			cell.Connect(17, 10);
			cell.Connect(17, 12);
			cell.Connect(17, 13);
			cell.Connect(18, 9);
			cell.Connect(18, 11);
			cell.Connect(18, 13);
			// Corners 2, 4, 5 and 7 are removed only after all connections have been made, because
			// Connect and FindPoint look points up by id. Their diagonals served only to place
			// points 15 to 18.
			cell.Remove(cell.FindPoint(2));
			cell.Remove(cell.FindPoint(4));
			cell.Remove(cell.FindPoint(5));
			cell.Remove(cell.FindPoint(7));
			// Ids are renumbered after the removals, so ids from before this call no longer match
			// the returned cell.
			cell.RecalcPointIds();
			return cell;
		}
		#endregion
	}
}

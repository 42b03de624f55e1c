/*
 * Draws a flexible ring skeleton as a 3D shape, passing null-checked rendering to the base
 * skeleton shape. Private helpers add overlays: point number labels, index labels at triangle edge
 * midpoints of the 2D fractal coordinates, and arrows for the 3D fractal coordinate vectors. Each
 * helper wraps its drawing in BeginDraw and EndDraw and reaches the ring coordinates through the
 * typed skeleton property, so the triangle overlay needs 2D and the vector overlay 3D fractal
 * coordinates.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Space3D;

namespace Chemistry
{
	/// <summary>
	/// Class <b>FlexibleRingSkeletonShape</b> specifies a shape of a flexible ring framework.
	/// </summary>
	public class FlexibleRingSkeletonShape : SkeletonShape3D<Point3D>
	{
		/// <summary>
		/// Constructs a new shape for the specified flexible ring framework.
		/// </summary>
		/// <param name="flexibleRingSkeleton">The flexible ring framework to be shaped.</param>
		public FlexibleRingSkeletonShape(FlexibleRingSkeleton flexibleRingSkeleton)
			: base(flexibleRingSkeleton)
		{
		}

		private FlexibleRingSkeleton FlexibleRingSkeleton
		{
			// The as-cast yields null when Skeleton holds another type, so the helpers that
			// dereference it depend on it being a FlexibleRingSkeleton.
			get { return this.Skeleton as FlexibleRingSkeleton; }
		}

		#region Graphic controls methods.

		protected override void DoRendering( Graphics3D graphics )
		{
			if( graphics == null )
				throw new ArgumentNullException("graphics");

			base.DoRendering(graphics);
		}

		private void RenderPointIds(Graphics3D graphics)
		{
			graphics.BeginDraw();
			int n = Skeleton.CountPoints;
			for( int i = 0; i < n; i++ )
			{
				Point3D point = Skeleton.GetPoint(i);
				// Point 0 is labelled with the ring size instead of 0; with n = 6 the labels read
				// 6, 1, 2, 3, 4, 5.
				int j = (i == 0) ? n : i;
				graphics.DrawText(point, Color.White, j.ToString() );
			}
			graphics.EndDraw();
		}

		private void RenderTriangleIndexes( Graphics3D graphics )
		{
			graphics.BeginDraw();
			// Throws NullReferenceException unless the skeleton was built with 2D fractal
			// coordinates, since the typed property then returns null.
			System.Collections.Generic.IList<FractalRingCoordinates.Triangle> triangles = this.FlexibleRingSkeleton.FractalRingCoordinates2D.Triangles;
			for( int i = 0; i < triangles.Count; i++ )
			{
				FractalRingCoordinates.Triangle triangle = triangles[i];
				Point3D pas = triangle.point[0];
				Point3D pae = triangle.point[1];
				Point3D pa = new Point3D();
				pa.SetToDifference(pae, pas);
				pa.Stretch(0.5);
				// pa ends as the midpoint pas + (pae - pas)/2; for pas (0,0,0) and pae (2,0,0)
				// that is (1,0,0).
				pa.SetToSum(pas, pa);
				// The midpoint is a fresh point, so it is projected here before its label is
				// placed.
				graphics.Viewer.DoProjection(pa);
				graphics.DrawText(pa, Color.Cyan, i.ToString() );
			}
			graphics.EndDraw();
		}

		private void RenderVectors(Graphics3D graphics)
		{
			graphics.BeginDraw();

			// Ringkoordinaten
			bool renderRingCoordinatesPsi = true;
			if( renderRingCoordinatesPsi )
			{
				Point3D[] vecR = this.FlexibleRingSkeleton.FractalRingCoordinates3D.vecR;
				Point3D[] vecS = this.FlexibleRingSkeleton.FractalRingCoordinates3D.vecS;
				Point3D[] vecT = this.FlexibleRingSkeleton.FractalRingCoordinates3D.vecT;
				graphics.Viewer.DoProjection(vecR[0]);
				graphics.Viewer.DoProjection(vecR[1]);
				graphics.Viewer.DoProjection(vecS[0]);
				graphics.Viewer.DoProjection(vecS[1]);
				graphics.Viewer.DoProjection(vecT[0]);
				graphics.Viewer.DoProjection(vecT[1]);

				// The previous end cap is saved and restored after the arrows so later lines are
				// not drawn with arrowheads.
				LineCap cap = graphics.LineEndCap;
				graphics.LineEndCap = LineCap.ArrowAnchor;
				graphics.DrawLine( vecR[0], vecR[1], Color.Red, 4);
				graphics.DrawLine( vecS[0], vecS[1], Color.Green, 4);
				graphics.DrawLine( vecT[0], vecT[1], Color.Cyan, 4);
				graphics.LineEndCap = cap;
			}

			// R-Pseudo coordinates
			bool renderRingCoordinatesPhi = false;
			// With the flag false this block is skipped and only the vecR, vecS and vecT arrows
			// are drawn.
			if( renderRingCoordinatesPhi )
			{
				Point3D zeroPoint = new Point3D(1, 0.0, 0.0, 0.0);
				Point3D vecRs = this.FlexibleRingSkeleton.FractalRingCoordinates3D.vecRs;
				Point3D vecSs = this.FlexibleRingSkeleton.FractalRingCoordinates3D.vecSs;
				Point3D vecTs = this.FlexibleRingSkeleton.FractalRingCoordinates3D.vecTs;
				graphics.Viewer.DoProjection(zeroPoint);
				graphics.Viewer.DoProjection(vecRs);
				graphics.Viewer.DoProjection(vecSs);
				graphics.Viewer.DoProjection(vecTs);

				LineCap cap = graphics.LineEndCap;
				graphics.LineEndCap = LineCap.ArrowAnchor;
				graphics.DrawLine( zeroPoint, vecRs, Color.Red, 4);
				graphics.DrawLine( zeroPoint, vecSs, Color.Green, 4);
				graphics.DrawLine( zeroPoint, vecTs, Color.Cyan, 4);
				graphics.LineEndCap = cap;
			}
			graphics.EndDraw();
		}

		#endregion Graphic controls methods.
	}
}

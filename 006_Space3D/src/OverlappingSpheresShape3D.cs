using System.Drawing.Drawing2D;
using System.Drawing;

namespace Space3D {
   /// <summary>
   /// Defines the rendering and visibility of an overlapping semi-spheres shape in 3D space. 
   /// </summary>
   /// The overlapping spheres shape is defined by a set of <see cref="SurfacePoint3D"/> points 
   /// and <see cref="Connection3D{TPoint3D}"/> connections.
   /// 
   /// <seealso cref="OverlappingSpheres3D"/>
   /// 
   public class OverlappingSpheresShape3D : SkeletonShape3D<SurfacePoint3D> {
      #region Private declarations
      private SurfacePoint3D pointPosX = null;
      private SurfacePoint3D pointPosY = null;
      private SurfacePoint3D pointNegX = null;
      private SurfacePoint3D pointNegY = null;
      #endregion

      #region Class construction
      /// <summary>
      /// Initializes a new instance of the <see cref="OverlappingSpheresShape3D"/> class.
      /// </summary>
      ///
      /// <param name="overlappingSpheres">
      /// A skeleton defining overlapping semi-spheres.
      /// </param>
      ///
      public OverlappingSpheresShape3D(OverlappingSpheres3D overlappingSpheres) : base(overlappingSpheres) {
         // The points on the rays +X, +Y, -X, -Y are the dome's extreme points in X and Y.
         for (int i = 0; i < overlappingSpheres.CountPoints; i++) {
            SurfacePoint3D a = overlappingSpheres.GetPoint(i);
            if (pointPosX == null || a.X > pointPosX.X) pointPosX = a;
            if (pointPosY == null || a.Y > pointPosY.Y) pointPosY = a;
            if (pointNegX == null || a.X < pointNegX.X) pointNegX = a;
            if (pointNegY == null || a.Y < pointNegY.Y) pointNegY = a;
         }
      }
      #endregion

      #region Private properties
      private OverlappingSpheres3D Spheres {
         get {
            // The constructor only accepts an OverlappingSpheres3D, so this cast gives that same
            // skeleton back.
            return Skeleton as OverlappingSpheres3D;
         }
      }
      #endregion

      #region Protected methods
      /// <summary>
      /// Performs the preparations required for rendering this shape.
      /// </summary>
      ///
      protected override void DoPrepareRendering(Graphics3D graphics) {
         // The base projection runs first, so the points read afterwards already have device
         // coordinates.
         base.DoPrepareRendering(graphics);

         Point3D actPoint = new Point3D();
         for (int i = 0; i < Spheres.CountPoints; i++) {
            SurfacePoint3D a = Spheres.GetPoint(i);
         }
      }
      #endregion

      #region Private methods
      private Rectangle CalcEllipseRect() {
         Rectangle result = new Rectangle();

         return result;
      }
      #endregion

      #region Added protected methods
      #region DoRendering
      /// <summary>
      /// Renders the shape on the specified <see cref="Graphics3D"/> device.
      /// </summary>
      /// 
      /// <param name="graphics">
      /// The <see cref="Graphics3D"/> device used for rendering.
      /// </param>
      /// 
      /// Prior to calling this method <see cref="DoPrepareRendering"/> must be called. 
      ///
      protected override void DoRendering(Graphics3D graphics) {
         // The base skeleton is drawn first, so the aquamarine layer below is painted on top of
         // it.
         base.DoRendering(graphics);


         Graphics g = graphics.Graphics;
         Pen p = new Pen(Color.Aquamarine, 4.0f);

         graphics.BeginDraw();
         graphics.DrawLine(pointNegX, pointPosX, Color.Aquamarine, 2);
         graphics.DrawLine(pointNegY, pointPosY, Color.Aquamarine, 2);

         // One device point is taken per connection, from that connection's PointA.
         Point[] points = new Point[Spheres.CountConnections];
         for (int i = 0; i < Spheres.CountConnections; i++) {
            Connection3D<SurfacePoint3D> act = Spheres.GetConnection(i);

            points[i].X = act.PointA.XDevice;
            points[i].Y = act.PointA.YDevice;
         }

         // This fills through the Graphics object directly rather than through the Graphics3D
         // wrappers.
         g.FillClosedCurve(Brushes.Aquamarine, points);
         graphics.EndDraw();
         p.Dispose();
      }
      #endregion

      #region RenderSurfaceNormalVectors
      private void RenderSurfaceNormalVectors(Graphics3D graphics) {
         graphics.BeginDraw();
         graphics.LineEndCap = LineCap.ArrowAnchor;

         graphics.EndDraw();
      }
      #endregion
      #endregion
   }
}

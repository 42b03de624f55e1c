using System;
using System.ComponentModel;
using System.Drawing;

namespace Space3D {
   /// <summary>
   /// Base class for rendering skeletons in 3D space.
   /// </summary>
   ///
   /// <typeparam name="TPoint3D">
   /// The type of points that decorates the skeleton.
   /// </typeparam>
   ///
   public class SkeletonShape3D<TPoint3D> : Shape3D where TPoint3D : Point3D {
      #region Private declarations
      /// <summary>
      /// Occurs when one of the properties changes.
      /// </summary>
      public event EventHandler PropertyChanged;

      private Skeleton3D<TPoint3D> skeleton = null;
      private bool visible = true;
      /// <summary>
      /// The shape starts with DotsAndLines, but dotRadius starts at 1. The Rendering setter's bump
      /// to 2 only runs when the value changes.
      /// </summary>
      private Rendering3D rendering = Rendering3D.DotsAndLines;
      private PointLabels3D pointLabels = PointLabels3D.None;
      private Color color = Color.SteelBlue;
      private int dotRadius = 1;
      private int lineWidth = 1;
      /// <summary>
      /// A reusable point that holds the projected center of mass. It is refreshed only while
      /// ShowCenter is on.
      /// </summary>
      private Point3D center = new Point3D();
      private bool showCenter = false;
      #endregion

      #region Class construction
      /// <summary>
      /// Initializes a new instance of the <see cref="SkeletonShape3D&lt;TPoint3D&gt;"/> class.
      /// </summary>
      ///
      /// <param name="skeleton">
      /// The 3D skeleton tied to this shape.
      /// </param>
      ///
      public SkeletonShape3D(Skeleton3D<TPoint3D> skeleton) {
         if (skeleton == null) throw new ArgumentNullException("skeleton");

         this.skeleton = skeleton;
      }
      #endregion

      #region Public properties
      /// <summary>
      /// The base color used for rendering.
      /// </summary>
      ///
      [Category("Rendering")]
      [Description("The base color used for rendering.")]
      public virtual Color Color {
         get {
            return color;
         }
         set {
            // PropertyChanged is raised only on a real change, so assigning the same color fires
            // no event.
            if (color != value) {
               color = value;
               DoRaisePropertyChanged();
            }
         }
      }

      /// <summary>
      /// Indicates whether to display the shape.
      /// </summary>
      ///
      [Category("Visibility")]
      [Description("Indicates whether to display the shape.")]
      public override bool Visible {
         get {
            return visible;
         }
         set {
            if (value != visible) {
               visible = value;
               DoRaisePropertyChanged();
            }
         }
      }

      /// <summary>
      /// The radius of dots used for rendering points.
      /// </summary>
      [Category("Rendering")]
      [Description("The radius of dots used for rendering points.")]
      public int DotRadius {
         get {
            return dotRadius;
         }
         set {
            // The range is checked before the equality test, so any value below 1 throws even if
            // nothing would change.
            if (value < 1) throw new ArgumentOutOfRangeException("DotRadius",
               "A dot radius must satisfy condition: r ≥ 1");

            if (dotRadius != value) {
               dotRadius = value;
               DoRaisePropertyChanged();
            }
         }
      }

      /// <summary>
      /// The method of rendering.
      /// </summary>
      ///
      [Category("Rendering")]
      [Description("The method of rendering.")]
      public Rendering3D Rendering {
         get {
            return rendering;
         }
         set {
            if (rendering != value) {
               rendering = value;
               // Switching to DotsAndLines widens a 1-pixel dot to 2, but only if it is still 1. A
               // radius the caller set larger is left alone.
               if (rendering == Rendering3D.DotsAndLines) {
                  if (dotRadius == 1) dotRadius = 2;
               }
               // This single event also covers the DotRadius change above, which does not fire its
               // own event.
               DoRaisePropertyChanged();
            }
         }
      }

      /// <summary>
      /// The point labels to render.
      /// </summary>
      ///
      [Category("Rendering")]
      [Description("The point labels to render.")]
      public PointLabels3D PointLabels {
         get {
            return pointLabels;
         }
         set {
            if (pointLabels != value) {
               pointLabels = value;
               DoRaisePropertyChanged();
            }
         }
      }

      /// <summary>
      /// Indicates whether to display the center of mass.
      /// </summary>
      ///
      [Category("Visibility")]
      [Description("Indicates whether to display the center of mass.")]
      public bool ShowCenter {
         get {
            return showCenter;
         }
         set {
            if (showCenter != value) {
               showCenter = value;
               DoRaisePropertyChanged();
            }
         }
      }

      /// <summary>
      /// The width of lines used for rendering connections between points.
      /// </summary>
      ///
      [Category("Rendering")]
      [Description("The width of lines used for rendering connections between points.")]
      public int LineWidth {
         get {
            return lineWidth;
         }
         set {
            // The [1, 8] range is checked only when the value differs, so assigning the current
            // width never throws.
            if (lineWidth != value) {
               if (value < 1 || value > 8) throw new ArgumentOutOfRangeException("LineWidth",
                  "The line width must satisfy condition: w e [1, 8]");
               lineWidth = value;
               DoRaisePropertyChanged();
            }
         }
      }
      #endregion

      #region Private methods
      /// <summary>
      /// Renders the center of mass.
      /// </summary>
      ///
      /// <param name="graphics">
      /// The <see cref="Graphics3D"/> device used for rendering.
      /// </param>
      ///
      private void RenderCenter(Graphics3D graphics) {
         // The center of mass is drawn at a fixed 5-pixel radius, whatever DotRadius is set to.
         if (showCenter) {
            graphics.BeginDraw();
            graphics.FillCircle(center, color, 5);
            graphics.EndDraw();
         }
      }

      /// <summary>
      /// Renders points.
      /// </summary>
      ///
      /// <param name="graphics">
      /// The <see cref="Graphics3D"/> device used for rendering.
      /// </param>
      ///
      private void RenderPoints(Graphics3D graphics) {
         // Each Begin/EndDraw pair wraps one drawing pass. The callers run these passes in
         // sequence.
         graphics.BeginDraw();
         for (int i = 0; i < skeleton.CountPoints; i++) {
            TPoint3D actPoint = skeleton.GetPoint(i);

            graphics.FillCircle(actPoint, color, dotRadius);

            // Labels are drawn right after each dot, at the same projected position, so the number
            // sits on top of its dot.
            if (pointLabels == PointLabels3D.Number) {
               graphics.DrawText(actPoint, Color.White, actPoint.Id.ToString());
            }
         }
         graphics.EndDraw();
      }

      /// <summary>
      /// Renders line connections.
      /// </summary>
      ///
      /// <param name="graphics">
      /// The <see cref="Graphics3D"/> device used for rendering.
      /// </param>
      ///
      private void RenderConnections(Graphics3D graphics) {
         graphics.BeginDraw();
         for (int i = 0; i < skeleton.CountConnections; i++) {
            Connection3D<TPoint3D> act = skeleton.GetConnection(i);

            graphics.DrawLine(act.PointA, act.PointB, color, lineWidth);
         }
         graphics.EndDraw();
      }
      #endregion

      #region Protected properties
      /// <summary>
      /// Gets the skeleton.
      /// </summary>
      /// <value>The skeleton.</value>
      protected Skeleton3D<TPoint3D> Skeleton {
         get {
            return skeleton;
         }
      }
      #endregion

      #region Protected methods
      /// <summary>
      /// Performs the preparations required for rendering this shape.
      /// </summary>
      ///
      protected override void DoPrepareRendering(Graphics3D graphics) {
         if (graphics == null) throw new ArgumentNullException("graphics");

         // Drawing uses the device coordinates set by this projection, so preparation must run
         // before DoRendering.
         graphics.Viewer.DoProjection<TPoint3D>(skeleton.Points);
         // The center of mass is computed and projected only when it will be shown, so there is no
         // cost otherwise.
         if (showCenter) {
            center.Set(skeleton.Center);
            graphics.Viewer.DoProjection(center);
         }
      }

      /// <summary>
      /// Performs the rendering.
      /// </summary>
      ///
      protected override void DoRendering(Graphics3D graphics) {
         if (graphics == null) throw new ArgumentNullException("graphics");

         switch (rendering) {
            case Rendering3D.Dots: {
                  // The center is drawn first in every mode, so later dots and lines are painted
                  // over it.
                  RenderCenter(graphics);
                  RenderPoints(graphics);
                  break;
               }
            case Rendering3D.Lines: {
                  RenderCenter(graphics);
                  RenderConnections(graphics);
                  break;
               }
            case Rendering3D.DotsAndLines: {
                  RenderCenter(graphics);
                  RenderPoints(graphics);
                  RenderConnections(graphics);
                  break;
               }
            // Any other Rendering value falls back to lines only, with no dots.
            default: {
                  RenderCenter(graphics);
                  RenderConnections(graphics);
                  break;
               }
         }
      }
      #endregion

      #region Private/Protected methods
      /// <summary>
      /// Does the raise property changed.
      /// </summary>
      ///
      protected void DoRaisePropertyChanged() {
         // The handler is checked for null before the call, so raising the event with no
         // subscribers does nothing.
         if (PropertyChanged != null) PropertyChanged(this, new EventArgs());
      }
      #endregion
   }
}

#region Using directives

using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Diagnostics;
using System.Collections.Generic;
using Base;
using Mathematics;

#endregion

namespace Space3D
{
    /// <summary>
    /// ZBufferedGdiGraphics3D derives from Graphics3D and has the following features:
    /// - support for both wireframe and solid rendering
    /// - back-to-front rendering in the draw method (z-buffered)
    /// </summary>
    public class ZBufferedGdiGraphics3D : Graphics3D
	{
		#region Attributes

		/// <summary>
		/// An offset for the selected screen elements. The offset value avoids, that 
		/// the selection line may be overdrawn by model parts.
		/// </summary>
		private const double selectionOffsetZDevice = 0.0001;


		/// <summary>
		/// The Graphics object to draw to.
		/// </summary>
		private Graphics graphics = null;
        public override Graphics Graphics
        {
            get { return graphics; }
            set
            {
                // Null is refused because ExecuteRendering draws to this object without checking
                // it.
                if (value == null) throw new ArgumentNullException("Graphics");
                // Smoothing is applied only when the surface changes. Reassigning the same object
                // does not pick up a changed GraphicsQuality.
                if (graphics != value)
                {
                    graphics = value;
                    graphics.SmoothingMode = Graphics3D.ToSmoothingMode(GraphicsQuality);
                }
            }
        }


        /// <summary>
        /// This class allows to store all options concerning the way of drawing.
        /// </summary>
        private class GraphicsOptions
        {
            public int                LineWidth = 1;
            public LineCap            LineEndCap = LineCap.Round;
            public LineCap            LineStartCap = LineCap.Round;
            public DashStyle          LineDashStyle = DashStyle.Solid;
            public float[]            LineDashPattern = null;
            public GraphicsOptions() {}
            public GraphicsOptions(GraphicsOptions toCopy)
            {
                LineWidth = toCopy.LineWidth;
                LineEndCap = toCopy.LineEndCap;
                LineStartCap = toCopy.LineStartCap;
                LineDashStyle = toCopy.LineDashStyle;
                LineDashPattern = toCopy.LineDashPattern;
            }
        }


		/// <summary>
		/// This class is used to handle the single graphics operations.
		/// </summary>
		private abstract class GraphicsOperation
		{
			public abstract double ZDevice { get; }

			/// <summary>
			/// This is a reference to the options entry current when the operation was queued.
			/// Options are pushed as new objects rather than changed in place, so later option
			/// changes do not alter already queued operations.
			/// </summary>
			public          GraphicsOptions GraphicsOptions = null;
			public abstract void            Execute(Graphics graphics);

			/// <summary>
			/// These brush, pen and font objects are shared by every operation of every instance.
			/// Execute calls change their state in turn, so operations must run one at a time on
			/// one thread. Any property an operation relies on must be set in its own Execute.
			/// </summary>
			protected static              SolidBrush brush = new SolidBrush(Color.Blue);
			protected static              Pen        pen   = new Pen(Color.Blue);
			protected static              Font       font  = new Font("Arial", 10, FontStyle.Bold);
			/// <summary>
			/// Sort key captured when the operation is queued. It is separate from ZDevice so the
			/// sort does not recompute the maximum over polygon points on every comparison.
			/// </summary>
			public                        double     zValue = 0;
			protected GraphicsOperation() {}

			/// <summary>
			/// Copies the captured options onto the shared pen. Callers set Width afterward, so the
			/// per-operation width wins over LineWidth here. A null dash pattern leaves the pattern
			/// from the previous operation in place.
			/// </summary>
			protected void ApplyPenOptions()
			{
				pen.Width    = GraphicsOptions.LineWidth;
				pen.EndCap   = GraphicsOptions.LineEndCap;
				pen.StartCap = GraphicsOptions.LineStartCap;
				pen.DashStyle = GraphicsOptions.LineDashStyle;
				if (GraphicsOptions.LineDashPattern != null && GraphicsOptions.LineDashStyle == DashStyle.Custom) pen.DashPattern = GraphicsOptions.LineDashPattern;
			}
		}

		/// <summary>
		/// This class is used to store the data deferred until the rendering is executed.
		/// </summary>
		private class FillCircleOperation: GraphicsOperation
		{
			public Point3D           Center    = new Point3D();
			public Color             Color;
			public int               Radius;
			/// <summary>
			/// This flag is set to true by the reflex overload and never reset here. The plain
			/// FillCircle sets it back to false on a reused pooled object.
			/// </summary>
			public bool              UseReflex = false;
			public Point3D           Reflex    = new Point3D();
			public Color             ReflexColor;
			private GraphicsPath     GraphicsPath = new GraphicsPath();
			public override double ZDevice
			{
				get { return Center.ZDevice; }
			}

			public FillCircleOperation() {}

			public override void Execute(Graphics graphics)
			{
				if (UseReflex)
				{
					int cRectX   = Center.XDevice - Radius;
					int cRectY   = Center.YDevice - Radius;
					GraphicsPath.Reset();
					GraphicsPath.AddEllipse(cRectX, cRectY, 2 * Radius, 2 * Radius);
					// A new gradient brush is built for each circle because its shape depends on
					// this path. It is disposed after the fill to release the GDI+ handle.
					PathGradientBrush brush = new PathGradientBrush(GraphicsPath);
					brush.CenterPoint = new PointF(Reflex.XDevice, Reflex.YDevice);
					// The highlight is forced opaque whatever alpha ReflexColor carries. The
					// surround colour keeps its own alpha.
					brush.CenterColor = Color.FromArgb(255, ReflexColor);
					Color[] color = new Color[]{Color};
					brush.SurroundColors = color;
					graphics.FillEllipse(brush, cRectX, cRectY, 2 * Radius, 2 * Radius);
					brush.Dispose();
				}
				else
				{
					// The plain fill path never calls ApplyPenOptions or uses the pen, so line
					// options do not affect filled circles.
					FillCircleOperation.brush.Color = Color;
					graphics.FillEllipse(FillCircleOperation.brush, Center.XDevice - Radius, Center.YDevice - Radius,
						2 * Radius, 2 * Radius);
				}
			}
		}

		/// <summary>
		/// This class is used to store the data deferred until the rendering is executed.
		/// </summary>
		private class FillPolygonOperation: GraphicsOperation
		{
			public Point3D[]         Points    = {new Point3D(), new Point3D(), new Point3D(), new Point3D()};
			public Color             Color;
			private System.Drawing.Point[]     points2D  = new System.Drawing.Point[4];
			public override double ZDevice
			{
				get 
				{
				    // The depth is the farthest (largest) vertex Z, so the polygon sorts with its
				    // deepest corner. An empty Points array yields double.MinValue, which puts it
				    // last.
				    double max = double.MinValue;
				    for (int  i=0;  i < Points.Length;  i++)
				    {
				        if (Points[i].ZDevice > max) max = Points[i].ZDevice;
                    }
				    return max;
				}
			}

			public FillPolygonOperation() {}

			public override void Execute(Graphics graphics)
			{
                // Points can be replaced with an array of another length, so the 2D buffer is
                // resized to match before use.
                if (points2D.Length != Points.Length) points2D = new System.Drawing.Point[Points.Length];
				for (int i=0;  i < Points.Length;  i++)
				{
					points2D[i].X = Points[i].XDevice;
					points2D[i].Y = Points[i].YDevice;
				}
				// Setting the pen colour has no effect on the fill. Only the brush colour is used.
				FillPolygonOperation.pen.Color   = Color;
				FillPolygonOperation.brush.Color = Color;
				// Winding mode fills self-overlapping areas fully instead of leaving holes.
				graphics.FillPolygon(brush, points2D, FillMode.Winding);
			}
		}

		/// <summary>
		/// This class is used to store the data deferred until the rendering is executed.
		/// </summary>
		private class DrawPolygonOperation: GraphicsOperation
		{
			public Point3D[]          Points    = {new Point3D(), new Point3D(), new Point3D(), new Point3D()};
			public Color              Color;
			public int                LineWidth = 1;
			private System.Drawing.Point[]      points2D  = new System.Drawing.Point[4];
		    public override double ZDevice
			{
				get 
				{
				    double max = double.MinValue;
				    for (int  i=0;  i < Points.Length;  i++)
				    {
				        if (Points[i].ZDevice > max) max = Points[i].ZDevice;
                    }
				    return max;
				}
			}

			public DrawPolygonOperation() {}

			public override void Execute(Graphics graphics)
			{
                if (points2D.Length != Points.Length) points2D = new System.Drawing.Point[Points.Length];
				for (int i=0;  i < Points.Length;  i++)
				{
					points2D[i].X = Points[i].XDevice;
					points2D[i].Y = Points[i].YDevice;
				}
				ApplyPenOptions();
				DrawPolygonOperation.pen.Color = Color;
				DrawPolygonOperation.pen.Width = LineWidth;
				graphics.DrawPolygon(pen, points2D);
			}
		}

		/// <summary>
		/// This class is used to store the data deferred until the rendering is executed.
		/// </summary>
		private class DrawCircleOperation: GraphicsOperation
		{
			public Point3D              Center    = new Point3D();
			public Color                Color;
			public int                  Radius;
			public int                  LineWidth = 1;
		    public override double ZDevice
			{
				get { return Center.ZDevice; }
			}

			public DrawCircleOperation() {}

			public override void Execute(Graphics graphics)
			{
				ApplyPenOptions();
				DrawCircleOperation.pen.Color = Color;
				DrawCircleOperation.pen.Width = LineWidth;
				graphics.DrawEllipse(pen, Center.XDevice - Radius, Center.YDevice - Radius,
					2 * Radius, 2 * Radius);
			}
		}

		/// <summary>
		/// This class is used to store the data deferred until the rendering is executed.
		/// </summary>
		private class DrawLineOperation: GraphicsOperation
		{
			public Point3D              PointA    = new Point3D();
			public Point3D              PointB    = new Point3D();
			public Color                Color;
			public int                  LineWidth = 1;
		    public override double ZDevice
			{
				get { return Math.Max(PointA.ZDevice, PointB.ZDevice); }
			}

			public DrawLineOperation() {}

			public override void Execute(Graphics graphics)
			{
				ApplyPenOptions();
				DrawLineOperation.pen.Color = Color;
				DrawLineOperation.pen.Width = LineWidth;
				graphics.DrawLine(pen, PointA.XDevice, PointA.YDevice, PointB.XDevice, PointB.YDevice);
			}
		}

		/// <summary>
		/// This class is used to store the data deferred until the rendering is executed.
		/// </summary>
		private class DrawLineOperation2: GraphicsOperation
		{
			public Point3D              PointA    = new Point3D();
			public Color                ColorA;
			public Point3D              PointB    = new Point3D();
			public Color                ColorB;
			public int                  LineWidth = 1;
		    public override double ZDevice
			{
				get { return Math.Max(PointA.ZDevice, PointB.ZDevice); }
			}

			public DrawLineOperation2() {}

			public override void Execute(Graphics graphics)
			{
				int xA  = PointA.XDevice;
				int yA  = PointA.YDevice;
				int xB  = PointB.XDevice;
				int yB  = PointB.YDevice;
				// Splits the line at its integer midpoint so each half gets its own endpoint
				// colour.
				int xAB = (xB - xA) / 2 + xA;
				int yAB = (yB - yA) / 2 + yA;
				
				ApplyPenOptions();
				DrawLineOperation2.pen.Width = LineWidth;

				DrawLineOperation2.pen.Color = ColorA;
				graphics.DrawLine(pen, xA, yA, xAB, yAB);

				DrawLineOperation2.pen.Color = ColorB;
				graphics.DrawLine(pen, xAB, yAB, xB, yB);
			}
		}

		/// <summary>
		/// This class is used to store the data deferred until the rendering is executed.
		/// </summary>
		private class DrawLineOperation3: GraphicsOperation
		{
			public Point3D              PointA    = new Point3D();
			public Color                ColorA;
			public Point3D              PointB    = new Point3D();
			public Color                ColorB;
			public Color                ColorAB;
			public int                  LineWidth = 1;
		    public override double ZDevice
			{
				get { return Math.Max(PointA.ZDevice, PointB.ZDevice); }
			}

			public DrawLineOperation3() {}

			public override void Execute(Graphics graphics)
			{
				int xA  = PointA.XDevice;
				int yA  = PointA.YDevice;
				int xB  = PointB.XDevice;
				int yB  = PointB.YDevice;
				// These are the quarter points measured from each end. The end quarters take
				// ColorA and ColorB, and the middle half takes ColorAB. Example: A = 0 and B = 100
				// gives x1 = 25 and x2 = 75.
				int x1  = xA + (xB - xA) / 4;
				int y1  = yA + (yB - yA) / 4;
				int x2  = xB + (xA - xB) / 4;
				int y2  = yB + (yA - yB) / 4;
				
				ApplyPenOptions();
				DrawLineOperation3.pen.Width = LineWidth;

				DrawLineOperation3.pen.Color = ColorA;
				graphics.DrawLine(pen, xA, yA, x1, y1);

				DrawLineOperation3.pen.Color = ColorB;
				graphics.DrawLine(pen, xB, yB, x2, y2);

				DrawLineOperation3.pen.Color = ColorAB;
				graphics.DrawLine(pen, x1, y1, x2, y2);
			}
		}

		/// <summary>
		/// This class is used to store the data deferred until the rendering is executed.
		/// </summary>
		private class DrawStickOperation: GraphicsOperation
		{
			public Point3D              PointA       = new Point3D();
			public Color                ColorA;
			public Point3D              PointB       = new Point3D();
			public Color                ColorB;
			public int                  StickWidth;
			public bool                 DepthCueing;
			public double				DepthCueA;
			public double				DepthCueB;
            public bool                 TwoColoredStick = true;
		    public override double ZDevice
			{
				get { return Math.Max(PointA.ZDevice, PointB.ZDevice); }
			}

			public DrawStickOperation(): base() {}

			public override void Execute(Graphics graphics)
            {
                if (TwoColoredStick) DrawTwoColoredStick(graphics);
                else DrawSingleColoredStick(graphics);
            }
			private void DrawTwoColoredStick(Graphics graphics)
			{
				int xA  = PointA.XDevice;
				int yA  = PointA.YDevice;
				int xB  = PointB.XDevice;
				int yB  = PointB.YDevice;
				// Integer midpoint, truncated toward xA. Written as a difference plus xA so the
				// sum of two large coordinates is never formed.
				int xAB = (xB - xA) / 2 + xA;
				int yAB = (yB - yA) / 2 + yA;
				
				ApplyPenOptions();

				// StickWidth sollte ungerade sein!
				int width = StickWidth%2 > 0 ? StickWidth : StickWidth+1;
                if (width < 3) width = 3; // sollte immer ungerade sein

				DrawStickOperation.pen.Width = width;

                
                // Number of concentric strokes. Width 7 gives 3 strokes at widths 7, 5 and 3. Each
                // pass draws 2 pixels narrower, so the narrowest stroke is always 3 wide.
                int      strokes = (width-1)/2;
				// Step added to the shade factor per stroke, so factors run from 0.3 toward 0.8.
				// Example: strokes = 3 gives step 1/6 and factors 0.3, 0.467 and 0.633.
				double            strokeNorm = 0.5/strokes;
                // Every stroke is half transparent, so the inner, narrower strokes blend over the
                // outer ones and give the shaded look.
                int alpha = 128;
				Color             baseColorA = Color.FromArgb(alpha, ColorA.R, ColorA.G, ColorA.B);
                Color             baseColorB = Color.FromArgb(alpha, ColorB.R, ColorB.G, ColorB.B);

                for (int i=0;  i < strokes;  i++)
                {
                    double f = 0.3 + i * strokeNorm;
				    Color drawStickColorA = Graphics3D.GetDrawStickColor(baseColorA, f);
				    Color drawStickColorB = Graphics3D.GetDrawStickColor(baseColorB, f);
                    if (DepthCueing) 
				    {
					    drawStickColorA = Graphics3D.GetDepthCueColor(drawStickColorA, DepthCueA);
					    drawStickColorB = Graphics3D.GetDepthCueColor(drawStickColorB, DepthCueB);
				    }
				    // The caps are set on every pass. The first half is rounded only at A and the
				    // second only at B, so the two halves meet flat at the midpoint without
				    // overlapping caps.
				    DrawStickOperation.pen.StartCap = LineCap.Round;
				    DrawStickOperation.pen.EndCap   = LineCap.Flat;
				    DrawStickOperation.pen.Color    = drawStickColorA;
				    graphics.DrawLine(pen, xA, yA, xAB, yAB);
				
				    DrawStickOperation.pen.StartCap = LineCap.Flat;
				    DrawStickOperation.pen.EndCap   = LineCap.Round;
				    DrawStickOperation.pen.Color    = drawStickColorB;
				    graphics.DrawLine(pen, xAB, yAB, xB, yB);

                    // Overrides the width that ApplyPenOptions set. The caps set here also stay on
                    // the shared static pen for the next operation until ApplyPenOptions runs
                    // again.
                    DrawStickOperation.pen.Width = DrawStickOperation.pen.Width - 2;
                }
			}

            private void DrawSingleColoredStick(Graphics graphics)
            {
                int xA  = PointA.XDevice;
                int yA  = PointA.YDevice;
                int xB  = PointB.XDevice;
                int yB  = PointB.YDevice;
				
                ApplyPenOptions();

                // StickWidth sollte ungerade sein!
                int width = StickWidth%2 > 0 ? StickWidth : StickWidth+1;
                if (width < 3) width = 3; // sollte immer ungerade sein

                DrawStickOperation.pen.Width = width;

                
                // Same stroke count as the two-coloured stick: width 5 gives 2 strokes at widths 5
                // and 3.
                int      strokes = (width-1)/2;
                double            strokeNorm = 0.5/strokes;
                int alpha = 128;
                Color             baseColorA = Color.FromArgb(alpha, ColorA.R, ColorA.G, ColorA.B);

                for (int i=0;  i < strokes;  i++)
                {
                    double f = 0.3 + i * strokeNorm;
                    Color drawStickColorA = Graphics3D.GetDrawStickColor(baseColorA, f);
                    if (DepthCueing) 
                    {
                        drawStickColorA = Graphics3D.GetDepthCueColor(drawStickColorA, DepthCueA);
                    }
                    DrawStickOperation.pen.StartCap = LineCap.Round;
                    DrawStickOperation.pen.EndCap   = LineCap.Round;
                    DrawStickOperation.pen.Color    = drawStickColorA;
                    graphics.DrawLine(pen, xA, yA, xB, yB);

                    DrawStickOperation.pen.Width = DrawStickOperation.pen.Width - 2;
                }
            }
		}

		/// <summary>
		/// This class is used to store the data deferred until the rendering is executed.
		/// </summary>
		private class DrawTextOperation: GraphicsOperation
		{
			public Point3D              Point     = new Point3D();
			public Color                Color;
			public string               Text;
		    public override double ZDevice
			{
				get { return Point.ZDevice; }
			}

			public DrawTextOperation() {}

			public override void Execute(Graphics graphics)
			{
				DrawTextOperation.brush.Color = Color;
				graphics.DrawString(Text, font, brush, Point.XDevice, Point.YDevice);
			}
		}

		/// <summary>
		/// This class is used to store the data deferred until the rendering is executed.
		/// </summary>
		private class DrawTextOperation2: GraphicsOperation
		{
			public Point3D              PointA    = new Point3D();
			public Point3D              PointB    = new Point3D();
			public Color                Color;
			public string               Text;
		    public override double ZDevice
			{
				get
                {
                    return Math.Max(PointA.ZDevice, PointB.ZDevice);
                }
			}

			public DrawTextOperation2() {}

			public override void Execute(Graphics graphics)
			{
				DrawTextOperation2.brush.Color = Color;
				// The label is anchored at the integer midpoint of A and B.
				int x  = (PointB.XDevice - PointA.XDevice) / 2 + PointA.XDevice;
				int y  = (PointB.YDevice - PointA.YDevice) / 2 + PointA.YDevice;
				// The text is shifted right by half the font size and up by the full size in
				// points, treated as pixels. With the 10 pt font that is 5 right and 10 up, so the
				// text sits beside and above the line instead of on it.
				int f = (int) DrawTextOperation.font.SizeInPoints;
				int fh = f / 2;
				graphics.DrawString(Text, font, brush, x + fh, y - f);
			}
		}

		/// <summary>
		/// A collection of all graphics operations in the current rendering cycle.
		/// The sort method of the list is used to sort the operations back-
		/// to-front (z-coordinate sort).
		/// </summary>
		private List<GraphicsOperation> graphicsOperations = 
			new List<GraphicsOperation>(500);


		/// <summary>
		/// A stack of graphics options for all dynamic graphics options, which are performed
		/// from the rendering of a 3D model with submodels, sticks, labels, cylinders etc. with
		/// lines and so on.
		/// </summary>
		private List<GraphicsOptions> graphicsOptions = new List<GraphicsOptions>();
		private GraphicsOptions CurrentGraphicsOptions
        {
            // The last entry is the current set. The constructors add one entry, so the list is
            // never empty and this never indexes -1.
            get { return graphicsOptions[graphicsOptions.Count - 1];}
            // Setting pushes an entry rather than replacing one. Nothing shown removes entries, so
            // the list grows by one for every option change and every EndDraw.
            set { graphicsOptions.Add(value);}
        }

		public override LineCap LineEndCap
		{
			get { return CurrentGraphicsOptions.LineEndCap; }
			set 
			{
				// Changes copy the current options first, so operations already queued keep
				// referencing the old, unchanged object.
				GraphicsOptions options = new GraphicsOptions(CurrentGraphicsOptions);
				options.LineEndCap = value;
				CurrentGraphicsOptions = options;
			}
		}

		public override LineCap LineStartCap
		{
			get { return CurrentGraphicsOptions.LineStartCap; }
			set 
			{
				GraphicsOptions options = new GraphicsOptions(CurrentGraphicsOptions);
				options.LineStartCap = value;
				CurrentGraphicsOptions = options;
			}
		}

		public override DashStyle LineDashStyle
		{
			get { return CurrentGraphicsOptions.LineDashStyle; }
			set 
			{
				GraphicsOptions options = new GraphicsOptions(CurrentGraphicsOptions);
				options.LineDashStyle = value;
				CurrentGraphicsOptions = options;
			}
		}

		public override float[] LineDashPattern
		{
			get { return CurrentGraphicsOptions.LineDashPattern; }
			set 
			{
				// A null pattern is refused because the copy would switch the style to Custom with
				// no pattern to go with it.
				if (value == null) throw new ArgumentNullException("LineDashPattern");
				GraphicsOptions options = new GraphicsOptions(CurrentGraphicsOptions);
				options.LineDashPattern = value;
				// The pattern takes effect only under DashStyle.Custom, so assigning one also
				// switches the style.
				options.LineDashStyle = DashStyle.Custom;
				CurrentGraphicsOptions = options;
			}
		}
        #endregion Attributes


		#region Construction

		/// <summary>
		/// Constructs a ZBufferedGdiGraphics3D object without a parent GDI Graphics object and a viewer.
		/// Be careful whenever you use the resulting object: be sure to set the Graphics and 
		/// Viewer properties!
		/// </summary>
		public ZBufferedGdiGraphics3D()
		{
			// Seeds the options stack, since CurrentGraphicsOptions reads its last entry.
			graphicsOptions.Add(new GraphicsOptions());
		}


		/// <summary>
		/// Constructs a ZBufferedGdiGraphics3D object and stores the underlying GDI Graphics object and the viewer.
		/// </summary>
		/// <param name="graphics">The GDI Graphics object to draw to.</param>
		/// <param name="viewer">The viewer object for all viewing transformations.</param>
		public ZBufferedGdiGraphics3D(Graphics graphics, Viewer3D viewer):
			base(viewer)
		{
			// Unlike the property setter, this neither checks for null nor applies the smoothing
			// mode.
			this.graphics = graphics;
			graphicsOptions.Add(new GraphicsOptions());
		}
        #endregion Construction


        #region Drawing cycle


        /// <summary>
        /// Begins a drawing cycle.
        /// </summary>
        public override void BeginDraw()
        {
        }

        /// <summary>
        /// Ends a drawing cycle and restores the default graphics options.
        /// </summary>
        public override void EndDraw()
        {
            // Pushes fresh default options, so the next cycle starts with round caps, solid lines
            // and width 1.
            CurrentGraphicsOptions = new GraphicsOptions();
        }
        #endregion Drawing cycle

        #region Rendering


        #region Preparing of rendering

        /// <summary>
        /// Clears the list for the graphics operations to be performed
        /// later on.
        /// </summary>
        public override void BeginRendering()
		{
			// This empties only the queue. The pooled operation objects are handed back separately
			// in EndRendering.
			graphicsOperations.Clear();
		}

		/// <summary>
        /// Makes the recycled graphics operations of this class available again.
		/// </summary>
		public override void EndRendering()
		{
			fillCircleOperations.Recycle();
			fillPolygonOperations.Recycle();
			drawPolygonOperations.Recycle();
			drawCircleOperations.Recycle();
			drawLineOperations.Recycle();
			drawLineOperations2.Recycle();
			drawLineOperations3.Recycle();
			drawStickOperations.Recycle();
			drawTextOperations.Recycle();
			drawTextOperations2.Recycle();
		}
		#endregion


		#region Drawing
		/// <summary>
		/// Compares two graphics operations X and Y by their Z values (z-buffer).
		/// </summary>
		/// <param name="x">First graphics operation.</param>
		/// <param name="y">Second graphics operation.</param>
		/// <returns>-1 if X > Y; 0 if X == Y; 1 if X is smaller than Y.</returns>
		private static int CompareGraphicsOperationsByZDevice(GraphicsOperation x, GraphicsOperation y)
		{
			// Sorts by descending zValue, so larger device Z sorts first and is painted first
			// (further back). Equal values compare as 0 and List.Sort is not stable, so operations
			// at the same depth may paint in any order.
			return x.zValue < y.zValue ? 1 : (x.zValue > y.zValue ? -1 : 0);
		}


		/// <summary>
		/// This method draws the graphics operations in the list (back-to-front).
		/// </summary>
		public override void ExecuteRendering()
		{
			// Sorting uses zValue, which each Add method stored from ZDevice when the operation
			// was queued, not ZDevice read now. Operations queued without setting zValue keep
			// whatever value their pooled object last held.
			graphicsOperations.Sort(CompareGraphicsOperationsByZDevice);
			
			// Painting in sorted order is what hides far parts: each later, nearer operation
			// overdraws what was painted before it. No per-pixel depth test takes place.
			for (int i=0;  i < graphicsOperations.Count;  i++) 
			    (graphicsOperations[i]).Execute(graphics);
		}
        #endregion Drawing








        #region Fill circle
        /// <summary>
        /// Fills a circle with the specified color.
        /// </summary>
        /// <param name="center">The center point of the circle.</param>
        /// <param name="color">The color to use for filling the circle.</param>
        /// <param name="radius">The radius of the circle.</param>
        public override void FillCircle(Point3D center, Color color, int radius)
        {
            if (center == null) throw new ArgumentNullException("center");
            // This may return an object used earlier, so every field Execute reads must be
            // assigned here.
            FillCircleOperation fillCircleOperation = fillCircleOperations.Provide();
            fillCircleOperation.GraphicsOptions = CurrentGraphicsOptions;
            fillCircleOperation.Center.CopyFrom(center);
            fillCircleOperation.Radius = radius;
            fillCircleOperation.UseReflex = false;
            // The colour is faded now, from the depth at queue time, using the viewer's current Z
            // range.
            fillCircleOperation.Color = DepthCueing 
                ? Graphics3D.GetDepthCueColor(color, Graphics3D.CalcDepthCueFactor(center.ZDevice, Viewer.MinZDevice, Viewer.MaxZDevice)) 
                : color;
            fillCircleOperation.zValue = fillCircleOperation.ZDevice;
            graphicsOperations.Add(fillCircleOperation);
        }

        #endregion Fill circle

        #region Fill circle with reflection
        /// <summary>
        /// Fills a circle with the specified color and a reflective point.
        /// </summary>
        /// <param name="center">The center point of the circle.</param>
        /// <param name="reflex">The center of the reflection.</param>
        /// <param name="color">The color to use for filling the circle.</param>
        /// <param name="reflexColor"> The color of the reflex.</param>
        /// <param name="radius">The radius of the circle.</param>
        public override void FillCircle(Point3D center, Point3D reflex, Color color, Color reflexColor, int radius)
        {
            if (center == null) throw new ArgumentNullException("center");
            if (reflex == null) throw new ArgumentNullException("reflex");
            FillCircleOperation fillCircleOperation = fillCircleOperations.Provide();
            fillCircleOperation.GraphicsOptions = CurrentGraphicsOptions;
            fillCircleOperation.Center.CopyFrom(center);
            fillCircleOperation.Radius = radius;
            fillCircleOperation.Color  = DepthCueing 
                ? Graphics3D.GetDepthCueColor(color, Graphics3D.CalcDepthCueFactor(center.ZDevice, Viewer.MinZDevice, Viewer.MaxZDevice)) 
                : color;
            fillCircleOperation.UseReflex = true;
            fillCircleOperation.Reflex.CopyFrom(reflex);
            fillCircleOperation.ReflexColor = DepthCueing 
                ? Graphics3D.GetDepthCueColor(reflexColor, Graphics3D.CalcDepthCueFactor(reflex.ZDevice, Viewer.MinZDevice, Viewer.MaxZDevice)) 
                : reflexColor;
            fillCircleOperation.zValue = fillCircleOperation.ZDevice;
            graphicsOperations.Add(fillCircleOperation);
        }

        #endregion Fill circle with reflection

        #region Fill polygon
        /// <summary>
		/// Fills a quadranglular polygon with the specified color and four points.
		/// </summary>
		/// <param name="points">An array of at least four points which represent
		/// the vertices of the polygon.</param>
		/// <param name="color">The color to use for filling the polygon.</param>
		public override void FillPolygon(Point3D[] points, Color color)
		{
			if (points == null) throw new ArgumentNullException("points");
			FillPolygonOperation fillPolygonOperation = fillPolygonOperations.Provide();
			fillPolygonOperation.GraphicsOptions = CurrentGraphicsOptions;
			// Points are copied into the pooled object's own instances, so later changes to the
			// caller's points do not move queued shapes. A length mismatch allocates new points,
			// and an equal length reuses the existing ones.
			if (fillPolygonOperation.Points.Length != points.Length) fillPolygonOperation.Points = CloneDeep(points);
			else Copy(points, fillPolygonOperation.Points);
			// Unlike the other shapes, polygons are not depth-faded here, even when DepthCueing is
			// on.
			fillPolygonOperation.Color    = color;
			fillPolygonOperation.zValue   = fillPolygonOperation.ZDevice;
			graphicsOperations.Add(fillPolygonOperation);
		}
        #endregion Fill polygon

        #region Draw polygon
        /// <summary>
		/// Draws a quadranglular polygon with the specified color and four points.
		/// </summary>
		/// <param name="points">An array of at least four points which represent
		/// the vertices of the polygon.</param>
		/// <param name="color">The color to use for drawing the polygon.</param>
		/// <param name="lineWidth">lineWidth of the line</param>
		public override void DrawPolygon(Point3D[] points, Color color, int lineWidth)
		{
			if (points == null) throw new ArgumentNullException("points");
			DrawPolygonOperation drawPolygonOperation = drawPolygonOperations.Provide();
			drawPolygonOperation.GraphicsOptions = CurrentGraphicsOptions;
			if (drawPolygonOperation.Points.Length != points.Length) drawPolygonOperation.Points = CloneDeep(points);
			else Copy(points, drawPolygonOperation.Points);
			drawPolygonOperation.Color     = color;
			drawPolygonOperation.LineWidth = lineWidth;
			drawPolygonOperation.zValue    = drawPolygonOperation.ZDevice;
			graphicsOperations.Add(drawPolygonOperation);
		}
		#endregion Draw polygon

        #region Draw circle
		/// <summary>
		/// Draws a circle with the specified color.
		/// </summary>
		/// <param name="center">The center point of the circle.</param>
		/// <param name="color">The color to use for filling the circle.</param>
		/// <param name="radius">The radius of the circle.</param>
		/// <param name="lineWidth">The LineWidth of the circle.</param>
		public override void DrawCircle(Point3D center, Color color, int radius, int lineWidth)
		{
			if (center == null) throw new ArgumentNullException("center");
			DrawCircleOperation drawCircleOperation = drawCircleOperations.Provide();
			drawCircleOperation.GraphicsOptions = CurrentGraphicsOptions;
			drawCircleOperation.Center.CopyFrom(center);
			drawCircleOperation.Color     = DepthCueing 
				? Graphics3D.GetDepthCueColor(color, Graphics3D.CalcDepthCueFactor(center.ZDevice, Viewer.MinZDevice, Viewer.MaxZDevice)) 
				: color;
			drawCircleOperation.Radius    = radius;
			drawCircleOperation.LineWidth = lineWidth;
			drawCircleOperation.zValue    = drawCircleOperation.ZDevice;
			graphicsOperations.Add(drawCircleOperation);
		}
        #endregion Draw circle

        #region Draw line

        /// <summary>
        /// Draws a line between two points with a given color and LineWidth.
        /// </summary>
        /// <param name="pointA">First point of the line.</param>
        /// <param name="pointB">Second point of the line.</param>
        /// <param name="color">Color of the line.</param>
        /// <param name="lineWidth">LineWidth of the line.</param>
        public override void DrawLine(Point3D pointA, Point3D pointB, Color color, int lineWidth)
        {
            if (pointA == null) throw new ArgumentNullException("pointA");
            if (pointB == null) throw new ArgumentNullException("pointB");
            DrawLineOperation drawLineOperation = drawLineOperations.Provide();
            drawLineOperation.GraphicsOptions = CurrentGraphicsOptions;
            drawLineOperation.PointA.CopyFrom(pointA);
            drawLineOperation.PointB.CopyFrom(pointB);
            drawLineOperation.Color    = DepthCueing 
                ? Graphics3D.GetDepthCueColor(color, Graphics3D.CalcDepthCueFactor((pointA.ZDevice + pointB.ZDevice) / 2, Viewer.MinZDevice, Viewer.MaxZDevice)) 
                : color;
            drawLineOperation.LineWidth = lineWidth;
            drawLineOperation.zValue    = drawLineOperation.ZDevice;
            graphicsOperations.Add(drawLineOperation);
        }
        #endregion Draw line

        #region Draw line with 2 colors
        /// <summary>
        /// Draws a line between two points with two colors and a given LineWidth. The line is drawn from 
        /// <c>pointA</c> with <c>colorA</c> to <c>pointB</c> with <c>colorB</c>.
        /// </summary>
        /// <param name="pointA">First end point of the line.</param>
        /// <param name="pointB">Second end point of the line.</param>
        /// <param name="colorA">colorA of the line.</param>
        /// <param name="colorB">colorB of the line.</param>
        /// <param name="lineWidth">LineWidth of the line.</param>
        public override void DrawLine(Point3D pointA, Point3D pointB, Color colorA, Color colorB, int lineWidth)
        {
            if (pointA == null) throw new ArgumentNullException("pointA");
            if (pointB == null) throw new ArgumentNullException("pointB");
            DrawLineOperation2 drawLineOperation = drawLineOperations2.Provide();
            drawLineOperation.GraphicsOptions = CurrentGraphicsOptions;
            drawLineOperation.PointA.CopyFrom(pointA);
            drawLineOperation.PointB.CopyFrom(pointB);
            drawLineOperation.ColorA    = DepthCueing 
                ? Graphics3D.GetDepthCueColor(colorA, Graphics3D.CalcDepthCueFactor(pointA.ZDevice, Viewer.MinZDevice, Viewer.MaxZDevice)) 
                : colorA;
            drawLineOperation.ColorB    = DepthCueing 
                ? Graphics3D.GetDepthCueColor(colorB, Graphics3D.CalcDepthCueFactor(pointB.ZDevice, Viewer.MinZDevice, Viewer.MaxZDevice)) 
                : colorB;
            drawLineOperation.LineWidth = lineWidth;
            drawLineOperation.zValue    = drawLineOperation.ZDevice;
            graphicsOperations.Add(drawLineOperation);
        }
        #endregion Draw line with 2 colors

        #region Draw line with 3 colors
        /// <summary>
        /// Draws a line between two points with a given color and LineWidth. The line is drawn from 
        /// <c>pointA</c> with <c>colorA</c> to the middle with <c>colorAB</c> to <c>pointB</c> with <c>colorB</c>.
        /// </summary>
        /// <param name="pointA">First point of the line.</param>
        /// <param name="colorA">colorA of the line.</param>
        /// <param name="pointB">Second point of the line.</param>
        /// <param name="colorB">colorB of the line.</param>
        /// <param name="colorAB">colorAB of the line.</param>
        /// <param name="lineWidth">LineWidth of the line.</param>
        public override void DrawLine(Point3D pointA, Point3D pointB, Color colorA, Color colorB, 
            Color colorAB, int lineWidth)
        {
            if (pointA == null) throw new ArgumentNullException("pointA");
            if (pointB == null) throw new ArgumentNullException("pointB");
            DrawLineOperation3 drawLineOperation = drawLineOperations3.Provide();
            drawLineOperation.GraphicsOptions = CurrentGraphicsOptions;
            drawLineOperation.PointA.CopyFrom(pointA);
            drawLineOperation.PointB.CopyFrom(pointB);
            drawLineOperation.ColorA  = DepthCueing 
                ? Graphics3D.GetDepthCueColor(colorA, Graphics3D.CalcDepthCueFactor(pointA.ZDevice, Viewer.MinZDevice, Viewer.MaxZDevice)) 
                : colorA;
            drawLineOperation.ColorB  = DepthCueing 
                ? Graphics3D.GetDepthCueColor(colorB, Graphics3D.CalcDepthCueFactor(pointB.ZDevice, Viewer.MinZDevice, Viewer.MaxZDevice)) 
                : colorB;
            // This is A plus half of (A - B), which lies beyond A on the far side from B rather
            // than at the midpoint. Example: A = 0.4, B = 0.6 gives 0.3, not 0.5. The middle
            // segment's fade factor comes from this value.
            double zDevice = pointA.ZDevice + (pointA.ZDevice - pointB.ZDevice)/2;
            drawLineOperation.ColorAB = DepthCueing 
                ? Graphics3D.GetDepthCueColor(colorAB, Graphics3D.CalcDepthCueFactor(zDevice, Viewer.MinZDevice, Viewer.MaxZDevice)) 
                : colorAB;
            drawLineOperation.LineWidth = lineWidth;
            drawLineOperation.zValue    = drawLineOperation.ZDevice;
            graphicsOperations.Add(drawLineOperation);
        }
        #endregion Draw line with 3 colors

        #region Draw Stick

        /// <summary>
        /// Draws a stick between two points with a given color and stickWidth.
        /// </summary>
        /// <param name="pointA">First point of the stick.</param>
        /// <param name="pointB">Second point of the stick.</param>
        /// <param name="color">Color of the stick.</param>
        /// <param name="stickWidth">StickWidth of the stick.</param>
        public override void DrawStick(Point3D pointA, Point3D pointB, Color color, int stickWidth)
        {
            if (pointA == null) throw new ArgumentNullException("pointA");
            if (pointB == null) throw new ArgumentNullException("pointB");
            DrawStickOperation  drawStickOperation = drawStickOperations.Provide();
            drawStickOperation.GraphicsOptions = CurrentGraphicsOptions;
            drawStickOperation.PointA.CopyFrom(pointA);
            drawStickOperation.PointB.CopyFrom(pointB);
            drawStickOperation.ColorA    = color;
            drawStickOperation.ColorB    = color;
            drawStickOperation.StickWidth = stickWidth;
            // The single-colour overload switches off TwoColoredStick on this pooled object, and
            // the other overload switches it back on. Both must set it, because pooled objects
            // keep the last value.
            drawStickOperation.TwoColoredStick = false;
            drawStickOperation.DepthCueing = DepthCueing;
            // For sticks, only the fade factors are stored here. The colours are faded per stroke
            // in Execute, after shading, so the fading also applies to the shaded tones.
            drawStickOperation.DepthCueA   = DepthCueing ? Graphics3D.CalcDepthCueFactor(pointA.ZDevice, Viewer.MinZDevice, Viewer.MaxZDevice) : 0.0;
            drawStickOperation.DepthCueB   = DepthCueing ? Graphics3D.CalcDepthCueFactor(pointB.ZDevice, Viewer.MinZDevice, Viewer.MaxZDevice) : 0.0;
            drawStickOperation.zValue    = drawStickOperation.ZDevice;
            graphicsOperations.Add(drawStickOperation);
        }
        #endregion Draw Stick

        #region Draw Stick with 2 colors
        /// <summary>
        /// Draws a stick between two points with two colors and a given width. The stick is drawn from 
        /// <c>pointA</c> with <c>colorA</c> to <c>pointB</c> with <c>colorB</c>.
        /// </summary>
        /// <param name="pointA">First end point of the stick.</param>
        /// <param name="pointB">Second end point of the stick.</param>
        /// <param name="colorA">colorA of the stick.</param>
        /// <param name="colorB">colorB of the stick.</param>
        /// <param name="stickWidth">Width of the stick.</param>
        public override void DrawStick(Point3D pointA, Point3D pointB, Color colorA, Color colorB, int stickWidth)
        {
            if (pointA == null) throw new ArgumentNullException("pointA");
            if (pointB == null) throw new ArgumentNullException("pointB");
            DrawStickOperation  drawStickOperation = drawStickOperations.Provide();
            drawStickOperation.GraphicsOptions = CurrentGraphicsOptions;
            drawStickOperation.PointA.CopyFrom(pointA);
            drawStickOperation.PointB.CopyFrom(pointB);
            drawStickOperation.ColorA    = colorA;
            drawStickOperation.ColorB    = colorB;
            drawStickOperation.StickWidth = stickWidth;
            drawStickOperation.TwoColoredStick = true;
            drawStickOperation.DepthCueing = DepthCueing;
            drawStickOperation.DepthCueA   = DepthCueing ? Graphics3D.CalcDepthCueFactor(pointA.ZDevice, Viewer.MinZDevice, Viewer.MaxZDevice) : 0.0;
            drawStickOperation.DepthCueB   = DepthCueing ? Graphics3D.CalcDepthCueFactor(pointB.ZDevice, Viewer.MinZDevice, Viewer.MaxZDevice) : 0.0;
            drawStickOperation.zValue    = drawStickOperation.ZDevice;
            graphicsOperations.Add(drawStickOperation);
        }
        #endregion Draw Stick with 2 colors

        #region Draw Text
        /// <summary>
		/// Draws a text using a given color at a given point.
		/// </summary>
		/// <param name="point">The point where the text should begin.</param>
		/// <param name="color">The color to use for drawing the text.</param>
		/// <param name="text">The text to draw.</param>
		public override void DrawText(Point3D point, Color color, string text)
		{
			if (point == null) throw new ArgumentNullException("point");
			DrawTextOperation  drawTextOperation = drawTextOperations.Provide();
			drawTextOperation.GraphicsOptions = CurrentGraphicsOptions;
			drawTextOperation.Point.CopyFrom(point);
			drawTextOperation.Text  = text;
			drawTextOperation.Color = DepthCueing 
				? Graphics3D.GetDepthCueColor(color, Graphics3D.CalcDepthCueFactor(point.ZDevice, Viewer.MinZDevice, Viewer.MaxZDevice)) 
				: color;
			drawTextOperation.zValue = drawTextOperation.ZDevice;
			graphicsOperations.Add(drawTextOperation);
		}
		#endregion Draw Text

        #region Draw Text2

        /// <summary>
        /// Begins with the text drawing at the middle point of the given 
        /// two endpoints.
        /// </summary>
        /// <param name="pointA">First point of the line.</param>
        /// <param name="pointB">Second point of the line.</param>
        /// <param name="color">Color of the text.</param>
        /// <param name="text">The text to draw.</param>
        public override void DrawText(Point3D pointA, Point3D pointB, Color color, string text)
        {
            if (pointA == null) throw new ArgumentNullException("pointA");
            if (pointB == null) throw new ArgumentNullException("pointB");
            DrawTextOperation2  drawTextOperation = drawTextOperations2.Provide();
            drawTextOperation.GraphicsOptions = CurrentGraphicsOptions;
            drawTextOperation.PointA.CopyFrom(pointA);
            drawTextOperation.PointB.CopyFrom(pointB);
            drawTextOperation.Text  = text;
            drawTextOperation.Color = DepthCueing 
                ? Graphics3D.GetDepthCueColor(color, Graphics3D.CalcDepthCueFactor((pointA.ZDevice + pointB.ZDevice) / 2, Viewer.MinZDevice, Viewer.MaxZDevice)) 
                : color;
            drawTextOperation.zValue = drawTextOperation.ZDevice;
            graphicsOperations.Add(drawTextOperation);
        }
        #endregion Draw Text2

        #region Draw Selection

        /// <summary>
        /// Draws a point into the graphic device. This point will be only 
        /// displayed if it´s not "behind" another object.
        /// </summary>
        /// <param name="point">The point that should be marked.</param>
        /// <param name="color">The color of the marking indicator.</param>
        /// <param name="radius">The radius of the marking indicator.</param>
        public override void DrawSelection(Point3D point, Color color, int radius)
        {
            if (point == null) throw new ArgumentNullException("point");
            // Works on a copy so the caller's point keeps its original ZDevice.
            Point3D point3D = new Point3D(point);
            // Subtracting the offset makes the mark sort after geometry at the same depth. Since
            // larger Z paints first, the mark is painted later and lands on top.
            point3D.ZDevice -=  selectionOffsetZDevice;
            FillCircle(point3D, color, radius);
        }

        /// <summary>
        /// Draws a line into the graphic device. This line will be only 
        /// displayed if it´s not "behind" another object.
        /// </summary>
        /// <param name="pointA">The first endpoint of the line that should be 
        /// marked.</param>
        /// <param name="pointB">The second endpoint of the line that should 
        /// be marked.</param>
        /// <param name="color">The color of the marking indicator.</param>
        /// <param name="lineWidth">The LineWidth of the marking indicator.</param>
        public override void DrawSelection(Point3D pointA, Point3D pointB, Color color, int lineWidth)
        {
            if (pointA == null) throw new ArgumentNullException("pointA");
            if (pointB == null) throw new ArgumentNullException("pointB");
            // Both endpoints get the offset, because the line's sort key is the larger of the two
            // Z values.
            Point3D point3DA = new Point3D(pointA);
            point3DA.ZDevice -=  selectionOffsetZDevice;
            Point3D point3DB = new Point3D(pointB);
            point3DB.ZDevice -=  selectionOffsetZDevice;
            DrawLine(point3DA, point3DB, color, lineWidth);
        }

	    #endregion
	    #endregion


        #region HelperMethods

        /// <summary>
        /// Copies all points on the same index.
        /// </summary>
        /// <param name="source">The points to copy.</param>
        /// <param name="target">Points to copy to.</param>
		static private void Copy(Point3D[] source, Point3D[] target)
		{
			// Only checked in debug builds. In release, a shorter source throws IndexOutOfRange
			// and a longer one is silently truncated.
			Debug.Assert(source.Length == target.Length, "ZBufferedGdiGraphics3D.Copy: Source and target array are of different lengths");
			for (int i=0;  i < target.Length;  i++)
			{
				target[i].CopyFrom(source[i]);
			}
		}


        /// <summary>
        /// Copies the given array and its objects in it.
        /// </summary>
        /// <param name="toClone">The array to copy points deep from.</param>
        /// <returns>The containing array with copied points.</returns>
		static private Point3D[] CloneDeep(Point3D[] toClone)
		{
			// An empty input returns a new empty array, not the input itself.
			if (toClone.Length > 0)
			{
			    Point3D[] clone = new Point3D[toClone.Length];
				for (int i=0;  i < toClone.Length;  i++)
				{
				    Point3D point = new Point3D(toClone[i]);
					clone[i] = point;
				}
				return clone;
			}
			else return new Point3D[0];
		}


		// Fields below are used to reduce the number of object creations
		static private ObjectRecycler<FillCircleOperation>     fillCircleOperations    = new ObjectRecycler<FillCircleOperation>();
		static private ObjectRecycler<FillPolygonOperation>    fillPolygonOperations   = new ObjectRecycler<FillPolygonOperation>();
		static private ObjectRecycler<DrawPolygonOperation>    drawPolygonOperations   = new ObjectRecycler<DrawPolygonOperation>();
		static private ObjectRecycler<DrawCircleOperation>     drawCircleOperations    = new ObjectRecycler<DrawCircleOperation>();
		static private ObjectRecycler<DrawLineOperation>       drawLineOperations      = new ObjectRecycler<DrawLineOperation>();
		static private ObjectRecycler<DrawLineOperation2>      drawLineOperations2     = new ObjectRecycler<DrawLineOperation2>();
		static private ObjectRecycler<DrawLineOperation3>      drawLineOperations3     = new ObjectRecycler<DrawLineOperation3>();
		static private ObjectRecycler<DrawStickOperation>      drawStickOperations     = new ObjectRecycler<DrawStickOperation>();
		static private ObjectRecycler<DrawTextOperation>       drawTextOperations      = new ObjectRecycler<DrawTextOperation>();
		static private ObjectRecycler<DrawTextOperation2>      drawTextOperations2     = new ObjectRecycler<DrawTextOperation2>();
        #endregion HelperMethods
    }
}

/*
 * Renders projected 3D primitives with GDI+ onto a System.Drawing.Graphics surface. Each Point3D
 * is drawn at its integer XDevice and YDevice coordinates. When the inherited DepthCueing flag is
 * on, colours are darkened by ZDevice through the base class helpers and the viewer's
 * MinZDevice..MaxZDevice range. All instances share one static pen, brush and font, so each draw
 * call sets the colour, and the width where it strokes, just before drawing. Cap and dash settings
 * made through the line properties persist across calls and instances until EndDraw resets width,
 * caps and dash style.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Space3D
{
    public class GdiGraphics3D : Graphics3D
    {
        // konstruktorit

        public GdiGraphics3D() { }

        /// <summary>
        /// Stores the surface directly rather than through the Graphics property, so the
        /// quality-based smoothing mode is not applied here. It is applied only when the property
        /// is later assigned a different object.
        /// </summary>
        public GdiGraphics3D(Graphics graphics, Viewer3D viewer) : base(viewer)
        {
            if (graphics == null)
                throw new ArgumentNullException("graphics");

            this.graphics = graphics;
        }

        private Graphics graphics = null;

        public override System.Drawing.Graphics Graphics
        {
            get
            {
                return this.graphics;
            }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("Graphics");

                // Smoothing mode is reapplied only when the surface object changes. Assigning the
                // same instance again leaves its SmoothingMode untouched, so a later
                // GraphicsQuality change reaches the surface only through a new assignment.
                if (!object.ReferenceEquals(graphics, value))
                {
                    this.graphics = value;
                    this.graphics.SmoothingMode = Graphics3D.ToSmoothingMode(this.GraphicsQuality);
                }
            }
        }

        /// <summary>
        /// Cap and dash properties read and write the static pen directly. A value set on one
        /// instance is seen by every GdiGraphics3D and stays in force until EndDraw resets it, or,
        /// for caps, until a DrawStick call replaces them.
        /// </summary>
        public override LineCap LineEndCap
        {
            get { return pen.EndCap; }
            set { pen.EndCap = value; }
        }

        public override LineCap LineStartCap
        {
            get { return pen.StartCap; }
            set { pen.StartCap = value; }
        }

        public override DashStyle LineDashStyle
        {
            get { return pen.DashStyle; }
            set { pen.DashStyle = value; }
        }

        public override float[] LineDashPattern
        {
            get
            {
                return pen.DashPattern; ;
            }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("LineDashPattern");

                pen.DashPattern = value;
            }
        }         

        /// <summary>
        /// Shared by all instances. Each drawing method sets the colour, and the pen width where it
        /// strokes, immediately before use, so apart from caps and dash settings no call depends on
        /// what an earlier call left behind.
        /// </summary>
        private static Pen pen = new Pen(Color.SteelBlue);
        private static SolidBrush brush = new SolidBrush(Color.Blue);
        private static Font font = new Font("Arial", 10f, FontStyle.Bold);

        public override void BeginDraw()
        {
        }

        /// <summary>
        /// Restores the pen defaults that the drawing methods and line properties change. Width 1
        /// and round caps undo DrawStick's narrowing loop and its flat caps. The colour is left as
        /// is, since every draw call sets it.
        /// </summary>
        public override void EndDraw()
        {
            // palautetaan oletusasetukset

            pen.Width = 1f;
            pen.StartCap = LineCap.Round;
            pen.EndCap = LineCap.Round;
            pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;            
        }
        
        /// <summary>
        /// GDI+ needs no per-frame setup, so the rendering phase hooks are empty and drawing
        /// happens immediately in each draw call.
        /// </summary>
        public override void BeginRendering()
        {
        }

        public override void EndRendering()
        { }

        public override void ExecuteRendering()
        { }

        // piirtomenetelmät

        public override void FillCircle(Point3D center, Color color, int radius)
        {
            if (center == null)
                throw new ArgumentNullException("center");

            // Depth cueing uses the centre's ZDevice, so the whole disc gets one shade. A centre
            // at MinZDevice keeps the full colour, and one at MaxZDevice is drawn at half
            // brightness.
            brush.Color = this.DepthCueing ?
                GetDepthCueColor(
                    color,
                    CalcDepthCueFactor(center.ZDevice,
                        this.Viewer.MinZDevice, this.Viewer.MaxZDevice)) :
                color;
            
            // The bounding square starts at centre minus radius and has side 2*radius. For centre
            // (50,40) and radius 5 it spans x 45..55 and y 35..45.
            graphics.FillEllipse(
                brush,
                center.XDevice - radius, center.YDevice - radius,
                2 * radius, 2 * radius);
        }

        /// <summary>
        /// Fills a disc with a radial gradient whose bright spot sits at the projected reflex
        /// point, giving a lit-sphere look. The reflex colour is depth-cued by the reflex point's
        /// depth and the rim colour by the centre's depth. Neither point is null-checked.
        /// </summary>
        public override void FillCircle(
            Point3D center, Point3D reflex, Color color, Color reflexColor, int radius)
        {
            int cRectX = center.XDevice - radius;
            int cRectY = center.YDevice - radius;

            GraphicsPath path = new GraphicsPath();
            path.AddEllipse(cRectX, cRectY, 2 * radius, 2 * radius);

            // The gradient follows the ellipse path, so the surround colour lands on the circle's
            // edge and blends inward toward CenterPoint.
            PathGradientBrush pathBrush = new PathGradientBrush(path);

            pathBrush.CenterPoint =
                new PointF((float)reflex.XDevice, (float)reflex.YDevice);

            pathBrush.CenterColor = this.DepthCueing ?
                GetDepthCueColor(
                    reflexColor,
                    CalcDepthCueFactor(reflex.ZDevice,
                        this.Viewer.MinZDevice, this.Viewer.MaxZDevice)) :
                reflexColor;

            // A single surround colour is applied to every point on the path boundary.
            Color[] surrondColors = new Color[1] {
                this.DepthCueing ?
                    GetDepthCueColor(
                        color,
                        CalcDepthCueFactor(center.ZDevice,
                            this.Viewer.MinZDevice, this.Viewer.MaxZDevice)) :
                    color };

            pathBrush.SurroundColors = surrondColors;

            graphics.FillEllipse(pathBrush, cRectX, cRectY, 2 * radius, 2 * radius);

            // The gradient brush is created per call and disposed once the fill is done.
            pathBrush.Dispose();
        }        

        /// <summary>
        /// Converts each vertex to its device point and fills with the colour as given, with no
        /// depth cueing.
        /// </summary>
        public override void FillPolygon(Point3D[] points, Color color)
        { 
            if (points == null)
                throw new ArgumentNullException("points");

            Point[] gdiPoints = new Point[points.Length];
            for (int i = 0; i < points.Length; i++)
            {
                gdiPoints[i].X = points[i].XDevice;
                gdiPoints[i].Y = points[i].YDevice;
            }

            pen.Color = color;
            brush.Color = color;
            
            graphics.FillPolygon(brush, gdiPoints);
        }

        public override void DrawCircle(
            Point3D center, Color color, int radius, int lineWidth)
        {
            if (center == null)
                throw new ArgumentNullException("center");

            pen.Color = this.DepthCueing ?
                GetDepthCueColor(
                    color,
                    CalcDepthCueFactor(center.ZDevice,
                        this.Viewer.MinZDevice, this.Viewer.MaxZDevice)) :
                color;

            // Width is set on every call because DrawStick and the line methods leave the shared
            // pen at other widths.
            pen.Width = (float)lineWidth;
            
            graphics.DrawEllipse(
                pen,
                center.XDevice - radius, center.YDevice - radius,
                2 * radius, 2 * radius);
        }

        public override void DrawLine(
            Point3D pointA, Point3D pointB, Color color, int lineWidth)
        {
            if (pointA == null)
                throw new ArgumentNullException("pointA");

            if (pointB == null)
                throw new ArgumentNullException("pointB");

            pen.Width = (float)lineWidth;

            // One shade covers the whole segment, taken from the mean of both endpoint depths. For
            // ZDevice 2 and 4 in a viewer range 0..10, the factor is (10-3)/10 = 0.7.
            pen.Color = this.DepthCueing ?
                GetDepthCueColor(
                    color,
                    CalcDepthCueFactor(
                        (pointA.ZDevice + pointB.ZDevice) / 2.0,
                        this.Viewer.MinZDevice, this.Viewer.MaxZDevice)) :
                color;
                
            graphics.DrawLine(pen,
                pointA.XDevice, pointA.YDevice, pointB.XDevice, pointB.YDevice);
        }

        public override void DrawLine(
            Point3D pointA, Point3D pointB, Color colorA, Color colorB, int lineWidth)
        {
            if (pointA == null)
                throw new ArgumentNullException("pointA");

            if (pointB == null)
                throw new ArgumentNullException("pointB");

            int x0 = pointA.XDevice;
            int y0 = pointA.YDevice;
            int x1 = pointB.XDevice;
            int y1 = pointB.YDevice;

            // The midpoint uses integer division, truncating toward zero. For x0=0 and x1=5, xc=2,
            // so with odd lengths the first half is one pixel shorter.
            int xc = (x1 - x0) / 2 + x0;
            int yc = (y1 - y0) / 2 + y0;

            pen.Width = (float)lineWidth;

            pen.Color = this.DepthCueing ?
                GetDepthCueColor(
                    colorA,
                    CalcDepthCueFactor(
                        pointA.ZDevice,
                        this.Viewer.MinZDevice, this.Viewer.MaxZDevice)) :
                colorA;

            // Each half is shaded by its own endpoint's depth rather than the mean, so the halves
            // can differ in brightness as well as colour.
            graphics.DrawLine(pen, x0, y0, xc, yc);

            pen.Color = this.DepthCueing ?
                GetDepthCueColor(
                    colorB,
                    CalcDepthCueFactor(
                        pointB.ZDevice,
                        this.Viewer.MinZDevice, this.Viewer.MaxZDevice)) :
                colorB;

            graphics.DrawLine(pen, xc, yc, x1, y1);
        }        

        public override void DrawLine(
            Point3D pointA, Point3D pointB, Color colorA, Color colorB, Color colorAB, int lineWidth)
        {
            if (pointA == null)
                throw new ArgumentNullException("pointA");

            if (pointB == null)
                throw new ArgumentNullException("pointB");

            int x0 = pointA.XDevice;
            int y0 = pointA.YDevice;
            int x1 = pointB.XDevice;
            int y1 = pointB.YDevice;            

            // Quarter points are measured from each end toward the other. For x0=0 and x1=100 the
            // splits are xl0=25 and xl1=75, giving end pieces 0..25 and 75..100 and a middle piece
            // 25..75.
            int xl0 = x0 + (x1 - x0) / 4;
            int yl0 = y0 + (y1 - y0) / 4;
            int xl1 = x1 + (x0 - x1) / 4;
            int yl1 = y1 + (y0 - y1) / 4;
            
            bool pointsContinuous = true;

            if (pointsContinuous)
            {
                pen.Width = (float)lineWidth;

                pen.Color = this.DepthCueing ?
                    GetDepthCueColor(
                        colorA,
                        CalcDepthCueFactor(
                            pointA.ZDevice,
                            this.Viewer.MinZDevice, this.Viewer.MaxZDevice)) :
                    colorA;
                
                graphics.DrawLine(pen, x0, y0, xl0, yl0);

                pen.Color = this.DepthCueing ?
                    GetDepthCueColor(
                        colorB,
                        CalcDepthCueFactor(
                            pointB.ZDevice,
                            this.Viewer.MinZDevice, this.Viewer.MaxZDevice)) :
                    colorB;

                // The B piece is stroked from the B end inward, starting at (x1,y1).
                graphics.DrawLine(pen, x1, y1, xl1, yl1);                

                // The middle piece is shaded by the depth halfway between the two endpoints.
                double zCenter = pointA.ZDevice + (pointB.ZDevice - pointA.ZDevice) / 2.0;

                pen.Color = this.DepthCueing ?
                    GetDepthCueColor(
                        colorAB,
                        CalcDepthCueFactor(
                            zCenter,
                            this.Viewer.MinZDevice, this.Viewer.MaxZDevice)) :
                    colorAB;

                graphics.DrawLine(pen, xl0, yl0, xl1, yl1);                
            }
            else
            {                
                int xc = x0 + (x1 - x0) / 2;
                int yc = y0 + (y1 - y0) / 2;

                pen.Width = (float)lineWidth;

                pen.Color = this.DepthCueing ?
                    GetDepthCueColor(
                        colorAB,
                        CalcDepthCueFactor(
                            pointA.ZDevice,
                            this.Viewer.MinZDevice, this.Viewer.MaxZDevice)) :
                    colorAB;

                graphics.DrawLine(pen, x0, y0, xl0, yl0);

                pen.Color = this.DepthCueing ?
                    GetDepthCueColor(
                        colorAB,
                        CalcDepthCueFactor(
                            pointB.ZDevice,
                            this.Viewer.MinZDevice, this.Viewer.MaxZDevice)) :
                    colorAB;

                graphics.DrawLine(pen, x1, y1, xl1, yl1);                

                pen.Color = this.DepthCueing ?
                    GetDepthCueColor(
                        colorA,
                        CalcDepthCueFactor(
                            pointA.ZDevice,
                            this.Viewer.MinZDevice, this.Viewer.MaxZDevice)) :
                    colorA;

                graphics.DrawLine(pen, xl0, yl0, xc, yc);

                pen.Color = this.DepthCueing ?
                    GetDepthCueColor(
                        colorB,
                        CalcDepthCueFactor(
                            pointB.ZDevice,
                            this.Viewer.MinZDevice, this.Viewer.MaxZDevice)) :
                    colorB;

                graphics.DrawLine(pen, xl1, yl1, xc, yc);
            }
        }

        public override void DrawPolygon(Point3D[] points, Color color, int lineWidth)
        {
            if (points == null)
                throw new ArgumentNullException("points");

            Point[] gdiPoints = new Point[points.Length];
            for (int i = 0; i < points.Length; i++)
            {
                gdiPoints[i].X = points[i].XDevice;
                gdiPoints[i].Y = points[i].YDevice;
            }

            // The outline uses the colour as given, without depth cueing.
            pen.Color = color;
            pen.Width = (float)lineWidth;

            graphics.DrawPolygon(pen, gdiPoints);
        }

        /// <summary>
        /// Draws a shaded rod as stacked semi-transparent strokes along the same line. Each stroke
        /// is narrower and lighter than the one before, so the centre of the stick looks raised.
        /// </summary>
        public override void DrawStick(
            Point3D pointA, Point3D pointB, Color color, int stickWidth)
        {
            if (pointA == null)
                throw new ArgumentNullException("pointA");

            if (pointB == null)
                throw new ArgumentNullException("pointB");

            int x0 = pointA.XDevice;
            int y0 = pointA.YDevice;            
            int x1 = pointB.XDevice;
            int y1 = pointB.YDevice;
            
            // Width is forced odd and at least 3 so it splits into whole 2-pixel bands. For
            // example, 6 becomes 7, while 1, 0 and negative values all become 3.
            int nominalStickWidth =  (stickWidth % 2 > 0) ? stickWidth : stickWidth + 1;
            if (nominalStickWidth < 3)
                nominalStickWidth = 3;

            pen.Width = (float)nominalStickWidth;

            // Each stroke is 2 pixels narrower than the last, so width 7 gives 3 strokes at widths
            // 7, 5 and 3. Because strokes is at least 1, strokeNorm stays finite.
            int strokes = (nominalStickWidth - 1) / 2;
            double strokeNorm = 0.5 / strokes;

            // One depth factor for the whole stick comes from the mean endpoint depth. It is
            // computed once and applied after each stroke's shading.
            double factor = this.DepthCueing ?
                CalcDepthCueFactor(
                    (pointA.ZDevice + pointB.ZDevice) / 2.0,
                    this.Viewer.MinZDevice, this.Viewer.MaxZDevice) :
                    0.0;

            // Half alpha lets each stroke blend with the wider ones beneath it.
            int a = 128;

            Color baseColor = Color.FromArgb(a, color.R, color.G, color.B);

            for (int i = 0; i < strokes; i++)
            {
                // Shading starts at 0.3 and rises by 0.5/strokes. For 3 strokes it is 0.3, 0.467
                // and 0.633, so the outer band is darker than the base colour and the inner
                // strokes lighter.
                double shadingFactor = 0.3 + i * strokeNorm;

                Color realizedColor = GetDrawStickColor(baseColor, shadingFactor);

                if (this.DepthCueing)
                    realizedColor = GetDepthCueColor(realizedColor, factor);

                // Round caps are set here and remain on the shared pen after the call.
                pen.StartCap = LineCap.Round;
                pen.EndCap = LineCap.Round;

                pen.Color = realizedColor;

                graphics.DrawLine(
                    pen,
                    x0, y0, x1, y1);
                
                // After the loop, pen.Width is left 2 below the last stroke, which is 1 for a
                // width-7 stick, until the next call sets it.
                pen.Width -= 2.0f;
            }
        }

        /// <summary>
        /// Uses the same layered-stroke shading as the single-colour stick, but each layer is split
        /// at the midpoint. The A half is depth-cued by A's depth and the B half by B's.
        /// </summary>
        public override void DrawStick(
            Point3D pointA, Point3D pointB, Color colorA, Color colorB, int stickWidth)
        {
            if (pointA == null)
                throw new ArgumentNullException("pointA");

            if (pointB == null)
                throw new ArgumentNullException("pointB");

            int x0 = pointA.XDevice;
            int y0 = pointA.YDevice;
            int x1 = pointB.XDevice;
            int y1 = pointB.YDevice;
            int xc = (x1 - x0) / 2 + x0;
            int yc = (y1 - y0) / 2 + y0;

            int nominalStickWidth = (stickWidth % 2 > 0) ? stickWidth : stickWidth + 1;
            if (nominalStickWidth < 3)
                nominalStickWidth = 3;

            pen.Width = (float)nominalStickWidth;

            int strokes = (nominalStickWidth - 1) / 2;            
            double strokeNorm = 0.5 / strokes;
            
            double factorA = this.DepthCueing ?
                CalcDepthCueFactor(
                    pointA.ZDevice,
                    this.Viewer.MinZDevice, this.Viewer.MaxZDevice) :
                    0.0;

            double factorB = this.DepthCueing ?
                CalcDepthCueFactor(
                    pointB.ZDevice,
                    this.Viewer.MinZDevice, this.Viewer.MaxZDevice) :
                    0.0;

            int a = 128;

            Color baseColorA = Color.FromArgb(a, colorA.R, colorA.G, colorA.B);
            Color baseColorB = Color.FromArgb(a, colorB.R, colorB.G, colorB.B);

            for (int i = 0; i < strokes; i++)
            {
                double shadingFactor = 0.3 + i * strokeNorm;

                Color cA = GetDrawStickColor(baseColorA, shadingFactor);
                Color cB = GetDrawStickColor(baseColorB, shadingFactor);

                if (this.DepthCueing)
                {
                    cA = GetDepthCueColor(cA, factorA);
                    cB = GetDepthCueColor(cB, factorB);
                }
                
                // The halves meet with flat caps at the midpoint and keep round caps only at the
                // outer ends, so the joint shows no overlapping bulge. The pen is left with a flat
                // start cap and a round end cap.
                pen.StartCap = LineCap.Round;
                pen.EndCap = LineCap.Flat;

                pen.Color = cA;
                graphics.DrawLine(pen, x0, y0, xc, yc);

                pen.StartCap = LineCap.Flat;
                pen.EndCap = LineCap.Round;
                
                pen.Color = cB;
                graphics.DrawLine(pen, xc, yc, x1, y1);

                pen.Width -= 2.0f;
            }
        }

        public override void DrawText(Point3D point, Color color, string text)
        {
            if (point == null)
                throw new ArgumentNullException("point");

            brush.Color = this.DepthCueing ?
                GetDepthCueColor(
                    color,
                    CalcDepthCueFactor(point.ZDevice,
                        this.Viewer.MinZDevice, this.Viewer.MaxZDevice)) :
                color;

            // The text's top-left corner is placed at the projected point, using the shared bold
            // 10-point font.
            graphics.DrawString(text, font, brush,
                (float)point.XDevice, (float)point.YDevice);
        }

        public override void DrawText(Point3D pointA, Point3D pointB, Color color, string text)
        {
            if (pointA == null)
                throw new ArgumentNullException("pointA");

            if (pointB == null)
                throw new ArgumentNullException("pointB");

            brush.Color = this.DepthCueing ?
                GetDepthCueColor(
                    color,
                    CalcDepthCueFactor(
                        (pointA.ZDevice + pointB.ZDevice) / 2.0,
                        this.Viewer.MinZDevice, this.Viewer.MaxZDevice)) :
                color;

            // The label sits beside the segment midpoint, shifted right by half the font size and
            // up by the full size. With a 10-point font and midpoint (100,60), the string starts
            // at (105,50).
            int xc = (pointB.XDevice - pointA.XDevice) / 2 + pointA.XDevice;
            int yc = (pointB.YDevice - pointA.YDevice) / 2 + pointA.YDevice;
            int fz = (int)font.SizeInPoints;
            int fzSlash2 = fz / 2;

            graphics.DrawString(text, font, brush,
                (float)(xc + fzSlash2), (float)(yc - fz));
        }

        /// <summary>
        /// Selection marks reuse the plain fill and line routines, so they get the same depth
        /// cueing as ordinary geometry.
        /// </summary>
        public override void DrawSelection(Point3D point, Color color, int radius)
        {
            if (point == null)
                throw new ArgumentNullException("point");

            FillCircle(point, color, radius);
        }

        public override void DrawSelection(
            Point3D pointA, Point3D pointB, Color color, int lineWidth)
        {
            if (pointA == null)
                throw new ArgumentNullException("pointA");

            if (pointB == null)
                throw new ArgumentNullException("pointB");

            DrawLine(pointA, pointB, color, lineWidth);
        }
    }
}

/*
 * Projects 2D world coordinates onto a pixel surface and hosts that projection in WinForms panels.
 * Viewer2D keeps a camera offset (xV, yV) and a distance zV. DoProjection shifts a point by the
 * offset, divides it by zV, then scales the visible world span onto the device size, which
 * SetProjectionDeviceSize must set first. ObjectViewer2D owns one Viewer2D, resizes its projection
 * with the client area, and turns key and wheel input from its parent into camera moves, each
 * followed by a repaint. FunctionViewer2D draws a grid and axes through the same projection in its
 * Render override.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace Mathematics
{
    public class Viewer2D
    {
        /// <summary>
        /// Camera state. xV and yV are added to every point, and zV divides the coordinates, so a
        /// larger zV shows more of the world.
        /// </summary>
        double xV = 0;
        double yV = 0;
        double zV = 2;

        /// <summary>
        /// The world span visible across the device at zV = 1. The halves map world distance onto
        /// half the device size.
        /// </summary>
        double px = 0;
        double py = 0;

        double pxHalf = 0;
        double pyHalf = 0;

        /// <summary>
        /// The device size in pixels, and its halves, which give the pixel centre of the
        /// projection.
        /// </summary>
        double cx = 0;
        double cy = 0;

        double cxHalf = 0;
        double cyHalf = 0;

        /// <summary>
        /// The number of world units spanned by the shorter device side at zV = 1.
        /// </summary>
        double maxVisibleViewRange = 12;

        public enum Direction
        {
            Right,
            Left,
            Forward,
            Backward,
            Up,
            Down
        }

        public Viewer2D() { }

        public void Move(Direction direction, double delta)
        {
            switch(direction)
            {
                case Direction.Right: xV += delta; break;
                case Direction.Left: xV -= delta; break;
                case Direction.Forward: zV -= delta; break;
                case Direction.Backward: zV += delta; break;
                case Direction.Up: yV += delta; break;
                case Direction.Down: yV -= delta; break;
            }

            // The clamp keeps the divisor used by DoProjection at 0.5 or more. At zero the
            // division would fail, and below zero the image would mirror.
            if (zV < 0.5) zV = 0.5;
        }

        public void Rotate(Direction direction, double delta)
        {
        }

        /// <summary>
        /// SetProjectionDeviceSize must run first, because pxHalf and pyHalf start at 0. Example:
        /// an 800×600 device gives pxHalf = 8 and pyHalf = 6. The point (4, 3) with no offset and
        /// zV = 2 becomes (2, 1.5), then xDevice = 400 + 2/8·400 = 500 and yDevice = 300 −
        /// 1.5/6·300 = 225.
        /// </summary>
        public void DoProjection(double x, double y, ref int xDevice, ref int yDevice)
        {
            //move
            x += xV;
            y += yV;

            //compress (in the z-direction)
            x /= zV;
            y /= zV;

            //convert to device coordinates
            xDevice = (int)(cxHalf + x/pxHalf*cxHalf);
            // The subtraction flips the axis, because device y grows downward while world y grows
            // upward.
            yDevice = (int)(cyHalf - y/pyHalf*cyHalf);
        }

        /// <summary>
        /// The shorter side always spans maxVisibleViewRange world units and the longer side is
        /// stretched by the aspect ratio. One world unit therefore covers the same number of pixels
        /// on both axes: 12/600 per pixel either way for 800×600.
        /// </summary>
        public void SetProjectionDeviceSize(int dxDevice, int dyDevice)
        {
            if (dxDevice <= 0) throw new ArgumentOutOfRangeException("dxDevice", "The width of the virtual device must satisfy condition: dx > 0");
            if (dyDevice <= 0) throw new ArgumentOutOfRangeException("dyDevice", "The height of the virtual device must satisfy condition: dy > 0");

            cx = dxDevice;
            cy = dyDevice;

            cxHalf = cx/2;
            cyHalf = cy/2;

            if (cx >= cy)
            {
                px = maxVisibleViewRange*(cx/cy);
                py = maxVisibleViewRange;
            }
            else
            {
                px = maxVisibleViewRange;
                py = maxVisibleViewRange*(cy/cx);
            }

            pxHalf = px/2;
            pyHalf = py/2;
        }
    }

    /// <summary>
    /// Owns one Viewer2D. Double buffering keeps repaints from flickering.
    /// </summary>
    public class ObjectViewer2D : Panel
    {
        Viewer2D viewer = new Viewer2D();
        /// <summary>
        /// π/20 (9°) is the step passed to RotateViewer on Control+key. 0.25 world units is the
        /// step for each move key or wheel event.
        /// </summary>
        double rotationDelta = Math.PI / 20;
        double translationDelta = 0.25;

        bool useBackColorGradient = true;

        public ObjectViewer2D()
        {
            this.DoubleBuffered = true;
        }

        [System.ComponentModel.Description("Indicates whether to use a color gradient for background painting.")]
        [System.ComponentModel.Category("Appearance")]
        public bool UseBackColorGradient
        {
            set
            {
                // Repaints only when the value actually changes.
                if (useBackColorGradient != value)
                {
                    useBackColorGradient = value;
                    Refresh();
                }
            }
            get
            {
                return useBackColorGradient;
            }
        }

        /// <summary>
        /// Hidden from the designer's property grid, but protected so that subclasses can project
        /// their drawing through the same camera.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        protected Viewer2D Viewer
        {
            get
            {
                return viewer;
            }
        }

        public void MoveViewer(Viewer2D.Direction direction, double delta)
        {
            viewer.Move(direction, delta);
        }

        public void RotateViewer(Viewer2D.Direction direction, double delta)
        {
            viewer.Rotate(direction, delta);
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();

            // Key and wheel handlers are attached to the parent control, so input reaches the
            // viewer through its container. Without a parent at creation, no input is wired up.
            if (Parent != null)
            {
                Parent.KeyDown += new KeyEventHandler(ObjectViewer2D_KeyDown);
                Parent.MouseWheel += new MouseEventHandler(ObjectViewer2D_MouseWheel);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (e == null) throw new ArgumentNullException("e");

            base.OnPaint(e);

            // base.OnPaint raises the Paint event first, so Render draws over whatever its
            // handlers paint.
            Render(e.Graphics);
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            if (e == null) throw new ArgumentNullException("e");

            // An empty client rectangle falls back to the base painting, because a
            // LinearGradientBrush cannot be built from a zero-size rectangle.
            if (useBackColorGradient && !ClientRectangle.IsEmpty)
            {
                //paint background by color gradient
                var lgb = new LinearGradientBrush(ClientRectangle, Color.White, Color.LightBlue, LinearGradientMode.Vertical);
                e.Graphics.FillRectangle(lgb, ClientRectangle);
                lgb.Dispose();
            }
            else
            {
                base.OnPaintBackground(e);
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            // Keeps the projection in step with the client size before the repaint. A zero width
            // or height, as when the form is minimized, keeps the previous projection.
            if (ClientRectangle.Width > 0 && ClientRectangle.Height > 0) ReCalcViewerParams();

            Invalidate();
        }

        protected virtual void Render(Graphics graphics)
        {
            if (graphics == null) throw new ArgumentNullException(nameof(graphics));

            // Overrides call this base first, so antialiasing is already on before they draw.
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
        }

        void ReCalcViewerParams()
        {
            viewer.SetProjectionDeviceSize(ClientRectangle.Width, ClientRectangle.Height);
        }

        void ObjectViewer2D_KeyDown(object sender, KeyEventArgs e)
        {
            bool keyHandled = true;
            // Right is only a placeholder. Any key outside the switch clears keyHandled, so the
            // placeholder is never used.
            Viewer2D.Direction direction = Viewer2D.Direction.Right;
            switch (e.KeyCode)
            {
                // Arrow keys pan the camera. PageUp moves Forward (zV falls, zoom in) and PageDown
                // moves Backward (zoom out).
                case Keys.Right: direction = Viewer2D.Direction.Right; break;
                case Keys.Left: direction = Viewer2D.Direction.Left; break;
                case Keys.Up: direction = Viewer2D.Direction.Up; break;
                case Keys.Down: direction = Viewer2D.Direction.Down; break;
                case Keys.PageUp: direction = Viewer2D.Direction.Forward; break;
                case Keys.PageDown: direction = Viewer2D.Direction.Backward; break;
                default:
                    keyHandled = false; break;
            }

            if (keyHandled)
            {
                // The comparison is exact equality, so Control alone rotates, while Control+Shift
                // or any other combination falls through to a move.
                if (e.Modifiers == Keys.Control) RotateViewer(direction, rotationDelta);
                else MoveViewer(direction, translationDelta);

                Refresh();
            }
            
        }

        void ObjectViewer2D_MouseWheel(object sender, MouseEventArgs e)
        {
            // A positive Delta (wheel up) moves Backward and zooms out; zero or negative zooms in.
            // Each event moves one translationDelta, whatever the size of Delta.
            var direction = e.Delta > 0 ? Viewer2D.Direction.Backward : Viewer2D.Direction.Forward;

            MoveViewer(direction, translationDelta);

            Refresh();
        }
    }

    public class FunctionViewer2D : ObjectViewer2D
    {
        /// <summary>
        /// Add refuses null and any function already present by Equals.
        /// </summary>
        List<IFunction> functions = new List<IFunction>(10);

        /// <summary>
        /// The grid and axes span −10 to +10 world units on both axes.
        /// </summary>
        double lengthOfAxes = 10;

        string labelXAxis = "x";
        string labelYAxis = "y";

        public FunctionViewer2D() { }
      
        public string LabelXAxis
        {
            get
            {
                return labelXAxis;
            }
            set
            {
                labelXAxis = value;
            }
        }

        public string LabelYAxis
        {
            get
            {
                return labelYAxis;
            }
            set
            {
                labelYAxis = value;
            }
        }

        public void Add(IFunction function)
        {
            if (function == null) throw new ArgumentNullException("function");
            if (functions.Contains(function)) throw new ArgumentException("This function has already been added to the function viewer", "function");

            functions.Add(function);
        }

        protected override void Render(Graphics graphics)
        {
            base.Render(graphics);

            // The grid is drawn first, so the axes are painted over the grid lines.
            RenderCoordinateGrid(graphics);
            RenderCoordinateCross(graphics);
        }

        void RenderCoordinateCross(Graphics graphics)
        {
            var pen = new Pen(Color.DarkGray, 3);
            // Each axis is drawn from −lengthOfAxes to +lengthOfAxes, so the arrow cap marks the
            // positive end.
            pen.EndCap = LineCap.ArrowAnchor;
            var brush = Brushes.DarkGray;
            var font = new Font("Arial", 10);

            int xDevice1 = 0;
            int xDevice2 = 0;
            int yDevice1 = 0;
            int yDevice2 = 0;

            Viewer.DoProjection(-lengthOfAxes, 0, ref xDevice1, ref yDevice1);
            Viewer.DoProjection(lengthOfAxes, 0, ref xDevice2, ref yDevice2);
            graphics.DrawLine(pen, xDevice1, yDevice1, xDevice2, yDevice2);
            // The label is drawn at the arrow tip's device point. A null or whitespace-only label
            // is skipped.
            if (!string.IsNullOrWhiteSpace(labelXAxis))graphics.DrawString(labelXAxis, font, brush, xDevice2, yDevice2);

            Viewer.DoProjection(0, -lengthOfAxes, ref xDevice1, ref yDevice1);
            Viewer.DoProjection(0, lengthOfAxes, ref xDevice2, ref yDevice2);
            graphics.DrawLine(pen, xDevice1, yDevice1, xDevice2, yDevice2);
            // The y label is raised by 1.5 times the font's point size, used here as pixels, so it
            // sits above the arrow tip instead of on it.
            if (!string.IsNullOrWhiteSpace(labelYAxis)) graphics.DrawString(labelYAxis, font, brush, xDevice2, yDevice2-(int)(1.5*font.SizeInPoints));

            // Only the pen and font created here are disposed. Brushes.DarkGray is a shared
            // instance.
            pen.Dispose();
            font.Dispose();
        }

        void RenderCoordinateGrid(Graphics graphics)
        {
            // Pens.DarkGray is a shared instance, so it is not disposed.
            var pen = Pens.DarkGray;
            int xDevice1 = 0;
            int xDevice2 = 0;
            int yDevice1 = 0;
            int yDevice2 = 0;

            // x runs from −10 to 10 inclusive in steps of 1, which gives 21 vertical lines. The
            // steps are whole numbers, so the double loop hits the upper bound exactly.
            for(double x = -lengthOfAxes; x <= lengthOfAxes; x++)
            {
                Viewer.DoProjection(x, -lengthOfAxes, ref xDevice1, ref yDevice1);
                Viewer.DoProjection(x, lengthOfAxes, ref xDevice2, ref yDevice2);
                graphics.DrawLine(pen, xDevice1, yDevice1, xDevice2, yDevice2);
            }

            // The same stepping gives 21 horizontal lines for y.
            for(double y = -lengthOfAxes; y <= lengthOfAxes; y++)
            {
                Viewer.DoProjection(-lengthOfAxes, y, ref xDevice1, ref yDevice1);
                Viewer.DoProjection(lengthOfAxes, y, ref xDevice2, ref yDevice2);
                graphics.DrawLine(pen, xDevice1, yDevice1, xDevice2, yDevice2);
            }
        }
    }
}

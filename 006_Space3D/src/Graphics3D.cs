/*
 * Defines the drawing contract that renderers implement and holds the settings and colour
 * arithmetic they share. It keeps the viewer, whose MinZDevice and MaxZDevice bound the depth
 * range. It also keeps a GraphicsQuality setting that subclasses map to a GDI+ SmoothingMode,
 * defaulting to High, and a DepthCueing flag defaulting to true. Static helpers turn a device
 * depth into a 0..1 factor and shade colours by depth, lighting or stick band. Implementations
 * pass CalcDepthCueFactor's result to GetDepthCueColor for each primitive.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Space3D
{
    public abstract class Graphics3D
    {
        // konstruktori

        protected Graphics3D() { }
        
        /// <summary>
        /// Null until set by the constructor or the Viewer property. Subclass draw calls read its
        /// depth range, so a viewer must be set before drawing.
        /// </summary>
        private Viewer3D viewer = null;

        protected Graphics3D(Viewer3D viewer)
        {
            if (viewer == null)
                throw new ArgumentNullException("viewer");

            this.viewer = viewer;
        }

        // 3D-viewer

        public Viewer3D Viewer
        {
            get
            {
                return this.viewer;
            }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("Viewer");

                if (!object.ReferenceEquals(value, viewer))
                    this.viewer = value;
            }
        }

        // graafisen esityksen laatu

        private GraphicsQuality graphicsQuality = GraphicsQuality.High;

        public GraphicsQuality GraphicsQuality
        {
            get { return this.graphicsQuality; }
            set
            {
                // Only the stored value changes here. The GDI subclass copies it into the
                // surface's SmoothingMode when its Graphics property receives a new object.
                if (value != graphicsQuality)
                    graphicsQuality = value;
            }
        }

        // dekoratiivinen viitteisyyden indusoinnin apufunktio
        
        protected static double CalcDepthCueFactor(
            double zDevice,
            double minZDevice, double maxZDevice)
        {
            // Maps depth linearly onto 0..1, with minZDevice at 1 and maxZDevice at 0: for range
            // 0..10 and z 3 the result is 0.7. A zero-width range returns 1, so everything keeps
            // full colour. A z outside the range yields values outside 0..1, which
            // GetDepthCueColor clamps.
            double distance = maxZDevice - minZDevice;
            // A reversed range is checked only by this debug assertion.
            Debug.Assert(
                distance >= 0.0,
                "Calculation error: Graphics3D.CalcDepthCueFactor");

            return distance > 0.0 ?
                (maxZDevice - zDevice) / distance :
                1.0;
        }

        // syvyyssävytys

        private bool depthCueing = true;

        public bool DepthCueing
        {
            get { return this.depthCueing; }
            set { this.depthCueing = value; }
        }

        // apufunktio syvyyssävytykseen
        
        protected static Color GetDepthCueColor(
            Color baseColor, double factor)
        {
            // Clamps the factor, then blends between half the base intensity at factor 0 and the
            // full base colour at factor 1, keeping alpha. For R=200 and factor 0.5: R0=100,
            // mR=100, so R=150.
            if (factor < 0.0)
                factor = 0.0;

            if (factor > 1.0)
                factor = 1.0;

            if (factor < 1.0f)
            {
                int R0 = (int)(0.5f * baseColor.R);
                int G0 = (int)(0.5f * baseColor.G);
                int B0 = (int)(0.5f * baseColor.B);
                // Subtracting R0 rather than halving again keeps odd channels exact. R=201 gives
                // R0=100 and mR=101, so factor 1 restores 201.
                int mR = baseColor.R - R0;
                int mG = baseColor.G - G0;
                int mB = baseColor.B - B0;

                int R = R0 + (int)(factor * mR);
                int G = G0 + (int)(factor * mG);
                int B = B0 + (int)(factor * mB);

                Debug.Assert(
                    R <= baseColor.R && G <= baseColor.G && B <= baseColor.B,
                    "Calculation error: Graphics3D.GetDepthCueColor");

                return Color.FromArgb(baseColor.A, R, G, B);
            }
            else
                return baseColor;
        }        
        
        // valaistussuodatin (light filter)

        public static Color GetFlatShadedColor(
            Color baseColor, float darkening, float brightening, double lightIntensitiy)
        {
            // Each channel is interpolated between the darkened value c*(1-darkening) and the
            // brightened value c*(1+brightening), capped at 255. For R=200 with darkening 0.5,
            // brightening 0.5 and intensity 0.5: Rmin=100, Rmax=255, so R=177. Out-of-range
            // arguments throw rather than being clamped.
            if (darkening < 0.0f || darkening > 1.0f)
                throw new ArgumentOutOfRangeException("darkening");

            if (brightening < 0.0f || brightening > 1.0f)
                throw new ArgumentOutOfRangeException(" brightening");

            if (lightIntensitiy < 0.0 || lightIntensitiy > 1.0)
                throw new ArgumentOutOfRangeException("lightIntensitiy");

            float scaleA = 1.0f - darkening;
            float scaleB = 1.0f + brightening;

            float Rmin = scaleA * (float)baseColor.R;
            float Gmin = scaleA * (float)baseColor.G;
            float Bmin = scaleA * (float)baseColor.B;

            if (Rmin < 0f) Rmin = 0f;
            if (Gmin < 0f) Gmin = 0f;
            if (Bmin < 0f) Bmin = 0f;

            float Rmax = scaleB * (float)baseColor.R;
            float Gmax = scaleB * (float)baseColor.G;
            float Bmax = scaleB * (float)baseColor.B;

            if (Rmax > 255f) Rmax = 255f;
            if (Gmax > 255f) Gmax = 255f;
            if (Bmax > 255f) Bmax = 255f;

            int R = (int)(Rmin + (float)lightIntensitiy * (Rmax - Rmin));
            int G = (int)(Gmin + (float)lightIntensitiy * (Gmax - Gmin));
            int B = (int)(Bmin + (float)lightIntensitiy * (Bmax - Bmin));

            return Color.FromArgb(baseColor.A, R, G, B);
        }
        
        // muita apufunktioita

        protected static Color GetLightedColor(Color baseColor, double lightingFactor)
        {
            // Moves each channel toward 255 by the given fraction of its remaining headroom. For
            // R=200 and factor 0.5, (int)(55*0.5)=27 is added, giving 227. The range is checked
            // only by a debug assertion.
            Debug.Assert(
                lightingFactor >= 0.0 && lightingFactor <= 1.0,
                "Lighting factor is out of range: Graphics3D.GetLightedColor");

            if (lightingFactor > 0.0)
            {
                int R = 255 - baseColor.R;
                int G = 255 - baseColor.G;
                int B = 255 - baseColor.B;

                int difR = (int)(R * lightingFactor);
                int difG = (int)(G * lightingFactor);
                int difB = (int)(B * lightingFactor);

                return Color.FromArgb(
                    baseColor.A,
                    baseColor.R + difR, baseColor.G + difG, baseColor.B + difB);
            }
            else
                return baseColor;
        }

        protected static Color GetDrawStickColor(Color baseColor, double shadingFactor)
        {
            // Maps shadingFactor onto -1..1 around 0.5, the neutral value that returns the base
            // colour. Below 0.5 each channel falls toward half its value; above it, each rises
            // toward 255. For R=200, 0.3 gives factor -0.4 and (int)(100*-0.4)=-40, so 160. For
            // 0.633, about 0.267 of the 55 headroom adds 14, so 214.
            Debug.Assert(
                shadingFactor >= 0.0 && shadingFactor <= 1.0,
                "Shading factor is out of range: Graphics3D.GetShade");

            if (shadingFactor != 0.5)
            {
                int minR = baseColor.R - (int)(0.5 * baseColor.R);
                int minG = baseColor.G - (int)(0.5 * baseColor.G);
                int minB = baseColor.B - (int)(0.5 * baseColor.B);
                int maxR = 255 - baseColor.R;
                int maxG = 255 - baseColor.G;
                int maxB = 255 - baseColor.B;

                double factor = -1.0 + 2 * shadingFactor;
                int difR = factor < 0.0 ? (int)(minR * factor) : (int)(maxR * factor);
                int difG = factor < 0.0 ? (int)(minG * factor) : (int)(maxG * factor);
                int difB = factor < 0.0 ? (int)(minB * factor) : (int)(maxB * factor);
                
                return Color.FromArgb(
                    baseColor.A,
                    baseColor.R + difR, baseColor.G + difG, baseColor.B + difB);
            }
            else
                return baseColor;
        }

        // koodin siirrettävyyttä tukevia

        protected static GraphicsQuality ToGraphicsQuality(
                                         SmoothingMode smoothingMode)
        {
            // Anti-aliasing modes count as high quality; every other mode, including Invalid and
            // None, maps to low.
            switch (smoothingMode)
            {
                case SmoothingMode.HighQuality:
                case SmoothingMode.AntiAlias:
                    return GraphicsQuality.High;

                case SmoothingMode.Default:
                case SmoothingMode.HighSpeed:
                    return GraphicsQuality.Low;

                default:
                    return GraphicsQuality.Low;
            }
        }
        
        protected static SmoothingMode ToSmoothingMode(GraphicsQuality graphicsQuality)
        {
            // Low and High map to the speed and quality modes; any other value falls back to
            // Default.
            switch (graphicsQuality)
            {
                case GraphicsQuality.Low:
                    return SmoothingMode.HighSpeed;

                case GraphicsQuality.High:
                    return SmoothingMode.HighQuality;

                default:
                    return SmoothingMode.Default;
            }
        }

        // rajapinta grafiikkavarastoihin

        public abstract LineCap LineEndCap { get; set; }
        public abstract LineCap LineStartCap { get; set; }
        public abstract DashStyle LineDashStyle { get; set; }

        public abstract float[] LineDashPattern { get; set; }

        // GDI+

        public abstract Graphics Graphics { get; set; }

        // rajapinta piirtämiselle

        public abstract void BeginDraw();
        /// <summary>
        /// In the GDI implementation, EndDraw resets the shared pen's width, caps and dash style,
        /// so it closes each batch of draw calls.
        /// </summary>
        public abstract void EndDraw();

        // erilliset vaiheet renderöinnille:
        // laskenta, partitiointi, itse renderöinti

        public abstract void BeginRendering();
        public abstract void EndRendering();
        public abstract void ExecuteRendering();

        // piirtomenetelmät

        public abstract void FillCircle(
            Point3D center, Color color, int radius);

        public abstract void FillCircle(
            Point3D center, Point3D reflex, Color color, Color reflexColor, int radius);

        public abstract void FillPolygon(Point3D[] points, Color color);

        public abstract void DrawCircle(
            Point3D center, Color color, int radius, int lineWidth);

        public abstract void DrawLine(
            Point3D pointA, Point3D pointB, Color color, int lineWidth);

        public abstract void DrawLine(
            Point3D pointA, Point3D pointB, Color colorA, Color colorB, int lineWidth);

        public abstract void DrawLine(
            Point3D pointA, Point3D pointB, Color colorA, Color colorB, Color colorAB, int lineWidth);

        public abstract void DrawPolygon(
            Point3D[] points, Color color, int lineWidth);

        public abstract void DrawStick(
            Point3D pointA, Point3D pointB, Color color, int stickWidth);

        public abstract void DrawStick(
            Point3D pointA, Point3D pointB, Color colorA, Color colorB, int stickWidth);

        public abstract void DrawText(Point3D point, Color color, string text);
        public abstract void DrawText(Point3D pointA, Point3D pointB, Color color, string text);

        public abstract void DrawSelection(
           Point3D point, Color color, int radius);

        public abstract void DrawSelection(
            Point3D pointA, Point3D pointB, Color color, int lineWidth);
    }
}

/*
 * A double-buffered panel that draws a 3D scene through a Graphics3D renderer, seen through a
 * Viewer3D camera. It can also draw a coordinate-axis shape and a vertical navy-to-black
 * background gradient. Mouse events go to the current MouseTool, a RotationTool by default. Arrow
 * and page keys rotate the camera, or move it while Control is held. Each paint sets up the
 * renderer and lets subclasses prepare and then render their shapes through the virtual
 * PrepareRendering and Render hooks; setters and input handlers call Refresh so that changes show
 * at once.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using Mathematics;
using Base;

namespace Space3D
{
	public class VirtualViewer3D: Panel
	{
		// default 3D viewer delta variations
		private const double defaultAxisLength=5.0;

		// declarations
        private Viewer3D viewer=new Viewer3D();
		/// <summary>
		/// Camera step sizes are a quarter degree, in radians, per rotation unit and 0.025 per
		/// translation unit; the tools and the key handler multiply them by pixel counts or fixed
		/// factors.
		/// </summary>
		private double viewerRotationDelta=MathExt.ToRadians(0.25);
		private double viewerTranslationDelta=0.025;
		private double objectRotationDelta=MathExt.ToRadians(0.25);
		private double objectTranslationDelta=0.01;
		private CoordinateSystemShape3D coordinateSystem=new CoordinateSystemShape3D();
		private bool showCoordinateSystem=false;
		private LinearGradientBrush backColorGradientBrush=null;
		private bool useBackColorGradient=true;
		private MouseTool mouseTool=null;
		/// <summary>
		/// A z-buffered renderer is the default; subclasses can replace it through SetGraphics3D.
		/// </summary>
		private Graphics3D graphics3D=new ZBufferedGdiGraphics3D();
		private bool depthCueing=true;


		/// <summary>
		/// The handlers are wired once here; the default tool gets no cursor, so the panel keeps
		/// its own cursor.
		/// </summary>
		public VirtualViewer3D()
		{
			// event handling
			MouseUp+=new MouseEventHandler(VirtualViewer3D_MouseUp);
			MouseDown+=new MouseEventHandler(VirtualViewer3D_MouseDown);
			MouseMove+=new MouseEventHandler(VirtualViewer3D_MouseMove);
			MouseWheel+=new MouseEventHandler(VirtualViewer3D_MouseWheel);
			MouseDoubleClick+=new MouseEventHandler(VirtualViewer3D_MouseDoubleClick);
            KeyDown+=new KeyEventHandler(VirtualViewer3D_KeyDown);
			PreviewKeyDown+=new PreviewKeyDownEventHandler(VirtualViewer3D_PreviewKeyDown);

			mouseTool=new RotationTool(this, null);
            BackColor=Color.Black;
			DoubleBuffered=true;
		}

		public virtual void Clear()
		{
			ResetCoordinateSystem();
			Refresh();
		}

		[Browsable(false)]
		public GraphicsQuality GraphicsQuality
		{
            get { return graphics3D.GraphicsQuality; }
            set 
			{ 
				// The renderer stores the quality itself; assigning the current value skips the
				// repaint, like the other setters here.
				if(graphics3D.GraphicsQuality != value) 
				{ 
                    graphics3D.GraphicsQuality = value;
					Refresh();
				}
			}
		}

		[Browsable(false)]
		public bool DepthCueing
		{
			get {return depthCueing;}
		    set 
			{ 
				if(depthCueing != value) 
				{ 
					depthCueing = value; 
					Refresh();
				}
			}
		}

		[Browsable(false)]
		public bool ShowCoordinateSystem
		{
			get{return showCoordinateSystem;}
			set
			{
				// only update if the property was changed
				if(showCoordinateSystem!=value)
				{
					showCoordinateSystem=value;
					Refresh();
				}
			}
		}

		[Browsable(false)]
		public bool UseBackColorGradient
		{
			get{return useBackColorGradient;}
			set
			{
				// only update if the property was changed
				if(useBackColorGradient!=value)
				{
					useBackColorGradient=value;
					Refresh();
				}
			}
		}
		
		[Browsable(false)]
		public double AxisLength
		{
			get{return coordinateSystem.AxisLength;}
			set
			{
				// Values outside 1 to 100 throw before anything changes.
				if(value<1.0 || value>100.0)
					throw new ArgumentOutOfRangeException("AxisLength", "The length of the coordinate axes must satisfy condition: l ϵ [1, 50]");

				// only update if the property was changed
				if(coordinateSystem.AxisLength!=value)
				{
					coordinateSystem.AxisLength=value;
					Refresh();
				}
			}
		}


        [Browsable(false)]
		public MouseTool MouseTool
		{
			get{return mouseTool;}
			// Null is accepted and turns off all mouse handling, since every mouse handler checks
			// for it.
			set
			{
				mouseTool=value;
			}
		}

		[Browsable(false)]
		public double ObjectRotationDelta
		{
			get{return objectRotationDelta;}
		}

		[Browsable(false)]
		public double ObjectTranslationDelta
		{
			get{return objectTranslationDelta;}
		}

		[Browsable(false)]
		public double ViewerRotationDelta
		{
			get{return viewerRotationDelta;}
		}

		[Browsable(false)]
		public double ViewerTranslationDelta
		{
			get{return viewerTranslationDelta;}
		}

		[Browsable(false)]
		protected Viewer3D Viewer
		{
			get{return viewer;}
			// A new camera gets the current client size at once, so its projection matches the
			// panel before any resize.
			set
			{
				if(value==null)
					throw new ArgumentNullException("Viewer");

				viewer=value;
				viewer.SetProjectionDeviceSize(ClientRectangle.Width, ClientRectangle.Height);
			}
		}

		[Browsable(false)]
		public double PerspectiveFactor
		{
			get{return viewer.PerspectiveFactor;}
			set
			{
				viewer.PerspectiveFactor=value;
			}
		}

		/// <summary>
		/// Only renames the axes after the function's variables; the axis length stays the same and
		/// no repaint happens.
		/// </summary>
		public void AdjustCoordinateSystem(Function3D function)
		{
			if(function==null)
				throw new ArgumentNullException("function");
			coordinateSystem.AxisNameX = function.VariableNameX;
			coordinateSystem.AxisNameY = function.VariableNameY;
			coordinateSystem.AxisNameZ = function.VariableNameZ;
		}

		public void ResetCoordinateSystem()
		{
			coordinateSystem.AxisNameX = "x";
			coordinateSystem.AxisNameY = "y";
			coordinateSystem.AxisNameZ = "z";
			coordinateSystem.AxisLength = defaultAxisLength;
		}

		public void GetViewerCoordinateSystem(CartesianSystem3D cartesianSystem)
		{
			viewer.GetLocalCoordinateSystem(cartesianSystem);
		}

		public void MoveViewer(Viewer3D.Direction direction, double distance)
		{
			viewer.Move(direction, distance);
		}

		public void RotateViewer(Viewer3D.Direction direction, double angle)
		{
			viewer.Rotate(direction, angle);
		}

		protected virtual void PrepareRendering(Graphics3D graphics)
		{
			if(showCoordinateSystem)
				coordinateSystem.PrepareRendering(graphics);
		}

		protected virtual void Render(Graphics3D graphics)
		{
			if(showCoordinateSystem)
				coordinateSystem.Render(graphics);
		}

		/// <summary>
		/// Swapping the renderer does not repaint; OnPaint configures whichever renderer is current
		/// on the next frame.
		/// </summary>
		protected void SetGraphics3D(Graphics3D graphics3D)
		{
            if (graphics3D == null)
				throw new ArgumentNullException("graphics3D");

			if(graphics3D!=this.graphics3D)
			{
				this.graphics3D = graphics3D;
			}
		}

		/// <summary>
		/// The gradient brush exists only after the panel first gets a non-empty size; until then
		/// the plain BackColor is painted.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
			if(e==null)
				throw new ArgumentNullException("e");

			if(useBackColorGradient && backColorGradientBrush!=null)
				e.Graphics.FillRectangle(backColorGradientBrush, ClientRectangle);
			else
				base.OnPaintBackground(e);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			if(e==null)
				throw new ArgumentNullException("e");
			
			if(e.Graphics!=null)
			{
				// The renderer is configured again on every paint, so a new camera, DepthCueing
				// value or renderer takes effect on the next frame.
				graphics3D.Graphics = e.Graphics;
				graphics3D.Viewer = viewer;
				graphics3D.DepthCueing=depthCueing; // this has to be set before the rendering

				// preparing the graphics device for the rendering
                PrepareRendering(graphics3D);

                // Paint event subscribers run after the preparation pass and before the renderer
                // begins the frame.
                base.OnPaint(e);
				graphics3D.BeginRendering();

                // render scene
				Render(graphics3D);

				// Render must run between BeginRendering and ExecuteRendering; EndRendering then
				// closes the frame.
				graphics3D.ExecuteRendering();
				graphics3D.EndRendering();
			}
		}

		/// <summary>
		/// A zero width or height cannot back a gradient brush, so the previous brush is kept in
		/// that case, while the camera still receives the new size and the panel is invalidated.
		/// </summary>
		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);

			// check if rect is empty
			if(ClientRectangle.Width > 0 && ClientRectangle.Height > 0)
				backColorGradientBrush=new LinearGradientBrush(ClientRectangle, Color.Navy, Color.Black, LinearGradientMode.Vertical);
			
			// update the projection device size
			viewer.SetProjectionDeviceSize(ClientRectangle.Width, ClientRectangle.Height);

			// force the panel to be repainted
			Invalidate();
			
		}

		/// <summary>
		/// Arrow and page keys are normally used for focus navigation and would not reach KeyDown;
		/// marking them as input keys delivers them to the panel.
		/// </summary>
		private void VirtualViewer3D_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
		{
			switch(e.KeyCode)
			{
				case Keys.PageUp: 
				case Keys.PageDown:
				case Keys.Left: 
				case Keys.Up:
				case Keys.Right: 
				case Keys.Down: e.IsInputKey=true; break;
			}
		}

		private void VirtualViewer3D_KeyDown(object sender, KeyEventArgs e)
		{
			bool ok=true;
			Viewer3D.Direction direction=Viewer3D.Direction.Right;

			switch(e.KeyCode)
			{
				// Without Control each key rotates opposite to its name, so Right turns Left; with
				// Control the camera moves in the named direction. Modifiers must equal Control
				// exactly, so Ctrl+Shift counts as a rotation.
				case Keys.Right: direction=(e.Modifiers == Keys.Control? Viewer3D.Direction.Right: Viewer3D.Direction.Left); break;
				case Keys.Left: direction=(e.Modifiers == Keys.Control? Viewer3D.Direction.Left: Viewer3D.Direction.Right); break;
				case Keys.Up: direction=(e.Modifiers == Keys.Control? Viewer3D.Direction.Up: Viewer3D.Direction.Down); break;
				case Keys.Down: direction=(e.Modifiers == Keys.Control? Viewer3D.Direction.Down: Viewer3D.Direction.Up); break;
				case Keys.PageUp: direction=(e.Modifiers == Keys.Control? Viewer3D.Direction.Forward: Viewer3D.Direction.Backward); break;
				case Keys.PageDown: direction=(e.Modifiers == Keys.Control? Viewer3D.Direction.Backward: Viewer3D.Direction.Forward); break;
				default: ok=false; break;
			}

			// With Control, a depth move goes 50 × 0.025 = 1.25 and a sideways move 10 × 0.025 =
			// 0.25; a plain key rotates by ten quarter-degree steps, which is 2.5 degrees.
			if(ok)
			{
				// CTRL+Key=>Movement=True
				if(e.Modifiers==Keys.Control)
				{
					// depth movement: x50 faster than regular movement
					if(direction==Viewer3D.Direction.Forward || direction==Viewer3D.Direction.Backward)
						MoveViewer(direction, 50.0*viewerTranslationDelta);
					else
						MoveViewer(direction, 10.0*viewerTranslationDelta);

				}
				else
					RotateViewer(direction, 10.0*viewerRotationDelta);

				Refresh();
			}
		}

		/// <summary>
		/// Taking focus on a press lets the arrow and page keys reach this panel after a click.
		/// </summary>
		private void VirtualViewer3D_MouseDown(object sender, MouseEventArgs e)
		{
			Focus();
			if(mouseTool!=null)
                mouseTool.MouseDown(sender, e);
		}

		private void VirtualViewer3D_MouseUp(object sender, MouseEventArgs e)
		{
			if(mouseTool!=null)
                mouseTool.MouseUp(sender, e);
		}

		private void VirtualViewer3D_MouseMove(object sender, MouseEventArgs e)
		{
            if (mouseTool != null)
                mouseTool.MouseMove(sender, e);
		}

		private void VirtualViewer3D_MouseWheel(object sender, MouseEventArgs e)
		{
			if(mouseTool!=null)
                mouseTool.MouseWheel(sender, e);
		}

		private void VirtualViewer3D_MouseDoubleClick(object sender, MouseEventArgs e)
		{
            if (mouseTool != null)
                mouseTool.MouseDoubleClick(sender, e);
		}
	}
}

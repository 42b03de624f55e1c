/*
 * Turns pointer input on a VirtualViewer3D into camera rotations and moves; the viewer forwards
 * its mouse events to one tool at a time. The base tool records the press position and the latest
 * pointer position, and maps the wheel to forward or backward moves. DragTool adds a flag that is
 * true between a press and a release. RotationTool and TranslationTool turn per-event pointer
 * deltas into viewer commands and repaint. Each derived MouseMove reads LastPosition before
 * calling the base MouseMove, which then stores the new position for the next event.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Mathematics;

namespace Space3D
{
	public class MouseTool
	{
		// declarations
		private VirtualViewer3D editor=null;
		private Cursor cursor=null;
		private Point startPosition=new Point();
		private Point lastPosition=new Point();
    
		/// <summary>
		/// Both recorded positions start at the given coordinates; the editor's cursor is replaced
		/// only when a cursor is supplied.
		/// </summary>
		public MouseTool(VirtualViewer3D editor, Cursor cursor, int xStart, int yStart)
		{
			if(editor==null)
				throw new ArgumentNullException("editor");

			this.editor=editor;
			this.cursor=cursor;
			startPosition.X=xStart;
			startPosition.Y=yStart;
			lastPosition.X=xStart;
			lastPosition.Y=yStart;
            if (this.cursor != null) this.editor.Cursor = cursor;

		}

		protected Cursor Cursor
		{
			get{return cursor;}
		}

		protected VirtualViewer3D Editor
		{
			get{return editor;}
		}
    
		protected Point LastPosition
		{
			get{return lastPosition;}
		}

		protected Point StartPosition
		{
			get{return startPosition;}
		}

		public virtual void MouseDown(object sender, MouseEventArgs e)
		{
			startPosition.X=e.X;
			startPosition.Y=e.Y;
		}

		public virtual void MouseDoubleClick(object sender, MouseEventArgs e)
		{
		}

		/// <summary>
		/// Runs on every move, whether a button is pressed or not, so LastPosition already holds
		/// the pointer when a drag starts and the first drag delta stays small.
		/// </summary>
		public virtual void MouseMove(object sender, MouseEventArgs e)
		{
			lastPosition.X=e.X;
			lastPosition.Y=e.Y;
		}

		public virtual void MouseUp(object sender, MouseEventArgs e)
		{
		}

        /// <summary>
        /// Moves two ViewerTranslationDelta units per unit of wheel delta: a delta of -120 with the
        /// default 0.025 moves the camera 6.0 backward.
        /// </summary>
        public virtual void MouseWheel(object sender, MouseEventArgs e)
        {
            editor.MoveViewer(e.Delta < 0 ? Viewer3D.Direction.Backward : Viewer3D.Direction.Forward, 2*Math.Abs(e.Delta)*editor.ViewerTranslationDelta);
            editor.Refresh();
        }
	}

	public class DragTool: MouseTool
	{
		// declarations
		private bool dragging=false;

		public DragTool(VirtualViewer3D editor, Cursor cursor, int xStart, int yStart)
            : base(editor, cursor, xStart, yStart)
		{
		}

		public bool Dragging
		{
			get{return dragging;}
		}

		/// <summary>
		/// The flag is set for any button; MouseMove later checks which button drives the motion.
		/// </summary>
		public override void MouseDown(object sender, MouseEventArgs e)
		{
            base.MouseDown(sender, e);
			dragging=true;
		}

		public override void MouseUp(object sender, MouseEventArgs e)
		{
            base.MouseUp(sender, e);
			dragging=false;
		}
  	}

	public class RotationTool: DragTool
	{
		public RotationTool(VirtualViewer3D editor, Cursor cursor): base(editor, cursor, 0, 0)
		{
		}

		/// <summary>
		/// Deltas are measured from the previous event, not from the press, so each move applies
		/// only its increment; combined buttons equal neither Left nor Right and only repaint.
		/// </summary>
		public override void MouseMove(object sender, MouseEventArgs e)
		{
			if(Dragging)
			{
				int curX=e.X;
				int curY=e.Y;
				int deltaX, deltaY;
				double variation;

				// Left button: turning/banking
				// Right button: depth turning
				if(e.Button==MouseButtons.Left)
				{
					// no turning when delta x==0
					if(curX!=LastPosition.X)
					{
						// Dragging right gives a negative delta and a left turn; 10 pixels at the
						// default quarter-degree step turn the camera by 2.5 degrees.
						deltaX = LastPosition.X - curX;
						variation = Editor.ViewerRotationDelta*Math.Abs(deltaX);
						Editor.RotateViewer(deltaX<0? Viewer3D.Direction.Left : Viewer3D.Direction.Right, variation);
					}

					// no rolling when delta y==0
					if(curY!=LastPosition.Y)
					{
						deltaY = LastPosition.Y - curY;
						variation = Editor.ViewerRotationDelta*Math.Abs(deltaY);
						Editor.RotateViewer(deltaY<0? Viewer3D.Direction.Up : Viewer3D.Direction.Down, variation);
					}
				}
				
				if(e.Button==MouseButtons.Right)
				{
					if(curX!=LastPosition.X)
					{
						// With the right button, a horizontal drag rotates about the depth
						// direction instead of turning.
						deltaX = LastPosition.X - curX;
						variation = Editor.ViewerRotationDelta*Math.Abs(deltaX);
						Editor.RotateViewer(deltaX<0? Viewer3D.Direction.Backward: Viewer3D.Direction.Forward, variation);
					}
				}

				Editor.Refresh();
			}

			base.MouseMove (sender, e);
		}
	}

	public class TranslationTool: DragTool
	{
		public TranslationTool(VirtualViewer3D editor, Cursor cursor): base(editor, cursor, 0, 0)
		{
		}

		public override void MouseMove(object sender, MouseEventArgs e)
		{
			if(Dragging)
			{
				int curX=e.X;
				int curY=e.Y;
				int deltaX, deltaY;
				double variation;
				
				if(e.Button==MouseButtons.Left)
				{
					// Only the larger component is kept, and a tie keeps the horizontal one:
					// deltaX 5 and deltaY -3 become a right move of 5 × 0.025 = 0.125.
					deltaX = LastPosition.X - curX;
					deltaY = LastPosition.Y - curY;

					// avoid combined left and right translations
					if(Math.Abs(deltaX) >= Math.Abs(deltaY))
						deltaY = 0;
					else
						deltaX = 0;

					if(deltaX!=0)
					{
						variation = Editor.ViewerTranslationDelta*Math.Abs(deltaX);
						if(deltaX>0) Editor.MoveViewer(Viewer3D.Direction.Right, variation);
						if(deltaX<0) Editor.MoveViewer(Viewer3D.Direction.Left, variation);
					}

					if(deltaY!=0)
					{
						variation = Editor.ViewerTranslationDelta*Math.Abs(deltaY);
						if(deltaY>0) Editor.MoveViewer(Viewer3D.Direction.Down, variation);
						if(deltaY<0) Editor.MoveViewer(Viewer3D.Direction.Up, variation);
					}

				}
				
				// A horizontal drag with the right button moves in depth, five times farther per
				// pixel than a sideways move.
				if(e.Button==MouseButtons.Right)
				{
					deltaX = LastPosition.X - curX;
					if(deltaX!=0)
					{
						variation = 5.0*Editor.ViewerTranslationDelta*Math.Abs(deltaX);
						if(deltaX>0) Editor.MoveViewer(Viewer3D.Direction.Forward, variation);
						if(deltaX<0) Editor.MoveViewer(Viewer3D.Direction.Backward, variation);
					}
				}
				
				Editor.Refresh();
			}

			base.MouseMove (sender, e);
		}
	}
}

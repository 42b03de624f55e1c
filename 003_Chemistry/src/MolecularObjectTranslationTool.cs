/*
 * Drag tool that slides the molecule under the cursor along the viewer's axes. A left or right
 * press records the hit shape. Each move while dragging turns the pixel change since LastPosition
 * into a distance scaled by the editor's ObjectTranslationDelta. It builds a vector along one
 * viewer axis in the reused direction field and hands it to the editor. Release clears the shape.
 */
using System;

using System.Windows.Forms;

using Mathematics;
using Space3D;

namespace Chemistry
{
    public class MolecularObjectTranslationTool : DragTool
    {
        private CartesianSystem3D viewerCoordinateSystem = new CartesianSystem3D();
        private Vector3D direction = new Vector3D();
        
        private MolecularShape3D molecularShape = null;

        /// <summary>
        /// Accepts any VirtualViewer3D, but the MolecularEditor property casts with as, which
        /// yields null when the editor is not a MolecularEditor3D.
        /// </summary>
        public MolecularObjectTranslationTool(VirtualViewer3D editor, Cursor cursor) : base(editor, cursor, 0, 0)
        {
        }

        public override void MouseDown(object sender, MouseEventArgs e)
        {
          base.MouseDown(sender, e);

          if ((e.Button == MouseButtons.Left) || (e.Button == MouseButtons.Right))
          {
            molecularShape = MolecularEditor.MolecularShapeHit(e.X, e.Y);
          }
        }

        public override void MouseUp(object sender, MouseEventArgs e)
        {
          base.MouseUp(sender, e);

          molecularShape = null;
        }

        public override void MouseMove(object sender, MouseEventArgs e)
        {
          if (Dragging && (molecularShape != null))
          {
            int x, y;
      
            if (e.Button == MouseButtons.Left)
            {
              x = e.X; y = e.Y;
              int deltaX = x-LastPosition.X;
              int deltaY = y-LastPosition.Y;

              // Only the larger component is kept, so a left drag moves along one axis at a time;
              // on a tie deltaY is dropped, e.g. dx 5, dy -2 keeps only dx 5.
              if (Math.Abs(deltaX) < Math.Abs(deltaY))
                deltaX = 0;
              else
                deltaY = 0;
  
              if (deltaX != 0)
              {
                Editor.GetViewerCoordinateSystem(viewerCoordinateSystem);
                double delta = deltaX*MolecularEditor.ObjectTranslationDelta;
                  
                // Horizontal motion moves along Ex: the axis is normalized, then Stretch applies
                // the signed distance.
                direction.Set(viewerCoordinateSystem.Ex);
                 direction.Normalize();
                 direction.Stretch(delta);
                 MolecularEditor.TranslateMolecularObject(molecularShape.Molecule, direction);
               }
               if (deltaY != 0)
               {
                 Editor.GetViewerCoordinateSystem(viewerCoordinateSystem);
                 // Negated so that dragging down (positive deltaY) moves against Ez; deltaY 4
                 // gives -4 times ObjectTranslationDelta.
                 double delta = -deltaY*MolecularEditor.ObjectTranslationDelta;
               
                 direction.Set(viewerCoordinateSystem.Ez);
                 direction.Normalize();
                 direction.Stretch(delta);
                 MolecularEditor.TranslateMolecularObject(molecularShape.Molecule, direction);
               }
             }
     
             // Right button: MolecularShape translation along the viewer's Z axis:
             if (e.Button == MouseButtons.Right)
             {
               x = e.X; y = e.Y;
               if (x != LastPosition.X)
               {
                 int deltaX = x-LastPosition.X;
                 if (deltaX != 0)
                 {
                   Editor.GetViewerCoordinateSystem(viewerCoordinateSystem);
                   double delta = deltaX*MolecularEditor.ObjectTranslationDelta;
                   // Horizontal right-button motion moves along the viewer's Ey axis.
                   direction.Set(viewerCoordinateSystem.Ey);
                   direction.Normalize();
                   direction.Stretch(delta);
                   MolecularEditor.TranslateMolecularObject(molecularShape.Molecule, direction);
                 }
               }
             }         
       }

       base.MouseMove(sender, e);
     }

     private MolecularEditor3D MolecularEditor { get { return Editor as MolecularEditor3D; } }
  }
}

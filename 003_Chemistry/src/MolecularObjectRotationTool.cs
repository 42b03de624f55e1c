/*
 * Drag tool that rotates the molecule under the cursor about the viewer's axes. A left or right
 * press records the hit shape. While dragging, MouseMove turns the pixel change since LastPosition
 * into angles scaled by the editor's ObjectRotationDelta and asks the editor to rotate the shape's
 * molecule. MouseUp drops the shape, so later moves do nothing until a new press hits a molecule.
 */
using System.Windows.Forms;

using Mathematics;
using Space3D;

namespace Chemistry
{
    public class MolecularObjectRotationTool : DragTool
    {
        private CartesianSystem3D viewerCoordinateSystem = new CartesianSystem3D();
        private MolecularShape3D molecularShape = null;

        public MolecularObjectRotationTool(MolecularEditor3D editor, Cursor cursor) : base(editor, cursor, 0, 0)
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

        // MouseMove:
        public override void MouseMove(object sender, MouseEventArgs e)
        {
          if (Dragging && (molecularShape != null))
          { 
            int x = e.X; 
            int y = e.Y;

            int deltaX;
            double angleIncrement;
      
           // Левая кнопка мыши - вращение относительно осей X и Y экрана:
           // ------------------------------------------------------------
           if (e.Button == MouseButtons.Left)
           {
             // Вращение относительно оси Y экрана:
             if (x != LastPosition.X)
             {
               deltaX = x-LastPosition.X;
               // The viewer frame is refilled from the editor before each use so the axis matches
               // the current view; horizontal motion turns about its Ez axis.
               Editor.GetViewerCoordinateSystem(viewerCoordinateSystem);
               angleIncrement = MolecularEditor.ObjectRotationDelta*deltaX;
               MolecularEditor.RotateMolecularObject(molecularShape.Molecule, viewerCoordinateSystem.Ez, angleIncrement);
             }

             // Вращение относительно оси X экрана:
             if (y != LastPosition.Y)
             {
               int deltaY = y-LastPosition.Y;
               // Vertical motion turns about Ex, with the frame fetched again after any horizontal
               // rotation made in this same event.
               Editor.GetViewerCoordinateSystem(viewerCoordinateSystem);
               angleIncrement = MolecularEditor.ObjectRotationDelta*deltaY;
               MolecularEditor.RotateMolecularObject(molecularShape.Molecule, viewerCoordinateSystem.Ex, angleIncrement);
             }
           }
  
           // Правая кнопка мыши - вращение относительно оси Z экрана:
           // --------------------------------------------------------
           if (e.Button == MouseButtons.Right)
           {
             if (x != LastPosition.X)
             {
               // Both the delta and the angle are negated, so the angle equals
               // ObjectRotationDelta*(x-LastPosition.X); moving from 100 to 103 gives deltaX -3
               // and an angle of +3 ObjectRotationDelta about Ey.
               deltaX = LastPosition.X-x;
               Editor.GetViewerCoordinateSystem(viewerCoordinateSystem);
               angleIncrement = -MolecularEditor.ObjectRotationDelta*deltaX;
               MolecularEditor.RotateMolecularObject(molecularShape.Molecule, viewerCoordinateSystem.Ey, angleIncrement);
             }
           }
         }

         // Called after the deltas are taken, so they are measured against LastPosition as it
         // stood before this event.
         base.MouseMove(sender, e);
       }

       private MolecularEditor3D MolecularEditor { get { return Editor as MolecularEditor3D; } }
    }
}

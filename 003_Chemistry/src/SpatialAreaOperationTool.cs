/*
 * Drag tool that drives the editor's spatial area. A left press centers the area at the cursor,
 * applies the operation with false and shows the area. A right press applies it with true and
 * hides the area. A left double-click applies it with false and hides the area, and the wheel
 * resizes a shown area and reapplies the operation.
 */
using Space3D;
using System;
using System.Windows.Forms;

namespace Chemistry
{
    public class SpatialAreaOperationTool : DragTool
    {
        private CartesianSystem3D viewerCoordinateSystem = new CartesianSystem3D();
        private Vector3D direction = new Vector3D();
        
        public SpatialAreaOperationTool(VirtualViewer3D editor, Cursor cursor) : base(editor, cursor, 0, 0)
        {
        }

        public override void MouseDown(object sender, MouseEventArgs e)
        {
          base.MouseDown(sender, e);

          if (e.Button == MouseButtons.Left)
          {
            MolecularEditor.PositionSpatialAreaCenter(e.X, e.Y);
            // Centering comes first so the operation uses the new position.
            MolecularEditor.PerformSpatialAreaOperation(false);
            MolecularEditor.ShowSpatialArea = true;
          }
          
          if (e.Button == MouseButtons.Right)
          {
            MolecularEditor.PerformSpatialAreaOperation(true);
            MolecularEditor.ShowSpatialArea = false;
          }
        }

        public override void MouseDoubleClick(object sender, MouseEventArgs e)
        {
          base.MouseDoubleClick(sender, e);
                      
          if (e.Button == MouseButtons.Left)
          {
            MolecularEditor.PerformSpatialAreaOperation(false);
            MolecularEditor.ShowSpatialArea = false;
          }          
        }

        public override void MouseMove(object sender, MouseEventArgs e)
        {
          base.MouseMove(sender, e);
        }

      public override void MouseWheel(object sender, MouseEventArgs e)
      {
        if (MolecularEditor.ShowSpatialArea)
        {
          // Each event changes the radius by 0.5 in the wheel's sign only, e.g. Delta 120 gives
          // +0.5 and Delta -240 gives -0.5; the operation is then reapplied with false for the new
          // size.
          double radiusIncrement = 0.5*Math.Sign(e.Delta);
          MolecularEditor.ExpandSpatialArea(radiusIncrement, true);
          MolecularEditor.PerformSpatialAreaOperation(false);
        }
      }

      private MolecularEditor3D MolecularEditor { get { return Editor as MolecularEditor3D; } }
    }
}

/*
 * A mouse tool for the molecular editor. After the base tool handles the press, a left-button
 * press selects at the pointer's pixel position and a right-button press clears the whole
 * selection.
 */
using System.Windows.Forms;

namespace Chemistry
{
   public class SelectTool : Space3D.MouseTool
   {
      public SelectTool(global::Chemistry.MolecularEditor3D editor, Cursor cursor)
         : base(editor, cursor, 0, 0)
      {
      }
      private MolecularEditor3D MolecularEditor
      {
         get { return this.Editor as MolecularEditor3D; }
      }
      public override void MouseDown(object sender, MouseEventArgs e)
      {
         base.MouseDown(sender, e);

         if (e.Button == MouseButtons.Left)
         {
            this.MolecularEditor.Select(e.X, e.Y);
         }
         if (e.Button == MouseButtons.Right)
         {
            this.MolecularEditor.UnselectAll();
         }
      }
   }
}

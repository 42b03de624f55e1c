/*
 * Mouse tool that edits one internal coordinate of the molecule held by the MolecularEditor3D. A
 * left click asks the editor to pick the bond, bond angle or bond torsion under the cursor,
 * depending on the ModelAction given at construction. Each wheel event then changes that selected
 * value by a fixed step, and a right click clears the selection.
 */
using System;

using System.Windows.Forms;

using Mathematics;
using Space3D;

namespace Chemistry
{
    public class ModelTool : MouseTool
    {
        private ModelAction modelAction = ModelAction.ModifyBondTorsion;

        /// <summary>
        /// The step applied per wheel event: a bond length in model units, and angles of 1 degree
        /// converted to radians.
        /// </summary>
        private double bondLengthIncrement = 0.1;
        private double bondAngleIncrement = MathExt.ToRadians(1.0);
        private double bondTorsionIncrement = MathExt.ToRadians(1.0);

        public ModelTool(MolecularEditor3D editor, Cursor cursor, ModelAction modelAction) : base(editor, cursor, 0, 0)
        {
          this.modelAction = modelAction;
        }

        public override void MouseDown(object sender, MouseEventArgs e)
        {
          base.MouseDown(sender, e);
                
          if (e.Button == MouseButtons.Left)
          {
            int x = e.X;
            int y = e.Y;

            switch(modelAction)
            {
              case ModelAction.ModifyBondLength: MolecularEditor.SelectDeterministicBond(x, y); break;
              case ModelAction.ModifyBondAngle: MolecularEditor.SelectDeterministicBondAngle(x, y); break;
              case ModelAction.ModifyBondTorsion: MolecularEditor.SelectDeterministicBondTorsion(x, y); break;
            }
          }
        
          if (e.Button == MouseButtons.Right)
          {
            MolecularEditor.UnselectAll();
          }
        }
     
        public override void MouseWheel(object sender, MouseEventArgs e)
        {
          // Only the sign of Delta is used, so each event moves exactly one step whatever its
          // size; e.g. Delta -120 in ModifyBondLength passes -0.1.
          int direction = Math.Sign(e.Delta);
          switch(modelAction)
          {
            case ModelAction.ModifyBondLength: MolecularEditor.SetSelectedBondLengthValue(direction*bondLengthIncrement, true); break;
            case ModelAction.ModifyBondAngle: MolecularEditor.SetSelectedBondAngleValue(direction*bondAngleIncrement, true); break;
            case ModelAction.ModifyBondTorsion: MolecularEditor.SetSelectedBondTorsionValue(direction*bondTorsionIncrement, true); break;
          }
        }

        private MolecularEditor3D MolecularEditor { get { return Editor as MolecularEditor3D; } }
      
    }
}

/*
 * A TreeView that stops a double-click from expanding or collapsing a node. OnMouseDown records
 * whether the press was a repeated click. The next user-driven expand or collapse is then
 * cancelled once, and the flag is cleared.
 */
using System;
using System.Windows.Forms;

namespace Chemistry
{
   public class ModelTreeView : TreeView
   {
      #region Fields
      private bool doubleClicked = false;
      #endregion

      #region Construction
      public ModelTreeView()
         : base()
      {
      }
      #endregion

      #region Event handling
      protected override void OnBeforeCollapse(TreeViewCancelEventArgs e)
      {
         if (e.Action == TreeViewAction.Collapse)
            if (doubleClicked)
            {
               e.Cancel = doubleClicked;
               doubleClicked = false;
            }
         base.OnBeforeCollapse(e);
      }
      protected override void OnBeforeExpand(TreeViewCancelEventArgs e)
      {
         if (e.Action == TreeViewAction.Expand)
            if (doubleClicked)
            {
               e.Cancel = doubleClicked;
               doubleClicked = false;
            }
         base.OnBeforeExpand(e);
      }
      protected override void OnMouseDown(MouseEventArgs e)
      {
         // Every press sets the flag afresh, so a later single click never cancels anything.
         doubleClicked = e.Clicks > 1;
         base.OnMouseDown(e);
      }
      #endregion
   }
}

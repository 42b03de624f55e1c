using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace Base
{
	public static class GuiHelpers
	{
		/// <summary>
		/// Sets the protected DoubleBuffered property of a control, such as a grid, that does not
		/// offer it.
		/// </summary>
		public static void SetDoubleBuffered(Control control, bool doubleBuffered)
		{
			typeof(Control).GetProperty("DoubleBuffered", BindingFlags.Instance | BindingFlags.NonPublic)
				.SetValue(control, doubleBuffered, null);
		}

		/// <summary>
		/// Gives a node and all nodes under it the back colour.
		/// </summary>
		public static void SetTreeNodeBackColors(TreeNode node, Color backColor)
		{
			node.BackColor = backColor;
			foreach (TreeNode child in node.Nodes)
				SetTreeNodeBackColors(child, backColor);
		}
	}
}

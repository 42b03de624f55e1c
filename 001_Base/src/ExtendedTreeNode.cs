using System.Windows.Forms;

namespace Base
{
	/// <summary>
	/// A tree node with an id, by which it is found again in its tree.
	/// </summary>
	public class ExtendedTreeNode : TreeNode
	{
		public ExtendedTreeNode(int id, string text) : base(text)
		{
			this.Id = id;
		}

		public int Id { get; private set; }

		/// <summary>
		/// Returns the node with the id among node and its descendants, or null.
		/// </summary>
		public static ExtendedTreeNode FindTreeNode(ExtendedTreeNode node, int id)
		{
			if (node == null || node.Id == id)
				return node;
			foreach (TreeNode child in node.Nodes)
			{
				ExtendedTreeNode found = FindTreeNode(child as ExtendedTreeNode, id);
				if (found != null)
					return found;
			}
			return null;
		}
	}
}

using System.Collections;

namespace SelneRen.Gardadex.UI.UltraTree
{
	/// <summary>
	/// The sub-nodes of one UltraTreeNode.
	/// </summary>
	public class UltraTreeNodeCollection : CollectionBase
	{
		private UltraTreeNode parentNode;
		private UltraTreeControl parent = null;

		public UltraTreeNodeCollection(UltraTreeNode parentNode)
		{
			this.parentNode = parentNode;
		}

		/// <summary>
		/// Gets the node that owns this collection.
		/// </summary>
		public UltraTreeNode ParentNode
		{
			get { return parentNode; }
		}

		/// <summary>
		/// Sets the tree these nodes are drawn in, on each node and so on all of its sub-nodes.
		/// </summary>
		public UltraTreeControl Parent
		{
			set
			{
				parent = value;
				foreach(UltraTreeNode node in this)
				{
					node.Parent = value;
				}
			}
		}

		/// <summary>
		/// Adds a node under ParentNode, in the same tree.
		/// </summary>
		public int Add(UltraTreeNode node)
		{
			node.ParentNodeCollection = this;
			node.Parent = parent;
			return List.Add(node);
		}
	}
}

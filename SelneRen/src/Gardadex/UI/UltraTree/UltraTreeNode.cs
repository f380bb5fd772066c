using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Design;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Security.Permissions;

namespace SelneRen.Gardadex.UI.UltraTree
{
	public class UltraTreeNode
	{
		#region Enums

		public enum NodeTypeEnum
		{
			Standard = 0,
			Checkbox = 1,
		}

		#endregion


		#region Constructors
		public UltraTreeNode(string Text) : this(new string[] { Text })
		{
		}

		public UltraTreeNode(string[] Text)
		{
			// Every node owns its sub-node collection from construction, so Nodes is never null.
			this.treeNodeCollection = new UltraTreeNodeCollection(this);
			this.Text = Text;
			this.nodeType = NodeTypeEnum.Standard;
		}

		public UltraTreeNode(string Text, NodeTypeEnum NodeType) : this(new string[] { Text }, NodeType)
		{
		}

		public UltraTreeNode(string[] Text, NodeTypeEnum nodeType)
		{
			this.treeNodeCollection = new UltraTreeNodeCollection(this);
			this.Text = Text;
			this.nodeType = nodeType;
		}

		public UltraTreeNode(string Text, NodeTypeEnum NodeType, object AssociatedObject) : this(new string[] { Text }, NodeType, AssociatedObject)
		{
		}

		public UltraTreeNode(string[] Text, NodeTypeEnum NodeType, object AssociatedObject)
		{
			this.treeNodeCollection = new UltraTreeNodeCollection(this);
			this.Text = Text;
			this.nodeType = NodeType;
			this.associatedObject = AssociatedObject;
		}
		#endregion

		/// <summary>
		/// Gets the level of this node within the tree.
		/// </summary>
		public int Level 
		{
			get 
			{
				UltraTreeNode node = this.ParentNode;
				if(node == null)
				{
					return 0;
				}
				else 
				{
					int level = 0;
					do
					{
						// Counts ancestor nodes: a child of a node that has no parent node is
						// level 1, and its own child is level 2.
						level++;
						node = node.ParentNode;
					} while(node != null);
					return level;
				}
			}
		}

		/// <summary>
		/// Gets/Sets the object associated with this node.
		/// </summary>
		public object AssociatedObject
		{
			get { return associatedObject; }
			set { associatedObject = value; }
		}

		/// <summary>
		/// Gets/Sets the text sizes associated with this node.
		/// </summary>
		public SizeF[] TextSizes
		{
			get { return textSizes; }
			set { textSizes = value; }
		}

		/// <summary>
		/// Gets all subnodes underneath this node recursively.
		/// </summary>
		public UltraTreeNode[] SubNodesFlat
		{
			get 
			{
				// An empty array, never null, when there are no children.
				if(this.Nodes.Count == 0)
					return new UltraTreeNode[0];

				System.Collections.ArrayList list = new System.Collections.ArrayList();

				// Depth-first order: each child comes just before its own descendants. A with
				// children B (holding C) and D gives B, C, D.
				foreach(UltraTreeNode node in this.Nodes)
				{
					list.Add(node);
					if(node.Nodes.Count > 0)
						list.AddRange(node.SubNodesFlat);
				}

				return (UltraTreeNode[])list.ToArray(typeof(UltraTreeNode));
			}
		}

		private object associatedObject;
		private SizeF[] textSizes;

		#region Public Variables
		/// <summary>
		/// The Node type.
		/// </summary>
		private NodeTypeEnum nodeType = NodeTypeEnum.Standard;
		/// <summary>
		/// The type of this node.
		/// </summary>
		public NodeTypeEnum NodeType { get { return nodeType; } }

		/// <summary>
		/// The node collection that this node belongs to.
		/// </summary>
		private UltraTreeNodeCollection parentNodeCollection;

		/// <summary>
		/// Gets the parent node.
		/// </summary>
		public UltraTreeNode ParentNode 
		{ 
			get 
			{
				// A node whose collection has no parent node, or that is in no collection, has no
				// parent node.
				if(this.parentNodeCollection == null || this.parentNodeCollection.ParentNode == null)
					return null;
				else
					return this.parentNodeCollection.ParentNode;
			}
		}

		/// <summary>
		/// Gets/Sets the node collection that this node belongs to.
		/// </summary>
		public UltraTreeNodeCollection ParentNodeCollection
		{
			get { return parentNodeCollection; }
			set { parentNodeCollection = value; }
		}

		/// <summary>
		/// This node's sub-nodes.
		/// </summary>
		private UltraTreeNodeCollection treeNodeCollection;

		/// <summary>
		/// Gets the nodes associated with this node (not just checkboxNodes).
		/// </summary>
		public UltraTreeNodeCollection Nodes { get { return treeNodeCollection; } }

		/// <summary>
		/// Gets/Sets the parent tree which this node belongs to.
		/// </summary>
		public UltraTreeControl Parent
		{
			get { return this.parent; }
			set
			{
				this.parent = value;
				// Passes the tree on so the sub-node collection refers to the same control.
				this.Nodes.Parent = this.parent;
			}
		}
		private UltraTreeControl parent = null;

		/// <summary>
		/// Invalidate the parent if it can be redrawn.
		/// </summary>
		private void InvalidateParent(System.Drawing.Region region)
		{
			if(this.Parent != null)
			{
					this.Parent.Invalidate(region);
			}
		}

		/// <summary>
		/// Refreshes the parent.
		/// </summary>
		private void Refresh()
		{
			if(this.Parent != null)
			{
				this.Parent.Refresh();
			}
		}
		#endregion

		#region Checkbox variables
		/// <summary>
		/// Gets/Sets whether this node is checked or not.
		/// </summary>
		public bool Checked
		{
			get { return isChecked; }
			set
			{
				isChecked = value;
				// Handlers run on every assignment, even when the value does not change, and
				// before the repaint.
				if(checkChanged != null)
					checkChanged(this, new System.EventArgs());

				this.InvalidateParent(CheckBoxArea);
			}
		}
		private bool isChecked = false;

		/// <summary>
		/// Gets/Sets whether this node is semi-checked or not.
		/// </summary>
		public bool SemiChecked
		{
			get { return semiChecked; }
			set
			{
				semiChecked = value;
				if(checkChanged != null)
					checkChanged(this, new System.EventArgs());

				if(this.Parent != null && this.Parent.CanRedraw)
					this.InvalidateParent(CheckBoxArea);
			}
		}
		private bool semiChecked = false;

		/// <summary>
		/// Gets/Sets whether this node is selected or not.
		/// </summary>
		public bool Selected
		{
			get { return isSelected; }
			set
			{
				isSelected = value;
				if(selectionChanged != null)
					selectionChanged(this, new System.EventArgs());

				// A selection change refreshes the whole control, and only while it can redraw.
				if(this.Parent != null && this.Parent.CanRedraw)
					this.Refresh();
			}
		}
		private bool isSelected = false;

		/// <summary>
		/// Gets/Sets whether this node is expanded or not.
		/// </summary>
		public bool Expanded
		{
			get { return isExpanded; }
			set
			{
				isExpanded = value;
				// Expanding or collapsing changes which rows show, so the whole control is
				// refreshed.
				this.Refresh();
			}
		}

		private bool isExpanded = false;

		#endregion

		#region Events and Delegates


		/// <summary>
		/// the event fired when the checked state changes.
		/// </summary>
		public event EventHandler CheckChanged
		{
			// Synchronized add and remove lock on this node, so handlers can be attached from
			// other threads.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { checkChanged += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { checkChanged -= value; }
		}
		private EventHandler checkChanged;

		/// <summary>
		/// The event fired when the selection state changes.
		/// </summary>
		public event EventHandler SelectionChanged
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { selectionChanged += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { selectionChanged -= value; }
		}
		private EventHandler selectionChanged;

		#endregion

		#region Public variables
		#region Text
		/// <summary>
		/// Gets/Sets the Textual array of the node.
		/// </summary>
		public string[] Text
		{
			get { return text; }
			set
			{
				text = value;
				// Cached sizes belong to the old text, so they are cleared to be measured again.
				this.textSizes = null;
			}
		}
		private string[] text;
		#endregion


		/// <summary>
		/// The area that the text occupies.
		/// </summary>
		public Region TextArea;
		
		/// <summary>
		/// Gets/Sets the checkbox area.
		/// </summary>
		public Region CheckBoxArea;

		/// <summary>
		/// Gets/Sets the Expand Box area.
		/// </summary>
		public Region ExpandBoxArea;

		/// <summary>
		/// Returns a Region containing all of the visible parts of this node.
		/// </summary>
		public Region LastKnownDraw
		{
			get
			{
				// A node with no text area yet is treated as not drawn and gives null.
				if(this.TextArea == null)
					return null;

				// Cloned so the unions below do not change the stored TextArea.
				Region r = this.TextArea.Clone();

				// Reading this property clears ExpandBoxArea when the node has no children, so an
				// expand box left over from when it had sub-nodes is not part of the result.
				if(this.Nodes.Count == 0)
					this.ExpandBoxArea = null;

				if(this.ExpandBoxArea != null)
					r.Union(this.ExpandBoxArea);

				// Only non-standard nodes include their check box area.
				if(this.NodeType != NodeTypeEnum.Standard)
					if(this.CheckBoxArea != null)
						r.Union(this.CheckBoxArea);

				return r;
			}
		}
		#endregion
	}
}

// A small working stand-in, written from its callers, for the Raccoom.Windows.Forms tree view library
// (check-box, group and normal tree nodes), built on Windows Forms.
using System.Drawing;
using System.Windows.Forms;

namespace Raccoom.Windows.Forms
{
	public class TreeNodeBase : TreeNode
	{
		public object UserData;

		public TreeNodeBase(string text) : base(text)
		{
		}
	}

	public class TreeNodeNormal : TreeNodeBase
	{
		public TreeNodeNormal(string text) : base(text)
		{
		}
	}

	public class TreeNodeGroup : TreeNodeBase
	{
		public TreeNodeGroup(string text) : base(text)
		{
		}
	}

	public class TreeNodeCheckBox : TreeNodeBase
	{
		public TreeNodeCheckBox(string text) : base(text)
		{
		}
	}

	public class TreeNodeBaseCollection
	{
		private TreeNodeCollection nodes;

		internal TreeNodeBaseCollection(TreeNodeCollection nodes)
		{
			this.nodes = nodes;
		}

		public TreeNodeBase this[int index]
		{
			get { return (TreeNodeBase)nodes[index]; }
		}

		public int Add(TreeNodeBase node)
		{
			return nodes.Add(node);
		}

		public void Clear()
		{
			nodes.Clear();
		}
	}

	/// <summary>
	/// Draws a check box left of the icon of each TreeNodeCheckBox; only those nodes can be checked.
	/// </summary>
	public class TreeViewRadioBox : TreeView
	{
		public event TreeViewEventHandler ItemChecked;

		public TreeViewRadioBox()
		{
			DrawMode = TreeViewDrawMode.OwnerDrawText;
		}

		public new TreeNodeBase SelectedNode
		{
			get { return (TreeNodeBase)base.SelectedNode; }
			set { base.SelectedNode = value; }
		}

		public new TreeNodeBaseCollection Nodes
		{
			get { return new TreeNodeBaseCollection(base.Nodes); }
		}

		private Rectangle CheckBoxBounds(TreeNode node)
		{
			int left = node.Bounds.Left - 16 - (ImageList == null ? 0 : ImageList.ImageSize.Width + 3);
			return new Rectangle(left, node.Bounds.Top + (node.Bounds.Height - 13) / 2, 13, 13);
		}

		// Mono's default text drawing leaves a selected node's label white on white, so the label
		// is drawn here: highlighted while the tree has the focus, plain otherwise.
		protected override void OnDrawNode(DrawTreeNodeEventArgs e)
		{
			if (e.Node is TreeNodeCheckBox)
			{
				ControlPaint.DrawCheckBox(e.Graphics, CheckBoxBounds(e.Node), e.Node.Checked ? ButtonState.Checked | ButtonState.Flat : ButtonState.Flat);
			}
			bool highlight = (e.State & TreeNodeStates.Selected) != 0 && Focused;
			e.Graphics.FillRectangle(highlight ? SystemBrushes.Highlight : SystemBrushes.Window, e.Bounds);
			TextRenderer.DrawText(e.Graphics, e.Node.Text, Font, e.Bounds, highlight ? SystemColors.HighlightText : ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.NoPrefix);
			base.OnDrawNode(e);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			for (TreeNode node = TopNode; node != null; node = node.NextVisibleNode)
			{
				if (node is TreeNodeCheckBox && e.Button == MouseButtons.Left && CheckBoxBounds(node).Contains(e.X, e.Y))
				{
					node.Checked = !node.Checked;
					break;
				}
			}
		}

		protected override void OnBeforeCheck(TreeViewCancelEventArgs e)
		{
			e.Cancel = !(e.Node is TreeNodeCheckBox);
			if (!e.Cancel)
			{
				base.OnBeforeCheck(e);
			}
		}

		protected override void OnAfterCheck(TreeViewEventArgs e)
		{
			base.OnAfterCheck(e);
			if (ItemChecked != null)
			{
				ItemChecked(this, e);
			}
		}
	}
}

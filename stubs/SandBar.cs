// A small working stand-in, written from its callers, for the TD.SandBar menu/toolbar/docking
// library, built on Windows Forms (bars are ToolStrips, items map to ToolStripItems).
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace TD.SandBar
{
	public class SandBarManager : Component
	{
		public Form OwnerForm { get; set; }
		public ToolBarContainer TopContainer { get; set; }
		public ToolBarContainer BottomContainer { get; set; }
		public ToolBarContainer LeftContainer { get; set; }
		public ToolBarContainer RightContainer { get; set; }
	}

	public class ToolBarContainer : Control
	{
		public SandBarManager Manager { set { } }
	}

	public class ToolBar : ToolStrip
	{
		private ImageList images;

		public ToolBar()
		{
			Buttons = new ToolbarItemCollection(this, Items);
		}

		public ToolbarItemCollection Buttons { get; private set; }
		/// <summary>
		/// DockLine and Guid are dropped in this stub, so a toolbar is not placed on a dock row or
		/// identified by its guid the way the library does.
		/// </summary>
		public int DockLine { set { } }
		public Guid Guid { set { } }

		public new ImageList ImageList
		{
			get { return images; }
			set
			{
				images = value;
				foreach (ToolbarItemBase item in Buttons)
					item.Sync();
			}
		}
	}

	public class MenuBar : ToolBar
	{
		public MenuBar()
		{
			GripStyle = ToolStripGripStyle.Hidden;
		}

		public void SetSandBarMenu(Control control, ContextMenuBarItem menu)
		{
			control.ContextMenuStrip = menu.Strip;
		}
	}

	public class ToolbarItemCollection : IEnumerable
	{
		private readonly ArrayList list = new ArrayList();
		private readonly object owner;
		private readonly ToolStripItemCollection target;

		internal ToolbarItemCollection(object owner, ToolStripItemCollection target)
		{
			this.owner = owner;
			this.target = target;
		}

		public void AddRange(ToolbarItemBase[] items)
		{
			foreach (ToolbarItemBase item in items)
				Add(item);
		}

		public MenuButtonItem Add(string text, EventHandler onActivate)
		{
			MenuButtonItem item = new MenuButtonItem();
			item.Text = text;
			item.Activate += onActivate;
			Add(item);
			return item;
		}

		private void Add(ToolbarItemBase item)
		{
			list.Add(item);
			item.Owner = owner;
			if (!(item is ContextMenuBarItem))
			{
				target.Add(item.Separator);
				target.Add(item.Item);
			}
			item.Sync();
		}

		public void Clear()
		{
			list.Clear();
			target.Clear();
		}

		public IEnumerator GetEnumerator()
		{
			return list.GetEnumerator();
		}
	}

	public abstract class ToolbarItemBase
	{
		internal readonly ToolStripItem Item;
		internal readonly ToolStripSeparator Separator = new ToolStripSeparator();
		internal object Owner;
		private bool beginGroup;
		private int imageIndex = -1;

		public event EventHandler Activate;

		internal ToolbarItemBase(ToolStripItem item)
		{
			Item = item;
			Separator.Available = false;
			item.Click += delegate
			{
				if (Activate != null && Item.Enabled)
					Activate(this, EventArgs.Empty);
			};
		}

		public string Text { get { return Item.Text; } set { Item.Text = value; } }
		public bool Enabled { get { return Item.Enabled; } set { Item.Enabled = value; } }
		public string ToolTipText { get { return Item.ToolTipText; } set { Item.ToolTipText = value; } }
		public bool Visible { get { return Item.Available; } set { Item.Available = value; Separator.Available = beginGroup && value; } }
		public bool BeginGroup { get { return beginGroup; } set { beginGroup = value; Separator.Available = value && Item.Available; } }
		public int ImageIndex { get { return imageIndex; } set { imageIndex = value; Sync(); } }

		internal ImageList Images
		{
			get
			{
				if (Owner is ToolBar)
					return ((ToolBar)Owner).ImageList;
				return Owner is ToolbarItemBase ? ((ToolbarItemBase)Owner).Images : null;
			}
		}

		internal virtual void Sync()
		{
			ImageList il = Images;
			Item.Image = il != null && imageIndex >= 0 && imageIndex < il.Images.Count ? il.Images[imageIndex] : null;
		}
	}

	public class ButtonItem : ToolbarItemBase
	{
		public ButtonItem() : base(new ToolStripButton()) { }
	}

	public class MenuPopupEventArgs : EventArgs
	{
	}

	public abstract class MenuItemBase : ToolbarItemBase
	{
		public delegate void BeforePopupEventHandler(object sender, MenuPopupEventArgs e);

		public event BeforePopupEventHandler BeforePopup;

		internal MenuItemBase(ToolStripDropDownItem item) : this(item, item.DropDownItems) { }

		internal MenuItemBase(ToolStripItem item, ToolStripItemCollection children) : base(item)
		{
			MenuItems = new ToolbarItemCollection(this, children);
		}

		public ToolbarItemCollection MenuItems { get; private set; }

		internal void OnBeforePopup()
		{
			if (BeforePopup != null)
				BeforePopup(this, new MenuPopupEventArgs());
		}

		internal override void Sync()
		{
			base.Sync();
			foreach (ToolbarItemBase item in MenuItems)
				item.Sync();
		}
	}

	public class MenuBarItem : MenuItemBase
	{
		public MenuBarItem() : base(new ToolStripDropDownButton { ShowDropDownArrow = false }) { }
	}

	public class MenuButtonItem : MenuItemBase
	{
		public MenuButtonItem() : base(new ToolStripMenuItem()) { }
	}

	public class ContextMenuBarItem : MenuItemBase
	{
		internal readonly ContextMenuStrip Strip;

		public ContextMenuBarItem() : this(new ContextMenuStrip()) { }

		private ContextMenuBarItem(ContextMenuStrip strip) : base(new ToolStripMenuItem(), strip.Items)
		{
			Strip = strip;
			strip.Opening += delegate(object sender, CancelEventArgs e)
			{
				OnBeforePopup();
				e.Cancel = strip.Items.Count == 0;
			};
		}
	}

	public class ContainerBar : Control
	{
		public ContainerBar()
		{
			Dock = DockStyle.Right;
			ResizeRedraw = true;
		}

		public override Rectangle DisplayRectangle
		{
			get { return new Rectangle(3, 28, Width - 6, Height - 31); }
		}

		/// <summary>
		/// Closable, AddRemoveButtonsVisible and Guid are ignored here. This bar draws only a
		/// caption strip and has no close or add/remove buttons.
		/// </summary>
		public bool Closable { set { } }
		public bool AddRemoveButtonsVisible { set { } }
		public Guid Guid { set { } }

		protected override void OnPaint(PaintEventArgs e)
		{
			e.Graphics.FillRectangle(SystemBrushes.ActiveCaption, 0, 0, Width, 25);
			TextRenderer.DrawText(e.Graphics, Text, Font, new Rectangle(4, 0, Width - 4, 25), SystemColors.ActiveCaptionText, TextFormatFlags.VerticalCenter);
		}
	}

	public class ContainerBarClientPanel : Control
	{
		public ContainerBarClientPanel()
		{
			Dock = DockStyle.Fill;
		}
	}
}

/*
 * Holds three property-grid objects for a script editor, each a DynamicTypeDescriptor that is also
 * an IComponent, with one shared static instance per class. Read-only string properties show fixed
 * prompt text, and their Editor attributes attach UI type editors that do the real work when
 * clicked. GetLocalizedName overrides supply the labels the grid shows. The MethodName and
 * ColumnNameFlag setters in showMethodOptions write through to the tree node currently selected in
 * scriptEditor.Editor.tvExplorer and to the matching record in scriptEditor.Editor.DocMethods, so
 * that node must be selected before either is set.
 */
using System;
using System.Web;
using System.Collections;
using System.Xml;
using System.Management;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
namespace WELVATO.CMSCreator2
{
	#region method stuff
	[Serializable()]
	public class showMethodTypeOptions : CustomControls.ApplicationBlocks.DynamicTypeDescriptor, IComponent, IDisposable
	{
		/// <summary>
		/// Shared instance that callers can hand to a property grid instead of building a new
		/// object each time.
		/// </summary>
		public static showMethodTypeOptions ShowMethodTypeOptions= new showMethodTypeOptions();
	
		private string sAddMethod="Click the button to configure.";
		public string sMethodType="";

		public event EventHandler Disposed;

		/// <summary>
		/// Backing store for the IComponent Site; it is only stored and returned.
		/// </summary>
		private ISite _curISBNSite;
		[Browsable(false)]
		public virtual ISite Site
		{
			get
			{
				return _curISBNSite;
			}
			set
			{
				_curISBNSite = value;
			}
		}
		/// <summary>
		/// Returns the display label for a known property name; any other name falls back to the
		/// base behaviour.
		/// </summary>
		public override string GetLocalizedName(string Name)
		{
			switch(Name)
			{
				case "AddMethod": return "Add Method";
			}
			return base.GetLocalizedName (Name);
		}
		/// <summary>
		/// Only raises Disposed, with EventArgs.Empty, and only when there are subscribers; no
		/// other state is released.
		/// </summary>
		public virtual void Dispose()
		{
			if (Disposed != null)
			{
				Disposed(this, System.EventArgs.Empty);
			}
		}
		#region constructor/destructor
		public showMethodTypeOptions()
		{
        
		}
		#endregion
		/// <summary>
		/// ReadOnly stops the value from being typed in the grid, while the Editor attribute still
		/// shows the button that opens AddMethodUITypeEditor.
		/// </summary>
		[ReadOnly(true)]
		[Category("Methods"), Description("Click the button to add a new method to this category"),
		DefaultValue("(none)"), Editor(typeof(AddMethodUITypeEditor), typeof(UITypeEditor))]
		public string AddMethod
		{
			get
			{
				return sAddMethod;
			}
		}
	}



	[Serializable()]
	public class showMethodOptions : CustomControls.ApplicationBlocks.DynamicTypeDescriptor, IComponent, IDisposable
	{
		public static showMethodOptions ShowMethodOptions = new showMethodOptions();

		private string sMapsTo="Click the button to configure.";
		private string sMethodDelete="Click the button to delete.";
		public int iMethodID=0;
		private string sMethodName="";
		private string sColumnNameFlag="";

		public event EventHandler Disposed;

		private ISite _curISBNSite;
		[Browsable(false)]
		public virtual ISite Site
		{
			get
			{
				return _curISBNSite;
			}
			set
			{
				_curISBNSite = value;
			}
		}
		/// <summary>
		/// Gives labels to four property names; any other name falls back to the base behaviour.
		/// </summary>
		public override string GetLocalizedName(string Name)
		{
			switch(Name)
			{
				case "MapsTo": return "Applies To Data Types";
				case "MethodName": return "Method Name";
                case "MethodDelete": return "Delete Method";
				case "ColumnNameFlag": return "Column Name Flag";
			}
			return base.GetLocalizedName (Name);
		}
		public virtual void Dispose()
		{
			if (Disposed != null)
			{
				Disposed(this, System.EventArgs.Empty);
			}
		}
		#region constructor/destructor
		public showMethodOptions()
		{
        
		}
		#endregion
		[ReadOnly(true)]
		[Category("Method"), Description("Click the button to map this method to data types."),
		DefaultValue("(none)"), Editor(typeof(MapsToUITypeEditor), typeof(UITypeEditor))]
		public string MapsTo
		{
			get
			{
				return sMapsTo;
			}
		}

		[Category("Method")]
		[Description("The name of the method")]
		[DefaultValue("(none)")]
		public string MethodName
		{
			get
			{
				return sMethodName;
			}
			// Updates the backing field, the selected node's text and the method's XML record in
			// that order.
			set
			{
				sMethodName = value;
				scriptEditor.Editor.tvExplorer.SelectedNode.Text = sMethodName;
                
				// The node's Tag must hold the method ID as an integer, or int.Parse throws.
				int MethodID = int.Parse(scriptEditor.Editor.tvExplorer.SelectedNode.Tag.ToString());

				// Method records sit under the document's second child node. Each record's first
				// child holds its ID and its second child holds its name.
				XmlNode root = scriptEditor.Editor.DocMethods.ChildNodes[1];
				foreach(XmlNode node in root)
				{
					IEnumerator en = node.GetEnumerator();

					en.MoveNext();
					XmlNode xnScriptID = (XmlNode)en.Current;
					if(xnScriptID.InnerText == MethodID.ToString())
					{
						// For example, with Tag "7", the record whose first child reads "7" has
						// its second child set to the new name.
						en.MoveNext();
						XmlNode xn = (XmlNode)en.Current;
						xn.InnerText = sMethodName;
					}
				}
			}
		}

		[Category("Method")]
		[Description("If the column name ends in this text then use this method for the field as a default.")]
		[DefaultValue("(none)")]
		public string ColumnNameFlag
		{
			get
			{
				return sColumnNameFlag;
			}
			// Uses the same record lookup as MethodName, but writes to a different child of the
			// matching record.
			set
			{
				sColumnNameFlag = value;
				scriptEditor.Editor.tvExplorer.SelectedNode.Text = sMethodName;
                
				int MethodID = int.Parse(scriptEditor.Editor.tvExplorer.SelectedNode.Tag.ToString());

				XmlNode root = scriptEditor.Editor.DocMethods.ChildNodes[1];
				foreach(XmlNode node in root)
				{
					IEnumerator en = node.GetEnumerator();

					en.MoveNext();
					XmlNode xnScriptID = (XmlNode)en.Current;
					if(xnScriptID.InnerText == MethodID.ToString())
					{
						// Starting from the ID child, eight more MoveNext calls land on the
						// record's ninth child, which receives the flag text.
						for(int i = 0; i < 8; i++)
						{
							en.MoveNext();
						}
						XmlNode xn = (XmlNode)en.Current;
						xn.InnerText = sColumnNameFlag;
					}
				}
			}
		}

        
		[ReadOnly(true)]
		[Category("Method"), Description("Click the button to delete this method."),
		DefaultValue("(none)"), Editor(typeof(DeleteMethodUITypeEditor), typeof(UITypeEditor))]
		public string MethodDelete
		{
			get
			{
				return sMethodDelete;
			}
		}
	}

	/// <summary>
	/// Follows the same pattern for code variables: the read-only Variables property opens
	/// EditVariablesUITypeEditor.
	/// </summary>
	[Serializable()]
	public class showCodeOptions : CustomControls.ApplicationBlocks.DynamicTypeDescriptor, IComponent, IDisposable
	{
		public static showCodeOptions ShowCodeOptions= new showCodeOptions();
	
		private string sVariables="Click the button to configure.";
		public int iMethodID=0;
		public string sCodeType="";

		public event EventHandler Disposed;

		private ISite _curISBNSite;
		[Browsable(false)]
		public virtual ISite Site
		{
			get
			{
				return _curISBNSite;
			}
			set
			{
				_curISBNSite = value;
			}
		}
		/// <summary>
		/// Adds no labels of its own and passes every name to the base.
		/// </summary>
		public override string GetLocalizedName(string Name)
		{
			return base.GetLocalizedName (Name);
		}
		public virtual void Dispose()
		{
			if (Disposed != null)
			{
				Disposed(this, System.EventArgs.Empty);
			}
		}
		#region constructor/destructor
		public showCodeOptions()
		{
        
		}
		#endregion

		[Category("Code Variables")]
		[ReadOnly(true)]
		[DefaultValue("(none)")]
		[Description("Click the button to manage the code variables.")]
		[Editor(typeof(EditVariablesUITypeEditor), typeof(UITypeEditor))]
		public string Variables
		{
			get
			{
				return sVariables;
			}
		}
	}
	#endregion
}

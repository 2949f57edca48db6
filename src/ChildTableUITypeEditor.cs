using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.ComponentModel;

namespace WELVATO.CMSCreator2
{
	/// <summary>
	/// Property-grid editor that opens the child-table editor for the table at iCurrentTableIndex.
	/// </summary>
	public class ChildTableUITypeEditor : UITypeEditor  
	{  
		public ChildTableUITypeEditor(){}
		// Okay, it calls the child tables GUI here...
	
		public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)  
		{  
			return UITypeEditorEditStyle.Modal;   
		}  
   
		public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, System.IServiceProvider provider, object value)  
		{  
			IWindowsFormsEditorService edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));  
			if (edSvc == null)  
			{  
				return null;
			}
			
			// Call the function here...
			ChildTables.DoChildTables(((site.classTable)site.CurrentSite.arraylistAllTables[site.CurrentSite.iCurrentTableIndex]).ChildTables);

			// The list was edited in place, so the property keeps the same list.
			return value;
		}  
	}  
}

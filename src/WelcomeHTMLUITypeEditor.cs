/*
 * Lets a property grid open the welcome HTML editor as a modal dialog, then returns the site's
 * WelcomeHTML as the new value.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.ComponentModel;

namespace WELVATO.CMSCreator2
{
	public class WelcomeHTMLUITypeEditor : UITypeEditor
	{
		public WelcomeHTMLUITypeEditor()
		{
		}
		public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;  
		}  
   
		public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, System.IServiceProvider provider, object value)  
		{  
			IWindowsFormsEditorService edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));  
			// Without the editor service no dialog can be shown, so null is returned.
			if (edSvc == null)  
			{  
				return null;
			}  
   
			WelcomeHTML.DoWelcomeHTML();
			// The dialog is expected to update site.CurrentSite.WelcomeHTML, so the value passed
			// in is ignored.
			return site.CurrentSite.WelcomeHTML.ToString();

		}
	}
}

using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace WELVATO.CMSCreator2
{
	// Property-grid "..." editors: each opens the dialog its context-menu twin in CMSManager opens.
	public class ConnectionPickUITypeEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (provider.GetService(typeof(IWindowsFormsEditorService)) == null)
			{
				return value;
			}
			string q = site.CurrentSite.ModifyConnection();
			return q != "" ? q : value;
		}
	}

	public class FilePickUITypeEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (provider.GetService(typeof(IWindowsFormsEditorService)) == null)
			{
				return value;
			}
			FolderBrowserDialog fb = new FolderBrowserDialog();
			fb.SelectedPath = (string)value;
			fb.Description = "Please select the directory.";
			if (fb.ShowDialog() == DialogResult.OK)
			{
				return fb.SelectedPath + "\\";
			}
			return value;
		}
	}

	public class FieldOrderUITypeEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (provider.GetService(typeof(IWindowsFormsEditorService)) == null)
			{
				return value;
			}
			FieldOrderer.DoFieldOrderer();
			return value;
		}
	}

	public class TableQueryUITypeEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (provider.GetService(typeof(IWindowsFormsEditorService)) == null)
			{
				return value;
			}
			QueryBuilder.DoQueryBuilder(((site.masterQuery)value).sMasterQuery, "", 3);
			return value;
		}
	}

	public class ForeignKeyCollectionUITypeEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (provider.GetService(typeof(IWindowsFormsEditorService)) == null)
			{
				return value;
			}
			collection.DoCollection((ArrayList)value);
			return value;
		}
	}

	public class CustomizeColumnQueryUITypeEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (provider.GetService(typeof(IWindowsFormsEditorService)) == null)
			{
				return value;
			}
			JoinBuilder.DoJoinBuilder();
			return value;
		}
	}

	public class UserAccessUITypeEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (provider.GetService(typeof(IWindowsFormsEditorService)) == null)
			{
				return value;
			}
			UserBuilder.DoUserBuilder((string)value);
			return site.CurrentSite.ClassLoginConfig.SQLQueryUsers;
		}
	}

	public class UserGroupUITypeEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (provider.GetService(typeof(IWindowsFormsEditorService)) == null)
			{
				return value;
			}
			UserGroupBuilder.DoUserGroupBuilder((string)value);
			// Mono does not activate the main window again when the dialog closes, so
			// CMSManager_Activated would not refresh the groups under Users/ Groups.
			((CMSManager)Application.OpenForms["CMSManager"]).refreshUserGroups();
			return site.CurrentSite.ClassLoginConfig.SQLQueryUsergroups;
		}
	}

	public class AddMethodUITypeEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (provider.GetService(typeof(IWindowsFormsEditorService)) == null)
			{
				return value;
			}
			scriptEditor.method.addMethod();
			return value;
		}
	}

	public class MapsToUITypeEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (provider.GetService(typeof(IWindowsFormsEditorService)) == null)
			{
				return value;
			}
			scriptEditor.method.mapsTo();
			return value;
		}
	}

	public class DeleteMethodUITypeEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (provider.GetService(typeof(IWindowsFormsEditorService)) == null)
			{
				return value;
			}
			scriptEditor.method.deleteMethod();
			return value;
		}
	}

	public class EditVariablesUITypeEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (provider.GetService(typeof(IWindowsFormsEditorService)) == null)
			{
				return value;
			}
			scriptEditor.method.showVars();
			return value;
		}
	}

	public class ConfigureDisplayAsUITypeEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (provider.GetService(typeof(IWindowsFormsEditorService)) == null)
			{
				return value;
			}
			DisplayAsOptions o = (DisplayAsOptions)context.Instance;
			o.aDisplayAsOptions = ConfigureField.DoConfigure(o.aDisplayAsOptions);
			return value;
		}
	}

	public class ConfigureEditAsUITypeEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (provider.GetService(typeof(IWindowsFormsEditorService)) == null)
			{
				return value;
			}
			EditAsOptions o = (EditAsOptions)context.Instance;
			o.aEditAsOptions = ConfigureField.DoConfigure(o.aEditAsOptions);
			return value;
		}
	}

	public class ConfigureValidateAsUITypeEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (provider.GetService(typeof(IWindowsFormsEditorService)) == null)
			{
				return value;
			}
			ValidateAsOptions o = (ValidateAsOptions)context.Instance;
			o.aValidateAsOptions = ConfigureField.DoConfigure(o.aValidateAsOptions);
			return value;
		}
	}
}

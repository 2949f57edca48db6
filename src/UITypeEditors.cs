/*
 * Property-grid editors that all show a modal "..." button and hand the click to a dialog.
 * ModalUITypeEditor checks for the grid's editor service, then calls the subclass's Edit with the
 * current value. Most subclasses return the value unchanged, because their dialog writes its
 * result into site, script or options state itself. The connection and folder pickers return a new
 * value only when their dialog yields one, and the two login editors read the saved query back
 * from the login config.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace WELVATO.CMSCreator2
{
	// Property-grid "..." editors: each opens the dialog its context-menu twin in CMSManager opens.
	public abstract class ModalUITypeEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			// Without the editor service the value comes back untouched and no dialog opens.
			if (provider.GetService(typeof(IWindowsFormsEditorService)) == null)
			{
				return value;
			}
			return Edit(context, value);
		}

		protected abstract object Edit(ITypeDescriptorContext context, object value);
	}

	public class ConnectionPickUITypeEditor : ModalUITypeEditor
	{
		protected override object Edit(ITypeDescriptorContext context, object value)
		{
			string q = site.CurrentSite.ModifyConnection();
			// An empty string from ModifyConnection keeps the old connection.
			return q != "" ? q : value;
		}
	}

	public class FilePickUITypeEditor : ModalUITypeEditor
	{
		protected override object Edit(ITypeDescriptorContext context, object value)
		{
			FolderBrowserDialog fb = new FolderBrowserDialog();
			fb.SelectedPath = (string)value;
			fb.Description = "Please select the directory.";
			if (fb.ShowDialog() == DialogResult.OK)
			{
				// A trailing backslash is appended to the chosen folder, so C:\Sites becomes
				// C:\Sites\. Cancelling keeps the old path.
				return fb.SelectedPath + "\\";
			}
			return value;
		}
	}

	public class FieldOrderUITypeEditor : ModalUITypeEditor
	{
		protected override object Edit(ITypeDescriptorContext context, object value)
		{
			FieldOrderer.DoFieldOrderer();
			return value;
		}
	}

	public class TableQueryUITypeEditor : ModalUITypeEditor
	{
		protected override object Edit(ITypeDescriptorContext context, object value)
		{
			// The master query text goes to the query builder, and the same object is returned.
			QueryBuilder.DoQueryBuilder(((site.masterQuery)value).sMasterQuery, "", 3);
			return value;
		}
	}

	public class ForeignKeyCollectionUITypeEditor : ModalUITypeEditor
	{
		protected override object Edit(ITypeDescriptorContext context, object value)
		{
			// The list is handed over and the same reference returned, so any change shows only
			// through the list itself.
			collection.DoCollection((ArrayList)value);
			return value;
		}
	}

	public class CustomizeColumnQueryUITypeEditor : ModalUITypeEditor
	{
		protected override object Edit(ITypeDescriptorContext context, object value)
		{
			JoinBuilder.DoJoinBuilder();
			return value;
		}
	}

	public class UserAccessUITypeEditor : ModalUITypeEditor
	{
		protected override object Edit(ITypeDescriptorContext context, object value)
		{
			UserBuilder.DoUserBuilder((string)value);
			// The grid gets whatever users query the dialog saved in the login config, not the
			// return value of DoUserBuilder.
			return site.CurrentSite.ClassLoginConfig.SQLQueryUsers;
		}
	}

	public class UserGroupUITypeEditor : ModalUITypeEditor
	{
		protected override object Edit(ITypeDescriptorContext context, object value)
		{
			UserGroupBuilder.DoUserGroupBuilder((string)value);
			// Mono does not activate the main window again when the dialog closes, so
			// CMSManager_Activated would not refresh the groups under Users/ Groups.
			((CMSManager)Application.OpenForms["CMSManager"]).refreshUserGroups();
			// Reading the config also covers cancel and the simple-groups choice: cancel leaves
			// the saved query as it was, and simple groups leave it empty.
			return site.CurrentSite.ClassLoginConfig.SQLQueryUsergroups;
		}
	}

	public class AddMethodUITypeEditor : ModalUITypeEditor
	{
		protected override object Edit(ITypeDescriptorContext context, object value)
		{
			scriptEditor.method.addMethod();
			return value;
		}
	}

	public class MapsToUITypeEditor : ModalUITypeEditor
	{
		protected override object Edit(ITypeDescriptorContext context, object value)
		{
			scriptEditor.method.mapsTo();
			return value;
		}
	}

	public class DeleteMethodUITypeEditor : ModalUITypeEditor
	{
		protected override object Edit(ITypeDescriptorContext context, object value)
		{
			scriptEditor.method.deleteMethod();
			return value;
		}
	}

	public class EditVariablesUITypeEditor : ModalUITypeEditor
	{
		protected override object Edit(ITypeDescriptorContext context, object value)
		{
			scriptEditor.method.showVars();
			return value;
		}
	}

	public class ConfigureDisplayAsUITypeEditor : ModalUITypeEditor
	{
		protected override object Edit(ITypeDescriptorContext context, object value)
		{
			// context.Instance is the options object that owns the property, and its array is
			// replaced by whatever ConfigureField returns. The edited value itself goes back
			// unchanged.
			DisplayAsOptions o = (DisplayAsOptions)context.Instance;
			o.aDisplayAsOptions = ConfigureField.DoConfigure(o.aDisplayAsOptions);
			return value;
		}
	}

	public class ConfigureEditAsUITypeEditor : ModalUITypeEditor
	{
		protected override object Edit(ITypeDescriptorContext context, object value)
		{
			EditAsOptions o = (EditAsOptions)context.Instance;
			o.aEditAsOptions = ConfigureField.DoConfigure(o.aEditAsOptions);
			return value;
		}
	}

	public class ConfigureValidateAsUITypeEditor : ModalUITypeEditor
	{
		protected override object Edit(ITypeDescriptorContext context, object value)
		{
			ValidateAsOptions o = (ValidateAsOptions)context.Instance;
			o.aValidateAsOptions = ConfigureField.DoConfigure(o.aValidateAsOptions);
			return value;
		}
	}
}

// A small working stand-in, written from its callers, for the CustomControls library (localised,
// per-object dynamic property descriptions for the Windows Forms PropertyGrid), built on .NET.
using System;
using System.Collections;
using System.ComponentModel;

namespace CustomControls.HelperClasses
{
	[Serializable]
	public class PropertyCommand
	{
		internal string PropertyName;
		private bool readOnly;

		public PropertyCommand(string propertyName, bool readOnly, bool visible)
		{
			PropertyName = propertyName;
			this.readOnly = readOnly;
		}

		public bool ReadOnly
		{
			get { return readOnly; }
			set { readOnly = value; }
		}
	}

	[Serializable]
	public class PropertyCommands
	{
		private Hashtable commands = new Hashtable();

		public bool Contains(string propertyName)
		{
			return commands.Contains(propertyName);
		}

		public PropertyCommand this[string propertyName]
		{
			get { return (PropertyCommand)commands[propertyName]; }
		}

		public void Add(PropertyCommand command)
		{
			commands[command.PropertyName] = command;
		}
	}
}

namespace CustomControls.Globalization
{
	public class Dictionary
	{
		private static Hashtable table = new Hashtable();

		public static string Translate(string key)
		{
			return (string)table[key];
		}
	}
}

namespace CustomControls.ApplicationBlocks
{
	using CustomControls.HelperClasses;

	/// <summary>
	/// Shows each public property under GetLocalizedName with GetLocalizedDescription, read-only when its
	/// PropertyCommands entry says so.
	/// </summary>
	[Serializable]
	public class DynamicTypeDescriptor : ICustomTypeDescriptor
	{
		private PropertyCommands propertyCommands = new PropertyCommands();

		protected DynamicTypeDescriptor()
		{
		}

		[Browsable(false)]
		public PropertyCommands PropertyCommands
		{
			get { return propertyCommands; }
		}

		public virtual string GetLocalizedName(string name)
		{
			return name;
		}

		public virtual string GetLocalizedDescription(string name)
		{
			PropertyDescriptor property = TypeDescriptor.GetProperties(this, true)[name];
			return property == null ? "" : property.Description;
		}

		AttributeCollection ICustomTypeDescriptor.GetAttributes()
		{
			return TypeDescriptor.GetAttributes(this, true);
		}

		string ICustomTypeDescriptor.GetClassName()
		{
			return TypeDescriptor.GetClassName(this, true);
		}

		string ICustomTypeDescriptor.GetComponentName()
		{
			return TypeDescriptor.GetComponentName(this, true);
		}

		TypeConverter ICustomTypeDescriptor.GetConverter()
		{
			return TypeDescriptor.GetConverter(this, true);
		}

		EventDescriptor ICustomTypeDescriptor.GetDefaultEvent()
		{
			return TypeDescriptor.GetDefaultEvent(this, true);
		}

		PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty()
		{
			return TypeDescriptor.GetDefaultProperty(this, true);
		}

		object ICustomTypeDescriptor.GetEditor(Type editorBaseType)
		{
			return TypeDescriptor.GetEditor(this, editorBaseType, true);
		}

		EventDescriptorCollection ICustomTypeDescriptor.GetEvents()
		{
			return TypeDescriptor.GetEvents(this, true);
		}

		EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute[] attributes)
		{
			return TypeDescriptor.GetEvents(this, attributes, true);
		}

		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties()
		{
			return ((ICustomTypeDescriptor)this).GetProperties(null);
		}

		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] attributes)
		{
			PropertyDescriptorCollection properties = new PropertyDescriptorCollection(null);
			foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(this, attributes, true))
			{
				properties.Add(new LocalizedPropertyDescriptor(this, property));
			}
			return properties;
		}

		object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd)
		{
			return this;
		}

		private class LocalizedPropertyDescriptor : PropertyDescriptor
		{
			private DynamicTypeDescriptor owner;
			private PropertyDescriptor property;

			public LocalizedPropertyDescriptor(DynamicTypeDescriptor owner, PropertyDescriptor property) : base(property)
			{
				this.owner = owner;
				this.property = property;
			}

			// Mono's PropertyGrid drops a whole category when one of its properties is labelled
			// with the category's name (Table Prefix, Column Prefix): a trailing space keeps both.
			public override string DisplayName
			{
				get { return owner.GetLocalizedName(Name) == Category ? Category + " " : owner.GetLocalizedName(Name); }
			}

			public override string Description
			{
				get { return owner.GetLocalizedDescription(Name); }
			}

			public override bool IsReadOnly
			{
				get { return property.IsReadOnly || owner.PropertyCommands.Contains(Name) && owner.PropertyCommands[Name].ReadOnly; }
			}

			public override Type ComponentType
			{
				get { return property.ComponentType; }
			}

			public override Type PropertyType
			{
				get { return property.PropertyType; }
			}

			public override bool CanResetValue(object component)
			{
				return property.CanResetValue(component);
			}

			public override object GetValue(object component)
			{
				return property.GetValue(component);
			}

			public override void ResetValue(object component)
			{
				property.ResetValue(component);
			}

			public override void SetValue(object component, object value)
			{
				property.SetValue(component, value);
			}

			public override bool ShouldSerializeValue(object component)
			{
				return property.ShouldSerializeValue(component);
			}
		}
	}
}

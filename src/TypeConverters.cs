using System;
using System.ComponentModel;
using System.Globalization;

namespace WELVATO.CMSCreator2
{
	// Property-grid converters: drop-down lists of styles and methods, and the one-line text of
	// the method options and queries.
	public class StyleConverter : StringConverter
	{
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			return true;
		}

		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			return new StandardValuesCollection(site.CurrentSite.strarrStyle);
		}
	}

	public class DisplayAsConverter : StringConverter
	{
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			return true;
		}

		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			site.classColumns col = (site.classColumns)((site.classTable)site.CurrentSite.arraylistAllTables[site.CurrentSite.iCurrentTableIndex]).Columns[site.CurrentSite.iCurrentColumnIndex];
			return new StandardValuesCollection(site.CurrentSite.sAvailableMethods(col.DataType, "DISPLAY"));
		}
	}

	public class EditAsConverter : StringConverter
	{
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			return true;
		}

		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			site.classColumns col = (site.classColumns)((site.classTable)site.CurrentSite.arraylistAllTables[site.CurrentSite.iCurrentTableIndex]).Columns[site.CurrentSite.iCurrentColumnIndex];
			return new StandardValuesCollection(site.CurrentSite.sAvailableMethods(col.DataType, "EDIT"));
		}
	}

	public class ValidateAsConverter : StringConverter
	{
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			return true;
		}

		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			site.classColumns col = (site.classColumns)((site.classTable)site.CurrentSite.arraylistAllTables[site.CurrentSite.iCurrentTableIndex]).Columns[site.CurrentSite.iCurrentColumnIndex];
			return new StandardValuesCollection(site.CurrentSite.sAvailableMethods(col.DataType, "VALIDATE"));
		}
	}

	public class DisplayAsOptionsConverter : ExpandableObjectConverter
	{
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string) && value is DisplayAsOptions)
			{
				return ((DisplayAsOptions)value).FormatMethod;
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}

	public class EditAsOptionsConverter : ExpandableObjectConverter
	{
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string) && value is EditAsOptions)
			{
				return ((EditAsOptions)value).FormatMethod;
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}

	public class ValidateAsOptionsConverter : ExpandableObjectConverter
	{
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string) && value is ValidateAsOptions)
			{
				return ((ValidateAsOptions)value).FormatMethod;
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}

	public class CustomizeMasterQueryConverter : TypeConverter
	{
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string) && value is site.masterQuery)
			{
				return ((site.masterQuery)value).sMasterQuery;
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}

	public class CustomizeQueryConverter : TypeConverter
	{
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string) && value is site.customQuery)
			{
				return ((site.customQuery)value).bEnabled ? ((site.customQuery)value).sSelect : "(none)";
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}

/*
 * Supplies property-grid text and value lists. ListConverter turns its values into a closed
 * drop-down. StyleConverter fills it with the site's styles, and the three method converters fill
 * it with methods of their kind for the current column, read through site.CurrentSite indexes when
 * the list opens. The remaining converters keep their objects expandable or plain but show one
 * string for them: the chosen format method, the master query text or the custom select text.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace WELVATO.CMSCreator2
{
	// Property-grid converters: drop-down lists of styles and methods, and the one-line text of
	// the method options and queries.
	public abstract class ListConverter : StringConverter
	{
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			// Returning true here, together with exclusive values below, makes the grid show a
			// drop-down that accepts no typed text.
			return true;
		}

		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			return true;
		}
	}

	public class StyleConverter : ListConverter
	{
		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			return new StandardValuesCollection(site.CurrentSite.strarrStyle);
		}
	}

	// The methods of one kind that methods.xml maps to the selected column's type.
	public abstract class MethodListConverter : ListConverter
	{
		private string sMethodType;

		protected MethodListConverter(string methodType)
		{
			// The kind string is fixed by each subclass constructor: DISPLAY, EDIT or VALIDATE.
			sMethodType = methodType;
		}

		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			// Uses the site's current table and column indexes, so they must be set before the
			// list opens. The column's DataType and this converter's kind select the methods.
			site.classColumns col = (site.classColumns)((site.classTable)site.CurrentSite.arraylistAllTables[site.CurrentSite.iCurrentTableIndex]).Columns[site.CurrentSite.iCurrentColumnIndex];
			return new StandardValuesCollection(site.CurrentSite.sAvailableMethods(col.DataType, sMethodType));
		}
	}

	public class DisplayAsConverter : MethodListConverter
	{
		public DisplayAsConverter() : base("DISPLAY") {}
	}

	public class EditAsConverter : MethodListConverter
	{
		public EditAsConverter() : base("EDIT") {}
	}

	public class ValidateAsConverter : MethodListConverter
	{
		public ValidateAsConverter() : base("VALIDATE") {}
	}

	public class DisplayAsOptionsConverter : ExpandableObjectConverter
	{
		/// <summary>
		/// Only string conversion is overridden, so the collapsed row shows FormatMethod while the
		/// expanded row still lists the options' properties.
		/// </summary>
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
				// A disabled custom query reads "(none)" whatever its select text holds.
				return ((site.customQuery)value).bEnabled ? ((site.customQuery)value).sSelect : "(none)";
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}

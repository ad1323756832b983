/*
 * Lets TypeDescriptor users, such as property editors, show a UserAngularMeasurement as text and
 * turn typed text back into one. ConvertTo returns the object's ToString. ConvertFrom parses the
 * text with the decimal type converter, builds a new measurement and assigns the parsed number to
 * its Value. The new measurement copies the edited property's object when the context provides
 * one.
 */
using System;
using System.ComponentModel;

namespace Fenlenex.Units
{
    public class UserAngularMeasurementConverter : TypeConverter
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(String);
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string);
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            // Expects value to be a non-null UserAngularMeasurement; anything else throws here or
            // on the next line.
            UserAngularMeasurement item = (UserAngularMeasurement)value;
            return item.ToString();
        }

        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            string v = (string)value;
            TypeConverter typeConverter = System.ComponentModel.TypeDescriptor.GetConverter(typeof(decimal));
            if (typeConverter != null)
            {
                decimal d = 0;
                try
                {
                    // Parsed in the culture given, the current one when none is, so the text that
                    // ConvertTo's ToString writes reads back.
                    d = (decimal)typeConverter.ConvertFrom(context, culture, v);
                }
                catch (Exception ex)
                {
                    // Unparsable text, such as "abc", is only traced and becomes 0, so the caller
                    // still gets a measurement, with value 0.
                    System.Diagnostics.Trace.WriteLine(String.Format("UserAngularMeasurementConverter.ConvertFrom exception: {0}", ex.Message));
                    d = 0;
                }
                // A property editor passes the property being edited; the new object keeps its
                // range and decimal places.
                UserAngularMeasurement edited = (context != null && context.PropertyDescriptor != null) ? context.PropertyDescriptor.GetValue(context.Instance) as UserAngularMeasurement : null;
                UserAngularMeasurement item = (edited != null) ? new UserAngularMeasurement(edited) : new UserAngularMeasurement();
                // Value is set after the copy, so the parsed number replaces the copied one while
                // range and decimal places stay.
                item.Value = d;
                return item;
            }
            return null;
        }

    }
}

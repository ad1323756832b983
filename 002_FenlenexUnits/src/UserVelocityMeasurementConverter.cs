using System;
using System.ComponentModel;

namespace Fenlenex.Units
{
    /// <summary>
    /// Property grid text conversion for UserVelocityMeasurement; the text is in the current user
    /// unit.
    /// </summary>
    public class UserVelocityMeasurementConverter : TypeConverter
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(String);
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(String);
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            // Throws InvalidCastException if value is not a UserVelocityMeasurement.
            UserVelocityMeasurement item = (UserVelocityMeasurement)value;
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
                    // The text is parsed in the culture given, the current one when none is, so
                    // ConvertTo output parses back in a locale with a comma decimal.
                    d = (decimal)typeConverter.ConvertFrom(context, culture, v);
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine(String.Format("UserVelocityMeasurementConverter.ConvertFrom exception: {0}", ex.Message));
                    // Bad or empty input becomes 0 rather than an error.
                    d = 0;
                }
                // A property editor passes the property being edited; the new object keeps its
                // range and precision, else the defaults.
                UserVelocityMeasurement edited = (context != null && context.PropertyDescriptor != null) ? context.PropertyDescriptor.GetValue(context.Instance) as UserVelocityMeasurement : null;
                UserVelocityMeasurement item = (edited != null) ? new UserVelocityMeasurement(edited) : new UserVelocityMeasurement();
                // Assigning through Value converts from the user unit to mm/sec.
                item.Value = d;
                return item;
            }
            return null;
        }

    }
}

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
                    // The text is parsed with the invariant culture, while ConvertTo output uses
                    // the current culture, so a comma decimal in some locales will not parse back.
                    d = (decimal)typeConverter.ConvertFromInvariantString(v);
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine(String.Format("UserVelocityMeasurementConverter.ConvertFrom exception: {0}", ex.Message));
                    // Bad or empty input becomes 0 rather than an error.
                    d = 0;
                }
                UserVelocityMeasurement item = new UserVelocityMeasurement();
                // Assigning through Value converts from the user unit to mm/sec; the new object
                // keeps the default range and precision.
                item.Value = d;
                return item;
            }
            return null;
        }

    }
}

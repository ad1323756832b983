using System;
using System.ComponentModel;

namespace Fenlenex.Units
{
    /// <summary>
    /// Lets a property grid show a UserAngularMeasurement as plain text and read it back from text;
    /// only string is accepted in either direction.
    /// </summary>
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
            // Throws InvalidCastException if value is not a UserAngularMeasurement;
            // destinationType is not checked here.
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
                    // Parsed with the invariant culture, so "1.5" is read as one and a half
                    // whatever the user's locale, while ConvertTo's ToString output follows the
                    // current culture.
                    d = (decimal)typeConverter.ConvertFromInvariantString(v);
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine(String.Format("UserAngularMeasurementConverter.ConvertFrom exception: {0}", ex.Message));
                    // Any parse failure, including an empty string, turns into a measurement of 0
                    // instead of an error shown to the user.
                    d = 0;
                }
                UserAngularMeasurement item = new UserAngularMeasurement();
                item.Value = d;
                return item;
            }
            return null;
        }

    }
}

using System;
using System.Linq;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Diagnostics;

namespace Fenlenex.Units
{
    /// <summary>
    /// Distance measurement expressed in user measurement units.
    /// </summary>
    /// <remarks>
    /// Wraps a distance measurement (stored internally as <see cref="DistanceMeasurement"/>)
    /// and exposes distance value, units, minimum, and maximum as user units rather than
    /// system default units.
    /// </remarks>
    [TypeConverter(typeof(UserDistanceMeasurementConverter))]
    public class UserDistanceMeasurement : IMeasurement
    {
        /// <summary>
        /// Underlying distance measurement.
        /// </summary>
        private readonly DistanceMeasurement _msmt;


        /// <summary>
        /// Initializes the <see cref="UserDistanceMeasurement"/> object.
        /// </summary>
        public UserDistanceMeasurement()
        {
            // Constructor defaults of the inner DistanceMeasurement apply, in millimetres.
            _msmt = new DistanceMeasurement();
        }


        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="value">The value to copy.</param>
        public UserDistanceMeasurement(UserDistanceMeasurement value)
        {
            // Min and Max pass through the user-unit conversion twice, once in and once out.
            // SystemValue is copied raw, so the value itself avoids that round-trip rounding.
            _msmt = new DistanceMeasurement();
            Min = value.Min;
            Max = value.Max;
            // Assigning the value marks the copy as modified.
            SystemValue = value.SystemValue;
            DecimalPlaces = value.DecimalPlaces;
        }


        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="value">The value to copy.</param>
        public UserDistanceMeasurement(DistanceMeasurement value)
        {
            _msmt = new DistanceMeasurement(value);
        }


        /// <summary>
        /// Value in the user's preferred distance units.
        /// </summary>
        /// <remarks>
        /// Expressed in user's preferred distance units.
        /// </remarks>
        public decimal Value
        {
            get
            {
                // The conversion uses the preference at the moment of reading. Changing UserUnits
                // changes what this returns without touching the stored millimetres.
                return ConvertSystemToUser(_msmt.Value);
            }

            set
            {
                _msmt.Value = ConvertUserToSystem(value);
            }
        }


        /// <summary>
        /// Value in system units.
        /// </summary>
        /// <remarks>
        /// Required to operate as simplistic input control that doesn't support UnitNumber inputs (e.g., DistanceMeasurement).
        /// </remarks>
        public decimal SystemValue
        {
            get
            {
                return _msmt.Value;
            }
            set
            {
                // Bypasses unit conversion. The caller must supply millimetres.
                _msmt.Value = value;
            }
        }

        /// <summary>
        /// Indicates whether the current measurement has been modified by the user.
        /// </summary>
        [XmlIgnore]
        public bool IsModified 
        { 
            get 
            { 
                return _msmt.IsModified; 
            }

            set 
            { 
                _msmt.IsModified = value; 
            }
        }

        /// <summary>
        /// Convert the distance unit enum value into an abbreviated string corresponding to
        /// the current user preferred unit of measurement.
        /// </summary>
        /// <returns>Abbreviated string corresponding to the current user distance measurement preferences.</returns>
        public string UnitsAbbreviation()
        {
            // Uses the user's unit, not the stored one, so the text matches Value.
            return _msmt.ToAbbrevString(UserUnits.Instance.DistanceUnit);
        }

        /// <summary>
        /// Simple interface to return the system default unit of measurement for all internal distance measurements.
        /// </summary>
        public DistanceMeasurement.DistanceUnit SystemDefaultUnit
        {
            get { return _msmt.SystemDefaultUnit; }
        }


        /// <summary>
        /// Convenience form of printing the value with appropriate decimal places.
        /// </summary>
        public override string ToString()
        {
            // DecimalPlaces is applied to the user-unit value. 3 places give 0.001 in when the
            // preference is inches and 0.001 mm when it is millimetres.
            string fmtsel = "{0:F" + _msmt.DecimalPlaces + "}";
            string msgstr = string.Format(fmtsel, Value);
            return msgstr;
        }

        /// <summary>
        /// Convenience form of printing the value and units.
        /// </summary>
        public string ToStringExplicitUnits()
        {
            string fmtsel = "{0:F" + _msmt.DecimalPlaces + "} {1}";
            // The output has the form "2.000 in" when the preference is inches and DecimalPlaces
            // is 3.
            string msgstr = string.Format(fmtsel, Value, UnitsAbbreviation());
            return msgstr;
        }

        /// <summary>
        /// Convert range to a formatted string.
        /// </summary>
        public string RangeToString()
        {
            string fmtval = string.Format("F{0}", DecimalPlaces);
            string fmtsel = "{0:" + fmtval + "}...{1:" + fmtval + "}";
            // The range is shown in user units, converted at call time.
            return string.Format(fmtsel, Min, Max);
        }

        /// <summary>
        /// Maximum permissable value of measurement, stored in current user preferred unit of measurement.
        /// </summary>
        /// <remarks>Maximum is stored in <see cref="SystemDefaultUnit"/>,
        /// but this property returns and expects to receive a value in the current
        /// user unit of measurement, from <see cref="DistanceMeasurement.SystemDefaultUnit"/>.
        /// </remarks>
        [XmlAttribute]
        public decimal Max
        {
            get
            {
                return ConvertSystemToUser(_msmt.Max);
            }

            set
            {
                // Stored in millimetres. 2 in is stored as 50.8.
                _msmt.Max = ConvertUserToSystem(value);
            }
        }


        /// <summary>
        /// Minimum permissable value of measurement, stored in current user preferred unit of measurement.
        /// </summary>
        /// <remarks>Minimum is stored in <see cref="SystemDefaultUnit"/>,
        /// but this property returns and expects to receive a value in the current
        /// user unit of measurement, from <see cref="DistanceMeasurement.SystemDefaultUnit"/>.
        /// </remarks>
        [XmlAttribute]
        public decimal Min
        {
            get
            {
                return ConvertSystemToUser(_msmt.Min);
            }

            set
            {
                _msmt.Min = ConvertUserToSystem(value);
            }
        }


        /// <summary>
        /// Identify the number of decimal places to be used for display of the item.
        /// </summary>
        [XmlAttribute]
        public int DecimalPlaces
        {
            get
            {
                return _msmt.DecimalPlaces;
            }

            set
            {
                _msmt.DecimalPlaces = value;
            }
        }


        /// <summary>
        /// Converts a distance measurement between units.
        /// </summary>
        /// <param name="value">In the user's preferred distance units.</param>
        /// <returns>Converted measurement in system units as specific in <see cref="DistanceMeasurement.SystemDefaultUnit"/></returns>
        private static decimal ConvertUserToSystem(decimal value)
        {
            // User value to millimetres at the current preference. 2 in becomes 50.8 mm.
            return DistanceConversion.ConvertToMM(value, UserUnits.Instance.DistanceUnit);
        }


        /// <summary>
        /// Converts a distance measurement between units.
        /// </summary>
        /// <param name="value">Measurement in <see cref="DistanceMeasurement.SystemDefaultUnit"/></param>
        /// <returns>Converted measurement in the user's preferred distance units.</returns>
        private static decimal ConvertSystemToUser(decimal value)
        {
            // Millimetres to the user unit. 50.8 mm becomes 2 in, and 1000 mm becomes 1 m.
            return DistanceConversion.ConvertFromMM(value, UserUnits.Instance.DistanceUnit);
        }

    }

    /// <summary>
    /// <see cref="TypeConverter"/> implementation for converting to and from the user specified float type.
    /// </summary>
    /// <remarks>
    /// This can be used in a TypeConverter attribute by using the following syntax.
    /// <code>
    /// [TypeConverter(typeof(UserDistanceMeasurementConverter))]
    /// </code>
    /// </remarks>
    public class UserDistanceMeasurementConverter : TypeConverter
    {
        /// <summary>
        /// Determines whether the type supports specified destination type.
        /// </summary>
        /// <param name="context">Type context within serializer.</param>
        /// <param name="destinationType">Desired type to convert to.</param>
        /// <returns>True if the destination type is a string type.</returns>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return (destinationType == typeof(string));
        }


        /// <summary>
        /// Determines whether the type supports conversion from the specified source type.
        /// </summary>
        /// <param name="context">Type context within serializer.</param>
        /// <param name="sourceType">Source type to convert from.</param>
        /// <returns>True if the source type is a string type.</returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return (sourceType == typeof(string));
        }


        /// <summary>
        /// Converts given value object to the the string representation.
        /// </summary>
        /// <param name="context">Type context within serializer.</param>
        /// <param name="culture">Culture used for conversion.</param>
        /// <param name="value">Value to be converted.</param>
        /// <param name="destinationType">Destination of conversion.</param>
        /// <returns>String representation of the value.</returns>
        /// <remarks>Will throw an <see cref="InvalidCastException"/> if value is not of type <see cref="UserDistanceMeasurement"/> type.</remarks> 
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture,
            object value, Type destinationType)
        {
            // Writes only the user-unit number, without the abbreviation. Any other object type
            // throws InvalidCastException.
            UserDistanceMeasurement measured = (UserDistanceMeasurement)value;
            return measured.ToString();
        }


        /// <summary>
        /// Converts given value object to a <see cref="UserDistanceMeasurement"/> object.
        /// </summary>
        /// <param name="context">Type context within serializer.</param>
        /// <param name="culture">Culture used for conversion.</param>
        /// <param name="value">String value to be converted.</param>
        /// <returns>
        /// A <see cref="UserDistanceMeasurement"/> object whose Type converter has converted
        /// object in <paramref>value</paramref> to a native type.
        /// </returns>
        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            string str = (string)value;
            TypeConverter decimalConverter = TypeDescriptor.GetConverter(typeof(decimal));
            if (decimalConverter != null)
            {
                decimal new_val = 0;
                try
                {
                    // Parses in the culture argument, the current culture when none is given, as
                    // ConvertTo writes it.
                    new_val = (decimal)decimalConverter.ConvertFrom(context, culture, str);
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(string.Format("UserDistanceMeasurementConverter.ConvertFrom exception: {0}", ex.Message));
                    // Empty or unparsable text becomes 0 in the user unit, which is 0 mm.
                    new_val = 0;    // default to zero if invalid (e.g., if string empty when user deleted all characters).
                }


                UserDistanceMeasurement val;
                // A property editor passes the property being edited, whose range and precision
                // the new object keeps; else it has the default ones.
                UserDistanceMeasurement edited = (context != null && context.PropertyDescriptor != null) ? context.PropertyDescriptor.GetValue(context.Instance) as UserDistanceMeasurement : null;
                val = (edited != null) ? new UserDistanceMeasurement(edited) : new UserDistanceMeasurement();
                // The parsed number is read as user units and converted to millimetres using the
                // preference at this moment.
                val.Value = new_val;
                return val;
            }
            else
            {
                return null;
            }
        }
    }
}

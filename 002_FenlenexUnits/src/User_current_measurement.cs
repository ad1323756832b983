using System;
using System.Linq;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Diagnostics;

namespace Fenlenex.Units
{
    /// <summary>
    /// Current measurement expressed in user measurement units.
    /// </summary>
    /// <remarks>
    /// Wraps a current measurement (stored internally as <see cref="CurrentMeasurement"/>)
    /// and exposes current value, minimum, and maximum.
    /// </remarks>
    [TypeConverter(typeof(UserCurrentMeasurementConverter))]
    public class UserCurrentMeasurement : IMeasurement
    {
        /// <summary>
        /// Underlying current measurement.
        /// </summary>
        private readonly CurrentMeasurement _msmt;


        /// <summary>
        /// Initializes the <see cref="UserCurrentMeasurement"/> object.
        /// </summary>
        public UserCurrentMeasurement()
        {
            _msmt = new CurrentMeasurement();
        }


        /// <summary>
        /// Initializes the <see cref="UserCurrentMeasurement"/> object.
        /// </summary>
        /// <param name="value">the value to copy.</param>
        public UserCurrentMeasurement(UserCurrentMeasurement value)
        {
            // Builds a fresh inner measurement and copies through the public properties. Because
            // assigning Value marks the inner object, the copy always reports IsModified true.
            _msmt = new CurrentMeasurement();
            Min = value.Min;
            Max = value.Max;
            Value = value.Value;
            DecimalPlaces = value.DecimalPlaces;
        }


        /// <summary>
        /// Initializes the <see cref="UserCurrentMeasurement"/> object.
        /// </summary>
        /// <param name="value">the value to copy.</param>
        public UserCurrentMeasurement(CurrentMeasurement value)
        {
            // Copies the given measurement instead of keeping a reference to it, so later edits
            // here leave the caller's object alone.
            _msmt = new CurrentMeasurement(value);
        }


        /// <summary>
        /// Value of the current measurement.
        /// </summary>
        public decimal Value
        {
            get
            {
                // Converted from the stored Amp to the user CurrentUnit at the time of reading.
                return ConvertSystemToUser(_msmt.Value);
            }

            set
            {
                // Goes through the inner Value setter, so any assignment sets IsModified.
                _msmt.Value = ConvertUserToSystem(value);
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
        /// Convert the unit enum value into an abbreviated string corresponding to
        /// the current user preferred unit of measurement.
        /// </summary>
        public string UnitsAbbreviation()
        {
            // Follows the user preference, the same unit Value is converted to.
            return _msmt.ToAbbrevString(UserUnits.Instance.CurrentUnit);
        }


        /// <summary>
        /// Convenience form of printing the value with appropriate decimal places.
        /// </summary>
        public override string ToString()
        {
            // Precision comes from the inner measurement, so it matches DecimalPlaces below.
            string fmtsel = "{0:F" + _msmt.DecimalPlaces + "}";
            string msgstr = string.Format(fmtsel, Value);
            return msgstr;
        }

        /// <summary>
        /// Convenience form of printing the value and units.
        /// </summary>
        public string ToStringExplicitUnits()
        {
            // The output has the form "1.500 mA" when DecimalPlaces is 3 and the abbreviation is
            // "mA".
            string fmtsel = "{0:F" + _msmt.DecimalPlaces + "} {1}";
            string msgstr = string.Format(fmtsel, Value, UnitsAbbreviation());
            return msgstr;
        }

        /// <summary>
        /// Convert range to a formatted string.
        /// </summary>
        public string RangeToString()
        {
            // Min and Max are the converted user-side values, shown with the same precision as
            // Value.
            string fmtval = string.Format("F{0}", DecimalPlaces);
            string fmtsel = "{0:" + fmtval + "}...{1:" + fmtval + "}";
            return string.Format(fmtsel, Min, Max);
        }

        /// <summary>
        /// Maximum permissable value of measurement.
        /// </summary>
        [XmlAttribute]
        public decimal Max
        {
            get
            {
                return ConvertSystemToUser(_msmt.Max);
            }

            set
            {
                // Max is stored as given. Nothing here checks it against Min or Value.
                _msmt.Max = ConvertUserToSystem(value);
            }
        }


        /// <summary>
        /// Minimum permissable value of measurement.
        /// </summary>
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
        /// Converts a current measurement from user units to system units.
        /// </summary>
        /// <param name="value">Measurement in user units.</param>
        /// <returns>Measurement in system units.</returns>
        private static decimal ConvertUserToSystem(decimal value)
        {
            // The Value, Min and Max properties all pass through here, via mA to the stored Amp.
            return CurrentConversion.ConvertFromMA(CurrentConversion.ConvertToMA(value, UserUnits.Instance.CurrentUnit), CurrentMeasurement.CurrentUnit.Amp);
        }


        /// <summary>
        /// Converts a current measurement from system units to user units.
        /// </summary>
        /// <param name="value">Measurement in system units.</param>
        /// <returns>Measurement in user units.</returns>
        private static decimal ConvertSystemToUser(decimal value)
        {
            return CurrentConversion.ConvertFromMA(CurrentConversion.ConvertToMA(value, CurrentMeasurement.CurrentUnit.Amp), UserUnits.Instance.CurrentUnit);
        }

    }

    /// <summary>
    /// <see cref="TypeConverter"/> implementation for converting to and from the user specified float type.
    /// </summary>
    /// <remarks>
    /// This can be used in a TypeConverter attribute by using the following syntax.
    /// <code>
    /// [TypeConverter(typeof(UserCurrentMeasurementConverter))]
    /// </code>
    /// </remarks>
    public class UserCurrentMeasurementConverter : TypeConverter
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
        /// <remarks>Will throw an <see cref="InvalidCastException"/> if value is not of type <see cref="UserCurrentMeasurement"/> type.</remarks> 
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture,
            object value, Type destinationType)
        {
            // Only the value is written out, without units. Any other object type throws
            // InvalidCastException.
            UserCurrentMeasurement measured = (UserCurrentMeasurement)value;
            return measured.ToString();
        }


        /// <summary>
        /// Converts given value object to a <see cref="UserCurrentMeasurement"/> object.
        /// </summary>
        /// <param name="context">Type context within serializer.</param>
        /// <param name="culture">Culture used for conversion.</param>
        /// <param name="value">String value to be converted.</param>
        /// <returns>
        /// A <see cref="UserCurrentMeasurement"/> object whose Type converter has converted
        /// object in <paramref>value</paramref> to a native type.
        /// </returns>
        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            string str = (string)value;
            // Decimal parsing is delegated to the standard decimal type converter.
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
                    Trace.WriteLine(string.Format("UserCurrentMeasurementConverter.ConvertFrom exception: {0}", ex.Message));
                    // Any parse failure, including empty text, gives 0 instead of an exception
                    // reaching the editor.
                    new_val = 0;    // default to zero if invalid (e.g., if string empty when user deleted all characters).
                }


                UserCurrentMeasurement val;
                // The result is a new object. A property editor passes the property being edited,
                // whose range and precision it keeps; else the constructor defaults apply. The
                // value is marked modified.
                UserCurrentMeasurement edited = (context != null && context.PropertyDescriptor != null) ? context.PropertyDescriptor.GetValue(context.Instance) as UserCurrentMeasurement : null;
                val = (edited != null) ? new UserCurrentMeasurement(edited) : new UserCurrentMeasurement();
                val.Value = new_val;
                return val;
            }
            else
            {
                // Returns null only when no decimal converter exists.
                return null;
            }
        }
    }
}

using System;
using System.ComponentModel;                // TypeConverter
using System.Globalization;                 // CultureInfo

using System.Xml.Serialization;     // XmlIgnoreAttribute, XmlAttributeAttribute

namespace Fenlenex.Units
{
    /// <summary>
    /// Wraps a TimeMeasurement that holds system units (sec). Both conversion helpers scale between
    /// sec and the selected TimeUnit.
    /// </summary>
    [TypeConverter(typeof(UserTimeMeasurementConverter))]
    public class UserTimeMeasurement : IMeasurement
    {
        private readonly TimeMeasurement _msmt = null;
        #region constructors
        /// <summary>
        /// Default constructor builds new using default 0 in system units
        /// </summary>
        public UserTimeMeasurement()
        {
            _msmt = new TimeMeasurement();
        }        

        /// <summary>
        /// 1-arg copy constructor constructs from TimeMeasurement
        /// </summary>
        /// <param name="value">System unit time msmt value to initialize</param>
        public UserTimeMeasurement(TimeMeasurement value)
        {
            // Copies the source measurement, so later edits to the argument do not reach this
            // wrapper.
            _msmt = new TimeMeasurement(value);
        }
        #endregion  // constructors

        public decimal Value
        {
            get { return ConvertSystemToUser(_msmt.Value); }
            set { _msmt.Value = ConvertUserToSystem(value); }
        }

        [XmlIgnore]
        public bool IsModified
        {
            get { return _msmt.IsModified; }    // managed by SystemMsmt
            set { _msmt.IsModified = value; }
        }

        public string UnitsAbbreviation()
        {
            return _msmt.ToAbbrevString(UserUnits.Instance.TimeUnit);
        }

        /// <summary>
        /// Format the number of decimal places, but do not display the units, for
        /// maximum safety in the UI
        /// </summary>
        /// <returns>{0:F?} is used to force the minimum number of places, padding with 0s</returns>
        public override string ToString()
        {
            // The F specifier pads to DecimalPlaces digits. With DecimalPlaces 3, a value of 2.5
            // formats as "2.500" in the current culture.
            string s = "{0:F" + _msmt.DecimalPlaces + "}";
            string rc = string.Format(s, this.Value);
            return rc;
        }

        /// <summary>
        /// Same as ToString, but appends the units
        /// </summary>
        /// <returns>{0:F?} is used to force the minimum number of places, padding with 0s</returns>
        public string ToStringExplicitUnits()
        {
            string s = "{0:F" + _msmt.DecimalPlaces + "} {1}";
            string rc = string.Format(s, this.Value, this.UnitsAbbreviation());
            return rc;
        }

        /// <summary>
        /// Always in user units, since it's used to indicate the range
        /// in the selected user units
        /// </summary>
        /// <returns>string representation of Min/Max range</returns>
        public string RangeToString()
        {
            // Min and Max go through the user-unit conversion, so the range is shown in the same
            // units as Value.
            string s = string.Format("F{0}", this.DecimalPlaces);
            string sFormat = string.Concat("{0:", s, "}...{1:", s, "}");
            return string.Format(sFormat, this.Min, this.Max);
        }

        #region An IMeasurement must implement all the following
        [XmlAttribute]
        public decimal Max
        {
            get { return ConvertSystemToUser(_msmt.Max); }
            set { _msmt.Max = ConvertUserToSystem(value); }
        }

        [XmlAttribute]
        public decimal Min
        {
            get { return ConvertSystemToUser(_msmt.Min); }
            set { _msmt.Min = ConvertUserToSystem(value); }
        }

        [XmlAttribute]
        public int DecimalPlaces
        {
            get { return _msmt.DecimalPlaces; }
            set { _msmt.DecimalPlaces = value; }
        }
        #endregion  // IMeasurement

        /// <summary>
        /// Conversion parameter. Does not set local _msmt value
        /// </summary>
        private static decimal ConvertUserToSystem(decimal value)
        {
            return TimeConversion.ConvertToSec(value, UserUnits.Instance.TimeUnit);
        }

        /// <summary>
        /// Convert to user units
        /// </summary>
        private static decimal ConvertSystemToUser(decimal value)
        {
            return TimeConversion.ConvertFromSec(value, UserUnits.Instance.TimeUnit);
        }
    }

    public class UserTimeMeasurementConverter : TypeConverter
    {
        /// <summary>
        /// Only allow conversion via string type
        /// </summary>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return (destinationType == typeof(string));
        }

        /// <summary>
        /// Only allow conversion via string type
        /// </summary>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return (sourceType == typeof(string));
        }

        /// <summary>
        /// To string uses current user units
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context,
               CultureInfo culture, object value, Type destinationType)
        {
            UserTimeMeasurement uMsmt = (UserTimeMeasurement)value;
            return uMsmt.ToString();
        }

        /// <summary>
        /// Convert from string to UserTimeMeasurement
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // Any non-string input throws an InvalidCastException here rather than being rejected
            // quietly.
            string s = (string)value;

            TypeConverter tcD = TypeDescriptor.GetConverter(typeof(decimal));
            if (tcD != null)
            {
                decimal d = 0;
                try
                {
                    // read in the culture given, the current one when none is, as ToString writes it
                    d = (decimal)tcD.ConvertFrom(context, culture, s);
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine(string.Format("UserTimeMeasurementConverter.ConvertFrom exception: {0}", ex.Message));
                    d = 0;
                }

                // The result takes Min, Max and DecimalPlaces from the property a property editor
                // passes as being edited, else from the default TimeMeasurement.
                UserTimeMeasurement rc = new UserTimeMeasurement();
                UserTimeMeasurement edited = (context != null && context.PropertyDescriptor != null) ? context.PropertyDescriptor.GetValue(context.Instance) as UserTimeMeasurement : null;
                if (edited != null)
                {
                    rc.Min = edited.Min;
                    rc.Max = edited.Max;
                    rc.DecimalPlaces = edited.DecimalPlaces;
                }
                rc.Value = d;
                return rc;
            }
            return null;
        }
    }


}

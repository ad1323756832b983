using System;
using System.ComponentModel;                // TypeConverter
using System.Globalization;                 // CultureInfo

using System.Xml.Serialization;     // XmlIgnoreAttribute, XmlAttributeAttribute

namespace Fenlenex.Units
{
    /// <summary>
    /// Wraps a ForceMeasurement stored in N. The conversions below scale between N and the user
    /// ForceUnit, so choosing lb changes both the number shown and the abbreviation.
    /// </summary>
    [TypeConverter(typeof(UserForceMeasurementConverter))]
    public class UserForceMeasurement : IMeasurement
    {
        private readonly ForceMeasurement _msmt = null;

        #region constructors
        /// <summary>
        /// Default constructor builds new using default 0 in system units
        /// </summary>
        public UserForceMeasurement()
        {
            _msmt = new ForceMeasurement();
        }


        /// <summary>
        /// 1-arg copy constructor constructs from ForceMeasurement
        /// </summary>
        /// <param name="value">System unit force msmt value to initialize</param>
        public UserForceMeasurement(ForceMeasurement value)
        {
            // Copies the source, so this wrapper does not share state with the caller's object.
            _msmt = new ForceMeasurement(value);
        }
        #endregion  // constructors

        public decimal Value
        {
            get { return ConvertSystemToUser(_msmt.Value); }
            set { _msmt.Value = ConvertUserToSystem(value); }
        }

        public string UnitsAbbreviation()
        {
            // Reads the user ForceUnit, the same unit Value is converted to.
            return _msmt.ToAbbrevString(UserUnits.Instance.ForceUnit);
        }

        /// <summary>
        /// Format the number of decimal places, but do not display the units, for
        /// maximum safety in the UI
        /// </summary>
        /// <returns>{0:F?} is used to force the minimum number of places, padding with 0s</returns>
        public override string ToString()
        {
            // With the default 3 decimal places, a value of 12.5 formats as "12.500".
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
            string s = string.Format("F{0}", this.DecimalPlaces);
            string sFormat = string.Concat("{0:", s, "}...{1:", s, "}");
            // With the defaults, this gives "-1000.000...1000.000".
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

        [XmlIgnore]
        public bool IsModified
        {
            get { return _msmt.IsModified; }    // managed by ForceMsmt
            set { _msmt.IsModified = value; }
        }
        
        /// <summary>
        /// Conversion parameter is in User units. Does not set local _msmt value
        /// </summary>
        private static decimal ConvertUserToSystem(decimal value)
        {
            return ForceConversion.ConvertToN(value, UserUnits.Instance.ForceUnit);
        }

        /// <summary>
        /// Convert to user units
        /// </summary>
        private static decimal ConvertSystemToUser(decimal value)
        {
            return ForceConversion.ConvertFromN(value, UserUnits.Instance.ForceUnit);
        }
    }

    /// <summary>
    /// Widely derived from http://msdn.microsoft.com/en-us/library/ayybcxe5.aspx
    /// </summary>
    public class UserForceMeasurementConverter : TypeConverter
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
            UserForceMeasurement uMsmt = (UserForceMeasurement)value;
            return uMsmt.ToString();
        }

        /// <summary>
        /// Convert from string to UserForceMeasurement
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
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
                    System.Diagnostics.Trace.WriteLine(string.Format("UserForceMeasurementConverter.ConvertFrom exception: {0}", ex.Message));
                    d = 0;
                }

                // Takes the range and decimal places of the property a property editor passes as
                // being edited, else the ForceMeasurement defaults of -1000 to 1000 with 3.
                UserForceMeasurement rc = new UserForceMeasurement();
                UserForceMeasurement edited = (context != null && context.PropertyDescriptor != null) ? context.PropertyDescriptor.GetValue(context.Instance) as UserForceMeasurement : null;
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

using System;
using System.ComponentModel;     // TypeConverter
using System.Globalization;      // Culture

using System.Xml.Serialization;     // XmlIgnoreAttribute, XmlAttributeAttribute

namespace Fenlenex.Units
{
    /// <summary>
    /// Wraps an AccelerationMeasurement kept in system units. Value, Min and Max are converted on
    /// every access using the AccelerationUnit currently set in UserUnits.
    /// </summary>
    [TypeConverter(typeof(UserAccelerationMeasurementConverter))]
    public class UserAccelerationMeasurement : IMeasurement
    {
        private readonly AccelerationMeasurement _msmt = null;
        #region constructors
        /// <summary>
        /// Default constructor builds new using default 0 in system units
        /// </summary>
        public UserAccelerationMeasurement()
        {
            _msmt = new AccelerationMeasurement();
        }

        /// <summary>
        /// 1-arg copy constructor
        /// </summary>
        /// <param name="value">UserAccelerationMeasurement in user units to copy</param>
        public UserAccelerationMeasurement(UserAccelerationMeasurement value)
        {
            // Fields are copied through properties. Min and Max pass through conversion both ways
            // under the same unit, and Value is copied as SystemValue so that it is not converted
            // at all.
            _msmt = new AccelerationMeasurement();     // default in system units
            Min = value.Min;
            Max = value.Max;
            // Setting SystemValue also sets IsModified on the new copy, because the inner Value
            // setter marks it.
            SystemValue = value.SystemValue;
            DecimalPlaces = value.DecimalPlaces;
        }

        /// <summary>
        /// 1-arg copy constructor constructs from AccelerationMeasurement
        /// </summary>
        /// <param name="value">System unit accel msmt value to initialize</param>
        public UserAccelerationMeasurement(AccelerationMeasurement value)
        {
            _msmt = new AccelerationMeasurement(value);
        }
        #endregion  // constructors

        /// <summary>
        /// Returns a copy, so changes made by the caller do not reach this wrapper.
        /// </summary>
        public AccelerationMeasurement AccelerationMeasurement()
        {
            return new AccelerationMeasurement(_msmt);
        }

        public decimal Value
        {
            get { return ConvertSystemToUser(_msmt.Value); }
            set { _msmt.Value = ConvertUserToSystem(value); }
        }

        /// <summary>
        /// Raw access in system units, bypassing the conversion to user units.
        /// </summary>
        public decimal SystemValue
        {
            get { return _msmt.Value; }
            set { _msmt.Value = value; } 
        }

        [XmlIgnore]
        public bool IsModified
        {
            get { return _msmt.IsModified; }    // managed by AccelerationMsmt
            set { _msmt.IsModified = value; }
        }       

        public string UnitsAbbreviation()
        {
            return _msmt.ToAbbrevString(UserUnits.Instance.AccelerationUnit);
        }

        public AccelerationMeasurement.AccelerationUnit SystemDefaultUnit
        {
            get { return _msmt.SystemDefaultUnit; }
        }

        /// <summary>
        /// Format the number of decimal places, but do not display the units, for
        /// maximum safety in the UI
        /// </summary>
        /// <returns>{0:F?} is used to force the minimum number of places, padding with 0s</returns>
        public override string ToString()
        {
            // The F specifier pads to DecimalPlaces digits. With DecimalPlaces 2, a value of 3
            // formats as "3.00".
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
            set {  _msmt.DecimalPlaces = value; }
        }
        #endregion  // IMeasurement

        /// <summary>
        /// Conversion parameter is in User units, must convert to system. Does not set local _msmt value
        /// </summary>
        private static decimal ConvertUserToSystem(decimal value)
        {
            // The value passed in is in the current user unit. The result is stored in the system
            // unit.
            return AccelerationConversion.ConvertToMM(value, UserUnits.Instance.AccelerationUnit);
        }

        /// <summary>
        /// Convert to user units
        /// </summary>
        private static decimal ConvertSystemToUser(decimal value)
        {
            // Depends on UserUnits.Instance at the time of the call, so the same stored value
            // reads differently after the unit choice changes.
            return AccelerationConversion.ConvertFromMM(value, UserUnits.Instance.AccelerationUnit);
        }
    }

    /// <summary>
    /// Widely derived from http://msdn.microsoft.com/en-us/library/ayybcxe5.aspx
    /// </summary>
    public class UserAccelerationMeasurementConverter : TypeConverter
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
            UserAccelerationMeasurement uMsmt = (UserAccelerationMeasurement)value;
            return uMsmt.ToString();
        }

        /// <summary>
        /// Convert from string to UserAccelerationMeasurement.
        /// Builds a UserAccelerationMeasurement object with the string-based value in user units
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
                    System.Diagnostics.Trace.WriteLine(string.Format("UserAccelerationMeasurementConverter.ConvertFrom exception: {0}", ex.Message));
                    d = 0;
                }

                // A fresh measurement with the limits of the property a property editor passes as
                // being edited, else the default ones. The parsed number is treated as being in
                // the current user unit and converted on assignment.
                UserAccelerationMeasurement edited = (context != null && context.PropertyDescriptor != null) ? context.PropertyDescriptor.GetValue(context.Instance) as UserAccelerationMeasurement : null;
                UserAccelerationMeasurement rc = (edited != null) ? new UserAccelerationMeasurement(edited) : new UserAccelerationMeasurement();
                rc.Value = d;
                return rc;
            }
            return null;
        }
    }

}

using System;
using System.ComponentModel;                // TypeConverter
using System.Globalization;                 // CultureInfo

using System.Xml.Serialization;     // XmlIgnoreAttribute, XmlAttributeAttribute

namespace Fenlenex.Units
{
    /// <summary>
    /// Wraps an AngularMeasurement in system units. Conversions depend on
    /// UserUnits.Instance.AngularUnit at the time of each access.
    /// </summary>
    [TypeConverter(typeof(UserAngularMeasurementConverter))]
    public class UserAngularMeasurement : IMeasurement
    {
        private readonly AngularMeasurement _msmt = null;
        #region constructors
        /// <summary>
        /// Default constructor builds new
        /// </summary>
        public UserAngularMeasurement()
        {
            _msmt = new AngularMeasurement();
        }

        /// <summary>
        /// 1-arg copy constructor
        /// </summary>
        /// <param name="value">UserAngularMeasurement in user units to copy</param>
        public UserAngularMeasurement(UserAngularMeasurement value)
        {
            _msmt = new AngularMeasurement();     // default in system units
            // Value is copied in user units and converted back, so the copy relies on the round
            // trip through the current unit, and the new copy gets marked modified through the
            // inner setter.
            Value = value.Value;
            Min = value.Min;
            Max = value.Max;
            DecimalPlaces = value.DecimalPlaces;
        }

        /// <summary>
        /// 1-arg copy constructor constructs from AngularMeasurement
        /// </summary>
        /// <param name="value">System unit angular msmt value to initialize</param>
        public UserAngularMeasurement(AngularMeasurement value)
        {
            // Copies the source, so later changes to the argument are not seen here.
            _msmt = new AngularMeasurement(value);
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
            get { return _msmt.IsModified; }    // managed by AngularMsmt
            set { _msmt.IsModified = value; }
        }

        public string UnitsAbbreviation()
        {
            return _msmt.ToAbbrevString(UserUnits.Instance.AngularUnit);
        }

        public AngularMeasurement.AngularUnit SystemDefaultUnit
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
            // The value passed in is in the user's angular unit. The result is in the system
            // angular unit.
            return AngularConversion.ConvertToMM(value, UserUnits.Instance.AngularUnit);
        }

        /// <summary>
        /// Convert to user units
        /// </summary>
        private static decimal ConvertSystemToUser(decimal value)
        {
            // The result depends on the angular unit selected when this is called.
            return AngularConversion.ConvertFromMM(value, UserUnits.Instance.AngularUnit);
        }
    }
}

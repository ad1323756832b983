using System;
using System.ComponentModel;     // TypeConverter
using System.Globalization; 	 // CultureInfo

using System.Xml.Serialization;     // XmlTextAttribute

namespace Fenlenex.Units
{
    /// <summary>
    /// Class to represent a Percent measurement and provide conversions.
    /// Values are always stored in system units (percent)
    /// </summary>
    [TypeConverter(typeof(PercentMeasurementConverter))]
    public class PercentMeasurement : IMeasurement
    {
        public enum PercentUnit
        {
            Percent
        };
        public const PercentMeasurement.PercentUnit systemDefaultUnit = PercentMeasurement.PercentUnit.Percent;

        #region constructors
        /// <summary>
        /// Default constructor builds new with "empty" value
        /// </summary>
        public PercentMeasurement()
        {
            Min = 0;
            Max = 100;
            // Setting Value also sets IsModified, so a newly constructed percent measurement
            // already counts as modified.
            Value = 0.0M;
            DecimalPlaces = 1;
        }

        /// <summary>
        /// 1-arg copy constructor
        /// </summary>
        public PercentMeasurement(PercentMeasurement val)
        {
            Min = val.Min;
            Max = val.Max;
            // Copying marks the new object as modified, even if the source was not.
            Value = val.Value;
            DecimalPlaces = val.DecimalPlaces;
        }
        #endregion  // constructors

        private decimal _Value; 
        /// <summary>
        /// Public value, set marks the measurement as modified
        /// </summary>
        [XmlText]
        public decimal Value  
        {
            get { return _Value; }
            // Every assignment marks the measurement as modified, even when the new value equals
            // the old one.
            set { _Value = value; IsModified = true; }
        }

        [XmlAttribute("Units")]
        public PercentMeasurement.PercentUnit SystemDefaultUnit
        {
            // Get-only, so this attribute is written out but not read back when deserializing.
            get { return PercentMeasurement.PercentUnit.Percent; }
        }

        /// <summary>
        /// Not serialized since the user variable holding the actual PercentMeasurement object has the constraints
        /// specific to the current parameter in use. These are not expected to be known by the class itself.
        /// </summary>
        [XmlIgnore]
        public decimal Min { get; set; }

        /// <summary>
        /// *** see Min
        /// </summary>
        [XmlIgnore]
        public decimal Max { get; set; }

        /// <summary>
        /// *** see Min
        /// </summary>
        [XmlIgnore]
        public int DecimalPlaces { get; set; }

        /// <summary>
        /// This flag must be used so that ISO know which parameters have been changed, without
        /// having to query the drive over the I2C bus
        /// </summary>
        [XmlIgnore]
        public bool IsModified { get; set; }

        /// <summary>
        /// Obtain the unit abbreviation string
        /// </summary>
        public string UnitsAbbreviation()
        {
            return ToAbbrevString(this.SystemDefaultUnit);
        }

        /// <summary>
        /// Generate the abbreviation representation of the specified unit
        /// </summary>
        /// <param name="val">unit to use</param>
        public virtual string ToAbbrevString(PercentMeasurement.PercentUnit val)
        {
            switch (val)
            {
                case PercentUnit.Percent:   return "%";
                default:                    return "???";
            }
        }

        /// <summary>
        /// Format the number of decimal places, but do not display the units, for
        /// maximum safety in the UI
        /// </summary>
        /// <returns>{0:F?} is used to force the minimum number of places, padding with 0s</returns>
        public override string ToString()
        {
            // With the default 1 decimal place, a value of 50 formats as "50.0".
            string s = "{0:F" + DecimalPlaces + "}";
            string rc = string.Format(s, this.Value);
            return rc;
        }

        /// <summary>
        /// Optional format string, Min,Max range with decimal places
        /// </summary>
        public string RangeToString()
        {
            string s = string.Format("F{0}", this.DecimalPlaces);
            string sFormat = string.Concat("{0:", s, "}...{1:", s, "}");
            return string.Format(sFormat, this.Min, this.Max);
        }
    }

    public class PercentMeasurementConverter : TypeConverter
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
        /// To string uses percent units
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context,
               CultureInfo culture, object value, Type destinationType)
        {
            PercentMeasurement uMsmt = (PercentMeasurement)value;
            return uMsmt.ToString();
        }

        /// <summary>
        /// Convert from string to PercentMeasurement.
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
                    System.Diagnostics.Trace.WriteLine(string.Format("PercentMeasurementConverter.ConvertFrom exception: {0}", ex.Message));
                    d = 0;
                }

                // Keeps the limits of the property a property editor passes as being edited, else
                // starts from the 0 to 100 defaults.
                PercentMeasurement edited = (context != null && context.PropertyDescriptor != null) ? context.PropertyDescriptor.GetValue(context.Instance) as PercentMeasurement : null;
                PercentMeasurement rc = (edited != null) ? new PercentMeasurement(edited) : new PercentMeasurement();
                rc.Value = d;
                return rc;
            }
            return null;
        }
    }

}

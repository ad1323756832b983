using System;
using System.Linq;
using System.Xml.Serialization;

namespace Fenlenex.Units
{
    /// <summary>
    /// Inductance measurement implementation.
    /// </summary>
    /// <remarks>
    /// <para>Stores an inductance measurement with integrated units.  <see cref="IMeasurement"/>
    /// objects are transient and are generally replaced upon user modification. 
    /// </para>
    /// <para>Inductance measurements are always stored using <see cref="SystemDefaultUnit"/>
    /// regardless of the current user unit preference.
    /// </para>
    /// </remarks>
    public class InductanceMeasurement : IMeasurement
    {
        /// <summary>
        /// Units of inductance measurement.
        /// </summary>
        public enum InductanceUnit
        {
            /// <summary>
            /// The only unit, so every conversion below is identity.
            /// </summary>
            mH,
        }

        /// <summary>
        /// Default unit of measurement for all inductance measurements.
        /// </summary>
        public const InductanceUnit systemDefaultUnit = InductanceUnit.mH;

        /// <summary>
        /// Backing store for <see cref="Value"/>
        /// </summary>
        private decimal _Value;


        /// <summary>
        /// Initializes a new instance of the <see cref="InductanceMeasurement"/> class.
        /// </summary>
        public InductanceMeasurement()
        {
            // Value is assigned without a range check, so these defaults stand as given.
            Min = -0.0001m;
            Max = 1.0000m;
            Value = -0.001m;
            DecimalPlaces = 3;
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="InductanceMeasurement"/> class.
        /// </summary>
        /// <param name="value">The value to copy.</param>
        public InductanceMeasurement(InductanceMeasurement value)
        {
            // Assigning Value through its setter sets IsModified on the copy.
            Min = value.Min;
            Max = value.Max;
            Value = value.Value;
            DecimalPlaces = value.DecimalPlaces;
        }


        /// <summary>
        /// Gets or sets the value of the inductance measurement stored internally using 
        /// <see cref="SystemDefaultUnit"/> units.
        /// </summary>
        [XmlText]
        public decimal Value
        {
            get
            {
                return _Value;
            }
            set
            {
                // Any assignment sets IsModified.
                _Value = value; IsModified = true;
            }
        }


        /// <summary>
        /// Gets the default units of measure used to store the value.
        /// </summary>
        [XmlAttribute("Units")]
        public InductanceUnit SystemDefaultUnit
        {
            get { return systemDefaultUnit; }
        }


        /// <summary>
        /// Gets or sets the minimum attribute.
        /// </summary>
        /// <remarks>
        /// The minimum is always stored in units specified in <see cref="SystemDefaultUnit"/>.
        /// </remarks>
        [XmlIgnore]
        public decimal Min { get; set; }

        /// <summary>
        /// Gets or sets the maximum attribute.
        /// </summary>
        /// <remarks>
        /// The maximum is always stored in units specified in <see cref="SystemDefaultUnit"/>.
        /// </remarks>
        [XmlIgnore]
        public decimal Max { get; set; }
        /// <summary>
        /// Precision is not serialized, so deserialized instances keep the constructor's 3 places.
        /// </summary>
        [XmlIgnore]
        public int DecimalPlaces { get; set; }
        [XmlIgnore]
        public bool IsModified { get; set; }


        public string UnitsAbbreviation()
        {
            return ToAbbrevString(SystemDefaultUnit);
        }


        public override string ToString()
        {
            string fmtsel = "{0:F" + DecimalPlaces + "}";
            string msgstr = string.Format(fmtsel, Value);
            return msgstr;
        }


        /// <summary>
        /// Convert range to a formatted string.
        /// </summary>
        public string RangeToString()
        {
            string fmtval = string.Format("F{0}", DecimalPlaces);
            string fmtsel = "{0:" + fmtval + "}...{1:" + fmtval + "}";
            return string.Format(fmtsel, Min, Max);
        }


        public virtual string ToString(InductanceUnit val)
        {
            return ToAbbrevString(val);
        }

        /// <summary>
        /// Convert an enumitem to an abbreviated string.
        /// </summary>
        public virtual string ToAbbrevString(InductanceUnit val)
        {
            string str;
            switch (val) 
            {
                case InductanceUnit.mH: 
                    str = "mH";
                    break;
                default:
                    // Placeholder text for an enum value with no case.
                    str = "???";
                    break;
            }

            return str;
        }
    }


    /// <summary>
    /// Provides conversion between different inductance units of measurement.
    /// </summary>
    public class InductanceConversion
    {
        /// <summary>
        /// Converts from mH to target <see cref="InductanceMeasurement.InductanceUnit"/>s.
        /// </summary>
        /// <param name="value">Value in mH to convert.</param>
        /// <param name="unit">Target unit of measurement.</param>
        public static decimal ConvertFromInLb(decimal value, InductanceMeasurement.InductanceUnit unit)
        {
            // Returns the input for mH and for any other value alike.
            decimal converted = value;
            switch (unit)
            {
                case InductanceMeasurement.InductanceUnit.mH:
                    {
                        converted = value;
                    } break;

                default:
                    break;
            }
            return converted;
        }

        /// <summary>
        /// Converts to mH from <see cref="InductanceMeasurement.InductanceUnit"/>.
        /// </summary>
        /// <param name="msmt">Value in <see cref="InductanceMeasurement.InductanceUnit"/> to convert.</param>
        /// <param name="unit">Unit of measurement for converion.</param>
        public static decimal ConvertToInLb(decimal msmt, InductanceMeasurement.InductanceUnit unit)
        {
            // Identity for every input.
            decimal converted = msmt;
            switch (unit)
            {
                case InductanceMeasurement.InductanceUnit.mH:
                    {
                        converted = msmt;
                    } break;

                default:
                    break;
            }
            return converted;
        }
    }
}

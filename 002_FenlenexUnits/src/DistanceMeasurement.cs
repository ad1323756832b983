using System;
using System.Linq;
using System.Xml.Serialization;

namespace Fenlenex.Units
{
    /// <summary>
    /// Distance measurement implementation.
    /// </summary>
    /// <remarks>
    /// <para>Stores a distance measurement with integrated units.  <see cref="IMeasurement"/>
    /// objects are transient and are generally replaced upon user modification. 
    /// </para>
    /// <para>Distance measurements are always stored using <see cref="SystemDefaultUnit"/>
    /// regardless of the current user unit preference.
    /// </para>
    /// <para>To convert distance measurements to user preferred units, wrap a <see cref="DistanceMeasurement"/>
    /// object in a <see cref="UserDistanceMeasurement"/> object rather than converting directly.
    /// </para>
    /// </remarks>
    /// <seealso cref="DistanceConversion"/>
    public class DistanceMeasurement : IMeasurement
    {
        /// <summary>
        /// Units of distance measurement.
        /// </summary>
        public enum DistanceUnit
        {
            /// <summary>
            /// These names are the text written for the Units attribute. Changing them breaks
            /// reading previously saved XML.
            /// </summary>
            [XmlEnum(Name = "mm")]
            millimeter,
            [XmlEnum(Name = "cm")]
            centimeter,
            [XmlEnum(Name = "m")]
            meter,
            [XmlEnum(Name = "in")]
            inch,
            [XmlEnum(Name = "ft")]
            foot,
        }

        /// <summary>
        /// Default unit of measurement for all distance measurements.
        /// </summary>
        public const DistanceUnit systemDefaultUnit = DistanceUnit.millimeter;

        /// <summary>
        /// Backing store for <see cref="Value"/>
        /// </summary>
        private decimal _Value;
        /// <summary>
        /// Clamps to Min..Max. If Min is greater than Max, the result is Max.
        /// </summary>
        private void SetValueWithinRange(decimal value)
        {
            // With Min 0 and Max 10, 12 becomes 10 and -3 becomes 0.
            _Value = Math.Min(Math.Max(Min, value), Max);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DistanceMeasurement"/> class.
        /// </summary>
        public DistanceMeasurement()
        {
            // Min and Max are set first and Value is clamped into them, so the default value
            // becomes Min.
            Min = -0.0001m;
            Max = 1.0000m;
            Value = -0.001m;
            DecimalPlaces = 3;
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="DistanceMeasurement"/> class.
        /// </summary>
        /// <param name="value">The value to copy.</param>
        public DistanceMeasurement(DistanceMeasurement value)
        {
            // Copying goes through the Value setter, so the copy always has IsModified true.
            Min = value.Min;
            Max = value.Max;
            Value = value.Value;
            DecimalPlaces = value.DecimalPlaces;
        }


        /// <summary>
        /// Gets or sets the value of the distance measurement stored internally using 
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
                // Clamped to Min..Max, and the object is marked modified.
                SetValueWithinRange(value); IsModified = true;
            }
        }


        /// <summary>
        /// Gets the default units of measure used to store the value.
        /// </summary>
        [XmlAttribute("Units")]
        public DistanceUnit SystemDefaultUnit
        {
            // Always millimetres. The Units attribute is output-only.
            get { return systemDefaultUnit; }
        }


        /// <summary>
        /// Gets or sets the minimum attribute.
        /// </summary>
        /// <remarks>
        /// The minimum is always stored in units specified in <see cref="SystemDefaultUnit"/>.
        /// </remarks>
        [XmlAttribute]
        public decimal Min { get; set; }

        /// <summary>
        /// Gets or sets the maximum attribute.
        /// </summary>
        /// <remarks>
        /// The maximum is always stored in units specified in <see cref="SystemDefaultUnit"/>.
        /// </remarks>
        [XmlAttribute]
        public decimal Max { get; set; }
        [XmlAttribute]
        public int DecimalPlaces { get; set; }
        [XmlIgnore]
        public bool IsModified { get; set; }


        public string UnitsAbbreviation()
        {
            return ToAbbrevString(SystemDefaultUnit);
        }

        /// <summary>
        /// Convert an enumitem to an abbreviated string.
        /// </summary>
        public virtual string ToAbbrevString(DistanceUnit val)
        {
            switch (val) 
            {
                case DistanceUnit.millimeter: 
                    return "mm";
                case DistanceUnit.centimeter: 
                    return "cm";
                case DistanceUnit.meter: 
                    return "m";
                case DistanceUnit.inch: 
                    return "in";
                case DistanceUnit.foot: 
                    return "ft";
                default:
                    // Unknown enum values show as "???" instead of throwing.
                    return "???";
            }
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


    }


    /// <summary>
    /// Provides conversion between different distance units of measurement.
    /// </summary>
    public class DistanceConversion
    {
        /// <summary>
        /// Exact decimal factors. 1 in is defined as 25.4 mm and 1 ft as 304.8 mm, so inch and foot
        /// conversions stay exact.
        /// </summary>
        private const decimal mmPerCM = 10m;
        private const decimal mmPerM = 1000m;
        private const decimal mmPerInch = 25.4m;
        private const decimal mmPerFoot = 304.8m;

        /// <summary>
        /// Converts from mm to <see cref="DistanceMeasurement.DistanceUnit"/>.
        /// </summary>
        /// <param name="value">Value in mm to convert.</param>
        /// <param name="unit">Target unit of measurement.</param>
        public static decimal ConvertFromMM(decimal value, DistanceMeasurement.DistanceUnit unit)
        {
            // An unlisted unit returns the input unchanged.
            decimal converted = value;
            switch (unit)
            {
                case DistanceMeasurement.DistanceUnit.millimeter:
                    {
                        converted = value;
                    } break;

                case DistanceMeasurement.DistanceUnit.centimeter:
                    {
                        converted = value / mmPerCM;
                    } break;

                case DistanceMeasurement.DistanceUnit.meter:
                    {
                        converted = value / mmPerM;
                    } break;

                case DistanceMeasurement.DistanceUnit.inch:
                    {
                        // 50.8 mm divided by 25.4 gives 2 in.
                        converted = value / mmPerInch;
                    } break;

                case DistanceMeasurement.DistanceUnit.foot:
                    {
                        // 609.6 mm divided by 304.8 gives 2 ft.
                        converted = value / mmPerFoot;
                    } break;

                default:
                    break;
            }
            return converted;
        }

        /// <summary>
        /// Converts to mm from <see cref="DistanceMeasurement.DistanceUnit"/>.
        /// </summary>
        /// <param name="msmt">Value in <see cref="DistanceMeasurement.DistanceUnit"/> to convert.</param>
        /// <param name="unit">Unit of measurement for converion.</param>
        public static decimal ConvertToMM(decimal msmt, DistanceMeasurement.DistanceUnit unit)
        {
            decimal converted = msmt;
            switch (unit)
            {
                case DistanceMeasurement.DistanceUnit.millimeter:
                    {
                        converted = msmt;
                    } break;

                case DistanceMeasurement.DistanceUnit.centimeter:
                    {
                        converted = msmt * mmPerCM;
                    } break;

                case DistanceMeasurement.DistanceUnit.meter:
                    {
                        converted = msmt * mmPerM;
                    } break;

                case DistanceMeasurement.DistanceUnit.inch:
                    {
                        // 2 in times 25.4 gives 50.8 mm.
                        converted = msmt * mmPerInch;
                    } break;

                case DistanceMeasurement.DistanceUnit.foot:
                    {
                        converted = msmt * mmPerFoot;
                    } break;

                default:
                    break;
            }
            return converted;
        }

    }
}

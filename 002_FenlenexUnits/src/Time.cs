using System;
using System.Linq;
using System.Xml.Serialization;

namespace Fenlenex.Units
{
    /// <summary>
    /// Time measurement implementation.
    /// </summary>
    /// <remarks>
    /// <para>Stores a time measurement with integrated units.  <see cref="IMeasurement"/>
    /// objects are transient and are generally replaced upon user modification. 
    /// </para>
    /// <para>Time measurements are always stored using <see cref="SystemDefaultUnit"/>
    /// regardless of the current user unit preference.
    /// </para>
    /// </remarks>
    public class TimeMeasurement : IMeasurement
    {
        /// <summary>
        /// Units of time measurement.
        /// </summary>
        public enum TimeUnit
        {
            /// <summary>
            /// The member order fixes the underlying enum numbers. Reordering changes any stored
            /// numeric value.
            /// </summary>
            msec,
            sec,
            min,
            hour,
        }

        /// <summary>
        /// Default unit of measurement for all time measurements.
        /// </summary>
        public const TimeUnit systemDefaultUnit = TimeUnit.sec;

        /// <summary>
        /// Backing store for <see cref="Value"/>
        /// </summary>
        private decimal _Value;


        /// <summary>
        /// Initializes a new instance of the <see cref="TimeMeasurement"/> class.
        /// </summary>
        /// <remarks>
        /// Measurement is initialized to 0.0 sec, with a range (0, 1000.0) sec,
        /// and set to 3 decimal places.
        /// </remarks>
        public TimeMeasurement()
        {
            // Unlike the other measurement types, a new time starts inside its range at 0 sec.
            Min = 0m;
            Max = 1000.0m;
            Value = 0.0m;
            DecimalPlaces = 3;
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="TimeMeasurement"/> class.
        /// </summary>
        /// <param name="value">The value to copy.</param>
        public TimeMeasurement(TimeMeasurement value)
        {
            // Assigning Value through its setter sets IsModified on the copy.
            Min = value.Min;
            Max = value.Max;
            Value = value.Value;
            DecimalPlaces = value.DecimalPlaces;
        }


        /// <summary>
        /// Gets or sets the value of the time measurement stored internally using 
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
                // Any assignment sets IsModified, even when the number is unchanged.
                _Value = value; IsModified = true;
            }
        }


        /// <summary>
        /// Gets the default units of measure used to store the value.
        /// </summary>
        [XmlAttribute("Units")]
        public TimeUnit SystemDefaultUnit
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
        [XmlIgnore]
        public int DecimalPlaces { get; set; }
        [XmlIgnore]
        public bool IsModified { get; set; }


        public string UnitsAbbreviation()
        {
            // Names sec directly. This equals systemDefaultUnit only while that constant stays
            // sec.
            return ToAbbrevString(TimeUnit.sec);
        }


        /// <summary>
        /// Convert an enumitem to an abbreviated string.
        /// </summary>
        public virtual string ToAbbrevString(TimeUnit val)
        {
            string str;
            switch (val) 
            {
                case TimeUnit.msec: 
                    str = "msec";
                    break;
                case TimeUnit.sec: 
                    str = "sec";
                    break;
                case TimeUnit.min: 
                    str = "min";
                    break;
                case TimeUnit.hour: 
                    // The abbreviation is "hr", not the enum name "hour".
                    str = "hr";
                    break;
                default:
                    str = "???";
                    break;
            }

            return str;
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
    /// Provides conversion between different time units of measurement.
    /// </summary>
    public class TimeConversion
    {
        /// <summary>
        /// Seconds in one millisecond. It is a fraction, so converting to msec divides by it.
        /// </summary>
        private const decimal secPerMSec = 0.001m;
        private const decimal secPerMin = 60m;
        private const decimal secPerHr = 3600m;

        /// <summary>
        /// Converts from sec to <see cref="TimeMeasurement.TimeUnit"/>.
        /// </summary>
        /// <param name="value">Value in sec to convert.</param>
        /// <param name="unit">Target unit of measurement.</param>
        public static decimal ConvertFromSec(decimal value, TimeMeasurement.TimeUnit unit)
        {
            decimal converted = value;
            switch (unit)
            {
                case TimeMeasurement.TimeUnit.msec:
                    {
                        // 1.5 sec divided by 0.001 gives 1500 msec.
                        converted = value / secPerMSec;
                    } break;

                case TimeMeasurement.TimeUnit.sec:
                    {
                        converted = value;
                    } break;

                case TimeMeasurement.TimeUnit.min:
                    {
                        converted = value / secPerMin;
                    } break;

                case TimeMeasurement.TimeUnit.hour:
                    {
                        // 7200 sec divided by 3600 gives 2 hr.
                        converted = value / secPerHr;
                    } break;

                default:
                    break;
            }
            return converted;
        }

        /// <summary>
        /// Converts to sec from <see cref="TimeMeasurement.TimeUnit"/>.
        /// </summary>
        /// <param name="msmt">Value in <see cref="TimeMeasurement.TimeUnit"/> to convert.</param>
        /// <param name="unit">Unit of measurement for converion.</param>
        public static decimal ConvertToSec(decimal msmt, TimeMeasurement.TimeUnit unit)
        {
            decimal converted = msmt;
            switch (unit)
            {
                case TimeMeasurement.TimeUnit.msec:
                    {
                        // 1500 msec times 0.001 gives 1.5 sec.
                        converted = msmt * secPerMSec;
                    } break;

                case TimeMeasurement.TimeUnit.sec:
                    {
                        converted = msmt;
                    } break;

                case TimeMeasurement.TimeUnit.min:
                    {
                        // 2 min times 60 gives 120 sec.
                        converted = (msmt * secPerMin);
                    } break;

                case TimeMeasurement.TimeUnit.hour:
                    {
                        converted = (msmt * secPerHr);
                    } break;

                default:
                    break;
            }
            return converted;
        }
    }
}

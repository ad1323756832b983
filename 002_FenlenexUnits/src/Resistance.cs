using System;
using System.Linq;
using System.Xml.Serialization;

namespace Fenlenex.Units
{
    /// <summary>
    /// Resistance measurement implementation.
    /// </summary>
    /// <remarks>
    /// <para>Stores a resistance measurement with integrated units.  <see cref="IMeasurement"/>
    /// objects are transient and are generally replaced upon user modification. 
    /// </para>
    /// <para>Resistance measurements are always stored using <see cref="SystemDefaultUnit"/>
    /// regardless of the current user unit preference.
    /// </para>
    /// </remarks>
    public class ResistanceMeasurement : IMeasurement
    {
        /// <summary>
        /// Units of resistance measurement.
        /// </summary>
        public enum ResistanceUnit
        {
            /// <summary>
            /// The member order fixes the underlying enum numbers. Reordering changes any stored
            /// numeric value.
            /// </summary>
            mOhm,
            Ohm,
        }

        /// <summary>
        /// Default unit of measurement for all resistance measurements.
        /// </summary>
        public const ResistanceUnit systemDefaultUnit = ResistanceUnit.mOhm;

        /// <summary>
        /// Backing store for <see cref="Value"/>
        /// </summary>
        private decimal _Value;


        /// <summary>
        /// Initializes a new instance of the <see cref="ResistanceMeasurement"/> class.
        /// </summary>
        public ResistanceMeasurement()
        {
            // Value is assigned without a range check, so these defaults stand as given.
            Min = -0.0001m;
            Max = 1.0000m;
            Value = -0.001m;
            DecimalPlaces = 3;
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="ResistanceMeasurement"/> class.
        /// </summary>
        /// <param name="value">The value to copy.</param>
        public ResistanceMeasurement(ResistanceMeasurement value)
        {
            // Assigning Value through its setter sets IsModified on the copy.
            Min = value.Min;
            Max = value.Max;
            Value = value.Value;
            DecimalPlaces = value.DecimalPlaces;
        }


        /// <summary>
        /// Gets or sets the value of the resistance measurement stored internally using 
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
        public ResistanceUnit SystemDefaultUnit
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


        public virtual string ToString(ResistanceUnit val)
        {
            return ToAbbrevString(val);
        }

        /// <summary>
        /// Convert an enumitem to an abbreviated string.
        /// </summary>
        public virtual string ToAbbrevString(ResistanceUnit val)
        {
            string str;
            switch (val) 
            {
                case ResistanceUnit.mOhm: 
                    // The abbreviations are lowercase, unlike the enum names.
                    str = "mohm";
                    break;
                case ResistanceUnit.Ohm: 
                    str = "ohm";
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
    /// Provides conversion between different resistance units of measurement.
    /// </summary>
    public class ResistanceConversion
    {
        /// <summary>
        /// Milliohms per ohm.
        /// </summary>
        private const decimal mohmPerOhm = 1000m;

        /// <summary>
        /// Converts from mOhm to target <see cref="ResistanceMeasurement.ResistanceUnit"/>s.
        /// </summary>
        /// <param name="value">Value in mOhm to convert.</param>
        /// <param name="unit">Target unit of measurement.</param>
        public static decimal ConvertFromMOhm(decimal value, ResistanceMeasurement.ResistanceUnit unit)
        {
            decimal converted = value;
            switch (unit)
            {
                case ResistanceMeasurement.ResistanceUnit.mOhm:
                    {
                        converted = value;
                    } break;

                case ResistanceMeasurement.ResistanceUnit.Ohm:
                    {
                        // 2500 mOhm divided by 1000 gives 2.5 Ohm.
                        converted = (value / mohmPerOhm);
                    } break;

                default:
                    break;
            }
            return converted;
        }

        /// <summary>
        /// Converts to mOhm from <see cref="ResistanceMeasurement.ResistanceUnit"/>.
        /// </summary>
        /// <param name="msmt">Value in <see cref="ResistanceMeasurement.ResistanceUnit"/> to convert.</param>
        /// <param name="unit">Unit of measurement for converion.</param>
        public static decimal ConvertToOhm(decimal msmt, ResistanceMeasurement.ResistanceUnit unit)
        {
            // Returns milliohms. The unit argument names what the input is in.
            decimal converted = msmt;
            switch (unit)
            {
                case ResistanceMeasurement.ResistanceUnit.mOhm:
                    {
                        converted = msmt;
                    } break;

                case ResistanceMeasurement.ResistanceUnit.Ohm:
                    {
                        // 2.5 Ohm times 1000 gives 2500 mOhm.
                        converted = (msmt * mohmPerOhm); 
                    } break;

                default:
                    break;
            }
            return converted;
        }
    }
}

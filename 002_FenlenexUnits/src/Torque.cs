using System;
using System.Linq;
using System.Xml.Serialization;

namespace Fenlenex.Units
{
    /// <summary>
    /// Torque measurement implementation.
    /// </summary>
    /// <remarks>
    /// <para>Stores a torque measurement with integrated units.  <see cref="IMeasurement"/>
    /// objects are transient and are generally replaced upon user modification. 
    /// </para>
    /// <para>Torque measurements are always stored using <see cref="SystemDefaultUnit"/>
    /// regardless of the current user unit preference.
    /// </para>
    /// </remarks>
    /// <seealso cref="TorqueConversion"/>
    public class TorqueMeasurement : IMeasurement
    {
        /// <summary>
        /// Units of torque measurement.
        /// </summary>
        public enum TorqueUnit
        {
            /// <summary>
            /// XmlEnum names set the text written for the unit attribute, so "in-lb" rather than
            /// the member name appears in XML. Renaming them changes the stored format.
            /// </summary>
            [XmlEnum(Name = "N-m")]
            N_m,
            [XmlEnum(Name = "in-lb")]
            in_lb,
        }

        /// <summary>
        /// Default unit of measurement for all torque measurements.
        /// </summary>
        public const TorqueUnit systemDefaultUnit = TorqueUnit.in_lb;

        /// <summary>
        /// Backing store for <see cref="Value"/>
        /// </summary>
        private decimal _Value;


        /// <summary>
        /// Initializes a new instance of the <see cref="TorqueMeasurement"/> class.
        /// </summary>
        public TorqueMeasurement()
        {
            // Range is set before Value, and Value is not checked against it here. Whatever the
            // range, these defaults are what a new instance shows.
            Min = -0.0001m;
            Max = 1.0000m;
            Value = -0.001m;
            DecimalPlaces = 3;
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="TorqueMeasurement"/> class.
        /// </summary>
        /// <param name="value">The value to copy.</param>
        public TorqueMeasurement(TorqueMeasurement value)
        {
            // Value is copied through its setter, so the copy always starts with IsModified true,
            // whatever the source's flag was.
            Min = value.Min;
            Max = value.Max;
            Value = value.Value;
            DecimalPlaces = value.DecimalPlaces;
        }


        /// <summary>
        /// Gets or sets the value of the torque measurement stored internally using 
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
                // Every assignment, even of an unchanged number, marks the measurement as
                // modified.
                _Value = value; IsModified = true;
            }
        }


        /// <summary>
        /// Gets the default units of measure used to store the value.
        /// </summary>
        [XmlAttribute("Units")]
        public TorqueUnit SystemDefaultUnit
        {
            // Read-only and always the constant, so the XML attribute records the unit but reading
            // XML cannot change it.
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
        /// Not serialized, so a deserialized torque keeps the constructor's 3 decimal places.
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
            // With DecimalPlaces 3 the format is "{0:F3}", and 0.5 shows as "0.500". The current
            // culture decides the decimal separator.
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
            // Both ends use the same precision. With DecimalPlaces 2, Min 0 and Max 1 give
            // "0.00...1.00".
            string fmtsel = "{0:" + fmtval + "}...{1:" + fmtval + "}";
            return string.Format(fmtsel, Min, Max);
        }

        /// <summary>
        /// Formats a unit, not a value, so this overload differs from the parameterless ToString.
        /// </summary>
        public virtual string ToString(TorqueUnit val)
        {
            return ToAbbrevString(val);
        }

        /// <summary>
        /// Convert an enumitem to an abbreviated string.
        /// </summary>
        public virtual string ToAbbrevString(TorqueUnit val)
        {
            string str;
            switch (val) 
            {
                case TorqueUnit.N_m: 
                    str = "N-m";
                    break;
                case TorqueUnit.in_lb: 
                    str = "in-lb";
                    break;
                default:
                    // Placeholder text for an enum value with no case, instead of throwing.
                    str = "???";
                    break;
            }

            return str;
        }
    }


    /// <summary>
    /// Provides conversion between different torque units of measurement.
    /// </summary>
    public class TorqueConversion
    {
        /// <summary>
        /// Newton-metres in one inch-pound. 10 in-lb times this gives about 1.1298 N-m.
        /// </summary>
        private const decimal inLb_to_nm = 0.11298482904455897m;

        /// <summary>
        /// Converts from in-lb to target <see cref="TorqueMeasurement.TorqueUnit"/>s.
        /// </summary>
        /// <param name="value">Value in in-lb to convert.</param>
        /// <param name="unit">Target unit of measurement.</param>
        public static decimal ConvertFromInLb(decimal value, TorqueMeasurement.TorqueUnit unit)
        {
            decimal converted = value;
            switch (unit)
            {
                case TorqueMeasurement.TorqueUnit.N_m:
                    {
                        // Multiplying goes from in-lb to N-m. 100 in-lb is about 11.298 N-m.
                        converted = value * inLb_to_nm;
                    } break;

                case TorqueMeasurement.TorqueUnit.in_lb:
                    {
                        converted = value;
                    } break;

                default:
                    break;
            }
            return converted;
        }

        /// <summary>
        /// Converts to in-lb from <see cref="TorqueMeasurement.TorqueUnit"/>.
        /// </summary>
        /// <param name="msmt">Value in <see cref="TorqueMeasurement.TorqueUnit"/> to convert.</param>
        /// <param name="unit">Unit of measurement for converion.</param>
        public static decimal ConvertToInLb(decimal msmt, TorqueMeasurement.TorqueUnit unit)
        {
            decimal converted = msmt;
            switch (unit)
            {
                case TorqueMeasurement.TorqueUnit.N_m:
                    {
                        // Dividing reverses the multiplication. 11.298482904455897 N-m gives 100
                        // in-lb. Rounding in the last decimal digits can make a round trip differ
                        // slightly.
                        converted = (msmt / inLb_to_nm); 
                    } break;

                case TorqueMeasurement.TorqueUnit.in_lb:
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

using System;
using System.Xml.Serialization;

namespace Fenlenex.Units
{
    /// <summary>
    /// Rotary inertia always stored in lb-in^2, unlike the metric storage used for speed and
    /// acceleration.
    /// </summary>
    public class InertiaMeasurement : IMeasurement
    {
        public enum InertiaUnit
        {
            /// <summary>
            /// These names are what XML uses for the enum, so renaming them changes saved files.
            /// </summary>
            [XmlEnum(Name = "kg-m^2")]
            kg_m2,

            [XmlEnum(Name = "lb-in^2")]
            lb_in2
        };

        // ***CAREFUL***  READ THIS - IT IS VERY IMPORTANT
        // *********************************************
        // Keep the storage internal units SAME as the SystemDefaultUnit.
        // All of the "SystemValue" assignments assume that the data stored in the
        // Measurement is in the system default units.  An assignment of a new
        // value is usually to a value in user units.

        public const InertiaUnit systemDefaultUnit = InertiaUnit.lb_in2;  // keep at lb_in2

        public InertiaMeasurement()
        {
            // Defaults allow -10000...10000 lb-in^2 shown to 3 decimal places.
            Min = -10000.0M;
            Max = 10000.0M;
            Value = 0.0M;
            DecimalPlaces = 3;
        }

        public InertiaMeasurement(InertiaMeasurement value)
        {
            Min = value.Min;
            Max = value.Max;
            // Assigning Value flags the copy as modified.
            Value = value.Value;
            DecimalPlaces = value.DecimalPlaces;
        }

        /// <summary>
        /// Only the value is written as element text; range and precision come back as defaults on
        /// load.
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
                _Value = value;
                IsModified = true;
            }
        }

        private decimal _Value = 0.0M;

        /// <summary>
        /// Get-only, so the Units attribute is only written; loaded values are always taken as
        /// lb-in^2.
        /// </summary>
        [XmlAttribute(AttributeName = "Units")]
        public InertiaUnit SystemDefaultUnit
        {
            // Keep the storage internal units SAME as the SystemDefaultUnit.
            // All of the "SystemValue" assignments assume that the data stored in the
            // Measurement is in the system default units.  An assignment of a new
            // value is usually to a value in user units.

            get { return InertiaUnit.lb_in2; }
        }

        // There's a lot of good code in Inertia Conversion class that handles 
        // conversion between systemDefaultUnit and userDefaultUnit(other Intertia units)
        // in this base class.

        [XmlIgnore] // used by xmlserializer to exclude this element
        public decimal Min { get; set; }

        [XmlIgnore] // used by xmlserializer to exclude this element
        public decimal Max { get; set; }

        [XmlIgnore] // used by xmlserializer to exclude this element
        public int DecimalPlaces { get; set; }

        // This is used when queried during a database/file read...to tell if a file
        // value has been filled-in since last storage/creation.
        // If so, this would indicate the need for new metadata to file.
        [XmlIgnore] // used by xmlserializer to exclude this element
        public bool IsModified { get; set; }

        // return a string of the default system unit
        public string UnitsAbbreviation()
        {
            return ToAbbrevString(SystemDefaultUnit);
        }

        public override string ToString()
        {
            // Note: the following line creates a string like "{0:F0}", "{0:F1}", etc.
            // This is a printf-style format string where the "0" within the braces is meant for substitution
            // with an argument (passed to string.Format) while the rest of the format-specifier
            // makes use of the DecimalPlaces property of the current instance.
            // This is necessary because the format-specifier string needs to be passed to string.Format, but
            // the DecimalPlaces value is specific to the current Measurement-derived object.
            string sFmt = "{0:F" + DecimalPlaces + "}";
            string aValue = String.Format(sFmt, Value);
            return aValue;
        }

        public string RangeToString()
        {
            string fmt = "F" + DecimalPlaces.ToString();
            string sFmt = "{0:" + fmt + "}...{1:" + fmt + "}";
            return String.Format(sFmt, Min, Max);
        }

        // returns the abbreviation of a given unit
        public virtual string ToString(InertiaUnit val)
        {
            return ToAbbrevString(val);
        }

        public virtual string ToAbbrevString(InertiaUnit val)
        {
            switch (val)
            {
                // The display text uses " x " while the XML name uses "-", so the two cannot be
                // swapped.
                case InertiaUnit.kg_m2: return "kg x m^2";
                case InertiaUnit.lb_in2: return "lb x in^2";
                default: return "???";
            }
        }
    }
}

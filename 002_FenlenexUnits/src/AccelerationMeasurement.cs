using System;
using System.Xml.Serialization;

namespace Fenlenex.Units
{
    /// <summary>
    /// Acceleration always stored in mm/sec^2; AccelerationConversion turns it into other units.
    /// </summary>
    public class AccelerationMeasurement : IMeasurement
    {
        public enum AccelerationUnit
        {
            /// <summary>
            /// These names are what XML uses for the enum, so renaming them changes saved files.
            /// </summary>
            [XmlEnum(Name = "mm/sec^2")]
            mmPerSec2,
            [XmlEnum(Name = "cm/sec^2")]
            cmPerSec2,
            [XmlEnum(Name = "m/sec^2")]
            mPerSec2,
            [XmlEnum(Name = "in/sec^2")]
            inPerSec2,
            [XmlEnum(Name = "ft/sec^2")]
            ftPerSec2
        };

        // ***CAREFUL***  READ THIS - IT IS VERY IMPORTANT
        // *********************************************
        // Keep the storage internal units SAME as the SystemDefaultUnit.
        // All of the "SystemValue" assignments assume that the data stored in the
        // Measurement is in the system default units.  An assignment of a new
        // value is usually to a value in user units.

        public const AccelerationUnit systemDefaultUnit = AccelerationUnit.mmPerSec2;  // keep at mmPerSec^2

        public AccelerationMeasurement()
        {
            Min = 0.0M;
            // Defaults allow 0...1000 mm/sec^2 shown to 1 decimal place.
            Max = 1000.0M;
            Value = 0.0M;
            // One decimal place, unlike velocity's two.
            DecimalPlaces = 1;
        }

        public AccelerationMeasurement(AccelerationMeasurement value)
        {
            Min = value.Min;
            Max = value.Max;
            // Assigning Value flags the copy as modified.
            Value = value.Value;
            DecimalPlaces = value.DecimalPlaces;
        }

        /// <summary>
        /// Only the value is written as XML text; the range and precision are ignored and come back
        /// as defaults.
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
        /// mm/sec^2.
        /// </summary>
        [XmlAttribute(AttributeName = "Units")]
        public AccelerationUnit SystemDefaultUnit
        {
            // Keep the storage internal units SAME as the SystemDefaultUnit.
            // All of the "SystemValue" assignments assume that the data stored in the
            // Measurement is in the system default units.  An assignment of a new
            // value is usually to a value in user units.

            get { return AccelerationUnit.mmPerSec2; }
        }

        // There's a lot of good code in Acceleration Conversion class that handles 
        // conversion between systemDefaultUnit and userDefaultUnit
        // in this base class.

        [XmlIgnore] // used by xmlserializer to exclude this element
        public decimal Min { get; set; }

        /// <summary>
        /// Unlike VelocityMeasurement, the range and precision are not saved to XML.
        /// </summary>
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

        // returns the abbreviation of a given unit
        public virtual string ToString(AccelerationUnit val)
        {
            return ToAbbrevString(val);
        }

        /// <summary>
        /// Returns the same text as the XmlEnum names.
        /// </summary>
        public virtual string ToAbbrevString(AccelerationUnit val)
        {
            switch (val)
            {
                case AccelerationUnit.mmPerSec2: return "mm/sec^2";
                case AccelerationUnit.cmPerSec2: return "cm/sec^2";
                case AccelerationUnit.mPerSec2: return "m/sec^2";
                case AccelerationUnit.inPerSec2: return "in/sec^2";
                case AccelerationUnit.ftPerSec2: return "ft/sec^2";
                default: return "???";
            }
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
            // With DecimalPlaces 1 and Value 12.34, this gives "12.3".
            string aValue = String.Format(sFmt, Value);
            return aValue;
        }

        public string RangeToString()
        {
            string fmt = "F" + DecimalPlaces.ToString();
            string sFmt = "{0:" + fmt + "}...{1:" + fmt + "}";
            return String.Format(sFmt, Min, Max);
        }
    }
}

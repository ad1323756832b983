using System;
using System.Xml.Serialization;

namespace Fenlenex.Units
{
    /// <summary>
    /// Angular speed held in rpm, the only unit defined, with a range, precision and a modified
    /// flag.
    /// </summary>
    public class AngularVelocityMeasurement : IMeasurement
    {
        public enum AngularVelocityUnit
        {
            RPM
        };

        // ***CAREFUL***  READ THIS - IT IS VERY IMPORTANT
        // *********************************************
        // Keep the storage internal units SAME as the SystemDefaultUnit.
        // All of the "SystemValue" assignments assume that the data stored in the
        // Measurement is in the system default units.  An assignment of a new
        // value is usually to a value in user units.

        public const AngularVelocityUnit systemDefaultUnit = AngularVelocityUnit.RPM;

        public AngularVelocityMeasurement()
        {
            // Defaults allow -10000...10000 rpm shown to 3 decimal places.
            Min = -10000.0M;
            Max = 10000.0M;
            // Setting Value in the constructor marks a new instance as modified.
            Value = 0.0M;
            DecimalPlaces = 3;
        }

        /// <summary>
        /// Copy constructor; assigning Value marks the copy as modified even if the source was not.
        /// </summary>
        public AngularVelocityMeasurement(AngularVelocityMeasurement value)
        {
            Min = value.Min;
            Max = value.Max;
            Value = value.Value;
            DecimalPlaces = value.DecimalPlaces;
        }

        /// <summary>
        /// Serialized as the element text; Min, Max and DecimalPlaces are ignored by XML, so a
        /// reloaded object keeps the constructor defaults for them.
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
                // Every assignment sets the flag, including one that stores the same number again.
                IsModified = true;
            }
        }

        private decimal _Value = 0.0M;

        /// <summary>
        /// Get-only, so XmlSerializer writes the Units attribute but never reads it back; stored
        /// values are always taken as rpm.
        /// </summary>
        [XmlAttribute(AttributeName = "Units")]
        public AngularVelocityUnit SystemDefaultUnit
        {
            // Keep the storage internal units SAME as the SystemDefaultUnit.
            // All of the "SystemValue" assignments assume that the data stored in the
            // Measurement is in the system default units.  An assignment of a new
            // value is usually to a value in user units.

            get { return AngularVelocityUnit.RPM; }
        }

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
            // With DecimalPlaces 3 and Value 1500, this gives "1500.000"; a negative DecimalPlaces
            // makes an invalid format and throws FormatException.
            string aValue = String.Format(sFmt, Value);
            return aValue;
        }

        public string RangeToString()
        {
            string fmt = "F" + DecimalPlaces.ToString();
            string sFmt = "{0:" + fmt + "}...{1:" + fmt + "}";
            // With the defaults, this gives "-10000.000...10000.000".
            return String.Format(sFmt, Min, Max);
        }

        // returns the abbreviation of a given unit
        public virtual string ToString(AngularVelocityUnit val)
        {
            return ToAbbrevString(val);
        }

        public virtual string ToAbbrevString(AngularVelocityUnit val)
        {
            switch (val)
            {
                case AngularVelocityUnit.RPM: return "rpm";
                // Reached only for a value cast outside the enum.
                default: return "???";
            }
        }
    }
}

using System;
using System.Xml.Serialization;

namespace Fenlenex.Units
{
    /// <summary>
    /// Electrical current always stored in amps, with a range, precision and a modified flag.
    /// </summary>
    public class CurrentMeasurement : IMeasurement
    {
        public enum CurrentUnit
        {
            /// <summary>
            /// mA comes first, so it is 0 and Amp is 1, and the storage unit is not the zero value.
            /// </summary>
            mA,
            Amp
        };

        // ***CAREFUL***  READ THIS - IT IS VERY IMPORTANT
        // *********************************************
        // Keep the storage internal units SAME as the SystemDefaultUnit.
        // All of the "SystemValue" assignments assume that the data stored in the
        // Measurement is in the system default units.  An assignment of a new
        // value is usually to a value in user units.

        public const CurrentUnit systemDefaultUnit = CurrentUnit.Amp;

        public CurrentMeasurement()
        {
            Min = -10000.0M;
            Max = 10000.0M;
            // Setting Value in the constructor marks a new instance as modified.
            Value = 0.0M;
            DecimalPlaces = 3;
        }

        public CurrentMeasurement(CurrentMeasurement value)
        {
            Min = value.Min;
            Max = value.Max;
            // Assigning Value sets IsModified on the copy.
            Value = value.Value;
            DecimalPlaces = value.DecimalPlaces;
        }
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
        /// amps.
        /// </summary>
        [XmlAttribute(AttributeName = "Units")]
        public CurrentUnit SystemDefaultUnit
        {
            // Keep the storage internal units SAME as the SystemDefaultUnit.
            // All of the "SystemValue" assignments assume that the data stored in the
            // Measurement is in the system default units.  An assignment of a new
            // value is usually to a value in user units.

            get { return CurrentUnit.Amp; }
        }

        [XmlIgnore] // used by xmlserializer to exclude this element
        public decimal Min { get; set; }

        /// <summary>
        /// The range and precision are not saved to XML and come back as the constructor defaults.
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
        public virtual string ToAbbrevString(CurrentUnit val)
        {
            switch (val)
            {
                // The display text is lower-case, unlike the enum names.
                case CurrentUnit.mA: return "ma";
                case CurrentUnit.Amp: return "amp";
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
            // With DecimalPlaces 3 and Value 1.5, this gives "1.500".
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

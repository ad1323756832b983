using System;
using System.Xml.Serialization;

namespace Fenlenex.Units
{
    /// <summary>
    /// Angle held in revolutions, the only unit defined, with a range, precision and a modified
    /// flag.
    /// </summary>
    public class AngularMeasurement : IMeasurement
    {
        public enum AngularUnit
        {
            Revolution
        };

        // ***CAREFUL***  READ THIS - IT IS VERY IMPORTANT
        // *********************************************
        // Keep the storage internal units SAME as the SystemDefaultUnit.
        // All of the "SystemValue" assignments assume that the data stored in the
        // Measurement is in the system default units.  An assignment of a new
        // value is usually to a value in user units.

        public const AngularUnit systemDefaultUnit = AngularUnit.Revolution;

        public AngularMeasurement()
        {
            // Defaults allow -10000...10000 revolutions shown to 3 decimal places.
            Min = -10000.0M;
            Max = 10000.0M;
            // Setting Value here marks a new instance as modified.
            Value = 0.0M;
            DecimalPlaces = 3;
        }

        /// <summary>
        /// Copy constructor; the copy is always flagged modified because Value is assigned.
        /// </summary>
        public AngularMeasurement(AngularMeasurement value)
        {
            Min = value.Min;
            Max = value.Max;
            Value = value.Value;
            DecimalPlaces = value.DecimalPlaces;
        }

        /// <summary>
        /// Only the value is written as element text; range and precision are XmlIgnore and fall
        /// back to defaults on load.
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
        /// Get-only, so the Units attribute is written but never read; stored values are always
        /// taken as revolutions.
        /// </summary>
        [XmlAttribute(AttributeName = "Units")]
        public AngularUnit SystemDefaultUnit
        {
            // Keep the storage internal units SAME as the SystemDefaultUnit.
            // All of the "SystemValue" assignments assume that the data stored in the
            // Measurement is in the system default units.  An assignment of a new
            // value is usually to a value in user units.

            get { return AngularUnit.Revolution; }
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
            // Formatting follows the current culture, so the decimal separator may differ between
            // machines.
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
        public virtual string ToString(AngularUnit val)
        {
            return ToAbbrevString(val);
        }

        public virtual string ToAbbrevString(AngularUnit val)
        {
            switch (val)
            {
                // Returns the full word rather than a short form.
                case AngularUnit.Revolution:  return "Revolution";
                default: return "???";
            }
        }

    }
}

using System;
using System.Xml.Serialization;

namespace Fenlenex.Units
{
    /// <summary>
    /// Linear speed always stored in mm/sec; VelocityConversion turns it into other units.
    /// </summary>
    public class VelocityMeasurement : IMeasurement
    {
        public enum VelocityUnit
        {
            /// <summary>
            /// These names are what XML uses for the enum, so renaming them changes saved files.
            /// </summary>
            [XmlEnum(Name = "mm/sec")]
            mmPerSec,
            [XmlEnum(Name = "cm/sec")]
            cmPerSec,
            [XmlEnum(Name = "m/sec")]
            mPerSec,
            [XmlEnum(Name = "in/sec")]
            inPerSec,
            [XmlEnum(Name = "ft/sec")]
            ftPerSec
        };

        // ***CAREFUL***  READ THIS - IT IS VERY IMPORTANT
        // *********************************************
        // Keep the storage internal units SAME as the SystemDefaultUnit.
        // All of the "SystemValue" assignments assume that the data stored in the
        // Measurement is in the system default units.  An assignment of a new
        // value is usually to a value in user units.

        public const VelocityUnit systemDefaultUnit = VelocityUnit.mmPerSec;  // keep at mmPerSec

        public VelocityMeasurement()
        {
            Min = 0.0M;
            // Defaults allow 0...1000 mm/sec, so negative speeds fall outside the range unless Min
            // is changed.
            Max = 1000.0M;
            Value = 0.0M;
            DecimalPlaces = 2;
        }

        public VelocityMeasurement(VelocityMeasurement value)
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
            get { return _Value; }
            set { _Value = value; IsModified = true; }
        }
        
        private decimal _Value = 0.0M;

        /// <summary>
        /// Get-only, so the Units attribute is only written; loaded values are always treated as
        /// mm/sec.
        /// </summary>
        [XmlAttribute(AttributeName = "Units")]
        public VelocityUnit SystemDefaultUnit
        {
            // Keep the storage internal units SAME as the SystemDefaultUnit.
            // All of the "SystemValue" assignments assume that the data stored in the
            // Measurement is in the system default units.  An assignment of a new
            // value is usually to a value in user units.

            get { return VelocityUnit.mmPerSec; }
        }

        // There's a lot of good code in Velocity Conversion class that handles 
        // conversion between systemDefaultUnit and userDefaultUnit(other velocity units)
        // in this base class.

        [XmlAttribute(AttributeName = "Min")]
        public decimal Min { get; set; }

        /// <summary>
        /// Unlike the other measurements, range and precision are serialized as attributes and so
        /// survive a save and reload.
        /// </summary>
        [XmlAttribute(AttributeName = "Max")]
        public decimal Max { get; set; }

        [XmlAttribute(AttributeName = "DecimalPlaces")]
        public int DecimalPlaces { get; set; }

        // This is used when queried during a database/file read...to tell if a file
        // value has been filled-in since last storage/creation.
        // If so, this would indicate the need for new metadata to file.

        [XmlIgnore]
        public bool IsModified { get; set; }

        // return a string of the default system unit
        public string UnitsAbbreviation()
        {
            // Always abbreviates mm/sec, not the user's chosen unit.
            return ToAbbrevString(VelocityUnit.mmPerSec);				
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
            // Value is in mm/sec here; use UserVelocityMeasurement to show user units.
            string aValue = String.Format(sFmt, Value);
            return aValue;
        }

        public string RangeToString()
        {
            string fmt = "F" + DecimalPlaces.ToString();
            string sFmt = "{0:" + fmt + "}...{1:" + fmt + "}";
            return String.Format(sFmt, Min, Max);
        }

        public virtual string ToAbbrevString(VelocityUnit val)
        {
            switch (val)
            {
                case VelocityUnit.mmPerSec: return "mm/sec";
                case VelocityUnit.cmPerSec: return "cm/sec";
                case VelocityUnit.mPerSec: return "m/sec";
                case VelocityUnit.inPerSec: return "in/sec";
                case VelocityUnit.ftPerSec: return "ft/sec";
                default: return "???";
            }
        }
    }
}

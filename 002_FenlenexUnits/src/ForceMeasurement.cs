using System.Xml.Serialization;     // XmlTextAttribute

namespace Fenlenex.Units
{
    /// <summary>
    /// Class to represent a Force measurement and provide conversions.
    /// Values are always stored in system units (N)
    /// </summary>
    public class ForceMeasurement : IMeasurement
    {
        public enum ForceUnit
        {
            [XmlEnum(Name = "N")]N,
            [XmlEnum(Name = "lb")]lb
        }
        public const ForceMeasurement.ForceUnit systemDefaultUnit = ForceMeasurement.ForceUnit.N;	// hardcoded since this is stored in drive memory

        #region constructors
        /// <summary>
        /// Default constructor builds new using default 0 in system force units of N
        /// </summary>
        public ForceMeasurement()
        {
            Min = (decimal)-1000.0;
            Max = (decimal)1000.0;
            // Setting Value marks the new object as modified right after construction.
            Value = (decimal)0.0;
            DecimalPlaces = 3;
        }

        /// <summary>
        /// 1-arg copy constructor
        /// </summary>
        public ForceMeasurement(ForceMeasurement value)
        {
            Min = value.Min;
            Max = value.Max;
            // The copy is marked modified whatever the source's flag was.
            Value = value.Value;
            DecimalPlaces = value.DecimalPlaces;
        }
        #endregion

        private decimal _Value;         
        /// <summary>
        /// Public value, set marks the measurement as modified
        /// </summary>
        [XmlText]
        public decimal Value    
        {
            get { return _Value; }
            // Assignment always marks the measurement as modified, even when the value is
            // unchanged.
            set { _Value = value; IsModified = true; }
        }

        [XmlAttribute("Units")]
        public ForceMeasurement.ForceUnit SystemDefaultUnit
        {
            get { return ForceMeasurement.ForceUnit.N; }
        } 

        /// <summary>
        /// Not serialized since the user variable holding the actual ForceMeasurement object has the constraints
        /// specific to the current parameter in use. These are not expected to be known by the class itself.
        /// </summary>
        [XmlIgnore]
        public decimal Min { get; set; }

        /// <summary>
        /// ***see Min
        /// </summary>
        [XmlIgnore]
        public decimal Max { get; set; }

        /// <summary>
        /// ***see Min
        /// </summary>
        [XmlIgnore]
        public int DecimalPlaces { get; set; }

        /// <summary>
        /// This flag must be used so that ISO know which parameters have been changed, without
        /// having to query the drive over the I2C bus
        /// </summary>
        [XmlIgnore]
        public bool IsModified { get; set; }

        /// <summary>
        /// Obtain the unit abbreviation string
        /// </summary>
        public string UnitsAbbreviation()
        {
            return ToAbbrevString(this.SystemDefaultUnit);
        }

        /// <summary>
        /// Format the number of decimal places, but do not display the units, for
        /// maximum safety in the UI
        /// </summary>
        /// <returns>{0:F?} is used to force the minimum number of places, padding with 0s</returns>
        public override string ToString()
        {
            string s = "{0:F" + DecimalPlaces + "}";
            string rc = string.Format(s, this.Value);
            return rc;
        }

        /// <summary>
        /// Optional format string, Min,Max range with decimal places
        /// </summary>
        public string RangeToString()
        {
            string s = string.Format("F{0}", this.DecimalPlaces);
            string sFormat = string.Concat("{0:", s, "}...{1:", s, "}");
            return string.Format(sFormat, this.Min, this.Max);
        }

        /// <summary>
        /// Generate abbreviation of the specified unit
        /// </summary>
        /// <param name="val">unit to use</param>
        public virtual string ToString(ForceMeasurement.ForceUnit val)
        {
            return ToAbbrevString(val);
        }

        /// <summary>
        /// Generate the abbreviation representation of the specified unit
        /// </summary>
        /// <param name="val">unit to use</param>
        virtual public string ToAbbrevString(ForceMeasurement.ForceUnit val)
        {
            switch (val)
            {
                case ForceUnit.N:   return "N";
                case ForceUnit.lb:  return "lb";
                default:            return "???";
            }
        }
    }


    public class ForceConversion
    {
        /// <summary>
        /// Newtons in one pound-force. For example, 10 lb converts to 44.4822 N.
        /// </summary>
        private const decimal N_per_lb = 4.44822M;

        /// <summary>
        /// A unit not listed in the switch returns the value unchanged.
        /// </summary>
        public static decimal ConvertFromN(decimal value, ForceMeasurement.ForceUnit unit)
        {
            decimal rc = value;
            switch (unit)
            {
                case ForceMeasurement.ForceUnit.N:  rc = value;                     break;
                // 100 N gives about 22.4809 lb; the decimal division keeps a long fraction.
                case ForceMeasurement.ForceUnit.lb: rc = value /  N_per_lb;         break;
            }
            return rc;
        }

        public static decimal ConvertToN(decimal msmt, ForceMeasurement.ForceUnit unit)
        {
            decimal rc = msmt;
            switch (unit)
            {
                case ForceMeasurement.ForceUnit.N:  rc = msmt;                      break;
                case ForceMeasurement.ForceUnit.lb: rc = msmt * N_per_lb;           break;
            }
            return rc;
        }
    }
}

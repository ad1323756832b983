using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Fenlenex.Units;

namespace Fenlenex.Units
{
    /// <summary>
    /// Wraps a VelocityMeasurement stored in mm/sec and shows and takes values in the unit chosen
    /// in UserUnits.Instance.
    /// </summary>
    [TypeConverter(typeof(UserVelocityMeasurementConverter))]
    public class UserVelocityMeasurement : IMeasurement
    {
        public UserVelocityMeasurement()
        {
            _msmt = new VelocityMeasurement();
        }

        public UserVelocityMeasurement(UserVelocityMeasurement value)
        {
            // Min, Max and DecimalPlaces are copied after the inner object exists; SystemValue
            // copies the mm/sec value raw, with no conversion.
            _msmt = new VelocityMeasurement();
            Min = value.Min;
            Max = value.Max;
            // Assigning the mm/sec value directly avoids a round trip through user units that
            // could lose precision.
            SystemValue = value.SystemValue;
            DecimalPlaces = value.DecimalPlaces;
        }

        public UserVelocityMeasurement(VelocityMeasurement value)
        {
            // The wrapped object is copied, so later changes to the argument do not show here.
            _msmt = new VelocityMeasurement(value);
            // Flagged modified even though the copy constructor already set it.
            IsModified = true;
        }

        public VelocityMeasurement VelocityMeasurement()
        {
            // Returns a copy; changing it does not change this instance.
            return new VelocityMeasurement(_msmt);
        }

        public decimal Value
        {
            get 
            {
                // Converted on every read using the current user unit, so changing
                // UserUnits.Instance.VelocityUnit changes what Value returns.
                return ConvertSystemToUser(_msmt.Value); 
            }
            set 
            { 
                // For example 2 with cm/sec selected is stored as 20 mm/sec.
                _msmt.Value = ConvertUserToSystem(value); 
                IsModified = true; 
            }
        }

        public decimal SystemValue
        {
            get { return _msmt.Value; }
            // Takes mm/sec and does no conversion.
            set { _msmt.Value = value; }
        }

        [XmlIgnore]
        public bool IsModified
        {
            get { return _msmt.IsModified; }
            set { _msmt.IsModified = value; }
        }

        // return a string of the default user unit
        public string UnitsAbbreviation()
        {
            return _msmt.ToAbbrevString(UserUnits.Instance.VelocityUnit);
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

        public string ToStringExplicitUnits()
        {
            // Note: the following line creates a string like "{0:F0} {1}", "{0:F1} {1}", etc.
            // This is a printf-style format string where the "0" within the braces is meant for substitution
            // with an argument (passed to string.Format) while the rest of the format-specifier
            // makes use of the DecimalPlaces property of the current instance.
            // This is necessary because the format-specifier string needs to be passed to string.Format, but
            // the DecimalPlaces value is specific to the current Measurement-derived object.
            string sFmt = "{0:F" + DecimalPlaces + "} {1}";
            string aValue = String.Format(sFmt, Value, UnitsAbbreviation());
            return aValue;
        }

        public string RangeToString()
        {
            string fmt = "F" + DecimalPlaces.ToString();
            string sFmt = "{0:" + fmt + "}...{1:" + fmt + "}";
            // Min and Max here are already in user units, for example 0.00...100.00 with cm/sec
            // and the default 0...1000 mm/sec.
            return String.Format(sFmt, Min, Max);
        }

		public VelocityMeasurement.VelocityUnit SystemDefaultUnit
        {
            get { return _msmt.SystemDefaultUnit; }
        }

		// Max is stored in Velocity units in memory
		// All the files store the values in mm/sec, so be sure to convert
		// down in the databse read/write I/F.
        [XmlAttribute]
        public decimal Max
        {
            // Read and write both pass through the current user unit; the inner object always
            // keeps mm/sec.
            get { return ConvertSystemToUser(_msmt.Max); }
            set { _msmt.Max = ConvertUserToSystem(value); }
        }

		// Min is stored in Velocity units in memory
		// All the files store the values in mm/sec, so be sure to convert
		// down in the databse read/write I/F.
        [XmlAttribute]
        public decimal Min
        {
            get { return ConvertSystemToUser(_msmt.Min); }
            set { _msmt.Min = ConvertUserToSystem(value); }
        }

        [XmlAttribute]
        public int DecimalPlaces
        {
            get { return _msmt.DecimalPlaces; }
            set { _msmt.DecimalPlaces = value; }
        }

        /// <summary>
        /// Both helpers read the global user unit on every call, so they are not tied to any one
        /// instance.
        /// </summary>
        static decimal ConvertUserToSystem(decimal value)
        {
            return VelocityConversion.ConvertToMM(value, UserUnits.Instance.VelocityUnit);
        }

        static decimal ConvertSystemToUser(decimal value)
        {
            return VelocityConversion.ConvertFromMM(value, UserUnits.Instance.VelocityUnit);
        }

        readonly VelocityMeasurement _msmt;
	}
}

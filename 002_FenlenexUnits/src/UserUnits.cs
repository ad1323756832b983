/*
 * Holds one process-wide set of user display units. Instance creates a single object on first use,
 * and its constructor applies the US preset. The User*Measurement wrappers read its unit
 * properties on every Value, Min or Max conversion, so changing a unit here changes what they show
 * while their stored system values stay as they are. SILinear and USLinear, called directly or
 * through ConfiguredUserUnitGroup, overwrite the group field and every unit property except
 * AngularUnit. Serialize writes the object to XML and then raises OnUserUnitsChanged; Deserialize
 * reads XML and installs the result as the instance.
 */
using System;
using System.Diagnostics;
using System.IO;                    // serialize/deserialize
using System.Xml.Serialization;     // XmlTextAttribute

namespace Fenlenex.Units
{
    public sealed class UserUnits
    {
        /// <summary>
        /// Deserialize replaces this reference, so a caller that kept an earlier Instance still
        /// holds the old object.
        /// </summary>
        static UserUnits _instance = null;     // singleton

        public delegate void UserUnitsChangeHandler(object sender, EventArgs e);
        /// <summary>
        /// Raised after every Serialize attempt, with null EventArgs, whether or not the write
        /// succeeded.
        /// </summary>
        public event UserUnitsChangeHandler OnUserUnitsChanged;   // invoked in Serialize()

        [XmlText]
        UserUnitGroup _configuredUserUnitGroup;

        public enum UserUnitGroup
        {
            US, SI
        }

        public string ToAbbrevString(UserUnitGroup value)
        {
            switch (value)
            {
                case UserUnits.UserUnitGroup.US:
                    return "US Linear";
                case UserUnits.UserUnitGroup.SI:
                    return "SI Linear";
                default:
                    // An int cast outside the enum, such as (UserUnitGroup)5, lands here and
                    // throws with that number in the message.
                    string msg = string.Format("UserUnitGroup: invalid value: {0}", (int)value);
                    throw new NotSupportedException(msg);
            }
        }

        /// <summary>
        /// UserUnitGroup selected via UI
        /// </summary>
        public UserUnitGroup ConfiguredUserUnitGroup
        {
            get { return _configuredUserUnitGroup; }
            set {
                // The backing field is set inside the preset methods, not here, and each preset
                // overwrites the unit properties, so units changed one by one before this are
                // lost.
                switch (value)
                {
                    case UserUnits.UserUnitGroup.SI:    SILinear();   break;
                    case UserUnits.UserUnitGroup.US:    USLinear();   break;
                    default:
                        string msg = string.Format("ConfiguredUserUnitGroup: invalid value: {0}", (int)value);
                        throw new NotSupportedException(msg);
                }
            }
        }

        // default with US values
        public DistanceMeasurement.DistanceUnit DistanceUnit { get; set; }
        public VelocityMeasurement.VelocityUnit VelocityUnit { get; set; }
        public AccelerationMeasurement.AccelerationUnit AccelerationUnit { get; set; }
        public AngularVelocityMeasurement.AngularVelocityUnit AngularVelocityUnit { get; set; }
        public AngularMeasurement.AngularUnit AngularUnit { get; set; }
        public TimeMeasurement.TimeUnit TimeUnit { get; set; }
        public ForceMeasurement.ForceUnit ForceUnit { get; set; }
        public InertiaMeasurement.InertiaUnit InertiaUnit { get; set; }
        public TorqueMeasurement.TorqueUnit TorqueUnit { get; set; }
        public CurrentMeasurement.CurrentUnit CurrentUnit { get; set; }
        public InductanceMeasurement.InductanceUnit InductanceUnit { get; set; }
        public ResistanceMeasurement.ResistanceUnit ResistanceUnit { get; set; }
        
        public string SerializedFileName { get; set; }

        public bool IsInitialized { get; set; }

        // singleton
        private UserUnits() {
            // Gives a new instance units before any file is read. SerializedFileName is only a
            // stored name, because Serialize and Deserialize take their path as an argument.
            USLinear();
            SerializedFileName = "UserUnits.xml";
        }

        // public accessor
        public static UserUnits Instance
        {
            get
            {
                return _instance ?? ( _instance = new UserUnits());
            }
        }

        /// <summary>
        /// Default to configured SI
        /// </summary>
        public void SILinear()
        {
            _configuredUserUnitGroup = UserUnitGroup.SI;
            DistanceUnit = DistanceMeasurement.DistanceUnit.millimeter;
            VelocityUnit = VelocityMeasurement.VelocityUnit.mmPerSec;
            AccelerationUnit = AccelerationMeasurement.AccelerationUnit.mmPerSec2;
            // RPM, sec, Amp, mH and mOhm are the same in both presets; only distance, velocity,
            // acceleration, force, inertia and torque differ.
            AngularVelocityUnit = AngularVelocityMeasurement.AngularVelocityUnit.RPM;
            TimeUnit = TimeMeasurement.TimeUnit.sec;
            ForceUnit = ForceMeasurement.ForceUnit.N;
            InertiaUnit = InertiaMeasurement.InertiaUnit.kg_m2;
            TorqueUnit = TorqueMeasurement.TorqueUnit.N_m;
            CurrentUnit = CurrentMeasurement.CurrentUnit.Amp;
            InductanceUnit = InductanceMeasurement.InductanceUnit.mH;
            ResistanceUnit = ResistanceMeasurement.ResistanceUnit.mOhm;
        }

        /// <summary>
        /// Default to configured US
        /// </summary>
        public void USLinear()
        {
            _configuredUserUnitGroup = UserUnitGroup.US;
            DistanceUnit = DistanceMeasurement.DistanceUnit.inch;
            VelocityUnit = VelocityMeasurement.VelocityUnit.inPerSec;
            AccelerationUnit = AccelerationMeasurement.AccelerationUnit.inPerSec2;
            AngularVelocityUnit = AngularVelocityMeasurement.AngularVelocityUnit.RPM;
            TimeUnit = TimeMeasurement.TimeUnit.sec;
            ForceUnit = ForceMeasurement.ForceUnit.lb;
            InertiaUnit = InertiaMeasurement.InertiaUnit.lb_in2;
            TorqueUnit = TorqueMeasurement.TorqueUnit.in_lb;
            CurrentUnit = CurrentMeasurement.CurrentUnit.Amp;
            InductanceUnit = InductanceMeasurement.InductanceUnit.mH;
            ResistanceUnit = ResistanceMeasurement.ResistanceUnit.mOhm;
        }

        public bool Serialize(string filename)
        {
            bool rc = false;
            // Set before writing so the XML records IsInitialized as true; afterwards it becomes
            // the outcome, false if any step in the try threw.
            IsInitialized = true;

            try
            {
                Console.WriteLine(this.GetType().ToString());
                XmlSerializer x = new XmlSerializer(this.GetType());

                StreamWriter writer = new StreamWriter(filename);
                x.Serialize(writer, this);
                writer.Close();

                rc = true;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(string.Format("Serialize({0}: exception'{1}'", filename, ex.Message.ToString()));
            }

            // The null check skips raising when nobody has subscribed.
            if (OnUserUnitsChanged != null)
                OnUserUnitsChanged(this, null);     // publish update
            IsInitialized = rc;

            return rc;
        }
        
        public bool Deserialize(string pathname)
        {
            bool rc = false;

            try
            {
                Console.WriteLine(this.GetType().ToString());
                XmlSerializer x = new XmlSerializer(this.GetType());

                using StreamReader reader = new StreamReader(pathname);
                object obj = x.Deserialize(reader);
                if (obj != null)
                {
                    // Only the static reference changes, so later Instance calls return the new
                    // object, while the object this method ran on, with any event subscribers it
                    // has, stays separate.
                    _instance = (UserUnits)obj;
                    rc = true;
                }
                // If Deserialize throws, the using declaration still closes the reader.
                reader.Close();
            }
            catch (Exception ex)
            {
                Trace.WriteLine(string.Format("Deserialize({0}): exception'{1}'", pathname, ex.Message.ToString()));
            }

            // False when the serializer returned null or any step in the try threw; the exception
            // message is only traced.
            return rc;
        }



    }
}

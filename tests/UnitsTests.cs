/*
 * Tests Fenlenex.Units: measurement classes that hold system-unit values, clamp them to Min and
 * Max and format them, static conversion classes, the UserUnits singleton that picks display
 * units, and User* wrappers that show and accept values in those units. The tests also cover their
 * TypeConverters and XML round-trips. The constructor and Dispose both reset the group to US
 * because UserUnits.Instance is shared across tests and several tests switch it; texts such as
 * "2.000 in" assume US. InCulture swaps the thread's culture for one action and is also used by
 * DriveLinkTests.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Xml.Serialization;
using Fenlenex.Units;
using Xunit;

namespace Tests
{
    public class UnitsTests : IDisposable
    {
        public UnitsTests()
        {
            // Setting a group also resets single-unit overrides left by other tests; 863 shows
            // this by setting SI again and getting seconds back from msec.
            UserUnits.Instance.ConfiguredUserUnitGroup = UserUnits.UserUnitGroup.US;
        }

        public void Dispose()
        {
            UserUnits.Instance.ConfiguredUserUnitGroup = UserUnits.UserUnitGroup.US;
        }

        [Fact]
        public void MeasurementsHoldAndFormatSystemValues()
        {
            DistanceMeasurement distance = new DistanceMeasurement { Min = 0m, Max = 10m };
            // IsModified is cleared so the test can see that a clamped write still sets it. 12
            // clamps to Max 10, and -3 clamps to Min 0.
            distance.IsModified = false;
            distance.Value = 12m;
            Assert.Equal(10m, distance.Value);
            Assert.True(distance.IsModified);
            distance.Value = -3m;
            Assert.Equal(0m, distance.Value);
            distance.Value = 2.5m;
            // Three decimal places by default, and ranges print as "min...max".
            Assert.Equal("2.500", distance.ToString());
            Assert.Equal("0.000...10.000", distance.RangeToString());
            Assert.Equal("mm", distance.UnitsAbbreviation());

            ForceMeasurement force = new ForceMeasurement { Value = 12.5m };
            Assert.Equal("12.500", force.ToString());
            // ForceMeasurement's default range is ±1000. Acceleration's is 0 to 1000 with one
            // decimal place.
            Assert.Equal("-1000.000...1000.000", force.RangeToString());
            Assert.Equal("N", force.UnitsAbbreviation());
            Assert.Equal("mm/sec", new VelocityMeasurement().UnitsAbbreviation());
            Assert.Equal("amp", new CurrentMeasurement().UnitsAbbreviation());
            Assert.Equal("sec", new TimeMeasurement().UnitsAbbreviation());
            Assert.Equal("0.0...1000.0", new AccelerationMeasurement().RangeToString());
        }

        [Fact]
        public void ConversionsGoBothWays()
        {
            // Worked values: 50.8 / 25.4 = 2 in, 2 × 304.8 = 609.6 mm, 254 / 25.4 = 10 in/sec,
            // 152.4 / 304.8 = 0.5 ft/sec². Both force directions and both inertia directions must
            // match exactly, 10 lb to 44.4822 N and 3417.1719 back to 1.
            Assert.Equal(2m, DistanceConversion.ConvertFromMM(50.8m, DistanceMeasurement.DistanceUnit.inch));
            Assert.Equal(609.6m, DistanceConversion.ConvertToMM(2m, DistanceMeasurement.DistanceUnit.foot));
            Assert.Equal(1m, DistanceConversion.ConvertFromMM(1000m, DistanceMeasurement.DistanceUnit.meter));
            Assert.Equal(10m, VelocityConversion.ConvertFromMM(254m, VelocityMeasurement.VelocityUnit.inPerSec));
            Assert.Equal(30m, VelocityConversion.ConvertToMM(3m, VelocityMeasurement.VelocityUnit.cmPerSec));
            Assert.Equal(0.5m, AccelerationConversion.ConvertFromMM(152.4m, AccelerationMeasurement.AccelerationUnit.ftPerSec2));
            Assert.Equal(2000m, AccelerationConversion.ConvertToMM(2m, AccelerationMeasurement.AccelerationUnit.mPerSec2));
            Assert.Equal(22.481m, Math.Round(ForceConversion.ConvertFromN(100m, ForceMeasurement.ForceUnit.lb), 3));
            Assert.Equal(44.4822m, ForceConversion.ConvertToN(10m, ForceMeasurement.ForceUnit.lb));
            Assert.Equal(2000m, TimeConversion.ConvertFromSec(2m, TimeMeasurement.TimeUnit.msec));
            Assert.Equal(7200m, TimeConversion.ConvertToSec(2m, TimeMeasurement.TimeUnit.hour));
            Assert.Equal(1.5m, CurrentConversion.ConvertFromMA(1500m, CurrentMeasurement.CurrentUnit.Amp));
            Assert.Equal(1500m, CurrentConversion.ConvertToMA(1.5m, CurrentMeasurement.CurrentUnit.Amp));
            Assert.Equal(3417.1719m, InertiaConversion.ConvertToLbIn2(1m, InertiaMeasurement.InertiaUnit.kg_m2));
            Assert.Equal(1m, InertiaConversion.ConvertFromLbIn2(3417.1719m, InertiaMeasurement.InertiaUnit.kg_m2));
        }

        [Fact]
        public void UserUnitsPresetsSingleUnitsAndXmlFile()
        {
            UserUnits units = UserUnits.Instance;
            // The US preset is inches and pounds, and SI is millimetres, mm/sec and kg·m².
            // TimeUnit msec is then a single override on top of SI.
            Assert.Equal(DistanceMeasurement.DistanceUnit.inch, units.DistanceUnit);
            Assert.Equal(ForceMeasurement.ForceUnit.lb, units.ForceUnit);
            units.ConfiguredUserUnitGroup = UserUnits.UserUnitGroup.SI;
            Assert.Equal(DistanceMeasurement.DistanceUnit.millimeter, units.DistanceUnit);
            Assert.Equal(VelocityMeasurement.VelocityUnit.mmPerSec, units.VelocityUnit);
            Assert.Equal(InertiaMeasurement.InertiaUnit.kg_m2, units.InertiaUnit);
            units.TimeUnit = TimeMeasurement.TimeUnit.msec;

            int changed = 0;
            units.OnUserUnitsChanged += (sender, e) => changed++;
            string file = Path.Combine(Path.GetTempPath(), "UserUnits-" + Guid.NewGuid() + ".xml");
            try
            {
                Assert.True(units.Serialize(file));
                // Serialize is expected to raise OnUserUnitsChanged once and mark the units
                // initialized.
                Assert.Equal(1, changed);
                Assert.True(units.IsInitialized);
                // Switching to US before loading proves the SI and msec come from the file.
                units.ConfiguredUserUnitGroup = UserUnits.UserUnitGroup.US;

                Assert.True(units.Deserialize(file));
                UserUnits loaded = UserUnits.Instance;
                // Deserialize replaces UserUnits.Instance with a new object, so later reads must
                // go through Instance, not the old reference.
                Assert.NotSame(units, loaded);
                Assert.Equal(UserUnits.UserUnitGroup.SI, loaded.ConfiguredUserUnitGroup);
                Assert.Equal(DistanceMeasurement.DistanceUnit.millimeter, loaded.DistanceUnit);
                Assert.Equal(TimeMeasurement.TimeUnit.msec, loaded.TimeUnit);
            }
            finally
            {
                File.Delete(file);
            }
            // With the file deleted, loading must return false. Writing under a folder that does
            // not exist must also return false, not throw.
            Assert.False(UserUnits.Instance.Deserialize(file));
            Assert.False(UserUnits.Instance.Serialize(Path.Combine(file, "missing", "x.xml")));
        }

        [Fact]
        public void UserWrappersShowUserUnitsAndStoreSystemUnits()
        {
            UserForceMeasurement force = new UserForceMeasurement(new ForceMeasurement { Value = 100m });
            UserDistanceMeasurement distance = new UserDistanceMeasurement(new DistanceMeasurement { Min = 0m, Max = 100m, Value = 50.8m });
            UserVelocityMeasurement velocity = new UserVelocityMeasurement(new VelocityMeasurement { Value = 254m });
            UserAccelerationMeasurement acceleration = new UserAccelerationMeasurement(new AccelerationMeasurement { Value = 254m });
            UserTimeMeasurement time = new UserTimeMeasurement(new TimeMeasurement { Value = 2m });
            UserCurrentMeasurement current = new UserCurrentMeasurement(new CurrentMeasurement { Value = 1.5m });
            UserAngularMeasurement angle = new UserAngularMeasurement(new AngularMeasurement { Value = 2.5m });

            // Under US: 100 N is 22.481 lb, the ±1000 N range is ±224.809 lb, 50.8 mm is 2 in and
            // 100 mm is 3.937 in. Velocity shows two places and acceleration one, with 254 mm/sec²
            // as 10 in/sec². Time, current and angle keep sec, amp and Revolution.
            Assert.Equal("22.481 lb", force.ToStringExplicitUnits());
            Assert.Equal("-224.809...224.809", force.RangeToString());
            Assert.Equal("2.000 in", distance.ToStringExplicitUnits());
            Assert.Equal("0.000...3.937", distance.RangeToString());
            Assert.Equal("10.00 in/sec", velocity.ToStringExplicitUnits());
            Assert.Equal("10.0 in/sec^2", acceleration.ToStringExplicitUnits());
            Assert.Equal("2.000 sec", time.ToStringExplicitUnits());
            Assert.Equal("1.500 amp", current.ToStringExplicitUnits());
            Assert.Equal("2.500 Revolution", angle.ToStringExplicitUnits());

            UserUnits.Instance.ConfiguredUserUnitGroup = UserUnits.UserUnitGroup.SI;
            Assert.Equal("100.000 N", force.ToStringExplicitUnits());
            Assert.Equal("50.800 mm", distance.ToStringExplicitUnits());
            Assert.Equal("254.00 mm/sec", velocity.ToStringExplicitUnits());

            UserUnits.Instance.TimeUnit = TimeMeasurement.TimeUnit.msec;
            UserUnits.Instance.CurrentUnit = CurrentMeasurement.CurrentUnit.mA;
            UserUnits.Instance.DistanceUnit = DistanceMeasurement.DistanceUnit.centimeter;
            // Single-unit overrides: 2 sec is 2000 msec, with the default 1000 sec maximum shown
            // as 1000000. 1.5 amp is 1500 ma (lowercase), and 50.8 mm is 5.080 cm.
            Assert.Equal("2000.000 msec", time.ToStringExplicitUnits());
            Assert.Equal("0.000...1000000.000", time.RangeToString());
            Assert.Equal("1500.000 ma", current.ToStringExplicitUnits());
            Assert.Equal("5.080 cm", distance.ToStringExplicitUnits());

            // Writes through a wrapper are in user units and stored in system units. 500 msec
            // becomes 0.5 sec and 250 mA becomes 0.25 A. 20 cm is 200 mm but clamps to the 100 mm
            // Max.
            time.Value = 500m;
            current.Value = 250m;
            distance.Value = 20m;
            UserUnits.Instance.ConfiguredUserUnitGroup = UserUnits.UserUnitGroup.SI;
            Assert.Equal(0.5m, time.Value);
            Assert.Equal(0.25m, current.Value);
            Assert.Equal(100m, distance.SystemValue);

            UserUnits.Instance.ConfiguredUserUnitGroup = UserUnits.UserUnitGroup.US;
            // 10 lb is stored as 44.4822 N, which SI then shows unchanged.
            force.Value = 10m;
            Assert.Equal("10.000", force.ToString());
            UserUnits.Instance.ConfiguredUserUnitGroup = UserUnits.UserUnitGroup.SI;
            Assert.Equal(44.4822m, force.Value);
        }

        [Fact]
        public void TypeConvertersReadAndWriteUserText()
        {
            TypeConverter converter = TypeDescriptor.GetConverter(typeof(UserVelocityMeasurement));
            Assert.True(converter.CanConvertFrom(typeof(string)));
            // Converted text is in user units: "2" under US is 2 in/sec, stored as 50.8 mm/sec,
            // which SI shows after the switch.
            UserVelocityMeasurement velocity = (UserVelocityMeasurement)converter.ConvertFrom("2");
            Assert.Equal(2m, velocity.Value);
            Assert.Equal("2.00", converter.ConvertTo(velocity, typeof(string)));
            UserUnits.Instance.ConfiguredUserUnitGroup = UserUnits.UserUnitGroup.SI;
            Assert.Equal(50.8m, velocity.Value);

            // Empty or unreadable text gives a zero value instead of an exception.
            Assert.Equal(0m, ((UserVelocityMeasurement)converter.ConvertFrom("")).Value);
            Assert.Equal(0m, ((UserForceMeasurement)TypeDescriptor.GetConverter(typeof(UserForceMeasurement)).ConvertFrom("abc")).Value);
            Assert.Equal(0.5m, ((UserDistanceMeasurement)TypeDescriptor.GetConverter(typeof(UserDistanceMeasurement)).ConvertFrom("0.5")).Value);
            Assert.Equal(1.5m, ((UserCurrentMeasurement)TypeDescriptor.GetConverter(typeof(UserCurrentMeasurement)).ConvertFrom("1.5")).Value);
            Assert.Equal("3.000", TypeDescriptor.GetConverter(typeof(UserTimeMeasurement)).ConvertTo(new UserTimeMeasurement { Value = 3m }, typeof(string)));
            Assert.Equal(4m, ((UserAccelerationMeasurement)TypeDescriptor.GetConverter(typeof(UserAccelerationMeasurement)).ConvertFrom("4")).Value);
            Assert.Equal(1m, ((UserAngularMeasurement)TypeDescriptor.GetConverter(typeof(UserAngularMeasurement)).ConvertFrom("1")).Value);

            // Text shown in a comma culture reads back as the same value, and a property editor's
            // new object keeps the edited property's range and decimal places.
            EditedMeasurements edited = new EditedMeasurements();
            foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(edited))
            {
                IMeasurement old = (IMeasurement)property.GetValue(edited);
                old.Min = 1m;
                old.Max = 50m;
                old.DecimalPlaces = 4;
                old.Value = 2.5m;
                InCulture("de-DE", () =>
                {
                    string text = (string)property.Converter.ConvertToString(old);
                    Assert.Equal("2,5000", text);
                    IMeasurement replaced = (IMeasurement)property.Converter.ConvertFromString(new EditContext(edited, property), text);
                    // Going from user units to system units and back can leave digits past four
                    // places, so the value is compared rounded.
                    Assert.Equal(2.5m, Math.Round(replaced.Value, 4));
                    Assert.Equal(old.RangeToString(), replaced.RangeToString());
                });
            }
        }

        /// <summary>
        /// One public property per measurement type, so GetProperties yields a descriptor for each,
        /// with the type's converter attached.
        /// </summary>
        public class EditedMeasurements
        {
            public UserDistanceMeasurement Distance { get; set; } = new UserDistanceMeasurement();
            public UserVelocityMeasurement Velocity { get; set; } = new UserVelocityMeasurement();
            public UserAccelerationMeasurement Acceleration { get; set; } = new UserAccelerationMeasurement();
            public UserForceMeasurement Force { get; set; } = new UserForceMeasurement();
            public UserTimeMeasurement Time { get; set; } = new UserTimeMeasurement();
            public UserCurrentMeasurement Current { get; set; } = new UserCurrentMeasurement();
            public UserAngularMeasurement Angle { get; set; } = new UserAngularMeasurement();
            public PercentMeasurement Percent { get; set; } = new PercentMeasurement();
        }

        /// <summary>
        /// What a property editor hands a converter: the object and the property being edited.
        /// </summary>
        private class EditContext : ITypeDescriptorContext
        {
            public EditContext(object instance, PropertyDescriptor property)
            {
                Instance = instance;
                PropertyDescriptor = property;
            }

            public object Instance { get; }
            public PropertyDescriptor PropertyDescriptor { get; }
            /// <summary>
            /// Only Instance and PropertyDescriptor carry data. Container and services give null,
            /// and change notifications do nothing.
            /// </summary>
            public IContainer Container { get { return null; } }
            public object GetService(Type serviceType) { return null; }
            public void OnComponentChanged() { }
            public bool OnComponentChanging() { return true; }
        }

        /// <summary>
        /// CurrentCulture is per thread. The finally restores it even when an assertion inside
        /// throws, so later tests don't run in de-DE or sv-SE.
        /// </summary>
        public static void InCulture(string name, Action action)
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo(name);
            try
            {
                action();
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void MeasurementsRoundTripThroughXml()
        {
            // DecimalPlaces only affects formatting, so 12.345 must come back in full, along with
            // Min, Max and places.
            DistanceMeasurement distance = new DistanceMeasurement { Min = -5m, Max = 50m, Value = 12.345m, DecimalPlaces = 2 };
            DistanceMeasurement loadedDistance = RoundTrip(distance);
            Assert.Equal(12.345m, loadedDistance.Value);
            Assert.Equal(-5m, loadedDistance.Min);
            Assert.Equal(50m, loadedDistance.Max);
            Assert.Equal(2, loadedDistance.DecimalPlaces);

            Assert.Equal(42.5m, RoundTrip(new ForceMeasurement { Value = 42.5m }).Value);
            Assert.Equal(3.25m, RoundTrip(new TimeMeasurement { Value = 3.25m }).Value);
            Assert.Equal(120m, RoundTrip(new VelocityMeasurement { Value = 120m }).Value);
        }

        /// <summary>
        /// Writes to an in-memory string and reads it back with the same serializer for T, which
        /// XmlSerializer needs to be public with a parameterless constructor.
        /// </summary>
        private static T RoundTrip<T>(T measurement)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            StringWriter writer = new StringWriter();
            serializer.Serialize(writer, measurement);
            return (T)serializer.Deserialize(new StringReader(writer.ToString()));
        }
    }
}

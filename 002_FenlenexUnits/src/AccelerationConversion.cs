/*
 * Converts acceleration values between mm/sec^2 and the other AccelerationUnit values, using exact
 * decimal counts of millimetres per unit. ConvertFromMM divides by the millimetres in one unit,
 * and ConvertToMM multiplies by the same constant. Each therefore undoes the other, apart from
 * decimal rounding of a division. Neither method holds state.
 */
using System;

namespace Fenlenex.Units
{
    public class AccelerationConversion
    {
        const decimal mmPerCM = 10.0M;
        const decimal mmPerM = 1000.0M;
        const decimal mmPerInch = 25.4M;
        const decimal mmPerFoot = 304.8M;

        // all acceleration values are stored in mm/sec^2
        // convert from mm/sec^2 to user units...
        public static decimal ConvertFromMM(decimal value, AccelerationMeasurement.AccelerationUnit unit)
        {
            // Because the result starts as the input, an enum value that no case matches comes
            // back unchanged, as if it were mm/sec^2.
            decimal returnvalue = value;

            switch (unit)
            {
                case AccelerationMeasurement.AccelerationUnit.mmPerSec2:
                    returnvalue = value;
                    break;

                case AccelerationMeasurement.AccelerationUnit.cmPerSec2:
                    returnvalue = value / mmPerCM;
                    break;

                case AccelerationMeasurement.AccelerationUnit.mPerSec2:
                    returnvalue = value / mmPerM;
                    break;

                case AccelerationMeasurement.AccelerationUnit.inPerSec2:
                    // Example: 2540 mm/sec^2 / 25.4 gives 100 in/sec^2.
                    returnvalue = value / mmPerInch;
                    break;

                case AccelerationMeasurement.AccelerationUnit.ftPerSec2:
                    returnvalue = value / mmPerFoot;
                    break;
            }
            return returnvalue;
        }

        // Convert from User units to mm/sec^2
        public static decimal ConvertToMM(decimal msmt, AccelerationMeasurement.AccelerationUnit unit)
        {
            decimal returnvalue = msmt;

            switch (unit)
            {
                case AccelerationMeasurement.AccelerationUnit.mmPerSec2:
                    returnvalue = msmt;
                    break;

                case AccelerationMeasurement.AccelerationUnit.cmPerSec2:
                    returnvalue = msmt * mmPerCM;
                    break;

                case AccelerationMeasurement.AccelerationUnit.mPerSec2:
                    returnvalue = msmt * mmPerM;
                    break;

                case AccelerationMeasurement.AccelerationUnit.inPerSec2:
                    returnvalue = msmt * mmPerInch;
                    break;

                case AccelerationMeasurement.AccelerationUnit.ftPerSec2:
                    // Example: 3 ft/sec^2 * 304.8 gives 914.4 mm/sec^2. A product beyond decimal's
                    // range throws OverflowException.
                    returnvalue = msmt * mmPerFoot;
                    break;
            }
            return returnvalue;
        }
    }
}

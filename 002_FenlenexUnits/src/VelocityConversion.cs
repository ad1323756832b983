/*
 * Converts velocity values between mm/sec, the storage unit, and the other VelocityUnit values.
 * UserVelocityMeasurement calls it with the current user unit for Value, Min and Max.
 * ConvertFromMM divides by the millimetres in one unit and ConvertToMM multiplies by it, so the
 * two are inverses up to decimal rounding.
 */
using System;

namespace Fenlenex.Units
{
    public class VelocityConversion
    {
        const decimal mmPerCM = 10.0M;
        const decimal mmPerM = 1000.0M;
        const decimal mmPerInch = 25.4M;
        const decimal mmPerFoot = 304.8M;

        // all velocity values are stored in mm/sec
        // convert from mm/sec to user units...
        public static decimal ConvertFromMM(decimal value, VelocityMeasurement.VelocityUnit unit)
        {
            // An enum value that no case matches returns the input unchanged.
            decimal returnvalue = value;

            switch (unit)
            {
                case VelocityMeasurement.VelocityUnit.mmPerSec:
                    returnvalue = value;
                    break;

                case VelocityMeasurement.VelocityUnit.cmPerSec:
                    returnvalue = value / mmPerCM;
                    break;

                case VelocityMeasurement.VelocityUnit.mPerSec:
                    // Example: 1500 mm/sec / 1000 gives 1.5 m/sec.
                    returnvalue = value / mmPerM;
                    break;

                case VelocityMeasurement.VelocityUnit.inPerSec:
                    returnvalue = value / mmPerInch;
                    break;

                case VelocityMeasurement.VelocityUnit.ftPerSec:
                    returnvalue = value / mmPerFoot;
                    // Dividing by 304.8 can give a non-terminating quotient that decimal rounds,
                    // so ConvertToMM(ConvertFromMM(x)) may differ from x in its last digits.
                    break;
            }
            return returnvalue;
        }

        // Convert from User units to mm/sec
        public static decimal ConvertToMM(decimal msmt, VelocityMeasurement.VelocityUnit unit)
        {
            decimal returnvalue = msmt;

            switch (unit)
            {
                case VelocityMeasurement.VelocityUnit.mmPerSec:
                    returnvalue = msmt;
                    break;

                case VelocityMeasurement.VelocityUnit.cmPerSec:
                    // Example: 12.5 cm/sec * 10 gives 125 mm/sec. A product beyond decimal's range
                    // throws OverflowException.
                    returnvalue = msmt * mmPerCM;
                    break;

                case VelocityMeasurement.VelocityUnit.mPerSec:
                    returnvalue = msmt * mmPerM;
                    break;

                case VelocityMeasurement.VelocityUnit.inPerSec:
                    returnvalue = msmt * mmPerInch;
                    break;

                case VelocityMeasurement.VelocityUnit.ftPerSec:
                    returnvalue = msmt * mmPerFoot;
                    break;
            }
            return returnvalue;
        }
    }
}

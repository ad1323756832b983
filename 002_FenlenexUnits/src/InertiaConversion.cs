using System;
namespace Fenlenex.Units
{
    /// <summary>
    /// Converts between lb-in^2 storage and other inertia units.
    /// </summary>
    public class InertiaConversion
    {
        /// <summary>
        /// lb-in^2 in one kg-m^2. For example, 1 kg-m^2 converts to 3417.1719 lb-in^2.
        /// </summary>
        const decimal lb_in2_per_kg_m2 = 3417.1719M;
        // all Inertia values are stored in lbin^2
        // convert from lbin^2 to user units...
        public static decimal ConvertFromLbIn2(decimal value, InertiaMeasurement.InertiaUnit unit)
        {
            decimal returnvalue = value;

            // An unmatched unit falls through and the value is returned unchanged.
            switch (unit)
            {
                case InertiaMeasurement.InertiaUnit.kg_m2:
                    returnvalue = value / lb_in2_per_kg_m2;
                    break;

                case InertiaMeasurement.InertiaUnit.lb_in2:
                    returnvalue = value;
                    break;
            }
            return returnvalue;
        }

        // Convert from User units to lb-in^2
        public static decimal ConvertToLbIn2(decimal msmt, InertiaMeasurement.InertiaUnit unit)
        {
            decimal returnvalue = msmt;

            switch (unit)
            {
                case InertiaMeasurement.InertiaUnit.kg_m2:
                    returnvalue = msmt * lb_in2_per_kg_m2;
                    break;

                case InertiaMeasurement.InertiaUnit.lb_in2:
                    returnvalue = msmt;
                    break;
            }
            return returnvalue;
        }
    }
}

/*
 * Passes angular values through unchanged in both directions, and the unit argument is never read.
 */
namespace Fenlenex.Units
{
    public class AngularConversion
    {
        public static decimal ConvertFromMM(decimal value, AngularMeasurement.AngularUnit unit)
        {
            return value;
        }

        public static decimal ConvertToMM(decimal value, AngularMeasurement.AngularUnit unit)
        {
            return value;
        }
    }
}

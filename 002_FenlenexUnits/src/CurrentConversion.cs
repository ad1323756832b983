using System.Linq;

namespace Fenlenex.Units
{
    /// <summary>
    /// Provides conversion between different current units of measurement.
    /// </summary>
    public class CurrentConversion
    {
        /// <summary>
        /// Milliamps per amp. Amp values are divided by this on the way out of mA and multiplied by
        /// it on the way back in.
        /// </summary>
        private const decimal maPerAmp = 1000m;

        /// <summary>
        /// Converts from mA to <see cref="CurrentMeasurement.CurrentUnit"/>.
        /// </summary>
        /// <param name="value">Value in mA to convert.</param>
        /// <param name="unit">Target unit of measurement.</param>
        public static decimal ConvertFromMA(decimal value, CurrentMeasurement.CurrentUnit unit)
        {
            // Starts as the input so that an unlisted enum value passes through unchanged.
            decimal converted = value;
            switch (unit)
            {
                case CurrentMeasurement.CurrentUnit.mA:
                    {
                        converted = value;
                    } break;

                case CurrentMeasurement.CurrentUnit.Amp:
                    {
                        // 1500 mA becomes 1.5 A. Decimal division keeps the result exact for this
                        // factor.
                        converted = value / maPerAmp;
                    } break;

                default:
                    break;
            }
            return converted;
        }

        /// <summary>
        /// Converts to mA from <see cref="CurrentMeasurement.CurrentUnit"/>.
        /// </summary>
        /// <param name="msmt">Value in <see cref="CurrentMeasurement.CurrentUnit"/> to convert.</param>
        /// <param name="unit">Unit of measurement for converion.</param>
        public static decimal ConvertToMA(decimal msmt, CurrentMeasurement.CurrentUnit unit)
        {
            decimal converted = msmt;
            switch (unit)
            {
                case CurrentMeasurement.CurrentUnit.mA:
                    {
                        converted = msmt;
                    } break;

                case CurrentMeasurement.CurrentUnit.Amp:
                    {
                        // 1.5 A becomes 1500 mA, the inverse of the conversion above.
                        converted = msmt * maPerAmp;
                    } break;

                default:
                    break;
            }
            return converted;
        }
    }
}

using System;
using System.Xml.Serialization;
namespace Fenlenex.Units
{
    /// <summary>
    /// An interface that defines the abilities of an EasyWeb object independent
    /// of its unit of measure.
    /// </summary>
    public interface IMeasurement
    {
        /// <summary>
        /// The current value, including precision and units (see Units.cs)
        /// </summary>
        decimal Value { get; set; }

        /// <summary>
        /// The minimum allowable value, including precision and units (see Units.cs)
        /// </summary>
        decimal Min { get; set; }

        /// <summary>
        /// The maximum allowable value, including precision and units (see Units.cs)
        /// </summary>
        decimal Max { get; set; }

        /// <summary>
        /// The number of decimal places to display for this value
        /// </summary>
        int DecimalPlaces { get; set; }

        /// <summary>
        /// Indicates whether the value has changed (after load or after save)
        /// </summary>
        bool IsModified { get; set; }

        /// <summary>
        /// Returns the English abbreviation for the units of measure for this object.
        /// Used by string formatting to shorten the variables used in the String object,
        /// to make string building easier.
        /// </summary>
        /// <returns>A string containing up to three characters that represents the defined unit type</returns>
        string UnitsAbbreviation();

        /// <summary>
        /// Returns a string representing the formatted allowable range which includes the minimum and maximum.
        /// Since this is common to all settings, we defined it here so the child classes don't have to 
        /// re-write the method to format their min and max strings.
        /// </summary>
        /// <returns>A string containing the formatted range</returns>
        String RangeToString();
    }
}

using System.Globalization;

namespace ACSCommLink
{
    /// <summary>
    /// Readable and Writeable ACS parameter.
    /// </summary>
    public class ACSReadableWritableParameter : ACSReadableParameter
    {
        /// <summary>
        /// Create a new readable and writeable ACS parameter
        /// </summary>
        /// <param name="name">parameter name</param>
        /// <param name="commLink">communication link</param>
        public ACSReadableWritableParameter(string name, ACSCommLink commLink) : base(name, commLink) { }

        /// <summary>
        /// Set decimal parameter value.
        /// </summary>
        /// <param name="value">new parameter value</param>
        /// <returns>command response</returns>
        public ACSCommandResponse Set(decimal value)
        {
            return SendSetParameterString(value);
        }

        /// <summary>
        /// Send the set command with a decimal argument and wait for response
        /// </summary>
        /// <param name="parameterValue">set value</param>
        /// <returns>command response</returns>
        private ACSCommandResponse SendSetParameterString(decimal parameterValue)
        {
            // The "0.000" format always sends three decimals, rounding anything finer: 1.23456
            // goes out as "X=1.235" and 2 as "X=2.000", with a decimal point whatever the culture.
            return SendCommLinkString(string.Format(CultureInfo.InvariantCulture, "{0}{1}{2:0.000}", Name, assignmentOperator, parameterValue));
        }

        /// <summary>
        /// Set int parameter value.
        /// </summary>
        /// <param name="value">new parameter value</param>
        /// <returns>command response</returns>
        public ACSCommandResponse Set(long value)
        {
            return SendSetParameterString(value);
        }

        /// <summary>
        /// Set "boolean" parameter value.
        /// </summary>
        /// <param name="value">new parameter value</param>
        /// <returns>command response</returns>
        public ACSCommandResponse Set(bool value)
        {
            // Routes to the bool overload, so the value travels as a number.
            return SendSetParameterString(value);
        }

        /// <summary>
        /// Set string parameter value.
        /// </summary>
        /// <param name="value">new parameter value</param>
        /// <returns>command response</returns>
        public ACSCommandResponse Set(string value)
        {
            return SendSetParameterString(value);
        }

        /// <summary>
        /// Sned the set command with a int value and wait for the response.
        /// </summary>
        /// <param name="parameterValue">parameter value</param>
        /// <returns>command response</returns>
        private ACSCommandResponse SendSetParameterString(long parameterValue)
        {
            // A long is sent in plain decimal digits, e.g. "X=-42".
            return SendCommLinkString(string.Format(CultureInfo.InvariantCulture, "{0}{1}{2}", Name, assignmentOperator, parameterValue));
        }

        /// <summary>
        /// Sned the set command with a "boolean" value and wait for the response.
        /// </summary>
        /// <param name="parameterValue">parameter value</param>
        /// <returns>command response</returns>
        private ACSCommandResponse SendSetParameterString(bool parameterValue)
        {
            // A bool goes out as 1 or 0, never as "True" or "False", e.g. "X=1".
            return SendCommLinkString(string.Format("{0}{1}{2}", Name, assignmentOperator, parameterValue ? 1 : 0));
        }

        /// <summary>
        /// Sned the set command with a string argument ande wait for response.
        /// </summary>
        /// <param name="parameterValue">parameter value</param>
        /// <returns>command response</returns>
        private ACSCommandResponse SendSetParameterString(string parameterValue)
        {
            // The value is wrapped in double quotes with no escaping, so a quote inside the value
            // ends up inside the command as is.
            return SendCommLinkString(string.Format("{0}{1}\"{2}\"", Name, assignmentOperator, parameterValue));
        }
    }
}

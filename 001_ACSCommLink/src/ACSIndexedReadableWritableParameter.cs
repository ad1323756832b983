using System.Globalization;

namespace ACSCommLink
{
    /// <summary>
    /// Readable and writeable ACS indexed parameter
    /// </summary>
    public class ACSIndexedReadableWritableParameter : ACSIndexedReadableParameter
    {
        /// <summary>
        /// Create a new readable ACS indexed parameter
        /// </summary>
        /// <param name="name">parameter name</param>
        /// <param name="commLink">communication link</param>
        public ACSIndexedReadableWritableParameter(string name, ACSCommLink commLink)
            : base(name, commLink)
        { }

        /// <summary>
        /// Set indexed decimal value
        /// </summary>
        /// <param name="index">parameter index</param>
        /// <param name="value">new parameter value</param>
        /// <returns>command response</returns>
        public ACSCommandResponse Set(int index, decimal value)
        {
            // There is no string setter for indexed parameters; only numeric and bool values can
            // be written.
            return SendSetIndexedParameterString(index, value);
        }

        /// <summary>
        /// Set indexed int value
        /// </summary>
        /// <param name="index">parameter index</param>
        /// <param name="value">new parameter value</param>
        /// <returns>command response</returns>
        public ACSCommandResponse Set(int index, long value)
        {
            return SendSetIndexedParameterString(index, value);
        }

        /// <summary>
        /// Set indexed "boolean" value
        /// </summary>
        /// <param name="index">parameter index</param>
        /// <param name="value">new parameter value</param>
        /// <returns>command response</returns>
        public ACSCommandResponse Set(int index, bool value)
        {
            return SendSetIndexedParameterString(index, value);
        }

        /// <summary>
        /// Send indexed set with decimal value
        /// </summary>
        /// <param name="index">parameter index</param>
        /// <param name="parameterValue">new parameter value</param>
        /// <returns>command response</returns>
        private ACSCommandResponse SendSetIndexedParameterString(int index, decimal parameterValue)
        {
            // As in the plain setter, three decimals and a decimal point are always sent: index 1,
            // X, 0.5 gives "# 1;X=0.500".
            return SendCommLinkString(string.Format(CultureInfo.InvariantCulture, "{0}{1}{2}{3}{4}{5:0.000}", 
                indexOperator, index, separationOperator, Name, assignmentOperator, parameterValue));
        }

        /// <summary>
        /// Send indexed set with int value
        /// </summary>
        /// <param name="index">parameter index</param>
        /// <param name="parameterValue">new parameter value</param>
        /// <returns>command response</returns>
        private ACSCommandResponse SendSetIndexedParameterString(int index, long parameterValue)
        {
            // Index 3, X, 7 gives "# 3;X=7".
            return SendCommLinkString(string.Format(CultureInfo.InvariantCulture, "{0}{1}{2}{3}{4}{5}", 
                indexOperator, index, separationOperator, Name, assignmentOperator, parameterValue));
        }

        /// <summary>
        /// Send indexed set with "boolean" value
        /// </summary>
        /// <param name="index">parameter index</param>
        /// <param name="parameterValue">new parameter value</param>
        /// <returns>command response</returns>
        private ACSCommandResponse SendSetIndexedParameterString(int index, bool parameterValue)
        {
            // The bool is sent as 1 or 0: index 0, X, true gives "# 0;X=1".
            return SendCommLinkString(string.Format("{0}{1}{2}{3}{4}{5}",
                indexOperator, index, separationOperator, Name, assignmentOperator, parameterValue ? 1 : 0));
        }
    }
}

namespace ACSCommLink
{
    /// <summary>
    /// Readable ACS parameter
    /// </summary>
    public class ACSReadableParameter : ACSCommandBase
    {
        /// <summary>
        /// Create a new readable ACS parameter
        /// </summary>
        /// <param name="name">parameter name</param>
        /// <param name="commLink">communication link</param>
        public ACSReadableParameter(string name, ACSCommLink commLink) : base(name, commLink) { }

        /// <summary>
        /// Get the parameter value
        /// </summary>
        /// <returns>command response</returns>
        public ACSCommandResponse Get()
        {
            // Reads never change state on the controller side from this class; the result is only
            // the text reply.
            return SendGetParameterString();
        }

        /// <summary>
        /// Send the get command and wait for response
        /// </summary>
        /// <returns>command response</returns>
        public ACSCommandResponse SendGetParameterString()
        {
            // Builds "?" followed by the name, e.g. "?X" for a parameter named X.
            return SendCommLinkString(string.Format("{0}{1}", queryOperator, Name));
        }
    }
}

namespace ACSCommLink
{
    /// <summary>
    /// Readable indexed  ACS parameter
    /// </summary>
    public class ACSIndexedReadableParameter : ACSCommandBase
    {
        /// <summary>
        /// Create a new readable indexed ACS parameter
        /// </summary>
        /// <param name="name">parameter name</param>
        /// <param name="commLink">communication link</param>
        public ACSIndexedReadableParameter(string name, ACSCommLink commLink) : base(name, commLink) { }

        /// <summary>
        /// Get the indexed parameter value
        /// </summary>
        /// <param name="index">parameter index</param>
        /// <returns>command response</returns>
        public ACSCommandResponse Get(int index)
        {
            // No range check is made on the index here; any int is sent and the controller's reply
            // reports the outcome.
            return SendGetIndexedParameterString(index);
        }

        /// <summary>
        /// Send the get command with an index and wait for response
        /// </summary>
        /// <param name="index">parameter index</param>
        /// <returns>command response</returns>
        private ACSCommandResponse SendGetIndexedParameterString(int index)
        {
            // The index goes first as a separate statement, e.g. index 2 on X gives "# 2;?X".
            return SendCommLinkString(string.Format("{0}{1}{2}{3}{4}", indexOperator, index, separationOperator, queryOperator, Name));
        }
    }
}

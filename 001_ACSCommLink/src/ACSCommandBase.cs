namespace ACSCommLink
{
    /// <summary>
    /// Base class for ACS commands
    /// </summary>
    public class ACSCommandBase
    {
        /// <summary>
        /// Assignment operator {"="}
        /// </summary>
        public const string assignmentOperator  = "=";
        /// <summary>
        /// Query operator {"?"}
        /// </summary>
        public const string queryOperator       = "?";
        /// <summary>
        /// Separation operator {";"}
        /// </summary>
        public const string separationOperator  = ";";
        /// <summary>
        /// Index operator {"# "}
        /// </summary>
        public const string indexOperator       = "# ";

        /// <summary>
        /// Set once in the constructor and placed verbatim into every command string, so it must
        /// already be in the form the controller expects.
        /// </summary>
        private readonly string  name_;
        private readonly ACSCommLink commLink_;

        /// <summary>
        /// Command name.
        /// </summary>
        public string Name
        {
            get { return name_; }
        }

        /// <summary>
        /// Create a new ACS command
        /// </summary>
        /// <param name="name">command name</param>
        /// <param name="commLink">communication link</param>
        public ACSCommandBase(string name, ACSCommLink commLink)
        {
            name_ = name;
            // The link is shared, not owned; commands built on one link all go through its single
            // serial port.
            commLink_ = commLink;
        }

        /// <summary>
        /// Send the command string and collect/parse the response.
        /// </summary>
        /// <param name="str">Message string</param>
        /// <returns>Command response</returns>
        public ACSCommandResponse SendCommLinkString(string str)
        {
            // The reply is whatever the link returns for this exact text; when the port is closed
            // it comes back as an empty string, so an empty Response means nothing was sent.
            return new ACSCommandResponse
            {
                Command = str,
                Response = commLink_.SendAndWaitForResponse(str)
            };
        }
    }
}

/*
 * Sends a drive command that takes no arguments, transmitting only its name and returning the
 * paired reply.
 */
using System;

namespace ACSCommLink
{
    public class ACSCommand : ACSCommandBase
    {
        public ACSCommand(string name, ACSCommLink commLink)
            : base(name, commLink)
        {
        }

        public ACSCommandResponse Send()
        {
            return SendCommLinkString(String.Format("{0}", Name));
        }
    }
}

/*
 * Sends a command with a numeric index in front of it, e.g. Send(2) sends the index operator, 2,
 * the separation operator, then the name.
 */
using System;

namespace ACSCommLink
{
    public class ACSIndexedCommand : ACSCommand
    {
        public ACSIndexedCommand(string name, ACSCommLink commLink)
            : base(name, commLink)
        {
        }

        public ACSCommandResponse Send(int index)
        {
            return SendCommLinkString(String.Format("{0}{1}{2}{3}", indexOperator, index, separationOperator, Name));
        }
    }

}

/*
 * Reads and writes a family of drive words whose names are the base name plus a spelled-out index,
 * so SP with 3 becomes SPTHREE. The int index is cast to the private PseudoIndex enum and
 * formatted by name, which maps 0 to 16 to words; other values format as digits, e.g. 17 gives
 * SP17. Get puts the query operator in front of the name. Each Set overload appends the assignment
 * operator and the value in a form that depends on its type, then sends the text through the base
 * class.
 */
using System;
using System.Globalization;

namespace ACSCommLink
{
    public class ACSPseudoIndexedReadableWritableParameter : ACSCommandBase
    {
        public ACSPseudoIndexedReadableWritableParameter(string name, ACSCommLink commLink)
            : base(name, commLink)
        {
        }

        public ACSCommandResponse Get(int index)
        {
            return SendGetIndexedParameterString(index);
        }

        private ACSCommandResponse SendGetIndexedParameterString(int index)
        {
            string ParameterString = String.Format("{0}{1}", Name, (PseudoIndex)index);
            return SendCommLinkString(String.Format("{0}{1}", queryOperator, ParameterString));
        }

        public ACSCommandResponse Set(int index, decimal value)
        {
            return SendSetIndexedParameterString(index, value);
        }

        public ACSCommandResponse Set(int index, long value)
        {
            return SendSetIndexedParameterString(index, value);
        }

        public ACSCommandResponse Set(int index, bool value)
        {
            return SendSetIndexedParameterString(index, value);
        }

        public ACSCommandResponse Set(int index, string value)
        {
            return SendSetIndexedParameterString(index, value);
        }

        private ACSCommandResponse SendSetIndexedParameterString(int index, decimal parameterValue)
        {
            string ParameterString = String.Format("{0}{1}", Name, (PseudoIndex)index);
            // Decimals are always sent with three places and a decimal point, e.g. 1.23456 becomes
            // "1.235".
            return SendCommLinkString(String.Format(CultureInfo.InvariantCulture, "{0}{1}{2:0.000}", ParameterString, assignmentOperator, parameterValue));
        }

        private ACSCommandResponse SendSetIndexedParameterString(int index, long parameterValue)
        {
            string ParameterString = String.Format("{0}{1}", Name, (PseudoIndex)index);
            // Long values are sent as plain digits, e.g. Set(2, 40L) sends SPTWO, the assignment
            // operator, then 40.
            return SendCommLinkString(String.Format(CultureInfo.InvariantCulture, "{0}{1}{2}", ParameterString, assignmentOperator, parameterValue));
        }

        private ACSCommandResponse SendSetIndexedParameterString(int index, bool parameterValue)
        {
            string ParameterString = String.Format("{0}{1}", Name, (PseudoIndex)index);
            // Booleans go out as 1 or 0, the same two values that ResponseValueBool accepts on
            // reads.
            return SendCommLinkString(String.Format("{0}{1}{2}", ParameterString, assignmentOperator, parameterValue ? 1 : 0));
        }

        private ACSCommandResponse SendSetIndexedParameterString(int index, string parameterValue)
        {
            string ParameterString = String.Format("{0}{1}", Name, (PseudoIndex)index);
            // The text is placed between double quotes as given, so Set(1, "abc") sends SPONE, the
            // assignment operator, then abc in quotes.
            return SendCommLinkString(String.Format("{0}{1}\"{2}\"", ParameterString, assignmentOperator, parameterValue));
        }

        /// <summary>
        /// Member order fixes the mapping: each name's underlying value equals the index it spells,
        /// so inserting or reordering members would change which word an index reaches.
        /// </summary>
        private enum PseudoIndex
        {
            ZERO,
            ONE,
            TWO,
            THREE,
            FOUR,
            FIVE,
            SIX,
            SEVEN,
            EIGHT,
            NINE,
            TEN,
            ELEVEN,
            TWELVE,
            THIRTEEN,
            FOURTEEN,
            FIFTEEN,
            SIXTEEN,
        };
    }
}

/*
 * Holds one drive exchange, the text sent and the raw reply, and turns the reply into typed values
 * or log text. ResponseValue is the base of all parsing: it splits the reply on carriage returns
 * and requires an exact OK as the second piece. ResponseValueString, ResponseValueDecimal and
 * ResponseValueLong trim that text further, and ResponseValueBool is built on the long form. Each
 * failure the code checks for throws ApplicationException naming the command and reply.
 */
using System;
using System.Globalization;

namespace ACSCommLink
{
    public class ACSCommandResponse
    {
        public string Command { get; set; }
        public string Response { get; set; }

        /// <summary>
        /// Requires the reply to end in OK followed by a carriage return; a null Response throws
        /// NullReferenceException.
        /// </summary>
        public bool WasSuccessful()
        {
            return (Response.EndsWith("OK\r"));
        }

        /// <summary>
        /// Carriage returns are removed from the whole result, e.g. Command "DRVON" with Response
        /// "OK\r" gives "Drive command failed: 'DRVON'=&gt;'OK'" through FailureString.
        /// </summary>
        public string ToString(string annotation)
        {
            string outString = String.Format("{0}: '{1}'=>'{2}'", annotation, Command, Response);
            outString = outString.Replace("\r", "");
            return outString;
        }

        public string FailureString()
        {
            return ToString("Drive command failed");
        }

        /// <summary>
        /// Unlike ToString, this keeps any carriage returns in the reply.
        /// </summary>
        public string ToStringResponse(string annotation)
        {
            return String.Format("{0}: '{1}'", annotation, Response);
        }

        public string ResponseValue()
        {
            string val = "";

            char[] sep = { '\r' };
            string[] tempVal = Response.Split(sep);

            // For "12;\rOK\r" the pieces are "12;", "OK", "", so "12;" is returned; a reply with
            // no carriage return has only one piece, and the index throws IndexOutOfRangeException
            // instead.
            if (tempVal[1].Equals("OK"))
            {
                val = tempVal[0];
            }
            else
            {
                string errorMsg = String.Format("Unexpected response value: command '{0}' => response '{1}'",
                            Command.ToString(),
                            Response.ToString());
                throw new ApplicationException(errorMsg);
            }

            return val;
        }

        private string TrimEndingSemicolonIfAny(string val)
        {
            // Remove any trailing semicolons (exist only for discrete values with one item!)
            char[] char_to_trim = { ';' };
            return val.TrimEnd(char_to_trim);
        }

        public string ResponseValueString()
        {
            string val = ResponseValue();

            // Remove any leading or trailing quotations
            if (val.StartsWith("\"") && val.EndsWith("\""))
            {
                char[] char_to_trim = { '\"' };
                val = val.TrimEnd(char_to_trim).TrimStart(char_to_trim);
            }

            return val;
        }

        public decimal ResponseValueDecimal()
        {
            decimal outValue;
            string val = ResponseValue();
            // A value without a trailing semicolon is rejected; "12.500;" parses to 12.500, and
            // "1.5;;" also parses because TrimEnd drops every trailing semicolon.
            if (val.EndsWith(";"))
            {
                // Remove any trailing semicolons (exist only for discrete values with one item!)
                val = TrimEndingSemicolonIfAny(val);

                // The drive always sends a decimal point, so the value is read with the invariant
                // culture whatever the program's culture.
                if (!Decimal.TryParse(val, NumberStyles.Number, CultureInfo.InvariantCulture, out outValue))
                {
                    throw new ApplicationException(ToString(String.Format("Unable to parse decimal value: {0}", ResponseValue())));
                }
            }
            else
            {
                throw new ApplicationException(ToString(String.Format("Missing semicolon for decimal value: {0}", ResponseValue())));
            }
            return outValue;
        }

        public long ResponseValueLong()
        {
            long outValue;
            string val = ResponseValue();
            if (val.EndsWith(";"))
            {
                // Remove any trailing semicolons (exist only for discrete values with one item!)
                val = TrimEndingSemicolonIfAny(val);

                // Int64.TryParse with no culture uses the current culture and integer style, so
                // "1.0;" fails while "-3;" gives -3.
                if (!Int64.TryParse(val, out outValue))
                {
                    throw new ApplicationException(ToString(String.Format("Unable to parse long value: {0}", ResponseValue())));
                }
            }
            else
            {
                throw new ApplicationException(ToString(String.Format("Missing semicolon for long value: {0}", ResponseValue())));
            }
            return outValue;
        }

        public bool ResponseValueBool()
        {
            bool outValue;
            long tempValue = ResponseValueLong();
            // Only 0 and 1 are accepted, so 2 or -1 throw; a reply that is not an integer throws
            // earlier, in ResponseValueLong.
            if ((tempValue <= 1) && (tempValue >= 0))
            {
                switch (tempValue)
                {
                    case 0:
                        outValue = false;
                        break;
                    case 1:
                        outValue = true;
                        break;
                    default:
                        throw new ApplicationException(ToString(String.Format("Unable to parse boolean value: {0}", ResponseValue())));
                }
            }
            else
            {
                throw new ApplicationException(ToString(String.Format("Unable to parse boolean value: {0}", ResponseValue())));
            }
            return outValue;
        }

    }
}

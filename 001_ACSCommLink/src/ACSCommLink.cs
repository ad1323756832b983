using System;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Reflection;
using FenlenexMotionInterface;

namespace ACSCommLink
{
    /// <summary>
    /// Manage ACS comm link over serial port.
    /// </summary>
    public class ACSCommLink
    {
        private readonly SerialPort serialPort_;
        private readonly StreamWriter commLog;
        /// <summary>
        /// Get serial port.
        /// </summary>
        public SerialPort SerialPort { get { return serialPort_; } }
        private int lineNumber = 1;
        /// <summary>
        /// Fixed at construction; every log line's seconds are measured from this moment.
        /// </summary>
        private readonly DateTime startTime = DateTime.Now;

        private const int DefaultBaudRate              = 38400;
        private const string DefaultPortName           = "COM3";
        /// <summary>
        /// Milliseconds, used for each ReadLine in GetResponse, so it bounds how long one reply
        /// line may take.
        /// </summary>
        private const int DefaultReadTimeout = 500;
        private const int DefaultWriteTimeout = 500;

        private int baudRate_                         = DefaultBaudRate;
        private string portName_                      = DefaultPortName;

        private int readTimeout_                      = DefaultReadTimeout;
        private int writeTimeout_                     = DefaultWriteTimeout;

        /// <summary>
        /// Create a new object to manage communication with ACS drive/Controller.
        /// </summary>
        public ACSCommLink()
        {
            serialPort_ = new SerialPort();
            // Creates the file anew, so each new link overwrites the previous log file; it is shared
            // so that a later link can open it while an earlier one still holds it.
            commLog = new StreamWriter(new FileStream(FenlenexMotionInterface.Environment.DataFolderLogPathname("__ACSCommLink.log"), FileMode.Create, FileAccess.Write, FileShare.ReadWrite));
            // Flushes after every write so the log stays current even if the process stops
            // abruptly.
            commLog.AutoFlush = true;
            commLog.WriteLine(String.Format("{0} {1}", startTime.ToString(), Assembly.GetEntryAssembly().ToString()));
        }

        /// <summary>
        /// Returns the array of serial port names for this computer.
        /// </summary>
        /// <returns>string array of serial port names</returns>
        public static string[] GetPortNames()
        {
            return SerialPort.GetPortNames();
        }

        /// <summary>
        /// Log a line to the log file.
        /// </summary>
        private void LogLine(string str)
        {
            TimeSpan dT = DateTime.Now - startTime;
            // Each line is "number,seconds,text", e.g. "3,1.25,==>?X"; the counter grows for the
            // life of the object and is not reset on reconnect.
            commLog.WriteLine(String.Format("{0},{1},{2}", lineNumber++, dT.TotalSeconds, str));
        }

        /// <summary>
        ///  Initialize the serial port then try to connect to ACS drive/Controller.
        /// </summary>
        /// <returns>communication with controller port status</returns>
        public bool Connect()
        {
            // All settings are copied to the port on every call, so property changes take effect
            // only at the next Connect. An open port refuses the name setting, which is caught below.
            try
            {
                SerialPort.DtrEnable       = false;
                serialPort_.BaudRate       = BaudRate;
                serialPort_.PortName       = PortName;
                serialPort_.Handshake      = this.Handshake;
                serialPort_.ReadTimeout    = ReadTimeout;
                serialPort_.WriteTimeout   = WriteTimeout;

                serialPort_.Open();
                LogLine(String.Format("Connected to {0} at {1} baud", PortName, BaudRate));
            }
                catch (Exception)
            {
                LogLine(String.Format("Unable to connect to {0} at {1} baud", PortName, BaudRate));
            }

            return serialPort_.IsOpen;
        }

        /// <summary>
        /// Disconnect from drive.
        /// </summary>
        /// <returns>disconnected from drive status</returns>
        public bool Disconnect()
        {
            if (serialPort_.IsOpen)
            {
                serialPort_.Close();
            }

            // Logged even when the port was not open, and the result is always true.
            LogLine(String.Format("Disconnected from {0}", portName_));

            return true;
        }

        /// <summary>
        /// Send str as an ASCII encoded string to the ACS drive/Controller.  Then wait for a response and return it.
        /// </summary>
        /// <param name="str">string to send to axis</param>
        /// <returns>axis response</returns>
        public string SendAndWaitForResponse(string str)
        {
            string response = "";

            // With the port closed nothing is written or logged and the empty response is
            // returned.
            if (SerialPort.IsOpen)
            {
                // The controller expects each command terminated by a carriage return.
                SerialPort.Write(str + "\r");   // Send command with carriage return.

                LogLine("==>" + str);

                response = GetResponse();

                LogLine("<==" + response);
            }

            return response;

        }

        /// <summary>
        /// Get lines from drive until a line starts with "OK", "ERR" or "Connected".
        /// </summary>
        /// <returns>acs response</returns>
        public string GetResponse()
        {
            string strLine = "";

            string response = "";

            try
            {
                // Reads line by line until one begins with a terminator; the "\r" variants cover a
                // terminator preceded by a leftover carriage return. A reply that never terminates
                // ends only by read timeout.
                while (!strLine.StartsWith("OK") &&
                       !strLine.StartsWith("\rOK") &&
                       !strLine.StartsWith("Connected") &&
                       !strLine.StartsWith("ERR") &&
                       !strLine.StartsWith("\rERR"))
                {

                    // Each line is appended with its newline removed, so the lines of a reply run
                    // together.
                    strLine = SerialPort.ReadLine();

                    response += strLine;

                }

                //* Get any lines that remain in Rx buffer.
                if (SerialPort.BytesToRead > 0)
                {
                    response += "{";
                    while (SerialPort.BytesToRead > 0)
                    {
                        strLine = SerialPort.ReadLine();
                        response += strLine;
                    }
                    response += "}";
                }
            }
            catch (System.TimeoutException e)
            {
                Trace.WriteLine(String.Format("ACSCommLink.GetResponse: exception'{0}'",e.Message.ToString()));
                // A timeout keeps the text read so far and marks it, rather than throwing to the
                // caller.
                response += "<timeout>";
            }

            return response;
        }


        /// <summary>
        /// Gets or sets the serial port's baud rate.
        /// </summary>
        /// <returns>The current baud rate.</returns>
        public int BaudRate { get { return baudRate_; } set { baudRate_ = value; } }


        /// <summary>
        /// Gets or sets the serial port handshake method.
        /// </summary>
        public Handshake Handshake { get; set; }

        /// <summary>
        /// Gets or sets the serial port used for communications.
        /// </summary>
        public string PortName { get { return portName_; } set { portName_ = value; } }

        /// <summary>
        /// Gets a value that identifies if the device is connected.
        /// </summary>
        public bool IsConnected { get { return serialPort_.IsOpen; } }

        /// <summary>
        /// Gets or sets the read timeout.
        /// </summary>
        public int ReadTimeout { get { return readTimeout_; } set { readTimeout_ = value; } }

        /// <summary>
        /// Gets or sets the write timeout.
        /// </summary>
        public int WriteTimeout { get { return writeTimeout_; } set { writeTimeout_ = value; } }

    }
}

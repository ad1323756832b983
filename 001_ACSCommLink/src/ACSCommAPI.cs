/*
 * Single shared front end for a drive reached over one serial link: it exposes the link settings,
 * one wrapper object per drive word, and a polling routine that turns replies into status events.
 * PollACSStatus reads four status words through the STAT, FAULTS, INPUT and OUTPUT wrappers in
 * turn and decodes each with GetParameterValue into a flags enum. It compares them with the cached
 * values, raises OnACSStatusChanged on any difference, and then passes the status word to
 * CheckForMoveComplete for the motion events. Every wrapper field and every instance use the
 * static commLink_, so a port, baud or connection change made through one is seen by all.
 */
using System;
using System.Threading;
using System.Diagnostics;

namespace ACSCommLink
{
    public class ACSCommAPI
    {
        /// <summary>
        /// Raised by PollACSStatus with the four values it has just read, in the order status,
        /// faults, inputs, outputs; handlers run on the thread that called PollACSStatus, before
        /// the cache is updated.
        /// </summary>
        public delegate void ACSStatusChangedHandler(STATType stat, FAULTType faults, INPUTType inputs, OUTPUTType outputs);
        public event ACSStatusChangedHandler OnACSStatusChanged;
        /// <summary>
        /// When true, the next PollACSStatus raises OnACSStatusChanged even if nothing changed and
        /// then clears the flag; it is cleared even with no subscriber, but stays set if a handler
        /// throws.
        /// </summary>
        public bool ForceUpdate_OnACSStatusChanged { get; set; }

        /// <summary>
        /// Shared signature for the two motion events, which CheckForMoveComplete raises when the
        /// DriveInMotion bit changes.
        /// </summary>
        public delegate void ACSInMotionChangedHandler();
        public event ACSInMotionChangedHandler OnMotionStarted;
        public event ACSInMotionChangedHandler OnMotionComplete;

        /// <summary>
        /// Bit masks of the status word; a raw value may carry bits with no name here, and those
        /// bits are kept through the cast and count in the change test in PollACSStatus.
        /// </summary>
        [FlagsAttribute]
        public enum STATType
        {
            DriveEnabled = 1,		// 1
            DriveHomed = 1 << 1,	// 2
            DriveInMotion = 1 << 2,		// 4
            DriveEStop = 1 << 3,		// 8
            DriveHostInControl = 1 << 31	// -2147483648
        }

        /// <summary>
        /// Fault bits decoded from the FAULTS word; zero reads as NoFaults, and combined faults are
        /// ORed, e.g. 5 is SafetyFaultPositiveLimit | SafetyFaultEStop.
        /// </summary>
        [FlagsAttribute]
        public enum FAULTType
        {
            NoFaults = 0,
            SafetyFaultPositiveLimit = 1,	// 1
            SafetyFaultNegativeLimit = 1 << 1,	// 2
            SafetyFaultEStop = 1 << 2,			// 4
            SafetyFaultPositionError = 1 << 3,	// 8
            CriticalFaultFeedbackError = 1 << 4,		// 16
            CriticalFaultOverCurrent = 1 << 5,		// 32
            CriticalFaultMotorOverTemp = 1 << 6,		// 64
            CriticalFaultDriveOverTemp = 1 << 7,		// 128
            CriticalFaultOverVoltage = 1 << 8,			// 256
            CriticalFaultUnderVoltage = 1 << 9,			// 512
            CriticalFaultFlashError = 1 << 10,		// 1024
        }

        /// <summary>
        /// Input bits decoded from the INPUT word; for example Input3 | Input5 reads back as 20.
        /// </summary>
        [FlagsAttribute]
        public enum INPUTType
        {
            NoInputs = 0,
            Input1 = 1,		// 1
            Input2 = 1 << 1,	// 2
            Input3 = 1 << 2,		// 4
            Input4 = 1 << 3,		// 8
            Input5 = 1 << 4,		// 16
            Input6 = 1 << 5,		// 32
            Input7 = 1 << 6,		// 64
            Input8 = 1 << 7,		// 128
        }

        /// <summary>
        /// Output bits decoded from the OUTPUT word; only the low four bits have names.
        /// </summary>
        [FlagsAttribute]
        public enum OUTPUTType
        {
            NoOutputs = 0,
            Output1 = 1,		// 1
            Output2 = 1 << 1,	// 2
            Output3 = 1 << 2,		// 4
            Output4 = 1 << 3,		// 8
        }

        /// <summary>
        /// The members have underlying values 0 to 5, not baud rates, so BaudRateToInt must be used
        /// to get the rate instead of a cast.
        /// </summary>
        public enum BaudRateEnum
        {
            b9600,
            b14400,
            b19200,
            b38400,
            b57600,
            b115200,
        };

        /// <summary>
        /// Maps the enum to its rate; a value outside the enum, such as (BaudRateEnum)42, falls to
        /// the default branch and yields 38400.
        /// </summary>
        public int BaudRateToInt(BaudRateEnum br)
        {
            int intBaud = 38400;
            switch (br)
            {
                case BaudRateEnum.b9600:
                    intBaud = 9600;
                    break;
                case BaudRateEnum.b14400:
                    intBaud = 14400;
                    break;
                case BaudRateEnum.b19200:
                    intBaud = 19200;
                    break;
                case BaudRateEnum.b38400:
                    intBaud = 38400;
                    break;
                case BaudRateEnum.b57600:
                    intBaud = 57600;
                    break;
                case BaudRateEnum.b115200:
                    intBaud = 115200;
                    break;
                default:
                    break;
            }
            return intBaud;
        }

        /// <summary>
        /// Text form of the mapped rate, e.g. b115200 gives "115200".
        /// </summary>
        public string BaudRateToString(BaudRateEnum br)
        {
            return BaudRateToInt(br).ToString();
        }

        public enum ActuatorStrokeUnits
        {
            SM,
            SK
        };

        /// <summary>
        /// Matches member names only and is case-sensitive, so "SK" gives SK while "sk" or "1"
        /// returns defaultValue; a null string throws from Enum.IsDefined instead of returning the
        /// default.
        /// </summary>
        public static ACSCommAPI.ActuatorStrokeUnits ToActuatorStrokeUnits(string strEnumValue, ACSCommAPI.ActuatorStrokeUnits defaultValue)
        {
            if (!Enum.IsDefined(typeof(ACSCommAPI.ActuatorStrokeUnits), strEnumValue)) return defaultValue;
            return (ACSCommAPI.ActuatorStrokeUnits)Enum.Parse(typeof(ACSCommAPI.ActuatorStrokeUnits), strEnumValue);
        }

        public enum MotorTypeEnum
        {
            FenlenexStepper,
            OtherStepper,
        };

        public enum DigitalInputConfiguration
        {
            NotConfigured,
            Home,
            Estop,
            Pause,
            Stop,
            PositionSel3,
            PositionSel4,
            PositiveLimitSW,
            NegativeLimitSW
        };

        public enum DigitalOutputConfiguration
        {
            NotConfigured,
            Zone,
        };

        private const string assignmentOperator = "=";
        private const string queryOperator = "?";
        private const string separationOperator = ";";
        private const string indexOperator = "# ";


        /// <summary>
        /// Static, so the port list can be read before Instance is first used.
        /// </summary>
        public static string[] GetPortNames()
        {
            return ACSCommLink.GetPortNames();
        }

        /// <summary>
        /// Asks the shared link to connect, then reports the link's own state instead of any result
        /// of the call.
        /// </summary>
        public bool Connect()
        {
            commLink_.Connect();
            return commLink_.IsConnected;
        }

        /// <summary>
        /// Disconnects only when connected; returns true whenever the link then reports not
        /// connected, including when it was never connected.
        /// </summary>
        public bool Disconnect()
        {
            if (DriveConnected)
            {
                commLink_.Disconnect();
            }
            return !commLink_.IsConnected;
        }

        /// <summary>
        /// Sends two empty strings 500 ms apart and returns both replies joined; the sleep blocks
        /// the calling thread.
        /// </summary>
        public string AutoBaud()
        {
            string sum = SendAutobaudString("");
            Thread.Sleep(500);
            sum = sum + SendAutobaudString("");
            return sum;
        }
        /// <summary>
        /// Sends the text as given and returns the raw reply string, without the command and
        /// response pairing of SendString.
        /// </summary>
        public string SendAutobaudString(string str)
        {
            return commLink_.SendAndWaitForResponse(str);
        }

        /// <summary>
        /// Pairs the sent text with the raw reply but does not check the reply; callers use
        /// WasSuccessful or the ResponseValue methods for that.
        /// </summary>
        public ACSCommandResponse SendString(string str)
        {
            ACSCommandResponse resp = new ACSCommandResponse();

            resp.Command = str;
            resp.Response = commLink_.SendAndWaitForResponse(str);

            return resp;
        }

        /// <summary>
        /// The status word is parsed as a uint, and in the default unchecked context the cast to
        /// int keeps the bit pattern, so a reply of 2147483648 becomes DriveHostInControl.
        /// </summary>
        public STATType CurrentSTAT()
        {
            string strSTATResponse = STAT.SendGetParameterString().Response;
            // A failed or unparsable reply throws ApplicationException, as do the other words.
            STATType stat = (STATType)(int)GetParameterValue(strSTATResponse);
            return stat;
        }

        /// <summary>
        /// Same read-and-decode path as CurrentSTAT, using the FAULTS wrapper; the start value is
        /// replaced by the decoded reply.
        /// </summary>
        public FAULTType CurrentFAULT()
        {
            FAULTType faults = FAULTType.NoFaults;
            string strFaultResponse = FAULTS.SendGetParameterString().Response;
            faults = (FAULTType)(int)GetParameterValue(strFaultResponse);
            return faults;
        }

        /// <summary>
        /// Same path as CurrentSTAT, using the INPUT wrapper.
        /// </summary>
        public INPUTType CurrentINPUT()
        {
            INPUTType inputs = INPUTType.NoInputs;
            string strInputResponse = INPUT.SendGetParameterString().Response;
            inputs = (INPUTType)(int)GetParameterValue(strInputResponse);
            return inputs;
        }

        /// <summary>
        /// Same path as CurrentSTAT, using the OUTPUT wrapper.
        /// </summary>
        public OUTPUTType CurrentOUTPUT()
        {
            OUTPUTType outputs = OUTPUTType.NoOutputs;
            string strOutputResponse = OUTPUT.SendGetParameterString().Response;
            outputs = (OUTPUTType)(int)GetParameterValue(strOutputResponse);
            return outputs;
        }

        public void PollACSStatus()
        {
            // The four reads run in sequence and any of them can throw; if one does, nothing below
            // runs, so the cache, ForceUpdate flag and motion state stay as they were and the next
            // poll compares against the older values.
            STATType stat = CurrentSTAT();
            FAULTType faults = CurrentFAULT();
            INPUTType inputs = CurrentINPUT();
            OUTPUTType outputs = CurrentOUTPUT();
            // The cache starts at zero, so on the first poll an all-zero reading raises no event
            // unless ForceUpdate is set, while a first STAT of 1 (DriveEnabled) differs from 0 and
            // does raise it.
            if (ForceUpdate_OnACSStatusChanged ||
                stat != this._stat ||
                faults != this._faults ||
                inputs != this._inputs ||
                outputs != this._outputs)
            {
                if (this.OnACSStatusChanged != null)
                {
                    this.OnACSStatusChanged(stat, faults, inputs, outputs);
                }
                ForceUpdate_OnACSStatusChanged = false;
            }
            // The cache is written after the handlers run, whether or not the event fired, so the
            // next poll compares with this reading.
            this._stat = stat;
            this._faults = faults;
            this._inputs = inputs;
            this._outputs = outputs;

            // Motion edges are checked after the status event, so an OnACSStatusChanged handler
            // still sees MotionComplete in its previous state.
            CheckForMoveComplete(stat);
        }

        /// <summary>
        /// Edge detector on DriveInMotion: each event fires once per transition, keyed on
        /// MotionComplete. A move shorter than the poll interval is never seen; a failed STAT read
        /// throws before this runs.
        /// </summary>
        private void CheckForMoveComplete(STATType stat)
        {
            if (MotionComplete)
            {
                if (stat.HasFlag(STATType.DriveInMotion))
                {
                    // Cleared before the handler runs, so OnMotionStarted handlers already see
                    // MotionComplete as false.
                    MotionComplete = false;

                    if (OnMotionStarted != null)
                    {
                        OnMotionStarted();
                    }
                }
            }
            else
            {
                if (!stat.HasFlag(STATType.DriveInMotion))
                {
                    // Set before the handler runs, so OnMotionComplete handlers already see
                    // MotionComplete as true.
                    MotionComplete = true;

                    if (OnMotionComplete != null)
                    {
                        OnMotionComplete();
                    }
                }
            }
        }

        /// <summary>
        /// Gets the number by splitting the reply on semicolon, double quote and carriage return;
        /// for "5;\rOK\r" the pieces are "5", "", "OK", "", so field 2 holds the OK and field 0
        /// parses to 5.
        /// </summary>
        private uint GetParameterValue(string str)
        {
            char[] Marker = new char[] { ';', '\"', '\r' };
            string[] args = str.Split(Marker);

            uint statValue = 0;

            try
            {
                // Fewer than three fields throw IndexOutOfRange here, which is caught and reported
                // like any parse error.
                if (args[2].Contains("OK"))
                {
                    // Only field 0 is parsed; the OK test is a substring match, so a field 2 that
                    // merely contains OK is also accepted.
                    string strStatValue = args[0];
                    // uint.Parse rejects a leading minus sign, so a drive reply of a negative
                    // number also fails.
                    statValue = (uint)uint.Parse(strStatValue);
                }
                else
                {
                    throw new FormatException("No OK in the reply");
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(String.Format("ACSCommAPI.GetParameterValue({0}): exception'{1}'", str, e.Message.ToString()));
                // Every failure throws, so a reply that can't be read is never taken for an
                // all-clear reading.
                throw new ApplicationException(String.Format("Unable to read status value: '{0}'", str), e);
            }
            return statValue;
        }

        // Create shared amongst all ACSCommAPI instances, as only a single serial port may be connected
        private static ACSCommLink commLink_ = new ACSCommLink();

        /// <summary>
        /// Last values seen by PollACSStatus; they start at zero and only PollACSStatus writes
        /// them.
        /// </summary>
        private STATType _stat;
        private FAULTType _faults;
        private INPUTType _inputs;
        private OUTPUTType _outputs;

        //
        // Key ACS indexed parameter and command wrappers
        // Note that "commLink_" -- a handle to the serial instance -- is passed into each wrapper
        // through the constructor. This enforces a single-port connection to a given application instance.
        //
        public static ACSCommAPI Instance
        {
            get
            {
                // Created on first access; MotionComplete starts true, so the first poll that sees
                // DriveInMotion raises OnMotionStarted, and a first poll of an idle drive raises
                // no motion event.
                if (instance_ == null)
                {
                    instance_ = new ACSCommAPI();
                    instance_.MotionComplete = true;
                }
                return instance_;
            }
        }

        /// <summary>
        /// Read and written by CheckForMoveComplete; setting it from outside changes which edge
        /// fires next, e.g. setting it false while the drive is idle makes the next poll raise
        /// OnMotionComplete.
        /// </summary>
        public bool MotionComplete { get; set; }
        /// <summary>
        /// Reports the shared link, so it has the same value for every instance.
        /// </summary>
        public bool DriveConnected { get { return commLink_.IsConnected; } }

        /// <summary>
        /// These pass straight through to the shared link, so a change here also applies to every
        /// wrapper field.
        /// </summary>
        public int BaudRate { get { return commLink_.BaudRate; } set { commLink_.BaudRate = value; } }
        public System.IO.Ports.Handshake Handshake { get { return commLink_.Handshake; } set { commLink_.Handshake = value; } }
        public string PortName { get { return commLink_.PortName; } set { commLink_.PortName = value; } }

        /// <summary>
        /// Each field binds a drive word name to the shared link, and its wrapper type limits it to
        /// reads, to reads and writes, or to a bare command; the static link is initialised before
        /// these instance initializers first use it.
        /// </summary>
        public ACSReadableWritableParameter ACC = new ACSReadableWritableParameter("ACC", commLink_);
        public ACSReadableWritableParameter AMDL = new ACSReadableWritableParameter("AMDL", commLink_);
        public ACSReadableWritableParameter ASTRK = new ACSReadableWritableParameter("ASTRK", commLink_);
        public ACSReadableWritableParameter ATPI = new ACSReadableWritableParameter("ATPI", commLink_);
        public ACSReadableWritableParameter AZNH = new ACSReadableWritableParameter("AZNH", commLink_);
        public ACSReadableWritableParameter AZNL = new ACSReadableWritableParameter("AZNL", commLink_);
        /// <summary>
        /// Command wrappers like this one send only their name, with no value.
        /// </summary>
        public ACSCommand CLFAULTS = new ACSCommand("CLFAULTS", commLink_);
        public ACSReadableParameter CPOS = new ACSReadableParameter("CPOS", commLink_);
        public ACSCommand CTROFF = new ACSCommand("CTROFF", commLink_);
        public ACSCommand CTRON = new ACSCommand("CTRON", commLink_);
        public ACSReadableWritableParameter DEC = new ACSReadableWritableParameter("DEC", commLink_);
        public ACSReadableWritableParameter DIEIGHT = new ACSReadableWritableParameter("DIEIGHT", commLink_);
        public ACSReadableWritableParameter DIFOUR = new ACSReadableWritableParameter("DIFOUR", commLink_);
        public ACSReadableWritableParameter DISEVEN = new ACSReadableWritableParameter("DISEVEN", commLink_);
        public ACSReadableWritableParameter DITHREE = new ACSReadableWritableParameter("DITHREE", commLink_);
        public ACSReadableWritableParameter DOFOUR = new ACSReadableWritableParameter("DOFOUR", commLink_);
        public ACSReadableParameter DRVMDL = new ACSReadableParameter("DRVMDL", commLink_);
        public ACSReadableWritableParameter DRVNAME = new ACSReadableWritableParameter("DRVNAME", commLink_);
        public ACSCommand DRVOFF = new ACSCommand("DRVOFF", commLink_);
        public ACSCommand DRVON = new ACSCommand("DRVON", commLink_);
        public ACSReadableWritableParameter DRVPART = new ACSReadableWritableParameter("DRVPART", commLink_);
        public ACSReadableWritableParameter DRVSERIAL = new ACSReadableWritableParameter("DRVSERIAL", commLink_);
        public ACSReadableWritableParameter ENCP = new ACSReadableWritableParameter("ENCP", commLink_);
        public ACSReadableWritableParameter ENCRES = new ACSReadableWritableParameter("ENCRES", commLink_);
        public ACSReadableWritableParameter EPC = new ACSReadableWritableParameter("EPC", commLink_);
        public ACSReadableWritableParameter ESAC = new ACSReadableWritableParameter("ESAC", commLink_);
        public ACSReadableWritableParameter ESEN = new ACSReadableWritableParameter("ESEN", commLink_);
        public ACSReadableParameter FAULTS = new ACSReadableParameter("FAULTS", commLink_);
        public ACSCommand FLDEFAULT = new ACSCommand("FLDEFAULT", commLink_);
        public ACSCommand FLRET = new ACSCommand("FLRET", commLink_);
        public ACSCommand FLSTO = new ACSCommand("FLSTO", commLink_);
        public ACSReadableWritableParameter FORCE = new ACSReadableWritableParameter("FORCE", commLink_);
        public ACSReadableWritableParameter HACC = new ACSReadableWritableParameter("HACC", commLink_);
        public ACSReadableWritableParameter HAUTO = new ACSReadableWritableParameter("HAUTO", commLink_);
        public ACSReadableWritableParameter HCURR = new ACSReadableWritableParameter("HCURR", commLink_);
        public ACSReadableWritableParameter HDEC = new ACSReadableWritableParameter("HDEC", commLink_);
        public ACSReadableWritableParameter HDIR = new ACSReadableWritableParameter("HDIR", commLink_);
        public ACSReadableWritableParameter HFORCE = new ACSReadableWritableParameter("HFORCE", commLink_);
        public ACSReadableWritableParameter HMODE = new ACSReadableWritableParameter("HMODE", commLink_);
        public ACSReadableWritableParameter HOFFS = new ACSReadableWritableParameter("HOFFS", commLink_);
        public ACSCommand HOME = new ACSCommand("HOME", commLink_);
        public ACSReadableWritableParameter HVELO = new ACSReadableWritableParameter("HVELO", commLink_);
        public ACSReadableWritableParameter HVELS = new ACSReadableWritableParameter("HVELS", commLink_);
        public ACSReadableWritableParameter INERT = new ACSReadableWritableParameter("INERT", commLink_);
        public ACSReadableParameter INPUT = new ACSReadableParameter("INPUT", commLink_);
        public ACSReadableWritableParameter JACC = new ACSReadableWritableParameter("JACC", commLink_);
        public ACSReadableWritableParameter JDEC = new ACSReadableWritableParameter("JDEC", commLink_);
        public ACSCommand JFW = new ACSCommand("JFW", commLink_);
        public ACSReadableWritableParameter JMODE = new ACSReadableWritableParameter("JMODE", commLink_);
        public ACSCommand JOFF = new ACSCommand("JOFF", commLink_);
        public ACSCommand JRV = new ACSCommand("JRV", commLink_);
        public ACSReadableWritableParameter JVEL = new ACSReadableWritableParameter("JVEL", commLink_);
        public ACSReadableWritableParameter MCURR = new ACSReadableWritableParameter("MCURR", commLink_);
        public ACSReadableWritableParameter MDEG = new ACSReadableWritableParameter("MDEG", commLink_);
        public ACSReadableWritableParameter MIND = new ACSReadableWritableParameter("MIND", commLink_);
        public ACSReadableWritableParameter MRES = new ACSReadableWritableParameter("MRES", commLink_);
        public ACSReadableWritableParameter MRPM = new ACSReadableWritableParameter("MRPM", commLink_);
        public ACSReadableWritableParameter NLAC = new ACSReadableWritableParameter("NLAC", commLink_);
        public ACSReadableWritableParameter NLEN = new ACSReadableWritableParameter("NLEN", commLink_);
        public ACSReadableWritableParameter OEN = new ACSReadableWritableParameter("OEN", commLink_);
        public ACSReadableWritableParameter OMEN = new ACSReadableWritableParameter("OMEN", commLink_);
        public ACSReadableParameter OUTPUT = new ACSReadableParameter("OUTPUT", commLink_);
        public ACSReadableWritableParameter PEAC = new ACSReadableWritableParameter("PEAC", commLink_);
        public ACSReadableWritableParameter PEEN = new ACSReadableWritableParameter("PEEN", commLink_);
        public ACSReadableWritableParameter PLAC = new ACSReadableWritableParameter("PLAC", commLink_);
        public ACSReadableWritableParameter PLEN = new ACSReadableWritableParameter("PLEN", commLink_);
        public ACSReadableWritableParameter POS = new ACSReadableWritableParameter("POS", commLink_);
        public ACSReadableWritableParameter RATD = new ACSReadableWritableParameter("RATD", commLink_);
        public ACSReadableWritableParameter RATR = new ACSReadableWritableParameter("RATR", commLink_);
        public ACSReadableWritableParameter REVDIR = new ACSReadableWritableParameter("REVDIR", commLink_);
        public ACSCommand RUN = new ACSCommand("RUN", commLink_);
        public ACSReadableWritableParameter SDESC = new ACSReadableWritableParameter("SDESC", commLink_);
        public ACSReadableWritableParameter SMDESC = new ACSReadableWritableParameter("SMDESC", commLink_);
        public ACSReadableWritableParameter SMMOUNT = new ACSReadableWritableParameter("SMMOUNT", commLink_);
        public ACSReadableWritableParameter SMODEL = new ACSReadableWritableParameter("SMODEL", commLink_);
        public ACSReadableWritableParameter SMOPT = new ACSReadableWritableParameter("SMOPT", commLink_);
        public ACSReadableWritableParameter SMTYPE = new ACSReadableWritableParameter("SMTYPE", commLink_);
        public ACSReadableWritableParameter SPEIGHT = new ACSReadableWritableParameter("SPEIGHT", commLink_);
        public ACSReadableWritableParameter SPELEVEN = new ACSReadableWritableParameter("SPELEVEN", commLink_);
        public ACSReadableWritableParameter SPFIFTEEN = new ACSReadableWritableParameter("SPFIFTEEN", commLink_);
        public ACSReadableWritableParameter SPFIVE = new ACSReadableWritableParameter("SPFIVE", commLink_);
        public ACSReadableWritableParameter SPFOUR = new ACSReadableWritableParameter("SPFOUR", commLink_);
        public ACSReadableWritableParameter SPFOURTEEN = new ACSReadableWritableParameter("SPFOURTEEN", commLink_);
        public ACSReadableWritableParameter SPNINE = new ACSReadableWritableParameter("SPNINE", commLink_);
        public ACSReadableWritableParameter SPONE = new ACSReadableWritableParameter("SPONE", commLink_);
        public ACSReadableWritableParameter SPSEVEN = new ACSReadableWritableParameter("SPSEVEN", commLink_);
        public ACSReadableWritableParameter SPSIX = new ACSReadableWritableParameter("SPSIX", commLink_);
        public ACSReadableWritableParameter SPSIXTEEN = new ACSReadableWritableParameter("SPSIXTEEN", commLink_);
        public ACSReadableWritableParameter SPTEN = new ACSReadableWritableParameter("SPTEN", commLink_);
        public ACSReadableWritableParameter SPTHIRTEEN = new ACSReadableWritableParameter("SPTHIRTEEN", commLink_);
        public ACSReadableWritableParameter SPTHREE = new ACSReadableWritableParameter("SPTHREE", commLink_);
        public ACSReadableWritableParameter SPTWELVE = new ACSReadableWritableParameter("SPTWELVE", commLink_);
        public ACSReadableWritableParameter SPTWO = new ACSReadableWritableParameter("SPTWO", commLink_);
        public ACSReadableWritableParameter SSIZE = new ACSReadableWritableParameter("SSIZE", commLink_);
        public ACSReadableWritableParameter SSNL = new ACSReadableWritableParameter("SSNL", commLink_);
        /// <summary>
        /// STAT, FAULTS, INPUT and OUTPUT are also the wrappers that the Current methods read for
        /// polling.
        /// </summary>
        public ACSReadableParameter STAT = new ACSReadableParameter("STAT", commLink_);
        public ACSCommand STOP = new ACSCommand("STOP", commLink_);
        public ACSReadableWritableParameter SUNIT = new ACSReadableWritableParameter("SUNIT", commLink_);
        public ACSReadableWritableParameter VEL = new ACSReadableWritableParameter("VEL", commLink_);
        public ACSReadableParameter VER = new ACSReadableParameter("VER", commLink_);
        public ACSReadableWritableParameter XACC = new ACSReadableWritableParameter("XACC", commLink_);
        public ACSReadableWritableParameter XDEC = new ACSReadableWritableParameter("XDEC", commLink_);
        public ACSReadableWritableParameter XIPB = new ACSReadableWritableParameter("XIPB", commLink_);
        public ACSReadableWritableParameter XMCUR = new ACSReadableWritableParameter("XMCUR", commLink_);
        public ACSReadableWritableParameter XMHC = new ACSReadableWritableParameter("XMHC", commLink_);
        public ACSReadableWritableParameter XMTRQ = new ACSReadableWritableParameter("XMTRQ", commLink_);
        public ACSReadableWritableParameter XPER = new ACSReadableWritableParameter("XPER", commLink_);
        public ACSReadableWritableParameter XSWN = new ACSReadableWritableParameter("XSWN", commLink_);
        public ACSReadableWritableParameter XSWP = new ACSReadableWritableParameter("XSWP", commLink_);
        public ACSReadableWritableParameter XVEL = new ACSReadableWritableParameter("XVEL", commLink_);

        /// <summary>
        /// Addresses words named SP plus a spelled-out index, so iSP.Set(1, ...) targets the same
        /// word as SPONE.
        /// </summary>
        public ACSPseudoIndexedReadableWritableParameter iSP = new ACSPseudoIndexedReadableWritableParameter("SP", commLink_);
        /// <summary>
        /// Indexed forms of names that are also wrapped above without an index (POS, VEL, ACC, DEC,
        /// FORCE).
        /// </summary>
        public ACSIndexedReadableWritableParameter iMOTT = new ACSIndexedReadableWritableParameter("MOTT", commLink_);
        public ACSIndexedReadableWritableParameter iPOS = new ACSIndexedReadableWritableParameter("POS", commLink_);
        public ACSIndexedReadableWritableParameter iVEL = new ACSIndexedReadableWritableParameter("VEL", commLink_);
        public ACSIndexedReadableWritableParameter iACC = new ACSIndexedReadableWritableParameter("ACC", commLink_);
        public ACSIndexedReadableWritableParameter iDEC = new ACSIndexedReadableWritableParameter("DEC", commLink_);
        public ACSIndexedReadableWritableParameter iFORCE = new ACSIndexedReadableWritableParameter("FORCE", commLink_);

        /// <summary>
        /// Indexed form of RUN; Send(index) puts the index and a separator in front of the name.
        /// </summary>
        public ACSIndexedCommand iRUN = new ACSIndexedCommand("RUN", commLink_);


        // Keep this private so outside of this class only Singleton access through ACSCommAPI.Instance can get to this.
        private static ACSCommAPI instance_ = null;
    }
}

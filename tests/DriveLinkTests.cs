/*
 * Tests the ACSCommAPI link against a Drive that serves the other end of a socat pseudo-terminal
 * pair. DriveFixture creates one Drive per test class, points the singleton ACSCommAPI.Instance at
 * it and connects, so every test shares one connection and one Drive. Parallel runs are disabled
 * by the assembly attribute because both are shared. Each test's constructor sends DRVOFF,
 * FLDEFAULT and CTROFF so that motion, stored parameters and the control bit don't carry over.
 * Expected replies such as "2.5;" follow from how Drive stores and answers text.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using ACSCommLink;
using ACSDrive;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Starts the drive stand-in on a virtual serial cable and connects the shared link to it.
    /// </summary>
    public class DriveFixture : IDisposable
    {
        /// <summary>
        /// The process id in the name keeps two runs on one machine from sharing links. Drive
        /// deletes and recreates both this path and PortPath + ".drive".
        /// </summary>
        public readonly string PortPath = Path.Combine(Path.GetTempPath(), "ttyACS-test-" + System.Environment.ProcessId);
        /// <summary>
        /// Public so tests can write Faults, Inputs and Outputs straight into the Drive that
        /// answers the link.
        /// </summary>
        public readonly Drive Drive;

        public DriveFixture()
        {
            // The Drive constructor waits up to 100 × 50 ms for both links and then serves the
            // ".drive" end, while the link opens this end. If Connect fails, the fixture throws
            // and every test in the class fails.
            Drive = new Drive(PortPath);
            ACSCommAPI api = ACSCommAPI.Instance;
            api.PortName = PortPath;
            api.BaudRate = api.BaudRateToInt(ACSCommAPI.BaudRateEnum.b38400);
            api.Handshake = System.IO.Ports.Handshake.None;
            Assert.True(api.Connect());
        }

        public void Dispose()
        {
            // Disconnect first: Drive.Dispose kills socat and deletes the links the port is using.
            ACSCommAPI.Instance.Disconnect();
            Drive.Dispose();
        }
    }

    public class DriveLinkTests : IClassFixture<DriveFixture>
    {
        private readonly DriveFixture fixture;
        private readonly ACSCommAPI api = ACSCommAPI.Instance;

        public DriveLinkTests(DriveFixture fixture)
        {
            this.fixture = fixture;
            // DRVOFF halts any move and disables the drive, FLDEFAULT empties Drive's parameters
            // so unset ones read "0;", and CTROFF clears status bit 31.
            api.SendString("DRVOFF");
            api.SendString("FLDEFAULT");
            api.SendString("CTROFF");
        }

        /// <summary>
        /// Re-checks the condition every 20 ms and fails the test with "timed out" once 5 seconds
        /// have passed.
        /// </summary>
        private static void WaitFor(Func<bool> condition)
        {
            Stopwatch time = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(time.Elapsed.TotalSeconds < 5, "timed out");
                Thread.Sleep(20);
            }
        }

        /// <summary>
        /// Each call is a fresh ?STAT exchange. Drive builds the word as 1 enabled, 2 homed, 4 in
        /// motion and bit 31 host in control, updating the position first, so a move that reached
        /// its target already reads as stopped.
        /// </summary>
        private bool Has(ACSCommAPI.STATType flag)
        {
            return api.CurrentSTAT().HasFlag(flag);
        }

        [Fact]
        public void GetPortNamesListsDevicePorts()
        {
            // Passes on an empty list; a name outside /dev, such as this fixture's temp-folder
            // link, would fail it.
            foreach (string name in ACSCommAPI.GetPortNames())
            {
                Assert.StartsWith("/dev/", name);
            }
        }

        [Fact]
        public void ConnectAndDisconnect()
        {
            // Disconnecting twice is expected to succeed both times. A send while disconnected is
            // expected to give an empty Response, not an exception.
            Assert.True(api.Disconnect());
            Assert.False(api.DriveConnected);
            Assert.True(api.Disconnect());
            Assert.Equal("", api.SendString("?VEL").Response);

            // A path with nothing behind it must make Connect return false and leave
            // DriveConnected false.
            api.PortName = fixture.PortPath + "-missing";
            Assert.False(api.Connect());
            Assert.False(api.DriveConnected);

            api.PortName = fixture.PortPath;
            // Drive opens its end with SerialPort's default settings, yet the link is expected to
            // reconnect at 115200. The test ends connected on PortPath, as the later tests need.
            api.BaudRate = api.BaudRateToInt(ACSCommAPI.BaudRateEnum.b115200);
            Assert.Equal(115200, api.BaudRate);
            Assert.True(api.Connect());
            Assert.True(api.DriveConnected);
            // 42 is no defined BaudRateEnum value, and the test expects the 38400 fallback.
            Assert.Equal(38400, api.BaudRateToInt((ACSCommAPI.BaudRateEnum)42));
            Assert.Equal("9600", api.BaudRateToString(ACSCommAPI.BaudRateEnum.b9600));
        }

        [Fact]
        public void AutoBaudReturnsBothWakeUpReplies()
        {
            // Drive answers every blank line with a line starting "Connected". Splitting on that
            // word gives one more piece than it has matches, so 3 pieces means exactly two
            // replies.
            string replies = api.AutoBaud();
            Assert.Equal(2, replies.Split("Connected").Length - 1);
        }

        [Fact]
        public void SendStringReportsSuccessAndRefusal()
        {
            ACSCommandResponse ok = api.SendString("VEL=2.5");
            Assert.True(ok.WasSuccessful());
            // Drive stores "2.5" plus ";" and answers "2.5;\r\nOK". ResponseValue is expected to
            // give just "2.5;".
            Assert.Equal("2.5;", api.SendString("?VEL").ResponseValue());

            // An all-capitals word parses as a command, and Drive's default case answers "ERR
            // unknown command", which the test expects as a failure that ResponseValue refuses.
            ACSCommandResponse refused = api.SendString("NOSUCHCMD");
            Assert.StartsWith("ERR", refused.Response);
            Assert.False(refused.WasSuccessful());
            Assert.StartsWith("Drive command failed: 'NOSUCHCMD'=>'ERR", refused.FailureString());
            Assert.Throws<ApplicationException>(() => refused.ResponseValue());
            // STAT is in Drive's read-only list ("ERR read-only"). "fast" is neither quoted nor a
            // number ("ERR bad value").
            Assert.False(api.SendString("STAT=1").WasSuccessful());
            Assert.False(api.SendString("VEL=fast").WasSuccessful());
        }

        [Fact]
        public void GetReadsEachKindOfValue()
        {
            // SendString passes text unchanged, so Drive keeps "12.500;", "1;" and the name with
            // its quotes.
            api.SendString("VEL=12.500");
            api.SendString("JMODE=1");
            api.SendString("DRVNAME=\"AXIS 1\"");
            Assert.Equal(12.5m, api.VEL.Get().ResponseValueDecimal());
            Assert.Equal(1L, api.JMODE.Get().ResponseValueLong());
            Assert.True(api.JMODE.Get().ResponseValueBool());
            Assert.Equal("AXIS 1", api.DRVNAME.Get().ResponseValueString());
            Assert.Equal("1.0 stand-in", api.VER.Get().ResponseValueString());
            // ACC was emptied by the constructor's FLDEFAULT, so Drive answers its "0;" default.
            Assert.Equal(0m, api.ACC.Get().ResponseValueDecimal());
            // Drive always answers "12.500" with a point. Under de-DE rules the point separates
            // thousands, so a culture-following parse would read 12500.
            UnitsTests.InCulture("de-DE", () => Assert.Equal(12.5m, api.VEL.Get().ResponseValueDecimal()));
        }

        [Fact]
        public void ReplyThatDoesNotFitThrows()
        {
            api.SendString("VEL=12.500");
            api.SendString("JMODE=2");
            api.SendString("DRVNAME=\"AXIS 1\"");
            // Each read must refuse a reply of the wrong kind. 12.500 is not whole, JMODE 2 is
            // neither 0 nor 1 as a bool, quoted text is no number, and "BAD" gets "ERR unknown
            // command".
            Assert.Throws<ApplicationException>(() => api.VEL.Get().ResponseValueLong());
            Assert.Throws<ApplicationException>(() => api.JMODE.Get().ResponseValueBool());
            Assert.Throws<ApplicationException>(() => api.DRVNAME.Get().ResponseValueDecimal());
            Assert.Throws<ApplicationException>(() => api.DRVNAME.Get().ResponseValueLong());
            Assert.Throws<ApplicationException>(() => api.SendString("BAD").ResponseValueDecimal());
        }

        [Fact]
        public void SetWritesEachKindAndReadsItBack()
        {
            Assert.True(api.VEL.Set(1.23456m).WasSuccessful());
            // Drive stores the text exactly as received, so reading 1.235 means Set sent 1.23456
            // rounded to three places.
            Assert.Equal(1.235m, api.VEL.Get().ResponseValueDecimal());
            Assert.True(api.POS.Set(-42L).WasSuccessful());
            Assert.Equal(-42L, api.POS.Get().ResponseValueLong());
            Assert.True(api.HAUTO.Set(true).WasSuccessful());
            // Drive accepts only numbers or quoted text, so a successful bool Set went out in one
            // of those forms.
            Assert.True(api.HAUTO.Get().ResponseValueBool());
            api.HAUTO.Set(false);
            Assert.False(api.HAUTO.Get().ResponseValueBool());
            // Unquoted, "stage A" would fail Drive's number parse with "ERR bad value". Success
            // means Set quotes strings.
            Assert.True(api.SDESC.Set("stage A").WasSuccessful());
            Assert.Equal("stage A", api.SDESC.Get().ResponseValueString());

            // sv-SE writes decimals with a comma. Drive parses with the invariant culture and no
            // thousands style, so "-1,5" would be refused, and these Sets succeed only if numbers
            // are sent culture-free.
            UnitsTests.InCulture("sv-SE", () =>
            {
                Assert.True(api.VEL.Set(-1.5m).WasSuccessful());
                Assert.Equal(-1.5m, api.VEL.Get().ResponseValueDecimal());
                Assert.True(api.POS.Set(-42L).WasSuccessful());
                Assert.True(api.iPOS.Set(1, 2.5m).WasSuccessful());
                Assert.True(api.iSP.Set(1, 2.5m).WasSuccessful());
                // Drive keeps indexed items under "n;NAME" keys. SPONE reads 2.5 only if
                // iSP.Set(1, ...) writes the plain name SPONE.
                Assert.Equal(2.5m, api.SPONE.Get().ResponseValueDecimal());
            });
        }

        [Fact]
        public void DriveCommandsChangeStatusAndPosition()
        {
            // Drive refuses HOME with "ERR drive disabled" until DRVON.
            Assert.False(api.HOME.Send().WasSuccessful());
            Assert.True(api.DRVON.Send().WasSuccessful());
            api.CTRON.Send();
            // Exact equality: the status is expected to show no homed or in-motion bits at this
            // point.
            Assert.Equal(ACSCommAPI.STATType.DriveEnabled | ACSCommAPI.STATType.DriveHostInControl, api.CurrentSTAT());
            api.CTROFF.Send();
            Assert.False(Has(ACSCommAPI.STATType.DriveHostInControl));

            api.HOME.Send();
            Assert.True(Has(ACSCommAPI.STATType.DriveHomed));
            // HOME halts, sets the position to 0 and marks the axis homed.
            Assert.Equal(0m, api.CPOS.Get().ResponseValueDecimal());

            // 20 mm at 100 mm/s takes 0.2 s, so the move is still running when status is read
            // straight after RUN.
            api.VEL.Set(100m);
            api.POS.Set(20m);
            Assert.True(api.RUN.Send().WasSuccessful());
            Assert.True(Has(ACSCommAPI.STATType.DriveInMotion));
            WaitFor(() => !Has(ACSCommAPI.STATType.DriveInMotion));
            // Drive snaps to the target once distance travelled reaches the remaining distance, so
            // the read is exactly 20.000, not an overshoot.
            Assert.Equal(20m, api.CPOS.Get().ResponseValueDecimal());

            api.VEL.Set(1m);
            api.POS.Set(1000m);
            // At 1 mm/s, the 100 ms sleep plus the exchanges move the axis a little past 20, for
            // example 0.1 s gives 20.100. STOP freezes it there, hence the 20.001 to 21 range.
            api.RUN.Send();
            Thread.Sleep(100);
            api.STOP.Send();
            Assert.False(Has(ACSCommAPI.STATType.DriveInMotion));
            decimal stopped = api.CPOS.Get().ResponseValueDecimal();
            Assert.InRange(stopped, 20.001m, 21m);

            api.JVEL.Set(100m);
            // JFW jogs forward at JVEL until stopped. JOFF halts jogs only; Drive ignores it
            // during a RUN move.
            api.JFW.Send();
            WaitFor(() => api.CPOS.Get().ResponseValueDecimal() > stopped + 1);
            api.JOFF.Send();
            Assert.False(Has(ACSCommAPI.STATType.DriveInMotion));
            decimal jogged = api.CPOS.Get().ResponseValueDecimal();
            api.JRV.Send();
            WaitFor(() => api.CPOS.Get().ResponseValueDecimal() < jogged - 1);
            api.STOP.Send();

            api.DRVOFF.Send();
            Assert.False(Has(ACSCommAPI.STATType.DriveEnabled));
            // DRVOFF clears the enable bit, and Drive then refuses RUN.
            Assert.False(api.RUN.Send().WasSuccessful());
        }

        [Fact]
        public void FlashAndFaultCommands()
        {
            api.ACC.Set(5m);
            // FLSTO copies all parameters to flash and FLRET copies them back, overwriting the 7.
            // FLDEFAULT empties only the working parameters.
            api.FLSTO.Send();
            api.ACC.Set(7m);
            api.FLRET.Send();
            Assert.Equal(5m, api.ACC.Get().ResponseValueDecimal());
            api.FLDEFAULT.Send();
            Assert.Equal(0m, api.ACC.Get().ResponseValueDecimal());

            // The test expects bit value 4 as SafetyFaultEStop and 32 as CriticalFaultOverCurrent.
            // CLFAULTS sets Drive's Faults to 0.
            fixture.Drive.Faults = 4 | 32;
            Assert.Equal(ACSCommAPI.FAULTType.SafetyFaultEStop | ACSCommAPI.FAULTType.CriticalFaultOverCurrent, api.CurrentFAULT());
            api.CLFAULTS.Send();
            Assert.Equal(ACSCommAPI.FAULTType.NoFaults, api.CurrentFAULT());
        }

        [Fact]
        public void IndexedMoveTableRunsMoveByIndex()
        {
            api.iPOS.Set(1, 3m);
            api.iPOS.Set(2, 10m);
            api.iVEL.Set(2, 500m);
            api.iACC.Set(2, 1000L);
            api.iDEC.Set(2, 900L);
            api.iFORCE.Set(2, 12.5m);
            api.iMOTT.Set(2, true);
            Assert.Equal(3m, api.iPOS.Get(1).ResponseValueDecimal());
            Assert.Equal(10m, api.iPOS.Get(2).ResponseValueDecimal());
            // Indexed entries are stored apart from the plain POS, which stays at its "0;"
            // default.
            Assert.Equal(0m, api.POS.Get().ResponseValueDecimal());
            Assert.Equal(500m, api.iVEL.Get(2).ResponseValueDecimal());
            Assert.Equal(1000L, api.iACC.Get(2).ResponseValueLong());
            Assert.Equal(900L, api.iDEC.Get(2).ResponseValueLong());
            Assert.Equal(12.5m, api.iFORCE.Get(2).ResponseValueDecimal());
            Assert.True(api.iMOTT.Get(2).ResponseValueBool());

            api.DRVON.Send();
            // Drive's RUN reads velocity and target from the same index's entries. Index 1 has no
            // velocity, so Drive answers "ERR no velocity". Index 2 moves to 10 at 500 mm/s. iACC,
            // iDEC, iFORCE and iMOTT are only stored and read back.
            Assert.False(api.iRUN.Send(1).WasSuccessful());
            Assert.True(api.iRUN.Send(2).WasSuccessful());
            WaitFor(() => !Has(ACSCommAPI.STATType.DriveInMotion));
            Assert.Equal(10m, api.CPOS.Get().ResponseValueDecimal());
        }

        [Fact]
        public void SpItemsByIndexAreTheNamedFields()
        {
            // Each pair writes one way and reads the other, with numbers, text and bool. This
            // shows indexed SP items and the named SPxxx fields are the same drive values.
            api.iSP.Set(3, 7L);
            Assert.Equal(7L, api.SPTHREE.Get().ResponseValueLong());
            api.SPSIXTEEN.Set("last");
            Assert.Equal("last", api.iSP.Get(16).ResponseValueString());
            api.iSP.Set(1, 2.5m);
            Assert.Equal(2.5m, api.SPONE.Get().ResponseValueDecimal());
            api.iSP.Set(12, true);
            Assert.True(api.SPTWELVE.Get().ResponseValueBool());
            api.iSP.Set(9, "nine");
            Assert.Equal("nine", api.SPNINE.Get().ResponseValueString());
        }

        [Fact]
        public void StatusPollingRaisesEvents()
        {
            List<ACSCommAPI.STATType> changes = new List<ACSCommAPI.STATType>();
            int started = 0, completed = 0;
            ACSCommAPI.ACSStatusChangedHandler onChange = (stat, faults, inputs, outputs) => changes.Add(stat);
            ACSCommAPI.ACSInMotionChangedHandler onStart = () => started++;
            ACSCommAPI.ACSInMotionChangedHandler onComplete = () => completed++;
            // This poll before subscribing sets the baseline, so the next poll with unchanged
            // words must raise nothing.
            api.PollACSStatus();
            api.OnACSStatusChanged += onChange;
            api.OnMotionStarted += onStart;
            api.OnMotionComplete += onComplete;
            try
            {
                api.PollACSStatus();
                Assert.Empty(changes);
                // The flag makes one poll raise the event with unchanged words, and is expected to
                // be cleared afterward.
                api.ForceUpdate_OnACSStatusChanged = true;
                api.PollACSStatus();
                Assert.Single(changes);
                Assert.False(api.ForceUpdate_OnACSStatusChanged);

                // Inputs 5 is bits 1 and 4 (Input1, Input3) and Outputs 8 is Output4. A changed
                // word makes the next poll raise a second change.
                fixture.Drive.Inputs = 1 | 4;
                fixture.Drive.Outputs = 8;
                Assert.Equal(ACSCommAPI.INPUTType.Input1 | ACSCommAPI.INPUTType.Input3, api.CurrentINPUT());
                Assert.Equal(ACSCommAPI.OUTPUTType.Output4, api.CurrentOUTPUT());
                api.PollACSStatus();
                Assert.Equal(2, changes.Count);

                api.DRVON.Send();
                api.VEL.Set(100m);
                api.POS.Set(30m);
                api.RUN.Send();
                Stopwatch time = Stopwatch.StartNew();
                // Events come from polls, so polling continues until the completion event or 5
                // seconds. The extra poll afterward must not raise start or completion again.
                while (completed == 0 && time.Elapsed.TotalSeconds < 5)
                {
                    api.PollACSStatus();
                    Thread.Sleep(20);
                }
                api.PollACSStatus();
                Assert.Equal(1, started);
                Assert.Equal(1, completed);
                Assert.True(api.MotionComplete);
                Assert.Contains(ACSCommAPI.STATType.DriveEnabled | ACSCommAPI.STATType.DriveInMotion, changes);

                // A status word that can't be read is an error, not an all-clear.
                api.POS.Set(1000m);
                // 1000 mm at 100 mm/s keeps the axis moving for about 10 seconds, so this poll
                // sees motion start and MotionComplete becomes false before the link is cut.
                api.RUN.Send();
                api.PollACSStatus();
                api.Disconnect();
                Assert.Throws<ApplicationException>(() => api.PollACSStatus());
                Assert.Equal(1, completed);
                Assert.False(api.MotionComplete);
            }
            finally
            {
                // STOP needs a connection, so reconnect first. The handlers are removed and the
                // words zeroed because the singleton and the Drive outlive this test.
                if (!api.DriveConnected)
                {
                    api.Connect();
                }
                api.STOP.Send();
                api.OnACSStatusChanged -= onChange;
                api.OnMotionStarted -= onStart;
                api.OnMotionComplete -= onComplete;
                fixture.Drive.Inputs = 0;
                fixture.Drive.Outputs = 0;
            }
        }

        [Fact]
        public void EveryExchangeIsLogged()
        {
            api.SendString("?DRVMDL");
            string log;
            // ReadWrite sharing lets this open succeed while another handle has the log open for
            // writing.
            using (FileStream stream = new FileStream(FenlenexMotionInterface.Environment.DataFolderLogPathname("__ACSCommLink.log"), FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                log = new StreamReader(stream).ReadToEnd();
            }
            Assert.Contains("Connected to " + fixture.PortPath, log);
            Assert.Contains(",==>?DRVMDL", log);
            // Drive ends its lines with \r\n, but the logged reply is expected to show each line
            // ending in a lone \r.
            Assert.Contains(",<==\"ACS drive stand-in\"\rOK\r", log);
        }

        [Fact]
        public void ToActuatorStrokeUnitsFallsBackToDefault()
        {
            Assert.Equal(ACSCommAPI.ActuatorStrokeUnits.SK, ACSCommAPI.ToActuatorStrokeUnits("SK", ACSCommAPI.ActuatorStrokeUnits.SM));
            Assert.Equal(ACSCommAPI.ActuatorStrokeUnits.SM, ACSCommAPI.ToActuatorStrokeUnits("SM", ACSCommAPI.ActuatorStrokeUnits.SK));
            // Lowercase "sm" is expected to give the default, so names match case-sensitively.
            Assert.Equal(ACSCommAPI.ActuatorStrokeUnits.SK, ACSCommAPI.ToActuatorStrokeUnits("sm", ACSCommAPI.ActuatorStrokeUnits.SK));
            Assert.Equal(ACSCommAPI.ActuatorStrokeUnits.SM, ACSCommAPI.ToActuatorStrokeUnits("1", ACSCommAPI.ActuatorStrokeUnits.SM));
        }
    }
}

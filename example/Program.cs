/*
 * Connects the ACSCommAPI singleton to the serial port named by the first argument, or
 * /tmp/ttyACS0, at 38400 baud with no handshake, and exits with 1 if that fails. It then prints
 * drive events, sends enable, velocity, target and run, and polls status every 50 ms until
 * MotionComplete or 10 seconds pass. Finally it reads the axis position and prints it in the
 * configured user units.
 */
using System;
using System.Diagnostics;
using System.Threading;
using ACSCommLink;
using Fenlenex.Units;

namespace Example
{
    /// <summary>
    /// Connects to the drive, makes one move while polling its status, and shows where it ended in
    /// the user's units.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            ACSCommAPI drive = ACSCommAPI.Instance;
            drive.PortName = args.Length > 0 ? args[0] : "/tmp/ttyACS0";
            drive.BaudRate = drive.BaudRateToInt(ACSCommAPI.BaudRateEnum.b38400);
            drive.Handshake = System.IO.Ports.Handshake.None;
            if (!drive.Connect())
            {
                Console.WriteLine("Could not connect to the drive on {0}", drive.PortName);
                return 1;
            }

            drive.OnACSStatusChanged += (stat, faults, inputs, outputs) =>
                Console.WriteLine("Status: {0}; faults: {1}; inputs: {2}; outputs: {3}", stat, faults, inputs, outputs);
            drive.OnMotionStarted += () => Console.WriteLine("Motion started");
            drive.OnMotionComplete += () => Console.WriteLine("Motion complete");

            Console.WriteLine("Drive version: {0}", drive.VER.Get().ResponseValueString());
            // The initializer sends the four commands in order, so the drive is enabled and VEL
            // and POS are stored before RUN. A refused command is only printed, and the run goes
            // on.
            ACSCommandResponse[] setup = { drive.DRVON.Send(), drive.VEL.Set(50m), drive.POS.Set(25.4m), drive.RUN.Send() };
            foreach (ACSCommandResponse response in setup)
            {
                if (!response.WasSuccessful())
                {
                    Console.WriteLine(response.FailureString());
                }
            }

            Stopwatch elapsed = Stopwatch.StartNew();
            do
            {
                drive.PollACSStatus();
                Thread.Sleep(50);
            } while (!drive.MotionComplete && elapsed.Elapsed.TotalSeconds < 10);

            // Min and Max are set wide because DistanceMeasurement clamps Value to its range. A
            // reading outside ±10000 would print as the limit.
            DistanceMeasurement cpos = new DistanceMeasurement { Min = -10000m, Max = 10000m, Value = drive.CPOS.Get().ResponseValueDecimal() };
            Console.WriteLine("Final position: {0}", new UserDistanceMeasurement(cpos).ToStringExplicitUnits());
            drive.Disconnect();
            return 0;
        }
    }
}

// Stand-in for the ACS motion drive, a device this machine lacks; not a rebuild of it.
// It makes a virtual serial cable with socat (host end at the given path, drive end at
// "<path>.drive") and answers the drive's command text on the drive end: stored parameters,
// plain and "# n;" indexed, a move table, status words computed from its own state.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.InteropServices;
using System.IO;
using System.IO.Ports;
using System.Text.RegularExpressions;
using System.Threading;

namespace ACSDrive
{
    public class Drive : IDisposable
    {
        /// <summary>
        /// Words the drive reports but takes no set for; a test may set them directly.
        /// </summary>
        public int Faults;
        public int Inputs;
        public int Outputs;

        private static readonly string[] readOnly = { "STAT", "FAULTS", "INPUT", "OUTPUT", "CPOS", "VER", "DRVMDL" };
        private readonly string hostPath_;
        private readonly Process socat_;
        private readonly SerialPort port_;
        private readonly Thread reader_;
        private volatile bool running_ = true;
        private readonly object lock_ = new object();

        private Dictionary<string, string> parameters_ = new Dictionary<string, string>();
        private Dictionary<string, string> flash_ = new Dictionary<string, string>();
        private bool enabled_, homed_, hostInControl_;
        // Motion: 0 none, 1 move to target_, +2/-2 jog forward/reverse.
        private int motion_;
        private decimal position_, target_, velocity_;
        private readonly Stopwatch motionTime_ = new Stopwatch();

        public Drive(string hostPath)
        {
            hostPath_ = hostPath;
            DeleteLinks();
            socat_ = Process.Start("socat", String.Format("pty,raw,echo=0,link={0} pty,raw,echo=0,link={0}.drive", hostPath));
            for (int i = 0; i < 100 && !(File.Exists(hostPath) && File.Exists(hostPath + ".drive")); i++)
            {
                Thread.Sleep(50);
            }
            port_ = new SerialPort(hostPath + ".drive") { NewLine = "\r", ReadTimeout = 100 };
            port_.Open();
            reader_ = new Thread(Serve) { IsBackground = true };
            reader_.Start();
        }

        public void Dispose()
        {
            running_ = false;
            reader_.Join();
            port_.Close();
            if (!socat_.HasExited)
            {
                socat_.Kill();
            }
            socat_.WaitForExit();
            DeleteLinks();
        }

        private void DeleteLinks()
        {
            File.Delete(hostPath_);
            File.Delete(hostPath_ + ".drive");
        }

        private void Serve()
        {
            while (running_)
            {
                string line;
                try
                {
                    line = port_.ReadLine();
                }
                catch (TimeoutException)
                {
                    continue;
                }
                lock (lock_)
                {
                    port_.Write(Answer(line.Trim()) + "\r\n");
                }
            }
        }

        /// <summary>
        /// The reply to one command line, without the final line end.
        /// </summary>
        private string Answer(string line)
        {
            if (line.Length == 0)
            {
                return "Connected to ACS drive stand-in";
            }
            Match m = Regex.Match(line, @"^(?:#\s*(\d+);)?(\??)([A-Z]+)(?:=(.*))?$");
            if (!m.Success)
            {
                return "ERR cannot parse";
            }
            int index = m.Groups[1].Success ? int.Parse(m.Groups[1].Value) : -1;
            string name = m.Groups[3].Value;
            if (m.Groups[2].Value == "?")
            {
                return m.Groups[4].Success ? "ERR cannot parse" : Query(index, name) + "\r\nOK";
            }
            if (m.Groups[4].Success)
            {
                return Set(index, name, m.Groups[4].Value);
            }
            return Command(index, name);
        }

        private static string Key(int index, string name)
        {
            return index < 0 ? name : index + ";" + name;
        }

        private decimal Number(int index, string name)
        {
            string stored;
            decimal value;
            if (parameters_.TryGetValue(Key(index, name), out stored) &&
                Decimal.TryParse(stored.TrimEnd(';'), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                return value;
            }
            return 0m;
        }

        private string Query(int index, string name)
        {
            switch (name)
            {
                case "STAT":
                    Position();
                    uint stat = (enabled_ ? 1u : 0u) | (homed_ ? 2u : 0u) | (motion_ != 0 ? 4u : 0u) | (hostInControl_ ? 1u << 31 : 0u);
                    return stat + ";";
                case "FAULTS": return Faults + ";";
                case "INPUT": return Inputs + ";";
                case "OUTPUT": return Outputs + ";";
                case "CPOS": return Position().ToString("0.000", CultureInfo.InvariantCulture) + ";";
                case "VER": return "\"1.0 stand-in\"";
                case "DRVMDL": return "\"ACS drive stand-in\"";
            }
            string stored;
            return parameters_.TryGetValue(Key(index, name), out stored) ? stored : "0;";
        }

        private string Set(int index, string name, string value)
        {
            decimal number;
            if (Array.IndexOf(readOnly, name) >= 0)
            {
                return "ERR read-only";
            }
            if (value.Length >= 2 && value.StartsWith("\"") && value.EndsWith("\""))
            {
                parameters_[Key(index, name)] = value;
            }
            else if (Decimal.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
            {
                parameters_[Key(index, name)] = value + ";";
            }
            else
            {
                return "ERR bad value";
            }
            return "OK";
        }

        private string Command(int index, string name)
        {
            switch (name)
            {
                case "DRVON": enabled_ = true; break;
                case "DRVOFF": Halt(); enabled_ = false; break;
                case "CTRON": hostInControl_ = true; break;
                case "CTROFF": hostInControl_ = false; break;
                case "CLFAULTS": Faults = 0; break;
                case "FLSTO": flash_ = new Dictionary<string, string>(parameters_); break;
                case "FLRET": parameters_ = new Dictionary<string, string>(flash_); break;
                case "FLDEFAULT": parameters_.Clear(); break;
                case "STOP": Halt(); break;
                case "JOFF": if (motion_ != 1) Halt(); break;
                case "HOME":
                    if (!enabled_) return "ERR drive disabled";
                    Halt();
                    position_ = 0m;
                    homed_ = true;
                    break;
                case "RUN":
                    if (!enabled_) return "ERR drive disabled";
                    decimal velocity = Number(index, "VEL");
                    if (velocity <= 0) return "ERR no velocity";
                    Start(1, Number(index, "POS"), velocity);
                    break;
                case "JFW":
                case "JRV":
                    if (!enabled_) return "ERR drive disabled";
                    Start(name == "JFW" ? 2 : -2, 0m, Number(-1, "JVEL"));
                    break;
                default:
                    return "ERR unknown command";
            }
            return "OK";
        }

        private void Start(int motion, decimal target, decimal velocity)
        {
            Halt();
            motion_ = motion;
            target_ = target;
            velocity_ = velocity;
            motionTime_.Restart();
        }

        /// <summary>
        /// Ends any motion where the axis is now.
        /// </summary>
        private void Halt()
        {
            position_ = Position();
            motion_ = 0;
        }

        /// <summary>
        /// The axis position now, in mm; a move that has reached its target ends here.
        /// </summary>
        private decimal Position()
        {
            // Speed is velocity_ from the first instant and ACC and DEC are never used, so moves
            // end sooner than on a physical axis, which must speed up and slow down.
            decimal travelled = velocity_ * (decimal)motionTime_.Elapsed.TotalSeconds;
            if (motion_ == 1)
            {
                if (travelled >= Math.Abs(target_ - position_))
                {
                    position_ = target_;
                    motion_ = 0;
                    return position_;
                }
                return position_ + Math.Sign(target_ - position_) * travelled;
            }
            return motion_ == 0 ? position_ : position_ + Math.Sign(motion_) * travelled;
        }

        public static void Main(string[] args)
        {
            string path = args.Length > 0 ? args[0] : "/tmp/ttyACS0";
            using (Drive drive = new Drive(path))
            {
                ManualResetEvent stop = new ManualResetEvent(false);
                Action<PosixSignalContext> onSignal = context => { context.Cancel = true; stop.Set(); };
                using (PosixSignalRegistration.Create(PosixSignal.SIGINT, onSignal))
                using (PosixSignalRegistration.Create(PosixSignal.SIGTERM, onSignal))
                {
                    Console.WriteLine("ACS drive stand-in answering on {0}", path);
                    stop.WaitOne();
                }
            }
        }
    }
}

// Stands in for the controller's text console (the building-control controller that these
// machines lack). It serves one console at a time over TCP on 127.0.0.1, or over its own standard
// input/output, for the program whose .smw path it is given (its .sig beside it), the way QuasaTo
// reads the console (shared/PROJECT.md, "The controller's console").
//
//   mono Controller.exe <program.smw> <port> [--log <file>]   (port 0: any free port, see the log)
//   mono Controller.exe <program.smw> --stdio [--log <file>]
//
// Replies end with a blank line and the prompt "CP3>". Signal values start at zero (empty for
// serials), kept per index and type as the .sig gives them; a value report is a line ending in
// \x01 and then "<hex index>=<value>". "Source File:" is the .smw's full path and "Compiled On:"
// the .sig's last write time when the stand-in started. Everything received and every value
// reported is logged to standard error (or the --log file; with --stdio only to the file).
//
// In TCP mode each line on standard input drives the program:
//   setsig <index> <value>   changes a signal as the console's setsig does
//   print <text>             console output        (text takes \xHH, \r, \n and \\ escapes)
//   trace <text>             trace text between the telltales
//   restart                  "Stopping Program", values back to zero, "Program Initialized."
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace Controller
{
    static class Program
    {
        private const string Prompt = "CP3>";
        private static readonly Encoding Enc = Encoding.GetEncoding(1252);
        private static readonly Dictionary<int, Signal> signals = new Dictionary<int, Signal>();
        private static string smwPath;
        private static DateTime compiledOn;
        private static TextWriter log;
        private static Session current;

        private class Signal
        {
            public string name;
            public int type;        // 0 digital, 1 analog, 2 serial
            public int number;      // digital and analog value
            public byte[] text = new byte[0];
        }

        /// <summary>One console: its link and what the client asked to be told.</summary>
        private class Session
        {
            private readonly Stream output;
            public bool echo = true, traceAll, promptPending, reboot;
            public readonly HashSet<int> watched = new HashSet<int>(), ignored = new HashSet<int>();

            public Session(Stream output)
            {
                this.output = output;
            }

            public void Send(string text)
            {
                lock (this)
                {
                    byte[] bytes = Enc.GetBytes(text);
                    try
                    {
                        output.Write(bytes, 0, bytes.Length);
                        output.Flush();
                    }
                    catch (Exception e) when (e is IOException || e is ObjectDisposedException)
                    { }
                    promptPending = text.EndsWith(Prompt);
                }
            }

            /// <summary>Async output starts on a line of its own.</summary>
            public void SendLine(string text) => Send((promptPending ? "\r\n" : "") + text + "\r\n");
        }

        private static int Main(string[] args)
        {
            // Options may come before or after the .smw path and the port.
            var positional = new List<string>();
            bool stdio = false;
            string logFile = null;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--stdio")
                    stdio = true;
                else if (args[i] == "--log" && i + 1 < args.Length)
                    logFile = args[++i];
                else
                    positional.Add(args[i]);
            }
            if (positional.Count != (stdio ? 1 : 2))
            {
                Console.Error.WriteLine("usage: Controller.exe <program.smw> <port>|--stdio [--log <file>]");
                return 2;
            }
            smwPath = Path.GetFullPath(positional[0]);
            if (logFile != null)
                log = TextWriter.Synchronized(new StreamWriter(logFile, true) { AutoFlush = true });
            else if (!stdio)
                log = Console.Error;

            string sigPath = Path.ChangeExtension(smwPath, ".sig");
            compiledOn = File.GetLastWriteTime(sigPath);
            ReadSig(sigPath);
            Log($"program {smwPath}: {signals.Count} signals, compiled {compiledOn}");

            if (stdio)
            {
                // Under a pseudo-terminal the line discipline would echo and translate line ends.
                if (isatty(0) == 1)
                    Process.Start(new ProcessStartInfo("stty", "raw -echo") { UseShellExecute = false }).WaitForExit();
                Serve(Console.OpenStandardInput(), Console.OpenStandardOutput());
                return 0;
            }

            new Thread(ReadCommands) { IsBackground = true }.Start();
            int port = int.Parse(positional[1]);
            for (;;)
            {
                var listener = new TcpListener(IPAddress.Loopback, port);
                listener.Start();
                port = ((IPEndPoint)listener.LocalEndpoint).Port;
                Log($"listening on 127.0.0.1:{port}");
                bool reboot = false;
                while (!reboot)
                {
                    using (TcpClient client = listener.AcceptTcpClient())
                    {
                        Log($"connected {client.Client.RemoteEndPoint}");
                        NetworkStream stream = client.GetStream();
                        reboot = Serve(stream, stream);
                        Log("disconnected");
                    }
                }
                listener.Stop();
                Log("rebooting");
                Thread.Sleep(5000);
                ResetValues();
            }
        }

        [DllImport("libc")]
        private static extern int isatty(int fd);

        private static void Log(string text)
        {
            log?.WriteLine($"{DateTime.Now:HH:mm:ss.fff} {text}");
        }

        /// <summary>Both .sig layouts, read as QuasaTo reads them.</summary>
        private static void ReadSig(string path)
        {
            byte[] data = File.ReadAllBytes(path);
            string head = Encoding.ASCII.GetString(data, 0, Math.Min(17, data.Length));
            bool unicode = head.StartsWith("[LOGOSSIG001.000]");
            if (!unicode && !head.StartsWith("[RLSIG0001]"))
                throw new InvalidDataException("Unknown .SIG file type: " + path);
            int pos = unicode ? 17 : 11;
            while (pos + 2 <= data.Length)
            {
                int count = BitConverter.ToInt16(data, pos) - 8;
                pos += 2;
                if (unicode)
                    count = count / 2 * 2;
                var sig = new Signal { name = (unicode ? Encoding.Unicode : Encoding.ASCII).GetString(data, pos, count) };
                pos += count;
                int index = (int)BitConverter.ToUInt32(data, pos);
                sig.type = data[pos + 4];
                pos += 6;
                signals[index] = sig;
            }
        }

        private static void ResetValues()
        {
            lock (signals)
                foreach (Signal sig in signals.Values)
                {
                    sig.number = 0;
                    sig.text = new byte[0];
                }
        }

        /// <summary>Serves one console until the link ends; true when it ended with reboot.</summary>
        private static bool Serve(Stream input, Stream output)
        {
            var session = new Session(output);
            current = session;
            var line = new StringBuilder();
            var buffer = new byte[4096];
            bool lastCR = false;
            int n;
            try
            {
                while (!session.reboot && (n = input.Read(buffer, 0, buffer.Length)) > 0)
                {
                    foreach (char ch in Enc.GetString(buffer, 0, n))
                    {
                        if (ch == '\n' && lastCR)
                        {
                            lastCR = false;
                            continue;
                        }
                        lastCR = ch == '\r';
                        if (ch == '\r' || ch == '\n')
                        {
                            Command(session, line.ToString());
                            line.Clear();
                            if (session.reboot)
                                break;
                        }
                        else
                            line.Append(ch);
                    }
                }
            }
            catch (IOException)
            { }
            current = null;
            return session.reboot;
        }

        private static readonly Regex dbgsignal = new Regex(@"^dbgsignal(?::(\d+))?\s+(.*)$");

        /// <summary>Runs one command line and sends its reply, framed by a blank line and the prompt.</summary>
        private static void Command(Session session, string text)
        {
            Log("recv: " + text);
            string cmd = text.Trim();
            var reply = new List<string>();
            var reports = new List<int>();
            Match m;
            if (cmd == "")
            { }
            else if (cmd == "echo off" || cmd == "echo on")
                session.echo = cmd == "echo on";
            else if (cmd == "time")
                reply.Add($"Current Time/Date: {DateTime.Now:HH:mm:ss MM-dd-yyyy}");
            else if (cmd == "progcom" || cmd == "progcomments:1")
            {
                // The one-character gap after each label: QuasaTo cuts the reply lines at 14 and 13.
                reply.Add("Program Boot Directory: " + Path.GetDirectoryName(smwPath));
                reply.Add("Source File:  " + smwPath);
                reply.Add("Compiled On:  " + compiledOn.ToString(CultureInfo.CurrentCulture));
            }
            else if (cmd.StartsWith("progcomments:"))
                reply.Add($"Bad or Incomplete Command ({cmd})");
            else if ((m = dbgsignal.Match(cmd)).Success)
            {
                if (m.Groups[1].Success && m.Groups[1].Value != "1")
                    reply.Add("Invalid program number.");
                else if (!Dbgsignal(session, m.Groups[2].Value.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries), reports))
                    reply.Add($"Bad or Incomplete Command ({cmd})");
            }
            else if (cmd.StartsWith("setsig "))
            {
                if (!Setsig(cmd.Substring(7).Trim()))
                    reply.Add($"Bad or Incomplete Command ({cmd})");
            }
            else if (cmd == "progreset")
            {
                ResetValues();
                Thread.Sleep(500);
                reply.Add("Program Initialized.");
            }
            else if (cmd == "stopprogram")
                reply.Add("**Program Stopped**");
            else if (cmd == "reboot")
            {
                session.reboot = true;
                return;
            }
            else
                reply.Add($"Bad or Incomplete Command ({cmd})");

            session.Send((session.echo ? text : "") + "\r\n" + string.Concat(reply.Select(r => r + "\r\n")) + "\r\n" + Prompt);
            foreach (int index in reports)
                Report(session, index);
        }

        private static bool Dbgsignal(Session session, string[] a, List<int> sync)
        {
            lock (session)
                return DbgsignalLocked(session, a, sync);
        }

        private static bool DbgsignalLocked(Session session, string[] a, List<int> sync)
        {
            if (a.Length == 1 && a[0] == "reset")
            {
                session.watched.Clear();
                session.ignored.Clear();
                session.traceAll = false;
                return true;
            }
            if (a.Length == 2 && a[0] == "all" && (a[1] == "on" || a[1] == "off"))
            {
                session.traceAll = a[1] == "on";
                return true;
            }
            if (a.Length < 2 || !int.TryParse(a[0], out int index) || !signals.ContainsKey(index))
                return false;
            switch (string.Join(" ", a.Skip(1)))
            {
                case "on": session.watched.Add(index); return true;
                case "off": session.watched.Remove(index); return true;
                case "sync": sync.Add(index); return true;
                case "ignore on": session.ignored.Add(index); return true;
                case "ignore off": session.ignored.Remove(index); return true;
            }
            return false;
        }

        /// <summary>setsig index 1|0|p01|i01|number|"text"; each new value goes to a client that wants it.</summary>
        private static bool Setsig(string args)
        {
            int sp = args.IndexOf(' ');
            if (sp < 0 || !int.TryParse(args.Substring(0, sp), out int index) || !signals.TryGetValue(index, out Signal sig))
                return false;
            string value = args.Substring(sp + 1).Trim();
            var steps = new List<Action>();
            if (sig.type == 2)
            {
                if (value.Length < 2 || value[0] != '"' || value[value.Length - 1] != '"')
                    return false;
                byte[] bytes = Enc.GetBytes(Unescape(value.Substring(1, value.Length - 2)));
                steps.Add(() => sig.text = bytes);
            }
            else if (sig.type == 0 && (value == "p01" || value == "i01"))
            {
                int first = value == "p01" ? 1 : 0;
                steps.Add(() => sig.number = first);
                steps.Add(() => sig.number = 1 - first);
            }
            else if (int.TryParse(value, out int number))
                steps.Add(() => sig.number = sig.type == 0 ? (number != 0 ? 1 : 0) : (ushort)number);
            else
                return false;
            foreach (Action step in steps)
            {
                lock (signals)
                    step();
                Session session = current;
                bool wanted;
                lock (session ?? new object())
                    wanted = session != null && (session.traceAll || session.watched.Contains(index)) && !session.ignored.Contains(index);
                if (wanted)
                    Report(session, index);
            }
            return true;
        }

        private static void Report(Session session, int index)
        {
            Signal sig = signals[index];
            string value;
            lock (signals)
                value = sig.type == 2 ? string.Concat(sig.text.Select(b => "[" + b.ToString("X2"))) : sig.number.ToString();
            Log($"report: {index:X}={value} ({sig.name})");
            session.Send($"\x01\r\n{index:X}={value}\r\n");
        }

        private static string Unescape(string text) =>
            Regex.Replace(text, @"\\(x[0-9A-Fa-f]{2}|r|n|\\)", m =>
                m.Value[1] == 'x' ? ((char)Convert.ToByte(m.Value.Substring(2), 16)).ToString()
                : m.Value[1] == 'r' ? "\r" : m.Value[1] == 'n' ? "\n" : "\\");

        /// <summary>Lines on standard input change the program's signals and output (TCP mode).</summary>
        private static void ReadCommands()
        {
            string line;
            while ((line = Console.In.ReadLine()) != null)
            {
                Log("stdin: " + line);
                Session session = current;
                if (line.StartsWith("setsig "))
                {
                    if (!Setsig(line.Substring(7).Trim()))
                        Log("bad setsig: " + line);
                }
                else if (line.StartsWith("print "))
                    session?.SendLine(Unescape(line.Substring(6)));
                else if (line.StartsWith("trace "))
                    session?.SendLine("\u00fa\u00e0\u0001" + Unescape(line.Substring(6)) + "\u00fb");
                else if (line == "restart")
                {
                    session?.SendLine("Stopping Program");
                    ResetValues();
                    // QuasaTo drains the link until it is quiet for five seconds before it waits.
                    Thread.Sleep(7000);
                    session?.SendLine("Program Initialized.");
                }
                else
                    Log("unknown: " + line);
            }
        }
    }
}

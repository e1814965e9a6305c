using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;

namespace QuasaTo.Tests
{
    /// <summary>
    /// The controller stand-in (stubs/Controller, built beside the tests) serving a program on a
    /// free loopback port; its log (standard error) is kept, and lines go to its standard input.
    /// </summary>
    sealed class StandIn : IDisposable
    {
        private readonly Process process;
        private readonly List<string> log = new List<string>();
        public readonly int Port;

        /// <summary>Copies the sample program to a new folder under the name given, its .smw older than its .sig.</summary>
        public static string CopySample(string name = "sample")
        {
            string data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "data");
            string dir = Path.Combine(Path.GetTempPath(), "quasato-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            foreach (string ext in new[] { ".smw", ".sig", ".ctm" })
                File.Copy(Path.Combine(data, "sample" + ext), Path.Combine(dir, name + ext));
            string smw = Path.Combine(dir, name + ".smw");
            File.SetLastWriteTime(smw, DateTime.Now.AddMinutes(-1));
            File.SetLastWriteTime(Path.ChangeExtension(smw, ".sig"), DateTime.Now);
            return smw;
        }

        public StandIn(string smw, int port = 0)
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Controller.exe");
            process = Process.Start(new ProcessStartInfo("mono", $"\"{exe}\" \"{smw}\" {port}")
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardError = true
            });
            process.ErrorDataReceived += (s, e) => { if (e.Data != null) lock (log) log.Add(e.Data); };
            process.BeginErrorReadLine();
            string line = WaitLog("listening on 127.0.0.1:");
            Port = int.Parse(line.Substring(line.LastIndexOf(':') + 1));
        }

        /// <summary>The first log line containing the text, waiting for it; null when none comes.</summary>
        public string WaitLog(string text, int timeoutMs = 15000)
        {
            for (DateTime end = DateTime.Now.AddMilliseconds(timeoutMs); ; Thread.Sleep(50))
            {
                lock (log)
                {
                    string line = log.FirstOrDefault(l => l.Contains(text));
                    if (line != null || DateTime.Now > end)
                        return line;
                }
            }
        }

        public void Send(string line)
        {
            process.StandardInput.WriteLine(line);
            process.StandardInput.Flush();
        }

        public void Dispose()
        {
            try { process.Kill(); }
            catch (InvalidOperationException) { }
            process.Dispose();
        }
    }
}

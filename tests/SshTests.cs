using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using Renci.SshNet;
using Xunit;

namespace QuasaTo.Tests
{
    /// <summary>A test that needs the OpenSSH server; skipped, saying why, where stubs/sshd.sh cannot install it.</summary>
    sealed class SshFactAttribute : FactAttribute
    {
        public SshFactAttribute()
        {
            if (!File.Exists("/usr/sbin/sshd") && Environment.UserName != "root")
                Skip = "openssh-server is missing and stubs/sshd.sh can only install it as root";
        }
    }

    /// <summary>
    /// Connecting over SSH to Debian's OpenSSH server on a free loopback port, started by
    /// stubs/sshd.sh, whose session runs the controller stand-in for a copy of the sample program.
    /// </summary>
    public class SshTests : IDisposable
    {
        private readonly string smw;
        private readonly int port;

        public SshTests()
        {
            smw = StandIn.CopySample();
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Sshd($"start \"{smw}\" {port}");
        }

        public void Dispose() => Sshd($"stop {port}");

        private static readonly string Root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../.."));

        private static void Sshd(string args)
        {
            using (Process p = Process.Start(new ProcessStartInfo("sh", $"\"{Root}/stubs/sshd.sh\" {args}") { UseShellExecute = false }))
            {
                p.WaitForExit();
                Assert.True(p.ExitCode == 0, "stubs/sshd.sh " + args + " failed");
            }
        }

        /// <summary>Starts the program, opens the sample, sets Port Settings to SSH with the password and clicks Connect.</summary>
        private MainForm Connect(string password)
        {
            App.ResetSettings();
            MainForm form = App.Start();
            ConnectTests.Open(form, smw);
            ConnectTests.PortSettings(form, "SSH", "127.0.0.1", port.ToString(), userName: "quasato", password: password);
            Ui.Post(() => Priv.Click(form, "menuConnect"));
            return form;
        }

        [SshFact]
        public void SshConnectFillsTheStatusWindowAndASignalHighComesBack()
        {
            // Saved with no exclusion, so a value line is the last the controller sends at connect.
            string ctm = Path.ChangeExtension(smw, ".ctm");
            File.WriteAllLines(ctm, File.ReadAllLines(ctm).Where(l => l.StartsWith(":")));
            MainForm form = Connect("controller");
            Assert.True(Ui.WaitFor(() => ConnectTests.Connected(form) == "Connected", 30000));
            Assert.IsType<ShellStream>(form.commrdr.BaseStream);
            Assert.True(Ui.WaitFor(() => form.setStatus.Values.All(s => s.value != null)));
            // The link is still read after more than a read's five-second timeout with no data.
            System.Threading.Thread.Sleep(8000);

            Ui.Run(() =>
            {
                Priv.Get<ListView>(form, "lvStatus").SelectedIndices.Add(form.setStatus.IndexOfKey("Light_On"));
                Priv.Click(form, "tsbStatusSignalHigh");
            });
            Assert.True(Ui.WaitFor(() => (bool)form.setStatus["Light_On"].value &&
                form.listTrace.Any(t => t.signal?.name == "Light_On" && (bool)t.value)));

            Ui.Post(() => Priv.Click(form, "menuConnect"));
            Assert.True(Ui.WaitFor(() => ConnectTests.Connected(form) == "Disconnected", 20000));
            // The SSH client's connection is closed too.
            Assert.True(Ui.WaitFor(() => !System.Net.NetworkInformation.IPGlobalProperties.GetIPGlobalProperties()
                .GetActiveTcpConnections().Any(c => c.RemoteEndPoint.Port == port && c.State == System.Net.NetworkInformation.TcpState.Established)));
            Assert.Empty(Ui.TakeMessages());
            App.Close(form);
        }

        [SshFact]
        public void AWrongPasswordGivesUnableToConnect()
        {
            MainForm form = Connect("wrong");
            Assert.True(Ui.WaitFor(() => Ui.Messages.Count != 0, 30000));
            Assert.Equal(new[] { "Unable to connect: Permission denied (password)." }, Ui.TakeMessages());
            Assert.False(Ui.Run(() => form.bCommOpen));
            App.Close(form);
        }
    }
}

/*
 * Tests connecting the main window to a controller. Static helpers open a program through the
 * private DoOpen, fill in and confirm the Port Settings dialog, read the status bar's connection
 * label and wait out a slow close; other test classes reuse them. Each test resets the settings,
 * starts a new window, opens a sample, sets the port, posts a click on menuConnect and then polls
 * for status text or captured message boxes. The cases are a TCP connect that watches signals, a
 * cancelled connect, a refused connect, the question asked when the controller's program differs,
 * Auto falling back to TCP, and ports that cannot be opened.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using Xunit;

namespace QuasaTo.Tests
{
    public class ConnectTests
    {
        /// <summary>Opens the program as File > Open does.</summary>
        internal static void Open(MainForm form, string smw) => Ui.Run(() => Priv.Call(form, "DoOpen", smw));

        /// <summary>Edit > Port Settings, filled in and confirmed with OK.</summary>
        internal static void PortSettings(MainForm form, string method, string ip, string port, string comPort = "", string userName = "", string password = "")
        {
            // The dialog's answer is registered before the menu click below, because the dialog
            // opens during that click.
            Ui.Answer(f =>
            {
                Priv.Get<TextBox>(f, "txtUserName").Text = userName;
                Priv.Get<TextBox>(f, "txtPassword").Text = password;
                Priv.Get<ComboBox>(f, "cbMethod").SelectedItem = method;
                Priv.Get<TextBox>(f, "txtIP").Text = ip;
                Priv.Get<TextBox>(f, "txtPort").Text = port;
                Priv.Get<TextBox>(f, "txtComPort").Text = comPort;
                Priv.Get<Button>(f, "btnOK").PerformClick();
                return true;
            });
            Ui.Run(() => Priv.Click(form, "menuPort"));
        }

        /// <summary>Closes a window that may be connected: the link's close takes longer than App.Close waits.</summary>
        internal static void Close(MainForm form)
        {
            // App.Close already waits up to 100 × 50 ms = 5 s for disposal; this loop allows up to
            // 600 × 50 ms = 30 s more.
            App.Close(form);
            for (int i = 0; i < 600 && !form.IsDisposed; i++)
                System.Threading.Thread.Sleep(50);
        }

        /// <summary>The status bar's connection text (read on the UI thread).</summary>
        internal static string Connected(MainForm form) => Priv.Get<ToolStripStatusLabel>(form, "ssConnected").Text;

        [Fact]
        public void TcpConnectWatchesTheStatusSignalsAndFillsTheStatusWindow()
        {
            App.ResetSettings();
            string smw = StandIn.CopySample();
            using (var controller = new StandIn(smw))
            {
                MainForm form = App.Start();
                Open(form, smw);
                // Opening the program must not raise any message box.
                Assert.Empty(Ui.TakeMessages());
                PortSettings(form, "TCP/IP", "127.0.0.1", controller.Port.ToString());
                // Once a program and a port are set, Connect is enabled and the title shows the
                // address and port.
                Assert.True(Ui.Run(() => Priv.Get<ToolStripMenuItem>(form, "menuConnect").Enabled));
                Assert.EndsWith($"(127.0.0.1:{controller.Port})", Ui.Run(() => form.Text));

                Ui.Post(() => Priv.Click(form, "menuConnect"));
                Assert.True(Ui.WaitFor(() => Connected(form) == "Connected"));
                // After connecting, the program asks the controller to watch all signals and then
                // each signal checked in the status window.
                Assert.NotNull(controller.WaitLog("recv: dbgsignal all on"));
                Assert.NotNull(controller.WaitLog("recv: dbgsignal 1 on"));   // Light_On
                Assert.NotNull(controller.WaitLog("recv: dbgsignal 5 on"));   // Panel_Press
                controller.Send("setsig 1 1");
                // The wait lasts until every status entry has a value and Light_On reads true,
                // after the controller sets signal 1 to 1.
                Assert.True(Ui.WaitFor(() => form.setStatus.Values.All(s => s.value != null) && (bool)form.setStatus["Light_On"].value));

                // A second click on the same menu item disconnects, and the close is given up to
                // 20 s.
                Ui.Post(() => Priv.Click(form, "menuConnect"));
                Assert.True(Ui.WaitFor(() => Connected(form) == "Disconnected", 20000));
                Assert.Equal("Connect", Ui.Run(() => Priv.Get<ToolStripMenuItem>(form, "menuConnect").Text));
                Ui.Post(() => Priv.Click(form, "menuConnect"));
                Assert.True(Ui.WaitFor(() => Connected(form) == "Connected"));
                // Connect, disconnect and reconnect together must raise no message box.
                Assert.Empty(Ui.TakeMessages());
                Close(form);
            }
        }
    
        /// <summary>The connect failed: the menus and status bar are back to disconnected.</summary>
        private static void AssertDisconnected(MainForm form)
        {
            // The message box comes while the connect is still under way.
            Ui.WaitFor(() => Priv.Get<ToolStripMenuItem>(form, "menuConnect").Enabled);
            Ui.Run(() => {
            // The "&" mnemonic marker is stripped before the menu text is compared.
            Assert.Equal("Connect", Priv.Get<ToolStripMenuItem>(form, "menuConnect").Text.Replace("&", ""));
            Assert.True(Priv.Get<ToolStripMenuItem>(form, "menuConnect").Enabled);
            Assert.False(Priv.Get<ToolStripButton>(form, "tsbDisconnect").Enabled);
            Assert.Equal("Disconnected", Connected(form));
            });
        }

        [Fact]
        public void CancelAbortsAConnectAndWhereNothingListensTheProgramSaysItCannotConnect()
        {
            App.ResetSettings();
            MainForm form = App.Start();
            Open(form, StandIn.CopySample());
            int port;
            // A listener whose one-place queue is taken: the next connect waits until cancelled.
            using (var listener = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp))
            using (var first = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp))
            {
                // Port 0 lets the system pick a free port, which is read back afterwards.
                listener.Bind(new IPEndPoint(IPAddress.Loopback, 0));
                listener.Listen(0);
                port = ((IPEndPoint)listener.LocalEndPoint).Port;
                first.Connect(IPAddress.Loopback, port);
                PortSettings(form, "TCP/IP", "127.0.0.1", port.ToString());
                Ui.Post(() => Priv.Click(form, "menuConnect"));
                // The Connecting dialog must be visible before its only button is clicked to
                // cancel.
                Assert.True(Ui.WaitFor(() => Application.OpenForms.OfType<Connecting>().Any(f => f.Visible)));
                Ui.Run(() => Application.OpenForms.OfType<Connecting>().First().Controls.OfType<Button>().Single().PerformClick());
                Assert.True(Ui.WaitFor(() => Priv.Get<ToolStripStatusLabel>(form, "ssMainInfo").Text == "Connection aborted by user"));
                AssertDisconnected(form);
            }

            // The listener is closed by now, so connecting to the same port is refused and a
            // single "Unable to connect: " message is expected.
            Ui.Post(() => Priv.Click(form, "menuConnect"));
            Assert.True(Ui.WaitFor(() => Ui.Messages.Count != 0));
            Assert.StartsWith("Unable to connect: ", Ui.TakeMessages().Single());
            AssertDisconnected(form);
            App.Close(form);
        }

        [Theory]
        [InlineData(true, "The program in the control system is different then the file on the disk. Continue?", DialogResult.No)]
        [InlineData(false, "The program in the control system has a different compile date/time then the one on the disk. Continue?", DialogResult.No)]
        [InlineData(false, "The program in the control system has a different compile date/time then the one on the disk. Continue?", DialogResult.Yes)]
        public void AnotherProgramOrAnOlderCompileAsksWhetherToGoOn(bool otherProgram, string question, DialogResult answer)
        {
            App.ResetSettings();
            string smw = StandIn.CopySample();
            // For otherProgram the controller runs a different sample; otherwise it runs the same
            // one, and the .sig is made newer.
            using (var controller = new StandIn(otherProgram ? StandIn.CopySample("other") : smw))
            {
                // A .sig written after the controller's compile time.
                if (!otherProgram)
                    File.SetLastWriteTime(Path.ChangeExtension(smw, ".sig"), DateTime.Now.AddMinutes(10));
                MainForm form = App.Start();
                Open(form, smw);
                PortSettings(form, "TCP/IP", "127.0.0.1", controller.Port.ToString());
                // This sets the reply to the question box, which appears only after the click.
                Ui.Answer(answer);
                Ui.Post(() => Priv.Click(form, "menuConnect"));
                Assert.True(Ui.WaitFor(() => Ui.Messages.Count != 0, 30000));
                Assert.Equal(question, Ui.TakeMessages().Single());
                if (answer == DialogResult.Yes)
                {
                    // The connect goes on as when the program matches: values come, and Disconnect works.
                    Assert.True(Ui.WaitFor(() => Connected(form) == "Connected"));
                    Assert.NotNull(controller.WaitLog("recv: dbgsignal 1 on"));
                    controller.Send("setsig 1 1");
                    Assert.True(Ui.WaitFor(() => Equals(form.setStatus["Light_On"].value, true)));
                    Ui.Post(() => Priv.Click(form, "menuConnect"));
                }
                // Both answers end at "Connection closed": No ends the connect, and Yes ends with
                // the disconnect clicked above.
                Assert.True(Ui.WaitFor(() => Priv.Get<ToolStripStatusLabel>(form, "ssMainInfo").Text == "Connection closed", 20000));
                AssertDisconnected(form);
                // A WaitLog timeout of 0 only looks at what is already logged; "progcomments:10"
                // must appear when the programs differ and must not appear otherwise.
                Assert.Equal(otherProgram, controller.WaitLog("recv: progcomments:10", 0) != null);
                App.Close(form);
            }
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void AutoFallsBackToTcpWhenTheSshAttemptFails(bool defaultPort)
        {
            App.ResetSettings();
            string smw = StandIn.CopySample();
            // With defaultPort the controller listens on the fixed port 41795, which is the port
            // the fallback from 22 must reach.
            using (var controller = new StandIn(smw, defaultPort ? 41795 : 0))
            {
                MainForm form = App.Start();
                Open(form, smw);
                // The fallback keeps the port: the stand-in's, where no SSH server answers. SSH's
                // default port falls back to the console's.
                PortSettings(form, "Auto", "127.0.0.1", defaultPort ? "22" : controller.Port.ToString(), userName: "quasato");
                Ui.Post(() => Priv.Click(form, "menuConnect"));
                Assert.True(Ui.WaitFor(() => Connected(form) == "Connected", 60000));
                // With the default port the status text gives only the address; otherwise it gives
                // the address and port.
                Assert.Equal(defaultPort ? "Connected to tcpip:127.0.0.1" : $"Connected to tcpip:127.0.0.1:{controller.Port}",
                    Ui.Run(() => Priv.Get<ToolStripStatusLabel>(form, "ssMainInfo").Text));
                // Only when the SSH attempt goes to the controller's own port does the controller
                // log an "SSH-2.0-" banner, within 15 s.
                Assert.Equal(!defaultPort, controller.WaitLog("recv: SSH-2.0-", defaultPort ? 0 : 15000) != null);
                Ui.Post(() => Priv.Click(form, "menuConnect"));
                Assert.True(Ui.WaitFor(() => Connected(form) == "Disconnected", 20000));
                // The SSH attempt's connection and then the link's are closed.
                Assert.True(Ui.WaitFor(() => StatusTraceTests.Count(controller, "disconnected") == (defaultPort ? 1 : 2)));
                Close(form);
            }
        }

        /// <summary>
        /// Serial on COM97 shows the default 9600, 8N, None in the caption; SSH is given no user
        /// name.
        /// </summary>
        [Theory]
        [InlineData("Serial", "", "", "97", "(COM97: 9600, 8N, None)")]
        [InlineData("SSH", "127.0.0.1", "22", "", "(127.0.0.1)")]   // no user name
        public void APortThatCannotBeOpenedGivesTheProgramsMessage(string method, string ip, string port, string comPort, string caption)
        {
            App.ResetSettings();
            MainForm form = App.Start();
            Open(form, StandIn.CopySample());
            PortSettings(form, method, ip, port, comPort);
            // The caption reflects the settings before any connect is tried.
            Assert.Contains(caption, Ui.Run(() => form.Text));
            Ui.Post(() => Priv.Click(form, "menuConnect"));
            Assert.True(Ui.WaitFor(() => Ui.Messages.Count != 0));
            Assert.StartsWith("Unable to connect: ", Ui.TakeMessages().Single());
            AssertDisconnected(form);
            App.Close(form);
        }
    }
}

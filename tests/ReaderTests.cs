using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace QuasaTo.Tests
{
    /// <summary>
    /// The console reader (doCommRead) and the value rules of the Status Window. The test plays the
    /// controller at the far end of a loopback socket whose near end the program holds as a connect
    /// leaves it, with the link started by RestartConnection as after a connect.
    /// </summary>
    public class ReaderTests
    {
        private static readonly Encoding Cp1252 = Encoding.GetEncoding(1252);

        internal static void Set(object o, string name, object value) =>
            typeof(MainForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(o, value);

        /// <summary>Everything the program has sent so far (read on a background thread).</summary>
        private static readonly StringBuilder sent = new StringBuilder();

        private static bool Sent(string text)
        {
            lock (sent)
                return sent.ToString().Contains(text);
        }

        [Fact]
        public void ReaderSortsConsoleOutputTraceTextAndSignalReports()
        {
            App.ResetSettings();
            MainForm form = App.Start();
            Ui.Run(() => Priv.Call(form, "DoOpen", StandIn.CopySample()));
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var near = new TcpClient();
            near.Connect(IPAddress.Loopback, ((IPEndPoint)listener.LocalEndpoint).Port);
            TcpClient far = listener.AcceptTcpClient();
            listener.Stop();
            try
            {
                new Thread(() =>
                {
                    var rd = new StreamReader(far.GetStream(), Cp1252);
                    int c;
                    while ((c = rd.Read()) != -1)
                        lock (sent)
                            sent.Append((char)c);
                }) { IsBackground = true }.Start();
                Ui.Run(() =>
                {
                    Set(form, "commstream", near.GetStream());
                    form.commrdr = new LoggingStreamReader(near.GetStream(), Cp1252);
                    form.commwr = new LoggingStreamWriter(near.GetStream()) { NewLine = "\r" };
                    form.bCommOpen = true;
                    form.RestartConnection();
                });
                var controller = new StreamWriter(far.GetStream(), Cp1252) { AutoFlush = true, NewLine = "\r\n" };
                Assert.True(Ui.WaitFor(() => Sent("dbgsignal 1 on\rdbgsignal 1 sync")));

                // Console output before a telltale; trace text after either telltale.
                controller.WriteLine("Console line\u00fa\u00e0\u0001Traced text\u00fb");
                controller.WriteLine("\u00fa\u00e0Prompt text\u00fb");
                // A report for program 3 is dropped, one for an unknown index is ignored at the controller.
                controller.WriteLine("\u0001");
                controller.WriteLine("5:3=1");
                controller.WriteLine("\u0001");
                controller.WriteLine("63=1");
                // A serial value, in hex groups.
                controller.WriteLine("\u0001");
                controller.WriteLine("3=[41[0D");
                var trace = form.listTrace;
                Assert.True(Ui.WaitFor(() => trace.Count == 3));
                Assert.Equal(new[] { "Traced text", "Prompt text" }, trace.Take(2).Select(t => t.traceLine));
                Assert.Equal("Room_Name", trace[2].signal.name);
                Assert.Equal(new byte[] { 0x41, 0x0D }, trace[2].value);
                Assert.Equal("Console line", Ui.Run(() =>
                    Priv.Get<ListView>(form, "lvData").Items[0].Text));
                // The ignore goes out with the next flush of the link.
                Ui.Run(() => Priv.Click(form, "menuTraceStatusWindow"));
                Assert.True(Ui.WaitFor(() => Sent("dbgsignal 99 ignore on\rdbgsignal all off\r")));
            }
            finally
            {
                App.Close(form);
                far.Close();
            }
        }

        private const string Hex = "Invalid hex value.  Value must be between 0 and FFFF.";
        private const string Percent = "Invalid percent value.  Value must be between 0 and 100.";
        private const string Decimal = "Invalid decimal value.  Value must be between 0 and 65535.";

        /// <summary>The Set Analog dialog and the toolbar value box take and refuse the same values.</summary>
        [Theory]
        [InlineData("0x1f", 31, null)]
        [InlineData("0x10000", 0, Hex)]
        [InlineData("50%", 32767, null)]
        [InlineData("101%", 0, Percent)]
        [InlineData(" 65535 ", 65535, null)]
        [InlineData("-1", 0, Decimal)]
        public void AnalogValueRules(string text, int value, string error)
        {
            App.ResetSettings();
            MainForm form = App.Start();
            try
            {
                Ui.Run(() =>
                {
                    using var dlg = new ModifyAnalogSignal();
                    dlg.txtValue.Text = text;
                    Priv.Call(dlg, "btnOK_Click", null, EventArgs.Empty);
                    Assert.Equal(error ?? "", dlg.lblError.Text);
                    Assert.Equal(error == null ? DialogResult.OK : DialogResult.None, dlg.DialogResult);

                    Set(form, "selectedSigType", 1);
                    var box = Priv.Get<ToolStripTextBox>(form, "tstxtStatusValue");
                    box.Text = text;
                    var e = new CancelEventArgs();
                    Priv.Call(form, "tstxtValue_Validating", box, e);
                    var label = Priv.Get<ToolStripLabel>(form, "tslblStatusError");
                    Assert.Equal(error != null, e.Cancel);
                    Assert.Equal(error != null, label.Available);
                    Assert.Equal(error, error == null ? null : label.ToolTipText);
                    if (error == null)
                        Assert.Equal(new[] { value, value }, new int[] { dlg.value, Priv.Get<ushort>(form, "value") });
                });
            }
            finally
            {
                // A bad value in the box keeps the window from closing until it is cleared.
                Ui.Run(() => Priv.Get<ToolStripTextBox>(form, "tstxtStatusValue").Text = "");
                App.Close(form);
            }
        }
    }
}

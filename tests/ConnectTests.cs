using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace QuasaTo.Tests
{
    public class ConnectTests
    {
        /// <summary>Opens the program as File > Open does.</summary>
        internal static void Open(MainForm form, string smw) => Ui.Run(() => Priv.Call(form, "DoOpen", smw));

        /// <summary>Edit > Port Settings, filled in and confirmed with OK.</summary>
        internal static void PortSettings(MainForm form, string method, string ip, string port, string comPort = "")
        {
            Ui.Answer(f =>
            {
                Priv.Get<ComboBox>(f, "cbMethod").SelectedItem = method;
                Priv.Get<TextBox>(f, "txtIP").Text = ip;
                Priv.Get<TextBox>(f, "txtPort").Text = port;
                Priv.Get<TextBox>(f, "txtComPort").Text = comPort;
                Priv.Get<Button>(f, "btnOK").PerformClick();
                return true;
            });
            Ui.Run(() => Priv.Click(form, "menuPort"));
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
                Assert.Empty(Ui.TakeMessages());
                PortSettings(form, "TCP/IP", "127.0.0.1", controller.Port.ToString());
                Assert.True(Ui.Run(() => Priv.Get<ToolStripMenuItem>(form, "menuConnect").Enabled));
                Assert.EndsWith($"(127.0.0.1:{controller.Port})", Ui.Run(() => form.Text));

                Ui.Post(() => Priv.Click(form, "menuConnect"));
                Assert.True(Ui.WaitFor(() => Connected(form) == "Connected"));
                Assert.NotNull(controller.WaitLog("recv: dbgsignal all on"));
                Assert.NotNull(controller.WaitLog("recv: dbgsignal 1 on"));   // Light_On
                Assert.NotNull(controller.WaitLog("recv: dbgsignal 5 on"));   // Panel_Press
                controller.Send("setsig 1 1");
                Assert.True(Ui.WaitFor(() => form.setStatus.Values.All(s => s.value != null) && (bool)form.setStatus["Light_On"].value));

                Ui.Post(() => Priv.Click(form, "menuConnect"));
                Assert.True(Ui.WaitFor(() => Connected(form) == "Disconnected", 20000));
                Assert.Equal("Connect", Ui.Run(() => Priv.Get<ToolStripMenuItem>(form, "menuConnect").Text));
                Ui.Post(() => Priv.Click(form, "menuConnect"));
                Assert.True(Ui.WaitFor(() => Connected(form) == "Connected"));
                Assert.Empty(Ui.TakeMessages());
                App.Close(form);
            }
        }
    }
}

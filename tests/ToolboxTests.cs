using Microsoft.Win32;
using System.Windows.Forms;
using Xunit;

namespace QuasaTo.Tests
{
    public class ToolboxTests
    {
        [Fact]
        public void ToolboxDisablesTheWindowUntilItExitsAndNeedsTheInstallPath()
        {
            App.ResetSettings();
            // The key name begins with its hive, so the next statement cuts it at the first
            // backslash to open it, plus its first subkey, writable.
            MainForm form = App.Start();
            // The toolbox host's key, as tsbToolbox_Click opens it.
            RegistryKey host = Registry.LocalMachine.OpenSubKey(
                form.regkeyCrestron.Name.Substring(form.regkeyCrestron.Name.IndexOf('\\') + 1) + "\\" + form.regkeyCrestron.GetSubKeyNames()[0], true);
            string path = (string)host.GetValue("Install Path");
            host.DeleteValue("Install Path");
            // The value comes back even if an assertion fails, so the later launch finds it.
            try
            {
                // Without an install path nothing starts and the window stays enabled.
                Ui.Run(() => Priv.Click(form, "menuToolbox"));
                Assert.True(Ui.Run(() => form.Enabled));
            }
            finally
            {
                host.SetValue("Install Path", path);
            }

            Ui.Run(() => Priv.Click(form, "tsbToolbox"));
            Assert.False(Ui.Run(() => form.Enabled));
            // Enabled again once the tool exits.
            Assert.True(Ui.WaitFor(() => form.Enabled));
            App.Close(form);
        }

        [Fact]
        public void ToolboxClosesTheLinkAndOpensItAgainAfterItExits()
        {
            App.ResetSettings();
            string smw = StandIn.CopySample();
            using (var controller = new StandIn(smw))
            {
                MainForm form = App.Start();
                ConnectTests.Open(form, smw);
                ConnectTests.PortSettings(form, "TCP/IP", "127.0.0.1", controller.Port.ToString());
                // Posted, not run, so a dialog opened by connecting cannot block the test.
                Ui.Post(() => Priv.Click(form, "menuConnect"));
                Assert.True(Ui.WaitFor(() => ConnectTests.Connected(form) == "Connected"));

                Ui.Run(() => Priv.Click(form, "menuToolbox"));
                Assert.Equal((false, false), Ui.Run(() => (form.Enabled, form.bCommOpen)));
                Assert.NotNull(controller.WaitLog("disconnected"));
                // Connected again once the handshake has started the reader.
                Assert.True(Ui.WaitFor(() => form.Enabled && form.bCommOpen && Priv.Get<object>(form, "threadReader") != null));
                Assert.Empty(Ui.TakeMessages());
                App.Close(form);
            }
        }

        [Fact]
        public void AboutShowsTheNameAndVersion()
        {
            App.ResetSettings();
            MainForm form = App.Start();
            string text = null;
            // Queued before the click, since Ui.Run waits for the modal About dialog to close; the
            // timer reads the version label, then accepts.
            Ui.Answer(f =>
            {
                text = ((About)f).lblVersion.Text;
                f.AcceptButton.PerformClick();
                return true;
            });
            Ui.Run(() => Priv.Click(form, "menuAbout"));
            Assert.Equal("QuasaTo\nVersion " + Application.ProductVersion, text);
            App.Close(form);
        }
    }
}

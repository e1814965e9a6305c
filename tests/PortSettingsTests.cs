/*
 * Checks the Port Settings dialog and how communication settings are stored. An out-of-range port
 * is refused and Cancel leaves the settings type unknown. SSH settings set through the dialog show
 * in the caption and come back after a restart. The theory writes Method and IP values straight
 * into the current user's registry, then starts the program. It checks the parsed address and
 * port, and whether the IP value survived.
 */
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace QuasaTo.Tests
{
    public class PortSettingsTests
    {
        /// <summary>
        /// Registry path under HKEY_CURRENT_USER that the program reads its communication settings
        /// from at start.
        /// </summary>
        private const string CommKey = @"Software\Sample Tools Co\QuasaTo\1.0\Communications";

        [Fact]
        public void SettingsAreCheckedKeptAcrossStartsAndShownInTheCaption()
        {
            App.ResetSettings();
            MainForm form = App.Start();
            // OK with a port that is no number keeps the dialog open; Cancel then changes nothing.
            string error = null;
            bool stayedOpen = false;
            Ui.Answer(f =>
            {
                Priv.Get<ComboBox>(f, "cbMethod").SelectedItem = "TCP/IP";
                Priv.Get<TextBox>(f, "txtIP").Text = "127.0.0.1";
                // 70000 is above 65535, the largest TCP port, so OK must show an error starting
                // "Invalid port." and leave DialogResult at None.
                Priv.Get<TextBox>(f, "txtPort").Text = "70000";
                Priv.Get<Button>(f, "btnOK").PerformClick();
                error = Priv.Get<Label>(f, "lblError").Text;
                stayedOpen = f.DialogResult == DialogResult.None;
                // Cancel closes the dialog without applying anything, so the settings type must
                // still be unknown afterwards.
                f.DialogResult = DialogResult.Cancel;
                return true;
            });
            Ui.Run(() => Priv.Click(form, "menuPort"));
            Assert.True(stayedOpen);
            Assert.StartsWith("Invalid port.", error);
            Assert.Equal(MainForm.CommSettings.CommunicationsType.unknown, form.commSettings.type);

            ConnectTests.PortSettings(form, "SSH", "127.0.0.1", "2200", userName: "quasato");
            Assert.EndsWith("(127.0.0.1:2200)", Ui.Run(() => form.Text));
            App.Close(form);

            form = App.Start();
            MainForm.CommSettings settings = form.commSettings;
            Assert.Equal(MainForm.CommSettings.CommunicationsType.ssh, settings.type);
            Assert.Equal("127.0.0.1:2200 quasato", $"{settings.ip}:{settings.port} {settings.userName}");
            App.Close(form);
        }

        /// <summary>
        /// A valid ip:port is kept. A value with no colon gives a null IP and port 0. A port that
        /// is no number keeps the parsed IP but gives port 0. Both bad values are removed from the
        /// registry.
        /// </summary>
        [Theory]
        [InlineData("127.0.0.1:2200", "127.0.0.1", 2200, true)]
        [InlineData("not-an-address", null, 0, false)]
        [InlineData("127.0.0.1:x", "127.0.0.1", 0, false)]
        public void AStoredAddressIsReadAtStartAndABadOneDeleted(string value, string ip, int port, bool kept)
        {
            App.ResetSettings();
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(CommKey))
            {
                key.SetValue("Method", "tcpip");
                key.SetValue("IP", value);
            }
            MainForm form = App.Start();
            // ?.ToString() yields null when no address was parsed, which is what the null case
            // expects.
            Assert.Equal(ip, form.commSettings.ip?.ToString());
            Assert.Equal(port, form.commSettings.port);
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(CommKey))
                Assert.Equal(kept ? value : null, key.GetValue("IP"));
            App.Close(form);
        }
    }
}

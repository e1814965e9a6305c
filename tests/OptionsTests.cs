/*
 * Checks that ten option menu items keep their toggled state across a restart, and that Connect On
 * Open makes opening a program connect to a TCP controller. The first test flips each listed item
 * once and records the state each should have next time. It then closes the program, starts it
 * again and compares. The second test starts a StandIn process on a copy of the sample, points the
 * port settings at its port and opens the copy.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace QuasaTo.Tests
{
    public class OptionsTests
    {
        /// <summary>
        /// Menu item field names toggled in order by the first test; the recorded bool array
        /// follows this order.
        /// </summary>
        static readonly string[] Options =
        {
            "menuShowStringsAsHex", "menuShowAnalogsAsPercentage", "menuConnectOnOpen", "menuAutoReopen",
            "menuReportInvalidUserSIMPLFiles", "menuBookmarkClearStatus", "menuTraceTimeStamp",
            "menuShowAnalogs", "menuShowSerials", "menuModuleTrace",
        };

        static bool Checked(MainForm form, string name) => Priv.Get<ToolStripMenuItem>(form, name).Checked;

        [Fact]
        public void OptionsKeepTheirStateAcrossStarts()
        {
            App.ResetSettings();
            MainForm form = App.Start();
            bool[] set = Ui.Run(() =>
            {
                // Trace Status Window is clicked before the loop; after the restart it must read
                // checked while Trace All Signals reads unchecked.
                Priv.Click(form, "menuTraceStatusWindow");
                return Options.Select(name =>
                {
                    bool before = Checked(form, name);
                    Priv.Click(form, name);
                    Assert.NotEqual(before, Checked(form, name));
                    // !before is the state expected after the restart: an item that starts
                    // unchecked records true.
                    return !before;
                }).ToArray();
            });
            App.Close(form);

            form = App.Start();
            Ui.Run(() =>
            {
                Assert.Equal(set, Options.Select(name => Checked(form, name)).ToArray());
                Assert.False(Checked(form, "menuTraceAllSignals"));
                Assert.True(Checked(form, "menuTraceStatusWindow"));
            });
            App.Close(form);
        }

        [Fact]
        public void ConnectOnOpenConnectsWhenAProgramOpens()
        {
            App.ResetSettings();
            string smw = StandIn.CopySample();
            using (var controller = new StandIn(smw))
            {
                MainForm form = App.Start();
                ConnectTests.PortSettings(form, "TCP/IP", "127.0.0.1", controller.Port.ToString());
                // With the option on and the port settings already set, opening the copy through
                // DoOpen is the only step that can bring the state to Connected.
                Ui.Run(() => Priv.Click(form, "menuConnectOnOpen"));
                Ui.Post(() => Priv.Call(form, "DoOpen", smw));
                Assert.True(Ui.WaitFor(() => ConnectTests.Connected(form) == "Connected"));
                // No message box may have been shown during the open and connect.
                Assert.Empty(Ui.TakeMessages());
                App.Close(form);
            }
        }
    }
}

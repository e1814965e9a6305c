/*
 * Tests how the program reads an address book file. The first test writes a book next to a copied
 * sample, opens the File menu and clicks a TCP entry that points at a StandIn controller, which
 * must connect. The second test hands single entries straight to the private
 * SetCommFromAddressBook and compares the resulting comm settings, or null where the entry is
 * refused. Both reach private members through Priv and do all UI work on the UI thread through Ui.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace QuasaTo.Tests
{
    public class AddressBookTests
    {
        [Fact]
        public void FileMenuListsTheAddressBookAndATcpEntryConnects()
        {
            App.ResetSettings();
            string smw = StandIn.CopySample();
            using (var controller = new StandIn(smw))
            {
                string adr = Path.Combine(Path.GetDirectoryName(smw), "book.adr");
                // The book holds a comment line, a tcp entry at the controller's port, a valid
                // rs232 entry, a telnet entry and a [ComSpecs] section. Only "local" and "ports"
                // are expected in the menu, so the comment, the telnet entry and the other
                // section's entry must all be left out.
                File.WriteAllText(adr, $"[Entries]\r\n; comment\r\nlocal=tcp 127.0.0.1,{controller.Port}\r\nports=rs232 1,9600,n,8,1,n,n\r\nother=telnet 127.0.0.1\r\n" +
                                       "[ComSpecs]\r\nspec=tcp 127.0.0.1\r\n");
                MainForm form = App.Start();
                form.nameAddressBook = adr;
                ConnectTests.Open(form, smw);
                ToolStripItem[] entries = Ui.Run(() =>
                {
                    // The File menu's drop-down is opened as a user would do it, before the
                    // submenu's items are read.
                    Priv.Get<ToolStripMenuItem>(form, "menuFile").ShowDropDown();
                    return Priv.Get<ToolStripMenuItem>(form, "menuConnectToAddressBook").DropDown.Items.Cast<ToolStripItem>().ToArray();
                });
                Assert.Equal(new[] { "local", "ports" }, entries.Select(e => e.Text));
                // The click is posted and the connection state is then polled with WaitFor, so the
                // test thread keeps going while the connect is under way.
                Ui.Post(() => entries[0].PerformClick());
                Assert.True(Ui.WaitFor(() => ConnectTests.Connected(form) == "Connected"));
                // The window title ends with the entry's name followed by the address and port it
                // resolved to.
                Assert.EndsWith($"(local - 127.0.0.1:{controller.Port})", Ui.Run(() => form.Text));
                ConnectTests.Close(form);
            }
        }
    }

    /// <summary>The address book entries as SetCommFromAddressBook reads them, on one main window.</summary>
    public class AddressBookEntryTests : IClassFixture<AddressBookEntryTests.Started>
    {
        /// <summary>
        /// As an xUnit class fixture, it is created once for the whole class, so every theory row
        /// runs against the same main window, which is closed when the class is done.
        /// </summary>
        public sealed class Started : IDisposable
        {
            public readonly MainForm Form;

            public Started()
            {
                App.ResetSettings();
                Form = App.Start();
            }

            public void Dispose() => App.Close(Form);
        }

        private readonly MainForm form;

        public AddressBookEntryTests(Started started)
        {
            form = started.Form;
        }

        [Theory]
        [InlineData("tcp 127.0.0.1,1234", "tcpip 127.0.0.1:1234 / COM0,0,None,0,None,None")]
        [InlineData("ssh 127.0.0.1;username quasato,password controller", "ssh 127.0.0.1:22 quasato/controller COM0,0,None,0,None,None")]
        [InlineData("auto 127.0.0.1,2222;username u,password p", "auto 127.0.0.1:2222 u/p COM0,0,None,0,None,None")]
        [InlineData("rs232 3,19200,e,7,2,y,y", "serial :0 / COM3,19200,Even,7,Two,RequestToSendXOnXOff")]
        [InlineData("tcp 127.0.0.1.5", null)]
        [InlineData("ssh 127.0.0.1,22x", null)]
        [InlineData("rs232 1,9600,n,8,1,n", null)]
        [InlineData("rs232 1,9600,x,8,1,n,n", null)]
        [InlineData("rs232 1,9600,n,8,3,n,n", null)]
        [InlineData("rs232 1,9600,n,8,1,n,x", null)]
        [InlineData("telnet 127.0.0.1", null)]
        public void AnEntrySetsTheSettingsOrIsRefused(string entry, string expected)
        {
            // The entry goes in as a name/value pair, and the private method returns whether it
            // accepted the entry.
            bool ok = Ui.Run(() => (bool)Priv.Call(form, "SetCommFromAddressBook", new KeyValuePair<string, string>("entry", entry)));
            MainForm.CommSettings s = form.commSettings;
            // Accepted entries are formatted field by field and refused ones become null, so the
            // null rows only assert the refusal. For example, "rs232 3,19200,e,7,2,y,y" gives
            // COM3, 19200, Even, 7 data bits, Two stop bits and RequestToSendXOnXOff, while ssh
            // with no port gets 22.
            Assert.Equal(expected, ok ? $"{s.type} {s.ip}:{s.port} {s.userName}/{s.password} COM{s.comport},{s.baudrate},{s.parity},{s.databits},{s.stopbits},{s.handshake}" : null);
        }
    }
}

using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace QuasaTo.Tests
{
    /// <summary>
    /// The Status, Trace and Incoming Data windows, exclusions, bookmarks, reset and reboot, each from
    /// the program's start with the sample program connected over TCP to the controller stand-in.
    /// </summary>
    public class StatusTraceTests
    {
        private static MainForm Start(StandIn controller, string smw)
        {
            App.ResetSettings();
            MainForm form = App.Start();
            ConnectTests.Open(form, smw);
            ConnectTests.PortSettings(form, "TCP/IP", "127.0.0.1", controller.Port.ToString());
            Ui.Post(() => Priv.Click(form, "menuConnect"));
            Assert.True(Ui.WaitFor(() => ConnectTests.Connected(form) == "Connected"));
            Assert.NotNull(controller.WaitLog("recv: dbgsignal 5 on"));
            return form;
        }

        private static void Click(MainForm form, string item) => Ui.Run(() => Priv.Click(form, item));

        private static string[] Texts(object owner, string list)
        {
            var lv = Priv.Get<ListView>(owner, list);
            return Enumerable.Range(0, lv.VirtualListSize).Select(i => lv.Items[i].Text).ToArray();
        }

        private static string[] Rows(MainForm form, string list) => Ui.Run(() => Texts(form, list));

        /// <summary>Selects the rows of a list that show the names given (on the UI thread).</summary>
        private static void Select(object owner, string list, params string[] names)
        {
            var lv = Priv.Get<ListView>(owner, list);
            lv.SelectedIndices.Clear();
            for (int i = 0; i < lv.VirtualListSize; i++)
                if (names.Any(n => lv.Items[i].Text.StartsWith(n)))
                    lv.SelectedIndices.Add(i);
        }

        private static void SelectRows(MainForm form, string list, params string[] names) => Ui.Run(() => Select(form, list, names));

        /// <summary>A menu item that asks for a file, answered with a new file in a new folder; returns its path.</summary>
        private static string SaveAs(MainForm form, string dialog, string menu)
        {
            string path = Path.Combine(Path.GetDirectoryName(StandIn.CopySample()), "saved.txt");
            Ui.Run(() => Priv.Get<SaveFileDialog>(form, dialog).FileName = path);
            Ui.Answer(f => { ((Button)f.AcceptButton).PerformClick(); return true; });
            Click(form, menu);
            return path;
        }

        private static Func<Form, bool> Press(string button) => f => { Priv.Get<Button>(f, button).PerformClick(); return true; };

        [Fact]
        public void StatusWindowAddsShowsRemovesAndSavesSignals()
        {
            string smw = StandIn.CopySample();
            using (var controller = new StandIn(smw))
            {
                MainForm form = Start(controller, smw);
                try
                {
                    // Add Signals: add two, remove one, add all, remove all, add three back.
                    string steps = "";
                    Ui.Answer(f =>
                    {
                        Select(f, "lvSignal", "Light_Level", "Room_Name");
                        Press("btnAdd")(f);
                        Select(f, "lvStatus", "Panel_Press");
                        Press("btnRemove")(f);
                        steps += string.Join(",", Texts(f, "lvStatus")) + " " + Texts(form, "lvStatus").Length;
                        Press("btnAddAll")(f);
                        steps += " " + Texts(f, "lvSignal").Length + "/" + Texts(f, "lvStatus").Length;
                        Press("btnRemoveAll")(f);
                        steps += " " + Texts(f, "lvSignal").Length + "/" + Texts(f, "lvStatus").Length;
                        Select(f, "lvSignal", "Light_Level", "Light_On", "Room_Name");
                        Press("btnAdd")(f);
                        return Press("btnClose")(f);
                    });
                    Click(form, "menuStatusAddSignal");
                    Assert.Equal("Light_Level,Light_On,Room_Name 3 0/6 6/0", steps);
                    Assert.Equal(new[] { "Light_Level", "Light_On", "Room_Name" }, form.setStatus.Keys);
                    Assert.NotNull(controller.WaitLog("recv: dbgsignal 5 off"));
                    Assert.NotNull(controller.WaitLog("recv: dbgsignal 3 sync"));
                    controller.Send("setsig 1 1");
                    controller.Send("setsig 2 32768");
                    controller.Send("setsig 3 \"AB\\r\"");
                    Assert.True(Ui.WaitFor(() => Texts(form, "lvStatus").Contains("Room_Name = AB\\r")));
                    Assert.Equal(new[] { "Light_Level = 32768", "Light_On", "Room_Name = AB\\r" }, Rows(form, "lvStatus"));
                    Assert.True(Ui.WaitFor(() => Priv.Get<ToolStripProgressBar>(form, "ssSyncProgress").Value == 100
                        && Priv.Get<ListView>(form, "lvStatus").Cursor == Cursors.Default));
                    Assert.True(Ui.Run(() => Priv.Get<ListView>(form, "lvStatus").Items[1].ImageIndex == 1));

                    Click(form, "menuShowStringsAsHex");
                    Click(form, "menuShowAnalogsAsPercentage");
                    Assert.Equal(new[] { $"Light_Level = {32768 / 65535.0:p0}", "Light_On", "Room_Name = [41][42][0D]" }, Rows(form, "lvStatus"));

                    string saved = SaveAs(form, "sfStatus", "menuStatusSave");
                    Assert.Equal(new[] { $"(A) Light_Level = {32768 / 65535.0:p0}", "(H) Light_On", "(S) Room_Name = [41][42][0D]" }, File.ReadAllLines(saved));

                    SelectRows(form, "lvStatus", "Light_Level");
                    Click(form, "menuStatusRemoveSignal");
                    Assert.Equal(new[] { "Light_On", "Room_Name = [41][42][0D]" }, Rows(form, "lvStatus"));
                    Assert.NotNull(controller.WaitLog("recv: dbgsignal 2 off"));
                    Click(form, "menuStatusRemoveAllSignals");
                    Assert.Empty(Rows(form, "lvStatus"));
                    Assert.NotNull(controller.WaitLog("recv: dbgsignal 3 off"));
                }
                catch (Exception e) { Console.WriteLine("ORIG: " + e); throw; }
                finally
                {
                    App.Close(form);
                }
            }
        }
    }
}

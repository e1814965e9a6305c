/*
 * Each test goes through Job, which copies the sample, starts a StandIn process serving it and
 * starts the program with reset settings. Job then opens the copy, points TCP/IP port settings at
 * the StandIn's port and connects. The tests drive menu items and dialogs through private members
 * and send commands to the StandIn's standard input. They check both the list views and the lines
 * the StandIn logged as received. Dialog answers are registered with Ui.Answer before the click
 * that opens the dialog. In the sample, indexes 1 to 6 are Light_On, Light_Level, Room_Name,
 * Scene_Out, Panel_Press and a module signal.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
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
        /// <summary>Runs a job from the program's start, connected to a stand-in serving a copy of the sample.</summary>
        private static void Job(Action<StandIn, MainForm> job, string smw = null)
        {
            // A caller passes its own copy when it must reopen the same .ctm after Job ends, as
            // the bookmark test does.
            smw = smw ?? StandIn.CopySample();
            // The using block disposes the StandIn process even when the job throws; the finally
            // below closes the form first.
            using (var controller = new StandIn(smw))
            {
                MainForm form = Start(controller, smw);
                try
                {
                    job(controller, form);
                }
                finally
                {
                    App.Close(form);
                }
            }
        }

        private static MainForm Start(StandIn controller, string smw)
        {
            App.ResetSettings();
            MainForm form = App.Start();
            ConnectTests.Open(form, smw);
            ConnectTests.PortSettings(form, "TCP/IP", "127.0.0.1", controller.Port.ToString());
            Ui.Post(() => Priv.Click(form, "menuConnect"));
            Assert.True(Ui.WaitFor(() => ConnectTests.Connected(form) == "Connected"));
            // The StandIn receiving dbgsignal 5 on (Panel_Press) is the point at which the
            // connection is taken as settled.
            Assert.NotNull(controller.WaitLog("recv: dbgsignal 5 on"));
            return form;
        }

        private static void Click(MainForm form, string item) => Ui.Run(() => Priv.Click(form, item));

        private static string[] Texts(object owner, string list)
        {
            var lv = Priv.Get<ListView>(owner, list);
            // Rows are read by index up to VirtualListSize, the row count of a virtual list.
            return Enumerable.Range(0, lv.VirtualListSize).Select(i => lv.Items[i].Text).ToArray();
        }

        private static string[] Rows(MainForm form, string list) => Ui.Run(() => Texts(form, list));

        /// <summary>Selects the rows of a list that show the names given (on the UI thread).</summary>
        private static void Select(object owner, string list, params string[] names)
        {
            var lv = Priv.Get<ListView>(owner, list);
            lv.SelectedIndices.Clear();
            // Names match as prefixes, so "Light_Level" selects the row "Light_Level = 32768" but
            // not "Light_On".
            for (int i = 0; i < lv.VirtualListSize; i++)
                if (names.Any(n => lv.Items[i].Text.StartsWith(n)))
                    lv.SelectedIndices.Add(i);
        }

        private static void SelectRows(MainForm form, string list, params string[] names) => Ui.Run(() => Select(form, list, names));

        /// <summary>A menu item that asks for a file, answered with a new file in a new folder; returns its path.</summary>
        private static string SaveAs(MainForm form, string dialog, string menu)
        {
            // CopySample is used only for a fresh temporary folder, so saved.txt never exists
            // before the save.
            string path = Path.Combine(Path.GetDirectoryName(StandIn.CopySample()), "saved.txt");
            // FileName is preset on the save dialog, which is then accepted with its default
            // button.
            Ui.Run(() => Priv.Get<SaveFileDialog>(form, dialog).FileName = path);
            Ui.Answer(Accept);
            Click(form, menu);
            return path;
        }

        /// <summary>How many lines of the stand-in's log contain the text.</summary>
        internal static int Count(StandIn controller, string text)
        {
            // StandIn's private log list is read under the same lock its standard error handler
            // holds while adding lines.
            var log = Priv.Get<List<string>>(controller, "log");
            lock (log)
                return log.Count(l => l.Contains(text));
        }

        private static string Label(MainForm form, string name) => Ui.Run(() => Priv.Get<ToolStripStatusLabel>(form, name).Text);

        private static T Value<T>(MainForm form, string signal) => Ui.Run(() => (T)form.setStatus[signal].value);

        /// <summary>
        /// object.Equals compares type and value, so the stored value must be a boxed int to match
        /// 16383; null matches only null.
        /// </summary>
        private static bool Is(MainForm form, string signal, object value) => Equals(form.setStatus[signal].value, value);

        private static bool Accept(Form f)
        {
            ((Button)f.AcceptButton).PerformClick();
            return true;
        }

        /// <summary>Answers the bookmark name prompt.</summary>
        private static Func<Form, bool> Name(string name) => f =>
        {
            // Child controls are searched one level down as well, so a text box inside a panel is
            // found.
            Control[] all = f.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(c.Controls.Cast<Control>())).ToArray();
            all.OfType<TextBox>().First().Text = name;
            (f.AcceptButton as Button ?? all.OfType<Button>().First(b => b.Text == "OK")).PerformClick();
            return true;
        };

        /// <summary>Clicks a bookmark's entry in the Bookmarks menu or in its Replace or Delete menu.</summary>
        private static void Bookmark(MainForm form, string menu, string name) => Ui.Run(() =>
        {
            // The drop-down handler is called first so the bookmark entries are present; Last
            // picks the latest entry with that name.
            Priv.Call(form, "menuBookmarks_DropDownOpening", null, EventArgs.Empty);
            Priv.Get<ToolStripMenuItem>(form, menu).DropDownItems.Cast<ToolStripItem>().Last(i => i.Text == name).PerformClick();
        });

        /// <summary>Clicks a button once the answer has returned, for a button that asks for confirmation.</summary>
        private static Func<Form, bool> Post(string button) => f =>
        {
            // BeginInvoke defers the click until this answer callback has returned, so the
            // confirmation it raises can be answered by the next queued answer.
            f.BeginInvoke((Action)(() => Priv.Get<Button>(f, button).PerformClick()));
            return true;
        };

        private static Func<Form, bool> Press(string button) => f => { Priv.Get<Button>(f, button).PerformClick(); return true; };

        [Fact]
        public void StatusWindowAddsShowsRemovesAndSavesSignals()
        {
            Job((controller, form) =>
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
                // Light_On was kept and Panel_Press removed, so those two were listed at first.
                // The main window already had three rows before Close, so changes apply at once.
                // The sample has six signals, hence 0/6 and 6/0.
                Assert.Equal("Light_Level,Light_On,Room_Name 3 0/6 6/0", steps);
                Assert.Equal(new[] { "Light_Level", "Light_On", "Room_Name" }, form.setStatus.Keys);
                // Removing Panel_Press turns off its reports (index 5); adding Room_Name asks
                // index 3 for a sync.
                Assert.NotNull(controller.WaitLog("recv: dbgsignal 5 off"));
                Assert.NotNull(controller.WaitLog("recv: dbgsignal 3 sync"));
                // Indexes 1, 2 and 3 are Light_On, Light_Level and Room_Name; the serial's
                // carriage return is shown as the escape text \r.
                controller.Send("setsig 1 1");
                controller.Send("setsig 2 32768");
                controller.Send("setsig 3 \"AB\\r\"");
                Assert.True(Ui.WaitFor(() => Texts(form, "lvStatus").Contains("Room_Name = AB\\r")));
                Assert.Equal(new[] { "Light_Level = 32768", "Light_On", "Room_Name = AB\\r" }, Rows(form, "lvStatus"));
                Assert.True(Ui.WaitFor(() => Priv.Get<ToolStripProgressBar>(form, "ssSyncProgress").Value == 100
                    && Priv.Get<ListView>(form, "lvStatus").Cursor == Cursors.Default));
                // Row 1 is Light_On, which was set high, and must show image 1.
                Assert.True(Ui.Run(() => Priv.Get<ListView>(form, "lvStatus").Items[1].ImageIndex == 1));

                Click(form, "menuShowStringsAsHex");
                Click(form, "menuShowAnalogsAsPercentage");
                // 32768/65535 is just over one half, shown with p0. The serial becomes bracketed
                // hex bytes: A, B and CR are 41, 42 and 0D.
                Assert.Equal(new[] { $"Light_Level = {32768 / 65535.0:p0}", "Light_On", "Room_Name = [41][42][0D]" }, Rows(form, "lvStatus"));

                string saved = SaveAs(form, "sfStatus", "menuStatusSave");
                // Saved rows carry a type letter: A for analog, H for the high digital Light_On, S
                // for serial.
                Assert.Equal(new[] { $"(A) Light_Level = {32768 / 65535.0:p0}", "(H) Light_On", "(S) Room_Name = [41][42][0D]" }, File.ReadAllLines(saved));

                SelectRows(form, "lvStatus", "Light_Level");
                Click(form, "menuStatusRemoveSignal");
                Assert.Equal(new[] { "Light_On", "Room_Name = [41][42][0D]" }, Rows(form, "lvStatus"));
                // Each removal turns reporting off for that signal's index at the StandIn.
                Assert.NotNull(controller.WaitLog("recv: dbgsignal 2 off"));
                Click(form, "menuStatusRemoveAllSignals");
                Assert.Empty(Rows(form, "lvStatus"));
                Assert.NotNull(controller.WaitLog("recv: dbgsignal 3 off"));
            });
        }

        [Fact]
        public void SignalsAreSetFromTheStatusWindowAndComeBack()
        {
            Job((controller, form) =>
            {
                // Press always returns true, so && always goes on to Close after Add All.
                Ui.Answer(f => Press("btnAddAll")(f) && Press("btnClose")(f));
                Click(form, "menuStatusAddSignal");
                SelectRows(form, "lvStatus", "Light_On");
                Click(form, "menuSignalHigh");
                Assert.True(Ui.WaitFor(() => Is(form, "Light_On", true)));
                Click(form, "menuSignalLow");
                Assert.True(Ui.WaitFor(() => Is(form, "Light_On", false)));
                Click(form, "menuPulseHigh");
                Click(form, "menuPulseLow");
                Assert.True(Ui.WaitFor(() => Is(form, "Light_On", true)));
                Assert.NotNull(controller.WaitLog("recv: setsig 1 p01"));
                // After a pulse high and a pulse low Light_On must end high. The two pulses reach
                // the StandIn as setsig 1 p01 and setsig 1 i01.
                Assert.NotNull(controller.WaitLog("recv: setsig 1 i01"));

                // The toolbar box: Return, then the focus leaves the box (a bad value last: it
                // shows the error label and keeps the focus).
                Action<string, string> box = (signal, text) =>
                {
                    SelectRows(form, "lvStatus", signal);
                    Ui.Run(() =>
                    {
                        var tstxt = Priv.Get<ToolStripTextBox>(form, "tstxtStatusValue");
                        Assert.Equal(100, tstxt.TextBox.Width);   // as designed, where it can be typed in
                        tstxt.Text = text;
                        // Return, then Validating, then Validated mirror a key press followed by
                        // focus leaving; Validated is skipped when validation cancels.
                        Priv.Call(form, "tstxtValue_KeyUp", tstxt, new KeyEventArgs(Keys.Return));
                        var e = new System.ComponentModel.CancelEventArgs();
                        Priv.Call(form, "tstxtValue_Validating", tstxt, e);
                        if (!e.Cancel)
                            Priv.Call(form, "tstxtValue_Validated", tstxt, EventArgs.Empty);
                    });
                };
                // 25% of 65535 is 16383.75, stored as 16383.
                box("Light_Level", "25%");
                Assert.True(Ui.WaitFor(() => Is(form, "Light_Level", 16383)));
                box("Room_Name", "Yo");
                Assert.True(Ui.WaitFor(() => Texts(form, "lvStatus").Contains("Room_Name = Yo")));
                Ui.Answer(f => { ((ModifySerialSignal)f).txtValue.Text = "Hi"; return Accept(f); });
                Click(form, "menuSetSerial");
                Assert.True(Ui.WaitFor(() => Texts(form, "lvStatus").Contains("Room_Name = Hi")));
                // 70000 is above 65535, so validation cancels and the error label shows.
                box("Light_Level", "70000");
                Assert.True(Ui.Run(() => Priv.Get<ToolStripLabel>(form, "tslblStatusError").Available));
                // The bad value keeps the window open, and its link, until the box is cleared.
                Ui.Run(() => form.Close());
                Assert.True(Ui.Run(() => form.Visible && form.bCommOpen));
                Ui.Run(() => Priv.Get<ToolStripTextBox>(form, "tstxtStatusValue").Text = "");
                // The dialog reads 0x100 as hex, which is 256.
                Ui.Answer(f => { ((ModifyAnalogSignal)f).txtValue.Text = "0x100"; return Accept(f); });
                Click(form, "menuSetAnalog");
                Assert.True(Ui.WaitFor(() => Is(form, "Light_Level", 256)));
                // Only the 25% value and 0x100 reach the StandIn as setsig 2 commands; the refused
                // 70000 sends none.
                Assert.Equal(2, Count(controller, "recv: setsig 2 "));
            });
        }

        [Fact]
        public void TraceWindowShowsFiltersSavesAndLogsChanges()
        {
            Job((controller, form) =>
            {
                var trace = form.listTrace;
                controller.Send("setsig 5 1");
                controller.Send("trace Hello");
                // setsig 5 1 adds a Panel_Press row and trace Hello adds a text row; the text row,
                // row 1, is shown in red.
                Assert.True(Ui.WaitFor(() => trace.Count == 2));
                Assert.Equal(System.Drawing.Color.Red, Ui.Run(() => Priv.Get<ListView>(form, "lvTrace").Items[1].ForeColor));

                // Turning Trace Status Window off sends dbgsignal all off.
                Click(form, "menuTraceStatusWindow");
                Assert.NotNull(controller.WaitLog("recv: dbgsignal all off"));
                // This value is sent while only status signals are traced, so it adds no trace
                // row.
                controller.Send("setsig 2 5");
                Click(form, "menuTraceAllSignals");
                // dbgsignal all on must appear twice in the StandIn log.
                Assert.True(Ui.WaitFor(() => Count(controller, "recv: dbgsignal all on") == 2));
                // Only this change adds row three, "Light_Level = 6".
                controller.Send("setsig 2 6");
                Assert.True(Ui.WaitFor(() => trace.Count == 3));

                // Analogs, serials and module signals left out; then pause.
                Click(form, "menuShowAnalogs");
                Click(form, "menuShowSerials");
                // With analogs and serials hidden, the analog and serial changes add nothing. The
                // module signal 6 is also left out until Module Trace is on, so only setsig 5 0
                // adds row four.
                controller.Send("setsig 2 7");
                controller.Send("setsig 3 \"x\"");
                controller.Send("setsig 6 1");
                controller.Send("setsig 5 0");
                Assert.True(Ui.WaitFor(() => trace.Count == 4));
                Click(form, "menuTracePause");
                controller.Send("setsig 5 1");
                // While paused the status value still goes high, but no trace row is added.
                Assert.True(Ui.WaitFor(() => Is(form, "Panel_Press", true)));
                Click(form, "menuTracePause");
                Click(form, "menuModuleTrace");
                controller.Send("setsig 6 0");
                // After Module Trace is turned on, the module signal's change adds the fifth row,
                // shown by its full name.
                Assert.True(Ui.WaitFor(() => trace.Count == 5));
                Assert.Equal(new[] { "Panel_Press", "Hello", "Light_Level = 6", "Panel_Press", "::1-RMC3:1:DigInContactor_2x0003" }, Rows(form, "lvTrace"));

                string saved = SaveAs(form, "sfTrace", "menuTraceSaveToDisk");
                // L marks low values and X trace text.
                Assert.Equal(new[] { "(H) Panel_Press", "(X) Hello", "(A) Light_Level = 6", "(L) Panel_Press", "(L) ::1-RMC3:1:DigInContactor_2x0003" }, File.ReadAllLines(saved));
                // Logging starts when the log dialog is accepted and stops at the second click
                // below. Only trace text arriving in between is written.
                string logged = SaveAs(form, "sfLog", "menuTraceLogTrace");
                controller.Send("trace Logged");
                Assert.True(Ui.WaitFor(() => trace.Count == 6));
                Click(form, "menuTraceLogTrace");
                Assert.Equal(new[] { "(X) Logged" }, File.ReadAllLines(logged));

                Click(form, "menuTraceTimeStamp");
                Click(form, "menuInsertTimeStamp");
                string[] rows = Rows(form, "lvTrace");
                Assert.Matches(@"^Panel_Press \(\d\d/\d\d/\d\d \d\d:\d\d:\d\d:\d{3}\)$", rows[0]);
                // Insert Time Stamp adds a seventh row holding only the stamp; the earlier rows
                // get the stamp appended in parentheses.
                Assert.Matches(@"^\d\d/\d\d/\d\d \d\d:\d\d:\d\d:\d{3}$", rows[6]);
                Click(form, "menuTraceScrollLock");
                Assert.Equal("SCROLL LOCK", Label(form, "ssScrollLock"));
                // A tick of the flash timer clears the scroll lock label's text.
                Ui.Run(() => Priv.Call(form, "timerFlash_Tick", null, EventArgs.Empty));
                Assert.Equal("", Label(form, "ssScrollLock"));
                // The second click turns scroll lock off again.
                Click(form, "menuTraceScrollLock");

                SelectRows(form, "lvTrace", "Light_Level");
                // Adding Light_Level from a trace row puts it in the status list and turns its
                // reports on (index 2).
                Click(form, "menuStatusAddSelectedSignals");
                Assert.Contains("Light_Level", form.setStatus.Keys);
                Assert.NotNull(controller.WaitLog("recv: dbgsignal 2 on"));
                SelectRows(form, "lvTrace", "Panel_Press");
                Click(form, "menuTraceExcludeSelectSignals");
                // Excluding Panel_Press sends ignore on for index 5.
                Assert.NotNull(controller.WaitLog("recv: dbgsignal 5 ignore on"));
                Click(form, "menuTraceClear");
                Assert.Empty(Rows(form, "lvTrace"));
            });
        }

        [Fact]
        public void ExclusionsAreToldToTheController()
        {
            Job((controller, form) =>
            {
                Assert.NotNull(controller.WaitLog("recv: dbgsignal 4 ignore on"));   // Scene_Out, from the .ctm
                string steps = "";
                // The confirmations come after each answer returns (the answering timer does not nest).
                Ui.Answer(f =>
                {
                    // Light_On is excluded and Scene_Out included, leaving Light_On alone in the
                    // exclude list.
                    Select(f, "lvInclude", "Light_On");
                    Press("btnExclude")(f);
                    Select(f, "lvExclude", "Scene_Out");
                    Press("btnInclude")(f);
                    steps += string.Join(",", Texts(f, "lvExclude"));
                    return Post("btnExcludeAll")(f);
            });
            // Answers in order: confirm exclude all, cancel the first include all, then confirm
            // the second. The lists read 0/6 after exclude all and 6/0 after include all.
            Ui.Answer(DialogResult.OK);
            Ui.Answer(Post("btnIncludeAll"));
            Ui.Answer(DialogResult.Cancel);
            Ui.Answer(f => { steps += " " + Texts(f, "lvInclude").Length + "/" + Texts(f, "lvExclude").Length; return Post("btnIncludeAll")(f); });
            Ui.Answer(DialogResult.OK);
            Ui.Answer(f => { steps += " " + Texts(f, "lvInclude").Length + "/" + Texts(f, "lvExclude").Length; return Press("btnClose")(f); });
            Click(form, "menuTraceExcludeSignals");
            Assert.Equal("Light_On 0/6 6/0", steps);
            Assert.Equal(new[] { "Are you sure you want to exclude all signals?", "Are you sure you want to include all signals?",
                "Are you sure you want to include all signals?" }, Ui.TakeMessages());
            // Scene_Out's inclusion reaches the StandIn as ignore off for index 4. With nothing
            // excluded, the Exclusions label is blank.
            Assert.NotNull(controller.WaitLog("recv: dbgsignal 4 ignore off"));
            Assert.Equal("", Label(form, "ssExclusions"));

            // From the Status Window's menu: the controller stops and resumes reporting.
            SelectRows(form, "lvStatus", "Light_On");
            Click(form, "cmenuStatusExcludeSignalFromTrace");
            // Light_On, row 0, now shows image 4, and the status bar shows Exclusions.
            Assert.Equal(4, Ui.Run(() => Priv.Get<ListView>(form, "lvStatus").Items[0].ImageIndex));
            Assert.Equal("Exclusions", Label(form, "ssExclusions"));
            // The count is 2 because excluding Light_On in the dialog had already sent ignore on
            // for index 1.
            Assert.True(Ui.WaitFor(() => Count(controller, "recv: dbgsignal 1 ignore on") == 2));
            controller.Send("setsig 1 1");
            controller.Send("setsig 5 1");
            Assert.True(Ui.WaitFor(() => Is(form, "Panel_Press", true)));
            // Light_On stays low although the StandIn set it high. Panel_Press going high shows
            // both setsig lines were read.
            Assert.False(Value<bool>(form, "Light_On"));
            Click(form, "cmenuStatusIncludeSignalInTrace");
            // Include All in the dialog had sent ignore off for index 1 once before.
            Assert.True(Ui.WaitFor(() => Count(controller, "recv: dbgsignal 1 ignore off") == 2));
            // Light_On is set low and then high again so its value changes after reporting
            // resumes.
            controller.Send("setsig 1 0");
            controller.Send("setsig 1 1");
            Assert.True(Ui.WaitFor(() => Is(form, "Light_On", true)));
            Assert.Equal("", Label(form, "ssExclusions"));
            });
        }

        [Fact]
        public void IncomingDataIsShownCopiedSavedAndLogged()
        {
            Job((controller, form) =>
            {
                // A print command gives a console line that must appear in Incoming Data.
                controller.Send("print Hello data");
                Assert.True(Ui.WaitFor(() => Texts(form, "lvData").Contains("Hello data")));
                Click(form, "menuDataSelectAll");
                string[] rows = Rows(form, "lvData");
                Assert.Equal(rows.Length, Ui.Run(() => Priv.Get<ListView>(form, "lvData").SelectedIndices.Count));
                Click(form, "menuDataCopy");
                // The clipboard holds every selected row, each followed by a newline.
                Assert.Equal(string.Concat(rows.Select(r => r + Environment.NewLine)), Ui.Run(() => Clipboard.GetText()));
                string saved = SaveAs(form, "sfData", "menuDataSaveToDisk");
                Assert.Equal(rows, File.ReadAllLines(saved));

                string logged = SaveAs(form, "sfLog", "menuDataLogData");
                controller.Send("print Logged line");
                Assert.True(Ui.WaitFor(() => Texts(form, "lvData").Contains("Logged line")));
                Click(form, "menuDataLogData");
                // Logged data lines carry the prefix "S: ", and only the line sent while logging
                // was on is written.
                Assert.Equal(new[] { "S: Logged line" }, File.ReadAllLines(logged));
                Click(form, "menuDataClear");
                Assert.Empty(Rows(form, "lvData"));
            });
        }

        [Fact]
        public void BookmarksAreAddedLoadedChangedAndKeptInTheCtm()
        {
            // The copy is made here so its .ctm can be reopened after Job closes the program.
            string smw = StandIn.CopySample();
            Job((controller, form) =>
            {
                Ui.Answer(Name("Morning"));
                Click(form, "menuBookmarkAdd");
                // Evening already exists, so the prompt warns. After OK it asks again, and Night
                // is used.
                Ui.Answer(Name("Evening"));
                Ui.Answer(DialogResult.OK);
                Ui.Answer(Name("Night"));
                Click(form, "menuBookmarkAdd");
                Assert.Equal(new[] { "That name is already in use.  Do you want to select a different name?" }, Ui.TakeMessages());

                Bookmark(form, "menuBookmarks", "Evening");
                // Loading Evening replaces the status list with its two signals and appends its
                // name to the caption.
                Assert.Equal(new[] { "Light_Level", "Room_Name" }, form.setStatus.Keys);
                Assert.EndsWith(" [Evening]", Ui.Run(() => form.Text));
                Click(form, "menuBookmarkClearStatus");
                // After Clear Status is clicked, loading Morning adds to Evening's signals instead
                // of replacing them, giving four.
                Bookmark(form, "menuBookmarks", "Morning");
                Assert.Equal(new[] { "Light_Level", "Light_On", "Panel_Press", "Room_Name" }, form.setStatus.Keys);
                Assert.NotNull(controller.WaitLog("recv: dbgsignal 3 on"));
                Ui.Answer(DialogResult.OK);
                // Replacing Night stores the current four signals; the queued OK answers its
                // confirmation.
                Bookmark(form, "menuBookmarkModify", "Night");
                SelectRows(form, "lvStatus", "Room_Name");
                Click(form, "menuStatusRemoveSignal");
                // The asterisk marks the loaded bookmark Morning as changed since Room_Name was
                // removed.
                Assert.EndsWith(" [Morning*]", Ui.Run(() => form.Text));
                Ui.Answer(DialogResult.OK);
                Bookmark(form, "menuBookmarkDelete", "Morning");
                Assert.Equal(new[] { "Are you sure you want to replace bookmark 'Night'?", "Are you sure you want to delete bookmark 'Morning'?" },
                    Ui.TakeMessages());
            }, smw);
            MainForm again = App.Start();
            try
            {
                ConnectTests.Open(again, smw);
                // After the restart the reopened copy's bookmarks are read back. Morning is gone,
                // and Night holds the four signals it was replaced with.
                var bookmarks = Priv.Get<System.Collections.Generic.SortedDictionary<string, System.Collections.Generic.SortedList<string, MainForm.Signal>>>(again, "dictBookmarks");
                Assert.Equal(new[] { "Evening", "Night" }, bookmarks.Keys);
                Assert.Equal(new[] { "Light_Level", "Light_On", "Panel_Press", "Room_Name" }, bookmarks["Night"].Keys);
                Bookmark(again, "menuBookmarkDelete", "All");
                Assert.Empty(bookmarks);
                // The next opening of Bookmarks lists no name.
                Ui.Run(() => Priv.Call(again, "menuBookmarks_DropDownOpening", null, EventArgs.Empty));
                // With no bookmarks left, menuBookmarkList is the last entry, so no name entries
                // follow it.
                Assert.Equal(Priv.Get<ToolStripMenuItem>(again, "menuBookmarkList"),
                    Ui.Run(() => Priv.Get<ToolStripMenuItem>(again, "menuBookmarks").DropDownItems.Cast<ToolStripItem>().Last()));
            }
            finally
            {
                App.Close(again);
            }
        }

        [Fact]
        public void ResetRebootAndAStoppedProgramRestartTheLink()
        {
            Job((controller, form) =>
            {
                // Each restart asks for the status values again; the controller's are back at zero.
                controller.Send("setsig 1 1");
                // Reset sends progreset, and the StandIn's values return to zero, so the refreshed
                // Light_On reads false.
                Assert.True(Ui.WaitFor(() => Is(form, "Light_On", true)));
                Click(form, "menuResetControlSystem");
                Assert.NotNull(controller.WaitLog("recv: progreset"));
                Assert.True(Ui.WaitFor(() => Is(form, "Light_On", false)));

                controller.Send("setsig 1 1");
                Assert.True(Ui.WaitFor(() => Is(form, "Light_On", true)));
                // A restart from the StandIn side must restart the link and refresh the values,
                // allowing up to 30 seconds, while the state still reads Connected.
                controller.Send("restart");
                Assert.True(Ui.WaitFor(() => Is(form, "Light_On", false), 30000));
                Assert.Equal("Connected", Ui.Run(() => ConnectTests.Connected(form)));

                Ui.Post(() => Priv.Click(form, "menuReboot"));
                Assert.NotNull(controller.WaitLog("recv: stopprogram"));
                Assert.NotNull(controller.WaitLog("recv: reboot"));
                Assert.True(Ui.WaitFor(() => ConnectTests.Connected(form) == "Disconnected"));
                Assert.True(Ui.WaitFor(() => ConnectTests.Connected(form) == "Connected" && Count(controller, "connected 127.0.0.1") == 2, 40000));
                // Every status signal must receive a value again after the reconnect.
                Assert.True(Ui.WaitFor(() => form.setStatus.Values.All(s => s.value != null)));
            });
        }
    }
}

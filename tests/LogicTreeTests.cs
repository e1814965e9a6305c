/*
 * Tests the Logic Tree window using the sample program. StartAndOpen resets the settings, starts a
 * window and opens a .sig through OpenMRUFile. Dump renders the tree as indented text that is
 * compared with SampleTree, while Node and Signal look up tree nodes and master signals by name.
 * Some tests also connect to a StandIn controller to check values, trace rows and routing. xUnit
 * builds a new instance for each test, so form belongs to that test, and Dispose closes it when it
 * was started.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using Xunit;

namespace QuasaTo.Tests
{
    /// <summary>The Logic Tree window (job 11), each job from the program's start with the sample program.</summary>
    public class LogicTreeTests : IDisposable
    {
        /// <summary>
        /// It stays null when a test fails before starting a window, and Dispose then skips the
        /// close.
        /// </summary>
        private MainForm form;

        /// <summary>The sample tree: [x] a checked node, ~ an excluded one.</summary>
        private const string SampleTree =
            "Main\n" +
            " Keypad Buttons\n  Outputs\n   Light_On [x]\n   Light_Level [ ]\n" +
            " Lighting\n" +
            "  Scene Logic\n   Inputs\n    Light_On [x]\n    Room_Name [ ]\n   Outputs ~\n    Scene_Out [ ] ~\n" +
            "  Panel Buttons\n   Outputs\n    Panel_Press [x]\n    ::1-RMC3:1:DigInContactor_2x0003 [ ]\n";

        public void Dispose()
        {
            if (form != null)
                App.Close(form);
        }

        private Add_Status_Signals_RadTree Tree => form.dlgStatusAddTreeview;

        /// <summary>Copies the sample as name.*, its .smw edited by edit and older than its .sig.</summary>
        private string Sample(string name = "sample", Func<string, string> edit = null)
        {
            // When edit is given, the .smw is rewritten and its time set one minute back; the .sig
            // path is returned.
            string smw = StandIn.CopySample(name);
            if (edit != null)
            {
                File.WriteAllText(smw, edit(File.ReadAllText(smw)));
                File.SetLastWriteTime(smw, DateTime.Now.AddMinutes(-1));
            }
            return Path.ChangeExtension(smw, ".sig");
        }

        private void StartAndOpen(string sig)
        {
            App.ResetSettings();
            form = App.Start();
            Ui.Run(() => form.OpenMRUFile(sig));
            // On failure, the message lists any message boxes joined by "/" and the window title.
            Assert.True(Ui.WaitFor(() => Tree.rtSmw.Nodes.Count != 0), string.Join("/", Ui.TakeMessages()) + Ui.Run(() => form.Text));
        }

        /// <summary>
        /// Each node becomes one line with one leading space per depth. Signal nodes add " [x]" or
        /// " [ ]", and excluded nodes add " ~". For example, a checked Light_On at depth 3 gives "
        /// Light_On [x]\n". Every node is cast to RadTreeNodeFixed.
        /// </summary>
        private string Dump() => Ui.Run(() =>
        {
            var sb = new StringBuilder();
            void Add(RadTreeNode node, int depth)
            {
                sb.Append(' ', depth).Append(node.Text);
                if (node is RadTreeSignalNode)
                    sb.Append(node.Checked ? " [x]" : " [ ]");
                if (((RadTreeNodeFixed)node).IsExcluded())
                    sb.Append(" ~");
                sb.Append('\n');
                foreach (RadTreeNode child in node.Nodes)
                    Add(child, depth + 1);
            }
            foreach (RadTreeNode root in Tree.rtSmw.Nodes)
                Add(root, 0);
            return sb.ToString();
        });

        /// <summary>
        /// It takes the n-th signal node with that name across all handle lists; Light_On has two,
        /// at n = 0 and n = 1.
        /// </summary>
        private RadTreeSignalNode Node(string name, int n = 0) => Tree.signalmap.Values.SelectMany(l => l).Where(x => x.SignalInfo.name == name).ElementAt(n);

        private MainForm.Signal Signal(string name) => form.setMaster[name];

        [Fact]
        public void OpeningTheProgramShowsItsSymbolsPinsAndSignalsWithStatusAndExclusion()
        {
            StartAndOpen(Sample());
            Assert.Equal(SampleTree, Dump());
            Ui.Run(() =>
            {
                // Each signal node is listed under its handle, once per pin it is on.
                Assert.Equal(new[] { 4, 4, 5, 6, 7, 8, 9 }, Tree.signalmap.SelectMany(kv => kv.Value.Select(n => kv.Key)).OrderBy(h => h));
                // The second node under handle 4 has Main > Lighting > Scene Logic as its
                // grandparent, which makes it the Scene Logic input.
                Assert.Same(Tree.signalmap[4][1].Parent.Parent, Tree.rtSmw.Nodes[0].Nodes[1].Nodes[0]);
            });
        }

        [Fact]
        public void CheckingASignalPutsItInTheStatusWindowAndStatusChangesComeBackToEveryNode()
        {
            StartAndOpen(Sample());
            Ui.Run(() =>
            {
                // Room_Name joins the checked Light_On and Panel_Press, so the virtual status list
                // grows to 3.
                Node("Room_Name").Checked = true;
                Assert.True(Signal("Room_Name").bStatus);
                Assert.Equal(3, Priv.Get<ListView>(form, "lvStatus").VirtualListSize);

                // The row is chosen by Light_On's index in setStatus; removing it must uncheck
                // both of its tree nodes.
                Priv.Get<ListView>(form, "lvStatus").SelectedIndices.Add(form.setStatus.IndexOfKey("Light_On"));
                Priv.Click(form, "menuStatusRemoveSignal");
                Assert.False(Node("Light_On", 0).Checked || Node("Light_On", 1).Checked);

                // After the "Evening" bookmark, the expected dump has only Light_Level and
                // Room_Name checked.
                Priv.Call(form, "BookmarkList_OnClick", new ToolStripMenuItem("Evening"), EventArgs.Empty);
            });
            Assert.Equal(SampleTree.Replace("Light_On [x]", "Light_On [ ]").Replace("Panel_Press [x]", "Panel_Press [ ]")
                .Replace("Light_Level [ ]", "Light_Level [x]").Replace("Room_Name [ ]", "Room_Name [x]"), Dump());
        }

        /// <summary>Connected: a checked signal is watched by the stand-in, and its values show on its nodes.</summary>
        [Fact]
        public void ValuesTheStandInSetsShowOnTheSignalsNodes()
        {
            App.ResetSettings();
            string smw = StandIn.CopySample();
            using (var controller = new StandIn(smw))
            {
                form = App.Start();
                ConnectTests.Open(form, smw);
                Assert.True(Ui.WaitFor(() => Tree.rtSmw.Nodes.Count != 0));
                ConnectTests.PortSettings(form, "TCP/IP", "127.0.0.1", controller.Port.ToString());
                Ui.Post(() => Priv.Click(form, "menuConnect"));
                Assert.True(Ui.WaitFor(() => ConnectTests.Connected(form) == "Connected"));

                Ui.Run(() => Node("Light_Level").Checked = true);
                // Checking Light_Level while connected makes the program ask the controller to
                // watch signal 2.
                Assert.NotNull(controller.WaitLog("recv: dbgsignal 2 on"));
                controller.Send("setsig 2 300");
                // An analog value shows in the node text as "= 300" with right image 2. A digital
                // 1 or 0 gives image 1 or 0 on both Light_On nodes.
                Assert.True(Ui.WaitFor(() => Node("Light_Level").Text == "Light_Level = 300" && Node("Light_Level").RightImageIndex == 2));
                controller.Send("setsig 1 1");
                Assert.True(Ui.WaitFor(() => Node("Light_On", 0).RightImageIndex == 1 && Node("Light_On", 1).RightImageIndex == 1));
                controller.Send("setsig 1 0");
                Assert.True(Ui.WaitFor(() => Node("Light_On", 0).RightImageIndex == 0 && Node("Light_On", 1).RightImageIndex == 0));
            }
        }

        [Fact]
        public void ExcludingFromTheTreeAndTheStatusMenuMarksSignalsAndTheirParents()
        {
            StartAndOpen(Sample());
            Ui.Run(() =>
            {
                // Excluding Keypad Buttons marks it and its Outputs. Replace changes every
                // "Light_On [x]", so both Light_On nodes are marked, including the one under Scene
                // Logic.
                Tree.rtSmw.Nodes[0].Nodes[0].Selected = true;
                Priv.Click(Tree, "menuLogicExcludeFromTrace");
                Assert.True(Signal("Light_On").bExcluded && Signal("Light_Level").bExcluded);
                Assert.True(form.setExclude.ContainsKey("Light_Level"));
            });
            Assert.Equal(SampleTree.Replace("Keypad Buttons\n  Outputs", "Keypad Buttons ~\n  Outputs ~")
                .Replace("Light_On [x]", "Light_On [x] ~").Replace("Light_Level [ ]", "Light_Level [ ] ~"), Dump());

            Ui.Run(() =>
            {
                Priv.Get<ListView>(form, "lvStatus").SelectedIndices.Add(form.setStatus.IndexOfKey("Light_On"));
                // Including Light_On again from the status menu leaves only Light_Level's mark;
                // the parents lose theirs, even though Light_Level stays excluded.
                Priv.Click(form, "cmenuStatusIncludeSignalInTrace");
            });
            Assert.Equal(SampleTree.Replace("Light_Level [ ]", "Light_Level [ ] ~"), Dump());
        }

        /// <summary>
        /// Signal Routing from the tree, the Status Window: each place of Light_On with its location
        /// (S-numbers down the nesting), symbol, prompt (PI1 here, else the pin name) and comment; Go
        /// To selects the node.
        /// </summary>
        [Fact]
        public void SignalRoutingListsEachPlaceOfTheSignalAndGoToSelectsItsNode()
        {
            // Adding PI1=Trigger after I1=4 gives the Scene Logic pin the prompt that appears in
            // its routing row.
            string sig = Sample(edit: smw => smw.Replace("I1=4", "I1=4\nPI1=Trigger"));
            StartAndOpen(sig);
            string[] lists = null;
            // This registers the handler for the next routing dialog. It records each list's rows
            // as sub-item texts joined by ";", joins the rows with "|" and appends "<" where the
            // state image is 0. It then selects the first row of the other list before the chosen
            // one and clicks Go To.
            void AnswerAndGoTo(string list) => Ui.Answer(f =>
            {
                lists = new[] { "lvDriving", "lvRouting" }.Select(n => string.Join("|", Priv.Get<ListView>(f, n).Items.Cast<ListViewItem>()
                    .Select(i => string.Join(";", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text)) + (i.StateImageIndex == 0 ? "<" : "")))).ToArray();
                // A row of the other list chosen first gives way to this list's row.
                ListView other = Priv.Get<ListView>(f, list == "lvRouting" ? "lvDriving" : "lvRouting");
                if (other.Items.Count != 0)
                    other.Items[0].Selected = true;
                Priv.Get<ListView>(f, list).Items[0].Selected = true;
                Priv.Get<Button>(f, "btnGoTo").PerformClick();
                f.Close();   // where Go To did not
                return true;
            });

            AnswerAndGoTo("lvRouting");
            Ui.Run(() =>
            {
                Node("Light_On", 0).Selected = true;
                Priv.Click(Tree, "menuLogicShowSignalRouting");
            });
            // The driving list has the Keypad Buttons row marked "<", and the routing list has the
            // Scene Logic row; Go To from routing selects Light_On's second node.
            Assert.Equal(new[] { "S-1;Keypad Buttons;O1;<", "S-2, S-1;Scene Logic;Trigger;Turns the scene on with the light" }, lists);
            Assert.True(Ui.Run(() => Node("Light_On", 1).Selected));

            AnswerAndGoTo("lvDriving");
            Ui.Run(() =>
            {
                Priv.Get<ListView>(form, "lvStatus").SelectedIndices.Add(form.setStatus.IndexOfKey("Light_On"));
                Priv.Click(form, "menuStatusShowSignalRouting");
            });
            Assert.Equal("S-1;Keypad Buttons;O1;", lists[0]);
            Assert.True(Ui.Run(() => Node("Light_On", 0).Selected));

            // The Trace Window's rows come from the controller stand-in.
            using (var controller = new StandIn(Path.ChangeExtension(sig, "smw")))
            {
                ConnectTests.PortSettings(form, "TCP/IP", "127.0.0.1", controller.Port.ToString());
                Ui.Post(() => Priv.Click(form, "menuConnect"));
                Assert.True(Ui.WaitFor(() => ConnectTests.Connected(form) == "Connected"));
                controller.Send("setsig 1 1");
                // This gives the index of the first trace row whose signal is Light_On, or -1 if
                // there is none; rows may have no signal.
                int LightOnRow() => Enumerable.Range(0, form.listTrace.Count).Where(i => form.listTrace[i].signal?.name == "Light_On").DefaultIfEmpty(-1).First();
                Assert.True(Ui.WaitFor(() => LightOnRow() >= 0));
                AnswerAndGoTo("lvRouting");
                Ui.Run(() =>
                {
                    Priv.Get<ListView>(form, "lvTrace").SelectedIndices.Add(LightOnRow());
                    Priv.Click(form, "menuTraceShowSignalRouting");
                });
                // From the trace row, Go To on the routing list also selects the Scene Logic node.
                Assert.Equal("S-2, S-1;Scene Logic;Trigger;Turns the scene on with the light", lists[1]);
                Assert.True(Ui.Run(() => Node("Light_On", 1).Selected));
            }
        }

        [Fact]
        public void OpeningAnotherProgramWhileTheTreeLoadsStartsTheNewTreeCleanly()
        {
            // The big program has a symbol with 6000 children, each a symbol with one input on
            // handle 4, appended to the sample.
            var big = new StringBuilder("[\nObjTp=Sm\nH=1\nNm=Big\nmC=6000\n");
            for (int i = 1; i <= 6000; i++)
                big.Append($"C{i}={i + 1}\n");
            big.Append("]\n");
            for (int i = 1; i <= 6000; i++)
                big.Append($"[\nObjTp=Sm\nH={i + 1}\nNm=Big {i}\nn1I=1\nI1=4\n]\n");
            // The appended Big symbol takes H=1, which Main held before this edit moved it to
            // 99999.
            string bigSig = Sample("big", smw => smw.Replace("H=1\nNm=Main", "H=99999\nNm=Main") + big);
            File.Delete(Path.ChangeExtension(bigSig, "ctm"));
            string sig = Sample();
            App.ResetSettings();
            form = App.Start();
            // The big tree cannot be shown before the UI thread is free again.
            Ui.Run(() =>
            {
                // Both opens run in one UI call, so the second one starts before the big tree can
                // be shown.
                form.OpenMRUFile(bigSig);
                form.OpenMRUFile(sig);
            });
            Assert.True(Ui.WaitFor(() => Tree.rtSmw.Nodes.Count != 0));
            // The 3 s pause lets any late work from the big load land before the dump.
            System.Threading.Thread.Sleep(3000);
            Assert.Equal(SampleTree, Dump());
            // Handle 4 keeps exactly the sample's two nodes, with none left from Big's 6000
            // inputs.
            Assert.Equal(2, Ui.Run(() => Tree.signalmap[4].Count));
        }
    }
}

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using System.Xml.XPath;
using Telerik.WinControls.UI;

namespace QuasaTo
{
    /// <summary>
    /// The Logic Tree window: one node per symbol of the .smw, nested as the symbols' child lists
    /// nest them, each with an Inputs and an Outputs node holding a node per connected signal. A
    /// signal node's check box puts the signal in the Status Window; its right-hand image and text
    /// show the value while it is there.
    /// </summary>
    public class Add_Status_Signals_RadTree : Form
    {
        private readonly MainForm mainForm;
        internal RadTreeView rtSmw;
        internal ToolStrip tsLogic;
        internal MenuStrip msLogic;
        /// <summary>Every node of a signal, by the signal's .smw handle.</summary>
        internal Dictionary<int, List<RadTreeSignalNode>> signalmap = new Dictionary<int, List<RadTreeSignalNode>>();

        private ToolStripMenuItem menuLogicSignals;
        private ToolStripMenuItem menuLogicAddToStatus;
        private ToolStripMenuItem menuLogicRemoveFromStatus;
        private ToolStripMenuItem menuLogicExcludeFromTrace;
        private ToolStripMenuItem menuLogicIncludeInTrace;
        private ToolStripMenuItem menuLogicShowSignalRouting;
        private ToolStripButton tsbLogicAddToStatus;
        private ToolStripButton tsbLogicRemoveFromStatus;
        private ToolStripButton tsbLogicExcludeFromTrace;
        private ToolStripButton tsbLogicIncludeInTrace;
        private ToolStripButton tsbLogicShowSignalRouting;

        /// <summary>The Status Window's images (MainForm's ilListView), indexed by Signal.ImageIndex.</summary>
        private readonly Image[] valueImages;
        /// <summary>Cancels the load that is running; replaced by each BackgroundLoad.</summary>
        private CancellationTokenSource ctsLoad = new CancellationTokenSource();

        public class Info
        {
            public bool bExcluded;
        }

        public class SignalInfo
        {
            public int handle;
            public string name;
            public string cue;
            public bool bExcluded;
        }

        public class NodeInfo : Info
        {
            public string seqPrefix;
            public string seqinfo;
            public string name;
            public string comment;
            public bool bComment;
        }

        public enum SignalType
        {
            input,
            output
        }

        public class IOInfo : Info
        {
            public SignalType type;
        }

        internal Add_Status_Signals_RadTree(MainForm mainForm)
        {
            this.mainForm = mainForm;
            InitializeComponent();
            using (var images = new ImageList())
            {
                images.ImageStream = (ImageListStreamer)new ComponentResourceManager(typeof(MainForm)).GetObject("ilListView.ImageStream");
                valueImages = images.Images.Cast<Image>().ToArray();
            }
            rtSmw.CreateNodeElement += (s, e) => e.NodeElement = new RadNodeElementWithRightImage();
            rtSmw.NodeFormatting += rtSmw_NodeFormatting;
            rtSmw.SelectedNodeChanged += rtSmw_AfterSelect;
            rehookNodes();
        }

        private void InitializeComponent()
        {
            rtSmw = new RadTreeView { Dock = DockStyle.Fill, CheckBoxes = true, Name = "rtSmw" };
            menuLogicAddToStatus = new ToolStripMenuItem("&Add to Status Window", null, menuLogicAddToStatus_Click) { Enabled = false };
            menuLogicRemoveFromStatus = new ToolStripMenuItem("&Remove from Status Window", null, menuLogicRemoveFromStatus_Click) { Enabled = false };
            menuLogicExcludeFromTrace = new ToolStripMenuItem("&Exclude from Trace", null, menuLogicExcludeFromTrace_Click) { Enabled = false };
            menuLogicIncludeInTrace = new ToolStripMenuItem("&Include in Trace", null, menuLogicIncludeInTrace_Click) { Enabled = false };
            menuLogicShowSignalRouting = new ToolStripMenuItem("Show Signal R&outing", null, menuLogicShowSignalRouting_Click) { Enabled = false };
            menuLogicSignals = new ToolStripMenuItem("&Signals");
            menuLogicSignals.DropDownItems.AddRange(new ToolStripItem[] {
                menuLogicAddToStatus, menuLogicRemoveFromStatus, new ToolStripSeparator(),
                menuLogicExcludeFromTrace, menuLogicIncludeInTrace, new ToolStripSeparator(),
                menuLogicShowSignalRouting });
            msLogic = new MenuStrip { Name = "msLogic", Visible = false };
            msLogic.Items.Add(menuLogicSignals);

            tsbLogicAddToStatus = new ToolStripButton("Add", null, menuLogicAddToStatus_Click) { Enabled = false, ToolTipText = "Add to Status Window" };
            tsbLogicRemoveFromStatus = new ToolStripButton("Remove", null, menuLogicRemoveFromStatus_Click) { Enabled = false, ToolTipText = "Remove from Status Window" };
            tsbLogicExcludeFromTrace = new ToolStripButton("Exclude", null, menuLogicExcludeFromTrace_Click) { Enabled = false, ToolTipText = "Exclude from Trace" };
            tsbLogicIncludeInTrace = new ToolStripButton("Include", null, menuLogicIncludeInTrace_Click) { Enabled = false, ToolTipText = "Include in Trace" };
            tsbLogicShowSignalRouting = new ToolStripButton("Routing", null, menuLogicShowSignalRouting_Click) { Enabled = false, ToolTipText = "Show Signal Routing" };
            tsLogic = new ToolStrip { Name = "tsLogic", GripStyle = ToolStripGripStyle.Hidden };
            tsLogic.Items.AddRange(new ToolStripItem[] {
                tsbLogicAddToStatus, tsbLogicRemoveFromStatus, new ToolStripSeparator(),
                tsbLogicExcludeFromTrace, tsbLogicIncludeInTrace, new ToolStripSeparator(),
                tsbLogicShowSignalRouting });

            Text = "Logic Tree";
            ClientSize = new Size(300, 500);
            Controls.Add(rtSmw);
            Controls.Add(tsLogic);
            Controls.Add(msLogic);
        }

        #region Loading

        /// <summary>Empties the tree for the next program; a load still running is dropped.</summary>
        internal void StartNewTree()
        {
            AbortLoad();
            rtSmw.Nodes.Clear();
            signalmap = new Dictionary<int, List<RadTreeSignalNode>>();
            rtSmw_AfterSelect(rtSmw, new RadTreeViewEventArgs(null));
        }

        /// <summary>Stops a load that is running: it builds no further and its nodes are never shown.</summary>
        internal void AbortLoad()
        {
            ctsLoad.Cancel();
        }

        /// <summary>
        /// Builds the tree from the converted .smw on a worker thread, then shows it on the UI
        /// thread with each signal's status and exclusion as they are by then.
        /// </summary>
        internal void BackgroundLoad(XmlDocument xml)
        {
            AbortLoad();
            var cts = new CancellationTokenSource();
            ctsLoad = cts;
            var signals = mainForm.dictHandle;
            new Thread(() =>
            {
                var map = new Dictionary<int, List<RadTreeSignalNode>>();
                List<RadTreeNodeFixed> roots = BuildTree(xml, signals, map, cts.Token);
                if (roots == null || cts.IsCancellationRequested)
                    return;
                rtSmw.BeginInvoke(() =>
                {
                    if (cts.IsCancellationRequested)
                        return;
                    foreach (KeyValuePair<int, List<RadTreeSignalNode>> entry in map)
                    {
                        if (!signals.TryGetValue(entry.Key, out MainForm.Signal sig))
                            continue;
                        foreach (RadTreeSignalNode node in entry.Value)
                        {
                            node.Checked = sig.bStatus;
                            node.SignalInfo.bExcluded = sig.bExcluded;
                            ShowValue(node, sig);
                        }
                    }
                    signalmap = map;
                    foreach (RadTreeNodeFixed root in roots)
                    {
                        rtSmw.Nodes.Add(root);
                        root.Expanded = true;
                    }
                    RefreshTreeView();
                });
            }) { IsBackground = true, Name = "LogicTree" }.Start();
        }

        /// <summary>
        /// Symbols (/root/Sm) that no other symbol lists as a child (C1..Cn of mC) are the roots. A
        /// symbol's location is its place in its parent's child list, "S-n" below the root. Returns
        /// null when cancelled.
        /// </summary>
        private List<RadTreeNodeFixed> BuildTree(XmlDocument xml, Dictionary<int, MainForm.Signal> signals,
            Dictionary<int, List<RadTreeSignalNode>> map, CancellationToken ct)
        {
            XPathNavigator nav = xml.CreateNavigator();
            var names = new Dictionary<int, string>();
            XPathNodeIterator it = nav.Select("/root/Sg");
            while (it.MoveNext())
                names[Convert.ToInt32(it.Current.GetAttribute("H", ""))] = it.Current.GetAttribute("Nm", "");

            var symbols = new Dictionary<int, XPathNavigator>();
            var order = new List<int>();
            var children = new HashSet<int>();
            it = nav.Select("/root/Sm");
            while (it.MoveNext())
            {
                int handle = Convert.ToInt32(it.Current.GetAttribute("H", ""));
                symbols[handle] = it.Current.Clone();
                order.Add(handle);
                foreach (int child in Handles(it.Current, "mC", "C"))
                    children.Add(child);
            }

            var roots = new List<RadTreeNodeFixed>();
            foreach (int handle in order.Where(h => !children.Contains(h)))
            {
                RadTreeNodeFixed root = BuildSymbol(symbols[handle], null, symbols, names, signals, map, ct);
                if (root == null)
                    return null;
                roots.Add(root);
            }
            return roots;
        }

        private RadTreeNodeFixed BuildSymbol(XPathNavigator sym, string seqinfo, Dictionary<int, XPathNavigator> symbols,
            Dictionary<int, string> names, Dictionary<int, MainForm.Signal> signals,
            Dictionary<int, List<RadTreeSignalNode>> map, CancellationToken ct)
        {
            if (ct.IsCancellationRequested)
                return null;
            string comment = sym.GetAttribute("Cmn1", "");
            var info = new NodeInfo
            {
                name = sym.GetAttribute("Nm", ""),
                comment = comment.Length == 0 ? null : comment,
                seqinfo = seqinfo,
                seqPrefix = seqinfo == null ? null : "S"
            };
            var node = new RadTreeNodeFixed(info.name) { Tag = info, CheckType = CheckType.None };
            AddSignals(node, sym, "n1I", "I", SignalType.input, "Inputs", names, signals, map);
            AddSignals(node, sym, "n1O", "O", SignalType.output, "Outputs", names, signals, map);
            int seq = 0;
            foreach (int child in Handles(sym, "mC", "C"))
            {
                seq++;
                if (!symbols.TryGetValue(child, out XPathNavigator childSym))
                    continue;
                RadTreeNodeFixed childNode = BuildSymbol(childSym, seq.ToString(), symbols, names, signals, map, ct);
                if (childNode == null)
                    return null;
                node.Nodes.Add(childNode);
            }
            return node;
        }

        /// <summary>
        /// One node per connected pin (a signal handle in &lt;pin&gt;1..n). The cue is the pin's
        /// prompt, P&lt;pin name&gt; (e.g. PI1), where the file gives one, else the pin name.
        /// </summary>
        private static void AddSignals(RadTreeNodeFixed symbol, XPathNavigator sym, string count, string pin, SignalType type,
            string text, Dictionary<int, string> names, Dictionary<int, MainForm.Signal> signals,
            Dictionary<int, List<RadTreeSignalNode>> map)
        {
            int n = int.TryParse(sym.GetAttribute(count, ""), out int c) ? c : 0;
            if (n == 0)
                return;
            var io = new RadTreeNodeFixed(text) { Tag = new IOInfo { type = type }, CheckType = CheckType.None };
            for (int i = 1; i <= n; i++)
            {
                if (!int.TryParse(sym.GetAttribute(pin + i, ""), out int handle) || !names.TryGetValue(handle, out string name))
                    continue;
                string prompt = sym.GetAttribute("P" + pin + i, "");
                var node = new RadTreeSignalNode(new SignalInfo { handle = handle, name = name, cue = prompt.Length != 0 ? prompt : pin + i })
                {
                    Text = name,
                    CheckType = signals.ContainsKey(handle) ? CheckType.CheckBox : CheckType.None
                };
                io.Nodes.Add(node);
                if (!map.TryGetValue(handle, out List<RadTreeSignalNode> list))
                    map.Add(handle, list = new List<RadTreeSignalNode>());
                list.Add(node);
            }
            if (io.Nodes.Count != 0)
                symbol.Nodes.Add(io);
        }

        private static IEnumerable<int> Handles(XPathNavigator sym, string count, string prefix)
        {
            int n = int.TryParse(sym.GetAttribute(count, ""), out int c) ? c : 0;
            for (int i = 1; i <= n; i++)
                yield return int.TryParse(sym.GetAttribute(prefix + i, ""), out int handle) ? handle : 0;
        }

        #endregion

        #region Signal state shown on the nodes

        /// <summary>Sets the check of every node of the signal to its status.</summary>
        internal void ChangeSignalStatus(MainForm.Signal sig)
        {
            if (!signalmap.TryGetValue(sig.handleSg, out List<RadTreeSignalNode> nodes))
                return;
            foreach (RadTreeSignalNode node in nodes)
            {
                node.Checked = sig.bStatus;
                ShowValue(node, sig);
            }
            rtSmw.Invalidate(true);
        }

        /// <summary>Shows the signal's value on its nodes; called from the reader thread too.</summary>
        internal void ChangeSignalValue(MainForm.Signal sig)
        {
            if (rtSmw.InvokeRequired)
            {
                rtSmw.BeginInvoke(() => ChangeSignalValue(sig));
                return;
            }
            if (!signalmap.TryGetValue(sig.handleSg, out List<RadTreeSignalNode> nodes))
                return;
            foreach (RadTreeSignalNode node in nodes)
                ShowValue(node, sig);
            rtSmw.Invalidate(true);
        }

        /// <summary>
        /// Marks the signal's nodes with its exclusion; true when a node changed, so the caller
        /// runs RefreshTreeView once after all its changes.
        /// </summary>
        internal bool ChangeSignalExclude(MainForm.Signal sig)
        {
            if (!signalmap.TryGetValue(sig.handleSg, out List<RadTreeSignalNode> nodes))
                return false;
            bool changed = false;
            foreach (RadTreeSignalNode node in nodes)
            {
                if (node.IsExcluded() == sig.bExcluded)
                    continue;
                node.SetExcluded(sig.bExcluded);
                ShowValue(node, sig);
                changed = true;
            }
            return changed;
        }

        /// <summary>
        /// Works out the exclusion of the symbol and Inputs/Outputs nodes and redraws every node
        /// greyed out where it is excluded.
        /// </summary>
        internal void RefreshTreeView()
        {
            foreach (RadTreeNodeFixed root in rtSmw.Nodes)
                SetParentExclusion(root);
            foreach (RadTreeNodeFixed root in rtSmw.Nodes)
                ShowExclusion(root);
            rtSmw.Invalidate(true);
        }

        /// <summary>
        /// A node other than a signal node counts as excluded when it has signals below it and all
        /// of them are. Returns the number of signal nodes below and of those excluded.
        /// </summary>
        private static (int count, int excluded) SetParentExclusion(RadTreeNodeFixed node)
        {
            if (node is RadTreeSignalNode)
                return (1, node.IsExcluded() ? 1 : 0);
            int count = 0, excluded = 0;
            foreach (RadTreeNodeFixed child in node.Nodes)
            {
                (int c, int x) = SetParentExclusion(child);
                count += c;
                excluded += x;
            }
            node.SetExcluded(count != 0 && count == excluded);
            return (count, excluded);
        }

        private static void ShowExclusion(RadTreeNodeFixed node)
        {
            node.ForeColor = node.IsExcluded() ? SystemColors.GrayText : Color.Empty;
            foreach (RadTreeNodeFixed child in node.Nodes)
                ShowExclusion(child);
        }

        /// <summary>
        /// While the signal is in the Status Window and has a value, its node shows the value after
        /// the name and the Status Window's image for it on the right.
        /// </summary>
        private void ShowValue(RadTreeSignalNode node, MainForm.Signal sig)
        {
            bool shown = sig.bStatus && sig.value != null;
            node.Text = shown ? node.SignalInfo.name + sig.Value : node.SignalInfo.name;
            node.RightImageIndex = shown ? sig.ImageIndex : -1;
            node.RightImage = node.RightImageIndex < 0 ? null : valueImages[node.RightImageIndex];
        }

        private void rtSmw_NodeFormatting(object sender, TreeNodeFormattingEventArgs e)
        {
            if (e.NodeElement is RadNodeElementWithRightImage element)
                element.RightImageElement.Image = (e.Node as RadTreeSignalNode)?.RightImage;
        }

        #endregion

        #region Check boxes and commands

        /// <summary>Detaches the check handler, so checks set by MainForm do not come back to it.</summary>
        internal void unhookNodes()
        {
            rtSmw.NodeCheckedChanged -= rtSmw_NodeCheckedChanged;
        }

        internal void rehookNodes()
        {
            rtSmw.NodeCheckedChanged -= rtSmw_NodeCheckedChanged;
            rtSmw.NodeCheckedChanged += rtSmw_NodeCheckedChanged;
        }

        private void rtSmw_NodeCheckedChanged(object sender, RadTreeViewEventArgs e)
        {
            if (e.Node is RadTreeSignalNode node)
                mainForm.SetSignalStatus(node.SignalInfo.handle, node.Checked, true);
            rtSmw_AfterSelect(rtSmw, new RadTreeViewEventArgs(rtSmw.SelectedNode));
        }

        /// <summary>The program's signals on the signal nodes at and below the node, each once.</summary>
        private List<MainForm.Signal> SignalsBelow(RadTreeNode node)
        {
            var list = new List<MainForm.Signal>();
            var stack = new Stack<RadTreeNode>();
            if (node != null)
                stack.Push(node);
            while (stack.Count != 0)
            {
                RadTreeNode n = stack.Pop();
                if (n is RadTreeSignalNode s && mainForm.dictHandle.TryGetValue(s.SignalInfo.handle, out MainForm.Signal sig)
                    && !list.Contains(sig))
                    list.Add(sig);
                foreach (RadTreeNode child in n.Nodes)
                    stack.Push(child);
            }
            return list;
        }

        /// <summary>
        /// Enables the commands for the node: status and trace commands where a signal at or below
        /// it can change, Signal Routing on a signal node. No node disables them all.
        /// </summary>
        internal void rtSmw_AfterSelect(object sender, RadTreeViewEventArgs e)
        {
            List<MainForm.Signal> signals = SignalsBelow(e.Node);
            menuLogicAddToStatus.Enabled = tsbLogicAddToStatus.Enabled = signals.Any(s => !s.bStatus);
            menuLogicRemoveFromStatus.Enabled = tsbLogicRemoveFromStatus.Enabled = signals.Any(s => s.bStatus);
            menuLogicExcludeFromTrace.Enabled = tsbLogicExcludeFromTrace.Enabled = signals.Any(s => !s.bExcluded);
            menuLogicIncludeInTrace.Enabled = tsbLogicIncludeInTrace.Enabled = signals.Any(s => s.bExcluded);
            menuLogicShowSignalRouting.Enabled = tsbLogicShowSignalRouting.Enabled = e.Node is RadTreeSignalNode;
        }

        private void SetStatus(bool bStatus)
        {
            List<MainForm.Signal> signals = SignalsBelow(rtSmw.SelectedNode).Where(s => s.bStatus != bStatus).ToList();
            for (int i = 0; i < signals.Count; i++)
                mainForm.SetSignalStatus(signals[i].handleSg, bStatus, i == signals.Count - 1);
            rtSmw_AfterSelect(rtSmw, new RadTreeViewEventArgs(rtSmw.SelectedNode));
        }

        private void SetExclusion(bool bExclude)
        {
            List<MainForm.Signal> signals = SignalsBelow(rtSmw.SelectedNode).Where(s => s.bExcluded != bExclude).ToList();
            for (int i = 0; i < signals.Count; i++)
                mainForm.SetSignalExclusion(signals[i].handleSg, bExclude, i == signals.Count - 1);
            RefreshTreeView();
            rtSmw_AfterSelect(rtSmw, new RadTreeViewEventArgs(rtSmw.SelectedNode));
        }

        private void menuLogicAddToStatus_Click(object sender, EventArgs e) => SetStatus(true);

        private void menuLogicRemoveFromStatus_Click(object sender, EventArgs e) => SetStatus(false);

        private void menuLogicExcludeFromTrace_Click(object sender, EventArgs e) => SetExclusion(true);

        private void menuLogicIncludeInTrace_Click(object sender, EventArgs e) => SetExclusion(false);

        private void menuLogicShowSignalRouting_Click(object sender, EventArgs e)
        {
            if (!(rtSmw.SelectedNode is RadTreeSignalNode node))
                return;
            using (var dlg = new RadSignalDetail(mainForm, this, node))
                dlg.ShowDialog();
        }

        #endregion
    }
}

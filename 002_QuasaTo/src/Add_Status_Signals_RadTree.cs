using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using Telerik.WinControls.UI;

namespace QuasaTo
{
    /// <summary>
    /// The Logic Tree window. (Being written: issue 7 fills the tree.)
    /// </summary>
    public class Add_Status_Signals_RadTree : Form
    {
        private readonly MainForm mainForm;
        internal RadTreeView rtSmw;
        internal ToolStrip tsLogic;
        internal MenuStrip msLogic;
        internal readonly Dictionary<int, List<RadTreeSignalNode>> signalmap = new Dictionary<int, List<RadTreeSignalNode>>();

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
            Text = "Logic Tree";
            rtSmw = new RadTreeView { Dock = DockStyle.Fill };
            tsLogic = new ToolStrip();
            msLogic = new MenuStrip { Visible = false };
            Controls.Add(rtSmw);
            Controls.Add(tsLogic);
            Controls.Add(msLogic);
        }

        internal bool ChangeSignalExclude(MainForm.Signal sig) => false;

        internal void ChangeSignalStatus(MainForm.Signal sig)
        {
        }

        internal void ChangeSignalValue(MainForm.Signal sig)
        {
        }

        internal void RefreshTreeView()
        {
        }

        internal void unhookNodes()
        {
        }

        internal void rehookNodes()
        {
        }

        internal void StartNewTree()
        {
        }

        internal void AbortLoad()
        {
        }

        internal void BackgroundLoad(XmlDocument xml)
        {
        }

        internal void rtSmw_AfterSelect(object sender, RadTreeViewEventArgs e)
        {
        }
    }
}

// Stand-in for Telerik UI for WinForms docking (RadDock and its split panels, tab strips and dock
// windows), over plain WinForms controls: panels are laid side by side or stacked as the designer
// arranges them, a hidden window takes no room, and the layout XML keeps each window's DockState.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Telerik.WinControls.UI.Docking;

namespace Telerik.WinControls.UI
{
    public class SplitPanelSizeInfo
    {
        public SplitPanelSizeMode SizeMode { get; set; } = SplitPanelSizeMode.Auto;
        public Size AbsoluteSize { get; set; }
        public Size SplitterCorrection { get; set; }
    }

    /// <summary>A panel of a split container.</summary>
    public class SplitPanel : RadControl
    {
        public SplitPanelSizeInfo SizeInfo { get; } = new SplitPanelSizeInfo();
    }

    /// <summary>
    /// Lays its visible child panels out side by side (Vertical) or stacked (Horizontal), a Fill
    /// panel (or else the last one) taking what the others leave.
    /// </summary>
    public class RadSplitContainer : SplitPanel
    {
        private Orientation orientation = Orientation.Vertical;
        private const int SplitterWidth = 4;
        private readonly Dictionary<Control, int> extents = new Dictionary<Control, int>();

        public bool IsCleanUpTarget { get; set; }

        public Orientation Orientation
        {
            get => orientation;
            set { orientation = value; PerformLayout(); }
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            // An empty document container takes no room.
            List<Control> panels = Controls.OfType<SplitPanel>()
                .Where(c => c.Visible && !(c is DocumentContainer && c.Controls.Count == 0)).ToList<Control>();
            if (panels.Count == 0)
                return;
            bool across = orientation == Orientation.Vertical;
            Rectangle area = DisplayRectangle;
            // The panel that holds the document container fills; otherwise the last one does.
            Control fill = panels.FirstOrDefault(HoldsDocuments) ?? panels.Last();
            int total = across ? area.Width : area.Height;
            // Each panel keeps the extent it had when first laid out: while the filling panel is
            // hidden another one fills in its place, and goes back to that extent when it shows.
            foreach (Control c in panels.Where(c => !extents.ContainsKey(c)))
                extents[c] = across ? c.Width : c.Height;
            int fixedSum = panels.Where(c => c != fill).Sum(c => extents[c]) + SplitterWidth * (panels.Count - 1);
            int pos = across ? area.Left : area.Top;
            foreach (Control c in panels)
            {
                int extent = c == fill ? Math.Max(0, total - fixedSum) : extents[c];
                if (across)
                    c.SetBounds(pos, area.Top, extent, area.Height);
                else
                    c.SetBounds(area.Left, pos, area.Width, extent);
                pos += extent + SplitterWidth;
            }
        }

        private static bool HoldsDocuments(Control c) =>
            c is DocumentContainer || c.Controls.OfType<Control>().Any(HoldsDocuments);

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            e.Control.VisibleChanged += (s, a) => PerformLayout();
        }
    }
}

namespace Telerik.WinControls.UI.Docking
{
    public enum DockState
    {
        Docked,
        TabbedDocument,
        Hidden,
        AutoHide,
        Floating
    }

    public enum SplitPanelSizeMode
    {
        Auto,
        Absolute,
        Relative,
        Fill
    }

    public class DockWindowEventArgs : EventArgs
    {
        public DockWindowEventArgs(DockWindow window)
        {
            DockWindow = window;
        }

        public DockWindow DockWindow { get; }
    }

    public delegate void DockWindowEventHandler(object sender, DockWindowEventArgs e);

    /// <summary>The container of the main documents; it takes the room the tool windows leave.</summary>
    public class DocumentContainer : RadSplitContainer
    {
    }

    /// <summary>A strip holding dock windows under a caption that shows the selected one's text.</summary>
    public class ToolTabStrip : SplitPanel
    {
        private readonly Label caption = new Label
        {
            Dock = DockStyle.Top,
            Height = 22,
            TextAlign = ContentAlignment.MiddleLeft,
            BackColor = SystemColors.ActiveCaption,
            ForeColor = SystemColors.ActiveCaptionText
        };

        public ToolTabStrip()
        {
            Controls.Add(caption);
        }

        public bool CanUpdateChildIndex { get; set; }
        public int SelectedIndex { get; set; }

        internal IEnumerable<DockWindow> Windows => Controls.OfType<DockWindow>();

        /// <summary>The strip shows while any of its windows is not hidden.</summary>
        internal void UpdateState()
        {
            DockWindow shown = Windows.FirstOrDefault(w => w.DockState != DockState.Hidden);
            caption.Text = shown?.Text;
            Visible = shown != null;
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            if (e.Control is DockWindow window)
            {
                window.Dock = DockStyle.Fill;
                window.BringToFront();
                window.TextChanged += (s, a) => UpdateState();
                UpdateState();
            }
        }
    }

    /// <summary>A window of the dock: a panel whose DockState decides whether it shows.</summary>
    public abstract class DockWindow : Panel
    {
        private DockState dockState = DockState.Docked;

        public DockState DockState => dockState;
        public DockState PreviousDockState { get; set; }
        public Size DefaultFloatingSize { get; set; }
        public Size AutoHideSize { get; set; }

        public RadDock DockManager
        {
            get
            {
                Control c = Parent;
                while (c != null && !(c is RadDock))
                    c = c.Parent;
                return (RadDock)c;
            }
        }

        public new void Show()
        {
            ChangeState(PreviousDockState == DockState.Hidden ? DockState.Docked : PreviousDockState, true);
        }

        public new void Hide()
        {
            ChangeState(DockState.Hidden, true);
        }

        internal void ChangeState(DockState state, bool raise)
        {
            if (state == dockState)
                return;
            PreviousDockState = dockState;
            dockState = state;
            Visible = state != DockState.Hidden;
            (Parent as ToolTabStrip)?.UpdateState();
            if (raise)
                DockManager?.OnDockStateChanged(new DockWindowEventArgs(this));
        }
    }

    public class ToolWindow : DockWindow
    {
        public string Caption { get; set; }
    }

    /// <summary>A dock window that hosts another control, such as a form, as its content.</summary>
    public class HostWindow : DockWindow
    {
        public Control Content { get; private set; }

        public void LoadContent(Control content)
        {
            Content = content;
            if (content is Form form)
            {
                form.TopLevel = false;
                form.FormBorderStyle = FormBorderStyle.None;
            }
            content.Dock = DockStyle.Fill;
            Controls.Add(content);
            content.Show();
            Text = content.Text;
        }
    }

    /// <summary>The dock: the root split container that owns every dock window below it.</summary>
    public class RadDock : RadSplitContainer
    {
        public event DockWindowEventHandler DockStateChanged;

        public DockWindow ActiveWindow { get; set; }
        public DocumentContainer MainDocumentContainer { get; set; }

        public IList<DockWindow> DockWindows
        {
            get
            {
                List<DockWindow> list = new List<DockWindow>();
                Stack<Control> stack = new Stack<Control>();
                stack.Push(this);
                while (stack.Count != 0)
                {
                    foreach (Control c in stack.Pop().Controls)
                    {
                        if (c is DockWindow w)
                            list.Add(w);
                        else
                            stack.Push(c);
                    }
                }
                return list;
            }
        }

        internal void OnDockStateChanged(DockWindowEventArgs e)
        {
            DockStateChanged?.Invoke(this, e);
        }

        /// <summary>Writes each dock window's name and state.</summary>
        public void SaveToXml(TextWriter writer)
        {
            using (XmlWriter xw = XmlWriter.Create(writer, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                xw.WriteStartElement("RadDock");
                foreach (DockWindow w in DockWindows)
                {
                    xw.WriteStartElement("DockWindow");
                    xw.WriteAttributeString("Name", w.Name);
                    xw.WriteAttributeString("DockState", w.DockState.ToString());
                    xw.WriteEndElement();
                }
                xw.WriteEndElement();
            }
        }

        /// <summary>Puts back the states SaveToXml wrote, by window name, without raising events.</summary>
        public void LoadFromXml(TextReader reader)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(reader);
            Dictionary<string, DockWindow> windows = DockWindows.ToDictionary(w => w.Name);
            foreach (XmlElement e in doc.SelectNodes("/RadDock/DockWindow"))
            {
                if (windows.TryGetValue(e.GetAttribute("Name"), out DockWindow w) &&
                    Enum.TryParse(e.GetAttribute("DockState"), out DockState state))
                    w.ChangeState(state, false);
            }
        }
    }
}

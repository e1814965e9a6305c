/*
 * Builds and restores the main window at startup, then supplies small helpers for file opening,
 * idle-time key indicators and byte-to-text display. The constructor runs first, then
 * MainForm_Load, which shows a splash and quits if a vendor registry key is missing. Otherwise it
 * initializes the registry and tags each dock window with its menu info before building the menus.
 * It then restores the saved size, position, dock layout, toolbar rows, fonts, colors and option
 * flags from regKey. Last, it starts idle polling and the recent-files list, may reopen the newest
 * file, and only then sets mainForm_Loaded.
 */
using Microsoft.Win32;
using NorroRix;
using Renci.SshNet;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Net.NetworkInformation;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Telerik.WinControls;
using Telerik.WinControls.UI;
using Telerik.WinControls.UI.Docking;
using Telerik.WinControls.UI.TreeView;

namespace QuasaTo
{
    public partial class MainForm : Form, IMRUClient
    {
        /// <summary>
        /// Removes every ToolStrip from tspMain and rejoins them in a saved or default order.
        /// Strips are keyed by Name, so two strips with the same Name make ToDictionary throw.
        /// </summary>
        private void LoadToolStripSettings()
        {
            Dictionary<string, ToolStrip> dictStrip = tspMain.Controls.OfType<ToolStrip>().ToDictionary(ts => ts.Name);
            foreach (ToolStrip tool in dictStrip.Values)
            {
                tspMain.Controls.Remove(tool);
            }
            // With no "Tools" subkey, the fixed default order is used. Strips not in that list
            // stay out of the panel in this branch.
            MyRegistryKey toolsKey = regKey.OpenSubKey("Tools");
            if (toolsKey == null || toolsKey.Key == null)
            {
                string[] tsorder = new string[] { "tsTools", "tsData", "tsStatus", "tsTrace", "tsLogic" };
                Array.Reverse(tsorder);  // so it comes out right when we call Join
                Array.ForEach(tsorder,
                    (name) =>
                    {
                        if (dictStrip.ContainsKey(name))
                            tspMain.Join(dictStrip[name]);
                    });
            }
            else
            {
                // Rows are read as "Row0", "Row1" and so on, stopping at the first missing or
                // empty value. A gap in the numbering therefore hides every later row.
                for (int i = 0; ; i++)
                {
                    string row = toolsKey.QueryStringValue("Row" + i, null);
                    if (string.IsNullOrEmpty(row))
                        break;
                    // Each row holds entries like "tsData:10, 0" separated by '|'. Each entry's
                    // point text is parsed by converterPoint. An entry with no ':' makes
                    // tncoord[1] throw, and a name with no matching strip is skipped.
                    Array.ForEach(row.Split('|'),
                        (tool) =>
                        {
                            string[] tncoord = tool.Split(':');
                            string name = tncoord[0];
                            Point coord = (Point)converterPoint.ConvertFromString(tncoord[1]);
                            if (dictStrip.ContainsKey(name))
                                tspMain.Join(dictStrip[name], coord);
                        });
                }
                // A strip that no saved row names (none was saved, or its window was hidden then)
                // joins after them.
                foreach (ToolStrip tool in dictStrip.Values.Where(ts => ts.Parent == null))
                    tspMain.Join(tool);
            }
        }

        /// <summary>
        /// Three separate queues of Signal, one each for priority, normal and exclude traffic, all
        /// created empty with the form.
        /// </summary>
        readonly BlockingCollection<Signal> bcPriority = new BlockingCollection<Signal>();
        readonly BlockingCollection<Signal> bcNormal = new BlockingCollection<Signal>();
        readonly BlockingCollection<Signal> bcExclude = new BlockingCollection<Signal>();
        /// <summary>
        /// Type converters turn enum, Point, Size, Color and Font values to and from the strings
        /// stored in the registry. Startup parses them back through ConvertFromString.
        /// </summary>
        internal TypeConverter converterCommType = TypeDescriptor.GetConverter(typeof(CommSettings.CommunicationsType));
        internal TypeConverter converterHandshake = TypeDescriptor.GetConverter(typeof(Handshake));
        internal TypeConverter converterParity = TypeDescriptor.GetConverter(typeof(Parity));
        internal TypeConverter converterStopBits = TypeDescriptor.GetConverter(typeof(StopBits));

        internal ASCIIEncoding ascii = new ASCIIEncoding();
        internal TypeConverter converterPoint = TypeDescriptor.GetConverter(typeof(Point));
        internal TypeConverter converterSize = TypeDescriptor.GetConverter(typeof(Size));
        private readonly TypeConverter converterColor = TypeDescriptor.GetConverter(typeof(Color));
        private readonly TypeConverter converterFont = TypeDescriptor.GetConverter(typeof(Font));
        /// <summary>
        /// Starts true while the form is being built.
        /// </summary>
        private bool bLoading = true;

        /// <summary>
        /// Parallel tables: a control byte found in specialbytes is shown as a backslash followed
        /// by the char at the same index in specialchars. Array.BinarySearch needs specialbytes
        /// kept in ascending order.
        /// </summary>
        private readonly byte[] specialbytes = new byte[] { 7, 8, 9, 10, 11, 12, 13, 92 };
        private readonly char[] specialchars = new char[] { 'a', 'b', 't', 'n', 'v', 'f', 'r', '\\' };
        private readonly SortedDictionary<string, SortedList<string, Signal>> dictBookmarks = new SortedDictionary<string, SortedList<string, Signal>>();
        /// <summary>
        /// Manual-reset handle that starts unsignaled, so once set it stays set for every waiter.
        /// </summary>
        private readonly EventWaitHandle evwClose = new EventWaitHandle(false, EventResetMode.ManualReset);
        private CancellationTokenSource ctsClose = new CancellationTokenSource();
        private int lastEntryLogged = -1;
        private int lastDataEntryLogged = -1;
        internal int cacheLastTop = -1;
        internal int cacheLastCount = -1;
        internal object lockView = new object();
        private int selectedSigType = -1;

        private readonly char[] imageMap = { 'L', 'H', 'A', 'S', 'L', 'H', 'A', 'S', 'T', 'U', 'X' };

        public MainForm()
        {
            // The static reference is set before InitializeComponent, so code reached during
            // component setup can already find the form.
            theMainForm = this;
            InitializeComponent();
            // Sites are assigned after InitializeComponent because the strips exist only from that
            // point.
            tsStatus.Site = new myIsite();  // necessary for correct colors when job blocking occurs, and maybe roaming.
            tsTrace.Site = new myIsite();
            tsData.Site = new myIsite();
            tsTools.Site = new myIsite();
            mainMenu.CanOverflow = true;  // necessary for correct colors when we add more toolstrips or widen them
            msTrace.CanOverflow = true;
            msStatus.CanOverflow = true;
            msData.CanOverflow = true;
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            Thread.CurrentThread.Name = "MainForm";
            winSplash = new Splash();
            Rectangle rcScreen = Screen.PrimaryScreen.WorkingArea;
            // Centers the splash in the primary working area. For a 1920x1040 area at (0,0) and a
            // 400x300 splash, this gives (760,370).
            winSplash.Location = new Point(rcScreen.Left + (rcScreen.Width - winSplash.Width) / 2,
                                                    rcScreen.Top + (rcScreen.Height - winSplash.Height) / 2);
            winSplash.Show();

            // Reads the 32-bit registry view of the local machine hive.
            regkeyCrestron = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).OpenSubKey(@"SOFTWARE\Crestron Electronics Inc.");
            // Loading stops after this message box: Application.Exit has closed the window
            // already.
            if (regkeyCrestron == null)
            {
                MessageBox.Show("Cannot find Crestron applications on this computer!");
                Application.Exit();
                return;
            }

            // Runs before any regKey read below, all of which depend on it.
            InitializeRegistry();

            // Mono's ToolStripPanel puts its strips into rows at its first layout and counts the
            // strip whose joining starts that layout twice; laid out now, before any strip moves,
            // each strip joins its row once and in the order joined.
            tspMain.PerformLayout();

            // set up toolstrips and docking windows
            ToolWindowMenuInfo tooldatainfo = new ToolWindowMenuInfo() { viewmenuitem = menuShowData, mainmenuitem = menuIncomingData, floatmenustrip = msData,
                                                                       floatmenuorder = new ToolStripMenuItem[] { menuDataEdit, menuDataFile }};
            // Each dock window's Tag carries its ToolWindowMenuInfo. The Tags must be set before
            // BuildMainMenu walks the dock windows.
            toolWindowData.Tag = tooldatainfo;
            ToolWindowMenuInfo toolstatusinfo = new ToolWindowMenuInfo() { viewmenuitem = menuShowStatus, mainmenuitem = menuStatusWindow, floatmenustrip = msStatus,
                                                                          floatmenuorder = new ToolStripMenuItem[] { menuStatusSignals, menuStatusModify, menuStatusView, menuStatusFile }};
            toolWindowStatus.Tag = toolstatusinfo;
            ToolWindowMenuInfo tooltraceinfo = new ToolWindowMenuInfo() { viewmenuitem = menuShowTrace, mainmenuitem = menuTraceWindow, floatmenustrip = msTrace,
                                                                         floatmenuorder = new ToolStripMenuItem[] { menuTraceEdit, menuTraceSignals, menuTraceView, menuTraceOptions, menuTraceFile } };
            toolWindowTrace.Tag = tooltraceinfo;

            dlgStatusAddTreeview = new Add_Status_Signals_RadTree(this);
            // The size is captured before LoadContent, and the window title is saved and put back
            // around the load.
            Size size = dlgStatusAddTreeview.Size;  // it shrinks here when we load
            string title = toolWindowLogic.Text;
            toolWindowLogic.LoadContent(dlgStatusAddTreeview);
            toolWindowLogic.Text = title;
            toolWindowLogic.DefaultFloatingSize = size;
            // The logic window's menu info gives only a float menu strip and no floatmenuorder.
            ToolWindowMenuInfo toollogicinfo = new ToolWindowMenuInfo() { viewmenuitem = menuShowLogicTree, mainmenuitem = menuLogicTree, floatmenustrip = dlgStatusAddTreeview.msLogic};
            toolWindowLogic.Tag = toollogicinfo;

            // arrange three equal ones on the main form
            toolWindowLogic.ClientSize = new Size(this.ClientRectangle.Width / 3, toolWindowLogic.ClientSize.Height);
            // The three windows share one client size, a third of the form width. A 1200-pixel
            // client area gives each window 400.
            toolWindowStatus.ClientSize = toolWindowLogic.ClientSize;
            toolWindowTrace.ClientSize = toolWindowLogic.ClientSize;

            // setup other sizes
            toolWindowData.AutoHideSize = toolWindowData.ClientSize;
            // Default floating and auto-hide sizes come from this initial layout, before any saved
            // layout is applied.
            toolWindowData.DefaultFloatingSize = toolWindowData.ClientSize;
            toolWindowStatus.DefaultFloatingSize = toolWindowStatus.ClientSize;
            toolWindowStatus.AutoHideSize = toolWindowStatus.ClientSize;
            toolWindowTrace.DefaultFloatingSize = toolWindowTrace.ClientSize;
            toolWindowTrace.AutoHideSize = toolWindowTrace.ClientSize;
            toolWindowLogic.AutoHideSize = toolWindowLogic.ClientSize;

            // This Tag holds the bookmarks drop-down handler as an EventHandler.
            menuBookmarks.Tag = new EventHandler(menuBookmarks_DropDownOpening);

            foreach (DockWindow window in radDock1.DockWindows)
            {
                BuildMainMenu(window);
            }

            InitializeCommunications();

            SetCaption();

            // restore positions.  must do after dlgStatusAddTreeview created, since it determines the size of the logic tree window
            Size szWindow = (Size)converterSize.ConvertFromString(regKey.QueryStringValue("WindowSize", converterSize.ConvertToString(Size.Empty)));
            if (!szWindow.IsEmpty)
            {
                Size = szWindow;    // because after load, size of this screen doesn't match the size windows treats it as
            }
            else
            {
                MainForm_Resize(this, EventArgs.Empty);
            }

            Point pointWindow = (Point)converterPoint.ConvertFromString(regKey.QueryStringValue("WindowLocation", converterPoint.ConvertToString(Point.Empty)));
            // A saved location of (0,0) equals Point.Empty, so it is treated the same as no saved
            // location.
            if (!pointWindow.IsEmpty)
                Location = pointWindow;

            string xml = regKey.QueryStringValue("WindowConfigurationXML", null);
            if (xml != null)
            {
                using (StringReader reader = new StringReader(xml))
                {
                    // The saved dock layout replaces the current one, so the View menu checks are
                    // then brought into line with each window's new DockState.
                    radDock1.LoadFromXml(reader);
                }

                menuShowData.Checked = toolWindowData.DockState != DockState.Hidden;
                menuShowStatus.Checked = toolWindowStatus.DockState != DockState.Hidden;
                menuShowTrace.Checked = toolWindowTrace.DockState != DockState.Hidden;
                menuShowLogicTree.Checked = toolWindowLogic.DockState != DockState.Hidden;
            }

            foreach (DockWindow window in radDock1.DockWindows)
            {
                // The dock-state handler runs once for every window, whether or not a layout was
                // loaded, so state-dependent setup always happens.
                radDock1_DockStateChanged(radDock1, new DockWindowEventArgs(window));
            }

            // Toolbar rows are restored after the dock layout.
            LoadToolStripSettings();

            // Each font and color default is the control's current value written out as text, so a
            // missing registry entry round-trips to what the control already has.
            Font font = (Font)converterFont.ConvertFromString(regKey.QueryStringValue("StatusFont", converterFont.ConvertToString(lvStatus.Font)));
            Color color = (Color)converterColor.ConvertFromString(regKey.QueryStringValue("StatusFontColor", converterColor.ConvertToString(lvStatus.ForeColor)));
            if (font != null)
            {
                lvStatus.Font = font;
            }
            // A color stays unchanged when its value parses to Color.Empty.
            if (!color.IsEmpty)
                lvStatus.ForeColor = color;

            font = (Font)converterFont.ConvertFromString(regKey.QueryStringValue("TraceFont", converterFont.ConvertToString(lvTrace.Font)));
            color = (Color)converterColor.ConvertFromString(regKey.QueryStringValue("TraceFontColor", converterColor.ConvertToString(lvTrace.ForeColor)));
            if (font != null)
                lvTrace.Font = font;
            if (!color.IsEmpty)
                lvTrace.ForeColor = color;

            font = (Font)converterFont.ConvertFromString(regKey.QueryStringValue("DataFont", converterFont.ConvertToString(lvData.Font)));
            color = (Color)converterColor.ConvertFromString(regKey.QueryStringValue("DataFontColor", converterColor.ConvertToString(lvData.ForeColor)));
            if (font != null)
                lvData.Font = font;
            if (!color.IsEmpty)
                lvData.ForeColor = color;

            font = (Font)converterFont.ConvertFromString(regKey.QueryStringValue("LogicFont", converterFont.ConvertToString(dlgStatusAddTreeview.rtSmw.Font)));
            color = (Color)converterColor.ConvertFromString(regKey.QueryStringValue("LogicFontColor", converterColor.ConvertToString(dlgStatusAddTreeview.rtSmw.ForeColor)));
            if (font != null)
                dlgStatusAddTreeview.rtSmw.Font = font;
            if (!color.IsEmpty)
                dlgStatusAddTreeview.rtSmw.ForeColor = color;

            // now set state of these things.
            maxTraceSize = regKey.QueryDwordValue("TraceBufferSize", 10000);
            menuTraceAllSignals.Checked = regKey.QueryBooleanValue("TraceAllSignals", true);
            // The two trace scope items are kept opposite to each other.
            menuTraceStatusWindow.Checked = !menuTraceAllSignals.Checked;
            menuTraceTimeStamp.Checked = regKey.QueryBooleanValue("TimestampTrace", false);
            menuShowStringsAsHex.Checked = regKey.QueryBooleanValue("ShowStringsAsHex", false);
            menuShowAnalogsAsPercentage.Checked = regKey.QueryBooleanValue("ShowAnalogsAsPercentage", false);
            menuConnectOnOpen.Checked = regKey.QueryBooleanValue("ConnectOnOpen", false);
            menuShowAnalogs.Checked = regKey.QueryBooleanValue("ShowAnalogsInTrace", true);
            menuShowSerials.Checked = regKey.QueryBooleanValue("ShowSerialsInTrace", true);
            menuModuleTrace.Checked = regKey.QueryBooleanValue("ModuleTrace", false);
            menuDisplaySignalDrivingSources.Checked = regKey.QueryBooleanValue("DisplaySignalDrivingSources", false);
            menuBookmarkClearStatus.Checked = regKey.QueryBooleanValue("BookmarkClearStatus", true);
            menuAutoReopen.Checked = regKey.QueryBooleanValue("ReopenOnStartup", false);
            menuViewToolData.Checked = regKey.QueryBooleanValue("ShowDataToolbar", true);
            // Each toolbar's visibility follows its menu check, defaulting to shown.
            tsData.Visible = menuViewToolData.Checked;
            menuViewToolStatus.Checked = regKey.QueryBooleanValue("ShowStatusToolbar", true);
            tsStatus.Visible = menuViewToolStatus.Checked;
            menuViewToolTrace.Checked = regKey.QueryBooleanValue("ShowTraceToolbar", true);
            tsTrace.Visible = menuViewToolTrace.Checked;
            menuViewProgramControl.Checked = regKey.QueryBooleanValue("ShowProgramToolbar", true);
            tsTools.Visible = menuViewProgramControl.Checked;
            menuViewToolLogic.Checked = regKey.QueryBooleanValue("ShowLogicToolbar", true);
            dlgStatusAddTreeview.tsLogic.Visible = menuViewToolLogic.Checked;
            menuReportInvalidUserSIMPLFiles.Checked = regKey.QueryBooleanValue("ReportInvalidUserSIMPLFiles", false);

            nameAddressBook = regKey.QueryStringValue("AddressBook", null);

            // The timer is created stopped, with infinite due time and period, and is only armed
            // by a later Change call.
            timerValues = new System.Threading.Timer(GetCacheValues, this, Timeout.Infinite, Timeout.Infinite);
            // OnIdle runs each time the message loop goes idle, for as long as the form lives.
            Application.Idle += OnIdle;

            mruManager = new MRUManager();
            mruManager.Initialize(this, menuMRU, regKey.ShortName);
            // The caption is set again now that the recent-files list exists.
            SetCaption();

            // Both lists are created before the optional reopen below, which may fill them.
            listTrace = new ConcurrentList<TraceEvent>();
            listData = new ConcurrentList<ListDataItem>();

            // Only the most recent file is reopened, and only if the option is on and the file
            // still exists.
            if (menuAutoReopen.Checked && mruManager.Files.Length >= 1 && File.Exists(mruManager.Files[0]))
            {
                DoOpen(mruManager.Files[0]);
            }

            // Set last, so status updates are held back until every earlier step has finished.
            mainForm_Loaded = true;  // used to not send status updates before form loaded
        }

        /// <summary>
        /// Opens a recent file if it exists. Otherwise the user is told, and the entry is dropped
        /// from the recent list so it is not offered again.
        /// </summary>
        public void OpenMRUFile(string filename)
        {
            if (File.Exists(filename))
            {
                DoOpen(filename);
            }
            else
            {
                MessageBox.Show(string.Format("The file {0} is missing.",
                                filename), "Select MRU File",
                                MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

                // Remove the file from the MRU list.
                mruManager.Remove(filename);
            }
        }

        /// <summary>
        /// Refreshes the CAP and NUM indicators on every idle pass. It also keeps the trace
        /// scroll-lock menu in line with the Scroll Lock key.
        /// </summary>
        public void OnIdle(object sender, EventArgs e)
        {
            ssCapsLock.Text = (Control.IsKeyLocked(Keys.Capital)) ? "CAP" : "";
            ssNumLock.Text = (Control.IsKeyLocked(Keys.NumLock)) ? "NUM" : "";
            // bScrollLocked holds the last key state seen, so this block runs only when the key
            // actually toggles.
            if (bScrollLocked != Control.IsKeyLocked(Keys.Scroll))
            {
                bScrollLocked = !bScrollLocked;
                // The click handler is only invoked when the menu check disagrees with the key,
                // which stops a click from repeating the change.
                if (menuTraceScrollLock.Checked != Control.IsKeyLocked(Keys.Scroll))
                    menuTraceScrollLock_Click(sender, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Builds one display char per byte. Bytes from 0x20 up are converted straight to a char of
        /// the same code.
        /// </summary>
        internal string GetAsciiString(byte[] bytes)
        {
            StringBuilder sb = new StringBuilder(bytes.Length);
            for (int i = 0; i < bytes.Length; i++)
            {
                if (bytes[i] < 0x20)
                {
                    // Control bytes found in the table become a two-char escape. For example, byte
                    // 9 is at index 2, which gives a backslash followed by 't'.
                    int idx = Array.BinarySearch(specialbytes, bytes[i]);
                    if (idx >= 0)
                    {
                        sb.Append(string.Concat(@"\", specialchars[idx].ToString()));
                    }
                    else
                    {
                        // A control byte missing from the table, such as 0x1F, shows as '?'.
                        sb.Append('?');
                    }
                }
                else
                {
                    sb.Append(Convert.ToChar(bytes[i]));
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Each byte becomes a bracketed two-digit uppercase hex pair, so {0x0A, 0xFF} gives
        /// "[0A][FF]". An empty array gives an empty string.
        /// </summary>
        internal static string GetHexString(byte[] bytes)
        {
            StringBuilder sb = new StringBuilder();
            foreach (byte bytex in bytes)
            {
                sb.AppendFormat("[{0:X2}]", bytex);
            }
            return sb.ToString();
        }

        private void menuOpen_Click(object sender, EventArgs e)
        {
            // Cancelling the dialog leaves the current file untouched.
            if (ofDialog.ShowDialog() == DialogResult.Cancel)
                return;
            DoOpen(ofDialog.FileName);
        }
    }
}

/*
 * Keeps the main form's tool windows in order. It moves the trace and status toolstrips between
 * their dock windows and the main toolstrip panel, and resizes the list views under them. It also
 * checks and applies values typed into a toolstrip text box, syncs menus with dock state changes,
 * and saves the layout on close. Value entry runs Enter, KeyDown/KeyUp, Validating, then
 * Validated, and only a Return keypress arms the apply step through bEnterOK. The dock state
 * handlers cast each DockWindow's Tag to a ToolWindowMenuInfo, so every such window is expected to
 * carry one.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using Telerik.WinControls.UI.Docking;

namespace QuasaTo
{
    public partial class MainForm : Form, IMRUClient
    {
        /// <summary>
        /// Puts tsTrace inside the trace window when its menu strip is visible or the window is
        /// hidden, and joins it to tspMain otherwise. Either way it then re-runs the list's
        /// selection handler.
        /// </summary>
        private void msTrace_VisibleChanged(object sender, EventArgs e)
        {
            if (msTrace.Visible || toolWindowTrace.DockState == DockState.Hidden)
            {
                if (tspMain.Controls.Contains(tsTrace))
                {
                    // The strip's place on tspMain is kept in Tag, so the else branch can join it
                    // back where it was.
                    tsTrace.Tag = tsTrace.Location;
                    tspMain.Controls.Remove(tsTrace);
                }
                // Example: client height 300, menu 24 and a visible strip 25 give a list 251 high,
                // starting at the strip's bottom.
                lvTrace.Height = toolWindowTrace.ClientSize.Height - msTrace.Height - (tsTrace.Visible ? tsTrace.Height : 0);
                lvTrace.Top = tsTrace.Visible ? tsTrace.Bottom : msTrace.Bottom;
                tsTrace.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
                tsTrace.Dock = System.Windows.Forms.DockStyle.Top;
                toolWindowTrace.Controls.Add(tsTrace);
                // For controls docked Top, z-order decides how they stack among their siblings.
                tsTrace.BringToFront();
                // The name button shows only while the strip sits on tspMain.
                tsbTraceName.Visible = false;
            }
            else
            {
                // Undocked and given its grip before it leaves the window: under Mono a strip
                // changed after it left takes back its old place once the window system reports it.
                tsTrace.Dock = DockStyle.None;
                tsTrace.GripStyle = ToolStripGripStyle.Visible;
                toolWindowTrace.Controls.Remove(tsTrace);
                // With the strip gone, the list fills the whole client area from the top.
                lvTrace.Height = toolWindowTrace.ClientSize.Height;
                lvTrace.Top = 0;
                // Tag stays null if the strip was never on tspMain, so it joins row 0.
                if (tsTrace.Tag == null)
                    tspMain.Join(tsTrace, 0);
                else
                    tspMain.Join(tsTrace, (Point)tsTrace.Tag);
                tsbTraceName.Visible = true;
            }
            lvTrace_SelectedIndexChanged(lvTrace, EventArgs.Empty);
        }

        /// <summary>
        /// Mirrors the trace handler for tsStatus, lvStatus and the status window.
        /// </summary>
        private void msStatus_VisibleChanged(object sender, EventArgs e)
        {
            if (msStatus.Visible || toolWindowStatus.DockState == DockState.Hidden)
            {
                if (tspMain.Controls.Contains(tsStatus))
                {
                    tsStatus.Tag = tsStatus.Location;
                    tspMain.Controls.Remove(tsStatus);
                }
                lvStatus.Height = toolWindowStatus.ClientSize.Height - msStatus.Height - (tsStatus.Visible ? tsStatus.Height : 0);
                lvStatus.Top = tsStatus.Visible ? tsStatus.Bottom : msStatus.Bottom;
                tsStatus.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
                tsStatus.Dock = System.Windows.Forms.DockStyle.Top;
                toolWindowStatus.Controls.Add(tsStatus);
                tsStatus.BringToFront();
                tsbStatusName.Visible = false;
            }
            else
            {
                // Undocked and given its grip before it leaves the window: under Mono a strip
                // changed after it left takes back its old place once the window system reports it.
                tsStatus.Dock = DockStyle.None;
                tsStatus.GripStyle = ToolStripGripStyle.Visible;
                toolWindowStatus.Controls.Remove(tsStatus);
                lvStatus.Height = toolWindowStatus.ClientSize.Height;
                lvStatus.Top = 0;
                if (tsStatus.Tag == null)
                    tspMain.Join(tsStatus, 0);
                else
                    tspMain.Join(tsStatus, (Point)tsStatus.Tag);
                tsbStatusName.Visible = true;
            }
            lvStatus_SelectedIndexChanged(lvStatus, EventArgs.Empty);
        }

        /// <summary>
        /// Any typing clears the error state set in Validating. It restores the normal text colour
        /// and hides the error label. That label must be the item right after the text box in the
        /// same strip, or the cast fails.
        /// </summary>
        private void tstxtValue_TextChanged(object sender, EventArgs e)
        {
            ToolStripTextBox tstxt = (ToolStripTextBox)sender;
            tstxt.ForeColor = SystemColors.WindowText;
            ToolStrip ts = tstxt.GetCurrentParent();
            int idx = ts.Items.IndexOf(tstxt);
            ToolStripLabel tslbl = (ToolStripLabel)ts.Items[idx + 1];
            tslbl.Visible = false;
        }

        /// <summary>
        /// Applies the entry only when Return armed bEnterOK. Leaving the box any other way still
        /// validates it but changes nothing.
        /// </summary>
        private void tstxtValue_Validated(object sender, EventArgs e)
        {
            if (!bEnterOK)
            {
                return;
            }
            ToolStripTextBox tstxt = (ToolStripTextBox)sender;
            switch (selectedSigType)
            {
                // For analog signals, value was already parsed by Validating, so empty text is
                // skipped and nothing is sent.
                case 1:
                    if (tstxt.Text.Trim().Length > 0)
                        ModifyAnalogSignals(value);
                    break;
                case 2:
                    // Serial signals get the raw text, even when it is empty.
                    ModifySerialSignals(tstxt.Text);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Only analog entries (type 1) are checked. Empty text passes, and a hex, percent or
        /// decimal form is parsed into the shared value field.
        /// </summary>
        private void tstxtValue_Validating(object sender, CancelEventArgs e)
        {
            ToolStripTextBox tstxt = (ToolStripTextBox)sender;
            switch (selectedSigType)
            {
                case 1:
                    {
                        string s = tstxt.Text.Trim();
                        if (s.Length == 0)
                            break;
                        string msg;
                        // Example: "0x1F4" gives 500, and "0xffff" gives 65535 because the prefix
                        // check ignores case. "0x10000" overflows a ushort and fails.
                        if (s.StartsWith("0x", StringComparison.CurrentCultureIgnoreCase))
                        {
                            if (ushort.TryParse(s.Substring(2), System.Globalization.NumberStyles.HexNumber, null, out value))
                                break;
                            msg = "Invalid hex value.  Value must be between 0 and FFFF.";
                        }
                        else if (s.EndsWith("%"))
                        {
                            // Percent is scaled to the full ushort range with integer math: "50%"
                            // gives 50 * 65535 / 100 = 32767. The product fits in an int, even at
                            // 100.
                            if (ushort.TryParse(s.Substring(0, s.Length - 1), out value) && value <= 100)
                            {
                                value = (ushort)((value * ushort.MaxValue) / 100);
                                break;
                            }
                            msg = "Invalid percent value.  Value must be between 0 and 100.";
                        }
                        else
                        {
                            // Negative numbers and numbers above 65535 fail here.
                            if (ushort.TryParse(s, out value))
                                break;
                            msg = "Invalid decimal value.  Value must be between 0 and 65535.";
                        }
                        // Cancelling keeps focus in the box. The text is selected and shown red,
                        // and the label after the box shows the reason in its tooltip.
                        e.Cancel = true;
                        tstxt.Select(0, tstxt.Text.Length);
                        tstxt.ForeColor = Color.Red;
                        ToolStrip ts = tstxt.GetCurrentParent();
                        int idx = ts.Items.IndexOf(tstxt);
                        ToolStripLabel tslbl = (ToolStripLabel)ts.Items[idx + 1];
                        tslbl.ToolTipText = msg;
                        tslbl.Visible = true;
                        break;
                    }
                default:
                    break;
            }
        }

        /// <summary>
        /// Releasing Return arms the apply step and then moves focus to lvStatus. That focus change
        /// is what runs Validating and then Validated on the box.
        /// </summary>
        private void tstxtValue_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyData != Keys.Return)
                return;

            e.SuppressKeyPress = true;
            bEnterOK = true;
            lvStatus.Focus();
        }

        /// <summary>
        /// Return is suppressed on key down so the text box itself does not act on it.
        /// </summary>
        private void tstxtValue_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyData != Keys.Return)
                return;

            e.SuppressKeyPress = true;
        }

        /// <summary>
        /// Entering the box disarms the flag, so a Return from an earlier edit cannot make a later
        /// focus loss apply a value.
        /// </summary>
        private void tstxtValue_Enter(object sender, EventArgs e)
        {
            bEnterOK = false;
        }

        /// <summary>
        /// Re-lays out lvData only when the strip sits inside its window, using the same condition
        /// and math as the menu-strip handlers.
        /// </summary>
        private void tsData_VisibleChanged(object sender, EventArgs e)
        {
            if (!msData.Visible && (toolWindowData == null || toolWindowData.DockState != DockState.Hidden))
                return;
            lvData.Height = toolWindowData.ClientSize.Height - msData.Height - (tsData.Visible ? tsData.Height : 0);
            lvData.Top = tsData.Visible ? tsData.Bottom : msData.Bottom;
        }

        private void tsTrace_VisibleChanged(object sender, EventArgs e)
        {
            if (!msTrace.Visible && (toolWindowTrace == null || toolWindowTrace.DockState != DockState.Hidden))
                return;
            lvTrace.Height = toolWindowTrace.ClientSize.Height - msTrace.Height - (tsTrace.Visible ? tsTrace.Height : 0);
            lvTrace.Top = tsTrace.Visible ? tsTrace.Bottom : msTrace.Bottom;
        }

        private void tsStatus_VisibleChanged(object sender, EventArgs e)
        {
            if (!msStatus.Visible && (toolWindowStatus == null || toolWindowStatus.DockState != DockState.Hidden))
                return;
            lvStatus.Height = toolWindowStatus.ClientSize.Height - msStatus.Height - (tsStatus.Visible ? tsStatus.Height : 0);
            lvStatus.Top = tsStatus.Visible ? tsStatus.Bottom : msStatus.Bottom;
        }

        /// <summary>
        /// The file-changed dialog appears once, on the next activation after the flag is set, and
        /// then the flag is cleared.
        /// </summary>
        private void MainForm_Activated(object sender, EventArgs e)
        {
            if (!bFileChanged)
                return;
            ShowFileChangedDialog();
            bFileChanged = false;
        }

        /// <summary>
        /// Passes Telerik dock state changes to the three handlers below; any other state is
        /// ignored.
        /// </summary>
        private void radDock1_DockStateChanged(object sender, DockWindowEventArgs e)
        {
            DockWindow window = e.DockWindow;
            switch (window.DockState)
            {
                case DockState.Docked:
                    dockMgr_ContentDocked(window, EventArgs.Empty);
                    break;
                case DockState.Hidden:
                    dockMgr_ContentHidden(window, EventArgs.Empty);
                    break;
                case DockState.Floating:
                    dockMgr_ContentFloated(window, EventArgs.Empty);
                    break;
            }
        }

        /// <summary>
        /// A docked window shows its menu item on the main menu and hides its own floating menu
        /// strip. Nothing happens if either one is null.
        /// </summary>
        static void dockMgr_ContentDocked(DockWindow window, EventArgs cea)
        {
            ToolWindowMenuInfo mi = (ToolWindowMenuInfo)window.Tag;
            if (mi.mainmenuitem == null || mi.floatmenustrip == null)
                return;

            mi.mainmenuitem.Visible = true;
            mi.floatmenustrip.Visible = false;
        }

        /// <summary>
        /// A floating window is the reverse: the main menu item is hidden and the window's own
        /// strip is shown.
        /// </summary>
        static void dockMgr_ContentFloated(DockWindow window, EventArgs cea)
        {
            ToolWindowMenuInfo mi = (ToolWindowMenuInfo)window.Tag;
            if (mi.mainmenuitem == null || mi.floatmenustrip == null)
                return;

            mi.mainmenuitem.Visible = false;
            mi.floatmenustrip.Visible = true;
        }

        /// <summary>
        /// Unchecks the View menu entry. If the window still reports Docked, its menu moves to the
        /// floating strip. Unlike the two handlers above, there is no null check here.
        /// </summary>
        static void dockMgr_ContentHidden(DockWindow window, EventArgs cea)
        {
            ToolWindowMenuInfo mi = (ToolWindowMenuInfo)window.Tag;
            mi.viewmenuitem.Checked = false;
            if (window.DockState != DockState.Docked)
                return;

            mi.mainmenuitem.Visible = false;
            mi.floatmenustrip.Visible = true;
        }

        /// <summary>
        /// Checks the View menu entry and, for a docked window, puts its menu back on the main
        /// menu.
        /// </summary>
        static void dockMgr_ContentShown(DockWindow window, EventArgs cea)
        {
            ToolWindowMenuInfo mi = (ToolWindowMenuInfo)window.Tag;
            mi.viewmenuitem.Checked = true;
            if (window.DockState != DockState.Docked)
                return;

            mi.mainmenuitem.Visible = true;
            mi.floatmenustrip.Visible = false;
        }

        /// <summary>
        /// Runs when the toolbox process exits. It reopens communications if the process was
        /// started with TestMonitorCommOpen set to "Yes".
        /// </summary>
        void processToolbox_Exited(object sender, EventArgs e)
        {
            // Enable this form so it can be activated
            Enabled = true;

            if (processToolbox.StartInfo.EnvironmentVariables["TestMonitorCommOpen"] == "Yes")
            {
                OpenCommunications();
            }
            // The variable is removed so the next start with the same StartInfo does not inherit
            // it.
            processToolbox.StartInfo.EnvironmentVariables.Remove("TestMonitorCommOpen");
        }

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // An entry that failed validation (the toolbar value box) keeps the window open.
            if (e.Cancel)
                return;

            // Hide the form to give it the illusion of closing fast
            Visible = false;
            // Lets the hidden window be repainted away before the slower shutdown steps run.
            Application.DoEvents();

            if (bCommOpen)
            {
                CloseCommunications();
            }

            DoClose();

            // Each writer is closed and set to null, so a second pass finds nothing to close.
            if (wrLog != null)
            {
                wrLog.Close();
                wrLog = null;
            }
            if (wrDataLog != null)
            {
                wrDataLog.Close();
                wrDataLog = null;
            }

            // A refused start closes before InitializeRegistry: there is no key to keep the
            // layout in.
            if (regKey == null)
                return;

            using (StringWriter sw = new StringWriter())
            {
                // The dock layout is stored as one XML string in the registry value
                // WindowConfigurationXML.
                radDock1.SaveToXml(sw);
                regKey.SetValue("WindowConfigurationXML", sw.ToString(), RegistryValueKind.String);
            }

            // Toolstrip settings are saved only when regKey exists, after the dock layout.
            SaveToolStripSettings();
        }

        #region Dispose

        /// <summary>
        /// Disposes the designer's component container, then lets the base form release the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}

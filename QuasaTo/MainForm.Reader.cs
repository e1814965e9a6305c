/*
 * Reads the debug connection line by line on a reader thread and sorts what arrives into data
 * lines, trace lines and signal value changes; the same partial class also holds the form's list
 * view, menu-state, layout and connection stop/restart handlers. doCommRead splits each line at
 * telltale characters. Plain text goes to AddItemToDataList, trace text and signal events go to
 * AddItemToTraceList, and values of status signals are stored under each signal's rwLock. The
 * visible status range, cacheLastTop and cacheLastCount, is shared under lockView by the reader,
 * lvStatus_CacheVirtualItems, DoGetCacheValues and the reset paths, while syncRequests and
 * syncResponses are guarded by locking ssSyncProgress. StopConnection cancels the reader and
 * clears signal values before RestartConnection starts the threads again; after a forced stop
 * threadReader stays set, so the restart adds no second reader.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

using Renci.SshNet;
using Renci.SshNet.Common;

using Telerik.WinControls;
using Telerik.WinControls.UI;
using Telerik.WinControls.UI.Docking;


using QuasaTo.Properties;

namespace QuasaTo
{
    public partial class MainForm
    {
        /// <summary>
        /// Reader thread body. The outer loop reads one line; the inner loop then consumes that
        /// line piece by piece until it is empty. A branch can also abandon the rest of the line
        /// with break, after which the outer loop reads a fresh line.
        /// </summary>
        private void doCommRead()
        {
            // The token is captured once. StopConnection cancels this source and then replaces
            // ctsClose with a new one, so this loop keeps watching the source that was current
            // when the thread started.
            CancellationToken ctCancel = ctsClose.Token;
            
            // The reader also stops when the stream is gone or no longer readable, without waiting
            // for cancellation.
            while (!ctCancel.IsCancellationRequested &&
                   commstream != null && commstream.CanRead)
            {
                // Every exception in a pass is swallowed by the empty catch below, including the
                // OperationCanceledException that Wait throws once the token is cancelled; the
                // while condition is then re-checked, so a cancelled token ends the thread.
                try
                {
                    Task<string> taskReadLine = commrdr.ReadLineAsyncNoTimeout(false);

                    // Waiting with the token lets StopConnection end this wait even when no line
                    // ever arrives.
                    taskReadLine.Wait(ctCancel);

                    string s = taskReadLine.Result;

                    // A null line ends the reader loop for good, not just this pass.
                    if (s == null)
                        break;

                    int iLength;

                    // Each branch below either shortens s, empties it, or breaks out. This loop
                    // therefore ends once the line is used up or a forced restart has been
                    // triggered.
                    while ((iLength = s.Length) != 0)
                    {
                        // Strip off a leading ETX character
                        if (s[0] == '\x03')
                            s = s.Substring(1);
                        else
                        {
                            // Check for a trace line with a telltale to process
                            int iIndex;

                            // The three-character telltale is tested before the two-character one
                            // at the next branch because the shorter string is its prefix; testing
                            // the shorter first would take both kinds of line into the wrong
                            // branch.
                            if ((iIndex = s.IndexOf("\u00fa\u00e0\u0001")) != -1)
                            {
                                // Output any data item in progress
                                if (iIndex != 0)
                                {
                                    // Text in front of the telltale belongs to the data stream,
                                    // not to the trace.
                                    string sLine = s.Substring(0, iIndex);

                                    int iLineLength = sLine.Length;

                                    // A single character, or text ending in '>', is dropped rather
                                    // than listed; for example "abc>" is not added but "abc" is.
                                    if (iLineLength != 1 && sLine[iLineLength - 1] != '>')
                                    {
                                        // Text containing "Stopping Program" starts a forced
                                        // restart instead of being listed, and the break abandons
                                        // the rest of this line.
                                        if (sLine.IndexOf("Stopping Program") != -1)
                                        {
                                            DoForcedRestart();
                                            break;
                                        }

                                        AddItemToDataList(sLine, false);
                                    }
                                }

                                // Chop off the telltale
                                s = s.Substring(iIndex + 3);
                                
                                for (; ; )
                                {
                                    int iTrace = s.Length;

                                    // The loop keeps collecting while s is empty or starts with
                                    // ordinary text; a leading marker character means the trace
                                    // block is finished.
                                    if (iTrace == 0 || "\u00fb\u00fa\u0001".IndexOf(s[0]) == -1)
                                    {
                                        if (iTrace == 0)
                                        {
                                            Task<string> taskTrace = commrdr.ReadLineAsyncNoTimeout(false);

                                            taskTrace.Wait(ctCancel);

                                            s = taskTrace.Result;

                                            if (s == null)
                                                break;

                                            // Re-tests the freshly read line from the top of the
                                            // loop.
                                            continue;
                                        }

                                        // Get the trace line
                                        int iIndexTelltales = s.IndexOfAny(new[] { '\u00fb', '\u00fa', '\u0001' });

                                        // With no marker left, the whole remainder is one trace
                                        // line.
                                        if (iIndexTelltales == -1)
                                            iIndexTelltales = s.Length;

                                        // A TraceEvent with a traceLine and a null signal is shown
                                        // by lvTrace_RetrieveVirtualItem as red text; one with
                                        // both null would be drawn as a marker row instead.
                                        TraceEvent te = new TraceEvent
                                        {
                                            traceLine = s.Substring(0, iIndexTelltales),
                                            signal = null,
                                            value = null,
                                            timestamp = DateTime.Now
                                        };

                                        AddItemToTraceList(te);

                                        // Only the consumed text is removed, so the next pass sees
                                        // either a marker character or an empty string.
                                        s = s.Remove(0, iIndexTelltales);
                                    }
                                    else
                                        break;
                                }

                                // Chop off Debug Prompt
                                if (s[0] == '\u00fb')
                                    s = s.Substring(1);
                            }
                            // Check for a Debug Prompt with signals to process
                            else if ((iIndex = s.IndexOf("\u00fa\u00e0")) != -1)
                            {
                                // Output any data item in progress
                                if (iIndex != 0)
                                {
                                    // Same data-line handling as in the three-character branch:
                                    // drop single characters and text ending in '>', and restart
                                    // on "Stopping Program".
                                    string sLine = s.Substring(0, iIndex);

                                    int iLineLength = sLine.Length;

                                    if (iLineLength != 1 && sLine[iLineLength - 1] != '>')
                                    {
                                        if (sLine.IndexOf("Stopping Program") != -1)
                                        {
                                            DoForcedRestart();
                                            break;
                                        }

                                        AddItemToDataList(sLine, false);
                                    }
                                }

                                // Chop off the telltale
                                s = s.Substring(iIndex + 2);

                                for (; ; )
                                {
                                    int iTrace = s.Length;

                                    if (iTrace == 0 || "\u00fb\u00fa".IndexOf(s[0]) == -1)
                                    {
                                        if (iTrace == 0)
                                        {
                                            Task<string> taskTrace = commrdr.ReadLineAsyncNoTimeout(false);

                                            taskTrace.Wait(ctCancel);

                                            s = taskTrace.Result;

                                            if (s == null)
                                                break;

                                            continue;
                                        }

                                        // Get the trace line
                                        int iIndexTelltales = s.IndexOfAny(new[] { '\u00fb', '\u00fa' });

                                        if (iIndexTelltales == -1)
                                            iIndexTelltales = s.Length;

                                        TraceEvent te = new TraceEvent
                                        {
                                            traceLine = s.Substring(0, iIndexTelltales),
                                            signal = null,
                                            value = null,
                                            timestamp = DateTime.Now
                                        };

                                        AddItemToTraceList(te);

                                        s = s.Remove(0, iIndexTelltales);
                                    }
                                    else
                                        break;
                                }

                                // Chop off Debug Prompt
                                if (s[0] == '\u00fb')
                                    s = s.Substring(1);
                            }
                            // Check for signal telltale, ignoring signals issued from tracing keywords
                            else if (s[iLength - 1] == '\x01')
                            {
                                // Output any data item in progress
                                if (iLength != 1 && s[iLength - 2] != '>')
                                {
                                    // Output any data item in progress
                                    s = s.Substring(0, iLength - 1);

                                    if (s.IndexOf("Stopping Program") != -1)
                                    {
                                        DoForcedRestart();
                                        break;
                                    }

                                    AddItemToDataList(s, false);
                                }

                                // s is emptied before the signal message is read, so each continue
                                // below ends the inner loop and the outer loop reads a fresh line.
                                s = string.Empty;

                                // Read rest of signal telltale message
                                Task<string> taskSignal = commrdr.ReadLineAsyncNoTimeout(false);

                                taskSignal.Wait(ctCancel);

                                // The signal message has the form ID[:number]=data. For example,
                                // "1A:2=1" gives ID 0x1A (26), number 2 and data "1".
                                string[] ssSignal = taskSignal.Result.Split('=');

                                string[] ssNameNumber = ssSignal[0].Split(':');

                                // The ID is hexadecimal: "1A" parses to 26, the key looked up in
                                // dictSignal.
                                int iSignalID = Int32.Parse(ssNameNumber[0], NumberStyles.HexNumber);

                                // Ignore a control system number mismatch
                                if (ssNameNumber.Length > 1)
                                {
                                    // Signals are kept only when their number matches this
                                    // program. With iProgramNumber 3, number 1 is skipped, number
                                    // 3 is kept and number 2 is skipped. With iProgramNumber 1,
                                    // number 1 is kept. A message with no number part is always
                                    // kept.
                                    int iSignalNumber = Int32.Parse(ssNameNumber[1]);

                                    if ((iSignalNumber == 1 && iProgramNumber > 1) ||
                                         (iSignalNumber > 1 && iSignalNumber != iProgramNumber))
                                        continue;
                                }

                                string sData = ssSignal[1];

                                // An ID with no known Signal is answered with an ignore command
                                // for that ID and then skipped. Writing under lock(commwr) keeps
                                // it from interleaving with the writes StopConnection makes under
                                // the same lock.
                                if (!dictSignal.TryGetValue(iSignalID, out Signal sig))
                                {
                                    // Eliminate that signal in the SSH client
                                    lock (commwr)
                                    {
                                        commwr.Write("dbgsignal{1} {0} ignore on\r", iSignalID, sProgramInstance);
                                        continue;
                                    }
                                }

                                // Check if we want to show the signal at all
                                if (sig.bValueRequested || sig.bStatus || menuTraceAllSignals.Checked)
                                {
                                    // The decisions are made while the exclusive lock is held but
                                    // acted on after it is released, so DoRedraw, the dialog
                                    // update and the progress bar run without holding sig.rwLock.
                                    bool bRedraw = false;
                                    bool bSetChanged = false;
                                    bool bInSetChanged = false;
                                    object oValue = null;

                                    using (sig.rwLock.AcquireExclusive())
                                    {
                                        // Convert the string to the appropriate data type

                                        switch (sig.type)
                                        {
                                            case 0:         // digital signal
                                                // Digital values arrive as an integer; any nonzero
                                                // number becomes true, 0 becomes false.
                                                oValue = Convert.ToBoolean(Convert.ToInt32(sData));
                                                break;
                                                        case 1:         // analog signal
                                                // Analog values are parsed as decimal integers.
                                                oValue = Convert.ToInt32(sData);
                                                break;
                                            case 2:         // serial signal (these might contain binary data)
                                                // Serial data is split at '[', and each piece after
                                                // the first starts with two hex digits giving one
                                                // byte. For example, "x[41[0D" gives bytes 0x41 and
                                                // 0x0D; text before the first '[' and any characters
                                                // after the two digits are ignored. A type other
                                                // than 0, 1 or 2 leaves oValue null.
                                                string[] ssValue = ssSignal[1].Split('[');
                                                byte[] rgBytes = new byte[ssValue.Length - 1];

                                                for (int i = 1; i < ssValue.Length; i++)
                                                    rgBytes[i - 1] = Byte.Parse(ssValue[i].Substring(0, 2), NumberStyles.HexNumber);

                                                oValue = rgBytes;
                                                break;
                                        }

                                        // Only signals in the status set store the new value;
                                        // other signals are just traced.
                                        if (sig.bStatus)
                                        {
                                            bSetChanged = true;
                                            bInSetChanged = true;

                                            int iStatusIndex = setStatus.IndexOf(sig);

                                            lock (lockView)
                                            {
                                                // Only rows inside the range recorded by
                                                // lvStatus_CacheVirtualItems are redrawn. With top
                                                // 10 and count 20, rows 10 to 29 are redrawn. After
                                                // a reset to -1 and -1, every index is at least -2,
                                                // so none counts as visible.
                                                if (iStatusIndex < cacheLastTop || iStatusIndex >= (cacheLastTop + cacheLastCount))
                                                    bInSetChanged = false;
                                            }

                                            // The first value after a reset counts as one sync
                                            // response. StopConnection nulls the values so that
                                            // this count starts again.
                                            if (sig.value == null)
                                            {
                                                lock (ssSyncProgress)
                                                    syncResponses++;

                                                bRedraw = true;
                                            }

                                            // Change the signal to the new value
                                            sig.value = oValue;
                                        }
                                    }

                                    if (bInSetChanged)
                                        DoRedraw(sig);

                                    if (bSetChanged)
                                        dlgStatusAddTreeview.ChangeSignalValue(sig);

                                    if (bRedraw)
                                        SetProgressBarValue();

                                    // A value that was explicitly requested is consumed once: the
                                    // flag is cleared and the value is not traced. The lock is
                                    // converted back to shared before leaving, the mode in which
                                    // the using block entered.
                                    using (sig.rwLock.AcquireShared())
                                    {
                                        if (sig.bValueRequested)
                                        {
                                            sig.rwLock.SpinConvertSharedToExclusive();
                                            sig.bValueRequested = false;
                                            sig.rwLock.ConvertExclusiveToShared();
                                            continue;
                                        }

                                        // Paused tracing and excluded signals still update the
                                        // status view above; they are only kept out of the trace
                                        // list.
                                        if (tracePaused || sig.bExcluded)
                                            continue;

                                        // Skip the signal if the type is disabled in the trace
                                        if ((sig.type == 1 && !menuShowAnalogs.Checked) ||
                                            (sig.type == 2 && !menuShowSerials.Checked))
                                            continue;

                                        // Skip hidden signals
                                        if (sig.name[0] == ':' && !menuModuleTrace.Checked)
                                            continue;
                                    }

                                    // The event is built after the lock is released. It carries
                                    // the parsed oValue rather than sig.value, because only status
                                    // signals store their value.
                                    TraceEvent te = new TraceEvent
                                    {
                                        signal = sig,
                                        value = oValue,
                                        timestamp = DateTime.Now,
                                        traceLine = null
                                    };

                                    // Add the signal to the trace data set
                                    AddItemToTraceList(te);
                                }
                            }
                            else
                            {
                                // Apparently, a trace line never had a telltale

                                // Output any data item in progress
                                if (s[iLength - 1] != '>')
                                {
                                    // A line without any telltale is listed unless it ends in '>'.
                                    // Unlike the branches above, a one-character line is listed
                                    // too.
                                    if (s.IndexOf("Stopping Program") != -1)
                                    {
                                        DoForcedRestart();
                                        break;
                                    }

                                    AddItemToDataList(s, false);
                                }

                                // Done processing data item
                                s = string.Empty;
                            }
                        }
                    }
                }
                catch (Exception)
                { }
            }
        }

        // Records the range of cached status items
        private void lvStatus_CacheVirtualItems(object sender, CacheVirtualItemsEventArgs e)
        {
            lock (lockView)
            {
                // Both cached fields are read and written under lockView because the reader thread
                // and DoGetCacheValues read them from other threads.
                if (e.StartIndex == cacheLastTop && e.EndIndex == cacheLastTop + cacheLastCount)
                    return;

                cacheLastTop = e.StartIndex;
                // The count includes both ends: StartIndex 10 and EndIndex 29 give a count of 20,
                // which the reader's visibility test and DoGetCacheValues treat as rows 10 to 29.
                cacheLastCount = e.EndIndex - cacheLastTop + 1;
            }
        }

        // Get Cache Values
        private static void GetCacheValues(object state)
        {
            ((MainForm)state).DoGetCacheValues();
        }

        private void DoGetCacheValues()
        {
            // Switches the timer off so this callback does not fire again until the timer is
            // changed elsewhere.
            timerValues.Change(Timeout.Infinite, Timeout.Infinite);

            lock (lockView)
            {
                // Walks the visible rows from bottom to top while holding lockView, so the range
                // cannot change mid-loop. With top -1 and count -1, the loop starts at -3 and runs
                // zero times.
                for (int iIndex = cacheLastTop + cacheLastCount - 1; iIndex >= cacheLastTop; iIndex--)
                {
                    Signal sig = setStatus.Values[iIndex];

                    // Each visible signal is queued with the second argument true, which the call
                    // in SetSignalStatus leaves out.
                    QueueStatusChange(sig, true);
                }
            }
        }

        // Exits the program if the form is closed by the main Debug Info window
        private void MainForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Closing this form ends the whole application, not just this window.
            Application.Exit();
        }

        // Record the size and window state
        private void MainForm_Resize(object sender, EventArgs e)
        {
            // bLoading keeps the restore in MainForm_Shown from writing settings back while it
            // applies them.
            if (!bLoading)
            {
                regKey.SetValue("WindowState", (int)WindowState);

                // The size is saved only in the normal state, so a maximized size does not
                // overwrite the size to restore.
                if (WindowState == FormWindowState.Normal)
                    regKey.SetValue("WindowSize", converterSize.ConvertToString(Size));
            }
        }

        // Record window location if window is in normal state
        private void MainForm_Move(object sender, EventArgs e)
        {
            if (!bLoading && WindowState == FormWindowState.Normal)
                regKey.SetValue("WindowLocation", converterPoint.ConvertToString(Location));
        }

        // Set your initial window state
        private void MainForm_Shown(object sender, EventArgs e)
        {
            // The saved window state is applied only after the form is shown, and only then is
            // saving turned back on. A refused start has no settings to apply.
            if (regKey == null)
                return;
            // A missing value defaults to 0, which is FormWindowState.Normal.
            WindowState = (FormWindowState)regKey.QueryDwordValue("WindowState", 0);

            // Cleared after the assignment, so the Resize event raised by setting WindowState is
            // not saved.
            bLoading = false;
        }

        // Retrieve and format items for a virtual list
        private void lvTrace_RetrieveVirtualItem(object sender, RetrieveVirtualItemEventArgs e)
        {
            // Virtual-mode callback: items are built on demand from listTrace by index, not stored
            // in the control.
            TraceEvent te = listTrace[e.ItemIndex];
            Signal signal = te.signal;
            string sTrace = te.traceLine;
            string sText;

            // Return marker if signal or trace is null
            if (signal == null && sTrace == null)
            {
                // A marker row shows only its timestamp, drawn bold on red.
                sText = String.Format("{0:MM/dd/yy HH:mm:ss:fff}", te.timestamp);

                e.Item = new ListViewItem(sText)
                {
                    ImageIndex = 8,
                    ToolTipText = sText,
                    BackColor = Color.Red,
                    Font = new Font(lvTrace.Font, FontStyle.Bold)
                };

                return;
            }

            if (sTrace != null)
                sText = sTrace;
            else
            {
                // The name and value are read under the shared lock so that they match a
                // consistent write from the reader thread.
                using (signal.rwLock.AcquireShared())
                {
                    // Build the display string
                    sText = signal.name + te.Value + GetDrivingSource(signal);
                }
            }

            // The 24-hour HH format, as in the marker row above.
            if (menuTraceTimeStamp.Checked)
                sText += String.Format(" ({0:MM/dd/yy HH:mm:ss:fff})", te.timestamp);

            // Create the item and show it
            e.Item = new ListViewItem(sText)
            {
                ImageIndex = te.ImageIndex,
                ToolTipText = sText,
                ForeColor = sTrace == null ? lvTrace.ForeColor : Color.Red
            };
        }

        // Catch a status tab selection change and modify the menu options
        private void lvStatus_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Recomputes which signal-changing commands apply to the current status selection.
            menuStatusRemoveSignal.Enabled = (lvStatus.SelectedIndices.Count != 0);

            // Find out if we have a single signal type to modify

            bool bSameType = true;
            int iType = -1;
            bool bInclude = false;
            bool bExclude = false;

            if (lvStatus.SelectedIndices.Count != 0)
            {
                foreach (int i in lvStatus.SelectedIndices)
                {
                    Signal si = setStatus.Values[i];

                    using (si.rwLock.AcquireShared())
                    {
                        // The first selected signal sets the type. Any later signal of another
                        // type, or a digital signal whose flags equal 1, clears bSameType and
                        // stops the scan. Include and exclude state is then known only for the
                        // signals scanned before that point.
                        if (iType == -1)
                            iType = si.type;
                        else
                        {
                            if (si.type != iType)
                            {
                                bSameType = false;
                                break;
                            }
                        }

                        if (si.type == 0 && si.flags == 1)
                        {
                            bSameType = false;
                            break;
                        }

                        // Look at the include/exclude state
                        if (si.bExcluded)
                            bInclude = true;
                        else
                            bExclude = true;
                    }
                }
            }
            else
                bSameType = false;

            // selectedSigType is -1 for an empty or mixed selection. For example, two analog
            // signals give 1, while an analog and a digital signal give -1.
            selectedSigType = bSameType && lvStatus.SelectedIndices.Count != 0 ? iType : -1;

            // Signal values can only be changed while a connection is open.
            bool bModifyOK = bCommOpen && bSameType;

            // These signal changing things are disabled for processed/parsed signals (bit 0 of flags), so we don't change that
            bool bBooleanModifyOK = bModifyOK && iType == 0;

            menuSignalHigh.Enabled = bBooleanModifyOK;
            menuSignalLow.Enabled = bBooleanModifyOK;
            menuPulseHigh.Enabled = bBooleanModifyOK;
            menuPulseLow.Enabled = bBooleanModifyOK;

            tsbStatusSignalHigh.Enabled = bBooleanModifyOK;
            tsbStatusSignalLow.Enabled = bBooleanModifyOK;
            tsbStatusPulseHigh.Enabled = bBooleanModifyOK;
            tsbStatusPulseLow.Enabled = bBooleanModifyOK;

            cmenuStatusAssertSignal.Enabled = bBooleanModifyOK;
            cmenuStatusDeassertSignal.Enabled = bBooleanModifyOK;
            cmenuStatusPositivePulseSignal.Enabled = bBooleanModifyOK;
            cmenuStatusNegativePulseSignal.Enabled = bBooleanModifyOK;

            menuSetAnalog.Enabled = bModifyOK && iType == 1;
            tsbStatusSetAnalog.Enabled = bModifyOK && iType == 1;
            cmenuStatusModifyAnalogSignal.Enabled = bModifyOK && iType == 1;

            menuSetSerial.Enabled = bModifyOK && iType == 2;
            tsbStatusSetSerial.Enabled = bModifyOK && iType == 2;
            cmenuStatusModifySerialSignal.Enabled = bModifyOK && iType == 2;

            tstxtStatusValue.Enabled = bModifyOK && (iType == 1 || iType == 2);

            cmenuStatusIncludeSignalInTrace.Enabled = bInclude;
            cmenuStatusExcludeSignalFromTrace.Enabled = bExclude;

            // Routing can be shown only for a single signal, and only while the tree dialog is
            // open and holds nodes.
            menuStatusShowSignalRouting.Enabled = (lvStatus.SelectedIndices.Count == 1 && dlgStatusAddTreeview != null &&
                dlgStatusAddTreeview.Visible && dlgStatusAddTreeview.rtSmw.Nodes.Count != 0);

            cmenuStatusShowSignalRouting.Enabled = menuStatusShowSignalRouting.Enabled;
        }

        // Catch a trace tab selection change and modify the menu options
        private void lvTrace_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Figure out if any of the selected signals [signals] are already in the Status view

            bool bExclude = false;
            // bSelect turns on when any selected signal is not yet in the status set. Text trace
            // lines, which have no signal, count for neither flag.
            bool bSelect = false;

            if (lvTrace.SelectedIndices.Count != 0)
            {
                foreach (int i in lvTrace.SelectedIndices)
                {
                    Signal sig = listTrace[i].signal;

                    if (sig != null)
                    {
                        using (sig.rwLock.AcquireShared())
                        {
                            if (!sig.bExcluded)
                                bExclude = true;

                            if (!sig.bStatus)
                                bSelect = true;
                        }
                    }
                }
            }

            menuStatusAddSelectedSignals.Enabled = lvTrace.SelectedIndices.Count != 0 && bSelect;
            menuTraceAddSignalsToStatus.Enabled = lvTrace.SelectedIndices.Count != 0 && bSelect;
            cmenuTraceAddSignalToStatus.Enabled = lvTrace.SelectedIndices.Count != 0 && bSelect;

            menuTraceExcludeSelectSignals.Enabled = lvTrace.SelectedIndices.Count != 0 && bExclude;
            cmenuTraceExcludeSignalFromTrace.Enabled = lvTrace.SelectedIndices.Count != 0 && bExclude;

            menuTraceShowSignalRouting.Enabled = lvTrace.SelectedIndices.Count == 1 && dlgStatusAddTreeview != null &&
                                                  dlgStatusAddTreeview.Visible && dlgStatusAddTreeview.rtSmw.Nodes.Count != 0;

            cmenuTraceShowSignalRouting.Enabled = menuTraceShowSignalRouting.Enabled;
        }

        // Called when the trace tab selection changes
        private void lvTrace_VirtualItemsSelectionRangeChanged(object sender, ListViewVirtualItemsSelectionRangeChangedEventArgs e)
        {
            // Range selections in a virtual list arrive through this event rather than
            // SelectedIndexChanged, so the same menu update is run here.
            lvTrace_SelectedIndexChanged(sender, EventArgs.Empty);
        }

        // Called when the status tab selection changes
        private void lvStatus_VirtualItemsSelectionRangeChanged(object sender, ListViewVirtualItemsSelectionRangeChangedEventArgs e)
        {
            // Same forwarding for the status list, so range selections refresh its commands too.
            lvStatus_SelectedIndexChanged(sender, EventArgs.Empty);
        }

        // Make the status bar flash scroll lock if it's turned on
        private void timerFlash_Tick(object sender, EventArgs e)
        {
            if (!menuTraceScrollLock.Checked)
                return;

            // Alternating between the text and an empty string on each tick makes the indicator
            // blink.
            ssScrollLock.Text = ssScrollLock.Text.Length == 0 ? "SCROLL LOCK" : String.Empty;
        }

        private void lvData_RetrieveVirtualItem(object sender, RetrieveVirtualItemEventArgs e)
        {
            // Debug-output lines are indented by five spaces and drawn in red. The tooltip shows
            // the unindented text, and Tag carries the flag.
            ListDataItem ldi = listData[e.ItemIndex];

            e.Item = new ListViewItem((ldi.debugOutput ? "     " : "") + ldi.line)
            {
                ToolTipText = ldi.line,
                ForeColor = ldi.debugOutput ? Color.Red : lvData.ForeColor,
                Tag = ldi.debugOutput
            };
        }

        private void ShowFileChangedDialog()
        {
			// Exchange returns the previous value. A 1 means a dialog is already open, so a second
			// change notice is dropped instead of stacking dialogs.
			if (Interlocked.Exchange(ref iDialogLock, 1) != 0)
				return;

			// The finally block releases the flag even if the user declines or DoOpen throws.
			try
			{
				if (MessageBox.Show(this, "The program being tested has changed on disk.  Do you want to reload it?", "Program Changed", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
					return;

				DoOpen(nameSMWFile);
			}
			finally
			{
				Interlocked.Exchange(ref iDialogLock, 0);
			}
        }

        private void fswSMW_Changed(object sender, FileSystemEventArgs e)
        {
            // React to .sig changes, and to .smw changes only while the SMW file is not newer than the SIG file
            string sExt = Path.GetExtension(e.Name).ToLower();

            if (sExt != ".sig")
            {
                // A .smw change is ignored when the SMW file is newer than the SIG file. For
                // example, an SMW written at 10:05 against a SIG from 10:00 is ignored. Other
                // extensions are ignored entirely.
                if (sExt != ".smw" || File.GetLastWriteTime(nameSMWFile) > File.GetLastWriteTime(nameSIGFile))
                    return;
            }

            // With no active form, the notice is deferred by setting bFileChanged instead of
            // opening a dialog.
            if (Form.ActiveForm != null)
                ShowFileChangedDialog();
            else
                bFileChanged = true;
        }

        internal void StopConnection(bool bForced)
        {
            // The flag, event and token are all raised together, so code waiting on any of them
            // sees the close.
            bClose = true;
            evwClose.Set();
            ctsClose.Cancel(bForced);

            if (!bForced)
            {
                // The reader gets five seconds to notice the cancellation before it is aborted. A
                // forced stop skips this and leaves threadReader set.
                if (!threadReader.Join(5000))
                    threadReader.Abort();

                threadReader = null;
            }


            // Resetting the flag and event and creating a new token source readies the next
            // reader; the old reader keeps the token it captured, which stays cancelled.
            bClose = false;
            evwClose.Reset();
            ctsClose = new CancellationTokenSource();

			// Clear out the changed signal lists
			bcNormal.Clear();
			// Pending queued changes from the old session are dropped.
			bcPriority.Clear();
			bcExclude.Clear();

            // Shut off server-side trace output (most likely not needed, but keep in!)
            if (!bForced)
            {
                try
                {
                    // The reset is sent twice, one second apart, under the writer lock; an
                    // IOException from a dead connection is ignored.
                    lock (commwr)
                    {
                        commwr.WriteLine("dbgsignal{0} reset", sProgramInstance);
                        commwr.Flush();
                        Thread.Sleep(1000);
                        commwr.WriteLine("dbgsignal{0} reset", sProgramInstance);
                        commwr.Flush();
                    }
                }
                catch (IOException)
                { }
            }

            // Can't lock on the read stream class "commrdr" because it would block waiting for the stream to close
            switch (commSettings.type)
            {
                // Network connections drop text buffered in the reader and flush the stream. A
                // serial port discards its own input buffer instead.
                case CommSettings.CommunicationsType.tcpip:
                case CommSettings.CommunicationsType.ssh:
                case CommSettings.CommunicationsType.auto:
                    try
                    {
                        commrdr.DiscardBufferedData();
                        FlushCommStream();
                    }
                    catch (IOException)
                    { }

                    break;

                case CommSettings.CommunicationsType.serial:
                    serialPort.DiscardInBuffer();

                    break;
            }


            // The status display shows the unsynchronized state until values arrive again.
            ssSyncProgress.Value = 0;
            ssStatusSync.Image = Resources.TRFFC10C;
            lvStatus.Cursor = Cursors.WaitCursor;

            // Every status signal loses its value and flags, so the reader's first new value for
            // it counts again as a sync response.
            foreach (Signal sig in setStatus.Values)
            {
                using (sig.rwLock.AcquireExclusive())
                {
                    sig.bValueRequested = false;
                    sig.value = null;
                    
                    sig.bLastExclusionState = false;
                    sig.bLastStatusState = false;
                }
            }

            lvStatus.Refresh();

            lvStatus_SelectedIndexChanged(lvStatus, EventArgs.Empty);

            lock (ssSyncProgress)
            {
                // The counters are reset under the same lock the reader uses to increment
                // syncResponses.
                syncRequests = 0;
                syncResponses = 0;
            }

            SetProgressBarValue();
        }

        /// <summary>
        /// A new background updater thread is started on every call, unlike the reader.
        /// </summary>
        internal void RestartConnection()
        {
            // Create the Debug Reader thread
            if (threadReader == null)
            {
                // A new reader starts only when StopConnection has cleared the old one.
                threadReader = new Thread(doCommRead) {Priority = ThreadPriority.AboveNormal, Name = "Reader"};
                threadReader.Start();
            }

            // Create the background updater thread
            threadBackgroundUpdates = new Thread(doBackgroundUpdates) {Priority = ThreadPriority.BelowNormal, Name = "BackgroundUpdates"};
            threadBackgroundUpdates.Start();


            lock (lockView)
            {
                // -1 and -1 make no row count as visible until the list view reports its range
                // again.
                cacheLastTop = -1;
                cacheLastCount = -1;
            }

            lvStatus.Refresh();

            DoUpdateRestart();
        }

        internal void SetSignalStatus(int handle, bool bStatus, bool bUpdate)
        {
            // The handle is resolved through dictHandle and passed on to the overload that takes a
            // Signal.
            Signal sig = dictHandle[handle];

            SetSignalStatus(sig, bStatus, bUpdate);
        }

        /// <summary>
        /// Moves a signal into or out of the status set and keeps syncResponses equal to the number
        /// of status signals that have a value. A call with the current state does nothing.
        /// </summary>
        internal void SetSignalStatus(Signal sig, bool bStatus, bool bUpdate)
        {
            // Get the current status
            using (sig.rwLock.AcquireExclusive())
            {
                if (bStatus == sig.bStatus)
                    return;

                // Change the status
                if (bStatus)
                {
                    sig.bStatus = true;

                    // setStatus is changed under its own lock as well as the signal's, because
                    // other threads index into it.
                    lock (setStatus)
                        setStatus.Add(sig);

                    if (sig.value != null)
                    {
                        lock (ssSyncProgress)
                            syncResponses++;
                    }

                    // A signal leaving setSignal here and rejoining it below keeps it in exactly
                    // one of the two sets.
                    setSignal.Remove(sig);
                }
                else
                {
                    sig.bStatus = false;

                    if (sig.value != null)
                    {
                        lock (ssSyncProgress)
                            syncResponses--;
                    }

                    // The value is cleared so that the signal counts as a new response if it is
                    // added again later.
                    sig.value = null;

                    setSignal.Add(sig);

                    lock (setStatus)
                        setStatus.Remove(sig);
                }
            }

            // The dialog, the queue and the bookmark flag are updated after the signal lock is
            // released.
            dlgStatusAddTreeview.ChangeSignalStatus(sig);
            QueueStatusChange(sig);
            modifiedBookmark = true;

            if (bUpdate)
                UpdateStatusWindow(true);
        }

        internal void SetSignalExclusion(int handle, bool bExclude, bool bUpdate)
        {
            Signal sig = dictHandle[handle];

            SetSignalExclusion(sig, bExclude, bUpdate);
        }

        internal void SetSignalExclusion(Signal sig, bool bExclude, bool bUpdate)
        {
            // Moves the signal between setExclude and setInclude; no-op when unchanged. Unlike
            // SetSignalStatus, no signal lock is taken here.
            if (bExclude == sig.bExcluded)
                return;

            if (bExclude)
            {
                setExclude.Add(sig);

                sig.bExcluded = true;

                setInclude.Remove(sig);
            }
            else
            {
                setInclude.Add(sig);

                sig.bExcluded = false;

                setExclude.Remove(sig);
            }

            dlgStatusAddTreeview.ChangeSignalExclude(sig);

            QueueExcludeChange(sig);

            // false skips the list-size reset and refreshes only the exclusions label and menus.
            if (bUpdate)
                UpdateStatusWindow(false);
        }

        internal void UpdateStatusWindow(bool bListChanged)
        {
            if (bListChanged)
            {
                // Resizing the virtual list between BeginUpdate and EndUpdate, after the cache
                // range is reset, keeps stale row indices out of the reader's visibility test.
                lvStatus.BeginUpdate();

                lock (lockView)
                {
                    cacheLastTop = -1;
                    cacheLastCount = -1;
                }

                lvStatus.VirtualListSize = setStatus.Count;

                lvStatus.EndUpdate();

                SetProgressBarValue();
                SetCaption();

                menuStatusRemoveAllSignals.Enabled = (setStatus.Count != 0);
            }

            // The label appears whenever at least one signal is excluded.
            ssExclusions.Text = setExclude.Count == 0 ? String.Empty : "Exclusions";

            lvStatus_SelectedIndexChanged(lvStatus, EventArgs.Empty);
            lvTrace_SelectedIndexChanged(lvTrace, EventArgs.Empty);
        }

        private void menuShowData_Click(object sender, EventArgs e)
        {
            // Toggles the checkmark first, then shows or hides the window to match it.
            menuShowData.Checked = !menuShowData.Checked;
        
            if (menuShowData.Checked)
                toolWindowData.Show();
            else
                toolWindowData.Hide();
        }

        private void menuShowStatus_Click(object sender, EventArgs e)
        {
            menuShowStatus.Checked = !menuShowStatus.Checked;
            
            if (menuShowStatus.Checked)
                toolWindowStatus.Show();
            else
                toolWindowStatus.Hide();
        }

        private void menuShowTrace_Click(object sender, EventArgs e)
        {
            menuShowTrace.Checked = !menuShowTrace.Checked;
            
            if (menuShowTrace.Checked)
                toolWindowTrace.Show();
            else
                toolWindowTrace.Hide();
        }

        private void lvData_SizeChanged(object sender, EventArgs e)
        {
            // The guard stops re-entry if setting the column width raises SizeChanged again.
            if (bDataSizing)
				return;

			bDataSizing = true;

			// The column fills the width left after the scroll bar and both borders; for example,
			// width 400, scrollbar 17 and border 2 give 400 - 17 - 4 = 379.
			lvData.Columns[0].Width = lvData.Width - SystemInformation.VerticalScrollBarWidth - 2*SystemInformation.Border3DSize.Width;

			bDataSizing = false;
        }

        private void lvStatus_SizeChanged(object sender, EventArgs e)
        {
            if (bStatusSizing)
				return;

			bStatusSizing = true;

			// Same fill-width rule as the data list, applied to the status column.
			lvStatus.Columns[0].Width = lvStatus.Width - SystemInformation.VerticalScrollBarWidth - 2*SystemInformation.Border3DSize.Width;

			bStatusSizing = false;
		}

        private void lvTrace_SizeChanged(object sender, EventArgs e)
        {
            if (bTraceSizing)
				return;

			bTraceSizing = true;

			// Same fill-width rule, applied to the trace column.
			lvTrace.Columns[0].Width = lvTrace.Width - SystemInformation.VerticalScrollBarWidth - 2*SystemInformation.Border3DSize.Width;

			bTraceSizing = false;
        }

        private void menuShowLogicTree_Click(object sender, EventArgs e)
        {
            menuShowLogicTree.Checked = !menuShowLogicTree.Checked;
            
            if (menuShowLogicTree.Checked)
                toolWindowLogic.Show();
            else
                toolWindowLogic.Hide();
        }

        // Catch a selection change and modify the menu options
        private void lvData_VirtualItemsSelectionRangeChanged(object sender, ListViewVirtualItemsSelectionRangeChangedEventArgs e)
        {
            // Copy is enabled on the menu, context menu and toolbar button together, from a single
            // test.
            menuDataCopy.Enabled = (lvData.SelectedIndices.Count != 0);
            cmenuDataCopy.Enabled = menuDataCopy.Enabled;
            tsbDataCopy.Enabled = cmenuDataCopy.Enabled;
        }

        // Catch a selection change and modify the menu options
        private void lvData_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Same rule as the range handler, for single-item selection changes.
            menuDataCopy.Enabled = (lvData.SelectedIndices.Count != 0);
            cmenuDataCopy.Enabled = menuDataCopy.Enabled;
            tsbDataCopy.Enabled = cmenuDataCopy.Enabled;
        }

        private void msData_VisibleChanged(object sender, EventArgs e)
        {
            // We're docked in the toolStripPanel
            if (msData.Visible || toolWindowData.DockState == DockState.Hidden)
            {
                // The strip is no longer attached so move/resize the adjacent controls
                if (tspMain.Controls.Contains(tsData))
                {
                    // Remember where the tsData strip was for restoration
                    tsData.Tag = tsData.Location;

                    tspMain.Controls.Remove(tsData);
                }

                // The list fills the window below the menu strip, and below the toolbar when that
                // is visible.
                lvData.Height = toolWindowData.ClientSize.Height - msData.Height - (tsData.Visible ? tsData.Height : 0);
                lvData.Top = tsData.Visible ? tsData.Bottom : msData.Bottom;
                tsData.GripStyle = ToolStripGripStyle.Hidden;
                // Docked to the top with its grip hidden, the strip becomes part of the tool
                // window.
                tsData.Dock = DockStyle.Top;

                // Attach the strip to the window
                toolWindowData.Controls.Add(tsData);
                
                tsData.BringToFront();
                
                tsbDataName.Visible = false;
            }
            // We're docked somewhere else (window caption visible so need to move things up)
            else
            {
                // Undocked and given its grip before it leaves the window: under Mono a strip
                // changed after it left takes back its old place once the window system reports it.
                tsData.Dock = DockStyle.None;
                tsData.GripStyle = ToolStripGripStyle.Visible;
                // The strip is attached so move/resize the adjacent controls
                toolWindowData.Controls.Remove(tsData);

                // With the strip gone, the list takes the whole client area.
                lvData.Height = toolWindowData.ClientSize.Height;
                lvData.Top = 0;
                
                // Put back the tsData strip
                if (tsData.Tag == null)
                    tspMain.Join(tsData, 0);
                else
                    tspMain.Join(tsData, (Point) tsData.Tag);

                tsbDataName.Visible = true;
            }
            
            // Re-runs the copy-command check because the layout change does not raise a selection
            // event.
            lvData_SelectedIndexChanged(lvData, EventArgs.Empty);
        }
    }
}

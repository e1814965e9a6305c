/*
 * Loads a compiled program's binary signal table (.sig) and its .smw description, which is
 * converted to XML, into the form's shared dictionaries and sorted sets. It then restores
 * exclusion, status and bookmark selections from a .ctm file, updates menus, and optionally
 * connects. DoOpen calls DoClose first, and DoClose writes the current selections back to the .ctm
 * in the same line formats DoOpen reads. The other methods keep the virtual list views, caption,
 * progress bar and connection controls in step with those sets, marshalling onto the UI thread
 * when called from elsewhere. DoForcedRestart either reuses the connection after the program
 * reinitializes or tears down the worker threads and reconnects.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
// ReSharper disable StringLiteralTypo
using System.Drawing;
using System.IO;
using System.Collections;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml.XPath;
using Microsoft.VisualBasic;
using NorroRix;
using Renci.SshNet;
using Telerik.WinControls.UI;
using static System.Math;

namespace QuasaTo
{
    using System.Runtime.CompilerServices;
    using static System.Convert;
    using static System.Enum;
    using static System.EventArgs;
    using static System.Threading.Thread;
    using static System.Windows.Forms.MessageBoxButtons;
    using static System.Windows.Forms.MessageBoxIcon;
    using static System.Windows.Forms.RichTextBoxFinds;
    using static Extensions;

    public partial class MainForm : Form,
        IMRUClient
    {
        #region Parse SIG and SMW files

        /// <summary>
        /// Accepts any file of a program and derives the .sig, .ctm and .smw names from its base
        /// path. When either required file is missing, or the .smw is newer than the .sig, it shows
        /// a message, removes the entry from the MRU list and returns with nothing loaded.
        /// </summary>
        private void DoOpen(string fileName)
        {
            // An open connection is stopped before the signal sets are replaced; the branch near
            // the end restarts it if bCommOpen is still set.
            if (bCommOpen) StopConnection(false);
            // Saves the previous program's selections to its .ctm while the old sets still exist.
            DoClose();

            // Shrinking the virtual list to zero stops RetrieveVirtualItem from being asked for
            // rows while setStatus is rebuilt. The selection handler then runs so dependent panels
            // follow the empty selection.
            lvStatus.VirtualListSize = 0;
            lvStatus.Refresh();
            lvStatus_SelectedIndexChanged(lvStatus, Empty);

            // Every early return below leaves nameSIGFile null, so a later DoClose writes no .ctm
            // for a failed open.
            nameSIGFile = nameSMWFile = null;
            SetCaption();

            // The MRU manager is created lazily on the first open and reused afterwards.
            if (mruManager == null)
            {
                mruManager = new MRUManager();
                mruManager.Initialize(this, menuMRU, regKey.ShortName);
            }

            menuStatusAddSignal   .Enabled =
            menuTraceExcludeSignals.Enabled = false;
            ssExclusions.Text     = string.Empty;

            // For example, "C:\P\Foo.smw" gives nameFile "C:\P\Foo" and then Foo.sig, Foo.ctm and
            // Foo.smw. The extension that was passed in plays no part.
            nameFile = Path.Combine(Path.GetDirectoryName(fileName),
                                    Path.GetFileNameWithoutExtension(fileName));
            nameSIGFile = nameFile + ".sig";
            nameCTMFile = nameFile + ".ctm";
            nameSMWFile = nameFile + ".smw";

            if (!File.Exists(nameSIGFile))
            {
                MessageBox.Show(this,
                    "The .SIG file is missing.  Have you compiled the program?");
                mruManager.Remove(fileName);
                nameSIGFile = null;
                return;
            }

            if (!File.Exists(nameSMWFile))
            {
                MessageBox.Show(this,
                    "The .SMW file corresponding to this .SIG file is missing!");
                mruManager.Remove(fileName);
                nameSIGFile = null;
                return;
            }
            // An .smw written after the .sig means the signal table was not rebuilt from the
            // current program.
            if (File.GetLastWriteTime(nameSMWFile) > File.GetLastWriteTime(nameSIGFile))
            {
                MessageBox.Show(this,
                    "The .SMW file is newer then the .SIG file. Have you compiled the program?");
                mruManager.Remove(fileName);
                nameSIGFile = null;
                return;
            }
            mruManager.Add(fileName);
            mruManager.CurrentDir = Path.GetDirectoryName(fileName);

            dlgStatusAddTreeview?.StartNewTree();

            // setMaster holds every kept signal keyed by its full name. dictModules groups the
            // "::" module signals by the module name derived from the name.
            setMaster  = new Dictionary<string, Signal>();
            dictModules = new Dictionary<string, SortedList<string, Signal>>();

            #region Read SIG file
            // Reads the text header up to and including the first ']', or to end of stream. For
            // example, "[RLSIG0001]" yields 11 characters, and the switch below picks the record
            // format from it.
            using (var sr = File.OpenText(nameSIGFile))
            {
                var list = new List<char>();
                char ch;
                do
                {
                    ch = (char) sr.Read();
                    list.Add(ch);
                }
                while (ch != ']' && !sr.EndOfStream);

                fileId = new string(list.ToArray());
            }

            switch (fileId)
            {
                case "[RLSIG0001]":
                    // Reopens the file as binary and skips the 11-character ASCII header. Each
                    // record is an Int16 total length, then the name, a UInt32 index, a type byte
                    // and a flags byte. The length covers those 8 fixed bytes, so a length of 20
                    // means a 12-character name.
                    using (var br = new BinaryReader(File.Open(nameSIGFile, FileMode.Open), Encoding.ASCII))
                    {
                        br.ReadChars(11);
                        while (br.PeekChar() != -1)
                        {
                            var count = br.ReadInt16() - 8;
                            var sig = new Signal
                            {
                                name = new string(br.ReadChars(count)),
                                index = (int) br.ReadUInt32(), //2x
                                type = br.ReadByte(), //2x1E
                                flags = br.ReadByte() //2x1F
                            };
                            // Records of type 128 are skipped and stored nowhere.
                            if (sig.type == 128) continue;
                            // Dictionary.Add throws on a duplicate signal name, which aborts the
                            // load.
                            setMaster.Add(sig.name, sig);
                            if (!sig.name.StartsWith("::")) continue;
                            // Only names that split into exactly four parts, with two empty
                            // leading parts, are grouped into modules.
                            var splitnames = sig.name.Split(':');
                            if (splitnames.Length != 4) continue; //"::1-RMC3:1:DigInContactor_2x0003

                            // Drops the first 2 and the last 9 characters of the final part. A
                            // 20-character part yields 9 characters starting at index 2. Any part
                            // shorter than 11 characters makes Substring throw.
                            var modulename = splitnames[3].Substring(2, splitnames[3].Length - 9 - 2);
                            if (!dictModules.TryGetValue(modulename, out var set))
                            {
                                set = new SortedList<string, Signal>();
                                dictModules.Add(modulename, set);
                            }
                            Extensions.Add(set, sig); // key: "::1-RMC3:1:DigInContactor_2x0003
                        }
                    }
                    break;
                case "[LOGOSSIG001.000]":
                    // The Unicode variant skips a fixed 17-byte header. Its length field counts
                    // bytes, so the name takes count/2 UTF-16 characters; a length of 32 gives 24
                    // bytes, which is 12 characters.
                    using (var br = new BinaryReader(File.Open(nameSIGFile, FileMode.Open), Encoding.Unicode))
                    {
                        br.ReadBytes(17);
                        while (br.PeekChar() != -1)
                        {
                            var count = br.ReadInt16() - 8;
                            var sig = new Signal
                            {
                                name = new string(br.ReadChars(count / 2)),
                                index = (int) br.ReadUInt32(), //2x
                                type = br.ReadByte(), //2x1E
                                flags = br.ReadByte() //2x1F
                            };
                            if (sig.type == 128) continue;
                            setMaster.Add(sig.name, sig);
                            if (!sig.name.StartsWith("::")) continue;
                            var splitnames = sig.name.Split(':');
                            if (splitnames.Length != 4) continue;

                            var modulename = splitnames[3].Substring(2, splitnames[3].Length - 9 - 2); //"INTERIOR_W1_checker -> INTERIOR_W1
                            if (!dictModules.TryGetValue(modulename, out var set))
                            {
                                set = new SortedList<string, Signal>();
                                dictModules.Add(modulename, set);
                            }
                            Extensions.Add(set, sig);
                        }
                    }
                    break;
                // Any other header is rejected the same way as a missing file.
                default:
                    MessageBox.Show(this, "Unknown .SIG file type");
                    mruManager.Remove(fileName);
                    nameSIGFile = null;
                    return;
            }
            #endregion

            // DoEvents between phases lets the window keep painting during a long load.
            Application.DoEvents();
            #region SMW file
            // Each Sg element's Nm attribute is matched to a loaded signal, and its H attribute
            // becomes that signal's handle. Sg names not in setMaster are ignored.
            var sw = new SimpleWindows();
            var xdoc = sw.ConvertSMWtoXML(nameSMWFile);
            var xnav = xdoc.CreateNavigator();
            var xnodeSg = xnav.Select("/root/Sg");
            // The scratch Signal only carries the name being looked up.
            using (var sig = new Signal())
                while (xnodeSg.MoveNext())
                {
                    var node = xnodeSg.Current;
                    sig.name = node.GetAttribute("Nm", ""); //Signal Name
                    if (setMaster.TryGetValue(sig.name, out var sigm))
                    {
                        sigm.handleSg = Convert.ToInt32(node.GetAttribute("H", "")); // Handle
                    }
                }
            #endregion
            Application.DoEvents();

            // Builds two lookups: one by the .sig index and one by the .smw handle. A handleSg of
            // 0 means no Sg element matched, so that signal gets no handle entry. Duplicate keys
            // overwrite, so the last one wins.
            dictSignal = new Dictionary<int, Signal>(setMaster.Count);
            dictHandle = new Dictionary<int, Signal>(setMaster.Count);
            foreach (var sig in setMaster.Values)
            {
                dictSignal[sig.index] = sig;
                if (sig.handleSg != 0) dictHandle[sig.handleSg] = sig;
            }
            Application.DoEvents();

            #region Device Information

            // Handle 1 is a synthetic root with parent 0 and an empty address, which ends the
            // parent walk in GetDrivingSource.
            dictDevice = new Dictionary<int, DeviceInfo>();
            var rootcomponent = new DeviceInfo
            {
                parent = 0,
                address = string.Empty,
                name = "<root>"
            };
            dictDevice.Add(1, rootcomponent);
            xnodeSg = xnav.Select("/root/Dv");
            while (xnodeSg.MoveNext())
            {
                var node = xnodeSg.Current;
                var handles = node.GetAttribute("H", "");
                var component = new DeviceInfo
                {
                    name = node.GetAttribute("Nm", ""), // Program name or Program slot:Process name. (Process name is used when there are more than 254  processes in a program in a compiler setting)
                    address = node.GetAttribute("Ad", "") // "0:2:0"
                };
                // A non-empty EtH attribute marks the device as IP-ID, which GetDrivingSource uses
                // for its label.
                if (node.GetAttribute("EtH", "") != string.Empty)
                    component.bIpid = true;
                component.parent = Convert.ToInt32(node.GetAttribute("PrH", ""));

                // H may hold one integer or a comma list of single handles and "start.end" ranges.
                // For example, "5,7.9" maps handles 5, 7, 8 and 9 to the same component. Pieces
                // with more than one dot are ignored, and a repeated handle makes Add throw.
                if (int.TryParse(handles, out int intHandle))
                {
                    dictDevice.Add(intHandle, component);
                }
                else
                    Array.ForEach(handles.Split(','), (range) =>
                    {
                        var handle = range.Split('.');
                        var handleStart = ToInt32(handle[0]);
                        if (handle.Length == 1)
                        {
                            dictDevice.Add(handleStart, component);
                            return;
                        }
                        if (handle.Length == 2)
                        {
                            var handleEnd = ToInt32(handle[1]);
                            for (var i = handleStart; i <= handleEnd; i++)
                            {
                                dictDevice.Add(i, component);
                            }
                        }
                    });
            }

            Application.DoEvents();
            // Selects Sm elements that have no mC attribute and do have n1O and DvH. Each output
            // O1..On that names a known signal handle links that signal to this Sm and to its
            // device.
            xnodeSg = xnav.Select("/root/Sm[not (@mC) and @n1O and @DvH]");
            while (xnodeSg.MoveNext())
            {
                var node = xnodeSg.Current;
                var n1O = Convert.ToInt32(node.GetAttribute("n1O", ""));
                // With n1O = 2, O1 = "17" and O2 missing, only handle 17 is processed, because a
                // missing attribute reads as an empty string.
                for (var i = 1; i <= n1O; i++)
                {
                    var nextSigHandle = node.GetAttribute($"O{i}", "");
                    if (nextSigHandle.Length == 0) continue;
                    var handleSignal = Convert.ToInt32(nextSigHandle);
                    if (!dictHandle.TryGetValue(handleSignal, out var sigm)) continue;
                    if (sigm.handleSm == null)
                        sigm.handleSm = new List<int>();
                    // The Sm handle is recorded even when the device lookup below fails, so
                    // handleSm and listDevice can differ in length.
                    sigm.handleSm.Add(Convert.ToInt32(node.GetAttribute("H", "")));

                    var handleDevice = Convert.ToInt32(node.GetAttribute("DvH", ""));
                    if (!dictDevice.TryGetValue(handleDevice, out var component)) continue;
                    if (sigm.listDevice == null)
                        sigm.listDevice = new List<DeviceInfo>();
                    sigm.listDevice.Add(component);
                }
            }
            Application.DoEvents();
            #endregion

            // Starting partition: every signal is addable (setSignal) and traced (setInclude), and
            // none are in status or excluded. The .ctm lines move signals between these pairs.
            setSignal  = new SortedList<string, Signal>(setMaster);
            setStatus  = new SortedList<string, Signal>();
            setInclude = new SortedList<string, Signal>(setSignal);
            setExclude = new SortedList<string, Signal>();

            // The .ctm holds exclusion lines "handle:name" first, then lines starting with ':'.
            // Status lines read ":B\:handle:name" and bookmark lines read ":Bname:handle:name".
            // The stored handle is ignored and matching is by name only.
            var file = new FileInfo(nameCTMFile);
            if (file.Exists)
            {
                using var sig = new Signal();
                using var sr  = file.OpenText();
                for (;;)
                {
                    if (sr.EndOfStream) break;
                    // The first line starting with ':' ends the exclusion section without being
                    // consumed.
                    if (sr.Peek() == ':') break;   // NNN:Signalname
                    // A module signal's name holds ':' itself, so it is read whole.
                    var s = sr.ReadLine().Split(new[] { ':' }, 2);
                    sig.name = s[1];
                    // Saved names that no longer exist in the program are dropped silently.
                    if (!setMaster.TryGetValue(sig, out var sigm)) continue;
                    // The flag changes under the signal's exclusive lock, and each set is locked
                    // while it changes.
                    using (sigm.rwLock.AcquireExclusive()) sigm.bExcluded = true;
                    lock (setExclude) Extensions.Add(setExclude, sigm);
                    lock (setInclude) Extensions.Remove(setInclude, sigm);
                }
                while (!sr.EndOfStream)
                {
                    // A limit of 4 keeps colons in the signal name. ":B\:12:a:b" splits into "",
                    // "B\", "12" and "a:b", and dropping the 'B' leaves t = "\".
                    var s = sr.ReadLine().Split(new[] { ':' }, 4);
                    var t = s[1].Substring(1);
                    // A "\" tag marks a status signal, which moves from the addable set into the
                    // status set.
                    if (t == "\\")    // :B\:NNN:Signalname
                    {
                        sig.name = s[3];
                        if (!setMaster.TryGetValue(sig, out var sigm)) continue;
                        using (sigm.rwLock.AcquireExclusive()) sigm.bStatus = true;
                        lock (setStatus) Extensions.Add(setStatus, sigm);
                        lock (setSignal) Extensions.Remove(setSignal, sigm);
                    }
                    else  // :Bbookmark:NNN:Signalname
                    {
                        sig.name = s[3];
                        if (!setMaster.TryGetValue(sig, out var sigm)) continue;
                        // Any other tag is a bookmark name. Its set is created on first use, and
                        // DoClose clears all of them.
                        if (!dictBookmarks.TryGetValue(t, out var set))
                        {
                            set = new SortedList<string, Signal>();
                            dictBookmarks.Add(t, set);
                        }
                        Extensions.Add(set, sigm);
                    }
                }
                sr.Close();
            }
            dlgStatusAddTreeview.BackgroundLoad(xdoc);

            // With both values at -1, the visible-range scan in DoRedraw runs no iterations until
            // the view records a real range.
            cacheLastTop   =
            cacheLastCount = -1;
            lvStatus.VirtualListSize = setStatus.Count;
            lvStatus.Refresh();

            SetCaption();
            // Connecting needs a known communications type.
            menuConnect.Enabled = commSettings.type != CommSettings.CommunicationsType.unknown;
            tsbConnect .Enabled = menuConnect.Enabled;
            menuStatusAddSignal   .Enabled = setSignal.Count != 0;
            menuStatusRemoveAllSignals.Enabled = setStatus.Count != 0;
            menuTraceExcludeSignals.Enabled = setInclude.Count != 0;
            menuStatusSave        .Enabled =
            menuBookmarks         .Enabled = true;
            ssExclusions.Text     = setExclude.Count == 0 ? string.Empty : "Exclusions";
            // When disconnected, auto-connect runs only if that option is checked. When still
            // connected, the connection restarts against the new signal sets.
            if (!bCommOpen)
            {
                if (menuConnectOnOpen.Checked && menuConnect.Enabled)
                    menuConnect_Click(menuConnect, Empty);
            }
            else RestartConnection();

            // Watches every file sharing the program's base name in its folder, so "Foo.*" covers
            // the .sig and the .smw. Watching starts only after a full load.
            fswSMW.Filter = Path.GetFileNameWithoutExtension(fileName) + ".*";
            fswSMW.Path = Path.GetDirectoryName(fileName);
            fswSMW.EnableRaisingEvents = true;
        }

        /// <summary>
        /// Does nothing when no program is loaded. Otherwise it overwrites the .ctm with
        /// exclusions, then status signals, then bookmarks, which is the order DoOpen expects. It
        /// then clears the bookmarks and the loaded-file marker.
        /// </summary>
        private void DoClose()
        {
            if (nameSIGFile == null) return;
            // The .ctm matches the watcher's filter, so watching is turned off before it is
            // written.
            fswSMW.EnableRaisingEvents = false;
            using (var sw = File.CreateText(nameCTMFile))
            {
                foreach (var sigm in setExclude.Values)
                {
                    sw.WriteLine($"{sigm.handleSg}:{sigm.name}");
                }
                foreach (var sigm in setStatus.Values)
                {
                    sw.WriteLine($@":B\:{sigm.handleSg}:{sigm.name}");
                }
                foreach (var entry in dictBookmarks)
                {
                    foreach (var sigm in entry.Value.Values)
                    {
                        sw.WriteLine($":B{entry.Key}:{sigm.handleSg}:{sigm.name}");
                    }
                }

                sw.Close();
            }
            // With nameSIGFile cleared, a second DoClose returns at once.
            nameSIGFile = null;
            dictBookmarks.Clear();
            loadedBookmark = null;
            SetCaption();
            dlgStatusAddTreeview?.AbortLoad();
        }

        #region Set Caption
        /// <summary>
        /// Builds the title as "QuasaTo : path (connection) [bookmark*]". Each part is left out
        /// when it does not apply, and the '*' appears only when the loaded bookmark is modified.
        /// </summary>
        private void SetCaption()
        {
            Text = $@"QuasaTo{
                (nameSMWFile == null ? string.Empty
                    : " : " + nameSMWFile)}{
                (commSettings == null || commSettings.type == CommSettings.CommunicationsType.unknown ? string.Empty
                    : $@" ({GetConnectionInfo()})")}{
                (loadedBookmark == null ? string.Empty
                    : $@" [{loadedBookmark}{(modifiedBookmark ? "*" : string.Empty)}]")}";
        }
        #endregion

        /// <summary>
        /// Returns an empty string unless the option is on and the signal has devices. Each device
        /// becomes "Slot-{slot}.ID-{address}.{name}", with "IP-ID" for IP devices, separated by ",
        /// ". The slot is the address of the first ancestor whose address differs from the device's
        /// own.
        /// </summary>
        private string GetDrivingSource(Signal sig)
        {
            if (!menuDisplaySignalDrivingSources.Checked) return string.Empty;
            if (sig.listDevice == null) return string.Empty;
            var sb = new StringBuilder();  sb.Append("  [");
            sig.listDevice.ForEach(di =>
            {
                var name = di.name;
                var addr = di.bIpid ? "IP-ID" : "ID";
                addr += $"-{di.address}";
                var item = di;
                // For a device at "0:2:0" whose parent is also at "0:2:0" and whose grandparent is
                // at "1", the walk stops at the grandparent and gives "Slot-1".
                do
                {
                    item = dictDevice[item.parent];
                } while (item.address == di.address);
                sb.Append($"Slot-{item.address}.{addr}.{name}, ");
            });
            // listDevice is only created just before an add, so there is always a trailing ", " to
            // trim here.
            sb.Length -= 2;    sb.Append("]");
            return sb.ToString();
        }
        #endregion

        #region ListView callbacks

        /// <summary>
        /// Row i is the i-th signal of setStatus in sorted order. Name, value and image are read
        /// under the signal's shared lock so a concurrent update is not seen half-done.
        /// </summary>
        private void lvStatus_RetrieveVirtualItem(object sender, RetrieveVirtualItemEventArgs e)
        {
            var sig = setStatus.Values[e.ItemIndex];

            using (sig.rwLock.AcquireShared())
            {
                e.Item = new ListViewItem(sig.name + sig.Value + GetDrivingSource(sig));
                e.Item.ToolTipText = e.Item.Text;
                e.Item.ImageIndex  = sig.ImageIndex;
            }
        }

        #endregion

        /// <summary>
        /// Replays the current trace and status setup to the program. It re-sends the trace-all
        /// command when that option is checked, then queues every status signal and every
        /// exclusion.
        /// </summary>
        private void DoUpdateRestart()
        {
            Application.DoEvents();        // need to flush messages to window

            if (menuTraceAllSignals.Checked)
            {
                // Locking commwr keeps this command line from interleaving with other writers.
                lock (commwr)
                {
                    commwr.WriteLine($"dbgsignal{sProgramInstance} all on");
                    commwr.Flush();
                }
            }

            foreach (var sig in setStatus.Values)
            {
                QueueStatusChange(sig);
            }

            Application.DoEvents();        // need to flush messages to window

            foreach (var sig in setExclude.Values)
            {
                QueueExcludeChange(sig);
            }
        }

        #region Connect/Disconnect
        /// <summary>
        /// Toggles the connection. While OpenCommunications runs, bConnecting is set and all
        /// connect controls are disabled. If the open fails, the connect controls come back enabled
        /// but the Disconnect button stays disabled.
        /// </summary>
        private void menuConnect_Click(object sender, EventArgs e)
        {
            if (bCommOpen)
            {
                    CloseCommunications();
                    DoDisconnect();
                return;
            }
            else
            {
                bConnecting              = true;
                menuConnect            .Enabled =
                menuConnectTo          .Enabled =
                menuConnectToAddressBook.Enabled =
                tsbConnect             .Enabled =
                tsbDisconnect          .Enabled = false;
                OpenCommunications();
                menuConnect            .Enabled =
                menuConnectTo          .Enabled =
                menuConnectToAddressBook.Enabled =
                tsbConnect             .Enabled = true;
                bConnecting              = false;
                if (!bCommOpen) return;

                menuConnect.Text = "Disconnect";
                tsbConnect.Enabled    = false;
                tsbDisconnect.Enabled = true;
                SetCaption();
                menuTracePause.Enabled  =
                tsbPause      .Enabled   = true;
                menuPort      .Enabled   = false;
                menuResetControlSystem.Enabled =
                menuReboot    .Enabled   = true;
                ssConnected.Text = $@"Connected{sProgramInstance}";
            }
        }

        /// <summary>
        /// Returns the controls to the disconnected state. It then reruns both selection handlers,
        /// the tree one with a null node, so detail panels drop connection-dependent content.
        /// </summary>
        private void DoDisconnect()
        {
            menuConnect.Text      = "Connect";
            tsbConnect.Enabled    = true;
            tsbDisconnect.Enabled = false;
            menuTracePause.Enabled =
            tsbPause      .Enabled = false;
            menuPort      .Enabled = true;
            menuResetControlSystem.Enabled =
            menuReboot.Enabled = false;

            ssConnected.Text = "Disconnected";
            lvStatus_SelectedIndexChanged(lvStatus, Empty);
            dlgStatusAddTreeview.rtSmw_AfterSelect(dlgStatusAddTreeview.rtSmw, new RadTreeViewEventArgs(default(RadTreeNode)));
        }
        #endregion

        /// <summary>
        /// Marshals itself onto the UI thread with BeginInvoke, so callers on other threads do not
        /// wait for the repaint.
        /// </summary>
        private void DoRefresh()
        {
            if (lvStatus.InvokeRequired)
            {
                lvStatus.BeginInvoke((MethodInvoker) DoRefresh);
                return;
            }
            lvStatus.Refresh();
        }

        private delegate void DoRedrawDelegate(Signal sig);

        /// <summary>
        /// Repaints the signal's row when it is in setStatus. It then checks the cached visible
        /// rows, and any row with a null value switches the sync icon and shows a wait cursor until
        /// all have values.
        /// </summary>
        private void DoRedraw(Signal sig)
        {
            if (lvStatus.InvokeRequired)
            {
                lvStatus.BeginInvoke(new DoRedrawDelegate(DoRedraw), new object[] { sig });
                return;
            }

            if (lvStatus.VirtualListSize == 0) return;
            // try a targeted repaint
            var indx = setStatus.IndexOf(sig);
            if (indx != -1)
                lvStatus.RedrawItems(startIndex: indx, endIndex: indx, invalidateOnly: false);
            var status = true;
            // lockView guards the cached top and count of visible rows.
            lock (lockView)
            {
                for (var i = cacheLastTop; i < cacheLastTop + cacheLastCount; i++)
                {
                    if (setStatus.Values[i].value != null) continue;
                    status = false;
                    break;
                }
            }

            if (status)
            {
                ssStatusSync.Image = Properties.Resources.TRFFC10A;
                lvStatus.Cursor = Cursors.Default;
            }
            else
            {
                ssStatusSync.Image = Properties.Resources.TRFFC10C;
                lvStatus.Cursor = Cursors.WaitCursor;
            }
        }

        /// <summary>
        /// Shows received sync responses as a percentage of the status signals: 3 of 12 gives 25,
        /// using integer division. It shows 100 when there are no status signals and 0 when
        /// disconnected, and does nothing once bClose is set.
        /// </summary>
        internal void SetProgressBarValue()
        {
            if (bClose) return;
            if (ssInfo.InvokeRequired)
            {
                ssInfo.BeginInvoke((MethodInvoker) SetProgressBarValue);
                return;
            }

            lock (ssSyncProgress)
            {
                ssSyncProgress.Value = bCommOpen
                    ? setStatus.Count == 0
                        ? 100
                        : syncResponses * 100 / setStatus.Count
                    : 0;
            }
        }

        // ReSharper disable once InconsistentNaming
        private void SetTraceListSize()
        {
            // Uses blocking Invoke, so the caller waits until the list size is updated.
            if (lvTrace.InvokeRequired)
            {
                lvTrace.Invoke((MethodInvoker)SetTraceListSize);
                return;
            }

            if (listTrace != null)
            {
                lvTrace.VirtualListSize =
                listTrace.Count;
                if (!menuTraceScrollLock.Checked && lvTrace.VirtualListSize != 0)
                {
                    lvTrace.EnsureVisible(lvTrace.VirtualListSize - 1);
                }
            }

            // Only the newest row is logged, and only when the row count changed since the last
            // write.
            if (wrLog != null && lvTrace.VirtualListSize != lastEntryLogged)
            {
                // Calls the view's own retrieval handler directly to get the same text and image
                // the list would show.
                var args = new RetrieveVirtualItemEventArgs(lvTrace.VirtualListSize-1);
                lvTrace_RetrieveVirtualItem(lvTrace, args);
                var item = args.Item;
                wrLog.WriteLine($"({imageMap[item.ImageIndex]}) {item.Text}");
                lastEntryLogged = lvTrace.VirtualListSize;
            }
        }

        private void AddItemToTraceList(TraceEvent te)
        {
            listTrace.Add(te);
            SetTraceListSize();
        }

        // ReSharper disable once InconsistentNaming
        private void SetDataListSize()
        {
            // Unlike the trace list, the data list always scrolls to its last row.
            if (lvTrace.InvokeRequired)
            {
                lvTrace.Invoke((MethodInvoker)SetDataListSize);
                return;
            }

            if (listData != null && listData.Count != 0)
            {
                lvData.VirtualListSize = listData.Count;
                lvData.EnsureVisible(listData.Count - 1);
            }

            if (wrDataLog == null || lvData.VirtualListSize == lastDataEntryLogged) return;
            var args = new RetrieveVirtualItemEventArgs(lvData.VirtualListSize - 1);
            lvData_RetrieveVirtualItem(lvData, args);
            var item = args.Item;
            // The item's Tag marks debug output, which is logged as "D", and other lines are
            // logged as "S".
            wrDataLog.WriteLine($@"{((bool)item.Tag ? "D" : "S")}: {item.Text}");
            lastDataEntryLogged = lvData.VirtualListSize;
        }

        private void AddItemToDataList(string line, bool debugoutput = false)
        {
            listData.Add(new ListDataItem(line.PrintEscape(), debugoutput));
            SetDataListSize();
        }

        /// <summary>
        /// Callers off the UI thread post the work to the UI thread and spin until restartDone is
        /// set. Both exits of the UI-thread path set it.
        /// </summary>
        private void DoForcedRestart()
        {
            if (ssInfo.InvokeRequired)
            {
                restartDone = false;
                ssInfo.BeginInvoke((MethodInvoker) DoForcedRestart);
                while (!restartDone)
                {
                    Thread.Sleep(1);
                }
                return;
            }

            StopConnection(true);
            // If the program reports it reinitialized within 30 seconds, the existing connection is
            // reused.
            try
            {
                // If the program reports "Program Initialized" within 30 seconds, the existing
                // connection is restarted. An IOException while waiting counts as no reply.
                var bMatch = (WaitForResponse("Program Initialized",
                    30, false)) != null;
                if (bMatch)
                {
                    threadReader = null;
                    RestartConnection();
                    restartDone = true;
                    return;
                }
            }
            catch (IOException)
            {
            }

            // Signals the reader and background threads to stop and gives each 5 seconds before
            // aborting it. restartDone is set first so a waiting caller resumes during the joins.
            bClose = true;
            evwClose.Set();
            restartDone = true;
            if (!threadReader.Join(5000))
            {
                threadReader.Abort();
            }
            threadReader = null;
            if (!threadBackgroundUpdates.Join(5000))
            {
                threadBackgroundUpdates.Abort();
            }
            threadBackgroundUpdates = null;
            // Resets the close flag, the event and the token source so the next connection's
            // threads start from a clean state.
            bClose = false;
            evwClose.Reset();
            ctsClose = new CancellationTokenSource();

            CloseConnection();
            DoDisconnect();

            // Pumps messages for one second before calling the Connect menu handler.
            var dtWait = DateTime.Now;
            do
            {
                Application.DoEvents();
            } while (DateTime.Now < dtWait.AddSeconds(1.0));

            menuConnect_Click(this, Empty);
        }
    }
}

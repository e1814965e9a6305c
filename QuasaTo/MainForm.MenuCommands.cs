/*
 * Handles the main form's menu and toolbar commands. Signals move between setSignal and setStatus,
 * the set of watched signals, and each move updates the signal's bStatus and value and reports the
 * change through dlgStatusAddTreeview.ChangeSignalStatus and QueueStatusChange. After a change to
 * setStatus, the view cache markers are reset and the virtual status list is resized before it is
 * redrawn. Commands for the control system are "setsig" and similar text lines written to commwr
 * under its lock and then flushed. Display options toggle a menu check and store it under regKey.
 * Save commands rebuild each row through the list's own virtual-item handler.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using Microsoft.Win32;

namespace QuasaTo
{
	public partial class MainForm : Form, IMRUClient
	{
		void menuStatusAddSignal_Click(object sender, EventArgs e)
		{
			// Records the count before the dialog opens so modifiedBookmark can show whether the
			// dialog changed the watched set; only the count is compared.
			int nCount = setStatus.Count;
			using (Add_Status_Signals dlg = new Add_Status_Signals(this))
			{
				dlg.ShowDialog();
			}
            menuStatusRemoveAllSignals.Enabled = setStatus.Count != 0;
			// Calling both selection handlers directly makes them evaluate the updated set even
			// though no selection event fired.
			lvStatus_SelectedIndexChanged(lvStatus, EventArgs.Empty);
			lvTrace_SelectedIndexChanged(lvTrace, EventArgs.Empty);
			modifiedBookmark = nCount != setStatus.Count;
			SetCaption();
		}
		
		/// <summary>
		/// Stops watching every signal: each one's bStatus and value are cleared, all are returned
		/// to setSignal, and setStatus is emptied. With an empty setStatus the loop never runs and
		/// modifiedBookmark ends up false.
		/// </summary>
		void menuStatusRemoveAllSignals_Click(object sender, EventArgs e)
		{
            bool modified = false;
            foreach (Signal signal in setStatus.Values)
            {
                // bStatus and value are changed together under the signal's own monitor so code
                // locking the same object never sees one changed without the other.
                lock (signal)
                {
                    signal.bStatus = false;
                    signal.value = null;
                }

                dlgStatusAddTreeview.ChangeSignalStatus(signal);
                QueueStatusChange(signal);
                modified = true;
			}
			// The signals are copied back into setSignal before setStatus is cleared; in the
			// reverse order they would be lost from both sets.
			setSignal.AddRange(setStatus);
			lock (setStatus)
				setStatus.Clear();
			lock (ssSyncProgress)
			{
				// With no watched signals left, both sync counters go back to zero so the progress
				// bar starts from nothing.
				syncResponses = 0;
				syncRequests = 0;
			}
			SetProgressBarValue();

			lock (lockView)
			{
				// -1 can never equal a real top row index or row count, so the next virtual-item
				// lookup will not match rows cached for the old contents.
				cacheLastTop = -1;
				cacheLastCount = -1;
			}
			lvStatus.VirtualListSize = 0;
			lvStatus.SelectedIndices.Clear();
			lvStatus.Refresh();
			lvStatus_SelectedIndexChanged(lvStatus, EventArgs.Empty);
			lvTrace_SelectedIndexChanged(lvTrace, EventArgs.Empty);
            menuStatusRemoveAllSignals.Enabled = false;
            // Adding is possible again only if at least one signal is available.
            menuStatusAddSignal.Enabled = setSignal.Count != 0;
            modifiedBookmark = modified;
			SetCaption();
		}
		
		/// <summary>
		/// Stops watching the selected status rows. Each index in SelectedIndices is a position in
		/// setStatus.Values, which is why the signals are removed from setStatus only after the
		/// loop; removing them inside it would shift the positions of later selected rows.
		/// </summary>
		void menuStatusRemoveSignal_Click(object sender, EventArgs e)
		{
            bool modified = false;
			foreach (int i in lvStatus.SelectedIndices)
			{
				Signal signal = setStatus.Values[i];
				using (signal.rwLock.AcquireExclusive())
				{
					signal.bStatus = false;
					// A signal that already had a value has been counted as a response, so that
					// response is taken back out of syncResponses before the value is cleared.
					lock (ssSyncProgress)
                    {
                        if (signal.value != null)
                            --syncResponses;
                    }

                    signal.value = null;
					setSignal.Add(signal);
				}

                dlgStatusAddTreeview.ChangeSignalStatus(signal);
                QueueStatusChange(signal);
                modified = true;
			}

			// Removes from setStatus every signal whose key is now in setSignal, which includes
			// all signals moved in the loop above.
			lock (setStatus)
				setStatus.RemoveRange(setSignal.Keys);

			lock (lockView)
			{
				cacheLastTop = -1;
				cacheLastCount = -1;
			}
			lvStatus.VirtualListSize = setStatus.Count;
			lvStatus.SelectedIndices.Clear();
			lvStatus.Refresh();
			lvStatus_SelectedIndexChanged(lvStatus, EventArgs.Empty);
			lvTrace_SelectedIndexChanged(lvTrace, EventArgs.Empty);
            modifiedBookmark = modified;
			SetCaption();
			// Runs after the counter changes above so the bar reflects the smaller response count.
			SetProgressBarValue();
		}

		/// <summary>
		/// Trace All and Trace Status Window act as a pair, each unchecking the other. The choice
		/// is always saved, but the "dbgsignal" command carrying sProgramInstance is sent only
		/// while the connection is open.
		/// </summary>
		void menuTraceAllSignals_Click(object sender, EventArgs e)
		{
			menuTraceAllSignals.Checked = true;
			menuTraceStatusWindow.Checked = false;
			regKey.SetValue("TraceAllSignals", true);
			if (bCommOpen)
			{
				lock (commwr)
				{
					commwr.WriteLine("dbgsignal{0} all on", sProgramInstance);
					commwr.Flush();
				}
			}
		}
		
		void menuTraceStatusWindow_Click(object sender, EventArgs e)
		{
			menuTraceStatusWindow.Checked = true;
			menuTraceAllSignals.Checked = false;
			regKey.SetValue("TraceAllSignals", false);
			if (bCommOpen)
			{
				lock (commwr)
				{
					commwr.WriteLine("dbgsignal{0} all off", sProgramInstance);
					commwr.Flush();
				}
			}
		}
		
		/// <summary>
		/// Keeps the menu item, toolbar button and status text in step. The flash timer runs only
		/// while scroll lock is on, and the trace list size is recomputed for the new mode.
		/// </summary>
		void menuTraceScrollLock_Click(object sender, EventArgs e)
		{
			menuTraceScrollLock.Checked = !menuTraceScrollLock.Checked;
			tsbScrollLock.Checked = menuTraceScrollLock.Checked;
			ssScrollLock.Text = menuTraceScrollLock.Checked ? "SCROLL LOCK" : string.Empty;
			timerFlash.Enabled = menuTraceScrollLock.Checked;
			SetTraceListSize();
		}
		
		/// <summary>
		/// Only the tracePaused flag changes here; the menu and toolbar checks mirror it.
		/// </summary>
		void menuTracePause_Click(object sender, EventArgs e)
		{
			menuTracePause.Checked = !menuTracePause.Checked;
			tsbPause.Checked = menuTracePause.Checked;
			tracePaused = menuTracePause.Checked;
		}
		
		/// <summary>
		/// The trace list is redrawn so existing rows pick up the new timestamp setting.
		/// </summary>
		void menuTraceTimeStamp_Click(object sender, EventArgs e)
		{
			menuTraceTimeStamp.Checked = !menuTraceTimeStamp.Checked;
			regKey.SetValue("TimestampTrace", menuTraceTimeStamp.Checked);
			lvTrace.Refresh();
		}
		
		void menuExit_Click(object sender, EventArgs e)
		{
			Close();
		}
		
		/// <summary>
		/// Both lists are redrawn because each of them shows values.
		/// </summary>
		void menuShowStringsAsHex_Click(object sender, EventArgs e)
		{
			menuShowStringsAsHex.Checked = !menuShowStringsAsHex.Checked;
			regKey.SetValue("ShowStringsAsHex", menuShowStringsAsHex.Checked);
			lvStatus.Refresh();
			lvTrace.Refresh();
		}
		
		void menuShowAnalogsAsPercentage_Click(object sender, EventArgs e)
		{
			menuShowAnalogsAsPercentage.Checked = !menuShowAnalogsAsPercentage.Checked;
			regKey.SetValue("ShowAnalogsAsPercentage", menuShowAnalogsAsPercentage.Checked);
			lvStatus.Refresh();
			lvTrace.Refresh();
		}
		
		
		void menuTraceExcludeSignals_Click(object sender, EventArgs e)
		{
			using (ExcludeSignals dlg = new ExcludeSignals(this))
			{
				dlg.ShowDialog();
			}
			lvStatus_SelectedIndexChanged(lvStatus, EventArgs.Empty);
			lvTrace_SelectedIndexChanged(lvTrace, EventArgs.Empty);
		}
		
		/// <summary>
		/// Clears the trace data and sets the virtual size to zero before the redraw, so no row
		/// index points past the emptied list.
		/// </summary>
		void menuTraceClear_Click(object sender, EventArgs e)
		{
			listTrace.Clear();
			lvTrace.VirtualListSize = 0;
			lvTrace.Refresh();
		}
		
		/// <summary>
		/// Sends "setsig &lt;index&gt; 1" for each selected status row. With selected signals 5 and
		/// 9, the lines are "setsig 5 1" and "setsig 9 1". Each line takes the lock on its own, and
		/// one Flush at the end sends them all.
		/// </summary>
		void menuSignalHigh_Click(object sender, EventArgs e)
		{
			foreach (int i in lvStatus.SelectedIndices)
			{
				Signal signal = setStatus.Values[i];
				lock(commwr)
					commwr.WriteLine("setsig {0} 1", signal.index);
			}
			lock (commwr)
				commwr.Flush();
		}
		
		void menuSignalLow_Click(object sender, EventArgs e)
		{
			foreach (int i in lvStatus.SelectedIndices)
			{
				Signal signal = setStatus.Values[i];
				lock (commwr)
					commwr.WriteLine("setsig {0} 0", signal.index);
			}
			lock (commwr)
				commwr.Flush();
		}
		
		/// <summary>
		/// Uses the same pattern as the high/low commands, with a different argument after the
		/// signal index.
		/// </summary>
		void menuPulseHigh_Click(object sender, EventArgs e)
		{
			foreach (int i in lvStatus.SelectedIndices)
			{
				Signal signal = setStatus.Values[i];
				lock (commwr)
					commwr.WriteLine("setsig {0} p01", signal.index);
			}
			lock (commwr)
				commwr.Flush();
		}
		
		void menuPulseLow_Click(object sender, EventArgs e)
		{
			foreach (int i in lvStatus.SelectedIndices)
			{
				Signal signal = setStatus.Values[i];
				lock (commwr)
					commwr.WriteLine("setsig {0} i01", signal.index);
			}
			lock (commwr)
				commwr.Flush();
		}
		
		/// <summary>
		/// Launches Toolbox.exe from the install path stored in the registry and returns quietly if
		/// the key or the path is missing. The main form is disabled once launching is going ahead.
		/// </summary>
		void tsbToolbox_Click(object sender, EventArgs e)
		{
			string sPath;
			using (RegistryKey regkeyCrestronToolbox = regkeyCrestron.OpenSubKey("Crestron Toolbox"))
			{
				if (regkeyCrestronToolbox == null)
					return;
				sPath = regkeyCrestronToolbox.GetStringValue("Install Path", null);
				if (string.IsNullOrEmpty(sPath))
					return;
			}
			processToolbox.StartInfo.FileName = Path.Combine(sPath, "Toolbox.exe");
			theMainForm.Enabled = false;
			// An open connection is closed before launch, and the child process is told through
			// the TestMonitorCommOpen environment variable that it had been open.
			if (bCommOpen)
			{
				CloseCommunications();
				processToolbox.StartInfo.EnvironmentVariables["TestMonitorCommOpen"] = "Yes";
			}
			processToolbox.Start();
		}
		
		void menuInsertTimeStamp_Click(object sender, EventArgs e)
		{
			// A TraceEvent with no signal, value or trace line works as a pure time marker;
			// handlers that read listTrace[i].signal skip these rows.
			AddItemToTraceList(new TraceEvent {signal = null, timestamp = DateTime.Now, value = null, traceLine = null});
		}
		
		/// <summary>
		/// Rebuilds the address book connection menu each time the File menu opens. Both connect
		/// menus are first disabled and emptied, and they stay that way unless a SIG file is loaded
		/// and no connection is open.
		/// </summary>
		void menuFile_DropDownOpening(object sender, EventArgs e)
		{
			menuConnectTo.Enabled = false;
			// Mono's DropDown setter throws on null; clearing the items leaves the same empty menu.
			menuConnectTo.DropDownItems.Clear();
			menuConnectToAddressBook.Enabled = false;
			menuConnectToAddressBook.DropDownItems.Clear();
			if (nameSIGFile == null || bCommOpen)
				return;

			string sPath;
			using (RegistryKey regkeyCrestronToolbox = regkeyCrestron.OpenSubKey("Crestron Toolbox"))
			{
				if (regkeyCrestronToolbox == null)
					return;
				sPath = regkeyCrestronToolbox.GetStringValue("Install Path", null);
				if (string.IsNullOrEmpty(sPath))
					return;
			}
			// An explicit nameAddressBook takes precedence; otherwise DefaultAddressBook.adr under
			// the Toolbox install path is used.
			FileInfo fileAddressBook = new FileInfo(nameAddressBook ?? Path.Combine(sPath, "DefaultAddressBook.adr"));
			if (!fileAddressBook.Exists)
				return;

			IniReader iniReader = new IniReader(fileAddressBook.FullName);
			// An .adr file is read from its "Entries" section; any other extension is read from
			// "ComSpecs".
			iniReader.Section = fileAddressBook.Extension == ".adr" ? "Entries" : "ComSpecs";
			ToolStripDropDown dropDown = new ToolStripDropDown();
			foreach (KeyValuePair<string, string> pair in iniReader.GetSection())
			{
				// Only entries whose value begins with one of these prefixes become menu items.
				// "rs232 " and "tcp " must be followed by a space, so "tcp x" is kept but "tcpx"
				// is not.
				if (pair.Value.StartsWith("rs232 ") || pair.Value.StartsWith("tcp ") || pair.Value.StartsWith("auto") || pair.Value.StartsWith("ssh"))
				{
					ToolStripMenuItem menuItemAddress = new ToolStripMenuItem(pair.Key, null, Address_OnClick) { Tag = pair };
					dropDown.Items.Add(menuItemAddress);
				}
			}
			if (dropDown.Items.Count == 0)
				return;
			// If no entry qualified, the menu stays disabled and empty. Otherwise it is enabled
			// unless a connection attempt is already in progress.
			menuConnectToAddressBook.Enabled = !bConnecting;
			menuConnectToAddressBook.DropDown = dropDown;
		}
		
		/// <summary>
		/// The menu item's Tag holds its address book key/value pair. A connection is started only
		/// if SetCommFromAddressBook accepts that pair.
		/// </summary>
		void Address_OnClick(object source, EventArgs e)
		{
			ToolStripMenuItem menuItem = (ToolStripMenuItem) source;
			if (!SetCommFromAddressBook((KeyValuePair<string, string>) menuItem.Tag))
				return;
			SetCaption();
			menuConnect_Click(source, e);
		}
		
		/// <summary>
		/// Starts watching the signals of the selected trace rows. Rows without a signal and
		/// signals already watched are skipped, so a signal selected twice is added only once,
		/// because the second pass sees bStatus already true.
		/// </summary>
		void menuStatusAddSelectedSignals_Click(object sender, EventArgs e)
		{
            bool modified = false;
            foreach (int i in lvTrace.SelectedIndices)
			{
				Signal signal = listTrace[i].signal;
				if (signal == null)
					continue;
                // The shared lock lets the check on bStatus run without blocking readers; it is
                // upgraded to exclusive only to set the flag and then dropped back to shared while
                // the signal is added to setStatus.
                using (signal.rwLock.AcquireShared())
                {
                    if (signal.bStatus)
                        continue;
                    signal.rwLock.SpinConvertSharedToExclusive();
                    signal.bStatus = true;
                    signal.rwLock.ConvertExclusiveToShared();
                    lock (setStatus)
                        setStatus.Add(signal);
                }
                dlgStatusAddTreeview.ChangeSignalStatus(signal);
                QueueStatusChange(signal);
                // The signal leaves the available set once it is watched, keeping it in only one
                // of the two sets.
                setSignal.Remove(signal);
                modified = true;
			}
			lock (lockView)
			{
				cacheLastTop = -1;
				cacheLastCount = -1;
			}
			lvStatus.VirtualListSize = setStatus.Count;
			lvStatus.Refresh();
			lvTrace_SelectedIndexChanged(lvTrace, EventArgs.Empty);
			lvTrace_SelectedIndexChanged(lvTrace, EventArgs.Empty);
			menuStatusRemoveAllSignals.Enabled = setStatus.Count != 0;
            modifiedBookmark = modified;
			SetCaption();
			SetProgressBarValue();
		}
		
		/// <summary>
		/// Cancel leaves every signal untouched; any other result sends the entered text.
		/// </summary>
		void menuSetSerial_Click(object sender, EventArgs e)
		{
			using (ModifySerialSignal dlg = new ModifySerialSignal())
			{
				if (dlg.ShowDialog() == DialogResult.Cancel)
					return;
				ModifySerialSignals(dlg.txtValue.Text);
			}
		}
		
		/// <summary>
		/// Sends the text inside double quotes exactly as entered, one "setsig" line per selected
		/// status row, with a single flush at the end.
		/// </summary>
		void ModifySerialSignals(string value)
		{
			foreach (int i in lvStatus.SelectedIndices)
			{
				Signal signal = setStatus.Values[i];
				lock (commwr)
					commwr.WriteLine("setsig {0} \"{1}\"", signal.index, value);
			}
			lock (commwr)
				commwr.Flush();
		}
		
		void menuSetAnalog_Click(object sender, EventArgs e)
		{
			using (ModifyAnalogSignal dlg = new ModifyAnalogSignal())
			{
				if (dlg.ShowDialog() == DialogResult.Cancel)
					return;
				ModifyAnalogSignals(dlg.value);
			}
		}

		/// <summary>
		/// The analog value is a ushort, so only 0 to 65535 can be sent.
		/// </summary>
		void ModifyAnalogSignals(ushort value)
		{
			foreach (int i in lvStatus.SelectedIndices)
			{
				Signal signal = setStatus.Values[i];
				lock (commwr)
					commwr.WriteLine("setsig {0} {1}", signal.index, value);
			}
			lock (commwr)
				commwr.Flush();
		}
		
		void menuConnectOnOpen_Click(object sender, EventArgs e)
		{
			menuConnectOnOpen.Checked = !menuConnectOnOpen.Checked;
			regKey.SetValue("ConnectOnOpen", menuConnectOnOpen.Checked);
		}
		
		/// <summary>
		/// Excludes the signals of the selected trace rows from the trace, moving each from
		/// setInclude to setExclude. Rows without a signal and signals already excluded are
		/// skipped. The tree view is refreshed once, and only if at least one ChangeSignalExclude
		/// call returned true.
		/// </summary>
		void menuTraceExcludeSelectSignals_Click(object sender, EventArgs e)
		{
			bool modified = false;
			foreach (int i in lvTrace.SelectedIndices)
			{
				Signal signal = listTrace[i].signal;
				if (signal == null || signal.bExcluded)
					continue;
				setExclude.Add(signal);
				signal.bExcluded = true;
				setInclude.Remove(signal);
                modified |= dlgStatusAddTreeview.ChangeSignalExclude(signal);
                QueueExcludeChange(signal);
			}
			// The status bar shows "Exclusions" only while at least one signal is excluded.
			ssExclusions.Text = setExclude.Count == 0 ? "" : "Exclusions";
			lvStatus.Refresh();
			lvStatus_SelectedIndexChanged(lvStatus, EventArgs.Empty);
			lvTrace_SelectedIndexChanged(lvTrace, EventArgs.Empty);
            if (modified)
                dlgStatusAddTreeview.RefreshTreeView();
        }
		
		void menuModuleTrace_Click(object sender, EventArgs e)
		{
			menuModuleTrace.Checked = !menuModuleTrace.Checked;
			regKey.SetValue("ModuleTrace", menuModuleTrace.Checked);
		}
		
		void menuShowAnalogs_Click(object sender, EventArgs e)
		{
			menuShowAnalogs.Checked = !menuShowAnalogs.Checked;
			regKey.SetValue("ShowAnalogsInTrace", menuShowAnalogs.Checked);
		}
		
		void menuShowSerials_Click(object sender, EventArgs e)
		{
			menuShowSerials.Checked = !menuShowSerials.Checked;
			regKey.SetValue("ShowSerialsInTrace", menuShowSerials.Checked);
		}
		
		void menuResetControlSystem_Click(object sender, EventArgs e)
		{
			StopConnection(false);
			
			// The stop in StopConnection comes first so that reset output is not taken as trace
			// data; then the reset is sent and the code waits up to 30 seconds for the initialized message
			// before restarting.
			commwr.WriteLine("progreset");
			commwr.Flush();
			
			WaitForResponse("Program Initialized.", 30, false);
			
			// Restart runs after the wait whatever its outcome, since nothing from WaitForResponse
			// is checked.
			RestartConnection();
		}
		
		/// <summary>
		/// Reboots the control system. bRebooting and bConnecting are set and every connect, reset
		/// and reboot control is disabled first, so no other connection attempt can start during
		/// the reboot.
		/// </summary>
		void menuReboot_Click(object sender, EventArgs e)
		{
			bRebooting = true;
			ssMainInfo.Text = "Rebooting";
			bConnecting = true;
			menuConnect.Enabled = false;
			menuConnectTo.Enabled = false;
			menuConnectToAddressBook.Enabled = false;
			menuReboot.Enabled = false;
			menuResetControlSystem.Enabled = false;
			tsbConnect.Enabled = false;
			tsbDisconnect.Enabled = false;
			
			StopConnection(false);
			
			commwr.WriteLine("stopprogram");
			commwr.Flush();
			// The program is stopped, with a wait of up to 30 seconds for its confirmation, before
			// the reboot command is sent.
			WaitForResponse("**Program Stopped**", 30, false);
			
			commwr.WriteLine("reboot");
			commwr.Flush();
			CloseConnection();
			
			DoDisconnect();
			// For up to 15 seconds, window messages are pumped so the UI keeps responding. The
			// wait ends early if the form is hidden, and reconnection is tried only if the form is
			// still visible.
			DateTime timeStop = DateTime.Now;
			do
			{
				Application.DoEvents();
			}
			while (Visible && DateTime.Now < timeStop.AddSeconds(15));
			if (Visible)
				menuConnect_Click(this, EventArgs.Empty);
			bRebooting = false;
		}
		
		void menuAbout_Click(object sender, EventArgs e)
		{
			using (About dlg = new About())
			{
				dlg.ShowDialog();
			}
		}
		
		void menuDisplaySignalDrivingSources_Click(object sender, EventArgs e)
		{
			menuDisplaySignalDrivingSources.Checked = !menuDisplaySignalDrivingSources.Checked;
			regKey.SetValue("DisplaySignalDrivingSources", menuDisplaySignalDrivingSources.Checked);
			lvStatus.Refresh();
			lvTrace.Refresh();
		}
		
		/// <summary>
		/// Puts the selected status signals back into the trace, moving each from setExclude to
		/// setInclude. Signals that are not excluded are skipped.
		/// </summary>
		void cmenuStatusIncludeSignalInTrace_Click(object sender, EventArgs e)
		{
            bool modified = false;
            foreach (int i in lvStatus.SelectedIndices)
			{
				Signal signal = setStatus.Values[i];
				if (!signal.bExcluded)
					continue;
				setInclude.Add(signal);
				signal.bExcluded = false;
				setExclude.Remove(signal);
                modified |= dlgStatusAddTreeview.ChangeSignalExclude(signal);
                QueueExcludeChange(signal);
			}
			lvStatus.Refresh();
			ssExclusions.Text = setExclude.Count == 0 ? "" : "Exclusions";
			lvStatus_SelectedIndexChanged(lvStatus, EventArgs.Empty);
			lvTrace_SelectedIndexChanged(lvTrace, EventArgs.Empty);
            if (modified)
                dlgStatusAddTreeview.RefreshTreeView();
        }
		
		/// <summary>
		/// Mirror of the include handler: signals already excluded are skipped, and the others move
		/// from setInclude to setExclude.
		/// </summary>
		void cmenuStatusExcludeSignalFromTrace_Click(object sender, EventArgs e)
		{
            bool modified = false;
			foreach (int i in lvStatus.SelectedIndices)
			{
				Signal signal = setStatus.Values[i];
				if (signal.bExcluded)
					continue;
				setExclude.Add(signal);
				signal.bExcluded = true;
				setInclude.Remove(signal);
                modified |= dlgStatusAddTreeview.ChangeSignalExclude(signal);
                QueueExcludeChange(signal);
			}
			lvStatus.Refresh();
			ssExclusions.Text = setExclude.Count == 0 ? "" : "Exclusions";
			lvStatus_SelectedIndexChanged(lvStatus, EventArgs.Empty);
			lvTrace_SelectedIndexChanged(lvTrace, EventArgs.Empty);
            if (modified)
                dlgStatusAddTreeview.RefreshTreeView();
        }
		
		/// <summary>
		/// Writes each status row as "(marker) text". The row is built by the same virtual-item
		/// handler the list view uses, so the file matches the screen, and imageMap turns the row's
		/// image index into the marker.
		/// </summary>
		void menuStatusSave_Click(object sender, EventArgs e)
		{
			sfStatus.InitialDirectory = Path.GetDirectoryName(nameSMWFile);
			if (sfStatus.ShowDialog() == DialogResult.Cancel)
				return;
			using (StreamWriter sw = File.CreateText(sfStatus.FileName))
			{
				for (int i = 0; i < setStatus.Count; i++)
				{
					RetrieveVirtualItemEventArgs rvie = new RetrieveVirtualItemEventArgs(i);
					lvStatus_RetrieveVirtualItem(lvStatus, rvie);
					ListViewItem lvitem = rvie.Item;
					sw.WriteLine(@"({0}) {1}", imageMap[lvitem.ImageIndex], lvitem.Text);
				}
				sw.Close();
			}
		}
		
		void menuTraceSaveToDisk_Click(object sender, EventArgs e)
		{
			sfTrace.InitialDirectory = Path.GetDirectoryName(nameSMWFile);
			if (sfTrace.ShowDialog() == DialogResult.Cancel)
				return;
			using (StreamWriter sw = File.CreateText(sfTrace.FileName))
			{
				for (int i = 0; i < listTrace.Count; i++)
				{
					RetrieveVirtualItemEventArgs rvie = new RetrieveVirtualItemEventArgs(i);
					lvTrace_RetrieveVirtualItem(lvTrace, rvie);
                    ListViewItem lvitem = rvie.Item;
					sw.WriteLine(@"({0}) {1}", imageMap[lvitem.ImageIndex], lvitem.Text);
				}
				sw.Close();
			}
		}
		
		/// <summary>
		/// Toggles logging of the trace. An open log is closed and the menu text and status bar are
		/// reset; otherwise a file chosen by the user becomes wrLog. A cancelled dialog leaves
		/// logging off.
		/// </summary>
		void menuTraceLogTrace_Click(object sender, EventArgs e)
		{
			if (wrLog != null)
			{
				wrLog.Close();
				wrLog = null;
				menuTraceLogTrace.Text = "Log Trace to Disk...";
				ssLog.Text = string.Empty;
				return;
			}
			sfLog.Title = "Log Trace to Disk";
			sfLog.InitialDirectory = Path.GetDirectoryName(nameSMWFile);
			if (sfLog.ShowDialog() == DialogResult.Cancel)
				return;
			wrLog = File.CreateText(sfLog.FileName);
			menuTraceLogTrace.Text = string.Format(@"Stop Logging to: {0}", sfLog.FileName);
			ssLog.Text = "Logging";
		}
		
		/// <summary>
		/// Data rows are written as plain text, without the image marker used by the status and
		/// trace saves.
		/// </summary>
		void menuDataSaveToDisk_Click(object sender, EventArgs e)
		{
			sfData.InitialDirectory = Path.GetDirectoryName(nameSMWFile);
			if (sfData.ShowDialog() == DialogResult.Cancel)
				return;
			using (StreamWriter sw = File.CreateText(sfData.FileName))
			{
				for (int i = 0; i < listData.Count; i++)
				{
					RetrieveVirtualItemEventArgs rvie = new RetrieveVirtualItemEventArgs(i);
					lvData_RetrieveVirtualItem(lvData, rvie);
                    ListViewItem lvitem = rvie.Item;
                    sw.WriteLine(@"{0}", lvitem.Text);
				}
				sw.Close();
			}
		}
		
		/// <summary>
		/// Works like the trace log toggle but for wrDataLog, and it changes only the menu text,
		/// not the status bar.
		/// </summary>
		void menuDataLogData_Click(object sender, EventArgs e)
		{
			if (wrDataLog != null)
			{
				wrDataLog.Close();
				wrDataLog = null;
				menuDataLogData.Text = "Log Data to Disk...";
				return;
			}
			sfLog.InitialDirectory = Path.GetDirectoryName(nameSMWFile);
			sfLog.Title = "Log Incoming Data to Disk";
			if (sfLog.ShowDialog() == DialogResult.Cancel)
				return;
			wrDataLog = File.CreateText(sfLog.FileName);
			menuDataLogData.Text = string.Format(@"Stop Logging to: {0}", sfLog.FileName);
		}
		
		/// <summary>
		/// Every item after menuBookmarkList is a bookmark entry added on an earlier opening, so
		/// those are removed before the list is rebuilt from dictBookmarks.
		/// </summary>
		void menuBookmarks_DropDownOpening(object sender, EventArgs e)
		{
			ToolStripDropDownMenu dd = (ToolStripDropDownMenu) menuBookmarks.DropDown;
			int index = dd.Items.IndexOf(menuBookmarkList);
			while (dd.Items.Count > index + 1)
			{
				dd.Items.RemoveAt(dd.Items.Count - 1);
			}
			
			if (dictBookmarks.Count == 0)
			{
				menuBookmarkDelete.Enabled = false;
				menuBookmarkModify.Enabled = false;
				return;
			}
			
			menuBookmarkDelete.Enabled = true;
			menuBookmarkModify.Enabled = true;
			
			// The Modify and Delete submenus are rebuilt from scratch. Delete starts with an "All"
			// entry and a separator, then each bookmark name appears in the list, the Modify
			// submenu and the Delete submenu.
			menuBookmarkModify.DropDown = new ToolStripDropDownMenu();
			menuBookmarkDelete.DropDown = new ToolStripDropDownMenu();
            menuBookmarkDelete.DropDown.Items.Add("All", null, BookmarkDeleteAll_OnClick);
            menuBookmarkDelete.DropDown.Items.Add(new ToolStripSeparator());
            foreach (String bookmark in dictBookmarks.Keys)
			{
				dd.Items.Add(bookmark, null, BookmarkList_OnClick);
				menuBookmarkModify.DropDown.Items.Add(bookmark, null, BookmarkModify_OnClick);
				menuBookmarkDelete.DropDown.Items.Add(bookmark, null, BookmarkDelete_OnClick);
			}
		}
	}
}

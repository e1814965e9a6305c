/*
 * Holds part of the main form's state and the outgoing side of signal monitoring: callers queue
 * signal status and exclusion changes, and a background loop turns each queued change into a text
 * command written through the shared comm writer. QueueStatusChange and QueueExcludeChange drop
 * changes while bCommOpen is false; otherwise they add the signal to one of three blocking
 * collections, which doBackgroundUpdates drains until the close token is cancelled. Each signal's
 * rwLock guards a comparison of its current state with the last state sent, so queuing an
 * unchanged signal again sends nothing. InitializeCommunications loads connection settings from
 * the registry into commSettings, GetConnectionInfo renders them as a display string, and
 * CloseCommunications tears the connection down. LIST_HANDLES is left undefined for this file.
 */
#undef LIST_HANDLES

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.IO.Ports;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using NorroRix;
using Renci.SshNet;
using Telerik.WinControls;
using Telerik.WinControls.Data;
using Telerik.WinControls.UI;
using Telerik.WinControls.UI.Docking;

namespace QuasaTo
{
	public partial class MainForm : System.Windows.Forms.Form, IMRUClient
	{
		//
		// Our data members
		//
		internal bool bCommOpen = false;
		internal LoggingStreamReader commrdr = null;
		internal CommSettings commSettings = null;
		System.IO.Stream commstream = null;
		/// <summary>
		/// Also serves as the lock object for every command written by doBackgroundUpdates, so each
		/// WriteLine and Flush pair goes out whole; if it is null when a command is sent, the lock
		/// statement throws and the loop's catch discards that change.
		/// </summary>
		internal LoggingStreamWriter commwr = null;

		internal int	iProgramNumber;
		NetworkStream netstream = null;
		ShellStream sshStream = null;
		MyRegistryKey regCommKey = null;
		SerialPort serialPort = null;
		Socket socket = null;

		/// <summary>
		/// Inserted right after "dbgsignal" in every command built below; for example, instance "1"
		/// and signal index 57 give "dbgsignal1 57 on".
		/// </summary>
		internal string sProgramInstance;

		private SshClient sshClient;

		private static MainForm theMainForm;
		private System.Threading.Timer timerValues = null;
		Splash winSplash;
		public Microsoft.Win32.RegistryKey regkeyCrestron = null;
		public string nameAddressBook;

        public bool  mainForm_Loaded = false;

        bool bScrollLocked = false;

		private string fileId;

        internal Dictionary<string, MainForm.Signal> setMaster = new Dictionary<string, Signal>();  // Signals
        internal SortedList<string, MainForm.Signal> setSignal = new SortedList<string, Signal>();  // Signals
		internal SortedList<string, MainForm.Signal> setStatus = new SortedList<string, Signal>();  // Signals
		internal SortedList<string, MainForm.Signal> setInclude = new SortedList<string, Signal>();  // Signals
		internal SortedList<string, MainForm.Signal> setExclude = new SortedList<string, Signal>();  // Signals
		internal Dictionary<int, MainForm.Signal> dictSignal = new Dictionary<int, Signal>();       // Signals
		internal Dictionary<int, MainForm.Signal> dictHandle = new Dictionary<int, Signal>();       // Signals
		private Dictionary<int, MainForm.DeviceInfo> dictDevice = new Dictionary<int, DeviceInfo>(); // Devices
		internal Dictionary<string, SortedList<string, MainForm.Signal>> dictModules = new Dictionary<string, SortedList<string, MainForm.Signal>>();

		private ConcurrentList<ListDataItem> listData = new ConcurrentList<ListDataItem>();             // Displayed data

		internal Add_Status_Signals_RadTree dlgStatusAddTreeview = null;

		internal ConcurrentList<TraceEvent> listTrace = new ConcurrentList<TraceEvent>();			// Displayed trace

		int maxTraceSize=10000;
		string nameSIGFile = null;
		string nameFile = string.Empty;
		MRUManager mruManager;
		string nameCTMFile = string.Empty;

		// This is the test file that can come from the user programs
		string nameSMWFile = string.Empty;

		System.IO.FileSystemWatcher fswSMW = new System.IO.FileSystemWatcher();
		System.Threading.Thread threadReader;
		System.Threading.Thread threadBackgroundUpdates;

		//
		// Private data members
		//
		private bool bClose = false;				// Quit, don't reconnect if disconnected
        private bool bConnecting = false;
        private bool restartDone = false;           // So WD reset does not just restart

        private bool tracePaused = false;

        // These two variables implement a handshaking reset scheme
        int syncRequests = 0;
		internal int syncResponses = 0;

        static int iDialogLock = 0;                 // Only allow one dialog box up at a time

		private bool bFileChanged = false;

		bool bDataSizing = false;
		bool bStatusSizing = false;
		bool bTraceSizing = false;

		ushort value;

		bool bEnterOK = false;

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.ToolStripMenuItem menuFile;
		private System.Windows.Forms.ToolStripMenuItem menuOpen;
		private System.Windows.Forms.OpenFileDialog ofDialog;
		private System.Windows.Forms.ToolStripMenuItem menuConnect;
		private System.Windows.Forms.ImageList ilListView;
		private System.Windows.Forms.StatusStrip ssInfo;
		private System.Windows.Forms.ToolStripStatusLabel ssNumLock;
		private System.Windows.Forms.ToolStripStatusLabel ssCapsLock;
		private System.Windows.Forms.ToolStripMenuItem menuStatusWindow;
		private System.Windows.Forms.ToolStripMenuItem menuTraceWindow;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
		private System.Windows.Forms.ToolStripMenuItem menuExit;
		internal System.Windows.Forms.MenuStrip mainMenu;
		private System.Windows.Forms.ToolStripMenuItem menuMRU;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
		internal System.Windows.Forms.ToolStripStatusLabel ssExclusions;
		private System.Windows.Forms.ToolStrip tsTools;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
		private System.Diagnostics.Process processToolbox;
		private System.Windows.Forms.ToolStripMenuItem optionsToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem menuShowAnalogsAsPercentage;
		private System.Windows.Forms.ToolStripMenuItem menuShowStringsAsHex;
		private System.Windows.Forms.ToolStripStatusLabel ssConnected;
		private System.Windows.Forms.ToolStripMenuItem editToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem menuPort;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator14;
		private System.Windows.Forms.ToolStripMenuItem menuConnectTo;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator16;
		private System.Windows.Forms.ToolStripMenuItem menuConnectOnOpen;
		private System.Windows.Forms.ToolStripStatusLabel ssScrollLock;
		private System.Windows.Forms.ToolStripMenuItem toolsToolStripMenuItem1;
		private System.Windows.Forms.ToolStripMenuItem menuToolbox;
		private System.Windows.Forms.ToolStripMenuItem menuResetControlSystem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator19;
		private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem menuAbout;
		private System.Windows.Forms.ToolStripMenuItem viewToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem menuDisplaySignalDrivingSources;



		private System.Windows.Forms.ContextMenuStrip cmStatus;
		private System.Windows.Forms.ToolStripMenuItem cmenuStatusIncludeSignalInTrace;
		private System.Windows.Forms.ToolStripMenuItem cmenuStatusExcludeSignalFromTrace;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator20;
		private System.Windows.Forms.ToolStripMenuItem cmenuStatusRemoveSignalFromStatus;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator21;
		private System.Windows.Forms.ToolStripMenuItem cmenuStatusAssertSignal;
		private System.Windows.Forms.ToolStripMenuItem cmenuStatusDeassertSignal;
		private System.Windows.Forms.ToolStripMenuItem cmenuStatusPositivePulseSignal;
		private System.Windows.Forms.ToolStripMenuItem cmenuStatusNegativePulseSignal;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator22;
		private System.Windows.Forms.ToolStripMenuItem cmenuStatusModifyAnalogSignal;
		private System.Windows.Forms.ToolStripMenuItem cmenuStatusModifySerialSignal;
		private System.Windows.Forms.ContextMenuStrip cmTrace;
		private System.Windows.Forms.ToolStripMenuItem cmenuTraceAddSignalToStatus;
		private System.Windows.Forms.ToolStripMenuItem cmenuTraceExcludeSignalFromTrace;
		private System.Windows.Forms.ContextMenuStrip cmData;


		private System.Windows.Forms.SaveFileDialog sfStatus;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator24;
		private System.Windows.Forms.SaveFileDialog sfTrace;
		private System.Windows.Forms.SaveFileDialog sfLog;
		private System.Windows.Forms.ToolStripStatusLabel ssLog;
		private System.Windows.Forms.Timer timerFlash;
		private System.Windows.Forms.ToolStripStatusLabel ssStatusSync;



		private System.Windows.Forms.ToolStripButton tsbOpen;
		private System.Windows.Forms.ToolStripButton tsbToolbox;
		internal System.Windows.Forms.ToolStripProgressBar ssSyncProgress;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator27;
		private System.Windows.Forms.FontDialog fontDialog;
		private System.Windows.Forms.ToolStripMenuItem menuFontStatus;
		private System.Windows.Forms.ToolStripMenuItem menuFontTrace;
		private System.Windows.Forms.SaveFileDialog sfData;
		private System.Windows.Forms.ToolStripMenuItem menuFontData;


		private System.Windows.Forms.ToolStripMenuItem menuConnectToAddressBook;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
		private System.Windows.Forms.ToolStripMenuItem menuShowData;
		private System.Windows.Forms.ToolStripMenuItem menuShowStatus;
		private System.Windows.Forms.ToolStripMenuItem menuShowTrace;
		private System.Windows.Forms.ToolStripMenuItem menuShowLogicTree;


		internal System.Windows.Forms.ToolStripMenuItem menuLogicTree;
		private System.Windows.Forms.ToolStripMenuItem menuIncomingData;

		private System.Windows.Forms.ToolStripMenuItem cmenuDataCopy;
		internal System.Windows.Forms.ToolStripPanel tspMain;
		private System.Windows.Forms.ToolStripMenuItem menuAutoReopen;
		private System.Windows.Forms.ToolStripMenuItem menuFontLogic;
		internal System.Windows.Forms.ToolStripStatusLabel ssMainInfo;
		private System.Windows.Forms.ToolStripMenuItem menuReboot;
		private System.Windows.Forms.ToolStripMenuItem toolbarsToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem menuViewToolData;
		private System.Windows.Forms.ToolStripMenuItem menuViewToolStatus;
		private System.Windows.Forms.ToolStripMenuItem menuViewToolTrace;
		private System.Windows.Forms.ToolStripMenuItem menuViewToolLogic;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator12;
		private System.Windows.Forms.ToolStripButton tsbConnect;
		private System.Windows.Forms.ToolStripButton tsbDisconnect;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
		private System.Windows.Forms.ToolStripMenuItem cmenuStatusShowSignalRouting;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
		private System.Windows.Forms.ToolStripMenuItem cmenuTraceShowSignalRouting;
		private RadDock radDock1;
		private DocumentContainer documentContainer1;
		private ToolWindow toolWindowData;
		private ToolWindow toolWindowStatus;
		private ToolWindow toolWindowTrace;


		internal System.Windows.Forms.ListView lvStatus;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ToolStrip tsStatus;
		private System.Windows.Forms.ToolStripButton tsbStatusSaveToDisk;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator9;
		private System.Windows.Forms.ToolStripButton tsbStatusSignalHigh;
		private System.Windows.Forms.ToolStripButton tsbStatusSignalLow;
		private System.Windows.Forms.ToolStripButton tsbStatusPulseHigh;
		private System.Windows.Forms.ToolStripButton tsbStatusPulseLow;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
		private System.Windows.Forms.ToolStripButton tsbStatusSetAnalog;
		private System.Windows.Forms.ToolStripButton tsbStatusSetSerial;
		private System.Windows.Forms.ToolStripTextBox tstxtStatusValue;
		private System.Windows.Forms.ToolStripLabel tslblStatusError;
		private System.Windows.Forms.MenuStrip msStatus;
		private System.Windows.Forms.ToolStripMenuItem menuStatusFile;
		private System.Windows.Forms.ToolStripMenuItem menuStatusSave;
		private System.Windows.Forms.ToolStripMenuItem menuBookmarks;
		private System.Windows.Forms.ToolStripMenuItem menuBookmarkAdd;
		private System.Windows.Forms.ToolStripMenuItem menuBookmarkModify;
		private System.Windows.Forms.ToolStripMenuItem menuBookmarkDelete;
		private System.Windows.Forms.ToolStripMenuItem menuBookmarDeleteAll;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator26;
		private System.Windows.Forms.ToolStripMenuItem listToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator25;
		private System.Windows.Forms.ToolStripMenuItem menuBookmarkClearStatus;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator28;
		private System.Windows.Forms.ToolStripMenuItem menuBookmarkList;
		private System.Windows.Forms.ToolStripMenuItem menuStatusSignals;
		private System.Windows.Forms.ToolStripMenuItem menuStatusAddSignal;
		private System.Windows.Forms.ToolStripMenuItem menuStatusAddSelectedSignals;
		private System.Windows.Forms.ToolStripMenuItem menuStatusRemoveSignal;
		private System.Windows.Forms.ToolStripMenuItem menuStatusRemoveAllSignals;
		private System.Windows.Forms.ToolStripMenuItem menuStatusModify;
		private System.Windows.Forms.ToolStripMenuItem menuSignalHigh;
		private System.Windows.Forms.ToolStripMenuItem menuSignalLow;
		private System.Windows.Forms.ToolStripMenuItem menuPulseHigh;
		private System.Windows.Forms.ToolStripMenuItem menuPulseLow;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator15;
		private System.Windows.Forms.ToolStripMenuItem menuSetAnalog;
		private System.Windows.Forms.ToolStripMenuItem menuSetSerial;
		private System.Windows.Forms.ToolStripMenuItem menuStatusView;
		private System.Windows.Forms.ToolStripMenuItem menuStatusShowSignalRouting;
		private System.Windows.Forms.ListView lvData;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		private System.Windows.Forms.ToolStrip tsData;
		private System.Windows.Forms.ToolStripButton tsbClose;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
		private System.Windows.Forms.ToolStripButton tsbDataCopy;
		private System.Windows.Forms.ToolStripButton tsbDataClear;
		private System.Windows.Forms.MenuStrip msData;
		private System.Windows.Forms.ToolStripMenuItem menuDataFile;
		private System.Windows.Forms.ToolStripMenuItem menuDataSaveToDisk;
		private System.Windows.Forms.ToolStripMenuItem menuDataLogData;
		private System.Windows.Forms.ToolStripMenuItem menuDataEdit;
		private System.Windows.Forms.ToolStripMenuItem menuDataCopy;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator13;
		private System.Windows.Forms.ToolStripMenuItem menuDataClear;
		private System.Windows.Forms.ListView lvTrace;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ToolStrip tsTrace;
		private System.Windows.Forms.ToolStripButton tsbTraceSave;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
		private System.Windows.Forms.ToolStripButton tsbInsertTimeStamp;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator11;
		private System.Windows.Forms.ToolStripButton tsbPause;
		private System.Windows.Forms.ToolStripButton tsbScrollLock;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator10;
		private System.Windows.Forms.ToolStripButton tsbTraceClear;
		private System.Windows.Forms.MenuStrip msTrace;
		private System.Windows.Forms.ToolStripMenuItem menuTraceFile;
		private System.Windows.Forms.ToolStripMenuItem menuTraceSaveToDisk;
		private System.Windows.Forms.ToolStripMenuItem menuTraceLogTrace;
		private System.Windows.Forms.ToolStripMenuItem menuTraceEdit;
		private System.Windows.Forms.ToolStripMenuItem menuTracePause;
		private System.Windows.Forms.ToolStripMenuItem menuTraceScrollLock;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem4;
		private System.Windows.Forms.ToolStripMenuItem menuTraceClear;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripMenuItem menuInsertTimeStamp;
		private System.Windows.Forms.ToolStripMenuItem menuTraceSignals;
		private System.Windows.Forms.ToolStripMenuItem menuTraceAddSignalsToStatus;
		private System.Windows.Forms.ToolStripMenuItem menuTraceExcludeSignals;
		private System.Windows.Forms.ToolStripMenuItem menuTraceExcludeSelectSignals;
		private System.Windows.Forms.ToolStripMenuItem menuTraceView;
		private System.Windows.Forms.ToolStripMenuItem menuTraceShowSignalRouting;
		private System.Windows.Forms.ToolStripMenuItem menuTraceOptions;
		private System.Windows.Forms.ToolStripMenuItem menuTraceAllSignals;
		private System.Windows.Forms.ToolStripMenuItem menuTraceStatusWindow;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripMenuItem menuModuleTrace;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator18;
		private System.Windows.Forms.ToolStripMenuItem menuShowAnalogs;
		private System.Windows.Forms.ToolStripMenuItem menuShowSerials;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator17;
		private System.Windows.Forms.ToolStripMenuItem menuTraceTimeStamp;


		internal Telerik.WinControls.UI.Docking.HostWindow toolWindowLogic;
		private Telerik.WinControls.UI.RadSplitContainer radSplitContainer1;
		private Telerik.WinControls.UI.Docking.ToolTabStrip toolTabStrip5;
		private Telerik.WinControls.UI.Docking.ToolTabStrip toolTabStrip6;
		private Telerik.WinControls.UI.Docking.ToolTabStrip toolTabStrip7;
		private Telerik.WinControls.UI.Docking.ToolTabStrip toolTabStrip8;
		private System.Windows.Forms.ToolStripMenuItem cmenuSelectAll;
		private System.Windows.Forms.ToolStripMenuItem menuDataSelectAll;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem5;
		private System.Windows.Forms.ToolStripMenuItem notificationsToolStripMenuItem;
		internal System.Windows.Forms.ToolStripMenuItem menuReportInvalidUserSIMPLFiles;
		private System.Windows.Forms.ToolStripMenuItem menuAddressBook;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem6;
		private System.Windows.Forms.ToolStripMenuItem cmenuInsertTimeStamp;
		private System.Windows.Forms.ToolStripMenuItem menuViewProgramControl;
		private System.Windows.Forms.ToolStripLabel tsbStatusName;
		private System.Windows.Forms.ToolStripLabel tsbTraceName;
		private System.Windows.Forms.ToolStripLabel tsbDataName;

		bool bRebooting = false;

		StreamWriter wrLog = null;
		StreamWriter wrDataLog = null;

        private string loadedBookmark = null;
        internal bool modifiedBookmark = false;
		private Control fontControl;

		internal MyRegistryKey regKey;

        /// <summary>
        /// Queues a non-priority status change, the same as passing false to the two-argument
        /// overload.
        /// </summary>
        internal void QueueStatusChange(Signal sig)
        {
            QueueStatusChange(sig, false);
        }

        /// <summary>
        /// Drops the change when communications are not open; otherwise adds the signal to the
        /// priority or normal collection, both of which doBackgroundUpdates handles with the same
        /// code. The same signal may be queued many times, because the consumer compares states
        /// before it sends anything.
        /// </summary>
        internal void QueueStatusChange(Signal sig, bool bPriority)
        {
            if(!bCommOpen)
                return;

            if (bPriority)
                bcPriority.Add(sig);
            else
                bcNormal.Add(sig);
        }

        /// <summary>
        /// Runs as a consumer loop until ctsClose is cancelled: each pass blocks in TakeFromAny for
        /// a signal from any of the three collections and uses the returned index to choose a
        /// status command (0 or 1) or an exclusion command (2). Cancelling the token makes
        /// TakeFromAny throw OperationCanceledException, which the catch absorbs so the while test
        /// can see the cancellation and exit.
        /// </summary>
        private void doBackgroundUpdates()
        {
            // The token is read once, and that one token both ends the while loop and cancels a
            // blocked TakeFromAny.
            CancellationToken ct = ctsClose.Token;

            while (!ct.IsCancellationRequested)
            {
                try
                {
                    Signal sig;

// The returned index follows the array order: 0 is bcPriority, 1 is bcNormal and 2 is bcExclude.
int idx = BlockingCollection<Signal>.TakeFromAny(new[] { bcPriority, bcNormal, bcExclude }, out sig, ct);

switch (idx)
{
    case 0:
    case 1:
        StringBuilder sb;
        bool bSend;

        // The check and update below run under the signal's rwLock, acquired shared and released
        // when the using block ends.
        using (var lck = sig.rwLock.AcquireShared())
        {
            // Skips a signal whose status already equals the last state sent; continue leaves the
            // using block, which releases the lock, and goes on to the next take. For example, a
            // signal queued twice while on sends "on" only once.
            if (sig.bStatus == sig.bLastStatusState)
                continue;

            // The last-sent state is written between the two conversion calls while the lock is
            // held. bSend keeps the new status so the progress bar step can run after the lock is
            // released.
            sig.rwLock.SpinConvertSharedToExclusive();
            bSend = sig.bLastStatusState = sig.bStatus;
            sig.rwLock.ConvertExclusiveToShared();

            sb = new StringBuilder();

            if (sig.bStatus)
                {
                    // With sProgramInstance "1" and index 57 this builds "dbgsignal1 57 on".
                    sb.AppendFormat("dbgsignal{1} {0} on", sig.index, sProgramInstance);
                    // Turning a signal on also asks for its value once. If no value is held and
                    // none has been requested, bValueRequested is set so later on/off cycles do
                    // not ask again, and a sync command joined by a carriage return goes out in
                    // the same WriteLine.
                    if (sig.value == null && !sig.bValueRequested)
                    {
                        sig.rwLock.SpinConvertSharedToExclusive();
                        sig.bValueRequested = true;
                        sig.rwLock.ConvertExclusiveToShared();

                        sb.AppendFormat("\rdbgsignal{1} {0} sync", sig.index, sProgramInstance);
                    }
                }
            else
                    {
                        sb.AppendFormat("dbgsignal{1} {0} off", sig.index, sProgramInstance);
                    }
        }

        // Writing happens after the signal's lock is released, under the commwr lock, so commands
        // from other writers that lock the same object do not interleave; Flush pushes each
        // command out at once.
        lock (commwr)
        {
            commwr.WriteLine(sb.ToString());
            commwr.Flush();
        }

        // Only a change to on updates the progress bar; a change to off does not.
        if (bSend)
            SetProgressBarValue();

    break;

    // Exclusion changes come only from bcExclude and send an ignore command in place of on/off.
    case 2:
        string sText;

        using (var lck = sig.rwLock.AcquireShared())
        {
            // Same de-duplication as the status case, but on the exclusion flag: an unchanged flag
            // sends nothing and moves on to the next take.
            if (sig.bExcluded == sig.bLastExclusionState)
                continue;

            sig.rwLock.SpinConvertSharedToExclusive();
            sig.bLastExclusionState = sig.bExcluded;
            sig.rwLock.ConvertExclusiveToShared();

			// Produces, for example, "dbgsignal1 57 ignore on" when the signal is excluded and
			// "dbgsignal1 57 ignore off" when it is not.
			sText = string.Format("dbgsignal{2} {0} ignore {1}", sig.index, sig.bExcluded ? "on" : "off", sProgramInstance);
        }

		lock (commwr)
        {
            commwr.WriteLine(sText);
            commwr.Flush();
        }
    break;
}

				}
				catch (Exception)
				{
				}
			}
		}

        /// <summary>
        /// Drops the change when communications are not open; otherwise queues it for the exclusion
        /// branch of doBackgroundUpdates, which sends a command only if the flag differs from the
        /// last one sent.
        /// </summary>
        internal void QueueExcludeChange(Signal sig)
        {
            if(!bCommOpen)
                return;

			bcExclude.Add(sig);
        }

        #region SyncReset events and functions
        internal event EventHandler CommunicationsOpened;
		internal event EventHandler CommunicationsClosed;

		#endregion

        /// <summary>
        /// Builds a fresh commSettings from values under the Communications subkey of regKey, so
        /// regKey must be set first. Each value falls back to the default given here when it is
        /// absent: 9600 baud, 8 data bits, one stop bit, no parity, no handshake and retry on.
        /// </summary>
        private void InitializeCommunications()
        {
			commSettings = new CommSettings();

			regCommKey = regKey.CreateSubKey("Communications");

			// The stored method name goes through converterCommType, and "Unknown" is used when no
			// method has been saved.
			commSettings.type = (CommSettings.CommunicationsType)converterCommType.ConvertFromString(regCommKey.QueryStringValue("Method", "Unknown"));
			commSettings.addressEntryName = regCommKey.QueryStringValue("Name", "Default");
			// IP is stored as "address" or "address:port". When it is absent, ip and port keep
			// whatever CommSettings starts with.
			string sIP = regCommKey.QueryStringValue("IP", null);

			if (sIP != null)
			{
				string[] sSplit = sIP.Split(':');

				// An address that does not parse causes the stored IP value to be deleted, and
				// TryParse leaves commSettings.ip null in that case.
				if (!IPAddress.TryParse(sSplit[0], out commSettings.ip))
				{
					regCommKey.DeleteValue("IP");
				}
				else
				{
					if (sSplit.Length == 1)
					{
						commSettings.port = commSettings.type == CommSettings.CommunicationsType.tcpip ? 41795 : commSettings.type == CommSettings.CommunicationsType.ssh ? 22 : 0;
					}
					else
					{
						// A port that does not parse also deletes the stored IP value, and
						// TryParse leaves the port at 0.
						if (!int.TryParse(sSplit[1], out commSettings.port))
						{
							regCommKey.DeleteValue("IP");
						}
					}
				}
			}

			commSettings.comport = regCommKey.QueryDwordValue("ComPort", 0);
			commSettings.baudrate = regCommKey.QueryDwordValue("BaudRate", 9600);
			commSettings.databits = regCommKey.QueryDwordValue("DataBits", 8);
			commSettings.stopbits = (StopBits)converterStopBits.ConvertFromString(regCommKey.QueryStringValue("StopBits", "One"));
			commSettings.parity = (Parity)converterParity.ConvertFromString(regCommKey.QueryStringValue("Parity", "None"));
			commSettings.handshake = (Handshake)converterHandshake.ConvertFromString(regCommKey.QueryStringValue("Handshake", "None"));
			commSettings.retryconnect = regCommKey.QueryBooleanValue("RetryConnect", true);

			commSettings.userName = regCommKey.QueryStringValue("UserName", string.Empty);
			commSettings.password = regCommKey.QueryStringValue("Password", string.Empty);
		}

		/// <summary>
		/// Returns a one-line description of the current settings for display. It is prefixed with
		/// "name - " when addressEntryName is set, and it is empty for unknown or unrecognised
		/// types.
		/// </summary>
		private string GetConnectionInfo()
		{
			switch (commSettings.type)
			{
				case CommSettings.CommunicationsType.unknown:
					return string.Empty;				
				case CommSettings.CommunicationsType.tcpip:
				case CommSettings.CommunicationsType.ssh:
				case CommSettings.CommunicationsType.auto:
					return string.Format("{2}{0}{1}", commSettings.ip, commSettings.port == 0 || commSettings.port == 41795 || commSettings.port == 22 ? "" : string.Format(":{0}", commSettings.port), string.IsNullOrEmpty(commSettings.addressEntryName) ? "" : string.Format("{0} - ", commSettings.addressEntryName));
				case CommSettings.CommunicationsType.serial:
					// Serial shows the port, the baud rate, the data bits followed by the first
					// letter of the parity name, and then the handshake. COM port 1, 9600 baud, 8
					// data bits, Parity.None and Handshake.None give "COM1: 9600, 8N, None".
					return string.Format("{5}COM{0}: {1}, {3}{4}, {2}", commSettings.comport, commSettings.baudrate, commSettings.handshake, commSettings.databits, commSettings.parity.ToString().Substring(0, 1), string.IsNullOrEmpty(commSettings.addressEntryName) ? "" : string.Format("{0} - ", commSettings.addressEntryName));
				default:
					return string.Empty;
			}
		}

		/// <summary>
		/// Calls StopConnection with false before CloseConnection, and every caller of this method
		/// gets that same order.
		/// </summary>
		private void CloseCommunications()
		{
			StopConnection(false);
			CloseConnection();
		}
	}
}

using System;
using System.Windows.Forms;
using Renci.SshNet;
using System.IO;
using System.Net.NetworkInformation;
using System.Threading;
using System.Collections.Concurrent;
using QuasaTo.Properties;
using Telerik.WinControls;
using Telerik.WinControls.UI.Docking;

namespace QuasaTo
{
	public partial class MainForm
	{
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			System.Windows.Forms.ToolStripMenuItem menuFonts;
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
			this.menuFontStatus = new System.Windows.Forms.ToolStripMenuItem();
			this.menuFontTrace = new System.Windows.Forms.ToolStripMenuItem();
			this.menuFontData = new System.Windows.Forms.ToolStripMenuItem();
			this.menuFontLogic = new System.Windows.Forms.ToolStripMenuItem();
			this.cmData = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.cmenuDataCopy = new System.Windows.Forms.ToolStripMenuItem();
			this.cmenuSelectAll = new System.Windows.Forms.ToolStripMenuItem();
			this.cmStatus = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.cmenuStatusIncludeSignalInTrace = new System.Windows.Forms.ToolStripMenuItem();
			this.cmenuStatusExcludeSignalFromTrace = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator20 = new System.Windows.Forms.ToolStripSeparator();
			this.cmenuStatusRemoveSignalFromStatus = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator21 = new System.Windows.Forms.ToolStripSeparator();
			this.cmenuStatusAssertSignal = new System.Windows.Forms.ToolStripMenuItem();
			this.cmenuStatusDeassertSignal = new System.Windows.Forms.ToolStripMenuItem();
			this.cmenuStatusPositivePulseSignal = new System.Windows.Forms.ToolStripMenuItem();
			this.cmenuStatusNegativePulseSignal = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator22 = new System.Windows.Forms.ToolStripSeparator();
			this.cmenuStatusModifySerialSignal = new System.Windows.Forms.ToolStripMenuItem();
			this.cmenuStatusModifyAnalogSignal = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
			this.cmenuStatusShowSignalRouting = new System.Windows.Forms.ToolStripMenuItem();
			this.ilListView = new System.Windows.Forms.ImageList(this.components);
			this.mainMenu = new System.Windows.Forms.MenuStrip();
			this.menuFile = new System.Windows.Forms.ToolStripMenuItem();
			this.menuOpen = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator14 = new System.Windows.Forms.ToolStripSeparator();
			this.menuConnect = new System.Windows.Forms.ToolStripMenuItem();
			this.menuConnectTo = new System.Windows.Forms.ToolStripMenuItem();
			this.menuConnectToAddressBook = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.menuMRU = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
			this.menuExit = new System.Windows.Forms.ToolStripMenuItem();
			this.editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.menuPort = new System.Windows.Forms.ToolStripMenuItem();
			this.menuAddressBook = new System.Windows.Forms.ToolStripMenuItem();
			this.viewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.menuDisplaySignalDrivingSources = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
			this.menuShowData = new System.Windows.Forms.ToolStripMenuItem();
			this.menuShowStatus = new System.Windows.Forms.ToolStripMenuItem();
			this.menuShowTrace = new System.Windows.Forms.ToolStripMenuItem();
			this.menuShowLogicTree = new System.Windows.Forms.ToolStripMenuItem();
			this.toolbarsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.menuViewToolData = new System.Windows.Forms.ToolStripMenuItem();
			this.menuViewToolStatus = new System.Windows.Forms.ToolStripMenuItem();
			this.menuViewToolTrace = new System.Windows.Forms.ToolStripMenuItem();
			this.menuViewToolLogic = new System.Windows.Forms.ToolStripMenuItem();
			this.menuViewProgramControl = new System.Windows.Forms.ToolStripMenuItem();
			this.menuStatusWindow = new System.Windows.Forms.ToolStripMenuItem();
			this.menuTraceWindow = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator24 = new System.Windows.Forms.ToolStripSeparator();
			this.menuLogicTree = new System.Windows.Forms.ToolStripMenuItem();
			this.menuIncomingData = new System.Windows.Forms.ToolStripMenuItem();
			this.optionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.menuResetControlSystem = new System.Windows.Forms.ToolStripMenuItem();
			this.menuReboot = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator19 = new System.Windows.Forms.ToolStripSeparator();
			this.menuAutoReopen = new System.Windows.Forms.ToolStripMenuItem();
			this.menuConnectOnOpen = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator16 = new System.Windows.Forms.ToolStripSeparator();
			this.menuShowAnalogsAsPercentage = new System.Windows.Forms.ToolStripMenuItem();
			this.menuShowStringsAsHex = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator27 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();
			this.notificationsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.menuReportInvalidUserSIMPLFiles = new System.Windows.Forms.ToolStripMenuItem();
			this.toolsToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
			this.menuToolbox = new System.Windows.Forms.ToolStripMenuItem();
			this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.menuAbout = new System.Windows.Forms.ToolStripMenuItem();
			this.ofDialog = new System.Windows.Forms.OpenFileDialog();
			this.ssInfo = new System.Windows.Forms.StatusStrip();
			this.ssMainInfo = new System.Windows.Forms.ToolStripStatusLabel();
			this.ssExclusions = new System.Windows.Forms.ToolStripStatusLabel();
			this.ssConnected = new System.Windows.Forms.ToolStripStatusLabel();
			this.ssStatusSync = new System.Windows.Forms.ToolStripStatusLabel();
			this.ssSyncProgress = new System.Windows.Forms.ToolStripProgressBar();
			this.ssLog = new System.Windows.Forms.ToolStripStatusLabel();
			this.ssScrollLock = new System.Windows.Forms.ToolStripStatusLabel();
			this.ssCapsLock = new System.Windows.Forms.ToolStripStatusLabel();
			this.ssNumLock = new System.Windows.Forms.ToolStripStatusLabel();
			this.cmTrace = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.cmenuTraceAddSignalToStatus = new System.Windows.Forms.ToolStripMenuItem();
			this.cmenuTraceExcludeSignalFromTrace = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripSeparator();
			this.cmenuInsertTimeStamp = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
			this.cmenuTraceShowSignalRouting = new System.Windows.Forms.ToolStripMenuItem();
			this.tsTools = new System.Windows.Forms.ToolStrip();
			this.tsbOpen = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator12 = new System.Windows.Forms.ToolStripSeparator();
			this.tsbConnect = new System.Windows.Forms.ToolStripButton();
			this.tsbDisconnect = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
			this.tsbToolbox = new System.Windows.Forms.ToolStripButton();
			this.processToolbox = new System.Diagnostics.Process();
			this.sfStatus = new System.Windows.Forms.SaveFileDialog();
			this.sfTrace = new System.Windows.Forms.SaveFileDialog();
			this.sfLog = new System.Windows.Forms.SaveFileDialog();
			this.timerFlash = new System.Windows.Forms.Timer(this.components);
			this.fontDialog = new System.Windows.Forms.FontDialog();
			this.sfData = new System.Windows.Forms.SaveFileDialog();
			this.fswSMW = new System.IO.FileSystemWatcher();
			this.tspMain = new System.Windows.Forms.ToolStripPanel();
			this.radDock1 = new Telerik.WinControls.UI.Docking.RadDock();
			this.toolWindowData = new Telerik.WinControls.UI.Docking.ToolWindow();
			this.lvData = new System.Windows.Forms.ListView();
			this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
			this.tsData = new System.Windows.Forms.ToolStrip();
			this.tsbClose = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
			this.tsbDataCopy = new System.Windows.Forms.ToolStripButton();
			this.tsbDataClear = new System.Windows.Forms.ToolStripButton();
			this.msData = new System.Windows.Forms.MenuStrip();
			this.menuDataFile = new System.Windows.Forms.ToolStripMenuItem();
			this.menuDataSaveToDisk = new System.Windows.Forms.ToolStripMenuItem();
			this.menuDataLogData = new System.Windows.Forms.ToolStripMenuItem();
			this.menuDataEdit = new System.Windows.Forms.ToolStripMenuItem();
			this.menuDataCopy = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator13 = new System.Windows.Forms.ToolStripSeparator();
			this.menuDataClear = new System.Windows.Forms.ToolStripMenuItem();
			this.menuDataSelectAll = new System.Windows.Forms.ToolStripMenuItem();
			this.radSplitContainer1 = new Telerik.WinControls.UI.RadSplitContainer();
			this.toolTabStrip5 = new Telerik.WinControls.UI.Docking.ToolTabStrip();
			this.toolWindowLogic = new Telerik.WinControls.UI.Docking.HostWindow();
			this.toolTabStrip6 = new Telerik.WinControls.UI.Docking.ToolTabStrip();
			this.toolWindowStatus = new Telerik.WinControls.UI.Docking.ToolWindow();
			this.lvStatus = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.tsStatus = new System.Windows.Forms.ToolStrip();
			this.tsbStatusSaveToDisk = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
			this.tsbStatusSignalHigh = new System.Windows.Forms.ToolStripButton();
			this.tsbStatusSignalLow = new System.Windows.Forms.ToolStripButton();
			this.tsbStatusPulseHigh = new System.Windows.Forms.ToolStripButton();
			this.tsbStatusPulseLow = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
			this.tsbStatusSetAnalog = new System.Windows.Forms.ToolStripButton();
			this.tsbStatusSetSerial = new System.Windows.Forms.ToolStripButton();
			this.tstxtStatusValue = new System.Windows.Forms.ToolStripTextBox();
			this.tslblStatusError = new System.Windows.Forms.ToolStripLabel();
			this.msStatus = new System.Windows.Forms.MenuStrip();
			this.menuStatusFile = new System.Windows.Forms.ToolStripMenuItem();
			this.menuStatusSave = new System.Windows.Forms.ToolStripMenuItem();
			this.menuBookmarks = new System.Windows.Forms.ToolStripMenuItem();
			this.menuBookmarkAdd = new System.Windows.Forms.ToolStripMenuItem();
			this.menuBookmarkModify = new System.Windows.Forms.ToolStripMenuItem();
			this.menuBookmarkDelete = new System.Windows.Forms.ToolStripMenuItem();
			this.menuBookmarDeleteAll = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator26 = new System.Windows.Forms.ToolStripSeparator();
			this.listToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator25 = new System.Windows.Forms.ToolStripSeparator();
			this.menuBookmarkClearStatus = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator28 = new System.Windows.Forms.ToolStripSeparator();
			this.menuBookmarkList = new System.Windows.Forms.ToolStripMenuItem();
			this.menuStatusSignals = new System.Windows.Forms.ToolStripMenuItem();
			this.menuStatusAddSignal = new System.Windows.Forms.ToolStripMenuItem();
			this.menuStatusAddSelectedSignals = new System.Windows.Forms.ToolStripMenuItem();
			this.menuStatusRemoveSignal = new System.Windows.Forms.ToolStripMenuItem();
			this.menuStatusRemoveAllSignals = new System.Windows.Forms.ToolStripMenuItem();
			this.menuStatusModify = new System.Windows.Forms.ToolStripMenuItem();
			this.menuSignalHigh = new System.Windows.Forms.ToolStripMenuItem();
			this.menuSignalLow = new System.Windows.Forms.ToolStripMenuItem();
			this.menuPulseHigh = new System.Windows.Forms.ToolStripMenuItem();
			this.menuPulseLow = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator15 = new System.Windows.Forms.ToolStripSeparator();
			this.menuSetAnalog = new System.Windows.Forms.ToolStripMenuItem();
			this.menuSetSerial = new System.Windows.Forms.ToolStripMenuItem();
			this.menuStatusView = new System.Windows.Forms.ToolStripMenuItem();
			this.menuStatusShowSignalRouting = new System.Windows.Forms.ToolStripMenuItem();
			this.documentContainer1 = new Telerik.WinControls.UI.Docking.DocumentContainer();
			this.toolTabStrip7 = new Telerik.WinControls.UI.Docking.ToolTabStrip();
			this.toolWindowTrace = new Telerik.WinControls.UI.Docking.ToolWindow();
			this.lvTrace = new System.Windows.Forms.ListView();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.tsTrace = new System.Windows.Forms.ToolStrip();
			this.tsbTraceSave = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
			this.tsbInsertTimeStamp = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
			this.tsbPause = new System.Windows.Forms.ToolStripButton();
			this.tsbScrollLock = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
			this.tsbTraceClear = new System.Windows.Forms.ToolStripButton();
			this.msTrace = new System.Windows.Forms.MenuStrip();
			this.menuTraceFile = new System.Windows.Forms.ToolStripMenuItem();
			this.menuTraceSaveToDisk = new System.Windows.Forms.ToolStripMenuItem();
			this.menuTraceLogTrace = new System.Windows.Forms.ToolStripMenuItem();
			this.menuTraceEdit = new System.Windows.Forms.ToolStripMenuItem();
			this.menuTracePause = new System.Windows.Forms.ToolStripMenuItem();
			this.menuTraceScrollLock = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
			this.menuTraceClear = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.menuInsertTimeStamp = new System.Windows.Forms.ToolStripMenuItem();
			this.menuTraceSignals = new System.Windows.Forms.ToolStripMenuItem();
			this.menuTraceAddSignalsToStatus = new System.Windows.Forms.ToolStripMenuItem();
			this.menuTraceExcludeSignals = new System.Windows.Forms.ToolStripMenuItem();
			this.menuTraceExcludeSelectSignals = new System.Windows.Forms.ToolStripMenuItem();
			this.menuTraceView = new System.Windows.Forms.ToolStripMenuItem();
			this.menuTraceShowSignalRouting = new System.Windows.Forms.ToolStripMenuItem();
			this.menuTraceOptions = new System.Windows.Forms.ToolStripMenuItem();
			this.menuTraceAllSignals = new System.Windows.Forms.ToolStripMenuItem();
			this.menuTraceStatusWindow = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.menuModuleTrace = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator18 = new System.Windows.Forms.ToolStripSeparator();
			this.menuShowAnalogs = new System.Windows.Forms.ToolStripMenuItem();
			this.menuShowSerials = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator17 = new System.Windows.Forms.ToolStripSeparator();
			this.menuTraceTimeStamp = new System.Windows.Forms.ToolStripMenuItem();
			this.toolTabStrip8 = new Telerik.WinControls.UI.Docking.ToolTabStrip();
			this.tsbStatusName = new System.Windows.Forms.ToolStripLabel();
			this.tsbTraceName = new System.Windows.Forms.ToolStripLabel();
			this.tsbDataName = new System.Windows.Forms.ToolStripLabel();
			menuFonts = new System.Windows.Forms.ToolStripMenuItem();
			this.cmData.SuspendLayout();
			this.cmStatus.SuspendLayout();
			this.mainMenu.SuspendLayout();
			this.ssInfo.SuspendLayout();
			this.cmTrace.SuspendLayout();
			this.tsTools.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.fswSMW)).BeginInit();
			this.tspMain.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.radDock1)).BeginInit();
			this.radDock1.SuspendLayout();
			this.toolWindowData.SuspendLayout();
			this.tsData.SuspendLayout();
			this.msData.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.radSplitContainer1)).BeginInit();
			this.radSplitContainer1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.toolTabStrip5)).BeginInit();
			this.toolTabStrip5.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.toolTabStrip6)).BeginInit();
			this.toolTabStrip6.SuspendLayout();
			this.toolWindowStatus.SuspendLayout();
			this.tsStatus.SuspendLayout();
			this.msStatus.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.documentContainer1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.toolTabStrip7)).BeginInit();
			this.toolTabStrip7.SuspendLayout();
			this.toolWindowTrace.SuspendLayout();
			this.tsTrace.SuspendLayout();
			this.msTrace.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.toolTabStrip8)).BeginInit();
			this.toolTabStrip8.SuspendLayout();
			this.SuspendLayout();
			// 
			// menuFonts
			// 
			menuFonts.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuFontStatus,
            this.menuFontTrace,
            this.menuFontData,
            this.menuFontLogic});
			menuFonts.Name = "menuFonts";
			menuFonts.Size = new System.Drawing.Size(236, 22);
			menuFonts.Text = "&Font";
			// 
			// menuFontStatus
			// 
			this.menuFontStatus.Name = "menuFontStatus";
			this.menuFontStatus.Size = new System.Drawing.Size(161, 22);
			this.menuFontStatus.Text = "&Status...";
			this.menuFontStatus.Click += new System.EventHandler(this.menuFontStatus_Click);
			// 
			// menuFontTrace
			// 
			this.menuFontTrace.Name = "menuFontTrace";
			this.menuFontTrace.Size = new System.Drawing.Size(161, 22);
			this.menuFontTrace.Text = "&Trace...";
			this.menuFontTrace.Click += new System.EventHandler(this.menuFontTrace_Click);
			// 
			// menuFontData
			// 
			this.menuFontData.Name = "menuFontData";
			this.menuFontData.Size = new System.Drawing.Size(161, 22);
			this.menuFontData.Text = "&Incoming Data...";
			this.menuFontData.Click += new System.EventHandler(this.menuFontData_Click);
			// 
			// menuFontLogic
			// 
			this.menuFontLogic.Name = "menuFontLogic";
			this.menuFontLogic.Size = new System.Drawing.Size(161, 22);
			this.menuFontLogic.Text = "&Logic...";
			this.menuFontLogic.Click += new System.EventHandler(this.menuFontLogic_Click);
			// 
			// cmData
			// 
			this.cmData.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cmenuDataCopy,
            this.cmenuSelectAll});
			this.cmData.Name = "cmData";
			this.cmData.Size = new System.Drawing.Size(123, 48);
			// 
			// cmenuDataCopy
			// 
			this.cmenuDataCopy.Enabled = false;
			this.cmenuDataCopy.Name = "cmenuDataCopy";
			this.cmenuDataCopy.Size = new System.Drawing.Size(122, 22);
			this.cmenuDataCopy.Text = "Copy";
			this.cmenuDataCopy.Click += new System.EventHandler(this.menuDataCopy_Click);
			// 
			// cmenuSelectAll
			// 
			this.cmenuSelectAll.Name = "cmenuSelectAll";
			this.cmenuSelectAll.Size = new System.Drawing.Size(122, 22);
			this.cmenuSelectAll.Text = "Select &All";
			this.cmenuSelectAll.Click += new System.EventHandler(this.menuDataSelectAll_Click);
			// 
			// cmStatus
			// 
			this.cmStatus.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cmenuStatusIncludeSignalInTrace,
            this.cmenuStatusExcludeSignalFromTrace,
            this.toolStripSeparator20,
            this.cmenuStatusRemoveSignalFromStatus,
            this.toolStripSeparator21,
            this.cmenuStatusAssertSignal,
            this.cmenuStatusDeassertSignal,
            this.cmenuStatusPositivePulseSignal,
            this.cmenuStatusNegativePulseSignal,
            this.toolStripSeparator22,
            this.cmenuStatusModifySerialSignal,
            this.cmenuStatusModifyAnalogSignal,
            this.toolStripMenuItem2,
            this.cmenuStatusShowSignalRouting});
			this.cmStatus.Name = "cmStatus";
			this.cmStatus.Size = new System.Drawing.Size(264, 248);
			// 
			// cmenuStatusIncludeSignalInTrace
			// 
			this.cmenuStatusIncludeSignalInTrace.Name = "cmenuStatusIncludeSignalInTrace";
			this.cmenuStatusIncludeSignalInTrace.Size = new System.Drawing.Size(263, 22);
			this.cmenuStatusIncludeSignalInTrace.Text = "Include Signal in Trace";
			this.cmenuStatusIncludeSignalInTrace.Click += new System.EventHandler(this.cmenuStatusIncludeSignalInTrace_Click);
			// 
			// cmenuStatusExcludeSignalFromTrace
			// 
			this.cmenuStatusExcludeSignalFromTrace.Name = "cmenuStatusExcludeSignalFromTrace";
			this.cmenuStatusExcludeSignalFromTrace.Size = new System.Drawing.Size(263, 22);
			this.cmenuStatusExcludeSignalFromTrace.Text = "Exclude Signal from Trace";
			this.cmenuStatusExcludeSignalFromTrace.Click += new System.EventHandler(this.cmenuStatusExcludeSignalFromTrace_Click);
			// 
			// toolStripSeparator20
			// 
			this.toolStripSeparator20.Name = "toolStripSeparator20";
			this.toolStripSeparator20.Size = new System.Drawing.Size(260, 6);
			// 
			// cmenuStatusRemoveSignalFromStatus
			// 
			this.cmenuStatusRemoveSignalFromStatus.Name = "cmenuStatusRemoveSignalFromStatus";
			this.cmenuStatusRemoveSignalFromStatus.Size = new System.Drawing.Size(263, 22);
			this.cmenuStatusRemoveSignalFromStatus.Text = "Remove Signal from Status Window";
			this.cmenuStatusRemoveSignalFromStatus.Click += new System.EventHandler(this.menuStatusRemoveSignal_Click);
			// 
			// toolStripSeparator21
			// 
			this.toolStripSeparator21.Name = "toolStripSeparator21";
			this.toolStripSeparator21.Size = new System.Drawing.Size(260, 6);
			// 
			// cmenuStatusAssertSignal
			// 
			this.cmenuStatusAssertSignal.Name = "cmenuStatusAssertSignal";
			this.cmenuStatusAssertSignal.Size = new System.Drawing.Size(263, 22);
			this.cmenuStatusAssertSignal.Text = "Assert Signal";
			this.cmenuStatusAssertSignal.Click += new System.EventHandler(this.menuSignalHigh_Click);
			// 
			// cmenuStatusDeassertSignal
			// 
			this.cmenuStatusDeassertSignal.Name = "cmenuStatusDeassertSignal";
			this.cmenuStatusDeassertSignal.Size = new System.Drawing.Size(263, 22);
			this.cmenuStatusDeassertSignal.Text = "De-assert Signal";
			this.cmenuStatusDeassertSignal.Click += new System.EventHandler(this.menuSignalLow_Click);
			// 
			// cmenuStatusPositivePulseSignal
			// 
			this.cmenuStatusPositivePulseSignal.Name = "cmenuStatusPositivePulseSignal";
			this.cmenuStatusPositivePulseSignal.Size = new System.Drawing.Size(263, 22);
			this.cmenuStatusPositivePulseSignal.Text = "Positive Pulse Signal";
			this.cmenuStatusPositivePulseSignal.Click += new System.EventHandler(this.menuPulseHigh_Click);
			// 
			// cmenuStatusNegativePulseSignal
			// 
			this.cmenuStatusNegativePulseSignal.Name = "cmenuStatusNegativePulseSignal";
			this.cmenuStatusNegativePulseSignal.Size = new System.Drawing.Size(263, 22);
			this.cmenuStatusNegativePulseSignal.Text = "Negative Pulse Signal";
			this.cmenuStatusNegativePulseSignal.Click += new System.EventHandler(this.menuPulseLow_Click);
			// 
			// toolStripSeparator22
			// 
			this.toolStripSeparator22.Name = "toolStripSeparator22";
			this.toolStripSeparator22.Size = new System.Drawing.Size(260, 6);
			// 
			// cmenuStatusModifySerialSignal
			// 
			this.cmenuStatusModifySerialSignal.Name = "cmenuStatusModifySerialSignal";
			this.cmenuStatusModifySerialSignal.Size = new System.Drawing.Size(263, 22);
			this.cmenuStatusModifySerialSignal.Text = "Modify Serial Signal";
			this.cmenuStatusModifySerialSignal.Click += new System.EventHandler(this.menuSetSerial_Click);
			// 
			// cmenuStatusModifyAnalogSignal
			// 
			this.cmenuStatusModifyAnalogSignal.Name = "cmenuStatusModifyAnalogSignal";
			this.cmenuStatusModifyAnalogSignal.Size = new System.Drawing.Size(263, 22);
			this.cmenuStatusModifyAnalogSignal.Text = "Modify Analog Signal";
			this.cmenuStatusModifyAnalogSignal.Click += new System.EventHandler(this.menuSetAnalog_Click);
			// 
			// toolStripMenuItem2
			// 
			this.toolStripMenuItem2.Name = "toolStripMenuItem2";
			this.toolStripMenuItem2.Size = new System.Drawing.Size(260, 6);
			// 
			// cmenuStatusShowSignalRouting
			// 
			this.cmenuStatusShowSignalRouting.Name = "cmenuStatusShowSignalRouting";
			this.cmenuStatusShowSignalRouting.Size = new System.Drawing.Size(263, 22);
			this.cmenuStatusShowSignalRouting.Text = "Show Signal Routing";
			this.cmenuStatusShowSignalRouting.Click += new System.EventHandler(this.menuStatusShowSignalRouting_Click);
			// 
			// ilListView
			// 
			this.ilListView.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilListView.ImageStream")));
			this.ilListView.TransparentColor = System.Drawing.Color.Transparent;
			this.ilListView.Images.SetKeyName(0, "Digital-Off.bmp");
			this.ilListView.Images.SetKeyName(1, "Digital-On.bmp");
			this.ilListView.Images.SetKeyName(2, "Analog.bmp");
			this.ilListView.Images.SetKeyName(3, "Serial.bmp");
			this.ilListView.Images.SetKeyName(4, "Digital-Off-Excluded.bmp");
			this.ilListView.Images.SetKeyName(5, "Digital-On-Excluded.bmp");
			this.ilListView.Images.SetKeyName(6, "Analog-Excluded.bmp");
			this.ilListView.Images.SetKeyName(7, "Serial-Excluded.bmp");
			this.ilListView.Images.SetKeyName(8, "TimeStampTrace.bmp");
			this.ilListView.Images.SetKeyName(9, "Unknown.bmp");
			this.ilListView.Images.SetKeyName(10, "Bug 24 n p.png");
			// 
			// mainMenu
			// 
			this.mainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuFile,
            this.editToolStripMenuItem,
            this.viewToolStripMenuItem,
            this.menuStatusWindow,
            this.menuTraceWindow,
            this.menuLogicTree,
            this.menuIncomingData,
            this.optionsToolStripMenuItem,
            this.toolsToolStripMenuItem1,
            this.helpToolStripMenuItem});
			this.mainMenu.Location = new System.Drawing.Point(0, 0);
			this.mainMenu.Name = "mainMenu";
			this.mainMenu.Size = new System.Drawing.Size(891, 24);
			this.mainMenu.TabIndex = 0;
			// 
			// menuFile
			// 
			this.menuFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuOpen,
            this.toolStripSeparator14,
            this.menuConnect,
            this.menuConnectTo,
            this.menuConnectToAddressBook,
            this.toolStripSeparator3,
            this.menuMRU,
            this.toolStripSeparator5,
            this.menuExit});
			this.menuFile.Name = "menuFile";
			this.menuFile.Size = new System.Drawing.Size(37, 20);
			this.menuFile.Text = "&File";
			this.menuFile.DropDownOpening += new System.EventHandler(this.menuFile_DropDownOpening);
			// 
			// menuOpen
			// 
			this.menuOpen.Name = "menuOpen";
			this.menuOpen.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O)));
			this.menuOpen.Size = new System.Drawing.Size(208, 22);
			this.menuOpen.Text = "&Open...";
			this.menuOpen.Click += new System.EventHandler(this.menuOpen_Click);
			// 
			// toolStripSeparator14
			// 
			this.toolStripSeparator14.Name = "toolStripSeparator14";
			this.toolStripSeparator14.Size = new System.Drawing.Size(205, 6);
			// 
			// menuConnect
			// 
			this.menuConnect.Enabled = false;
			this.menuConnect.Name = "menuConnect";
			this.menuConnect.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.N)));
			this.menuConnect.Size = new System.Drawing.Size(208, 22);
			this.menuConnect.Text = "Co&nnect";
			this.menuConnect.Click += new System.EventHandler(this.menuConnect_Click);
			// 
			// menuConnectTo
			// 
			this.menuConnectTo.Name = "menuConnectTo";
			this.menuConnectTo.Size = new System.Drawing.Size(208, 22);
			this.menuConnectTo.Text = "Connect To &Preset";
			this.menuConnectTo.Visible = false;
			// 
			// menuConnectToAddressBook
			// 
			this.menuConnectToAddressBook.Enabled = false;
			this.menuConnectToAddressBook.Name = "menuConnectToAddressBook";
			this.menuConnectToAddressBook.Size = new System.Drawing.Size(208, 22);
			this.menuConnectToAddressBook.Text = "Connect to &Address Book";
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			this.toolStripSeparator3.Size = new System.Drawing.Size(205, 6);
			// 
			// menuMRU
			// 
			this.menuMRU.Enabled = false;
			this.menuMRU.Name = "menuMRU";
			this.menuMRU.Size = new System.Drawing.Size(208, 22);
			this.menuMRU.Text = "&Recent Files";
			// 
			// toolStripSeparator5
			// 
			this.toolStripSeparator5.Name = "toolStripSeparator5";
			this.toolStripSeparator5.Size = new System.Drawing.Size(205, 6);
			// 
			// menuExit
			// 
			this.menuExit.Name = "menuExit";
			this.menuExit.Size = new System.Drawing.Size(208, 22);
			this.menuExit.Text = "E&xit";
			this.menuExit.Click += new System.EventHandler(this.menuExit_Click);
			// 
			// editToolStripMenuItem
			// 
			this.editToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuPort,
            this.menuAddressBook});
			this.editToolStripMenuItem.Name = "editToolStripMenuItem";
			this.editToolStripMenuItem.Overflow = ToolStripItemOverflow.AsNeeded;
			this.editToolStripMenuItem.Size = new System.Drawing.Size(39, 20);
			this.editToolStripMenuItem.Text = "&Edit";
			// 
			// menuPort
			// 
			this.menuPort.Name = "menuPort";
			this.menuPort.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.P)));
			this.menuPort.Size = new System.Drawing.Size(193, 22);
			this.menuPort.Text = "&Port Settings...";
			this.menuPort.Click += new System.EventHandler(this.menuPort_Click);
			// 
			// menuAddressBook
			// 
			this.menuAddressBook.Name = "menuAddressBook";
			this.menuAddressBook.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.A)));
			this.menuAddressBook.Size = new System.Drawing.Size(193, 22);
			this.menuAddressBook.Text = "Address Book…";
			this.menuAddressBook.Click += new System.EventHandler(this.menuAddressBook_Click);
			// 
			// viewToolStripMenuItem
			// 
			this.viewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuDisplaySignalDrivingSources,
            this.toolStripMenuItem1,
            this.menuShowData,
            this.menuShowStatus,
            this.menuShowTrace,
            this.menuShowLogicTree,
            this.toolbarsToolStripMenuItem});
			this.viewToolStripMenuItem.Name = "viewToolStripMenuItem";
			this.viewToolStripMenuItem.Overflow = ToolStripItemOverflow.AsNeeded;
			this.viewToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
			this.viewToolStripMenuItem.Text = "&View";
			// 
			// menuDisplaySignalDrivingSources
			// 
			this.menuDisplaySignalDrivingSources.Name = "menuDisplaySignalDrivingSources";
			this.menuDisplaySignalDrivingSources.Size = new System.Drawing.Size(240, 22);
			this.menuDisplaySignalDrivingSources.Text = "Display Signal Driving Source(s)";
			this.menuDisplaySignalDrivingSources.Click += new System.EventHandler(this.menuDisplaySignalDrivingSources_Click);
			// 
			// toolStripMenuItem1
			// 
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			this.toolStripMenuItem1.Size = new System.Drawing.Size(237, 6);
			// 
			// menuShowData
			// 
			this.menuShowData.Checked = true;
			this.menuShowData.CheckState = System.Windows.Forms.CheckState.Checked;
			this.menuShowData.Name = "menuShowData";
			this.menuShowData.Size = new System.Drawing.Size(240, 22);
			this.menuShowData.Text = "Incoming Data Window";
			this.menuShowData.Click += new System.EventHandler(this.menuShowData_Click);
			// 
			// menuShowStatus
			// 
			this.menuShowStatus.Checked = true;
			this.menuShowStatus.CheckState = System.Windows.Forms.CheckState.Checked;
			this.menuShowStatus.Name = "menuShowStatus";
			this.menuShowStatus.Size = new System.Drawing.Size(240, 22);
			this.menuShowStatus.Text = "Status Window";
			this.menuShowStatus.Click += new System.EventHandler(this.menuShowStatus_Click);
			// 
			// menuShowTrace
			// 
			this.menuShowTrace.Checked = true;
			this.menuShowTrace.CheckState = System.Windows.Forms.CheckState.Checked;
			this.menuShowTrace.Name = "menuShowTrace";
			this.menuShowTrace.Size = new System.Drawing.Size(240, 22);
			this.menuShowTrace.Text = "Trace Window";
			this.menuShowTrace.Click += new System.EventHandler(this.menuShowTrace_Click);
			// 
			// menuShowLogicTree
			// 
			this.menuShowLogicTree.Checked = true;
			this.menuShowLogicTree.CheckState = System.Windows.Forms.CheckState.Checked;
			this.menuShowLogicTree.Name = "menuShowLogicTree";
			this.menuShowLogicTree.Size = new System.Drawing.Size(240, 22);
			this.menuShowLogicTree.Text = "Logic Tree";
			this.menuShowLogicTree.Click += new System.EventHandler(this.menuShowLogicTree_Click);
			// 
			// toolbarsToolStripMenuItem
			// 
			this.toolbarsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuViewToolData,
            this.menuViewToolStatus,
            this.menuViewToolTrace,
            this.menuViewToolLogic,
            this.menuViewProgramControl});
			this.toolbarsToolStripMenuItem.Name = "toolbarsToolStripMenuItem";
			this.toolbarsToolStripMenuItem.Size = new System.Drawing.Size(240, 22);
			this.toolbarsToolStripMenuItem.Text = "Toolbars";
			// 
			// menuViewToolData
			// 
			this.menuViewToolData.Checked = true;
			this.menuViewToolData.CheckState = System.Windows.Forms.CheckState.Checked;
			this.menuViewToolData.Name = "menuViewToolData";
			this.menuViewToolData.Size = new System.Drawing.Size(152, 22);
			this.menuViewToolData.Text = "Incoming Data";
			this.menuViewToolData.Click += new System.EventHandler(this.menuViewToolData_Click);
			// 
			// menuViewToolStatus
			// 
			this.menuViewToolStatus.Checked = true;
			this.menuViewToolStatus.CheckState = System.Windows.Forms.CheckState.Checked;
			this.menuViewToolStatus.Name = "menuViewToolStatus";
			this.menuViewToolStatus.Size = new System.Drawing.Size(152, 22);
			this.menuViewToolStatus.Text = "Status";
			this.menuViewToolStatus.Click += new System.EventHandler(this.menuViewToolStatus_Click);
			// 
			// menuViewToolTrace
			// 
			this.menuViewToolTrace.Checked = true;
			this.menuViewToolTrace.CheckState = System.Windows.Forms.CheckState.Checked;
			this.menuViewToolTrace.Name = "menuViewToolTrace";
			this.menuViewToolTrace.Size = new System.Drawing.Size(152, 22);
			this.menuViewToolTrace.Text = "Trace";
			this.menuViewToolTrace.Click += new System.EventHandler(this.menuViewToolTrace_Click);
			// 
			// menuViewToolLogic
			// 
			this.menuViewToolLogic.Checked = true;
			this.menuViewToolLogic.CheckState = System.Windows.Forms.CheckState.Checked;
			this.menuViewToolLogic.Name = "menuViewToolLogic";
			this.menuViewToolLogic.Size = new System.Drawing.Size(152, 22);
			this.menuViewToolLogic.Text = "Logic";
			this.menuViewToolLogic.Click += new System.EventHandler(this.menuViewToolLogic_Click);
			// 
			// menuViewProgramControl
			// 
			this.menuViewProgramControl.Checked = true;
			this.menuViewProgramControl.CheckState = System.Windows.Forms.CheckState.Checked;
			this.menuViewProgramControl.Name = "menuViewProgramControl";
			this.menuViewProgramControl.Size = new System.Drawing.Size(152, 22);
			this.menuViewProgramControl.Text = "Program";
			this.menuViewProgramControl.Click += new System.EventHandler(this.menuViewProgramControl_Click);
			// 
			// menuStatusWindow
			// 
			this.menuStatusWindow.Name = "menuStatusWindow";
			this.menuStatusWindow.Overflow = ToolStripItemOverflow.AsNeeded;
			this.menuStatusWindow.Size = new System.Drawing.Size(98, 20);
			this.menuStatusWindow.Text = "&Status Window";
			// 
			// menuTraceWindow
			// 
			this.menuTraceWindow.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripSeparator24});
			this.menuTraceWindow.Name = "menuTraceWindow";
			this.menuTraceWindow.Overflow = ToolStripItemOverflow.AsNeeded;
			this.menuTraceWindow.Size = new System.Drawing.Size(94, 20);
			this.menuTraceWindow.Text = "T&race Window";
			// 
			// toolStripSeparator24
			// 
			this.toolStripSeparator24.Name = "toolStripSeparator24";
			this.toolStripSeparator24.Size = new System.Drawing.Size(57, 6);
			// 
			// menuLogicTree
			// 
			this.menuLogicTree.Name = "menuLogicTree";
			this.menuLogicTree.Overflow = ToolStripItemOverflow.AsNeeded;
			this.menuLogicTree.Size = new System.Drawing.Size(73, 20);
			this.menuLogicTree.Text = "Logic &Tree";
			// 
			// menuIncomingData
			// 
			this.menuIncomingData.Name = "menuIncomingData";
			this.menuIncomingData.Overflow = ToolStripItemOverflow.AsNeeded;
			this.menuIncomingData.Size = new System.Drawing.Size(97, 20);
			this.menuIncomingData.Text = "Incoming &Data";
			// 
			// optionsToolStripMenuItem
			// 
			this.optionsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuResetControlSystem,
            this.menuReboot,
            this.toolStripSeparator19,
            this.menuAutoReopen,
            this.menuConnectOnOpen,
            this.toolStripSeparator16,
            this.menuShowAnalogsAsPercentage,
            this.menuShowStringsAsHex,
            this.toolStripSeparator27,
            menuFonts,
            this.toolStripMenuItem5,
            this.notificationsToolStripMenuItem});
			this.optionsToolStripMenuItem.Name = "optionsToolStripMenuItem";
			this.optionsToolStripMenuItem.Overflow = ToolStripItemOverflow.AsNeeded;
			this.optionsToolStripMenuItem.Size = new System.Drawing.Size(61, 20);
			this.optionsToolStripMenuItem.Text = "&Options";
			// 
			// menuResetControlSystem
			// 
			this.menuResetControlSystem.Enabled = false;
			this.menuResetControlSystem.Name = "menuResetControlSystem";
			this.menuResetControlSystem.Size = new System.Drawing.Size(236, 22);
			this.menuResetControlSystem.Text = "&Reset Control System";
			this.menuResetControlSystem.Click += new System.EventHandler(this.menuResetControlSystem_Click);
			// 
			// menuReboot
			// 
			this.menuReboot.Enabled = false;
			this.menuReboot.Name = "menuReboot";
			this.menuReboot.Size = new System.Drawing.Size(236, 22);
			this.menuReboot.Text = "Re&boot Control System";
			this.menuReboot.Click += new System.EventHandler(this.menuReboot_Click);
			// 
			// toolStripSeparator19
			// 
			this.toolStripSeparator19.Name = "toolStripSeparator19";
			this.toolStripSeparator19.Size = new System.Drawing.Size(233, 6);
			// 
			// menuAutoReopen
			// 
			this.menuAutoReopen.Name = "menuAutoReopen";
			this.menuAutoReopen.Size = new System.Drawing.Size(236, 22);
			this.menuAutoReopen.Text = "Reopen Last Project on Startup";
			this.menuAutoReopen.Click += new System.EventHandler(this.menuAutoReopen_Click);
			// 
			// menuConnectOnOpen
			// 
			this.menuConnectOnOpen.Name = "menuConnectOnOpen";
			this.menuConnectOnOpen.Size = new System.Drawing.Size(236, 22);
			this.menuConnectOnOpen.Text = "&Connect on Open";
			this.menuConnectOnOpen.Click += new System.EventHandler(this.menuConnectOnOpen_Click);
			// 
			// toolStripSeparator16
			// 
			this.toolStripSeparator16.Name = "toolStripSeparator16";
			this.toolStripSeparator16.Size = new System.Drawing.Size(233, 6);
			// 
			// menuShowAnalogsAsPercentage
			// 
			this.menuShowAnalogsAsPercentage.Name = "menuShowAnalogsAsPercentage";
			this.menuShowAnalogsAsPercentage.Size = new System.Drawing.Size(236, 22);
			this.menuShowAnalogsAsPercentage.Text = "Show &Analogs as Percentage";
			this.menuShowAnalogsAsPercentage.Click += new System.EventHandler(this.menuShowAnalogsAsPercentage_Click);
			// 
			// menuShowStringsAsHex
			// 
			this.menuShowStringsAsHex.Name = "menuShowStringsAsHex";
			this.menuShowStringsAsHex.Size = new System.Drawing.Size(236, 22);
			this.menuShowStringsAsHex.Text = "Show &Strings as Hex";
			this.menuShowStringsAsHex.Click += new System.EventHandler(this.menuShowStringsAsHex_Click);
			// 
			// toolStripSeparator27
			// 
			this.toolStripSeparator27.Name = "toolStripSeparator27";
			this.toolStripSeparator27.Size = new System.Drawing.Size(233, 6);
			// 
			// toolStripMenuItem5
			// 
			this.toolStripMenuItem5.Name = "toolStripMenuItem5";
			this.toolStripMenuItem5.Size = new System.Drawing.Size(233, 6);
			// 
			// notificationsToolStripMenuItem
			// 
			this.notificationsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuReportInvalidUserSIMPLFiles});
			this.notificationsToolStripMenuItem.Name = "notificationsToolStripMenuItem";
			this.notificationsToolStripMenuItem.Size = new System.Drawing.Size(236, 22);
			this.notificationsToolStripMenuItem.Text = "Notifications";
			// 
			// menuReportInvalidUserSIMPLFiles
			// 
			this.menuReportInvalidUserSIMPLFiles.CheckOnClick = true;
			this.menuReportInvalidUserSIMPLFiles.Name = "menuReportInvalidUserSIMPLFiles";
			this.menuReportInvalidUserSIMPLFiles.Size = new System.Drawing.Size(243, 22);
			this.menuReportInvalidUserSIMPLFiles.Text = "Report Invalid User SIMPL+ Files";
			this.menuReportInvalidUserSIMPLFiles.CheckedChanged += new System.EventHandler(this.mnuReportInvalidUserSIMPLFiles_CheckedChanged);
			// 
			// toolsToolStripMenuItem1
			// 
			this.toolsToolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuToolbox});
			this.toolsToolStripMenuItem1.Name = "toolsToolStripMenuItem1";
			this.toolsToolStripMenuItem1.Overflow = ToolStripItemOverflow.AsNeeded;
			this.toolsToolStripMenuItem1.Size = new System.Drawing.Size(47, 20);
			this.toolsToolStripMenuItem1.Text = "T&ools";
			// 
			// menuToolbox
			// 
			this.menuToolbox.Name = "menuToolbox";
			this.menuToolbox.Size = new System.Drawing.Size(116, 22);
			this.menuToolbox.Text = "&Toolbox";
			this.menuToolbox.Click += new System.EventHandler(this.tsbToolbox_Click);
			// 
			// helpToolStripMenuItem
			// 
			this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuAbout});
			this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
			this.helpToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
			this.helpToolStripMenuItem.Text = "&Help";
			// 
			// menuAbout
			// 
			this.menuAbout.Name = "menuAbout";
			this.menuAbout.Size = new System.Drawing.Size(116, 22);
			this.menuAbout.Text = "&About...";
			this.menuAbout.Click += new System.EventHandler(this.menuAbout_Click);
			// 
			// ofDialog
			// 
			this.ofDialog.DefaultExt = "smw";
			this.ofDialog.Filter = "Simple Windows File (*.smw)|*.smw|Signal List (*.sig)|*.sig";
			this.ofDialog.Title = "Open Signal List";
			// 
			// ssInfo
			// 
			this.ssInfo.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ssMainInfo,
            this.ssExclusions,
            this.ssConnected,
            this.ssStatusSync,
            this.ssSyncProgress,
            this.ssLog,
            this.ssScrollLock,
            this.ssCapsLock,
            this.ssNumLock});
			this.ssInfo.Location = new System.Drawing.Point(0, 681);
			this.ssInfo.Name = "ssInfo";
			this.ssInfo.Size = new System.Drawing.Size(891, 23);
			this.ssInfo.TabIndex = 2;
			// 
			// ssMainInfo
			// 
			this.ssMainInfo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.ssMainInfo.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ssMainInfo.Name = "ssMainInfo";
			this.ssMainInfo.Size = new System.Drawing.Size(442, 18);
			this.ssMainInfo.Spring = true;
			this.ssMainInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// ssExclusions
			// 
			this.ssExclusions.AutoSize = false;
			this.ssExclusions.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
			this.ssExclusions.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenInner;
			this.ssExclusions.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.ssExclusions.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ssExclusions.Name = "ssExclusions";
			this.ssExclusions.Size = new System.Drawing.Size(56, 18);
			this.ssExclusions.Click += new System.EventHandler(this.menuTraceExcludeSignals_Click);
			// 
			// ssConnected
			// 
			this.ssConnected.AutoSize = false;
			this.ssConnected.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
			this.ssConnected.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenInner;
			this.ssConnected.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.ssConnected.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ssConnected.Name = "ssConnected";
			this.ssConnected.Size = new System.Drawing.Size(75, 18);
			this.ssConnected.Text = "Disconnected";
			// 
			// ssStatusSync
			// 
			this.ssStatusSync.AutoSize = false;
			this.ssStatusSync.BackColor = System.Drawing.SystemColors.Control;
			this.ssStatusSync.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
			this.ssStatusSync.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenInner;
			this.ssStatusSync.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.ssStatusSync.Image = ((System.Drawing.Image)(resources.GetObject("ssStatusSync.Image")));
			this.ssStatusSync.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.ssStatusSync.Name = "ssStatusSync";
			this.ssStatusSync.Size = new System.Drawing.Size(23, 18);
			// 
			// ssSyncProgress
			// 
			this.ssSyncProgress.Margin = new System.Windows.Forms.Padding(1, 1, 2, 3);
			this.ssSyncProgress.Name = "ssSyncProgress";
			this.ssSyncProgress.Size = new System.Drawing.Size(100, 19);
			this.ssSyncProgress.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
			this.ssSyncProgress.ToolTipText = "Synchronization Progress";
			// 
			// ssLog
			// 
			this.ssLog.AutoSize = false;
			this.ssLog.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
			this.ssLog.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenInner;
			this.ssLog.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.ssLog.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ssLog.ForeColor = System.Drawing.Color.Green;
			this.ssLog.Name = "ssLog";
			this.ssLog.Size = new System.Drawing.Size(44, 18);
			// 
			// ssScrollLock
			// 
			this.ssScrollLock.AutoSize = false;
			this.ssScrollLock.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
			this.ssScrollLock.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenInner;
			this.ssScrollLock.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.ssScrollLock.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ssScrollLock.ForeColor = System.Drawing.Color.Red;
			this.ssScrollLock.Name = "ssScrollLock";
			this.ssScrollLock.Size = new System.Drawing.Size(74, 18);
			// 
			// ssCapsLock
			// 
			this.ssCapsLock.AutoSize = false;
			this.ssCapsLock.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
			this.ssCapsLock.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenInner;
			this.ssCapsLock.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.ssCapsLock.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ssCapsLock.Name = "ssCapsLock";
			this.ssCapsLock.Size = new System.Drawing.Size(27, 18);
			this.ssCapsLock.Text = "CAP";
			// 
			// ssNumLock
			// 
			this.ssNumLock.AutoSize = false;
			this.ssNumLock.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
			this.ssNumLock.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenInner;
			this.ssNumLock.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.ssNumLock.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ssNumLock.Name = "ssNumLock";
			this.ssNumLock.Size = new System.Drawing.Size(32, 18);
			this.ssNumLock.Text = "NUM";
			// 
			// cmTrace
			// 
			this.cmTrace.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cmenuTraceAddSignalToStatus,
            this.cmenuTraceExcludeSignalFromTrace,
            this.toolStripMenuItem6,
            this.cmenuInsertTimeStamp,
            this.toolStripMenuItem3,
            this.cmenuTraceShowSignalRouting});
			this.cmTrace.Name = "cmTrace";
			this.cmTrace.Size = new System.Drawing.Size(228, 104);
			// 
			// cmenuTraceAddSignalToStatus
			// 
			this.cmenuTraceAddSignalToStatus.Name = "cmenuTraceAddSignalToStatus";
			this.cmenuTraceAddSignalToStatus.Size = new System.Drawing.Size(227, 22);
			this.cmenuTraceAddSignalToStatus.Text = "Add Signal to Status Window";
			this.cmenuTraceAddSignalToStatus.Click += new System.EventHandler(this.menuStatusAddSelectedSignals_Click);
			// 
			// cmenuTraceExcludeSignalFromTrace
			// 
			this.cmenuTraceExcludeSignalFromTrace.Name = "cmenuTraceExcludeSignalFromTrace";
			this.cmenuTraceExcludeSignalFromTrace.Size = new System.Drawing.Size(227, 22);
			this.cmenuTraceExcludeSignalFromTrace.Text = "Exclude Signal from Trace";
			this.cmenuTraceExcludeSignalFromTrace.Click += new System.EventHandler(this.menuTraceExcludeSelectSignals_Click);
			// 
			// toolStripMenuItem6
			// 
			this.toolStripMenuItem6.Name = "toolStripMenuItem6";
			this.toolStripMenuItem6.Size = new System.Drawing.Size(224, 6);
			// 
			// cmenuInsertTimeStamp
			// 
			this.cmenuInsertTimeStamp.Name = "cmenuInsertTimeStamp";
			this.cmenuInsertTimeStamp.Size = new System.Drawing.Size(227, 22);
			this.cmenuInsertTimeStamp.Text = "Insert Time Stamp";
			this.cmenuInsertTimeStamp.Click += new System.EventHandler(this.menuInsertTimeStamp_Click);
			// 
			// toolStripMenuItem3
			// 
			this.toolStripMenuItem3.Name = "toolStripMenuItem3";
			this.toolStripMenuItem3.Size = new System.Drawing.Size(224, 6);
			// 
			// cmenuTraceShowSignalRouting
			// 
			this.cmenuTraceShowSignalRouting.Name = "cmenuTraceShowSignalRouting";
			this.cmenuTraceShowSignalRouting.Size = new System.Drawing.Size(227, 22);
			this.cmenuTraceShowSignalRouting.Text = "Show Signal Routing";
			this.cmenuTraceShowSignalRouting.Click += new System.EventHandler(this.menuTraceShowSignalRouting_Click);
			// 
			// tsTools
			// 
			this.tsTools.CanOverflow = false;
			this.tsTools.Dock = System.Windows.Forms.DockStyle.None;
			this.tsTools.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbOpen,
            this.toolStripSeparator12,
            this.tsbConnect,
            this.tsbDisconnect,
            this.toolStripSeparator7,
            this.tsbToolbox});
			this.tsTools.Location = new System.Drawing.Point(3, 0);
			this.tsTools.Name = "tsTools";
			this.tsTools.Size = new System.Drawing.Size(116, 25);
			this.tsTools.TabIndex = 4;
			this.tsTools.Text = "toolStrip1";
			// 
			// tsbOpen
			// 
			this.tsbOpen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbOpen.Image = ((System.Drawing.Image)(resources.GetObject("tsbOpen.Image")));
			this.tsbOpen.ImageTransparentColor = System.Drawing.Color.Silver;
			this.tsbOpen.Name = "tsbOpen";
			this.tsbOpen.Size = new System.Drawing.Size(23, 22);
			this.tsbOpen.ToolTipText = "Open";
			this.tsbOpen.Click += new System.EventHandler(this.menuOpen_Click);
			// 
			// toolStripSeparator12
			// 
			this.toolStripSeparator12.Name = "toolStripSeparator12";
			this.toolStripSeparator12.Size = new System.Drawing.Size(6, 25);
			// 
			// tsbConnect
			// 
			this.tsbConnect.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbConnect.Enabled = false;
			this.tsbConnect.Image = ((System.Drawing.Image)(resources.GetObject("tsbConnect.Image")));
			this.tsbConnect.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbConnect.Name = "tsbConnect";
			this.tsbConnect.Size = new System.Drawing.Size(23, 22);
			this.tsbConnect.Text = "Connect";
			this.tsbConnect.ToolTipText = "Connect";
			this.tsbConnect.Click += new System.EventHandler(this.menuConnect_Click);
			// 
			// tsbDisconnect
			// 
			this.tsbDisconnect.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbDisconnect.Enabled = false;
			this.tsbDisconnect.Image = ((System.Drawing.Image)(resources.GetObject("tsbDisconnect.Image")));
			this.tsbDisconnect.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbDisconnect.Name = "tsbDisconnect";
			this.tsbDisconnect.Size = new System.Drawing.Size(23, 22);
			this.tsbDisconnect.Text = "Disconnect";
			this.tsbDisconnect.ToolTipText = "Disconnect";
			this.tsbDisconnect.Click += new System.EventHandler(this.menuConnect_Click);
			// 
			// toolStripSeparator7
			// 
			this.toolStripSeparator7.Name = "toolStripSeparator7";
			this.toolStripSeparator7.Size = new System.Drawing.Size(6, 25);
			// 
			// tsbToolbox
			// 
			this.tsbToolbox.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbToolbox.Image = ((System.Drawing.Image)(resources.GetObject("tsbToolbox.Image")));
			this.tsbToolbox.ImageTransparentColor = System.Drawing.Color.Silver;
			this.tsbToolbox.Name = "tsbToolbox";
			this.tsbToolbox.Size = new System.Drawing.Size(23, 22);
			this.tsbToolbox.ToolTipText = "Toolbox";
			this.tsbToolbox.Click += new System.EventHandler(this.tsbToolbox_Click);
			// 
			// processToolbox
			// 
			this.processToolbox.EnableRaisingEvents = true;
			this.processToolbox.StartInfo.Domain = "";
			this.processToolbox.StartInfo.LoadUserProfile = false;
			this.processToolbox.StartInfo.Password = null;
			this.processToolbox.StartInfo.StandardErrorEncoding = null;
			this.processToolbox.StartInfo.StandardOutputEncoding = null;
			this.processToolbox.StartInfo.UserName = "";
			this.processToolbox.StartInfo.UseShellExecute = false;
			this.processToolbox.SynchronizingObject = this;
			this.processToolbox.Exited += new System.EventHandler(this.processToolbox_Exited);
			// 
			// sfStatus
			// 
			this.sfStatus.DefaultExt = "tms";
			this.sfStatus.Filter = "Test Monitor Status File (*.tms)|*.tms";
			this.sfStatus.Title = "Save Status Window";
			// 
			// sfTrace
			// 
			this.sfTrace.DefaultExt = "tmt";
			this.sfTrace.Filter = "Test Monitor Trace File (*.tmt)|*.tmt";
			this.sfTrace.Title = "Save Trace Window";
			// 
			// sfLog
			// 
			this.sfLog.DefaultExt = "tml";
			this.sfLog.Filter = "Trace Monitor Log File (*.tml)|*.tml";
			this.sfLog.Title = "Log Trace to Disk";
			// 
			// timerFlash
			// 
			this.timerFlash.Interval = 500;
			this.timerFlash.Tick += new System.EventHandler(this.timerFlash_Tick);
			// 
			// fontDialog
			// 
			this.fontDialog.AllowVerticalFonts = false;
			this.fontDialog.Color = System.Drawing.SystemColors.ControlText;
			this.fontDialog.FontMustExist = true;
			this.fontDialog.ScriptsOnly = true;
			this.fontDialog.ShowApply = true;
			this.fontDialog.ShowColor = true;
			this.fontDialog.Apply += new System.EventHandler(this.fontDialog_Apply);
			// 
			// sfData
			// 
			this.sfData.DefaultExt = "tmi";
			this.sfData.Filter = "Test Monitor Information Files (*.tmi)|*.tmi";
			this.sfData.Title = "Save Incoming Data to Disk";
			// 
			// fswSMW
			// 
			this.fswSMW.EnableRaisingEvents = true;
			this.fswSMW.NotifyFilter = System.IO.NotifyFilters.LastWrite;
			this.fswSMW.SynchronizingObject = this;
			this.fswSMW.Changed += new System.IO.FileSystemEventHandler(this.fswSMW_Changed);
			// 
			// tspMain
			// 
			this.tspMain.Controls.Add(this.tsTools);
			this.tspMain.Dock = System.Windows.Forms.DockStyle.Top;
			this.tspMain.Location = new System.Drawing.Point(0, 24);
			this.tspMain.Name = "tspMain";
			this.tspMain.Orientation = System.Windows.Forms.Orientation.Horizontal;
			this.tspMain.RowMargin = new System.Windows.Forms.Padding(3, 0, 0, 0);
			this.tspMain.Size = new System.Drawing.Size(891, 25);
			// 
			// radDock1
			// 
			this.radDock1.ActiveWindow = this.toolWindowLogic;
			this.radDock1.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.radDock1.CausesValidation = false;
			this.radDock1.Controls.Add(this.radSplitContainer1);
			this.radDock1.Controls.Add(this.toolTabStrip8);
			this.radDock1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.radDock1.IsCleanUpTarget = true;
			this.radDock1.Location = new System.Drawing.Point(0, 49);
			this.radDock1.MainDocumentContainer = this.documentContainer1;
			this.radDock1.Name = "radDock1";
			this.radDock1.Orientation = System.Windows.Forms.Orientation.Horizontal;
			this.radDock1.RootElement.ControlBounds = new System.Drawing.Rectangle(0, 49, 200, 200);
			this.radDock1.RootElement.MinSize = new System.Drawing.Size(25, 25);
			this.radDock1.Size = new System.Drawing.Size(891, 632);
			this.radDock1.TabIndex = 11;
			this.radDock1.TabStop = false;
			this.radDock1.DockStateChanged += new Telerik.WinControls.UI.Docking.DockWindowEventHandler(this.radDock1_DockStateChanged);
			// 
			// toolWindowData
			// 
			this.toolWindowData.Caption = null;
			this.toolWindowData.Controls.Add(this.lvData);
			this.toolWindowData.Controls.Add(this.tsData);
			this.toolWindowData.Controls.Add(this.msData);
			this.toolWindowData.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.toolWindowData.Location = new System.Drawing.Point(1, 24);
			this.toolWindowData.Name = "toolWindowData";
			this.toolWindowData.PreviousDockState = Telerik.WinControls.UI.Docking.DockState.Docked;
			this.toolWindowData.Size = new System.Drawing.Size(879, 174);
			this.toolWindowData.Text = "Incoming Data";
			// 
			// lvData
			// 
			this.lvData.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader3});
			this.lvData.ContextMenuStrip = this.cmData;
			this.lvData.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lvData.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lvData.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.lvData.HideSelection = false;
			this.lvData.Location = new System.Drawing.Point(0, 49);
			this.lvData.Name = "lvData";
			this.lvData.ShowItemToolTips = true;
			this.lvData.Size = new System.Drawing.Size(879, 125);
			this.lvData.TabIndex = 4;
			this.lvData.UseCompatibleStateImageBehavior = false;
			this.lvData.View = System.Windows.Forms.View.Details;
			this.lvData.VirtualMode = true;
			this.lvData.RetrieveVirtualItem += new System.Windows.Forms.RetrieveVirtualItemEventHandler(this.lvData_RetrieveVirtualItem);
			this.lvData.SelectedIndexChanged += new System.EventHandler(this.lvData_SelectedIndexChanged);
			this.lvData.VirtualItemsSelectionRangeChanged += new System.Windows.Forms.ListViewVirtualItemsSelectionRangeChangedEventHandler(this.lvData_VirtualItemsSelectionRangeChanged);
			this.lvData.SizeChanged += new System.EventHandler(this.lvData_SizeChanged);
			// 
			// columnHeader3
			// 
			this.columnHeader3.Name = "columnHeader3";
			this.columnHeader3.Text = "Incoming Data";
			this.columnHeader3.Width = 200;
			// 
			// tsData
			// 
			this.tsData.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.tsData.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbDataName,
            this.tsbClose,
            this.toolStripSeparator6,
            this.tsbDataCopy,
            this.tsbDataClear});
			this.tsData.Location = new System.Drawing.Point(0, 24);
			this.tsData.Name = "tsData";
			this.tsData.Size = new System.Drawing.Size(879, 25);
			this.tsData.TabIndex = 3;
			this.tsData.VisibleChanged += new System.EventHandler(this.tsData_VisibleChanged);
			// 
			// tsbClose
			// 
			this.tsbClose.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbClose.Image = ((System.Drawing.Image)(resources.GetObject("tsbClose.Image")));
			this.tsbClose.ImageTransparentColor = System.Drawing.Color.Silver;
			this.tsbClose.Name = "tsbClose";
			this.tsbClose.Size = new System.Drawing.Size(23, 22);
			this.tsbClose.ToolTipText = "Save Incoming Data";
			this.tsbClose.Click += new System.EventHandler(this.menuDataSaveToDisk_Click);
			// 
			// toolStripSeparator6
			// 
			this.toolStripSeparator6.Name = "toolStripSeparator6";
			this.toolStripSeparator6.Size = new System.Drawing.Size(6, 25);
			// 
			// tsbDataCopy
			// 
			this.tsbDataCopy.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbDataCopy.Image = ((System.Drawing.Image)(resources.GetObject("tsbDataCopy.Image")));
			this.tsbDataCopy.ImageTransparentColor = System.Drawing.Color.Silver;
			this.tsbDataCopy.Name = "tsbDataCopy";
			this.tsbDataCopy.Size = new System.Drawing.Size(23, 22);
			this.tsbDataCopy.Text = "toolStripButton1";
			this.tsbDataCopy.ToolTipText = "Copy Incoming Data";
			this.tsbDataCopy.Click += new System.EventHandler(this.menuDataCopy_Click);
			// 
			// tsbDataClear
			// 
			this.tsbDataClear.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbDataClear.Image = ((System.Drawing.Image)(resources.GetObject("tsbDataClear.Image")));
			this.tsbDataClear.ImageTransparentColor = System.Drawing.Color.Silver;
			this.tsbDataClear.Name = "tsbDataClear";
			this.tsbDataClear.Size = new System.Drawing.Size(23, 22);
			this.tsbDataClear.ToolTipText = "Clear Incoming Data Window";
			this.tsbDataClear.Click += new System.EventHandler(this.menuDataClear_Click);
			// 
			// msData
			// 
			this.msData.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuDataFile,
            this.menuDataEdit});
			this.msData.Location = new System.Drawing.Point(0, 0);
			this.msData.Name = "msData";
			this.msData.Size = new System.Drawing.Size(879, 24);
			this.msData.TabIndex = 2;
			this.msData.Text = "menuStrip1";
			this.msData.VisibleChanged += new System.EventHandler(this.msData_VisibleChanged);
			// 
			// menuDataFile
			// 
			this.menuDataFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuDataSaveToDisk,
            this.menuDataLogData});
			this.menuDataFile.Name = "menuDataFile";
			this.menuDataFile.Size = new System.Drawing.Size(37, 20);
			this.menuDataFile.Text = "&File";
			// 
			// menuDataSaveToDisk
			// 
			this.menuDataSaveToDisk.Name = "menuDataSaveToDisk";
			this.menuDataSaveToDisk.Size = new System.Drawing.Size(188, 22);
			this.menuDataSaveToDisk.Text = "&Save Incoming Data...";
			this.menuDataSaveToDisk.Click += new System.EventHandler(this.menuDataSaveToDisk_Click);
			// 
			// menuDataLogData
			// 
			this.menuDataLogData.Name = "menuDataLogData";
			this.menuDataLogData.Size = new System.Drawing.Size(188, 22);
			this.menuDataLogData.Text = "&Log Incoming Data...";
			this.menuDataLogData.Click += new System.EventHandler(this.menuDataLogData_Click);
			// 
			// menuDataEdit
			// 
			this.menuDataEdit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuDataCopy,
            this.toolStripSeparator13,
            this.menuDataClear,
            this.menuDataSelectAll});
			this.menuDataEdit.Name = "menuDataEdit";
			this.menuDataEdit.Size = new System.Drawing.Size(39, 20);
			this.menuDataEdit.Text = "&Edit";
			// 
			// menuDataCopy
			// 
			this.menuDataCopy.Enabled = false;
			this.menuDataCopy.Name = "menuDataCopy";
			this.menuDataCopy.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
			this.menuDataCopy.Size = new System.Drawing.Size(144, 22);
			this.menuDataCopy.Text = "&Copy";
			this.menuDataCopy.Click += new System.EventHandler(this.menuDataCopy_Click);
			// 
			// toolStripSeparator13
			// 
			this.toolStripSeparator13.Name = "toolStripSeparator13";
			this.toolStripSeparator13.Size = new System.Drawing.Size(141, 6);
			// 
			// menuDataClear
			// 
			this.menuDataClear.Name = "menuDataClear";
			this.menuDataClear.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.I)));
			this.menuDataClear.Size = new System.Drawing.Size(144, 22);
			this.menuDataClear.Text = "C&lear";
			this.menuDataClear.Click += new System.EventHandler(this.menuDataClear_Click);
			// 
			// menuDataSelectAll
			// 
			this.menuDataSelectAll.Name = "menuDataSelectAll";
			this.menuDataSelectAll.Size = new System.Drawing.Size(144, 22);
			this.menuDataSelectAll.Text = "Select &All";
			this.menuDataSelectAll.Click += new System.EventHandler(this.menuDataSelectAll_Click);
			// 
			// radSplitContainer1
			// 
			this.radSplitContainer1.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.radSplitContainer1.CausesValidation = false;
			this.radSplitContainer1.Controls.Add(this.toolTabStrip5);
			this.radSplitContainer1.Controls.Add(this.toolTabStrip6);
			this.radSplitContainer1.Controls.Add(this.documentContainer1);
			this.radSplitContainer1.Controls.Add(this.toolTabStrip7);
			this.radSplitContainer1.IsCleanUpTarget = true;
			this.radSplitContainer1.Location = new System.Drawing.Point(5, 5);
			this.radSplitContainer1.Name = "radSplitContainer1";
			this.radSplitContainer1.Padding = new System.Windows.Forms.Padding(5);
			this.radSplitContainer1.RootElement.ControlBounds = new System.Drawing.Rectangle(5, 5, 200, 200);
			this.radSplitContainer1.RootElement.MinSize = new System.Drawing.Size(25, 25);
			this.radSplitContainer1.Size = new System.Drawing.Size(881, 418);
			this.radSplitContainer1.TabIndex = 0;
			this.radSplitContainer1.TabStop = false;
			// 
			// toolTabStrip5
			// 
			this.toolTabStrip5.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.toolTabStrip5.CanUpdateChildIndex = true;
			this.toolTabStrip5.CausesValidation = false;
			this.toolTabStrip5.Controls.Add(this.toolWindowLogic);
			this.toolTabStrip5.Location = new System.Drawing.Point(0, 0);
			this.toolTabStrip5.Name = "toolTabStrip5";
			this.toolTabStrip5.RootElement.ControlBounds = new System.Drawing.Rectangle(0, 0, 200, 200);
			this.toolTabStrip5.RootElement.MinSize = new System.Drawing.Size(25, 25);
			this.toolTabStrip5.SelectedIndex = 0;
			this.toolTabStrip5.Size = new System.Drawing.Size(200, 418);
			this.toolTabStrip5.TabIndex = 4;
			this.toolTabStrip5.TabStop = false;
			// 
			// toolWindowLogic
			// 
			this.toolWindowLogic.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.toolWindowLogic.Location = new System.Drawing.Point(1, 24);
			this.toolWindowLogic.Name = "toolWindowLogic";
			this.toolWindowLogic.PreviousDockState = Telerik.WinControls.UI.Docking.DockState.Docked;
			this.toolWindowLogic.Size = new System.Drawing.Size(198, 392);
			this.toolWindowLogic.Text = "Logic Tree";
			// 
			// toolTabStrip6
			// 
			this.toolTabStrip6.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.toolTabStrip6.CanUpdateChildIndex = true;
			this.toolTabStrip6.Controls.Add(this.toolWindowStatus);
			this.toolTabStrip6.Location = new System.Drawing.Point(204, 0);
			this.toolTabStrip6.Name = "toolTabStrip6";
			this.toolTabStrip6.RootElement.ControlBounds = new System.Drawing.Rectangle(204, 0, 200, 200);
			this.toolTabStrip6.RootElement.MinSize = new System.Drawing.Size(25, 25);
			this.toolTabStrip6.SelectedIndex = 0;
			this.toolTabStrip6.Size = new System.Drawing.Size(397, 418);
			this.toolTabStrip6.SizeInfo.AbsoluteSize = new System.Drawing.Size(397, 200);
			this.toolTabStrip6.SizeInfo.SplitterCorrection = new System.Drawing.Size(197, 0);
			this.toolTabStrip6.TabIndex = 2;
			this.toolTabStrip6.TabStop = false;
			// 
			// toolWindowStatus
			// 
			this.toolWindowStatus.Caption = null;
			this.toolWindowStatus.Controls.Add(this.lvStatus);
			this.toolWindowStatus.Controls.Add(this.tsStatus);
			this.toolWindowStatus.Controls.Add(this.msStatus);
			this.toolWindowStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.toolWindowStatus.Location = new System.Drawing.Point(1, 24);
			this.toolWindowStatus.Name = "toolWindowStatus";
			this.toolWindowStatus.PreviousDockState = Telerik.WinControls.UI.Docking.DockState.Docked;
			this.toolWindowStatus.Size = new System.Drawing.Size(395, 392);
			this.toolWindowStatus.Text = "Status Window";
			// 
			// lvStatus
			// 
			this.lvStatus.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
			this.lvStatus.ContextMenuStrip = this.cmStatus;
			this.lvStatus.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lvStatus.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lvStatus.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.lvStatus.HideSelection = false;
			this.lvStatus.Location = new System.Drawing.Point(0, 49);
			this.lvStatus.Name = "lvStatus";
			this.lvStatus.ShowItemToolTips = true;
			this.lvStatus.Size = new System.Drawing.Size(395, 343);
			this.lvStatus.SmallImageList = this.ilListView;
			this.lvStatus.TabIndex = 6;
			this.lvStatus.UseCompatibleStateImageBehavior = false;
			this.lvStatus.View = System.Windows.Forms.View.Details;
			this.lvStatus.VirtualMode = true;
			this.lvStatus.CacheVirtualItems += new System.Windows.Forms.CacheVirtualItemsEventHandler(this.lvStatus_CacheVirtualItems);
			this.lvStatus.RetrieveVirtualItem += new System.Windows.Forms.RetrieveVirtualItemEventHandler(this.lvStatus_RetrieveVirtualItem);
			this.lvStatus.SelectedIndexChanged += new System.EventHandler(this.lvStatus_SelectedIndexChanged);
			this.lvStatus.VirtualItemsSelectionRangeChanged += new System.Windows.Forms.ListViewVirtualItemsSelectionRangeChangedEventHandler(this.lvStatus_VirtualItemsSelectionRangeChanged);
			this.lvStatus.SizeChanged += new System.EventHandler(this.lvStatus_SizeChanged);
			// 
			// columnHeader1
			// 
			this.columnHeader1.Name = "columnHeader1";
			this.columnHeader1.Text = "Status Window";
			this.columnHeader1.Width = 200;
			// 
			// tsStatus
			// 
			this.tsStatus.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.tsStatus.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbStatusName,
            this.tsbStatusSaveToDisk,
            this.toolStripSeparator9,
            this.tsbStatusSignalHigh,
            this.tsbStatusSignalLow,
            this.tsbStatusPulseHigh,
            this.tsbStatusPulseLow,
            this.toolStripSeparator4,
            this.tsbStatusSetAnalog,
            this.tsbStatusSetSerial,
            this.tstxtStatusValue,
            this.tslblStatusError});
			this.tsStatus.Location = new System.Drawing.Point(0, 24);
			this.tsStatus.Name = "tsStatus";
			this.tsStatus.Size = new System.Drawing.Size(395, 25);
			this.tsStatus.TabIndex = 5;
			this.tsStatus.VisibleChanged += new System.EventHandler(this.tsStatus_VisibleChanged);
			// 
			// tsbStatusSaveToDisk
			// 
			this.tsbStatusSaveToDisk.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbStatusSaveToDisk.Image = ((System.Drawing.Image)(resources.GetObject("tsbStatusSaveToDisk.Image")));
			this.tsbStatusSaveToDisk.ImageTransparentColor = System.Drawing.Color.Silver;
			this.tsbStatusSaveToDisk.Name = "tsbStatusSaveToDisk";
			this.tsbStatusSaveToDisk.Size = new System.Drawing.Size(23, 22);
			this.tsbStatusSaveToDisk.ToolTipText = "Save Status Window";
			this.tsbStatusSaveToDisk.Click += new System.EventHandler(this.menuStatusSave_Click);
			// 
			// toolStripSeparator9
			// 
			this.toolStripSeparator9.Name = "toolStripSeparator9";
			this.toolStripSeparator9.Size = new System.Drawing.Size(6, 25);
			// 
			// tsbStatusSignalHigh
			// 
			this.tsbStatusSignalHigh.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbStatusSignalHigh.Enabled = false;
			this.tsbStatusSignalHigh.Image = ((System.Drawing.Image)(resources.GetObject("tsbStatusSignalHigh.Image")));
			this.tsbStatusSignalHigh.ImageTransparentColor = System.Drawing.Color.Silver;
			this.tsbStatusSignalHigh.Name = "tsbStatusSignalHigh";
			this.tsbStatusSignalHigh.Size = new System.Drawing.Size(23, 22);
			this.tsbStatusSignalHigh.ToolTipText = "Assert Signals";
			this.tsbStatusSignalHigh.Click += new System.EventHandler(this.menuSignalHigh_Click);
			// 
			// tsbStatusSignalLow
			// 
			this.tsbStatusSignalLow.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbStatusSignalLow.Enabled = false;
			this.tsbStatusSignalLow.Image = ((System.Drawing.Image)(resources.GetObject("tsbStatusSignalLow.Image")));
			this.tsbStatusSignalLow.ImageTransparentColor = System.Drawing.Color.Silver;
			this.tsbStatusSignalLow.Name = "tsbStatusSignalLow";
			this.tsbStatusSignalLow.Size = new System.Drawing.Size(23, 22);
			this.tsbStatusSignalLow.ToolTipText = "De-assert Signals";
			this.tsbStatusSignalLow.Click += new System.EventHandler(this.menuSignalLow_Click);
			// 
			// tsbStatusPulseHigh
			// 
			this.tsbStatusPulseHigh.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbStatusPulseHigh.Enabled = false;
			this.tsbStatusPulseHigh.Image = ((System.Drawing.Image)(resources.GetObject("tsbStatusPulseHigh.Image")));
			this.tsbStatusPulseHigh.ImageTransparentColor = System.Drawing.Color.Silver;
			this.tsbStatusPulseHigh.Name = "tsbStatusPulseHigh";
			this.tsbStatusPulseHigh.Size = new System.Drawing.Size(23, 22);
			this.tsbStatusPulseHigh.ToolTipText = "Positive Pulse Signals";
			this.tsbStatusPulseHigh.Click += new System.EventHandler(this.menuPulseHigh_Click);
			// 
			// tsbStatusPulseLow
			// 
			this.tsbStatusPulseLow.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbStatusPulseLow.Enabled = false;
			this.tsbStatusPulseLow.Image = ((System.Drawing.Image)(resources.GetObject("tsbStatusPulseLow.Image")));
			this.tsbStatusPulseLow.ImageTransparentColor = System.Drawing.Color.Silver;
			this.tsbStatusPulseLow.Name = "tsbStatusPulseLow";
			this.tsbStatusPulseLow.Size = new System.Drawing.Size(23, 22);
			this.tsbStatusPulseLow.ToolTipText = "Negative Pulse Signals";
			this.tsbStatusPulseLow.Click += new System.EventHandler(this.menuPulseLow_Click);
			// 
			// toolStripSeparator4
			// 
			this.toolStripSeparator4.Name = "toolStripSeparator4";
			this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
			// 
			// tsbStatusSetAnalog
			// 
			this.tsbStatusSetAnalog.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbStatusSetAnalog.Enabled = false;
			this.tsbStatusSetAnalog.Image = ((System.Drawing.Image)(resources.GetObject("tsbStatusSetAnalog.Image")));
			this.tsbStatusSetAnalog.ImageTransparentColor = System.Drawing.Color.Silver;
			this.tsbStatusSetAnalog.Name = "tsbStatusSetAnalog";
			this.tsbStatusSetAnalog.Size = new System.Drawing.Size(23, 22);
			this.tsbStatusSetAnalog.ToolTipText = "Modify Analog Value";
			this.tsbStatusSetAnalog.Click += new System.EventHandler(this.menuSetAnalog_Click);
			// 
			// tsbStatusSetSerial
			// 
			this.tsbStatusSetSerial.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbStatusSetSerial.Enabled = false;
			this.tsbStatusSetSerial.Image = ((System.Drawing.Image)(resources.GetObject("tsbStatusSetSerial.Image")));
			this.tsbStatusSetSerial.ImageTransparentColor = System.Drawing.Color.Silver;
			this.tsbStatusSetSerial.Name = "tsbStatusSetSerial";
			this.tsbStatusSetSerial.Size = new System.Drawing.Size(23, 22);
			this.tsbStatusSetSerial.ToolTipText = "Modify Serial Value";
			this.tsbStatusSetSerial.Click += new System.EventHandler(this.menuSetSerial_Click);
			// 
			// tstxtStatusValue
			// 
			// Mono sizes a tool strip text box by the width of its text box, which starts at none.
			this.tstxtStatusValue.TextBox.MinimumSize = new System.Drawing.Size(100, 0);
			this.tstxtStatusValue.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.tstxtStatusValue.Enabled = false;
			this.tstxtStatusValue.Margin = new System.Windows.Forms.Padding(1, 1, 1, 2);
			this.tstxtStatusValue.Name = "tstxtStatusValue";
			this.tstxtStatusValue.Size = new System.Drawing.Size(100, 22);
			this.tstxtStatusValue.ToolTipText = "Value for serial or analog signal";
			this.tstxtStatusValue.Enter += new System.EventHandler(this.tstxtValue_Enter);
			this.tstxtStatusValue.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tstxtValue_KeyDown);
			this.tstxtStatusValue.KeyUp += new System.Windows.Forms.KeyEventHandler(this.tstxtValue_KeyUp);
			this.tstxtStatusValue.Validating += new System.ComponentModel.CancelEventHandler(this.tstxtValue_Validating);
			this.tstxtStatusValue.Validated += new System.EventHandler(this.tstxtValue_Validated);
			this.tstxtStatusValue.TextChanged += new System.EventHandler(this.tstxtValue_TextChanged);
			// 
			// tslblStatusError
			// 
			this.tslblStatusError.ForeColor = System.Drawing.Color.Red;
			this.tslblStatusError.Name = "tslblStatusError";
			this.tslblStatusError.Size = new System.Drawing.Size(0, 22);
			this.tslblStatusError.Visible = false;
			// 
			// msStatus
			// 
			this.msStatus.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuStatusFile,
            this.menuStatusSignals,
            this.menuStatusModify,
            this.menuStatusView});
			this.msStatus.Location = new System.Drawing.Point(0, 0);
			this.msStatus.Name = "msStatus";
			this.msStatus.Size = new System.Drawing.Size(395, 24);
			this.msStatus.TabIndex = 4;
			this.msStatus.Text = "menuStrip1";
			this.msStatus.VisibleChanged += new System.EventHandler(this.msStatus_VisibleChanged);
			// 
			// menuStatusFile
			// 
			this.menuStatusFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuStatusSave,
            this.menuBookmarks});
			this.menuStatusFile.Name = "menuStatusFile";
			this.menuStatusFile.Overflow = ToolStripItemOverflow.AsNeeded;
			this.menuStatusFile.Size = new System.Drawing.Size(37, 20);
			this.menuStatusFile.Text = "&File";
			// 
			// menuStatusSave
			// 
			this.menuStatusSave.Enabled = false;
			this.menuStatusSave.Name = "menuStatusSave";
			this.menuStatusSave.Size = new System.Drawing.Size(146, 22);
			this.menuStatusSave.Text = "Save to Disk...";
			this.menuStatusSave.Click += new System.EventHandler(this.menuStatusSave_Click);
			// 
			// menuBookmarks
			// 
			this.menuBookmarks.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuBookmarkAdd,
            this.menuBookmarkModify,
            this.menuBookmarkDelete,
            this.toolStripSeparator25,
            this.menuBookmarkClearStatus,
            this.toolStripSeparator28,
            this.menuBookmarkList});
			this.menuBookmarks.Enabled = false;
			this.menuBookmarks.Name = "menuBookmarks";
			this.menuBookmarks.Size = new System.Drawing.Size(146, 22);
			this.menuBookmarks.Text = "Bookmarks";
			this.menuBookmarks.DropDownOpening += new System.EventHandler(this.menuBookmarks_DropDownOpening);
			// 
			// menuBookmarkAdd
			// 
			this.menuBookmarkAdd.Name = "menuBookmarkAdd";
			this.menuBookmarkAdd.Size = new System.Drawing.Size(208, 22);
			this.menuBookmarkAdd.Text = "Add...";
			this.menuBookmarkAdd.Click += new System.EventHandler(this.menuBookmarkAdd_Click);
			// 
			// menuBookmarkModify
			// 
			this.menuBookmarkModify.Name = "menuBookmarkModify";
			this.menuBookmarkModify.Size = new System.Drawing.Size(208, 22);
			this.menuBookmarkModify.Text = "Replace";
			// 
			// menuBookmarkDelete
			// 
			this.menuBookmarkDelete.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuBookmarDeleteAll,
            this.toolStripSeparator26,
            this.listToolStripMenuItem});
			this.menuBookmarkDelete.Name = "menuBookmarkDelete";
			this.menuBookmarkDelete.Size = new System.Drawing.Size(208, 22);
			this.menuBookmarkDelete.Text = "Delete";
			// 
			// menuBookmarDeleteAll
			// 
			this.menuBookmarDeleteAll.Name = "menuBookmarDeleteAll";
			this.menuBookmarDeleteAll.Size = new System.Drawing.Size(92, 22);
			this.menuBookmarDeleteAll.Text = "All";
			// 
			// toolStripSeparator26
			// 
			this.toolStripSeparator26.Name = "toolStripSeparator26";
			this.toolStripSeparator26.Size = new System.Drawing.Size(89, 6);
			// 
			// listToolStripMenuItem
			// 
			this.listToolStripMenuItem.Name = "listToolStripMenuItem";
			this.listToolStripMenuItem.Size = new System.Drawing.Size(92, 22);
			this.listToolStripMenuItem.Text = "List";
			// 
			// toolStripSeparator25
			// 
			this.toolStripSeparator25.Name = "toolStripSeparator25";
			this.toolStripSeparator25.Size = new System.Drawing.Size(205, 6);
			// 
			// menuBookmarkClearStatus
			// 
			this.menuBookmarkClearStatus.Checked = true;
			this.menuBookmarkClearStatus.CheckState = System.Windows.Forms.CheckState.Checked;
			this.menuBookmarkClearStatus.Name = "menuBookmarkClearStatus";
			this.menuBookmarkClearStatus.Size = new System.Drawing.Size(208, 22);
			this.menuBookmarkClearStatus.Text = "Clear Status Window First";
			this.menuBookmarkClearStatus.Click += new System.EventHandler(this.menuBookmarkClearStatus_Click);
			// 
			// toolStripSeparator28
			// 
			this.toolStripSeparator28.Name = "toolStripSeparator28";
			this.toolStripSeparator28.Size = new System.Drawing.Size(205, 6);
			// 
			// menuBookmarkList
			// 
			this.menuBookmarkList.Name = "menuBookmarkList";
			this.menuBookmarkList.Size = new System.Drawing.Size(208, 22);
			this.menuBookmarkList.Text = "List";
			this.menuBookmarkList.Visible = false;
			// 
			// menuStatusSignals
			// 
			this.menuStatusSignals.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuStatusAddSignal,
            this.menuStatusAddSelectedSignals,
            this.menuStatusRemoveSignal,
            this.menuStatusRemoveAllSignals});
			this.menuStatusSignals.Name = "menuStatusSignals";
			this.menuStatusSignals.Overflow = ToolStripItemOverflow.AsNeeded;
			this.menuStatusSignals.Size = new System.Drawing.Size(56, 20);
			this.menuStatusSignals.Text = "&Signals";
			// 
			// menuStatusAddSignal
			// 
			this.menuStatusAddSignal.Enabled = false;
			this.menuStatusAddSignal.Name = "menuStatusAddSignal";
			this.menuStatusAddSignal.Size = new System.Drawing.Size(290, 22);
			this.menuStatusAddSignal.Text = "&Add Signals...";
			this.menuStatusAddSignal.Click += new System.EventHandler(this.menuStatusAddSignal_Click);
			// 
			// menuStatusAddSelectedSignals
			// 
			this.menuStatusAddSelectedSignals.Enabled = false;
			this.menuStatusAddSelectedSignals.Name = "menuStatusAddSelectedSignals";
			this.menuStatusAddSelectedSignals.Size = new System.Drawing.Size(290, 22);
			this.menuStatusAddSelectedSignals.Text = "Add &Selected Signals from Trace Window";
			this.menuStatusAddSelectedSignals.Click += new System.EventHandler(this.menuStatusAddSelectedSignals_Click);
			// 
			// menuStatusRemoveSignal
			// 
			this.menuStatusRemoveSignal.Enabled = false;
			this.menuStatusRemoveSignal.Name = "menuStatusRemoveSignal";
			this.menuStatusRemoveSignal.Size = new System.Drawing.Size(290, 22);
			this.menuStatusRemoveSignal.Text = "&Remove Signals";
			this.menuStatusRemoveSignal.Click += new System.EventHandler(this.menuStatusRemoveSignal_Click);
			// 
			// menuStatusRemoveAllSignals
			// 
			this.menuStatusRemoveAllSignals.Enabled = false;
			this.menuStatusRemoveAllSignals.Name = "menuStatusRemoveAllSignals";
			this.menuStatusRemoveAllSignals.Size = new System.Drawing.Size(290, 22);
			this.menuStatusRemoveAllSignals.Text = "Remove &All Signals";
			this.menuStatusRemoveAllSignals.Click += new System.EventHandler(this.menuStatusRemoveAllSignals_Click);
			// 
			// menuStatusModify
			// 
			this.menuStatusModify.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuSignalHigh,
            this.menuSignalLow,
            this.menuPulseHigh,
            this.menuPulseLow,
            this.toolStripSeparator15,
            this.menuSetAnalog,
            this.menuSetSerial});
			this.menuStatusModify.Name = "menuStatusModify";
			this.menuStatusModify.Overflow = ToolStripItemOverflow.AsNeeded;
			this.menuStatusModify.Size = new System.Drawing.Size(57, 20);
			this.menuStatusModify.Text = "&Modify";
			// 
			// menuSignalHigh
			// 
			this.menuSignalHigh.Enabled = false;
			this.menuSignalHigh.Name = "menuSignalHigh";
			this.menuSignalHigh.Size = new System.Drawing.Size(192, 22);
			this.menuSignalHigh.Text = "Assert Signals";
			this.menuSignalHigh.Click += new System.EventHandler(this.menuSignalHigh_Click);
			// 
			// menuSignalLow
			// 
			this.menuSignalLow.Enabled = false;
			this.menuSignalLow.Name = "menuSignalLow";
			this.menuSignalLow.Size = new System.Drawing.Size(192, 22);
			this.menuSignalLow.Text = "De-assert Signals";
			this.menuSignalLow.Click += new System.EventHandler(this.menuSignalLow_Click);
			// 
			// menuPulseHigh
			// 
			this.menuPulseHigh.Enabled = false;
			this.menuPulseHigh.Name = "menuPulseHigh";
			this.menuPulseHigh.Size = new System.Drawing.Size(192, 22);
			this.menuPulseHigh.Text = "Positive Pulse Signals";
			this.menuPulseHigh.Click += new System.EventHandler(this.menuPulseHigh_Click);
			// 
			// menuPulseLow
			// 
			this.menuPulseLow.Enabled = false;
			this.menuPulseLow.Name = "menuPulseLow";
			this.menuPulseLow.Size = new System.Drawing.Size(192, 22);
			this.menuPulseLow.Text = "Negative Pulse Signals";
			this.menuPulseLow.Click += new System.EventHandler(this.menuPulseLow_Click);
			// 
			// toolStripSeparator15
			// 
			this.toolStripSeparator15.Name = "toolStripSeparator15";
			this.toolStripSeparator15.Size = new System.Drawing.Size(189, 6);
			// 
			// menuSetAnalog
			// 
			this.menuSetAnalog.Enabled = false;
			this.menuSetAnalog.Name = "menuSetAnalog";
			this.menuSetAnalog.Size = new System.Drawing.Size(192, 22);
			this.menuSetAnalog.Text = "Modify Analog Value";
			this.menuSetAnalog.Click += new System.EventHandler(this.menuSetAnalog_Click);
			// 
			// menuSetSerial
			// 
			this.menuSetSerial.Enabled = false;
			this.menuSetSerial.Name = "menuSetSerial";
			this.menuSetSerial.Size = new System.Drawing.Size(192, 22);
			this.menuSetSerial.Text = "Modify Serial Value";
			this.menuSetSerial.ToolTipText = "Set Serial Value";
			this.menuSetSerial.Click += new System.EventHandler(this.menuSetSerial_Click);
			// 
			// menuStatusView
			// 
			this.menuStatusView.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuStatusShowSignalRouting});
			this.menuStatusView.Name = "menuStatusView";
			this.menuStatusView.Overflow = ToolStripItemOverflow.AsNeeded;
			this.menuStatusView.Size = new System.Drawing.Size(44, 20);
			this.menuStatusView.Text = "&View";
			// 
			// menuStatusShowSignalRouting
			// 
			this.menuStatusShowSignalRouting.Name = "menuStatusShowSignalRouting";
			this.menuStatusShowSignalRouting.Size = new System.Drawing.Size(183, 22);
			this.menuStatusShowSignalRouting.Text = "Show Signal Routing";
			this.menuStatusShowSignalRouting.Click += new System.EventHandler(this.menuStatusShowSignalRouting_Click);
			// 
			// documentContainer1
			// 
			this.documentContainer1.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.documentContainer1.Name = "documentContainer1";
			this.documentContainer1.RootElement.ControlBounds = new System.Drawing.Rectangle(0, 0, 200, 200);
			this.documentContainer1.RootElement.MinSize = new System.Drawing.Size(25, 25);
			this.documentContainer1.SizeInfo.AbsoluteSize = new System.Drawing.Size(25, 200);
			this.documentContainer1.SizeInfo.SizeMode = Telerik.WinControls.UI.Docking.SplitPanelSizeMode.Fill;
			this.documentContainer1.SizeInfo.SplitterCorrection = new System.Drawing.Size(-244, 0);
			this.documentContainer1.TabIndex = 5;
			// 
			// toolTabStrip7
			// 
			this.toolTabStrip7.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.toolTabStrip7.CanUpdateChildIndex = true;
			this.toolTabStrip7.CausesValidation = false;
			this.toolTabStrip7.Controls.Add(this.toolWindowTrace);
			this.toolTabStrip7.Location = new System.Drawing.Point(634, 0);
			this.toolTabStrip7.Name = "toolTabStrip7";
			this.toolTabStrip7.RootElement.ControlBounds = new System.Drawing.Rectangle(634, 0, 200, 200);
			this.toolTabStrip7.RootElement.MinSize = new System.Drawing.Size(25, 25);
			this.toolTabStrip7.SelectedIndex = 0;
			this.toolTabStrip7.Size = new System.Drawing.Size(247, 418);
			this.toolTabStrip7.SizeInfo.AbsoluteSize = new System.Drawing.Size(247, 200);
			this.toolTabStrip7.SizeInfo.SplitterCorrection = new System.Drawing.Size(47, 0);
			this.toolTabStrip7.TabIndex = 0;
			this.toolTabStrip7.TabStop = false;
			// 
			// toolWindowTrace
			// 
			this.toolWindowTrace.Caption = null;
			this.toolWindowTrace.Controls.Add(this.lvTrace);
			this.toolWindowTrace.Controls.Add(this.tsTrace);
			this.toolWindowTrace.Controls.Add(this.msTrace);
			this.toolWindowTrace.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.toolWindowTrace.Location = new System.Drawing.Point(1, 24);
			this.toolWindowTrace.Name = "toolWindowTrace";
			this.toolWindowTrace.PreviousDockState = Telerik.WinControls.UI.Docking.DockState.Docked;
			this.toolWindowTrace.Size = new System.Drawing.Size(245, 392);
			this.toolWindowTrace.Text = "Trace Window";
			// 
			// lvTrace
			// 
			this.lvTrace.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader2});
			this.lvTrace.ContextMenuStrip = this.cmTrace;
			this.lvTrace.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lvTrace.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lvTrace.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.lvTrace.HideSelection = false;
			this.lvTrace.Location = new System.Drawing.Point(0, 49);
			this.lvTrace.Name = "lvTrace";
			this.lvTrace.ShowItemToolTips = true;
			this.lvTrace.Size = new System.Drawing.Size(245, 343);
			this.lvTrace.SmallImageList = this.ilListView;
			this.lvTrace.TabIndex = 8;
			this.lvTrace.UseCompatibleStateImageBehavior = false;
			this.lvTrace.View = System.Windows.Forms.View.Details;
			this.lvTrace.VirtualMode = true;
			this.lvTrace.RetrieveVirtualItem += new System.Windows.Forms.RetrieveVirtualItemEventHandler(this.lvTrace_RetrieveVirtualItem);
			this.lvTrace.SelectedIndexChanged += new System.EventHandler(this.lvTrace_SelectedIndexChanged);
			this.lvTrace.VirtualItemsSelectionRangeChanged += new System.Windows.Forms.ListViewVirtualItemsSelectionRangeChangedEventHandler(this.lvTrace_VirtualItemsSelectionRangeChanged);
			this.lvTrace.SizeChanged += new System.EventHandler(this.lvTrace_SizeChanged);
			// 
			// columnHeader2
			// 
			this.columnHeader2.Name = "columnHeader2";
			this.columnHeader2.Text = "Trace Window";
			this.columnHeader2.Width = 200;
			// 
			// tsTrace
			// 
			this.tsTrace.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.tsTrace.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbTraceName,
            this.tsbTraceSave,
            this.toolStripSeparator8,
            this.tsbInsertTimeStamp,
            this.toolStripSeparator11,
            this.tsbPause,
            this.tsbScrollLock,
            this.toolStripSeparator10,
            this.tsbTraceClear});
			this.tsTrace.Location = new System.Drawing.Point(0, 24);
			this.tsTrace.Name = "tsTrace";
			this.tsTrace.Size = new System.Drawing.Size(245, 25);
			this.tsTrace.TabIndex = 7;
			this.tsTrace.Text = "toolStrip1";
			this.tsTrace.VisibleChanged += new System.EventHandler(this.tsTrace_VisibleChanged);
			// 
			// tsbTraceSave
			// 
			this.tsbTraceSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbTraceSave.Image = ((System.Drawing.Image)(resources.GetObject("tsbTraceSave.Image")));
			this.tsbTraceSave.ImageTransparentColor = System.Drawing.Color.Silver;
			this.tsbTraceSave.Name = "tsbTraceSave";
			this.tsbTraceSave.Size = new System.Drawing.Size(23, 22);
			this.tsbTraceSave.ToolTipText = "Save Trace Window";
			this.tsbTraceSave.Click += new System.EventHandler(this.menuTraceSaveToDisk_Click);
			// 
			// toolStripSeparator8
			// 
			this.toolStripSeparator8.Name = "toolStripSeparator8";
			this.toolStripSeparator8.Size = new System.Drawing.Size(6, 25);
			// 
			// tsbInsertTimeStamp
			// 
			this.tsbInsertTimeStamp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbInsertTimeStamp.Image = ((System.Drawing.Image)(resources.GetObject("tsbInsertTimeStamp.Image")));
			this.tsbInsertTimeStamp.ImageTransparentColor = System.Drawing.Color.Silver;
			this.tsbInsertTimeStamp.Name = "tsbInsertTimeStamp";
			this.tsbInsertTimeStamp.Size = new System.Drawing.Size(23, 22);
			this.tsbInsertTimeStamp.ToolTipText = "Insert Time Stamp";
			this.tsbInsertTimeStamp.Click += new System.EventHandler(this.menuInsertTimeStamp_Click);
			// 
			// toolStripSeparator11
			// 
			this.toolStripSeparator11.Name = "toolStripSeparator11";
			this.toolStripSeparator11.Size = new System.Drawing.Size(6, 25);
			// 
			// tsbPause
			// 
			this.tsbPause.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbPause.Enabled = false;
			this.tsbPause.Image = ((System.Drawing.Image)(resources.GetObject("tsbPause.Image")));
			this.tsbPause.ImageTransparentColor = System.Drawing.Color.Silver;
			this.tsbPause.Name = "tsbPause";
			this.tsbPause.Size = new System.Drawing.Size(23, 22);
			this.tsbPause.ToolTipText = "Pause Trace";
			this.tsbPause.Click += new System.EventHandler(this.menuTracePause_Click);
			// 
			// tsbScrollLock
			// 
			this.tsbScrollLock.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbScrollLock.Image = ((System.Drawing.Image)(resources.GetObject("tsbScrollLock.Image")));
			this.tsbScrollLock.ImageTransparentColor = System.Drawing.Color.Silver;
			this.tsbScrollLock.Name = "tsbScrollLock";
			this.tsbScrollLock.Size = new System.Drawing.Size(23, 22);
			this.tsbScrollLock.ToolTipText = "Scroll Lock";
			this.tsbScrollLock.Click += new System.EventHandler(this.menuTraceScrollLock_Click);
			// 
			// toolStripSeparator10
			// 
			this.toolStripSeparator10.Name = "toolStripSeparator10";
			this.toolStripSeparator10.Size = new System.Drawing.Size(6, 25);
			// 
			// tsbTraceClear
			// 
			this.tsbTraceClear.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbTraceClear.Image = ((System.Drawing.Image)(resources.GetObject("tsbTraceClear.Image")));
			this.tsbTraceClear.ImageTransparentColor = System.Drawing.Color.Silver;
			this.tsbTraceClear.Name = "tsbTraceClear";
			this.tsbTraceClear.Size = new System.Drawing.Size(23, 22);
			this.tsbTraceClear.ToolTipText = "Clear Trace Window";
			this.tsbTraceClear.Click += new System.EventHandler(this.menuTraceClear_Click);
			// 
			// msTrace
			// 
			this.msTrace.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuTraceFile,
            this.menuTraceEdit,
            this.menuTraceSignals,
            this.menuTraceView,
            this.menuTraceOptions});
			this.msTrace.Location = new System.Drawing.Point(0, 0);
			this.msTrace.Name = "msTrace";
			this.msTrace.Size = new System.Drawing.Size(245, 24);
			this.msTrace.TabIndex = 6;
			this.msTrace.Text = "menuStrip1";
			this.msTrace.VisibleChanged += new System.EventHandler(this.msTrace_VisibleChanged);
			// 
			// menuTraceFile
			// 
			this.menuTraceFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuTraceSaveToDisk,
            this.menuTraceLogTrace});
			this.menuTraceFile.Name = "menuTraceFile";
			this.menuTraceFile.Overflow = ToolStripItemOverflow.AsNeeded;
			this.menuTraceFile.Size = new System.Drawing.Size(37, 20);
			this.menuTraceFile.Text = "&File";
			// 
			// menuTraceSaveToDisk
			// 
			this.menuTraceSaveToDisk.Name = "menuTraceSaveToDisk";
			this.menuTraceSaveToDisk.Size = new System.Drawing.Size(146, 22);
			this.menuTraceSaveToDisk.Text = "Save to Disk...";
			this.menuTraceSaveToDisk.Click += new System.EventHandler(this.menuTraceSaveToDisk_Click);
			// 
			// menuTraceLogTrace
			// 
			this.menuTraceLogTrace.Name = "menuTraceLogTrace";
			this.menuTraceLogTrace.Size = new System.Drawing.Size(146, 22);
			this.menuTraceLogTrace.Text = "Log to Disk...";
			this.menuTraceLogTrace.Click += new System.EventHandler(this.menuTraceLogTrace_Click);
			// 
			// menuTraceEdit
			// 
			this.menuTraceEdit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuTracePause,
            this.menuTraceScrollLock,
            this.toolStripMenuItem4,
            this.menuTraceClear,
            this.toolStripSeparator1,
            this.menuInsertTimeStamp});
			this.menuTraceEdit.Name = "menuTraceEdit";
			this.menuTraceEdit.Overflow = ToolStripItemOverflow.AsNeeded;
			this.menuTraceEdit.Size = new System.Drawing.Size(39, 20);
			this.menuTraceEdit.Text = "&Edit";
			// 
			// menuTracePause
			// 
			this.menuTracePause.Enabled = false;
			this.menuTracePause.Name = "menuTracePause";
			this.menuTracePause.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.P)));
			this.menuTracePause.Size = new System.Drawing.Size(245, 22);
			this.menuTracePause.Text = "&Pause Trace";
			this.menuTracePause.Click += new System.EventHandler(this.menuTracePause_Click);
			// 
			// menuTraceScrollLock
			// 
			this.menuTraceScrollLock.Name = "menuTraceScrollLock";
			this.menuTraceScrollLock.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.L)));
			this.menuTraceScrollLock.Size = new System.Drawing.Size(245, 22);
			this.menuTraceScrollLock.Text = "Scroll Lock Trace Window";
			this.menuTraceScrollLock.Click += new System.EventHandler(this.menuTraceScrollLock_Click);
			// 
			// toolStripMenuItem4
			// 
			this.toolStripMenuItem4.Name = "toolStripMenuItem4";
			this.toolStripMenuItem4.Size = new System.Drawing.Size(242, 6);
			// 
			// menuTraceClear
			// 
			this.menuTraceClear.Name = "menuTraceClear";
			this.menuTraceClear.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.C)));
			this.menuTraceClear.Size = new System.Drawing.Size(245, 22);
			this.menuTraceClear.Text = "&Clear";
			this.menuTraceClear.Click += new System.EventHandler(this.menuTraceClear_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(242, 6);
			// 
			// menuInsertTimeStamp
			// 
			this.menuInsertTimeStamp.Name = "menuInsertTimeStamp";
			this.menuInsertTimeStamp.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.T)));
			this.menuInsertTimeStamp.Size = new System.Drawing.Size(245, 22);
			this.menuInsertTimeStamp.Text = "&Insert Time Stamp";
			this.menuInsertTimeStamp.Click += new System.EventHandler(this.menuInsertTimeStamp_Click);
			// 
			// menuTraceSignals
			// 
			this.menuTraceSignals.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuTraceAddSignalsToStatus,
            this.menuTraceExcludeSignals,
            this.menuTraceExcludeSelectSignals});
			this.menuTraceSignals.Name = "menuTraceSignals";
			this.menuTraceSignals.Overflow = ToolStripItemOverflow.AsNeeded;
			this.menuTraceSignals.Size = new System.Drawing.Size(56, 20);
			this.menuTraceSignals.Text = "&Signals";
			// 
			// menuTraceAddSignalsToStatus
			// 
			this.menuTraceAddSignalsToStatus.Enabled = false;
			this.menuTraceAddSignalsToStatus.Name = "menuTraceAddSignalsToStatus";
			this.menuTraceAddSignalsToStatus.Size = new System.Drawing.Size(279, 22);
			this.menuTraceAddSignalsToStatus.Text = "A&dd Selected Signals to Status Window";
			this.menuTraceAddSignalsToStatus.Click += new System.EventHandler(this.menuStatusAddSelectedSignals_Click);
			// 
			// menuTraceExcludeSignals
			// 
			this.menuTraceExcludeSignals.Enabled = false;
			this.menuTraceExcludeSignals.Name = "menuTraceExcludeSignals";
			this.menuTraceExcludeSignals.Size = new System.Drawing.Size(279, 22);
			this.menuTraceExcludeSignals.Text = "&Exclude Signals...";
			this.menuTraceExcludeSignals.Click += new System.EventHandler(this.menuTraceExcludeSignals_Click);
			// 
			// menuTraceExcludeSelectSignals
			// 
			this.menuTraceExcludeSelectSignals.Enabled = false;
			this.menuTraceExcludeSelectSignals.Name = "menuTraceExcludeSelectSignals";
			this.menuTraceExcludeSelectSignals.Size = new System.Drawing.Size(279, 22);
			this.menuTraceExcludeSelectSignals.Text = "E&xclude Selected Signals from Trace";
			this.menuTraceExcludeSelectSignals.Click += new System.EventHandler(this.menuTraceExcludeSelectSignals_Click);
			// 
			// menuTraceView
			// 
			this.menuTraceView.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuTraceShowSignalRouting});
			this.menuTraceView.Name = "menuTraceView";
			this.menuTraceView.Overflow = ToolStripItemOverflow.AsNeeded;
			this.menuTraceView.Size = new System.Drawing.Size(44, 20);
			this.menuTraceView.Text = "&View";
			// 
			// menuTraceShowSignalRouting
			// 
			this.menuTraceShowSignalRouting.Name = "menuTraceShowSignalRouting";
			this.menuTraceShowSignalRouting.Size = new System.Drawing.Size(183, 22);
			this.menuTraceShowSignalRouting.Text = "Show Signal Routing";
			this.menuTraceShowSignalRouting.Click += new System.EventHandler(this.menuTraceShowSignalRouting_Click);
			// 
			// menuTraceOptions
			// 
			this.menuTraceOptions.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuTraceAllSignals,
            this.menuTraceStatusWindow,
            this.toolStripSeparator2,
            this.menuModuleTrace,
            this.toolStripSeparator18,
            this.menuShowAnalogs,
            this.menuShowSerials,
            this.toolStripSeparator17,
            this.menuTraceTimeStamp});
			this.menuTraceOptions.Name = "menuTraceOptions";
			this.menuTraceOptions.Overflow = ToolStripItemOverflow.AsNeeded;
			this.menuTraceOptions.Size = new System.Drawing.Size(61, 20);
			this.menuTraceOptions.Text = "&Options";
			// 
			// menuTraceAllSignals
			// 
			this.menuTraceAllSignals.Checked = true;
			this.menuTraceAllSignals.CheckState = System.Windows.Forms.CheckState.Checked;
			this.menuTraceAllSignals.Name = "menuTraceAllSignals";
			this.menuTraceAllSignals.Size = new System.Drawing.Size(252, 22);
			this.menuTraceAllSignals.Text = "Trace &All Signals";
			this.menuTraceAllSignals.Click += new System.EventHandler(this.menuTraceAllSignals_Click);
			// 
			// menuTraceStatusWindow
			// 
			this.menuTraceStatusWindow.Name = "menuTraceStatusWindow";
			this.menuTraceStatusWindow.Size = new System.Drawing.Size(252, 22);
			this.menuTraceStatusWindow.Text = "Trace &Status Window Signals Only";
			this.menuTraceStatusWindow.Click += new System.EventHandler(this.menuTraceStatusWindow_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(249, 6);
			// 
			// menuModuleTrace
			// 
			this.menuModuleTrace.Name = "menuModuleTrace";
			this.menuModuleTrace.Size = new System.Drawing.Size(252, 22);
			this.menuModuleTrace.Text = "&Module Trace";
			this.menuModuleTrace.Click += new System.EventHandler(this.menuModuleTrace_Click);
			// 
			// toolStripSeparator18
			// 
			this.toolStripSeparator18.Name = "toolStripSeparator18";
			this.toolStripSeparator18.Size = new System.Drawing.Size(249, 6);
			// 
			// menuShowAnalogs
			// 
			this.menuShowAnalogs.Checked = true;
			this.menuShowAnalogs.CheckState = System.Windows.Forms.CheckState.Checked;
			this.menuShowAnalogs.Name = "menuShowAnalogs";
			this.menuShowAnalogs.Size = new System.Drawing.Size(252, 22);
			this.menuShowAnalogs.Text = "Show Analogs";
			this.menuShowAnalogs.Click += new System.EventHandler(this.menuShowAnalogs_Click);
			// 
			// menuShowSerials
			// 
			this.menuShowSerials.Checked = true;
			this.menuShowSerials.CheckState = System.Windows.Forms.CheckState.Checked;
			this.menuShowSerials.Name = "menuShowSerials";
			this.menuShowSerials.Size = new System.Drawing.Size(252, 22);
			this.menuShowSerials.Text = "Show Serials";
			this.menuShowSerials.Click += new System.EventHandler(this.menuShowSerials_Click);
			// 
			// toolStripSeparator17
			// 
			this.toolStripSeparator17.Name = "toolStripSeparator17";
			this.toolStripSeparator17.Size = new System.Drawing.Size(249, 6);
			// 
			// menuTraceTimeStamp
			// 
			this.menuTraceTimeStamp.Name = "menuTraceTimeStamp";
			this.menuTraceTimeStamp.Size = new System.Drawing.Size(252, 22);
			this.menuTraceTimeStamp.Text = "Put Time Stamp on All Signals";
			this.menuTraceTimeStamp.Click += new System.EventHandler(this.menuTraceTimeStamp_Click);
			// 
			// toolTabStrip8
			// 
			this.toolTabStrip8.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.toolTabStrip8.CanUpdateChildIndex = true;
			this.toolTabStrip8.Controls.Add(this.toolWindowData);
			this.toolTabStrip8.Location = new System.Drawing.Point(5, 427);
			this.toolTabStrip8.Name = "toolTabStrip8";
			this.toolTabStrip8.RootElement.ControlBounds = new System.Drawing.Rectangle(5, 427, 200, 200);
			this.toolTabStrip8.RootElement.MinSize = new System.Drawing.Size(25, 25);
			this.toolTabStrip8.SelectedIndex = 0;
			this.toolTabStrip8.Size = new System.Drawing.Size(881, 200);
			this.toolTabStrip8.TabIndex = 0;
			this.toolTabStrip8.TabStop = false;
			// 
			// tsbStatusName
			// 
			this.tsbStatusName.Name = "tsbStatusName";
			this.tsbStatusName.Size = new System.Drawing.Size(39, 22);
			this.tsbStatusName.Text = "Status";
			// 
			// tsbTraceName
			// 
			this.tsbTraceName.Name = "tsbTraceName";
			this.tsbTraceName.Size = new System.Drawing.Size(35, 22);
			this.tsbTraceName.Text = "Trace";
			// 
			// tsbDataName
			// 
			this.tsbDataName.Name = "tsbDataName";
			this.tsbDataName.Size = new System.Drawing.Size(31, 22);
			this.tsbDataName.Text = "Data";
			// 
			// MainForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(891, 704);
			this.Controls.Add(this.radDock1);
			this.Controls.Add(this.tspMain);
			this.Controls.Add(this.mainMenu);
			this.Controls.Add(this.ssInfo);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MainMenuStrip = this.mainMenu;
			this.Name = "MainForm";
			this.Text = "QuasaTo";
			this.Activated += new System.EventHandler(this.MainForm_Activated);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MainForm_FormClosed);
			this.Load += new System.EventHandler(this.MainForm_Load);
			this.Shown += new System.EventHandler(this.MainForm_Shown);
			this.Move += new System.EventHandler(this.MainForm_Move);
			this.Resize += new System.EventHandler(this.MainForm_Resize);
			this.cmData.ResumeLayout(false);
			this.cmStatus.ResumeLayout(false);
			this.mainMenu.ResumeLayout(false);
			this.mainMenu.PerformLayout();
			this.ssInfo.ResumeLayout(false);
			this.ssInfo.PerformLayout();
			this.cmTrace.ResumeLayout(false);
			this.tsTools.ResumeLayout(false);
			this.tsTools.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.fswSMW)).EndInit();
			this.tspMain.ResumeLayout(false);
			this.tspMain.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.radDock1)).EndInit();
			this.radDock1.ResumeLayout(false);
			this.toolWindowData.ResumeLayout(false);
			this.toolWindowData.PerformLayout();
			this.tsData.ResumeLayout(false);
			this.tsData.PerformLayout();
			this.msData.ResumeLayout(false);
			this.msData.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.radSplitContainer1)).EndInit();
			this.radSplitContainer1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.toolTabStrip5)).EndInit();
			this.toolTabStrip5.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.toolTabStrip6)).EndInit();
			this.toolTabStrip6.ResumeLayout(false);
			this.toolWindowStatus.ResumeLayout(false);
			this.toolWindowStatus.PerformLayout();
			this.tsStatus.ResumeLayout(false);
			this.tsStatus.PerformLayout();
			this.msStatus.ResumeLayout(false);
			this.msStatus.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.documentContainer1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.toolTabStrip7)).EndInit();
			this.toolTabStrip7.ResumeLayout(false);
			this.toolWindowTrace.ResumeLayout(false);
			this.toolWindowTrace.PerformLayout();
			this.tsTrace.ResumeLayout(false);
			this.tsTrace.PerformLayout();
			this.msTrace.ResumeLayout(false);
			this.msTrace.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.toolTabStrip8)).EndInit();
			this.toolTabStrip8.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}

/*
 * Holds the main form's nested data types and the handlers for bookmarks, fonts, toolbars, the
 * data list and settings storage. A bookmark is a named copy of the status set (setStatus);
 * loading one moves Signal objects between setStatus and setSignal under each signal's rwLock,
 * then rebuilds the virtual status list view. Signal and TraceEvent turn raw values into display
 * suffixes and image indices based on the signal type and the form's analog and hex menu options.
 * Font and toolbar choices are saved to regKey, which InitializeRegistry opens as a per-version
 * subkey and which must be set before those handlers run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.IO.Ports;
using System.Linq.Expressions;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Security.Permissions;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Schema;
using Telerik.WinControls;
using Telerik.WinControls.Primitives;
using Telerik.WinControls.UI;
using System.Drawing.Drawing2D;


using Renci.SshNet;

using ProcessHacker.Common.Threading;

namespace QuasaTo
{
	public partial class MainForm : Form, IMRUClient
	{
		/// <summary>
		/// Connection parameters; which fields matter depends on type, e.g. comport and baudrate
		/// for serial and ip and port for network links.
		/// </summary>
		internal class CommSettings
		{
			public enum CommunicationsType
			{
				unknown,
				tcpip,
				serial,
				usb,
                ssh,
                auto
            }
			public CommunicationsType type;
			public int port;
			public int comport;
			public int baudrate;
			public Parity parity;
			public int databits;
			public StopBits stopbits;
			public Handshake handshake;
			public System.Net.IPAddress ip;
			public bool retryconnect;
			public string addressEntryName;
			public string userName;
			public string password;
            public CommSettings Clone()
			{
				var newobj = new CommSettings
				{
					type = type,
					port = port,
					comport = comport,
					baudrate = baudrate,
					parity = parity,
					databits = databits,
					stopbits = stopbits,
					handshake = handshake,
					retryconnect = retryconnect,
					addressEntryName = addressEntryName,
                    userName = userName,
                    password = password
				};
				// The IP address is rebuilt from its bytes so the clone holds its own IPAddress
				// instance; a null ip stays null.
				if (ip != null)
					newobj.ip = new System.Net.IPAddress(ip.GetAddressBytes());
				return newobj;
			}
		}

		void BookmarkList_OnClick(object sender, EventArgs e)
		{
			ToolStripMenuItem menu = (ToolStripMenuItem)sender;
			// The menu item's text is the bookmark key, so the item must carry an existing
			// bookmark name or the lookup throws.
			SortedList<string, Signal> setBookmark = dictBookmarks[menu.Text];

			var toAdd = setBookmark.Difference(setStatus);
			// Signals in setStatus are queued for removal only when the Clear Status option is
			// checked; otherwise the bookmark's signals are added on top of the current set.
			var toDel = menuBookmarkClearStatus.Checked ? setStatus.Difference(setBookmark) : new SortedList<string, Signal>();

			Application.DoEvents();
			// The tree's node handlers are unhooked while signals change state and rehooked only
			// at the very end.
			dlgStatusAddTreeview.unhookNodes();
			if (menuBookmarkClearStatus.Checked)
			{
				foreach (Signal sig in toDel.Values)
				{
					// bStatus and value are changed under the signal's exclusive lock so readers
					// never see a half-updated signal.
					using (var locker = sig.rwLock.AcquireExclusive())
					{
						sig.bStatus = false;
						lock (setStatus) setStatus.Remove(sig);
						// syncResponses counts signals that hold a value, so it is decremented
						// only when the value being cleared was non-null.
						lock (ssSyncProgress) if (sig.value != null) syncResponses--;
						sig.value = null;
					}
					// A signal removed from the status view goes back into the pool of available
					// signals, and an added one is taken out of it.
					setSignal.Add(sig);
					QueueStatusChange(sig);
					dlgStatusAddTreeview.ChangeSignalStatus(sig);
				}
			}
			foreach (Signal sig in toAdd.Values)
			{
				using (var locker = sig.rwLock.AcquireExclusive())
				{
					sig.bStatus = true;
					lock (setStatus) setStatus.Add(sig);
				}
				setSignal.Remove(sig);
				QueueStatusChange(sig);
				dlgStatusAddTreeview.ChangeSignalStatus(sig);
			}
			lock (lockView)
			{
				// Setting the cache bounds to -1 under lockView makes the next virtual item
				// request rebuild its cache.
				cacheLastTop = -1;
				cacheLastCount = -1;
			}
			lvStatus.SelectedIndices.Clear();
			// Dropping the virtual size to zero and refreshing before setting the new count makes
			// the list view discard every cached row.
			lvStatus.VirtualListSize = 0;
			lvStatus.Refresh();
			lvStatus.VirtualListSize = setStatus.Count;
			lvStatus.Refresh();
			// The selection handlers are called directly because clearing SelectedIndices above
			// may leave dependent controls showing stale details.
			lvStatus_SelectedIndexChanged(lvStatus, EventArgs.Empty);
			lvTrace_SelectedIndexChanged(lvTrace, EventArgs.Empty);
			menuStatusRemoveAllSignals.Enabled = setStatus.Count != 0;
			loadedBookmark = menu.Text;
			// The bookmark now matches setStatus exactly, so it is marked unmodified before the
			// caption is redrawn.
			modifiedBookmark = false;
			SetCaption();
			SetProgressBarValue();
			Application.DoEvents();
			dlgStatusAddTreeview.rehookNodes();
		}

		void BookmarkModify_OnClick(object sender, EventArgs e)
		{
			ToolStripMenuItem menu = (ToolStripMenuItem)sender;
			if (MessageBox.Show(String.Format("Are you sure you want to replace bookmark '{0}'?", menu.Text),
				"Replace Bookmark", MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation) == DialogResult.Cancel) return;
			// The bookmark's contents are replaced by a new SortedList built from the current
			// status set.
			dictBookmarks[menu.Text] = new SortedList<string, Signal>(setStatus);
		}

		void BookmarkDeleteAll_OnClick(object sender, EventArgs e)
		{
			dictBookmarks.Clear();
		}

		void BookmarkDelete_OnClick(object sender, EventArgs e)
		{
			ToolStripMenuItem menu = (ToolStripMenuItem)sender;
			if (MessageBox.Show(String.Format("Are you sure you want to delete bookmark '{0}'?", menu.Text),
				"Delete Bookmark", MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation) == DialogResult.Cancel) return;
			dictBookmarks.Remove(menu.Text);
		}

		/// <summary>
		/// A menu item that copies the appearance of a source item, follows later changes to the
		/// source's text, visibility, enabled, checked and check state, and forwards its own clicks
		/// to the source through PerformClick.
		/// </summary>
		internal sealed class MyToolStripMenuItem : ToolStripMenuItem
		{
			private readonly ToolStripMenuItem _tsmi;
			public MyToolStripMenuItem(ToolStripMenuItem tsmi)
			{
				_tsmi = tsmi;

				// If any property copy throws, the remaining copies in this block are skipped and
				// the item keeps the values already set.
				try
				{
					AccessibleName = tsmi.AccessibleName;
					AccessibleRole = tsmi.AccessibleRole;
					Alignment = tsmi.Alignment;
					AllowDrop = tsmi.AllowDrop;
					Anchor = tsmi.Anchor;
					AutoSize = tsmi.AutoSize;
					AutoToolTip = tsmi.AutoToolTip;
					BackColor = tsmi.BackColor;
					BackgroundImage = tsmi.BackgroundImage;
					BackgroundImageLayout = tsmi.BackgroundImageLayout;
					Checked = tsmi.Checked;
					CheckOnClick = tsmi.CheckOnClick;
					CheckState = tsmi.CheckState;
					DisplayStyle = tsmi.DisplayStyle;
					Dock = tsmi.Dock;
					DoubleClickEnabled = tsmi.DoubleClickEnabled;
					DropDown = tsmi.DropDown;
					Enabled = tsmi.Enabled;
					Font = tsmi.Font;
					ForeColor = tsmi.ForeColor;
					Image = tsmi.Image;
					ImageAlign = tsmi.ImageAlign;
					ImageScaling = tsmi.ImageScaling;
					ImageTransparentColor = tsmi.ImageTransparentColor;
					Margin = tsmi.Margin;
					MergeAction = tsmi.MergeAction;
					MergeIndex = tsmi.MergeIndex;
					Name = tsmi.Name;
					Overflow = tsmi.Overflow;
					Padding = tsmi.Padding;
					RightToLeft = tsmi.RightToLeft;
					ShortcutKeys = tsmi.ShortcutKeys;
					ShowShortcutKeys = tsmi.ShowShortcutKeys;
					Tag = tsmi.Tag;
					Text = tsmi.Text;
					TextAlign = tsmi.TextAlign;
					TextDirection = tsmi.TextDirection;
					TextImageRelation = tsmi.TextImageRelation;
					ToolTipText = tsmi.ToolTipText;
					Available = tsmi.Available;
				}
				catch (Exception)
				{
				}
				// An explicit size is copied only for items that do not size themselves.
				if (!tsmi.AutoSize)
					Size = tsmi.Size;

				Click += MyToolStripMenuItem_Click;
				// These handlers are attached to the source item's events, so the mirror updates
				// whenever the source changes.
				tsmi.CheckStateChanged += MyToolStripMenuItem_CheckStateChanged;
				tsmi.CheckedChanged += MyToolStripMenuItem_CheckedChanged;
				tsmi.EnabledChanged += MyToolStripMenuItem_EnabledChanged;
				tsmi.VisibleChanged += MyToolStripMenuItem_VisibleChanged;
				tsmi.TextChanged += MyToolStripMenuItem_TextChanged;
				DropDownOpened += MyToolStripMenuItem_DropDownOpened;
			}
			/// <summary>
			/// The source item's Tag must hold an EventHandler; it is called with the source as
			/// sender when this item's drop-down opens, and any other Tag value makes the cast
			/// throw.
			/// </summary>
			private void MyToolStripMenuItem_DropDownOpened(object sender, EventArgs e)
			{
				((EventHandler)_tsmi.Tag)(_tsmi, EventArgs.Empty);
			}
			private void MyToolStripMenuItem_TextChanged(object sender, EventArgs e)
			{
				Text = _tsmi.Text;
			}
			private void MyToolStripMenuItem_VisibleChanged(object sender, EventArgs e)
			{
				Visible = _tsmi.Visible;
			}
			private void MyToolStripMenuItem_EnabledChanged(object sender, EventArgs e)
			{
				Enabled = _tsmi.Enabled;
			}
			private void MyToolStripMenuItem_CheckedChanged(object sender, EventArgs e)
			{
				Checked = _tsmi.Checked;
			}
			private void MyToolStripMenuItem_CheckStateChanged(object sender, EventArgs e)
			{
				CheckState = _tsmi.CheckState;
			}
			private void MyToolStripMenuItem_Click(object sender, EventArgs e)
			{
				_tsmi.PerformClick();
			}
		}

		/// <summary>
		/// Groups the menu objects for one tool window; Dispose releases the view item, main item
		/// and floating menu strip, but not the items in floatmenuorder.
		/// </summary>
		internal class ToolWindowMenuInfo : IDisposable
		{
			public ToolStripMenuItem viewmenuitem;
			public ToolStripMenuItem mainmenuitem;
			public MenuStrip floatmenustrip;
			public ToolStripMenuItem[] floatmenuorder;

			public void Dispose( )
			{
			    Dispose(true);
			    GC.SuppressFinalize(this);
			}

			// The bulk of the clean-up code is implemented in Dispose(bool)
			protected virtual void Dispose(bool disposing)
			{
			    // Called from the finalizer with false, in which case no other objects are
			    // touched.
			    if (disposing == false)
					return;

			    // Each reference is nulled after disposal, so a second Dispose call skips it.
			    if (viewmenuitem != null) viewmenuitem.Dispose(); viewmenuitem = null;
			    if (mainmenuitem != null) mainmenuitem.Dispose(); mainmenuitem = null;
			    if (floatmenustrip != null) floatmenustrip.Dispose(); floatmenustrip = null;
			}

			~ToolWindowMenuInfo()
			{
			    this.Dispose(false);
			}
		}

		internal class DeviceInfo
		{
			public string name, address;
			public int parent;
			public bool bIpid;
		}

		/// <summary>
		/// A Signal's identity is its name: ordering, equality and hashing all use it, so name must
		/// be non-null and two instances with the same name count as the same entry in sets and
		/// dictionaries.
		/// </summary>
		internal class Signal : IComparable<Signal>, IDisposable
		{
			public string name;
			public int index;
			public byte type;
			public byte flags;
			/// <summary>
			/// The type field decides the value's form: 0 digital as bool, 1 analog as int, 2
			/// serial as byte[]. A null value means none has been received yet.
			/// </summary>
			public object value; // bool, int, byte[]
			public bool bValueRequested;
			public bool bStatus;
			public bool bLastStatusState;
			public bool bExcluded, bLastExclusionState;
			public int handleSg; // signal handle number
			public List<int> handleSm; // module handle numbers
			public List<DeviceInfo> listDevice; // device locations, ID <device> <slot>
			/// <summary>
			/// Taken exclusively when bStatus and value are changed together.
			/// </summary>
			public FastResourceLock rwLock;

			public Signal()
			{
				rwLock = new FastResourceLock();
			}

			public int CompareTo(Signal other)
			{
				return name.CompareTo(other.name);
			}

			public override bool Equals(object o)
			{
				Signal other = o as Signal;
				if (other == null) return false;
				return this.name == other.name;
			}

			public override int GetHashCode()
			{
				return name.GetHashCode();
			}

			/// <summary>
			/// Only marks the value as requested and appends this signal's index to the caller's
			/// batch; nothing is read here.
			/// </summary>
			public void GetValue(List<int> sigix)
			{
				bValueRequested = true;
				sigix.Add(index);
			}
	
			/// <summary>
			/// Display suffix for the value: empty for digital; for analog either the raw number or
			/// value divided by 65535 as a whole percentage, so 65535 shows as 100 percent; for
			/// serial, hex or ASCII text. A null serial value shows "&lt;unknown&gt;" and a
			/// zero-length one "&lt;empty&gt;".
			/// </summary>
			public string Value
			{
				get
				{
					switch (type)
					{
					case 0:
						return string.Empty;
					case 1:
						return MainForm.theMainForm.menuShowAnalogsAsPercentage.Checked
							? " = " + (value == null ? "0 %" : string.Format("{0:p0}", Convert.ToDouble(value) / ushort.MaxValue))
							: " = " + (value == null ? "0" : value.ToString());
					case 2:
						if (value == null) return " = <unknown>";
						if (((byte[])value).Length == 0) return " = <empty>";
						return MainForm.theMainForm.menuShowStringsAsHex.Checked
							? " = " + GetHexString((byte[])value)
							: " = " + MainForm.theMainForm.GetAsciiString((byte[])value);
					}
					// Types other than 0, 1 and 2 have no suffix and yield null.
					return null;
				}
			}

			public int ImageIndex
			{
				get
				{
					// Excluded signals use a second set of four images, shifting every index by 4.
					int offset = (bExcluded ? 4 : 0);
					switch (type)
					{
					case 0:
						// Digital signals show image 1 only when the value is a true bool; a null
						// or false value gives image 0.
						return value != null && (bool)value ? 1 + offset : offset;
					case 1:
						return 2 + offset;
					case 2:
						return 3 + offset;
					}
					return -1;
				}
			}

			~Signal()
			{
			    this.Dispose(false);
			}

			public void Dispose()
			{
			    this.Dispose(true);
			    System.GC.SuppressFinalize(this);
			}

			void Dispose(bool disposing)
			{
			    if (disposing)
			    {
			        if (rwLock != null) rwLock.Dispose(); rwLock = null;
			    }
			}
		}

		/// <summary>
		/// One row of the trace list: either a signal change with the value it took, or a text line
		/// in traceLine, which takes precedence when set.
		/// </summary>
		internal class TraceEvent
		{
			public Signal signal;
			public object value;
			public string traceLine;
			public DateTime timestamp;

			public string Value
			{
				get
				{
					if (traceLine != null) return traceLine;
					if (signal == null) return null;
					switch (signal.type)
					{
					case 0: return string.Empty;
					case 1:
						// The percentage here uses the default two decimals, unlike the whole
						// percent of Signal.Value.
						return !MainForm.theMainForm.menuShowAnalogsAsPercentage.Checked
							? " = " + value
							: string.Format(" = {0:p}", Convert.ToDouble(value) / ushort.MaxValue);
					case 2:
						// There is no null check here, so a serial trace event must carry a byte
						// array.
						if (((byte[])value).Length == 0) return " = <empty>";
						return MainForm.theMainForm.menuShowStringsAsHex.Checked
							? " = " + GetHexString((byte[])value)
							: " = " + MainForm.theMainForm.GetAsciiString((byte[])value);
					}
					return null;
				}
			}

			public int ImageIndex
			{
				get
				{
					// Text rows use image 10; signal rows use 0 to 3 like Signal.ImageIndex,
					// without the exclusion offset.
					if (traceLine != null) return 10;
					if (signal == null) return -1;
					switch (signal.type)
					{
					case 0:
						return value != null && (bool)value ? 1 : 0;
					case 1:
						return 2;
					case 2:
						return 3;
					}
					return -1;
				}
			}
		}

		private class ListDataItem
		{
			public readonly string line;
			public readonly bool debugOutput;

			public ListDataItem(string line, bool debugoutput = false)
			{
				this.line = line;
				debugOutput = debugoutput;
			}
		}

		void menuBookmarkAdd_Click(object sender, EventArgs e)
		{
			string newName;
			// Asks until the name is free, the user gives an empty name, or the user cancels the
			// "choose another name" prompt.
			do
			{
				// The input box is placed one third of the way across and down the working area of
				// the screen showing this form.
				var scr = Screen.GetWorkingArea(this);
				newName = Microsoft.VisualBasic.Interaction.InputBox("Enter the name for this bookmark",
					"Add Bookmark", null, scr.Left + scr.Width / 3, scr.Top + scr.Height / 3);
				if (newName.Length == 0) return;
				if (dictBookmarks.ContainsKey(newName.Trim()))
				{
					if (MessageBox.Show(this,
						"That name is already in use.  Do you want to select a different name?",
						"Add Bookmark", MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation) != DialogResult.Cancel) continue;
					return;
				}
					break;
			} while (true);
			// The bookmark is stored under the trimmed name as a copy of the current status set.
			dictBookmarks.Add(newName.Trim(), new SortedList<string, Signal>(setStatus));
		}

		/// <summary>
		/// Applies the dialog's font and color to whichever control fontControl points to; for a
		/// RadTreeView the color is set through the Control base type.
		/// </summary>
		void fontDialog_Apply(object sender, EventArgs e)
		{
			fontControl.Font = fontDialog.Font;
			var rtv = fontControl as RadTreeView;
			if (rtv == null)
			{
				fontControl.ForeColor = fontDialog.Color;
				return;
			}
			((Control)rtv).ForeColor = fontDialog.Color;
		}

		void menuFontStatus_Click(object sender, EventArgs e)
		{
			// The old font and color are kept so Cancel can undo anything applied through
			// fontDialog_Apply while the dialog was open.
			var oldFont = lvStatus.Font;
			var oldColor = lvStatus.ForeColor;
			fontDialog.Font = lvStatus.Font;
			fontDialog.Color = lvStatus.ForeColor;
			fontControl = lvStatus;
			if (fontDialog.ShowDialog() == DialogResult.Cancel)
			{
				lvStatus.Font = oldFont;
				lvStatus.ForeColor = oldColor;
				return;
			}
			fontDialog_Apply(fontDialog, e);
			// Font and color are saved as converter strings so they can be turned back into
			// objects when read.
			regKey.SetValue("StatusFont", TypeDescriptor.GetConverter(typeof(Font)).ConvertToString(lvStatus.Font));
			regKey.SetValue("StatusFontColor", TypeDescriptor.GetConverter(typeof(Color)).ConvertToString(lvStatus.ForeColor));
		}

		void menuFontTrace_Click(object sender, EventArgs e)
		{
			var oldFont = lvTrace.Font;
			var oldColor = lvTrace.ForeColor;
			fontDialog.Font = lvTrace.Font;
			fontDialog.Color = lvTrace.ForeColor;
			fontControl = lvTrace;
			if (fontDialog.ShowDialog() == DialogResult.Cancel)
			{
				lvTrace.Font = oldFont;
				lvTrace.ForeColor = oldColor;
				return;
			}
			fontDialog_Apply(fontDialog, e);
			regKey.SetValue("TraceFont", TypeDescriptor.GetConverter(typeof(Font)).ConvertToString(lvTrace.Font));
			regKey.SetValue("TraceFontColor", TypeDescriptor.GetConverter(typeof(Color)).ConvertToString(lvTrace.ForeColor));
		}

		void menuFontData_Click(object sender, EventArgs e)
		{
			var oldFont = lvData.Font;
			var oldColor = lvData.ForeColor;
			fontDialog.Font = lvData.Font;
			fontDialog.Color = lvData.ForeColor;
			fontControl = lvData;
			if (fontDialog.ShowDialog() == DialogResult.Cancel)
			{
				lvData.Font = oldFont;
				lvData.ForeColor = oldColor;
				return;
			}
			fontDialog_Apply(fontDialog, e);
			regKey.SetValue("DataFont", TypeDescriptor.GetConverter(typeof(Font)).ConvertToString(lvData.Font));
			regKey.SetValue("DataFontColor", TypeDescriptor.GetConverter(typeof(Color)).ConvertToString(lvData.ForeColor));
		}

		void menuFontLogic_Click(object sender, EventArgs e)
		{
			// Same save, show, restore or apply and persist steps as the list views, for the logic
			// tree view.
			var oldFont = ((Control)dlgStatusAddTreeview.rtSmw).Font;
			var oldColor = ((Control)dlgStatusAddTreeview.rtSmw).ForeColor;
			fontDialog.Font = ((Control)dlgStatusAddTreeview.rtSmw).Font;
			fontDialog.Color = ((Control)dlgStatusAddTreeview.rtSmw).ForeColor;
			fontControl = dlgStatusAddTreeview.rtSmw;
			if (fontDialog.ShowDialog() == DialogResult.Cancel)
			{
				((Control)dlgStatusAddTreeview.rtSmw).Font = oldFont;
				((Control)dlgStatusAddTreeview.rtSmw).ForeColor = oldColor;
				return;
			}
			fontDialog_Apply(fontDialog, e);
			regKey.SetValue("LogicFont", TypeDescriptor.GetConverter(typeof(Font)).ConvertToString(((Control)dlgStatusAddTreeview.rtSmw).Font));
			regKey.SetValue("LogicFontColor", TypeDescriptor.GetConverter(typeof(Color)).ConvertToString(((Control)dlgStatusAddTreeview.rtSmw).ForeColor));
		}

		void menuBookmarkClearStatus_Click(object sender, EventArgs e)
		{
			// Each of these toggles flips the menu check and writes the new state to regKey under
			// its own name.
			menuBookmarkClearStatus.Checked = !menuBookmarkClearStatus.Checked;
			regKey.SetValue("BookmarkClearStatus", menuBookmarkClearStatus.Checked);
		}

		private void menuDataClear_Click(object sender, EventArgs e)
		{
			listData.Clear();
			// The virtual size must drop to zero with the list, or the view would ask for rows
			// that no longer exist.
			lvData.VirtualListSize = 0;
			lvData.Refresh();
		}

		private void menuDataCopy_Click(object sender, EventArgs e)
		{
			var sb = new StringBuilder();
			foreach (int ix in lvData.SelectedIndices)
			{
				ListDataItem line = listData[ix];
				// Debug output lines are copied with a leading tab to set them apart.
				sb.AppendLine((line.debugOutput ? "\t" : null) + line.line);
			}
			Clipboard.SetText(sb.ToString());
		}

		void menuAutoReopen_Click(object sender, EventArgs e)
		{
			menuAutoReopen.Checked = !menuAutoReopen.Checked;
			regKey.SetValue("ReopenOnStartup", menuAutoReopen.Checked);
		}

		void menuViewToolData_Click(object sender, EventArgs e)
		{
			menuViewToolData.Checked = !menuViewToolData.Checked;
			regKey.SetValue("ShowDataToolbar", menuViewToolData.Checked);
			tsData.Visible = menuViewToolData.Checked;
		}
			
		void menuViewToolStatus_Click(object sender, EventArgs e)
		{
			menuViewToolStatus.Checked = !menuViewToolStatus.Checked;
			regKey.SetValue("ShowStatusToolbar", menuViewToolStatus.Checked);
			tsStatus.Visible = menuViewToolStatus.Checked;
		}
		
		void menuViewToolTrace_Click(object sender, EventArgs e)
		{
			menuViewToolTrace.Checked = !menuViewToolTrace.Checked;
			regKey.SetValue("ShowTraceToolbar", menuViewToolTrace.Checked);
			tsTrace.Visible = menuViewToolTrace.Checked;
		}
		
		void menuViewToolLogic_Click(object sender, EventArgs e)
		{
			menuViewToolLogic.Checked = !menuViewToolLogic.Checked;
			regKey.SetValue("ShowLogicToolbar", menuViewToolLogic.Checked);
			dlgStatusAddTreeview.tsLogic.Visible = menuViewToolLogic.Checked;
		}
		
		void menuViewProgramControl_Click(object sender, EventArgs e)
		{
			menuViewProgramControl.Checked = !menuViewProgramControl.Checked;
			regKey.SetValue("ShowProgramToolbar", menuViewProgramControl.Checked);
			tsTools.Visible = menuViewProgramControl.Checked;
		}

		void menuStatusShowSignalRouting_Click(object sender, EventArgs e)
		{
			// Needs at least one selected status row; the first selected index is an index into
			// setStatus.Values.
			Signal sig = setStatus.Values[lvStatus.SelectedIndices[0]];
			using (var dlg = new RadSignalDetail(this, dlgStatusAddTreeview, sig))
				dlg.ShowDialog();
		}

		void menuTraceShowSignalRouting_Click(object sender, EventArgs e)
		{
			Signal sig = listTrace[lvTrace.SelectedIndices[0]].signal;
			// Text rows of the trace have no signal, so there is nothing to show for them.
			if (sig == null) return;
			using (var dlg = new RadSignalDetail(this, dlgStatusAddTreeview, sig))
				dlg.ShowDialog();
		}

		void menuDataSelectAll_Click(object sender, EventArgs e)
		{
			NativeMethods.SelectAllItems(lvData);
		}

		void mnuReportInvalidUserSIMPLFiles_CheckedChanged(object sender, EventArgs e)
		{
			regKey.SetValue("ReportInvalidUserSIMPLFiles", menuReportInvalidUserSIMPLFiles.Checked);
		}

        void menuAddressBook_Click(object sender, EventArgs e)
        {
            // The using declaration disposes the dialog when the method returns.
            using var dlg = new System.Windows.Forms.OpenFileDialog()
            {
                AddExtension = true,
                CheckFileExists = true,
                Filter = "Address Books (*.adr;*.xadr)|*.adr;*.xadr",
                InitialDirectory = String.IsNullOrEmpty(nameAddressBook) ? null : Path.GetDirectoryName(nameAddressBook)
            };
            if (dlg.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                return;
            // Only the path is stored here; the file itself is not opened.
            nameAddressBook = dlg.FileName;
            regKey.SetValue("AddressBook", nameAddressBook);
        }

        void InitializeRegistry()
		{
			// Opens or creates the application's key under the current user.
			var sourceKey = (MyRegistryKey)Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\Sample Tools Co\QuasaTo");
			var appversion = new Version(Application.ProductVersion);
			if (sourceKey.QueryOnKeyExist("1.0.0.0"))
			{
				using (var oldkey = sourceKey.OpenSubKey("1.0.0.0"))
				{
					oldkey.RenameKey(@"Software\Sample Tools Co\QuasaTo\1.0");
					oldkey.Close();
				}
			}

			if (!sourceKey.QueryOnKeyExist(appversion.ToString(2)))
			{
				string[] subkeynames = sourceKey.QuerySubKeyNames();
				if (subkeynames.Length != 0)
				{
					var subkeyversions = new Version[subkeynames.Length];
					for (int ixkey = 0; ixkey < subkeynames.Length; ixkey++)
						subkeyversions[ixkey] = new Version(subkeynames[ixkey]);
					Array.Sort(subkeyversions);
				}
			}
			// Opens the subkey for this version, creating it if needed, and keeps it as the key
			// every setting above is written to.
			regKey = sourceKey.CreateSubKey(appversion.ToString(2));
		}
    }
}

/*
 * Lets the user move signals between the main form's include and exclude sets, shown as two
 * virtual list views side by side. Each button handler moves signals from one set to the other and
 * sets each signal's bExcluded flag under its exclusive lock. It then reports each change to the
 * status tree dialog and queues it on the main form. Finally it resets both lists' VirtualListSize
 * and refreshes them. The lists hold no items of their own: rows are built on demand from the sets
 * by row index, so each list's size must match its set's count after every change.
 */
using System.Windows.Forms;

namespace QuasaTo {
  public class ExcludeSignals : Form {
    /// <summary>
    /// Owner of setInclude, setExclude and the status views; every change this dialog makes is
    /// written straight into those shared collections.
    /// </summary>
    private readonly MainForm mainForm;

    private System.ComponentModel.IContainer components;

    // UI controls
    private ListView     lvInclude;
    private ListView     lvExclude;
    private Button       btnExclude;
    private Button       btnExcludeAll;
    private Button       btnIncludeAll;
    private Button       btnInclude;
    private Button       btnClose;
    private ColumnHeader columnHeader2;
    private ColumnHeader columnHeader1;

    public ExcludeSignals(MainForm theForm) {
      this.mainForm = theForm;
      //
      // The InitializeComponent() call is required for Windows Forms designer support.
      //
      InitializeComponent();
    }

    private void ExcludeSignals_Load(object sender, System.EventArgs e) {
      // Runs the resize layout once at load so the lists and buttons fit the current client size
      // rather than only the designer positions.
      Form_Resize(this, System.EventArgs.Empty);

      // The virtual lists start empty; giving them the set counts makes them request rows through
      // the RetrieveVirtualItem handlers.
      lvInclude.VirtualListSize   = this.mainForm.setInclude.Count;
      lvExclude.VirtualListSize   = this.mainForm.setExclude.Count;
    }

    #region Buttons and UI
    //
    // Close button pressed
    //
    private void btnClose_Click(object sender, System.EventArgs e) => this.DialogResult = DialogResult.OK;

    private void Form_Resize(object sender, System.EventArgs e) {
      // Splits the width into two equal lists with a gap about one scroll bar wide; for a 662-wide
      // client area and a 17-pixel scroll bar, each list is (662 - 17) / 2 = 322 wide and the
      // exclude list starts at 662 - 322 = 340.
      this.lvExclude.Width = (this.ClientSize.Width - SystemInformation.VerticalScrollBarWidth) / 2;
      this.lvInclude.Width = this.lvExclude.Width;
      // The column leaves room for the list's own vertical scroll bar so the single column does
      // not force a horizontal one.
      this.lvExclude.Columns[0].Width = this.lvExclude.ClientSize.Width - SystemInformation.VerticalScrollBarWidth;
      this.lvInclude.Columns[0].Width = this.lvInclude.ClientSize.Width - SystemInformation.VerticalScrollBarWidth;

      this.lvExclude.Left = this.ClientSize.Width - this.lvExclude.Width;
      this.btnClose.Left = (this.ClientSize.Width - this.btnClose.Width) / 2;
      // Centres each button pair under its list with one scroll-bar width between them; with the
      // numbers above, > sits at (322 - 186 - 17) / 2 = 59 and >> at 59 + 93 + 17 = 169.
      this.btnExclude.Left = (this.lvInclude.Width - 2 * this.btnExclude.Width - SystemInformation.VerticalScrollBarWidth) / 2;
      this.btnExcludeAll.Left = this.btnExclude.Right + SystemInformation.VerticalScrollBarWidth;
      this.btnIncludeAll.Left = this.lvExclude.Left + (this.lvExclude.Width - 2 * this.btnInclude.Width - SystemInformation.VerticalScrollBarWidth) / 2;
      this.btnInclude.Left = this.btnIncludeAll.Right + SystemInformation.VerticalScrollBarWidth;
    }
    //
    // Exclude button pressed
    //
    private void btnExclude_Click(object sender, System.EventArgs e) {
      bool changed = false;
      // Removal from setInclude waits until after the loop so the selected indices keep pointing
      // at the same entries of setInclude.Values while it runs.
      foreach(int idx in this.lvInclude.SelectedIndices) {
        MainForm.Signal sig = this.mainForm.setInclude.Values[idx];
        this.mainForm.setExclude.Add(sig);

        // The flag is written under the signal's exclusive lock; the detail dialog reads signals
        // under the shared lock.
        using (sig.rwLock.AcquireExclusive()) { sig.bExcluded = true; }
        // The results are OR-ed so the tree view is rebuilt once at the end, and only if at least
        // one call reported a change.
        changed |= this.mainForm.dlgStatusAddTreeview.ChangeSignalExclude(sig);
        this.mainForm.QueueExcludeChange(sig);
      }

      // Passing the whole exclude set removes every excluded signal from the include set,
      // including the ones just moved.
      this.mainForm.setInclude.RemoveRange(this.mainForm.setExclude);
      // Sizes are reset before Refresh so the lists never request rows by indices that no longer
      // exist in the sets.
      this.lvExclude.VirtualListSize = this.mainForm.setExclude.Count;
      this.lvExclude.Refresh();
      this.lvInclude.VirtualListSize = this.mainForm.setInclude.Count;
      this.lvInclude.Refresh();
      this.mainForm.lvStatus.Refresh();
      // The status-bar label shows only while at least one signal is excluded.
      this.mainForm.ssExclusions.Text = this.mainForm.setExclude.Count == 0 ? "" : "Exclusions";
      if (changed)
        this.mainForm.dlgStatusAddTreeview.RefreshTreeView();
    }
    //
    // Exclude All button pressed
    //
    private void btnExcludeAll_Click(object sender, System.EventArgs e) {
      // Cancel leaves both sets and all signals untouched.
      if (MessageBox.Show(this.mainForm, "Are you sure you want to exclude all signals?", "Exclude All Signals", 
            MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.Cancel)
        return;

      bool changed = false;
      foreach (MainForm.Signal sig in this.mainForm.setInclude.Values) {
        this.mainForm.setExclude.Add(sig);

        using (sig.rwLock.AcquireExclusive()) { sig.bExcluded = true; }
        changed |= this.mainForm.dlgStatusAddTreeview.ChangeSignalExclude(sig);
        this.mainForm.QueueExcludeChange(sig);
      }
      // Clearing once after the loop, not per signal, keeps the enumeration of setInclude.Values
      // valid.
      this.mainForm.setInclude.Clear();
      this.lvExclude.VirtualListSize = this.mainForm.setExclude.Count;
      this.lvExclude.Refresh();
      this.lvInclude.VirtualListSize = 0;
      this.lvInclude.Refresh();
      this.mainForm.lvStatus.Refresh();
      this.mainForm.ssExclusions.Text = this.mainForm.setExclude.Count == 0 ? "" : "Exclusions";
      if (changed)
        this.mainForm.dlgStatusAddTreeview.RefreshTreeView();
    }
    //
    // Include All button pressed
    //
    private void btnIncludeAll_Click(object sender, System.EventArgs e) {
      if (MessageBox.Show(this.mainForm, "Are you sure you want to include all signals?", "Exclude All Signals", 
            MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.Cancel)
        return;

      bool changed = false;
      foreach (MainForm.Signal sig in this.mainForm.setExclude.Values) {
        this.mainForm.setInclude.Add(sig);
        using (sig.rwLock.AcquireExclusive()) { sig.bExcluded = false; }
        changed |= this.mainForm.dlgStatusAddTreeview.ChangeSignalExclude(sig);
        this.mainForm.QueueExcludeChange(sig);
      }
      this.mainForm.setExclude.Clear();
      this.lvInclude.VirtualListSize = this.mainForm.setInclude.Count;
      this.lvInclude.Refresh();
      this.lvExclude.VirtualListSize = 0;
      this.lvExclude.Refresh();
      this.mainForm.lvStatus.Refresh();
      // The exclude set is now empty, so the label is cleared without checking the count.
      this.mainForm.ssExclusions.Text = "";
      if (changed)
        this.mainForm.dlgStatusAddTreeview.RefreshTreeView();
    }
    //
    // Include button pressed
    //
    private void btnInclude_Click(object sender, System.EventArgs e) {
      bool changed = false;
      foreach (int idx in this.lvExclude.SelectedIndices) {
        MainForm.Signal sig = this.mainForm.setExclude.Values[idx];
        this.mainForm.setInclude.Add(sig);

        using (sig.rwLock.AcquireExclusive()) { sig.bExcluded = false; }
        changed |= this.mainForm.dlgStatusAddTreeview.ChangeSignalExclude(sig);
        this.mainForm.QueueExcludeChange(sig);
      }
      // As in the Exclude handler, removal waits until all selected signals are added, and the
      // whole include set is passed.
      this.mainForm.setExclude.RemoveRange(this.mainForm.setInclude);
      this.lvExclude.VirtualListSize = this.mainForm.setExclude.Count;
      this.lvExclude.Refresh();
      this.lvInclude.VirtualListSize = this.mainForm.setInclude.Count;
      this.lvInclude.Refresh();
      this.mainForm.lvStatus.Refresh();
      this.mainForm.ssExclusions.Text = this.mainForm.setExclude.Count == 0 ? "" : "Exclusions";
      if (changed)
        this.mainForm.dlgStatusAddTreeview.RefreshTreeView();
    }
    #endregion

    #region Virtual ListView operations
    //
    // Update the list on demand
    //
    private void lvInclude_RetrieveVirtualItem(object sender, RetrieveVirtualItemEventArgs e) {
      // The row index is used directly as a position in setInclude.Values, so this relies on
      // VirtualListSize never exceeding the set's count.
      e.Item = new ListViewItem( this.mainForm.setInclude.Values[e.ItemIndex].name );
    }
    //
    // Update the list on demand
    //
    private void lvExclude_RetrieveVirtualItem(object sender, RetrieveVirtualItemEventArgs e) {
      e.Item = new ListViewItem( this.mainForm.setExclude.Values[e.ItemIndex].name );
    }
    #endregion

    protected override void Dispose(bool disposing) {
      if (disposing && (this.components != null)) { this.components.Dispose(); }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    private void InitializeComponent() {
      this.lvInclude = new ListView();
      this.columnHeader2 = new ColumnHeader();
      this.lvExclude = new ListView();
      this.columnHeader1 = new ColumnHeader();
      this.btnExclude = new Button();
      this.btnExcludeAll = new Button();
      this.btnIncludeAll = new Button();
      this.btnInclude = new Button();
      this.btnClose = new Button();
      this.SuspendLayout();
      // 
      // lvInclude
      // 
      this.lvInclude.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
      this.lvInclude.Columns.AddRange(new ColumnHeader[] {this.columnHeader2});
      this.lvInclude.HeaderStyle = ColumnHeaderStyle.Nonclickable;
      this.lvInclude.HideSelection = false;
      this.lvInclude.Location = new System.Drawing.Point(-2, -1);
      this.lvInclude.Name = "lvInclude";
      this.lvInclude.Size = new System.Drawing.Size(298, 293);
      this.lvInclude.TabIndex = 0;
      this.lvInclude.View = View.Details;
      this.lvInclude.VirtualMode = true;
      this.lvInclude.RetrieveVirtualItem += new RetrieveVirtualItemEventHandler(this.lvInclude_RetrieveVirtualItem);
      // 
      // columnHeader2
      // 
      this.columnHeader2.Text = "Include Signals";
      this.columnHeader2.Width = 250;
      // 
      // lvExclude
      // 
      this.lvExclude.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
      this.lvExclude.Columns.AddRange(new ColumnHeader[] {this.columnHeader1});
      this.lvExclude.HeaderStyle = ColumnHeaderStyle.Nonclickable;
      this.lvExclude.HideSelection = false;
      this.lvExclude.Location = new System.Drawing.Point(365, -1);
      this.lvExclude.Name = "lvExclude";
      this.lvExclude.Size = new System.Drawing.Size(296, 293);
      this.lvExclude.TabIndex = 1;
      this.lvExclude.View = View.Details;
      this.lvExclude.VirtualMode = true;
      this.lvExclude.RetrieveVirtualItem += new RetrieveVirtualItemEventHandler(this.lvExclude_RetrieveVirtualItem);
      // 
      // columnHeader1
      // 
      this.columnHeader1.Text = "Exclude Signals";
      this.columnHeader1.Width = 250;
      // 
      // btnExclude
      // 
      this.btnExclude.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold);
      this.btnExclude.Location = new System.Drawing.Point(27, 305);
      this.btnExclude.Name = "btnExclude";
      this.btnExclude.Size = new System.Drawing.Size(93, 27);
      this.btnExclude.TabIndex = 2;
      this.btnExclude.Text = ">";
      this.btnExclude.Click += new System.EventHandler(this.btnExclude_Click);
      // 
      // btnExcludeAll
      // 
      this.btnExcludeAll.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold);
      this.btnExcludeAll.Location = new System.Drawing.Point(157, 305);
      this.btnExcludeAll.Name = "btnExcludeAll";
      this.btnExcludeAll.Size = new System.Drawing.Size(93, 27);
      this.btnExcludeAll.TabIndex = 3;
      this.btnExcludeAll.Text = ">>";
      this.btnExcludeAll.Click += new System.EventHandler(this.btnExcludeAll_Click);
      // 
      // btnIncludeAll
      // 
      this.btnIncludeAll.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold);
      this.btnIncludeAll.Location = new System.Drawing.Point(395, 305);
      this.btnIncludeAll.Name = "btnIncludeAll";
      this.btnIncludeAll.Size = new System.Drawing.Size(93, 27);
      this.btnIncludeAll.TabIndex = 4;
      this.btnIncludeAll.Text = "<<";
      this.btnIncludeAll.Click += new System.EventHandler(this.btnIncludeAll_Click);
      // 
      // btnInclude
      // 
      this.btnInclude.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold);
      this.btnInclude.Location = new System.Drawing.Point(524, 305);
      this.btnInclude.Name = "btnInclude";
      this.btnInclude.Size = new System.Drawing.Size(93, 27);
      this.btnInclude.TabIndex = 5;
      this.btnInclude.Text = "<";
      this.btnInclude.Click += new System.EventHandler(this.btnInclude_Click);
      // 
      // btnClose
      // 
      this.btnClose.DialogResult = DialogResult.Cancel;
      this.btnClose.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.btnClose.Location = new System.Drawing.Point(285, 342);
      this.btnClose.Name = "btnClose";
      this.btnClose.Size = new System.Drawing.Size(93, 27);
      this.btnClose.TabIndex = 6;
      this.btnClose.Text = "Close";
      this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
      // 
      // ExcludeSignals
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.CancelButton = this.btnClose;
      this.ClientSize = new System.Drawing.Size(662, 381);
      this.Controls.Add(this.btnClose);
      this.Controls.Add(this.btnInclude);
      this.Controls.Add(this.btnIncludeAll);
      this.Controls.Add(this.btnExcludeAll);
      this.Controls.Add(this.btnExclude);
      this.Controls.Add(this.lvExclude);
      this.Controls.Add(this.lvInclude);
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "ExcludeSignals";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.StartPosition = FormStartPosition.CenterParent;
      this.Text = "Exclude Signals";
      this.Load += new System.EventHandler(this.ExcludeSignals_Load);
      this.Resize += new System.EventHandler(this.Form_Resize);
      this.ResumeLayout(false);
    }
    #endregion
  }//CLASS
}

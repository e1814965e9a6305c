/*
 * Shows two virtual list views side by side: setSignal on the left and setStatus on the right. The
 * four arrow buttons gather signals and pass each one to SetSignalStatus. UpdateLists then resizes
 * both lists to their sets and repaints them. Each row is built on demand by indexing Values.
 * Form_Resize places the lists and buttons from the client width, both on Load and on every
 * resize.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace QuasaTo {
  /// <summary>
  /// The Status Window's Add Signal dialog. Moves signals between mainForm.setSignal and setStatus
  /// through MainForm.SetSignalStatus. Both lists run in virtual mode and read rows by index from
  /// Values, so each VirtualListSize must be reset to its set's Count after every change.
  /// </summary>
  public class Add_Status_Signals : Form {
    /// <summary>
    /// Owns both signal sets; this dialog reads them but changes them only through SetSignalStatus.
    /// </summary>
    private readonly MainForm mainForm;

    private System.ComponentModel.IContainer components;

    // UI controls
    private ListView     lvSignal;
    private ListView     lvStatus;
    private Button       btnAdd;
    private Button       btnAddAll;
    private Button       btnRemoveAll;
    private Button       btnRemove;
    private Button       btnClose;
    private ColumnHeader columnHeader2;
    private ColumnHeader columnHeader1;

    public Add_Status_Signals(MainForm theForm) {
      this.mainForm = theForm;
      //
      // The InitializeComponent() call is required for Windows Forms designer support.
      //
      InitializeComponent();
    }

    private void Add_Status_Signals_Load(object sender, System.EventArgs e) {
      // Replaces the designer's fixed positions with ones computed from the actual client width
      // before the first paint.
      Form_Resize(this, System.EventArgs.Empty);

      lvSignal.VirtualListSize = this.mainForm.setSignal.Count;
      lvStatus.VirtualListSize = this.mainForm.setStatus.Count;
    }

    #region Buttons and UI
    //
    // Close button pressed
    //
    private void btnClose_Click(object sender, System.EventArgs e) => this.DialogResult = DialogResult.OK;

    /// <summary>
    /// With a client width of 662 and a 17-pixel scrollbar, each list is (662-17)/2 = 322 wide and
    /// lvStatus starts at 340. Each column is made narrower than its list by one scrollbar width,
    /// so a vertical scrollbar fits beside it.
    /// </summary>
    private void Form_Resize(object sender, System.EventArgs e) {
      // Each list gets half the width less one scrollbar width, which leaves a gap in the middle.
      this.lvStatus.Width = (this.ClientSize.Width - SystemInformation.VerticalScrollBarWidth) / 2;
      this.lvSignal.Width = this.lvStatus.Width;
      this.lvStatus.Columns[0].Width = this.lvStatus.ClientSize.Width - SystemInformation.VerticalScrollBarWidth;
      this.lvSignal.Columns[0].Width = this.lvSignal.ClientSize.Width - SystemInformation.VerticalScrollBarWidth;

      this.lvStatus.Left = this.ClientSize.Width - this.lvStatus.Width;
      this.btnClose.Left = (this.ClientSize.Width - this.btnClose.Width) / 2;
      // Centres each button pair under its list with a scrollbar-width gap.
      this.btnAdd.Left = (this.lvSignal.Width - 2 * this.btnAdd.Width - SystemInformation.VerticalScrollBarWidth) / 2;
      // For a 322-wide list and 93-wide buttons, btnAdd sits at (322-186-17)/2 = 59 and btnAddAll
      // at 59+93+17 = 169.
      this.btnAddAll.Left = this.btnAdd.Right + SystemInformation.VerticalScrollBarWidth;
      this.btnRemoveAll.Left = this.lvStatus.Left + (this.lvStatus.Width - 2 * this.btnRemove.Width - SystemInformation.VerticalScrollBarWidth) / 2;
      this.btnRemove.Left = this.btnRemoveAll.Right + SystemInformation.VerticalScrollBarWidth;
    }
    //
    // Add button pressed
    //
    private void btnAdd_Click(object sender, System.EventArgs e) {
      // SetSignalStatus takes each signal out of setSignal at once, so the selected signals are
      // collected before any of them moves and the indices stay valid.
      List<MainForm.Signal> signals = new List<MainForm.Signal>();
      foreach (int idx in this.lvSignal.SelectedIndices)
        signals.Add(this.mainForm.setSignal.Values[idx]);
      // The selection is cleared while its rows still exist, since clearing reads them.
      this.lvSignal.SelectedIndices.Clear();
      // Every move passes false as the last argument; the single refresh comes afterwards from
      // UpdateLists.
      foreach (MainForm.Signal sig in signals)
        this.mainForm.SetSignalStatus(sig, true, false);
      UpdateLists();
    }
    //
    // Add All button pressed
    //
    private void btnAddAll_Click(object sender, System.EventArgs e) {
      // A copy is enumerated, since each call removes its signal from setSignal.
      this.lvSignal.SelectedIndices.Clear();
      foreach (MainForm.Signal sig in new List<MainForm.Signal>(this.mainForm.setSignal.Values))
        this.mainForm.SetSignalStatus(sig, true, false);
      UpdateLists();
    }
    //
    // Remove All button pressed
    //
    private void btnRemoveAll_Click(object sender, System.EventArgs e) {
      // Cleared before the moves for the same reason as in btnRemove_Click.
      this.lvStatus.SelectedIndices.Clear();
      foreach (MainForm.Signal sig in new List<MainForm.Signal>(this.mainForm.setStatus.Values))
        this.mainForm.SetSignalStatus(sig, false, false);
      UpdateLists();
    }
    //
    // Remove button pressed
    //
    private void btnRemove_Click(object sender, System.EventArgs e) {
      // As in btnAdd_Click, the signals are collected before setStatus changes.
      List<MainForm.Signal> signals = new List<MainForm.Signal>();
      foreach (int idx in this.lvStatus.SelectedIndices)
        signals.Add(this.mainForm.setStatus.Values[idx]);
      // The selection is cleared while its rows still exist, since clearing reads them.
      this.lvStatus.SelectedIndices.Clear();
      foreach (MainForm.Signal sig in signals)
        this.mainForm.SetSignalStatus(sig, false, false);
      UpdateLists();
    }

    /// <summary>
    /// Each size is set before its Refresh. Repainting with the old size over a shrunken set would
    /// index past the end of Values.
    /// </summary>
    private void UpdateLists() {
      this.lvSignal.VirtualListSize = this.mainForm.setSignal.Count;
      this.lvSignal.Refresh();
      this.lvStatus.VirtualListSize = this.mainForm.setStatus.Count;
      this.lvStatus.Refresh();
      // Called once per button press, not once per moved signal.
      this.mainForm.UpdateStatusWindow(true);
    }
    #endregion

    #region Virtual ListView operations
    //
    // Update the list on demand
    //
    private void lvSignal_RetrieveVirtualItem(object sender, RetrieveVirtualItemEventArgs e) {
      // e.ItemIndex is below VirtualListSize, which UpdateLists keeps equal to setSignal.Count, so
      // the index is in range. Only the name column is filled.
      e.Item = new ListViewItem( this.mainForm.setSignal.Values[e.ItemIndex].name );
    }
    //
    // Update the list on demand
    //
    private void lvStatus_RetrieveVirtualItem(object sender, RetrieveVirtualItemEventArgs e) {
      e.Item = new ListViewItem( this.mainForm.setStatus.Values[e.ItemIndex].name );
    }
    #endregion

    /// <summary>
    /// Standard dispose pattern: the component container is released only when disposing is true.
    /// </summary>
    protected override void Dispose(bool disposing) {
      if (disposing && (this.components != null)) { this.components.Dispose(); }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// The lists are anchored top and bottom so their heights follow the form, and each is pinned
    /// to its own side. Widths and button positions come from Form_Resize instead.
    /// </summary>
    private void InitializeComponent() {
      this.lvSignal = new ListView();
      this.columnHeader2 = new ColumnHeader();
      this.lvStatus = new ListView();
      this.columnHeader1 = new ColumnHeader();
      this.btnAdd = new Button();
      this.btnAddAll = new Button();
      this.btnRemoveAll = new Button();
      this.btnRemove = new Button();
      this.btnClose = new Button();
      this.SuspendLayout();
      // 
      // lvSignal
      // 
      this.lvSignal.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
      this.lvSignal.Columns.AddRange(new ColumnHeader[] {this.columnHeader2});
      this.lvSignal.HeaderStyle = ColumnHeaderStyle.Nonclickable;
      this.lvSignal.HideSelection = false;
      this.lvSignal.Location = new System.Drawing.Point(-2, -1);
      this.lvSignal.Name = "lvSignal";
      this.lvSignal.Size = new System.Drawing.Size(298, 293);
      this.lvSignal.TabIndex = 0;
      this.lvSignal.View = View.Details;
      this.lvSignal.VirtualMode = true;
      this.lvSignal.RetrieveVirtualItem += new RetrieveVirtualItemEventHandler(this.lvSignal_RetrieveVirtualItem);
      // 
      // columnHeader2
      // 
      this.columnHeader2.Text = "Signals";
      this.columnHeader2.Width = 250;
      // 
      // lvStatus
      // 
      this.lvStatus.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
      this.lvStatus.Columns.AddRange(new ColumnHeader[] {this.columnHeader1});
      this.lvStatus.HeaderStyle = ColumnHeaderStyle.Nonclickable;
      this.lvStatus.HideSelection = false;
      this.lvStatus.Location = new System.Drawing.Point(365, -1);
      this.lvStatus.Name = "lvStatus";
      this.lvStatus.Size = new System.Drawing.Size(296, 293);
      this.lvStatus.TabIndex = 1;
      this.lvStatus.View = View.Details;
      this.lvStatus.VirtualMode = true;
      this.lvStatus.RetrieveVirtualItem += new RetrieveVirtualItemEventHandler(this.lvStatus_RetrieveVirtualItem);
      // 
      // columnHeader1
      // 
      this.columnHeader1.Text = "Status Window Signals";
      this.columnHeader1.Width = 250;
      // 
      // btnAdd
      // 
      this.btnAdd.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold);
      this.btnAdd.Location = new System.Drawing.Point(27, 305);
      this.btnAdd.Name = "btnAdd";
      this.btnAdd.Size = new System.Drawing.Size(93, 27);
      this.btnAdd.TabIndex = 2;
      this.btnAdd.Text = ">";
      this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
      // 
      // btnAddAll
      // 
      this.btnAddAll.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold);
      this.btnAddAll.Location = new System.Drawing.Point(157, 305);
      this.btnAddAll.Name = "btnAddAll";
      this.btnAddAll.Size = new System.Drawing.Size(93, 27);
      this.btnAddAll.TabIndex = 3;
      this.btnAddAll.Text = ">>";
      this.btnAddAll.Click += new System.EventHandler(this.btnAddAll_Click);
      // 
      // btnRemoveAll
      // 
      this.btnRemoveAll.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold);
      this.btnRemoveAll.Location = new System.Drawing.Point(395, 305);
      this.btnRemoveAll.Name = "btnRemoveAll";
      this.btnRemoveAll.Size = new System.Drawing.Size(93, 27);
      this.btnRemoveAll.TabIndex = 4;
      this.btnRemoveAll.Text = "<<";
      this.btnRemoveAll.Click += new System.EventHandler(this.btnRemoveAll_Click);
      // 
      // btnRemove
      // 
      this.btnRemove.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold);
      this.btnRemove.Location = new System.Drawing.Point(524, 305);
      this.btnRemove.Name = "btnRemove";
      this.btnRemove.Size = new System.Drawing.Size(93, 27);
      this.btnRemove.TabIndex = 5;
      this.btnRemove.Text = "<";
      this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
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
      // Add_Status_Signals
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.CancelButton = this.btnClose;
      this.ClientSize = new System.Drawing.Size(662, 381);
      this.Controls.Add(this.btnClose);
      this.Controls.Add(this.btnRemove);
      this.Controls.Add(this.btnRemoveAll);
      this.Controls.Add(this.btnAddAll);
      this.Controls.Add(this.btnAdd);
      this.Controls.Add(this.lvStatus);
      this.Controls.Add(this.lvSignal);
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "Add_Status_Signals";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.StartPosition = FormStartPosition.CenterParent;
      this.Text = "Add Signals";
      this.Load += new System.EventHandler(this.Add_Status_Signals_Load);
      this.Resize += new System.EventHandler(this.Form_Resize);
      this.ResumeLayout(false);
    }
    #endregion
  }//CLASS
}

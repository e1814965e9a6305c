/*
 * Shows every tree node that references one signal, split into a driving list for output nodes and
 * a routing list for input nodes. The user can jump to any of these nodes in the tree. The dialog
 * is opened either from a signal node in the tree or from a signal object. Load takes the handle
 * and name from whichever was given and looks the nodes up in the tree form's signalmap. Go To, or
 * a double-click on a row, selects that row's node in the tree and closes the dialog.
 */
using System.ComponentModel;
using System.Windows.Forms;
using static QuasaTo.Add_Status_Signals_RadTree;

namespace QuasaTo {
  public class RadSignalDetail : Form {
    /// <summary>
    /// Exactly one of treeNode and signal is set, depending on the constructor; Load branches on
    /// treeNode being null.
    /// </summary>
    private readonly RadTreeNodeFixed         treeNode;
    private readonly MainForm                 mainForm;
    private readonly Add_Status_Signals_RadTree rtForm;
    private readonly MainForm.Signal          signal;

    private IContainer components;

    // UI controls
    private ListView        lvDriving;
    private Label           label1;
    private ColumnHeader    colLocation;
    private ColumnHeader    colName;
    private ColumnHeader    colPrompt;
    private ColumnHeader    colComment;
    private Label           label2;
    private ListView        lvRouting;
    private ColumnHeader    colRouteLocation;
    private ColumnHeader    colRouteName;
    private ColumnHeader    colRoutePrompt;
    private ColumnHeader    colRouteComment;
    private Button          btnClose;
    private Button          btnGoTo;
    private ImageList       ilCurrent;

    internal RadSignalDetail(MainForm mainForm, Add_Status_Signals_RadTree rtForm, RadTreeNodeFixed treeNode) {
      this.InitializeComponent();
      this.mainForm = mainForm;
      this.treeNode = treeNode;
      this.rtForm = rtForm;
      this.signal = null;
    }

    internal RadSignalDetail(MainForm mainForm, Add_Status_Signals_RadTree rtForm, MainForm.Signal signal) {
      this.InitializeComponent();
      this.mainForm = mainForm;
      this.treeNode = null;
      this.rtForm = rtForm;
      this.signal = signal;
    }


    private void btnClose_Click(object sender, System.EventArgs e) => this.DialogResult = DialogResult.OK;

    /// <summary>
    /// Walks up through ancestors whose NodeInfo has a seqPrefix, joining prefix-seqinfo pairs with
    /// commas; prefix A, seqinfo 2 under prefix B, seqinfo 1, whose parent has no prefix, gives
    /// "B-1, A-2".
    /// </summary>
    private string getNodeText(RadTreeNodeFixed tn) {
      var nodeInfo = (NodeInfo)tn.Tag;
      return tn.Parent != null && ((NodeInfo)tn.Parent.Tag).seqPrefix != null
        ? $"{this.getNodeText(tn.Parent)}, {nodeInfo.seqPrefix}-{nodeInfo.seqinfo}"
        : $"{nodeInfo.seqPrefix}-{nodeInfo.seqinfo}";
    }

    private void SignalDetail_Load(object sender, System.EventArgs e) {
      int      handle;
      string   sigName;

      if (this.treeNode == null) {
        // Handle and name are read together under the signal's shared lock so both come from one
        // consistent state.
        using (signal.rwLock.AcquireShared()) {
          handle = signal.handleSg;
          sigName = signal.name;
        }
      }
      else {
        SignalInfo s = ((RadTreeSignalNode)this.treeNode).SignalInfo;
        handle = s.handle;
        sigName = s.name;
      }

      this.Text = $"Signal Details for: {sigName}";
      this.lvDriving.Items.Clear();
      this.lvRouting.Items.Clear();

      // Each node in signalmap is expected to sit under an IO node tagged with an IOInfo, itself
      // under a node tagged with a NodeInfo.
      foreach (RadTreeSignalNode sigNode in this.rtForm.signalmap[handle]) {
        SignalInfo signalInfo = sigNode.SignalInfo;
        IOInfo ioInfo = (IOInfo)sigNode.Parent.Tag;
        NodeInfo nodeInfo = (NodeInfo)sigNode.Parent.Parent.Tag;
        var sb = new System.Text.StringBuilder();

        if (nodeInfo.bComment) { sb.Append("// "); }
        // With no seqinfo the location is empty or just the comment marker; seqinfo 12 with no
        // prefix gives S-12.
        if (nodeInfo.seqinfo != null) {
          if (nodeInfo.seqPrefix == null) { 
            sb.Append("S-");
            sb.Append(nodeInfo.seqinfo);
          }
          else 
            sb.Append(this.getNodeText(sigNode.Parent.Parent));
        }

        var li = new ListViewItem(sb.ToString());
        li.SubItems.Add(nodeInfo.name);
        li.SubItems.Add(signalInfo.cue);
        li.SubItems.Add(nodeInfo.comment);
        li.Tag = sigNode;
        // Marks the node the dialog was opened from; when opened from a signal, treeNode is null
        // and no row is marked.
        if (sigNode == this.treeNode)
          li.StateImageIndex = 0;
        // Only input and output nodes are listed; any other type is dropped.
        switch (ioInfo.type) {
          case SignalType.input : this.lvRouting.Items.Add(li); break;
          case SignalType.output: this.lvDriving.Items.Add(li); break;
        }
      }
    }

    /// <summary>
    /// Clearing the other list lets Go To take whichever list holds the selection; only a list
    /// that holds one clears the other, so that clear does not come back to empty this list.
    /// </summary>
    private void lvRouting_SelectedIndexChanged(object sender, System.EventArgs e) {
      if (this.lvRouting.SelectedIndices.Count != 0)
        this.lvDriving.SelectedItems.Clear();
      this.btnGoTo.Enabled = this.lvRouting.SelectedIndices.Count != 0;
    }

    private void lvDriving_SelectedIndexChanged(object sender, System.EventArgs e) {
      if (this.lvDriving.SelectedIndices.Count != 0)
        this.lvRouting.SelectedItems.Clear();
      this.btnGoTo.Enabled = this.lvDriving.SelectedIndices.Count != 0;
    }

    private void lvDriving_DoubleClick(object sender, System.EventArgs e) => this.btnGoTo_Click(this.lvDriving, System.EventArgs.Empty);

    private void lvRouting_DoubleClick(object sender, System.EventArgs e) => this.btnGoTo_Click(this.lvRouting, System.EventArgs.Empty);

    private void btnGoTo_Click(object sender, System.EventArgs e) {
      // Routing is checked first, but the selection handlers keep only one list selected, so
      // whichever holds the selection is used.
      var selNode = (RadTreeNodeFixed)(this.lvRouting.SelectedIndices.Count != 0
        ? this.lvRouting.SelectedItems[0]
        : this.lvDriving.SelectedItems[0]).Tag;
      // Clearing the tree's selection first leaves the chosen node as the only selected one.
      this.rtForm.rtSmw.SelectedNodes.Clear();
      selNode.Selected = true;
      selNode.EnsureVisible();
      this.DialogResult = DialogResult.OK;
    }

    protected override void Dispose(bool disposing) {
      if (disposing && (this.components != null)) { this.components.Dispose(); }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    private void InitializeComponent() {
      this.components = new System.ComponentModel.Container();
      var resources = new System.ComponentModel.ComponentResourceManager(typeof(RadSignalDetail));
      this.lvDriving = new ListView();
      this.colLocation = new ColumnHeader();
      this.colName = new ColumnHeader();
      this.colPrompt = new ColumnHeader();
      this.colComment = new ColumnHeader();
      this.ilCurrent = new ImageList(this.components);
      this.label1 = new Label();
      this.label2 = new Label();
      this.lvRouting = new ListView();
      this.colRouteLocation = new ColumnHeader();
      this.colRouteName = new ColumnHeader();
      this.colRoutePrompt = new ColumnHeader();
      this.colRouteComment = new ColumnHeader();
      this.btnClose = new Button();
      this.btnGoTo = new Button();
      this.SuspendLayout();
      // 
      // lvDriving
      // 
      this.lvDriving.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this.lvDriving.Columns.AddRange(new ColumnHeader[] {this.colLocation, this.colName, this.colPrompt, this.colComment});
      this.lvDriving.FullRowSelect = true;
      this.lvDriving.Location = new System.Drawing.Point(12, 27);
      this.lvDriving.Name = "lvDriving";
      this.lvDriving.Size = new System.Drawing.Size(544, 130);
      this.lvDriving.StateImageList = this.ilCurrent;
      this.lvDriving.TabIndex = 0;
      this.lvDriving.UseCompatibleStateImageBehavior = false;
      this.lvDriving.View = View.Details;
      this.lvDriving.SelectedIndexChanged += new System.EventHandler(this.lvDriving_SelectedIndexChanged);
      this.lvDriving.DoubleClick += new System.EventHandler(this.lvDriving_DoubleClick);
      // 
      // colLocation
      // 
      this.colLocation.Text = "Location";
      this.colLocation.Width = 100;
      // 
      // colName
      // 
      this.colName.Text = "Name";
      this.colName.Width = 200;
      // 
      // colPrompt
      // 
      this.colPrompt.Text = "Prompt";
      this.colPrompt.Width = 120;
      // 
      // colComment
      // 
      this.colComment.Text = "Comment";
      this.colComment.Width = 120;
      // 
      // ilCurrent
      // 
      this.ilCurrent.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilCurrent.ImageStream")));
      this.ilCurrent.TransparentColor = System.Drawing.Color.Transparent;
      this.ilCurrent.Images.SetKeyName(0, "Green Arrow Right 16 n p.png");
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Location = new System.Drawing.Point(12, 10);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(80, 13);
      this.label1.TabIndex = 2;
      this.label1.Text = "Driving Source:";
      // 
      // label2
      // 
      this.label2.AutoSize = true;
      this.label2.Location = new System.Drawing.Point(9, 174);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(79, 13);
      this.label2.TabIndex = 3;
      this.label2.Text = "Signal Routing:";
      // 
      // lvRouting
      // 
      this.lvRouting.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this.lvRouting.Columns.AddRange(new ColumnHeader[] {this.colRouteLocation, this.colRouteName, this.colRoutePrompt, this.colRouteComment});
      this.lvRouting.FullRowSelect = true;
      this.lvRouting.Location = new System.Drawing.Point(12, 191);
      this.lvRouting.Name = "lvRouting";
      this.lvRouting.Size = new System.Drawing.Size(544, 130);
      this.lvRouting.StateImageList = this.ilCurrent;
      this.lvRouting.TabIndex = 4;
      this.lvRouting.UseCompatibleStateImageBehavior = false;
      this.lvRouting.View = View.Details;
      this.lvRouting.SelectedIndexChanged += new System.EventHandler(this.lvRouting_SelectedIndexChanged);
      this.lvRouting.DoubleClick += new System.EventHandler(this.lvRouting_DoubleClick);
      // 
      // colRouteLocation
      // 
      this.colRouteLocation.Text = "Location";
      this.colRouteLocation.Width = 100;
      // 
      // colRouteName
      // 
      this.colRouteName.Text = "Name";
      this.colRouteName.Width = 200;
      // 
      // colRoutePrompt
      // 
      this.colRoutePrompt.Text = "Prompt";
      this.colRoutePrompt.Width = 120;
      // 
      // colRouteComment
      // 
      this.colRouteComment.Text = "Comment";
      this.colRouteComment.Width = 120;
      // 
      // btnClose
      // 
      this.btnClose.Anchor = AnchorStyles.Bottom;
      this.btnClose.Location = new System.Drawing.Point(296, 344);
      this.btnClose.Name = "btnClose";
      this.btnClose.Size = new System.Drawing.Size(75, 23);
      this.btnClose.TabIndex = 5;
      this.btnClose.Text = "Close";
      this.btnClose.UseVisualStyleBackColor = true;
      this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
      // 
      // btnGoTo
      // 
      this.btnGoTo.Anchor = AnchorStyles.Bottom;
      this.btnGoTo.Enabled = false;
      this.btnGoTo.Location = new System.Drawing.Point(197, 344);
      this.btnGoTo.Name = "btnGoTo";
      this.btnGoTo.Size = new System.Drawing.Size(75, 23);
      this.btnGoTo.TabIndex = 6;
      this.btnGoTo.Text = "Go To";
      this.btnGoTo.UseVisualStyleBackColor = true;
      this.btnGoTo.Click += new System.EventHandler(this.btnGoTo_Click);
      // 
      // RadSignalDetail
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(568, 379);
      this.Controls.Add(this.btnGoTo);
      this.Controls.Add(this.btnClose);
      this.Controls.Add(this.lvRouting);
      this.Controls.Add(this.label2);
      this.Controls.Add(this.label1);
      this.Controls.Add(this.lvDriving);
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "RadSignalDetail";
      this.ShowInTaskbar = false;
      this.StartPosition = FormStartPosition.CenterParent;
      this.Text = "SignalDetail";
      this.Load += new System.EventHandler(this.SignalDetail_Load);
      this.ResumeLayout(false);
      this.PerformLayout();
    }
    #endregion
  }
}

// Stand-in for Telerik UI for WinForms tree view (RadTreeView, RadTreeNode and its elements), over
// a WinForms TreeView: each RadTreeNode is shown by a TreeNode of the inner view.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Telerik.WinControls.UI
{
    /// <summary>
    /// Imitates the Telerik tree view over a WinForms TreeView that draws each node's check box,
    /// text and element image children itself; a node's Visible and Image and the view element's
    /// children go unused, and selection holds at most one node.
    /// </summary>
    public class RadTreeViewEventArgs : EventArgs
    {
        public RadTreeViewEventArgs(RadTreeNode node)
        {
            Node = node;
        }

        public RadTreeNode Node { get; }
    }

    /// <summary>Asks for the element that shows a node; NodeElement left null gives the stock element.</summary>
    public class CreateTreeNodeElementEventArgs : RadTreeViewEventArgs
    {
        public CreateTreeNodeElementEventArgs(RadTreeNode node) : base(node)
        {
        }

        public TreeNodeElement NodeElement { get; set; }
    }

    /// <summary>Raised before a node's element is drawn, so its children can be set from the node.</summary>
    public class TreeNodeFormattingEventArgs : RadTreeViewEventArgs
    {
        public TreeNodeFormattingEventArgs(TreeNodeElement nodeElement) : base(nodeElement.Data)
        {
            NodeElement = nodeElement;
        }

        public TreeNodeElement NodeElement { get; }
    }

    public enum CheckType
    {
        None,
        CheckBox
    }

    /// <summary>The element that shows one node: Data is the node it shows.</summary>
    public class TreeNodeElement : RadElement
    {
        public RadTreeNode Data { get; set; }

        /// <summary>
        /// Empty in this stub, so an element shows only what NodeFormatting handlers set on it;
        /// Telerik's Synchronize updates the element from its node.
        /// </summary>
        public virtual void Synchronize()
        {
        }
    }

    public class TreeNodeImageElement : RadElement
    {
        public Image Image { get; set; }
        public ContentAlignment ImageAlignment { get; set; }
    }

    /// <summary>The tree's element: ViewElement holds the elements of the nodes in view.</summary>
    public class RadTreeViewElement : RadElement
    {
        /// <summary>
        /// Nothing adds to ViewElement's children in this stub, while in Telerik it holds the
        /// elements of the nodes in view.
        /// </summary>
        public RadElement ViewElement { get; } = new RadElement();
    }

    /// <summary>The nodes of a tree or of one node, kept in step with the inner TreeNodes.</summary>
    public class RadTreeNodeCollection : IEnumerable<RadTreeNode>
    {
        private readonly List<RadTreeNode> items = new List<RadTreeNode>();
        private readonly RadTreeNode owner;
        private readonly RadTreeView tree;

        internal RadTreeNodeCollection(RadTreeNode owner, RadTreeView tree)
        {
            this.owner = owner;
            this.tree = tree;
        }

        private TreeNodeCollection Native => owner != null ? owner.Native.Nodes : tree.Inner.Nodes;

        public int Count => items.Count;

        public RadTreeNode this[int index] => items[index];

        public RadTreeNode Add(string text)
        {
            RadTreeNode node = new RadTreeNode(text);
            Add(node);
            return node;
        }

        public void Add(RadTreeNode node)
        {
            items.Add(node);
            node.Parent = owner;
            node.Attach(owner != null ? owner.TreeView : tree);
            Native.Add(node.Native);
        }

        public void Remove(RadTreeNode node)
        {
            if (!items.Remove(node))
                return;
            node.Native.Remove();
            node.Parent = null;
            node.Attach(null);
        }

        public void Clear()
        {
            foreach (RadTreeNode node in items.ToArray())
                Remove(node);
        }

        public IEnumerator<RadTreeNode> GetEnumerator() => items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class RadTreeNode
    {
        internal readonly TreeNode Native = new TreeNode();
        private bool isChecked;

        public RadTreeNode()
        {
            Native.Tag = this;
            Nodes = new RadTreeNodeCollection(this, null);
        }

        public RadTreeNode(string text) : this()
        {
            Text = text;
        }

        public RadTreeNode(string text, bool expanded) : this(text)
        {
            Expanded = expanded;
        }

        public RadTreeNode(string text, Image image) : this(text)
        {
            Image = image;
        }

        public RadTreeNode(string text, Image image, bool expanded) : this(text, expanded)
        {
            Image = image;
        }

        public string Text
        {
            get => Native.Text;
            set => Native.Text = value;
        }

        /// <summary>
        /// Only stored: the stub's drawing never paints it, unlike Telerik, which shows the node's
        /// image beside its text.
        /// </summary>
        public Image Image { get; set; }
        public object Tag { get; set; }
        public CheckType CheckType { get; set; } = CheckType.CheckBox;
        public Color ForeColor { get; set; }
        internal TreeNodeElement Element;

        /// <summary>Raises the tree's NodeCheckedChanged on every change, set by code or by a click.</summary>
        public bool Checked
        {
            get => isChecked;
            set
            {
                if (isChecked == value)
                    return;
                isChecked = value;
                TreeView?.OnNodeChecked(this);
            }
        }
        /// <summary>
        /// Only stored: a node set invisible is still shown by the inner tree, unlike Telerik,
        /// which hides it.
        /// </summary>
        public bool Visible { get; set; } = true;
        public RadTreeNode Parent { get; internal set; }
        public RadTreeNodeCollection Nodes { get; }
        public RadTreeView TreeView { get; private set; }
        public RadTreeViewElement TreeViewElement => TreeView?.TreeViewElement;

        public bool Expanded
        {
            get => Native.IsExpanded;
            set => RadTreeView.Unscrolled(TreeView, () =>
            {
                if (value)
                    Native.Expand();
                else
                    Native.Collapse();
            });
        }

        public bool Selected
        {
            get => TreeView != null && TreeView.SelectedNode == this;
            set
            {
                if (TreeView == null)
                    return;
                if (value)
                    TreeView.SelectedNode = this;
                else if (TreeView.SelectedNode == this)
                    TreeView.SelectedNode = null;
            }
        }

        public void EnsureVisible()
        {
            RadTreeView.Unscrolled(TreeView, Native.EnsureVisible);
        }

        internal void Attach(RadTreeView tree)
        {
            TreeView = tree;
            foreach (RadTreeNode child in Nodes)
                child.Attach(tree);
        }
    }

    /// <summary>
    /// The inner TreeView draws each node's text itself: a check box for a node with CheckType
    /// CheckBox while CheckBoxes is on, the text, and after it every image child of the node's
    /// element (made once per node through CreateNodeElement), each after its left padding.
    /// </summary>
    public class RadTreeView : RadControl
    {
        private const int CheckWidth = 16;
        internal readonly System.Windows.Forms.TreeView Inner = new System.Windows.Forms.TreeView
        {
            Dock = DockStyle.Fill, HideSelection = false, DrawMode = TreeViewDrawMode.OwnerDrawText
        };
        private bool checkBoxes;

        public RadTreeView()
        {
            Nodes = new RadTreeNodeCollection(null, this);
            Controls.Add(Inner);
            Inner.AfterSelect += (s, e) => SelectedNodeChanged?.Invoke(this, new RadTreeViewEventArgs(e.Node?.Tag as RadTreeNode));
            Inner.DrawNode += Inner_DrawNode;
            Inner.NodeMouseClick += Inner_NodeMouseClick;
        }

        public event EventHandler<RadTreeViewEventArgs> SelectedNodeChanged;
        public event EventHandler<RadTreeViewEventArgs> NodeCheckedChanged;
        public event EventHandler<CreateTreeNodeElementEventArgs> CreateNodeElement;
        public event EventHandler<TreeNodeFormattingEventArgs> NodeFormatting;

        public bool CheckBoxes
        {
            get => checkBoxes;
            set
            {
                checkBoxes = value;
                Inner.Invalidate();
            }
        }

        internal void OnNodeChecked(RadTreeNode node)
        {
            Inner.Invalidate();
            NodeCheckedChanged?.Invoke(this, new RadTreeViewEventArgs(node));
        }

        /// <summary>
        /// Runs a change that may expand nodes inside BeginUpdate/EndUpdate: Mono's TreeView then
        /// redraws instead of scrolling, whose wait for the X server's expose events can hang.
        /// </summary>
        internal static void Unscrolled(RadTreeView tree, Action change)
        {
            tree?.Inner.BeginUpdate();
            try
            {
                change();
            }
            finally
            {
                tree?.Inner.EndUpdate();
            }
        }

        private bool HasCheckBox(RadTreeNode node) => checkBoxes && node.CheckType == CheckType.CheckBox;

        private void Inner_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            RadTreeNode node = (RadTreeNode)e.Node.Tag;
            if (e.Button == MouseButtons.Left && HasCheckBox(node) && e.X >= e.Node.Bounds.X && e.X < e.Node.Bounds.X + CheckWidth)
                node.Checked = !node.Checked;
        }

        private void Inner_DrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            RadTreeNode node = (RadTreeNode)e.Node.Tag;
            if (node.Element == null)
            {
                var args = new CreateTreeNodeElementEventArgs(node);
                CreateNodeElement?.Invoke(this, args);
                node.Element = args.NodeElement ?? new TreeNodeElement();
                node.Element.Data = node;
            }
            node.Element.Synchronize();
            NodeFormatting?.Invoke(this, new TreeNodeFormattingEventArgs(node.Element));

            Graphics g = e.Graphics;
            Rectangle bounds = e.Bounds;
            int x = bounds.X;
            if (HasCheckBox(node))
            {
                ControlPaint.DrawCheckBox(g, x + 1, bounds.Y + (bounds.Height - 13) / 2, 13, 13,
                    ButtonState.Flat | (node.Checked ? ButtonState.Checked : ButtonState.Normal));
                x += CheckWidth;
            }
            Font font = e.Node.NodeFont ?? Inner.Font;
            const TextFormatFlags flags = TextFormatFlags.NoPrefix | TextFormatFlags.NoPadding | TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter;
            Size size = TextRenderer.MeasureText(g, e.Node.Text, font, Size.Empty, flags);
            bool selected = (e.State & TreeNodeStates.Selected) != 0;
            Color color = selected ? SystemColors.HighlightText : node.ForeColor.IsEmpty ? Inner.ForeColor : node.ForeColor;
            if (selected)
                g.FillRectangle(SystemBrushes.Highlight, x, bounds.Y, size.Width, bounds.Height);
            TextRenderer.DrawText(g, e.Node.Text, font, new Rectangle(x, bounds.Y, size.Width, bounds.Height), color, flags);
            x += size.Width;
            foreach (TreeNodeImageElement image in node.Element.Children.OfType<TreeNodeImageElement>())
            {
                if (image.Image == null)
                    continue;
                x += image.Padding.Left;
                g.DrawImage(image.Image, x, bounds.Y + (bounds.Height - image.Image.Height) / 2);
                x += image.Image.Width;
            }
        }

        public RadTreeNodeCollection Nodes { get; }
        public RadTreeViewElement TreeViewElement { get; } = new RadTreeViewElement();

        public RadTreeNode SelectedNode
        {
            get => Inner.SelectedNode?.Tag as RadTreeNode;
            set => Unscrolled(this, () => Inner.SelectedNode = value?.Native);
        }

        public SelectedNodesCollection SelectedNodes => new SelectedNodesCollection(this);

        /// <summary>
        /// Holds at most the one selected node, as the inner TreeView selects one; Telerik's
        /// RadTreeView can select several when MultiSelect is on.
        /// </summary>
        public class SelectedNodesCollection : IEnumerable<RadTreeNode>
        {
            private readonly RadTreeView tree;

            internal SelectedNodesCollection(RadTreeView tree)
            {
                this.tree = tree;
            }

            public int Count => tree.SelectedNode == null ? 0 : 1;

            public void Clear()
            {
                tree.SelectedNode = null;
            }

            public IEnumerator<RadTreeNode> GetEnumerator() =>
                (tree.SelectedNode == null ? Enumerable.Empty<RadTreeNode>() : new[] { tree.SelectedNode }).GetEnumerator();

            IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            Inner.Font = Font;
        }

        protected override void OnForeColorChanged(EventArgs e)
        {
            base.OnForeColorChanged(e);
            Inner.ForeColor = ForeColor;
        }
    }
}

namespace Telerik.WinControls.UI.TreeView
{
    // Named by the project's using directives; the stand-in needs no type of its own here.
    internal static class NamespaceMarker
    {
    }
}

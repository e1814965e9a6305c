using System.Drawing;
using Telerik.WinControls.UI;

namespace QuasaTo
{
    /// <summary>
    /// Tree node whose Parent is typed as this class, so the project's extensions can walk up the
    /// tree without casts.
    /// </summary>
    public class RadTreeNodeFixed : RadTreeNode
    {
        public RadTreeNodeFixed()
        {
        }

        public RadTreeNodeFixed(string text)
            : base(text)
        {
        }

        public RadTreeNodeFixed(string text, bool expanded)
            : base(text, expanded)
        {
        }

        public RadTreeNodeFixed(string text, Image image)
            : base(text, image)
        {
        }

        public RadTreeNodeFixed(string text, Image image, bool expanded)
            : base(text, image, expanded)
        {
        }

        public new RadTreeNodeFixed Parent => base.Parent as RadTreeNodeFixed;
    }
}

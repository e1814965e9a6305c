/*
 * Adds a right-aligned, non-stretching image element after the standard tree node children and
 * exposes it through RightImageElement, while themes style the node as a plain tree node element.
 */
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls.RenderingHelpers;
using Telerik.WinControls;
using Telerik.WinControls.Data;
using Telerik.WinControls.Primitives;
using Telerik.WinControls.UI;

namespace QuasaTo
{
    class RadNodeElementWithRightImage : TreeNodeElement
    {
        private TreeNodeImageElement imageElement;

        public TreeNodeImageElement RightImageElement
        {
            get { return imageElement;}
        }

        protected override void InitializeFields()
        {
            base.InitializeFields();
            // With stretching off, the node element sizes to its content instead of filling the
            // available space.
            this.StretchHorizontally = false;
            this.StretchVertically = false;
        }

        public override void Synchronize()
        {
            base.Synchronize();
        }

        protected override void CreateChildElements()
        {
            base.CreateChildElements();
            // It is created after base.CreateChildElements, so it is appended behind the standard
            // image and text elements, and the 10-pixel left padding separates it from the text.
            this.imageElement = new TreeNodeImageElement()
            {
                Padding = new System.Windows.Forms.Padding(10, 0, 0, 0)
            };
            this.imageElement.ImageAlignment = ContentAlignment.MiddleRight;
            this.imageElement.StretchHorizontally = false;
            this.imageElement.StretchVertically = false;
            this.Children.Add(this.imageElement);
            base.UpdateLayout();
        }

        protected override System.Type ThemeEffectiveType
        {
            get
            {
                // Reporting the base type makes the theme apply the styles defined for standard
                // tree node elements.
                return typeof(Telerik.WinControls.UI.TreeNodeElement);
            }
        }
    }
}

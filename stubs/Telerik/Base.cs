// Stand-in for Telerik UI for WinForms (Telerik.WinControls): the control base with its root
// element, and the element tree that node elements are made of. Written from the project's uses.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Telerik.WinControls
{
    /// <summary>Bounds and minimum size the designer records for a control's root element.</summary>
    public class RootRadElement
    {
        public Rectangle ControlBounds { get; set; }
        public Size MinSize { get; set; }
    }

    /// <summary>A WinForms control with a root element and designer initialization.</summary>
    public class RadControl : Control, ISupportInitialize
    {
        public RootRadElement RootElement { get; } = new RootRadElement();

        public virtual void BeginInit()
        {
        }

        public virtual void EndInit()
        {
        }
    }

    /// <summary>A visual element: a child list, stretch flags and padding; layout is the owner's.</summary>
    public class RadElement
    {
        public RadElement()
        {
            InitializeFields();
            CreateChildElements();
        }

        public List<RadElement> Children { get; } = new List<RadElement>();
        public bool StretchHorizontally { get; set; } = true;
        public bool StretchVertically { get; set; } = true;
        public Padding Padding { get; set; }

        protected virtual void InitializeFields()
        {
        }

        protected virtual void CreateChildElements()
        {
        }

        protected virtual Type ThemeEffectiveType => GetType();

        public void UpdateLayout()
        {
        }
    }
}

namespace Telerik.WinControls.Data
{
    // Named by the project's using directives; the stand-in needs no type of its own here.
    internal static class NamespaceMarker
    {
    }
}

namespace Telerik.WinControls.Primitives
{
    // Named by the project's using directives; the stand-in needs no type of its own here.
    internal static class NamespaceMarker
    {
    }
}

namespace Telerik.WinControls.RenderingHelpers
{
    // Named by the project's using directives; the stand-in needs no type of its own here.
    internal static class NamespaceMarker
    {
    }
}

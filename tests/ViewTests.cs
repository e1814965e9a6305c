/*
 * Checks that the dock windows and toolbars hide and show from their View menu items, and that
 * toolbar visibility and order on the main tool strip panel are kept across restarts. The first
 * start changes the layout and records the row order; the next two starts check what came back.
 */
using System.Linq;
using System.Windows.Forms;
using Telerik.WinControls.UI.Docking;
using Xunit;

namespace QuasaTo.Tests
{
    public class ViewTests
    {
        static readonly string[][] Windows =
        {
            new[] { "menuShowData", "toolWindowData" }, new[] { "menuShowStatus", "toolWindowStatus" },
            new[] { "menuShowTrace", "toolWindowTrace" }, new[] { "menuShowLogicTree", "toolWindowLogic" },
        };

        static readonly string[][] Toolbars =
        {
            new[] { "menuViewProgramControl", "tsTools" }, new[] { "menuViewToolData", "tsData" },
            new[] { "menuViewToolStatus", "tsStatus" }, new[] { "menuViewToolTrace", "tsTrace" },
            new[] { "menuViewToolLogic", "tsLogic" },
        };

        /// <summary>
        /// The logic toolbar belongs to the status tree dialog object, not the form, so it is
        /// looked up there; every other strip is on the form.
        /// </summary>
        static ToolStrip Strip(MainForm form, string name) =>
            Priv.Get<ToolStrip>(name == "tsLogic" ? Priv.Get<object>(form, "dlgStatusAddTreeview") : form, name);

        /// <summary>The toolbars on the main tool strip panel in row order.</summary>
        static string[] Rows(MainForm form) =>
            Priv.Get<ToolStripPanel>(form, "tspMain").Rows.SelectMany(r => r.Controls).Select(c => c.Name).ToArray();

        [Fact]
        public void WindowsAndToolbarsShowAndHideAndToolbarsComeBackAtTheNextStart()
        {
            App.ResetSettings();
            MainForm form = App.Start();
            string[] rows = Ui.Run(() =>
            {
                foreach (string[] w in Windows)
                {
                    // Each menu item toggles: the first click hides the window and unchecks the
                    // item, the second docks it again with a nonzero width and checks it.
                    Priv.Click(form, w[0]);
                    Assert.Equal(DockState.Hidden, Priv.Get<DockWindow>(form, w[1]).DockState);
                    Assert.False(Priv.Get<ToolStripMenuItem>(form, w[0]).Checked);
                    Priv.Click(form, w[0]);
                    Assert.Equal(DockState.Docked, Priv.Get<DockWindow>(form, w[1]).DockState);
                    Assert.NotEqual(0, Priv.Get<DockWindow>(form, w[1]).Width);
                    Assert.True(Priv.Get<ToolStripMenuItem>(form, w[0]).Checked);
                }
                // One click hides each toolbar after the settings reset.
                foreach (string[] t in Toolbars)
                {
                    Priv.Click(form, t[0]);
                    Assert.False(Strip(form, t[1]).Visible);
                }
                // The trace toolbar dragged to the end of the row (Mono's ToolStripPanel.Join
                // takes no row or place: a strip joins at the end).
                ToolStripPanel panel = Priv.Get<ToolStripPanel>(form, "tspMain");
                panel.Controls.Remove(Strip(form, "tsTrace"));
                panel.Join(Strip(form, "tsTrace"));
                form.Size = new System.Drawing.Size(950, 720);
                // The row order is read on the UI thread before closing, so the next start can be
                // compared with it.
                return Rows(form);
            });
            App.Close(form);

            // Closing saved the layout; this start must restore the same row order and the hidden
            // toolbars, unchecked.
            form = App.Start();
            Ui.Run(() =>
            {
                Assert.Equal(rows, Rows(form));
                foreach (string[] t in Toolbars)
                {
                    Assert.False(Priv.Get<ToolStripMenuItem>(form, t[0]).Checked);
                    Assert.False(Strip(form, t[1]).Visible);
                    Priv.Click(form, t[0]);
                    Assert.True(Strip(form, t[1]).Visible);
                }
                // Hidden across the next start.
                Priv.Click(form, "menuShowTrace");
            });
            App.Close(form);

            // Shown again, the window's toolbar comes back to the panel, in sight.
            form = App.Start();
            // Read before the window is shown again, to check later that this same strip returns
            // to the panel.
            ToolStrip trace = Strip(form, "tsTrace");
            Ui.Run(() => Priv.Click(form, "menuShowTrace"));
            // Gives the UI thread time to lay the restored toolbar out before its bounds are
            // checked.
            System.Threading.Thread.Sleep(500);
            Ui.Run(() =>
            {
                // Compared sorted, because the returning toolbar may take another place in the
                // rows; only the same set of toolbars is required.
                Assert.Equal(rows.OrderBy(n => n), Rows(form).OrderBy(n => n));
                ToolStripPanel panel = Priv.Get<ToolStripPanel>(form, "tspMain");
                Assert.Same(panel, trace.Parent);
                // The bounds go into the failure message, so a strip placed outside the panel
                // shows where.
                Assert.True(panel.ClientRectangle.Contains(trace.Bounds), trace.Bounds.ToString());
            });
            App.Close(form);
        }
    }
}

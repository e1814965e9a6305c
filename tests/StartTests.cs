using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls.UI.Docking;
using Xunit;

namespace QuasaTo.Tests
{
    public class StartTests
    {
        [Fact]
        public void HiddenWindowSizeAndPlaceComeBackAtTheNextStart()
        {
            App.ResetSettings();
            MainForm form = App.Start();
            Ui.Run(() =>
            {
                Assert.Equal(DockState.Docked, Priv.Get<ToolWindow>(form, "toolWindowData").DockState);
                Priv.Click(form, "menuShowData");
                form.Bounds = new Rectangle(30, 40, 900, 700);
            });
            App.Close(form);

            form = App.Start();
            Ui.Run(() =>
            {
                Assert.Equal(DockState.Hidden, Priv.Get<ToolWindow>(form, "toolWindowData").DockState);
                Assert.False(Priv.Get<ToolStripMenuItem>(form, "menuShowData").Checked);
                Assert.True(Priv.Get<ToolStripMenuItem>(form, "menuShowTrace").Checked);
                Assert.Equal(new Size(900, 700), form.Size);
                Assert.Equal(new Point(30, 40), form.Location);
            });
            App.Close(form);
        }
    }
}

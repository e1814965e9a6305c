using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace QuasaTo.Tests
{
    public class FontTests
    {
        /// <summary>
        /// Picks a size and the colour red in the open font dialog as a user does, then presses
        /// the named button. Returns what the window shows after Apply.
        /// </summary>
        static void Choose(MainForm form, string list, bool apply, string button, (Font, Color)[] applied)
        {
            FontDialog dlg = Priv.Get<FontDialog>(form, "fontDialog");
            Ui.Answer(f =>
            {
                ListBox sizes = Priv.Get<ListBox>(dlg, "fontsizeListBox");
                sizes.SelectedIndex = sizes.Items.IndexOf("20");
                ComboBox colors = Priv.Get<ComboBox>(dlg, "colorComboBox");
                for (int i = 0; i < colors.Items.Count && dlg.Color.ToArgb() != Color.Red.ToArgb(); i++)
                    colors.SelectedIndex = i;
                if (apply)
                {
                    Priv.Get<Button>(dlg, "applyButton").PerformClick();
                    Control lv = Priv.Get<Control>(form, list);
                    applied[0] = (lv.Font, lv.ForeColor);
                }
                Priv.Get<Button>(dlg, button).PerformClick();
                return true;
            });
        }

        [Theory]
        [InlineData("menuFontStatus", "lvStatus")]
        [InlineData("menuFontTrace", "lvTrace")]
        [InlineData("menuFontData", "lvData")]
        public void ApplyShowsCancelRestoresOkKeepsAcrossStarts(string menu, string list)
        {
            App.ResetSettings();
            MainForm form = App.Start();
            Control lv = Priv.Get<Control>(form, list);
            (Font font, Color color) old = Ui.Run(() => (lv.Font, lv.ForeColor));
            var applied = new (Font, Color)[1];

            Choose(form, list, true, "cancelButton", applied);
            Ui.Run(() => Priv.Click(form, menu));
            Assert.Equal(20f, applied[0].Item1.SizeInPoints);
            Assert.Equal(Color.Red.ToArgb(), applied[0].Item2.ToArgb());
            Ui.Run(() =>
            {
                Assert.Equal(old.font, lv.Font);
                Assert.Equal(old.color, lv.ForeColor);
            });

            Choose(form, list, false, "okButton", applied);
            Ui.Run(() => Priv.Click(form, menu));
            Ui.Run(() => Assert.Equal(20f, lv.Font.SizeInPoints));
            App.Close(form);

            form = App.Start();
            lv = Priv.Get<Control>(form, list);
            Ui.Run(() =>
            {
                Assert.Equal(20f, lv.Font.SizeInPoints);
                Assert.Equal(Color.Red.ToArgb(), lv.ForeColor.ToArgb());
            });
            App.Close(form);
        }
    }
}

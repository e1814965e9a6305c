/*
 * Checks the three font menus: a font dialog answered with size 20 and red shows the choice on
 * Apply, puts the old font and colour back on Cancel, and keeps it on OK. The choice still shows
 * after a new start, on new rows too. Choose sets up the answer to the next dialog before the menu
 * click that opens it.
 */
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace QuasaTo.Tests
{
    public class FontTests
    {
        /// <summary>
        /// Answers the next font dialog as a user does: size 20 and red picked, Apply pressed when
        /// <paramref name="applied"/> is given (it gets the window's font and colour then), and
        /// then the named button.
        /// </summary>
        static void Choose(MainForm form, string list, string button, (Font, Color)[] applied = null)
        {
            // The dialog is read from the form's own field, so the answer acts on the same
            // instance the menu opens.
            FontDialog dlg = Priv.Get<FontDialog>(form, "fontDialog");
            Ui.Answer(f =>
            {
                ListBox sizes = Priv.Get<ListBox>(dlg, "fontsizeListBox");
                // IndexOf gives -1 if "20" is not listed, and that clears the selection.
                sizes.SelectedIndex = sizes.Items.IndexOf("20");
                ComboBox colors = Priv.Get<ComboBox>(dlg, "colorComboBox");
                // Picks the colours one at a time until the dialog's colour is red, comparing ARGB
                // values so that a named and a plain red match.
                for (int i = 0; i < colors.Items.Count && dlg.Color.ToArgb() != Color.Red.ToArgb(); i++)
                    colors.SelectedIndex = i;
                if (applied != null)
                {
                    Priv.Get<Button>(dlg, "applyButton").PerformClick();
                    Control lv = Priv.Get<Control>(form, list);
                    // Read while the dialog is still open, after Apply and before Cancel or OK;
                    // the one-element array carries the pair out of the lambda.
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
            Choose(form, list, "cancelButton", applied);
            Ui.Run(() => Priv.Click(form, menu));
            Assert.Equal(20f, applied[0].Item1.SizeInPoints);
            Assert.Equal(Color.Red.ToArgb(), applied[0].Item2.ToArgb());
            // Cancel must undo what Apply showed, so the list is back to its first font and
            // colour.
            Ui.Run(() =>
            {
                Assert.Equal(old.font, lv.Font);
                Assert.Equal(old.color, lv.ForeColor);
            });

            Choose(form, list, "okButton");
            Ui.Run(() => Priv.Click(form, menu));
            Ui.Run(() => Assert.Equal(20f, lv.Font.SizeInPoints));
            App.Close(form);

            // A second start without a reset must read the saved font and colour back.
            form = App.Start();
            lv = Priv.Get<Control>(form, list);
            ConnectTests.Open(form, StandIn.CopySample());
            Ui.Run(() =>
            {
                Assert.Equal(20f, lv.Font.SizeInPoints);
                Assert.Equal(Color.Red.ToArgb(), lv.ForeColor.ToArgb());
                // A row shows in the colour: a signal's change in the Trace Window, a console
                // line in Incoming Data, the .ctm's signals in the Status Window.
                if (list == "lvTrace")
                    Priv.Call(form, "AddItemToTraceList", new MainForm.TraceEvent { signal = form.setStatus["Light_On"], value = false });
                if (list == "lvData")
                    Priv.Call(form, "AddItemToDataList", "Console line", false);
                Assert.Equal(Color.Red.ToArgb(), ((ListView)lv).Items[0].ForeColor.ToArgb());
            });
            App.Close(form);
        }
    }
}

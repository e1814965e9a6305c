/*
 * Checks two start-up behaviours. Hiding the Data tool window and moving and resizing the main
 * form must be restored at the next start. When the HKLM registry folder that Mono reads is
 * missing, the program must report it in a message and dispose its form. The second test runs the
 * form on a fresh UI thread and collects any unhandled thread exceptions. It moves the folder back
 * afterwards whether or not the assertions pass.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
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
                // Show Data starts checked with the Data window docked; clicking it hides the
                // window. After the restart the window must be Hidden and the item unchecked,
                // while Show Trace stays checked.
                Priv.Click(form, "menuShowData");
                // These bounds must come back exactly as size 900x700 at (30, 40).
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

        [Fact]
        public void WithoutTheToolboxHostTheProgramSaysSoAndDoesNotStart()
        {
            // The toolbox host's key is under HKLM, which Mono keeps in this folder.
            string machine = Path.Combine(Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH"), "LocalMachine");
            // Renaming LocalMachine hides the whole HKLM hive from the MainForm created below.
            Directory.Move(machine, machine + ".away");
            var errors = new List<Exception>();
            try
            {
                Ui.NewThread();
                MainForm form = Ui.Run(() =>
                {
                    // Exceptions raised on the UI thread are collected so the test can require
                    // that the missing host ended in a message and not in an exception.
                    Application.ThreadException += (s, e) => errors.Add(e.Exception);
                    var f = new MainForm();
                    Ui.Context.MainForm = f;
                    f.Show();
                    return f;
                });
                Assert.True(Ui.EndThread());
                Assert.EndsWith(" applications on this computer!", Ui.TakeMessages().Single());
                // The form must have disposed itself instead of staying open without its host.
                Assert.True(form.IsDisposed);
                Assert.Empty(errors);
            }
            finally
            {
                // Opening HKLM made the folder anew.
                Directory.Delete(machine, true);
                Directory.Move(machine + ".away", machine);
            }
        }
    }
}

using System;
using System.Windows.Forms;
using Microsoft.Win32;

namespace QuasaTo.Tests
{
    /// <summary>Starts and closes the program's main window as Program.Main and a user do.</summary>
    static class App
    {
        /// <summary>Forgets every setting, as on a first start.</summary>
        public static void ResetSettings() =>
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\Sample Tools Co", false);

        public static MainForm Start()
        {
            Ui.NewThread();
            MainForm form = Ui.Run(() =>
            {
                Application.EnableVisualStyles();
                var f = new MainForm();
                Ui.Context.MainForm = f;
                f.Show();
                return f;
            });
            Ui.WaitFor(() => form.mainForm_Loaded);
            return form;
        }

        public static void Close(MainForm form)
        {
            Ui.Run(() => form.Close());
            for (int i = 0; i < 100 && !form.IsDisposed; i++)
                System.Threading.Thread.Sleep(50);
            Ui.EndThread();
        }
    }
}

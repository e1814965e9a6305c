using System;
using System.Windows.Forms;

namespace  QuasaTo
{
    /// <summary>
    /// Entry point; the single UI thread is STA as Windows Forms requires, and the process ends
    /// when MainForm closes.
    /// </summary>
    static class Program
    {
        /// <summary>
        ///  The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm());
        }
    }
}

/*
 * A fixed window showing the product name and version that closes itself two seconds after it
 * first appears. The timer starts in OnShown, and its first tick calls Close.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace QuasaTo
{
    /// <summary>The start-up window with the program's name and version; it closes itself.</summary>
    class Splash : Form
    {
        private readonly Timer timerClose = new Timer { Interval = 2000 };

        public Splash()
        {
            FormBorderStyle = FormBorderStyle.FixedSingle;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            ClientSize = new Size(320, 120);
            BackColor = SystemColors.Window;
            Controls.Add(new Label
            {
                Dock = DockStyle.Fill,
                TextAlign = ContentAlignment.MiddleCenter,
                Font = new Font(FontFamily.GenericSansSerif, 14F, FontStyle.Bold),
                Text = $"{Application.ProductName}\n{Application.ProductVersion}"
            });
            // Closing disposes the form, and with it the timer, so only one tick takes effect.
            timerClose.Tick += (s, e) => Close();
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Starting the timer here instead of in the constructor counts the two seconds from
            // when the window is actually on screen.
            timerClose.Start();
        }

        protected override void Dispose(bool disposing)
        {
            // The timer belongs to no components container, so it is disposed here along with the
            // form.
            if (disposing)
                timerClose.Dispose();
            base.Dispose(disposing);
        }
    }
}

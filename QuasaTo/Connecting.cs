/*
 * Builds a small fixed dialog with a status label and a Cancel button. The code that shows it
 * writes the status into lblConnect and watches DialogResult to learn whether the user gave up.
 */
using System.Drawing;
using System.Windows.Forms;

namespace QuasaTo
{
    /// <summary>
    /// The modeless "Connecting to ..." window; its Cancel button sets DialogResult, which the
    /// connect loops poll.
    /// </summary>
    class Connecting : Form
    {
        internal readonly Label lblConnect;

        public Connecting()
        {
            Text = "Connecting";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = ShowInTaskbar = false;
            // Manual placement means the window keeps whatever Location the caller sets before
            // showing it.
            StartPosition = FormStartPosition.Manual;
            ClientSize = new Size(300, 80);
            UseWaitCursor = true;
            lblConnect = new Label { Location = new Point(12, 12), Size = new Size(276, 20) };
            Button btnCancel = new Button { Text = "Cancel", Location = new Point(112, 44) };
            // Cancel only records the choice in DialogResult. Nothing else in this form reacts to
            // it.
            btnCancel.Click += (s, e) => DialogResult = DialogResult.Cancel;
            Controls.AddRange(new Control[] { lblConnect, btnCancel });
        }
    }
}

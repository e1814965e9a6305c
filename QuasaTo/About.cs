/*
 * Builds the Help > About dialog in code, taking the name and version from Application when it is
 * constructed. The dialog has a fixed size, centres on its owner and shows no minimize, maximize
 * or taskbar button.
 */
using System.Drawing;
using System.Windows.Forms;

namespace QuasaTo
{
    /// <summary>Help > About: the program's name and version.</summary>
    class About : Form
    {
        internal readonly Label lblVersion;

        public About()
        {
            Text = "About " + Application.ProductName;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(300, 110);
            lblVersion = new Label
            {
                Location = new Point(12, 12),
                Size = new Size(276, 50),
                Text = $"{Application.ProductName}\nVersion {Application.ProductVersion}"
            };
            Button btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(112, 72) };
            Controls.AddRange(new Control[] { lblVersion, btnOK });
            // Enter and Esc both press the single button, and its DialogResult closes the dialog
            // with OK.
            AcceptButton = CancelButton = btnOK;
        }
    }
}

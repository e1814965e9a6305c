/*
 * A plain text-entry dialog with no validation. OK and Cancel close it through their DialogResult
 * values, and the caller reads txtValue.Text when ShowDialog returns OK.
 */
using System.Drawing;
using System.Windows.Forms;

namespace QuasaTo
{
    /// <summary>Asks for the text to set on the selected serial signals.</summary>
    class ModifySerialSignal : Form
    {
        internal readonly TextBox txtValue;

        public ModifySerialSignal()
        {
            Text = "Set Serial Signal";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(300, 80);
            txtValue = new TextBox { Location = new Point(12, 12), Width = 276 };
            Button btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(132, 44) };
            Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(213, 44) };
            Controls.AddRange(new Control[] { txtValue, btnOK, btnCancel });
            // These map Enter and Esc to the same two buttons.
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }
    }
}

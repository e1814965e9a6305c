/*
 * A dialog that turns typed text into a 16-bit number held in value. btnOK_Click picks decimal,
 * hex or percent parsing from the text's prefix or suffix. On success it sets DialogResult to OK;
 * on failure it shows the reason in lblError and keeps the dialog open with the text selected for
 * retyping. The caller reads value only after OK.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace QuasaTo
{
    /// <summary>
    /// Asks for the value to set on the selected analog signals: decimal, "0x" hex or percent, with
    /// the rules and messages of the Status toolbar's value box.
    /// </summary>
    class ModifyAnalogSignal : Form
    {
        internal ushort value;
        internal readonly TextBox txtValue;
        internal readonly Label lblError;

        public ModifyAnalogSignal()
        {
            Text = "Set Analog Signal";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(300, 100);
            txtValue = new TextBox { Location = new Point(12, 12), Width = 276 };
            lblError = new Label { Location = new Point(12, 38), Size = new Size(276, 20), ForeColor = Color.Red };
            Button btnOK = new Button { Text = "OK", Location = new Point(132, 64) };
            Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(213, 64) };
            btnOK.Click += btnOK_Click;
            // Any edit clears the previous error, so the message never describes text that has
            // since changed.
            txtValue.TextChanged += (s, e) => lblError.Text = string.Empty;
            Controls.AddRange(new Control[] { txtValue, lblError, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            string s = txtValue.Text.Trim();
            string msg;
            // The prefix test ignores case, so "0X1f" is accepted. Hex parsing accepts up to FFFF,
            // for example "0x8000" gives 32768.
            if (s.StartsWith("0x", StringComparison.CurrentCultureIgnoreCase))
            {
                msg = ushort.TryParse(s.Substring(2), NumberStyles.HexNumber, null, out value) ? null
                    : "Invalid hex value.  Value must be between 0 and FFFF.";
            }
            else if (s.EndsWith("%"))
            {
                bool ok = ushort.TryParse(s.Substring(0, s.Length - 1), out value) && value <= 100;
                // Percent is scaled with integer arithmetic. For example, 50% gives 50 * 65535 /
                // 100 = 32767, and 100% gives 65535. The scaled number is only used when ok is
                // true.
                value = (ushort)(value * ushort.MaxValue / 100);
                msg = ok ? null : "Invalid percent value.  Value must be between 0 and 100.";
            }
            else
            {
                // Plain text is parsed as a decimal number in the current culture, accepting 0 to
                // 65535.
                msg = ushort.TryParse(s, out value) ? null : "Invalid decimal value.  Value must be between 0 and 65535.";
            }
            if (msg != null)
            {
                lblError.Text = msg;
                txtValue.SelectAll();
                txtValue.Focus();
                return;
            }
            // Reached only after a successful parse. Setting DialogResult ends the modal
            // ShowDialog with OK.
            DialogResult = DialogResult.OK;
        }
    }
}

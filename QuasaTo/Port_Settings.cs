/*
 * A port-settings dialog built in code. The constructor fills labelled fields from
 * mainForm.commSettings. btnOK_Click validates the fields into the object returned by Clone(), and
 * that object replaces mainForm.commSettings only if every check passes. Validation stops at the
 * first bad field and shows its message in lblError, leaving the dialog open and the live settings
 * as they were. The methods array ties cbMethod's item order to the communication types.
 */
using System;
using System.Drawing;
using System.IO.Ports;
using System.Net;
using System.Windows.Forms;

namespace QuasaTo
{
    /// <summary>
    /// Edit > Port Settings: edits a copy of the MainForm's communication settings. OK puts the
    /// copy in place only when every value is valid (the address parses, the numbers are numbers);
    /// Cancel leaves everything as it was. The caller saves the settings and shows them.
    /// </summary>
    public class Port_Settings : Form
    {
        private readonly MainForm mainForm;

        /// <summary>
        /// This is in the same order as cbMethod's items (TCP/IP, SSH, Auto, Serial), so a list
        /// index and an array index name the same type. Reordering one without the other would
        /// mislabel the choice.
        /// </summary>
        private static readonly MainForm.CommSettings.CommunicationsType[] methods =
        {
            MainForm.CommSettings.CommunicationsType.tcpip,
            MainForm.CommSettings.CommunicationsType.ssh,
            MainForm.CommSettings.CommunicationsType.auto,
            MainForm.CommSettings.CommunicationsType.serial
        };

        private readonly ComboBox cbMethod, cbBaudRate, cbDataBits, cbParity, cbStopBits, cbHandshake;
        private readonly TextBox txtIP, txtPort, txtUserName, txtPassword, txtComPort;
        private readonly CheckBox chkRetryConnect;
        private readonly Label lblError;
        private readonly Button btnOK;

        public Port_Settings(MainForm mainForm)
        {
            this.mainForm = mainForm;
            MainForm.CommSettings settings = mainForm.commSettings;

            Text = "Port Settings";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(480, 270);

            cbMethod = AddComboBox("Method:", 12, 12, new object[] { "TCP/IP", "SSH", "Auto", "Serial" }, true);
            // A stored type not found in the array gives -1, which leaves nothing selected. OK
            // then keeps the stored type.
            cbMethod.SelectedIndex = Array.IndexOf(methods, settings.type);

            txtIP = AddTextBox("IP address:", 12, 44, settings.ip?.ToString());
            // A zero port shows as an empty box, and an empty box is saved back as zero. The COM
            // port below works the same way.
            txtPort = AddTextBox("Port:", 12, 76, settings.port == 0 ? string.Empty : settings.port.ToString());
            txtUserName = AddTextBox("User name:", 12, 108, settings.userName);
            txtPassword = AddTextBox("Password:", 12, 140, settings.password);
            txtPassword.UseSystemPasswordChar = true;
            chkRetryConnect = new CheckBox { Text = "Retry connect", Location = new Point(12, 172), AutoSize = true, Checked = settings.retryconnect };

            txtComPort = AddTextBox("COM port:", 250, 12, settings.comport == 0 ? string.Empty : settings.comport.ToString());
            // Baud rate and data bits use editable combo boxes, so any typed number is allowed.
            // The text is checked as an integer on OK.
            cbBaudRate = AddComboBox("Baud rate:", 250, 44, new object[] { "9600", "19200", "38400", "57600", "115200" }, false);
            cbBaudRate.Text = settings.baudrate.ToString();
            cbDataBits = AddComboBox("Data bits:", 250, 76, new object[] { "7", "8" }, false);
            cbDataBits.Text = settings.databits.ToString();
            // The items are the enum's names, so SelectedItem can be set from ToString() and
            // turned back into the enum with Enum.Parse.
            cbParity = AddComboBox("Parity:", 250, 108, Array.ConvertAll(Enum.GetNames(typeof(Parity)), n => (object)n), true);
            cbParity.SelectedItem = settings.parity.ToString();
            // The list leaves out StopBits.None. A stored None matches no item, so nothing is
            // selected and OK keeps the stored value.
            cbStopBits = AddComboBox("Stop bits:", 250, 140, new object[] { "One", "OnePointFive", "Two" }, true);
            cbStopBits.SelectedItem = settings.stopbits.ToString();
            cbHandshake = AddComboBox("Handshake:", 250, 172, Array.ConvertAll(Enum.GetNames(typeof(Handshake)), n => (object)n), true);
            cbHandshake.SelectedItem = settings.handshake.ToString();

            lblError = new Label { Location = new Point(12, 204), Size = new Size(456, 20), ForeColor = Color.Red };
            btnOK = new Button { Text = "OK", Location = new Point(312, 232) };
            Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(393, 232) };
            btnOK.Click += btnOK_Click;
            // The labelled fields were already added by AddTextBox and AddComboBox. Only the
            // remaining controls are added here.
            Controls.AddRange(new Control[] { chkRetryConnect, lblError, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }

        /// <summary>
        /// Puts a label at (x, y + 3) so it lines up with the box's text, and puts the text box 85
        /// pixels to the right. A null text shows as empty.
        /// </summary>
        private TextBox AddTextBox(string label, int x, int y, string text)
        {
            Controls.Add(new Label { Text = label, Location = new Point(x, y + 3), Size = new Size(80, 20) });
            TextBox textBox = new TextBox { Location = new Point(x + 85, y), Width = 130, Text = text ?? string.Empty };
            Controls.Add(textBox);
            return textBox;
        }

        /// <summary>
        /// listOnly chooses DropDownList, which only allows picking from the list, instead of
        /// DropDown, which also allows free text.
        /// </summary>
        private ComboBox AddComboBox(string label, int x, int y, object[] items, bool listOnly)
        {
            Controls.Add(new Label { Text = label, Location = new Point(x, y + 3), Size = new Size(80, 20) });
            ComboBox comboBox = new ComboBox
            {
                Location = new Point(x + 85, y),
                Width = 130,
                DropDownStyle = listOnly ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown
            };
            comboBox.Items.AddRange(items);
            Controls.Add(comboBox);
            return comboBox;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Every change below, including the out parameters of the TryParse calls, goes to this
            // object. It is assigned to mainForm only at the end.
            MainForm.CommSettings settings = mainForm.commSettings.Clone();
            // With nothing selected, the type stays as cloned. The type decides below whether an
            // address is required.
            if (cbMethod.SelectedIndex != -1)
                settings.type = methods[cbMethod.SelectedIndex];

            string msg = null;
            // The checks run in order and stop at the first failure: address, port (parsed as
            // ushort, so 0 to 65535), COM port, baud rate, then data bits. A blank address passes
            // only for Serial and then keeps the cloned ip, while TCP/IP with a blank box fails.
            // Blank port and COM port boxes pass.
            string ip = txtIP.Text.Trim();
            // Serial needs no address; the network methods do.
            if ((ip.Length != 0 || settings.type != MainForm.CommSettings.CommunicationsType.serial) &&
                !IPAddress.TryParse(ip, out settings.ip))
                msg = "Invalid IP address.";
            else if (txtPort.Text.Trim().Length != 0 && !ushort.TryParse(txtPort.Text.Trim(), out ushort port))
                msg = "Invalid port.  The port must be a number between 0 and 65535.";
            else if (txtComPort.Text.Trim().Length != 0 && !int.TryParse(txtComPort.Text.Trim(), out settings.comport))
                msg = "Invalid COM port.  The COM port must be a number.";
            else if (!int.TryParse(cbBaudRate.Text.Trim(), out settings.baudrate))
                msg = "Invalid baud rate.  The baud rate must be a number.";
            else if (!int.TryParse(cbDataBits.Text.Trim(), out settings.databits))
                msg = "Invalid data bits.  The data bits must be a number.";

            // On failure the half-filled object is dropped and the dialog stays open.
            if (msg != null)
            {
                lblError.Text = msg;
                return;
            }

            // int.Parse cannot throw here, because a non-empty box already passed ushort.TryParse
            // on the same trimmed text.
            settings.port = txtPort.Text.Trim().Length == 0 ? 0 : int.Parse(txtPort.Text.Trim());
            // An empty COM port box skipped TryParse, so the cloned number is replaced with 0
            // here.
            if (txtComPort.Text.Trim().Length == 0)
                settings.comport = 0;
            // The user name and password are stored exactly as typed, without trimming.
            settings.userName = txtUserName.Text;
            settings.password = txtPassword.Text;
            settings.retryconnect = chkRetryConnect.Checked;
            // Each list with no selection keeps its cloned value.
            if (cbParity.SelectedIndex != -1)
                settings.parity = (Parity)Enum.Parse(typeof(Parity), (string)cbParity.SelectedItem);
            if (cbStopBits.SelectedIndex != -1)
                settings.stopbits = (StopBits)Enum.Parse(typeof(StopBits), (string)cbStopBits.SelectedItem);
            if (cbHandshake.SelectedIndex != -1)
                settings.handshake = (Handshake)Enum.Parse(typeof(Handshake), (string)cbHandshake.SelectedItem);
            // Settings made here are no address book entry.
            settings.addressEntryName = string.Empty;

            // Only now does the validated object replace the live settings. DialogResult OK then
            // ends ShowDialog.
            mainForm.commSettings = settings;
            DialogResult = DialogResult.OK;
        }
    }
}

/*
 * Lays out two columns of fixed-position controls: the SMTP account on the left, and the
 * offline-alarm recipients and period on the right, with a Save button. LoadSettings fills them
 * from Common.GetEmailConfig and Common.EmailAlarmSettingsWireless. SaveSettings checks the
 * addresses and the server, then writes both sets of settings back. Ticking the default-account
 * box disables the five own-account inputs.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ElreTec.Controller;
using ElreTec.Model;

namespace ElreTec.View
{
    /// <summary>
    /// The e-mail page: the SMTP account that alarm and report mails are sent from (the default
    /// one, or an own account stored encrypted), and the recipients and delay of the mail sent
    /// when a wireless device goes offline.
    /// </summary>
    public class DefineEmailConfiguration : UserControl
    {
        private readonly CheckBox _useDefault = new CheckBox { Name = "chkUseDefault", Text = "Use the default account" };
        private readonly TextBox _sender = new TextBox { Name = "txtSender" };
        private readonly TextBox _password = new TextBox { Name = "txtPassword", UseSystemPasswordChar = true };
        private readonly TextBox _host = new TextBox { Name = "txtHost" };
        private readonly NumericUpDown _port = new NumericUpDown { Name = "numPort", Maximum = 65535 };
        private readonly CheckBox _useSsl = new CheckBox { Name = "chkUseSsl", Text = "Use SSL" };
        private readonly TextBox _recipients = new TextBox { Name = "txtRecipients", Multiline = true, ScrollBars = ScrollBars.Vertical };
        /// <summary>
        /// The offline period is in minutes, from 1 to 1440 (one day).
        /// </summary>
        private readonly NumericUpDown _offlinePeriod = new NumericUpDown { Name = "numOfflinePeriod", Minimum = 1, Maximum = 1440 };

        public DefineEmailConfiguration()
        {
            Size = new Size(1069, 512);
            Font = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            var title = new Label { Text = "E-mail", AutoSize = true, Location = new Point(30, 40), Font = new Font("Verdana", 15.75F, FontStyle.Bold, GraphicsUnit.Point, 0) };
            var line = new Panel { BackColor = Color.FromArgb(58, 69, 76), Bounds = new Rectangle(30, 75, 1010, 1) };
            // Controls are collected in this list and added in a single AddRange once every row is
            // built.
            var controls = new List<Control> { title, line, _useDefault, _useSsl };
            _useDefault.Bounds = new Rectangle(30, 95, 400, 26);
            Row(controls, "Sender address", _sender, 135);
            Row(controls, "Password", _password, 175);
            Row(controls, "SMTP server", _host, 215);
            Row(controls, "Port", _port, 255);
            _useSsl.Bounds = new Rectangle(200, 295, 200, 26);
            var offline = new Label { Text = "Wireless device offline alarm", Font = new Font(Font, FontStyle.Bold), Bounds = new Rectangle(560, 95, 450, 26) };
            var lblRecipients = new Label { Text = "Recipients, one a line", Bounds = new Rectangle(560, 135, 450, 24) };
            _recipients.Bounds = new Rectangle(560, 162, 450, 150);
            var lblPeriod = new Label { Text = "Offline for (minutes)", Bounds = new Rectangle(560, 325, 200, 24) };
            _offlinePeriod.Bounds = new Rectangle(770, 322, 100, 26);
            var save = new ConfigButton { Name = "btnSave", Title = "Save", Location = new Point(848, 450), ButtonImage = Properties.Resources._192x40_configuration_pasiv };
            save.Click += (s, e) => SaveSettings();
            controls.AddRange(new Control[] { offline, lblRecipients, _recipients, lblPeriod, _offlinePeriod, save });
            Controls.AddRange(controls.ToArray());
            // The handler runs only when Checked actually changes. The inputs start enabled, which
            // matches the initially unticked box, so LoadSettings needs no extra step when the
            // stored value is unticked.
            _useDefault.CheckedChanged += (s, e) =>
            {
                foreach (Control c in new Control[] { _sender, _password, _host, _port, _useSsl })
                    c.Enabled = !_useDefault.Checked;
            };
        }

        /// <summary>
        /// Puts the label at x 30 and the input at x 200 on the same line. The label sits 3 pixels
        /// lower so its text lines up with the input's text.
        /// </summary>
        private static void Row(List<Control> controls, string text, Control input, int top)
        {
            controls.Add(new Label { Text = text, Bounds = new Rectangle(30, top + 3, 170, 24) });
            input.Bounds = new Rectangle(200, top, 300, 26);
            controls.Add(input);
        }

        /// <summary>
        /// Fills the page from the stored settings; the default account's details are not shown.
        /// </summary>
        public void LoadSettings()
        {
            Common.EmailConfig cfg = Common.GetEmailConfig();
            _useDefault.Checked = cfg.UseDefault;
            // Under the default account, the own-account inputs show blanks, port 587 and SSL
            // ticked. SaveSettings stores whatever they then hold.
            _sender.Text = cfg.UseDefault ? "" : cfg.Sender;
            _password.Text = cfg.UseDefault ? "" : cfg.Password;
            _host.Text = cfg.UseDefault ? "" : cfg.Host;
            _port.Value = cfg.UseDefault ? 587 : cfg.Port;
            _useSsl.Checked = cfg.UseDefault || cfg.UseSSL;
            Common.AlarmSettingsWireless alarm = Common.EmailAlarmSettingsWireless;
            _recipients.Lines = alarm.Emails.ToArray();
            // A stored period below 1 is raised to the box minimum, since the box rejects values
            // outside its range.
            _offlinePeriod.Value = Math.Max(_offlinePeriod.Minimum, alarm.OfflinePeriod);
        }

        /// <summary>
        /// Nothing is stored while an address is invalid or an own account lacks sender or
        /// server.
        /// </summary>
        private void SaveSettings()
        {
            // One recipient per line. Blank lines and surrounding spaces are dropped, so an empty
            // box stores no recipients.
            List<string> emails = _recipients.Lines.Select(x => x.Trim()).Where(x => x.Length > 0).ToList();
            // The sender is checked only for an own account. The first failing address, recipient
            // or sender, is the one named in the message.
            string invalid = emails.Concat(_useDefault.Checked ? new string[0] : new[] { _sender.Text.Trim() })
                .FirstOrDefault(x => !Helpers.IsValidEmail(x));
            // The server check also applies only to an own account. When both checks fail, the
            // address message is shown.
            if (invalid != null || (!_useDefault.Checked && _host.Text.Trim().Length == 0))
            {
                var msg = new SEdialog { Title = "E-mail", ShowCancel = false };
                msg.Message = invalid != null ? "Email address: " + invalid + " does not seem to be valid." : "Please enter the SMTP server.";
                msg.ShowDialog();
                return;
            }
            // All account fields are stored whether or not the default box is ticked.
            Common.SaveCustomEmailConfig(new Common.EmailConfig
            {
                UseDefault = _useDefault.Checked,
                Sender = _sender.Text.Trim(),
                Password = _password.Text,
                Host = _host.Text.Trim(),
                Port = (int)_port.Value,
                UseSSL = _useSsl.Checked
            });
            Common.EmailAlarmSettingsWireless = new Common.AlarmSettingsWireless
            {
                Emails = emails,
                OfflinePeriod = (int)_offlinePeriod.Value
            };
            // Success is reported through the shared progress indicator rather than a dialog.
            ProgressIndicator.DescribeAction("E-mail settings saved");
            ProgressIndicator.HandleProgress(100);
        }
    }
}

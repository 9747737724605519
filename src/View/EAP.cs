/*
 * Builds a fixed-size dialog that asks for an EAP method, an identity and a password. Its OK and
 * Cancel buttons close it with DialogResult.OK or DialogResult.Cancel. Enter and Escape do the
 * same through AcceptButton and CancelButton.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ElreTec.View
{
    /// <summary>
    /// Wi-Fi enterprise (WPA2-Enterprise, 802.1X) sign-in of a meter: the EAP method, the identity
    /// and the password. OK closes with DialogResult.OK, Cancel with DialogResult.Cancel.
    /// </summary>
    public class EAP : Form
    {
        private readonly ComboBox _method = new ComboBox();
        private readonly TextBox _identity = new TextBox();
        private readonly TextBox _password = new TextBox();

        public EAP()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            BackColor = Color.White;
            Font = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            Text = "Wi-Fi enterprise (EAP)";
            ClientSize = new Size(420, 190);

            _method.DropDownStyle = ComboBoxStyle.DropDownList;
            _method.Items.AddRange(new object[] { "PEAP", "TTLS", "TLS" });
            // Index 0 selects PEAP, so a method is chosen from the start; DropDownList limits the
            // user to the three listed methods.
            _method.SelectedIndex = 0;
            _password.PasswordChar = '*';
            string[] labels = { "Method:", "Identity:", "Password:" };
            Control[] fields = { _method, _identity, _password };
            // The fields are placed 40 pixels apart starting at y 20; each label sits 3 pixels
            // lower so it lines up with the text in its field.
            for (int i = 0; i < fields.Length; i++)
            {
                Controls.Add(new Label { Text = labels[i], Bounds = new Rectangle(20, 23 + i * 40, 110, 24) });
                fields[i].Bounds = new Rectangle(135, 20 + i * 40, 265, 28);
                Controls.Add(fields[i]);
            }

            // Setting DialogResult on a button closes the form with that result when the button is
            // clicked, with no Click handler needed.
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Bounds = new Rectangle(220, 145, 85, 32) };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Bounds = new Rectangle(315, 145, 85, 32) };
            Controls.Add(ok);
            Controls.Add(cancel);
            AcceptButton = ok;
            CancelButton = cancel;
        }
    }
}

/*
 * Sign-in dialog whose fields are placed on top of the SEdialog frame. SetContent restores a
 * stored login and puts the cursor in the first field the user still has to fill. GetContent reads
 * the fields back into a new LoginDetails.
 */
using System.Drawing;
using System.Windows.Forms;
using ElreTec.Model;

namespace ElreTec.View
{
    /// <summary>
    /// The cloud sign-in dialog: user name, password and "Keep me signed in". SetContent fills it
    /// from the stored login (the password only when it was kept); GetContent hands back what
    /// was typed.
    /// </summary>
    public class LoginDialog : SEdialog
    {
        private readonly TextBox _username = new TextBox();
        private readonly TextBox _password = new TextBox { UseSystemPasswordChar = true };
        private readonly CheckBox _keepSignedIn = new CheckBox { Text = "Keep me signed in" };

        public LoginDialog()
        {
            Title = "Sign in";
            Message = "";
            ClientSize = new Size(440, 230);
            var lblUser = new Label { Text = "User name" };
            var lblPass = new Label { Text = "Password" };
            lblUser.SetBounds(20, 55, 110, 24);
            _username.SetBounds(130, 52, 290, 24);
            lblPass.SetBounds(20, 95, 110, 24);
            _password.SetBounds(130, 92, 290, 24);
            _keepSignedIn.SetBounds(130, 130, 290, 24);
            // BringToFront puts each field above the controls the base dialog already holds.
            foreach (Control c in new Control[] { lblUser, _username, lblPass, _password, _keepSignedIn })
            {
                Controls.Add(c);
                c.BringToFront();
            }
        }

        public void SetContent(Common.LoginDetails details)
        {
            _username.Text = details.Username ?? "";
            _keepSignedIn.Checked = details.KeepSignedIn;
            // A stored password is shown only when "Keep me signed in" was set, and a null
            // password becomes empty.
            _password.Text = details.KeepSignedIn ? details.Password ?? "" : "";
            // Once a user name is known, the focus goes straight to the password.
            ActiveControl = _username.Text.Length == 0 ? _username : _password;
        }

        public Common.LoginDetails GetContent()
        {
            // The user name is trimmed, but the password is handed back exactly as typed.
            return new Common.LoginDetails
            {
                Username = _username.Text.Trim(),
                Password = _password.Text,
                KeepSignedIn = _keepSignedIn.Checked
            };
        }
    }
}

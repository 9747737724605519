using System.Linq;
using System.Windows.Forms;
using ElreTec.Model;
using ElreTec.View;
using Xunit;

namespace Tests
{
    public class PageDialogTests
    {
        [Fact]
        public void LoginDialogRefillsThePasswordOnlyWhenKeptAndHandsBackWhatWasTyped()
        {
            var dlg = new LoginDialog();
            var boxes = dlg.Controls.OfType<TextBox>().OrderBy(b => b.UseSystemPasswordChar).ToList();
            var keep = dlg.Controls.OfType<CheckBox>().Single();

            dlg.SetContent(new Common.LoginDetails { Username = "ann", Password = "secret", KeepSignedIn = false });
            Assert.Equal("ann", boxes[0].Text);
            Assert.Equal("", boxes[1].Text);

            dlg.SetContent(new Common.LoginDetails { Username = "ann", Password = "secret", KeepSignedIn = true });
            Assert.Equal("secret", boxes[1].Text);

            boxes[0].Text = " bob ";
            boxes[1].Text = "pw 2";
            keep.Checked = false;
            var typed = dlg.GetContent();
            Assert.Equal("bob", typed.Username);
            Assert.Equal("pw 2", typed.Password);
            Assert.False(typed.KeepSignedIn);
        }
    }
}

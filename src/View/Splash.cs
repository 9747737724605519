using System.Drawing;
using System.Windows.Forms;

namespace ElreTec.View
{
    /// <summary>
    /// Start-up picture (Resources.Splash) in a borderless window that closes itself after a few
    /// seconds.
    /// </summary>
    public class Splash : Form
    {
        private readonly Timer _timer = new Timer { Interval = 3000 };

        public Splash()
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.Manual;
            ShowInTaskbar = false;
            BackgroundImage = Properties.Resources.Splash;
            BackgroundImageLayout = ImageLayout.Stretch;
            ClientSize = new Size(600, 350);
            _timer.Tick += (s, e) => Close();
        }

        protected override void OnShown(System.EventArgs e)
        {
            base.OnShown(e);
            _timer.Start();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            _timer.Dispose();
            base.OnFormClosed(e);
        }
    }
}

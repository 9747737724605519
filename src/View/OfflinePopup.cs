using System.Drawing;
using System.Windows.Forms;

namespace ElreTec.View
{
    /// <summary>
    /// Notice that no meter or receiver is connected; the main window closes it when one connects.
    /// </summary>
    public class OfflinePopup : Form
    {
        public OfflinePopup()
        {
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            BackColor = Color.White;
            Text = "Offline";
            ClientSize = new Size(320, 90);
            Controls.Add(new Label
            {
                Text = "No device is connected.\r\nConnect a meter or a wireless receiver.",
                Font = new Font("Arial", 11F),
                Dock = DockStyle.Fill,
                TextAlign = ContentAlignment.MiddleCenter
            });
        }
    }
}

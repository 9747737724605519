/*
 * A borderless white 220 by 70 window centred on the screen, holding the loader picture and a
 * "Please wait..." label.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ElreTec.View
{
    /// <summary>
    /// Small "busy" window with the loader picture, shown while the program works.
    /// </summary>
    public class BusyPopup : Form
    {
        public BusyPopup()
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            // Kept above other windows and out of the taskbar, so it stays visible as a pop-up.
            TopMost = true;
            BackColor = Color.White;
            ClientSize = new Size(220, 70);
            // Zoom fits the loader image into the 32-pixel square at its own aspect ratio; the
            // label starts at x 60, right of it.
            var loader = new PictureBox { Image = Properties.Resources.loader, SizeMode = PictureBoxSizeMode.Zoom, Bounds = new Rectangle(15, 19, 32, 32) };
            var text = new Label { Text = "Please wait...", Font = new Font("Arial", 12F), Bounds = new Rectangle(60, 19, 150, 32), TextAlign = ContentAlignment.MiddleLeft };
            Controls.Add(loader);
            Controls.Add(text);
        }
    }
}

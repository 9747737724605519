/*
 * Shows a static, scrollable help page for the office meter's quick setup: a heading, a picture
 * and a text of steps. A top-down FlowLayoutPanel stacks the three controls in that order and
 * scrolls when they are taller than the page. The page has no handlers and reads no meter state.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ElreTec.View
{
    /// <summary>
    /// The guide to the office meter's quick setup (the "?" of its menu): what the office
    /// presets set and how the lights read.
    /// </summary>
    public class FenlarioQuickSetupGuide : UserControl
    {
        public FenlarioQuickSetupGuide()
        {
            BackColor = Color.White;
            Font = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            Size = new Size(1085, 580);
            // With WrapContents false, everything stays in one column; AutoScroll adds a scroll
            // bar when that column is taller than the 580-pixel page.
            FlowLayoutPanel page = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, WrapContents = false, AutoScroll = true };
            page.Controls.Add(new Label
            {
                Text = "Quick guide",
                AutoSize = true,
                Font = new Font("Verdana", 15.75F, FontStyle.Bold, GraphicsUnit.Point, 0),
                ForeColor = Color.FromArgb(51, 51, 51),
                Margin = new Padding(25, 15, 3, 10)
            });
            // Zoom scales the picture to fit 700 by 210 pixels while keeping its proportions.
            page.Controls.Add(new PictureBox { Image = Properties.Resources._700x210_quick_guide_visning, Size = new Size(700, 210), SizeMode = PictureBoxSizeMode.Zoom, Margin = new Padding(30, 3, 3, 10) });
            // A MaximumSize of width 950 and height 0 makes this AutoSize label wrap at 950 pixels
            // and grow downward as far as its text needs.
            page.Controls.Add(new Label
            {
                AutoSize = true,
                MaximumSize = new Size(950, 0),
                Margin = new Padding(30, 3, 3, 3),
                Text =
                    "1. Connect the meter to the PC with the USB cable.\r\n" +
                    "2. Choose the office that suits the room: Noisy Office (yellow from 60 dB, red from 70 dB), Normal Office " +
                    "(55 dB and 65 dB) or Quiet Office (50 dB and 60 dB).\r\n" +
                    "3. Press Configure. The button reads Activated when the meter has taken the setting.\r\n\r\n" +
                    "The ears follow the sound level of the last second (LAeq 1 s) and the line the average of the last " +
                    "15 minutes: green below the yellow level, yellow up to the red level, red above it.\r\n" +
                    "Export setup to USB saves the setting as config.bin on a USB stick, for other meters to copy."
            });
            Controls.Add(page);
        }
    }
}

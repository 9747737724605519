using System.Reflection;
using System.Windows.Forms;
using ElreTec.Controller.WirelessProtocol;
using ElreTec.Model;

namespace ElreTec.View
{
    /// <summary>
    /// The about box: the program's version and, when one is connected, the 868 MHz receiver.
    /// </summary>
    public class About : SEdialog
    {
        public About()
        {
            Title = "About";
            ShowCancel = false;
            ((Control)AcceptButton).Click += (s, e) => Close();
        }

        public WirelessSocket WirelessSocket { get; set; }

        public void ShowCentered()
        {
            var receiver = WirelessDevices.Receiver;
            Message = "Version " + Assembly.GetExecutingAssembly().GetName().Version + "\n\n" +
                (WirelessSocket != null && WirelessSocket.AmberProtocol.IsOpen && receiver != null
                    ? "Wireless receiver: " + receiver.AmberType + ", serial number " + receiver.SerialNumber
                    : "No wireless receiver connected");
            if (!this.Visible)
            {
                Form f = Program.MainForm;

                this.Left = f.Left + (f.Width - this.Width) / 2;
                this.Top = f.Top + (f.Height - this.Height) / 2;
                // Owned by the main window, so it stays above it; raised once shown (its window,
                // made at the start, is mapped where it was stacked).
                this.Show(f);
                this.BringToFront();
            }
        }
    }
}

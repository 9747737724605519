/*
 * Lets the user set the connected receiver's radio channel, net and address, and start a search
 * for new wireless devices. Each time the page is shown inside a parent, the three fields are
 * reloaded from WirelessDevices.CurrentReceiver. Configure first stores the values with the
 * receiver's known device, then sends them to the stick through WirelessSocket and restarts
 * measurements. Search stops measurements and then listens for new devices. Both commands go
 * through Run, which keeps the buttons disabled while the command is awaited and reports a failure
 * as a progress error.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ElreTec.Controller.WirelessProtocol;
using ElreTec.DebugTools;
using ElreTec.Model;

namespace ElreTec.View
{
    /// <summary>
    /// The 868 MHz page: the connected receiver's radio channel, net and address (stored with
    /// the receiver's known device and set on the stick), and the search for new wireless devices,
    /// which moves the receiver to the advertise channel where new meters announce themselves.
    /// </summary>
    public class DefineWireless : UserControl
    {
        private readonly Label _receiver = new Label();
        /// <summary>
        /// The three boxes keep the default Minimum of 0, so each accepts 0 to 255, the range of
        /// the byte each value is cast to when it is sent to the stick.
        /// </summary>
        private readonly NumericUpDown _channel = new NumericUpDown { Name = "numChannel", Maximum = 255 };
        private readonly NumericUpDown _net = new NumericUpDown { Name = "numNet", Maximum = 255 };
        private readonly NumericUpDown _address = new NumericUpDown { Name = "numAddress", Maximum = 255 };
        private readonly ConfigButton _configure = new ConfigButton { Name = "btnConfigure", Title = "Configure", Location = new Point(848, 450) };
        private readonly ConfigButton _search = new ConfigButton { Name = "btnSearch", Title = "Search for devices", Location = new Point(30, 450) };

        public DefineWireless()
        {
            Size = new Size(1069, 512);
            Font = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            var title = new Label { Text = "Wireless network", AutoSize = true, Location = new Point(30, 40), Font = new Font("Verdana", 15.75F, FontStyle.Bold, GraphicsUnit.Point, 0) };
            var line = new Panel { BackColor = Color.FromArgb(58, 69, 76), Bounds = new Rectangle(30, 75, 1010, 1) };
            _receiver.Bounds = new Rectangle(30, 95, 1010, 26);
            Controls.AddRange(new Control[] { title, line, _receiver, _configure, _search });
            // Rows are 40 pixels apart, with Channel at 140, Net at 180 and Address at 220; each
            // label sits 3 pixels lower so it lines up with the text in its box.
            int top = 140;
            foreach (var row in new[] { Tuple.Create("Channel", _channel), Tuple.Create("Net", _net), Tuple.Create("Address", _address) })
            {
                Controls.Add(new Label { Text = row.Item1, Bounds = new Rectangle(30, top + 3, 150, 24) });
                row.Item2.Bounds = new Rectangle(180, top, 100, 26);
                Controls.Add(row.Item2);
                top += 40;
            }
            Controls.Add(new Label
            {
                Text = "Note: the wireless devices must use the same channel and net as the receiver. " +
                       "While searching, new devices that announce themselves can be added.",
                Bounds = new Rectangle(30, 380, 1010, 50)
            });
            foreach (ConfigButton b in new[] { _configure, _search })
                b.ButtonImage = Properties.Resources._192x40_configuration_pasiv;
            _configure.Click += async (s, e) =>
            {
                // Without a connected receiver there is no known device to store the values in, so
                // the click does nothing.
                KnownDevice receiver = WirelessDevices.CurrentReceiver;
                if (receiver == null)
                    return;
                receiver.WirelessChannel = (int)_channel.Value;
                receiver.WirelessNet = (int)_net.Value;
                receiver.WirelessId = (int)_address.Value;
                // The values are stored before the stick is set, so they stay stored even when the
                // stick command throws and Run reports the error.
                Common.UpdateKnownDevice(receiver);
                await Run("Setting up the wireless net...", async () =>
                {
                    // Measurements restart only if the setup finishes without throwing.
                    await WirelessSocket.SetupOwnNet((byte)receiver.WirelessChannel, (byte)receiver.WirelessNet, (byte)receiver.WirelessId);
                    WirelessSocket.StartGettingMeasurements();
                });
            };
            _search.Click += async (s, e) => await Run("Searching for new wireless devices...", async () =>
            {
                // Measurements stop before listening starts, and nothing here restarts them; only
                // Configure calls StartGettingMeasurements.
                WirelessSocket.StopGettingMeasurements();
                await WirelessSocket.ListenForNewDevices();
            });
            // Form1.ShowControl puts the page, already visible, into a new panel: its first
            // opening raises ParentChanged only.
            EventHandler refresh = (s, e) =>
            {
                // A page that is hidden or not yet in a panel is skipped, so the receiver is read
                // only when the page is actually on screen.
                if (Visible && Parent != null)
                    RefreshSettings();
            };
            VisibleChanged += refresh;
            ParentChanged += refresh;
        }

        public WirelessSocket WirelessSocket { get; set; }

        private void RefreshSettings()
        {
            KnownDevice receiver = WirelessDevices.CurrentReceiver;
            // Both buttons stay disabled unless a receiver is connected and a WirelessSocket has
            // been given, because both commands need them.
            _configure.Enabled = _search.Enabled = receiver != null && WirelessSocket != null;
            _receiver.Text = receiver == null ? "No receiver connected" : "Receiver: " + receiver.Name + " (" + receiver.UniqueId + ")";
            if (receiver == null)
                return;
            // Masking to the low byte keeps Value within 0–255, since NumericUpDown throws
            // ArgumentOutOfRangeException outside its range; for example, a stored 300 shows as 44
            // and -1 shows as 255.
            _channel.Value = receiver.WirelessChannel & 0xFF;
            _net.Value = receiver.WirelessNet & 0xFF;
            _address.Value = receiver.WirelessId & 0xFF;
        }

        /// <summary>
        /// Runs a receiver command with the buttons disabled; a failure is reported, not thrown.
        /// </summary>
        private async System.Threading.Tasks.Task Run(string action, Func<System.Threading.Tasks.Task> command)
        {
            // The buttons are off while the command runs, so a second click cannot start another
            // command on top of it.
            _configure.Enabled = _search.Enabled = false;
            ProgressIndicator.DescribeAction(action);
            try
            {
                await command();
                ProgressIndicator.HandleProgress(100);
            }
            catch (Exception ex)
            {
                DebugLog.Log(ex.Message);
                ProgressIndicator.HandleError(ex.Message);
            }
            // This line runs after a success and after a caught failure alike, so the buttons come
            // back on in both cases.
            _configure.Enabled = _search.Enabled = true;
        }
    }
}

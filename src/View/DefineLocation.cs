/*
 * Binds two text boxes to the name and location of the selected radio devices through the
 * SettingsPage helpers ReadSettings and WriteSettings. Replies arrive through WirelessDevices
 * events, possibly on another thread, and are shown only when they come from the first selected
 * device. Write sends the values over the radio, and a second callback sets them on each device
 * object.
 */
using System;
using System.Windows.Forms;
using ElreTec.Model;

namespace ElreTec.View
{
    /// <summary>
    /// Name and location (measuring point) of the selected radio devices: read from the first one
    /// (RequestName, RequestLocation) and written to each over the radio (SetName, SetLocation),
    /// then kept in the device. With several devices selected only the location is set, as each
    /// device keeps its own name.
    /// </summary>
    public class DefineLocation : SettingsPage
    {
        /// <summary>
        /// Each box accepts at most 32 characters.
        /// </summary>
        private readonly TextBox _name = new TextBox { MaxLength = 32, Width = 350 };
        private readonly TextBox _location = new TextBox { MaxLength = 32, Width = 350 };

        public DefineLocation() : base("Name and location", true)
        {
            AddRow("Name:", _name);
            AddRow("Location:", _location);
            Note.Text = "The name and location of a meter on the USB cable are set in Device Info.";
            Configure.Click += (s, e) => Write();
            // These handlers hear replies from any device. Show keeps only those from the first
            // selected device.
            WirelessDevices.OnUnitNameReceived += (id, name) => Show(id, name, _name);
            WirelessDevices.OnUnitLocationReceived += (id, location) => Show(id, location, _location);
        }

        protected override bool CanConfigure
        {
            get { return WirelessAvailable; }
        }

        public void RefreshSettings()
        {
            // The request callback only asks each device. The replies come back through the two
            // events wired in the constructor.
            ReadSettings(null, (d, longId) =>
            {
                WirelessSocket.RequestName((byte)d.WirelessChannel, (byte)d.WirelessNet, (byte)d.WirelessId, longId);
                WirelessSocket.RequestLocation((byte)d.WirelessChannel, (byte)d.WirelessNet, (byte)d.WirelessId, longId);
            }, ShowStored);
        }

        protected override void ShowDevice(KnownDevice first)
        {
            ShowStored(first);
        }

        private void ShowStored(KnownDevice d)
        {
            if (InvokeRequired)
            {
                Invoke(new Action<KnownDevice>(ShowStored), d);
                return;
            }
            _name.Text = d.Name;
            _location.Text = d.MeasPointName;
            // The name box is editable only with exactly one device selected, matching Write,
            // which sends a name only then.
            _name.Enabled = SelectedDevices.Count == 1;
        }

        private void Show(int id, string text, TextBox box)
        {
            if (InvokeRequired)
            {
                Invoke(new Action<int, string, TextBox>(Show), id, text, box);
                return;
            }
            // Replies from other devices are ignored, so both boxes show the first device's
            // values.
            if (FromFirstDevice(id))
            {
                box.Text = text;
            }
        }

        private void Write()
        {
            // null means each device keeps its own name: no SetName is sent and d.Name stays
            // unchanged.
            string name = SelectedDevices.Count == 1 ? _name.Text : null;
            string location = _location.Text;
            WriteSettings("Error setting name and location", null, d =>
            {
                if (name != null)
                {
                    WirelessSocket.SetName((byte)d.WirelessChannel, (byte)d.WirelessNet, (byte)d.WirelessId, name);
                }
                WirelessSocket.SetLocation((byte)d.WirelessChannel, (byte)d.WirelessNet, (byte)d.WirelessId, location);
            }, d =>
            {
                d.Name = name ?? d.Name;
                d.MeasPointName = location;
            });
        }
    }
}

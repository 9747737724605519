using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ElreTec.Model;

namespace ElreTec.View
{
    /// <summary>
    /// The devices waiting to be set up in the configuration popup, one line each (name, else
    /// unique id, and the variant). Adding a device that is listed already (same UniqueId) updates
    /// its line. A click on a line, the first device added while none is selected, and an update
    /// of the selected one, select that device and raise OnDeviceClicked with it.
    /// </summary>
    public class DeviceList : UserControl
    {
        public delegate void DeviceClicked(KnownDevice device);
        public event DeviceClicked OnDeviceClicked;

        private readonly FlowLayoutPanel _lines = new FlowLayoutPanel();
        private readonly Dictionary<string, KnownDevice> _devices = new Dictionary<string, KnownDevice>();
        private string _selected;

        public DeviceList()
        {
            _lines.Dock = DockStyle.Fill;
            _lines.FlowDirection = FlowDirection.TopDown;
            _lines.WrapContents = false;
            _lines.AutoScroll = true;
            _lines.BackColor = Color.Transparent;
            _lines.Padding = new Padding(8);
            Controls.Add(_lines);
        }

        public void AddDevice(KnownDevice dev)
        {
            Label line = Line(dev.UniqueId);
            if (line == null)
            {
                line = new Label { Name = dev.UniqueId, AutoSize = false, Size = new Size(Width - 24, 44), Cursor = Cursors.Hand };
                line.Font = new Font("Arial", 10F, FontStyle.Regular, GraphicsUnit.Point, 0);
                line.Click += (s, e) => Select(((Control)s).Name);
                _lines.Controls.Add(line);
            }
            _devices[dev.UniqueId] = dev;
            line.Text = (string.IsNullOrEmpty(dev.Name) ? dev.UniqueId : dev.Name) + "\r\n" + dev.Variant;
            if (_selected == null || _selected == dev.UniqueId)
            {
                Select(dev.UniqueId);
            }
        }

        public void RemoveDevice(string uniqueId)
        {
            Label line = Line(uniqueId);
            if (line != null)
            {
                _lines.Controls.Remove(line);
                line.Dispose();
            }
            _devices.Remove(uniqueId ?? "");
            if (_selected == uniqueId)
            {
                _selected = null;
            }
        }

        private Label Line(string uniqueId)
        {
            return _lines.Controls.OfType<Label>().FirstOrDefault(x => x.Name == uniqueId);
        }

        private void Select(string uniqueId)
        {
            _selected = uniqueId;
            foreach (Label line in _lines.Controls.OfType<Label>())
            {
                line.BackColor = line.Name == uniqueId ? Color.FromArgb(224, 224, 224) : Color.Transparent;
            }
            OnDeviceClicked?.Invoke(_devices[uniqueId]);
        }
    }
}

using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ElreTec.Model;

namespace ElreTec.View
{
    /// <summary>
    /// Picks devices from a list, every one ticked to begin with: the known devices to export
    /// (SetExportDialog, LoadAllDevices) or those of a .se3 device list to import (LoadDeviceList).
    /// GetSelectedDevices hands back the ticked ones.
    /// </summary>
    public class ImportDevicesDialog : SEdialog
    {
        private readonly CheckedListBox _list = new CheckedListBox { CheckOnClick = true };
        private List<KnownDevice> _devices = new List<KnownDevice>();

        public ImportDevicesDialog()
        {
            Title = "Import devices";
            Message = "Select the devices to import.";
            ClientSize = new Size(440, 400);
            _list.SetBounds(20, 90, 400, 250);
            _list.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            Controls.Add(_list);
            _list.BringToFront();
        }

        public void SetExportDialog()
        {
            Title = "Export devices";
            Message = "Select the devices to export.";
        }

        public void LoadAllDevices()
        {
            Fill(Common.KnownDevices);
        }

        public void LoadDeviceList(string fileName)
        {
            Fill(Common.LoadKnownDevices(fileName));
        }

        private void Fill(List<KnownDevice> devices)
        {
            _devices = devices;
            _list.Items.Clear();
            foreach (KnownDevice d in devices)
                _list.Items.Add(d.Name + " (" + d.UniqueId + ")", true);
        }

        public List<KnownDevice> GetSelectedDevices()
        {
            return _list.CheckedIndices.Cast<int>().Select(i => _devices[i]).ToList();
        }
    }
}

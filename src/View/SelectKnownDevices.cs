/*
 * Shows a popup of checkboxes for entries in Common.KnownDevices whose WirelessDeviceType is not
 * None, and reports every tick change through OnDeviceSelected. AddNewDevices runs in the
 * constructor and on every timer tick, adding a ticked box for each new device and dropping boxes
 * whose device has left Common.KnownDevices, reporting them as unselected. The
 * Common.OnKnownDeviceAdded and OnKnownDeviceRemoved handlers move to the UI thread, refresh or
 * drop a single box, and are unsubscribed on Disposed. SelectDevices, SelectAll and the two
 * buttons set ticks in bulk, each change raising OnDeviceSelected.
 */
using ElreTec.DebugTools;
using ElreTec.Model;
using static ElreTec.Model.WirelessDevices;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ElreTec.View
{
    public partial class SelectKnownDevices : Interfaces.PopupMenu
    {
        /// <summary>
        /// Box count at the last panel refill; AddNewDevices refills the panel when it differs.
        /// </summary>
        private int lastCount;
        List<CheckBox> _devices = new List<CheckBox>();

        public delegate void DeviceSelected(bool selected, KnownDevice device);

        public event DeviceSelected OnDeviceSelected;

        public SelectKnownDevices()
        {
            InitializeComponent();
            SetupDropdown();

            // Runs inside the constructor, so OnDeviceSelected has no subscribers yet and the
            // initial ticks are not reported; devices added later by the timer are.
            AddNewDevices();
            Common.OnKnownDeviceAdded += Common_OnKnownDeviceAdded;
            Common.OnKnownDeviceRemoved += Common_OnKnownDeviceRemoved;
            this.Disposed += (s, e) =>
            {
                Common.OnKnownDeviceAdded -= Common_OnKnownDeviceAdded;
                Common.OnKnownDeviceRemoved -= Common_OnKnownDeviceRemoved;
            };
        }

        private delegate void dSelectDevices(List<KnownDevice> devices);
        public void SelectDevices(List<KnownDevice> devices)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new dSelectDevices(SelectDevices), devices);
                return;
            }

            foreach (var c in _devices)
            {
                // Matched by UniqueId; boxes for devices not in the list are unticked, so an empty
                // list unticks all of them.
                if (devices.Exists(x => x.UniqueId == ((KnownDevice)c.Tag).UniqueId))
                {
                    c.Checked = true;
                }
                else
                {
                    c.Checked = false;
                }
            }
        }

        private void Common_OnKnownDeviceRemoved(KnownDevice newDev)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Common.KnownDeviceEvent(Common_OnKnownDeviceRemoved), newDev);
                return;
            }

            // The box leaves _devices but stays in the panel until AddNewDevices rebuilds the
            // panel.
            if (_devices.Exists(x => ((KnownDevice)x.Tag).UniqueId == newDev.UniqueId))
            {
                var device = _devices.Find(x => ((KnownDevice)x.Tag).UniqueId == newDev.UniqueId);
                // Listeners get a false report for this device even when its box was already
                // unticked.
                device.Checked = false;
                OnDeviceSelected?.Invoke(device.Checked, (KnownDevice)device.Tag);
                _devices.Remove(device);
            }
        }

        public void SelectAll()
        {
            // Unticking everything first makes each box go from false to true, so OnDeviceSelected
            // reports true for every device, including ones already ticked.
            foreach(var device in _devices)
            {
                device.Checked = false;
            }
            foreach (var device in _devices)
            {
                device.Checked = true;
            }
        }

        private void Common_OnKnownDeviceAdded(KnownDevice newDev)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Common.KnownDeviceEvent(Common_OnKnownDeviceAdded), newDev);
                return;
            }

            if (_devices.Exists(x => ((KnownDevice)x.Tag).UniqueId == newDev.UniqueId))
            {
                var device = _devices.Find(x => ((KnownDevice)x.Tag).UniqueId == newDev.UniqueId);
                // Only the Tag is swapped, so later reports carry the new object while the label
                // keeps its old text; an unknown device is left for AddNewDevices.
                device.Tag = newDev;
            }

        }

        private void AddNewDevices()
        {
            try
            {
                foreach (var dev in Common.KnownDevices)
                {
                    // Devices with WirelessType.None are never listed.
                    if (!_devices.Exists(x => ((KnownDevice)(x.Tag)).UniqueId == dev.UniqueId) && dev.WirelessDeviceType != WirelessType.None)
                    {
                        _devices.Add(CreateDev(dev));
                    }
                }

                //Remove devices deleted
                foreach (var dev in _devices)
                {
                    if (!Common.KnownDevices.Exists(y => y.UniqueId == ((KnownDevice)dev.Tag).UniqueId))
                    {
                        OnDeviceSelected?.Invoke(false, (KnownDevice)dev.Tag);
                    }
                }
                // Removal is done after the loop because removing inside the foreach would throw.
                _devices.RemoveAll(x => !Common.KnownDevices.Exists(y => y.UniqueId == ((KnownDevice)x.Tag).UniqueId));

                // The check on panel contents also catches a swap, such as one device removed and
                // one added, which leaves the count unchanged.
                if (!this.Focused && (lastCount != _devices.Count || _devices.Exists(x => !flowLayoutPanel1.Controls.Contains(x))))
                {
                    flowLayoutPanel1.Controls.Clear();
                    flowLayoutPanel1.Controls.AddRange(_devices.ToArray());
                    lastCount = _devices.Count;
                }
            }
            catch (Exception ex)
            {
                DebugLog.Log(ex.Message);
            }
        }

        private CheckBox CreateDev(KnownDevice dev)
        {
            CheckBox _chk = new CheckBox();

            try
            {
                var text = $"{dev.MeasPointName} (id:{dev.UniqueId})";

                _chk.Text = text;
                _chk.Tag = dev;
                _chk.AutoSize = false;
                _chk.Margin = new Padding(0, 5, 0, 5);
                _chk.Width = (flowLayoutPanel1.Width / 2) - 10;
                _chk.Font = new System.Drawing.Font("Verdana", 8F);
                _chk.CheckedChanged += chk_CheckedChanged;
                // The handler is already attached, so ticking here raises OnDeviceSelected through
                // chk_CheckedChanged, and the call below reports it again.
                _chk.Checked = true;

                OnDeviceSelected?.Invoke(_chk.Checked, (KnownDevice)_chk.Tag);
            }
            catch (Exception ex)
            {
                DebugLog.Log("exception adding device: " + ex.Message);
            }
            return _chk;
        }

        private void chk_CheckedChanged(object sender, EventArgs e)
        {
            var chk = sender as CheckBox;

            OnDeviceSelected?.Invoke(chk.Checked, (KnownDevice)chk.Tag);
        }


        private void chkSelectAll_CheckedChanged(object sender, EventArgs e)
        {
            return;
        }

        private void chkSelectNone_CheckedChanged(object sender, EventArgs e)
        {
            return;
        }

        private void ChangeAllCheckboxes(bool check)
        {
            foreach (Control c in flowLayoutPanel1.Controls)
            {
                // Boxes still in the panel but already dropped from _devices are left unchanged.
                if (c is CheckBox && _devices.Contains((CheckBox)c))
                {
                    ((CheckBox)c).Checked = check;
                }
            }
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // Fires every 2000 ms while the timer is enabled.
            AddNewDevices();
        }

        private void btnSelectAll_Click(object sender, EventArgs e)
        {
            ChangeAllCheckboxes(true);
        }

        private void btnSelectNone_Click(object sender, EventArgs e)
        {
            ChangeAllCheckboxes(false);
        }
    }
}

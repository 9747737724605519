/*
 * Shows a popup list of checkboxes, one per device in Library.LibraryDevices, sorted by label, and
 * tracks which devices the user has ticked. The constructor builds the list once through
 * AddNewDevices and subscribes to Library.OnLibraryDevicesChanged, which triggers a forced
 * UpdateDeviceList; that subscription is removed when the form is disposed. UpdateDeviceList moves
 * to the UI thread, reloads the library and rebuilds the boxes, restoring ticks for devices whose
 * UniqueId is in _selectedDevices. Each tick change raises OnDeviceSelected and updates
 * _selectedDevices, and btnLoad_Click hands the whole selection to OnDevicesSelected.
 */
using ElreTec.DebugTools;
using ElreTec.Model;
using static ElreTec.Model.Library;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace ElreTec.View
{
    public partial class SelectDevices : Interfaces.PopupMenu
    {
        /// <summary>
        /// Checkboxes shown in the panel, each carrying its KnownLibraryDevice in Tag; re-sorted by
        /// text whenever the panel is refilled.
        /// </summary>
        List<CheckBox> _devices = new List<CheckBox>();

        /// <summary>
        /// Devices currently ticked; kept across rebuilds so UpdateDeviceList can restore the
        /// ticks.
        /// </summary>
        List<KnownLibraryDevice> _selectedDevices = new List<KnownLibraryDevice>();
        /// <summary>
        /// Device list seen at the last build; a non-forced UpdateDeviceList compares its Count to
        /// decide whether to rebuild.
        /// </summary>
        List<KnownLibraryDevice> _currentAvailable = new List<KnownLibraryDevice>();
        /// <summary>
        /// Folders under Common.DataDir scanned by IsDevicesDeleted; every subfolder inside them
        /// counts as one device on disk.
        /// </summary>
        string[] _subdirs = { "USB", "Internal", "PC", "Wireless" };
        private delegate void OnUpdate(bool force);
        /// <summary>
        /// Serialises UpdateDeviceList so two reloads cannot clear and refill _devices at the same
        /// time.
        /// </summary>
        object _deviceLock = new object();

        public delegate void DeviceSelected(bool selected, KnownLibraryDevice dev);
        public delegate void DevicesSelected(List<KnownLibraryDevice> devices);

        public event DeviceSelected OnDeviceSelected;

        public event DevicesSelected OnDevicesSelected;

        public SelectDevices()
        {
            InitializeComponent();
            SetupDropdown();

            Library.OnLibraryDevicesChanged += Library_OnLibraryDevicesChanged;
            // Unsubscribing on Disposed stops the static library event from holding and calling a
            // disposed form.
            this.Disposed += (s, e) => Library.OnLibraryDevicesChanged -= Library_OnLibraryDevicesChanged;

            AddNewDevices();
        }

        private void Library_OnLibraryDevicesChanged()
        {
            // Forced, so boxes are rebuilt even when the device count has not changed.
            UpdateDeviceList(true);
        }
        private void AddNewDevices()
        {
            try
            {
                // Fewer device folders on disk than boxes in the list means boxes are dropped
                // before the devices are added again.
                if (IsDevicesDeleted())
                {
                    _devices.Clear();
                }
                var devs = Model.Library.LibraryDevices;

                foreach (var dev in devs)
                {
                    _devices.Add(CreateDev(dev, false));
                }

                // The panel is refilled only when it is not focused and its control count differs
                // from _devices; for example 3 controls against 4 boxes triggers a sorted refill.
                if (!this.Focused && flowLayoutPanel1.Controls.Count != _devices.Count)
                {
                    _devices = _devices.OrderBy(x => x.Text).ToList();
                    flowLayoutPanel1.Controls.Clear();
                    flowLayoutPanel1.Controls.AddRange(_devices.ToArray());
                }
                _currentAvailable = devs;
            }
            catch { }
        }

        public void UpdateDeviceList(bool force)
        {
            if (this.InvokeRequired)
            {
                // Invoke blocks until the UI thread has run the call, then this call returns
                // without repeating the work.
                this.Invoke(new OnUpdate(UpdateDeviceList), force);
                return;
            }
            lock (_deviceLock)
            {
                // Reloaded first so the count comparison below sees current library data.
                Library.LoadLibraryDevices();

                var devs = Library.LibraryDevices;

                // Example: 5 devices last time, 4 now and force false gives a rebuild; an equal
                // count with force false keeps the panel as it is.
                if (force || devs.Count != _currentAvailable.Count)
                {
                    _devices.Clear();
                    foreach (var dev in devs)
                    {
                        // Ticks are matched by UniqueId, so a tick survives even when the reloaded
                        // list holds a different object for the same device.
                        _devices.Add(CreateDev(dev, _selectedDevices.Exists(x => x.UniqueId == dev.UniqueId)));
                    }

                    _devices = _devices.OrderBy(x => x.Text).ToList();
                    flowLayoutPanel1.Controls.Clear();
                    flowLayoutPanel1.Controls.AddRange(_devices.ToArray());
                }
                _currentAvailable = devs;
            }
        }

        private bool IsDevicesDeleted()
        {
            List<string> devsInFolders = new List<string>();
            //Get software known devices
            foreach (var subdir in _subdirs)
            {
                // DataDir is joined by plain concatenation, so it must end with a path separator
                // for the subfolder to land inside it.
                var dir = Common.DataDir + subdir;
                if (Directory.Exists(dir))
                {
                    var devs = Directory.GetDirectories(dir);
                    devsInFolders.AddRange(devs.ToList());
                }
            }

            // Only a drop in count is detected; an equal or larger folder count returns false.
            if (devsInFolders.Count < _devices.Count)
                return true;

            return false;
        }

        private CheckBox CreateDev(KnownLibraryDevice dev, bool selected)
        {
            CheckBox _chk = new CheckBox();

            try
            {
                var text = "";

                // MeasPointName is the label when set, otherwise Name, each followed by the id.
                if (dev.MeasPointName != "")
                {
                    text = dev.MeasPointName + $" (id: {dev.UniqueId})";
                }
                else
                {
                    text = dev.Name + $" (id: {dev.UniqueId})";
                }


                _chk.Checked = selected;
                _chk.Text = text;
                _chk.Tag = dev;
                _chk.AutoSize = false;
                _chk.Margin = new Padding(0, 5, 0, 5);
                // Half the panel width minus 10 fits two boxes per row.
                _chk.Width = (flowLayoutPanel1.Width / 2) - 10;
                // The handler is attached after Checked is set, so the initial tick neither raises
                // OnDeviceSelected nor touches _selectedDevices.
                _chk.CheckedChanged += chk_CheckedChanged;
            }
            catch (Exception ex)
            {
                // The partly set up box is still returned and added to the list.
                DebugLog.Log("exception adding device: " + ex.Message);
            }
            return _chk;
        }

        private void chk_CheckedChanged(object sender, EventArgs e)
        {
            var chk = sender as CheckBox;
            // Acts only when the sender is still one of the panel's controls.
            foreach (Control c in flowLayoutPanel1.Controls)
            {
                if (c is CheckBox)
                {
                    var cb = c as CheckBox;
                    if (cb == chk)
                    {
                        if (OnDeviceSelected != null)
                        {
                            // Listeners hear about the change before _selectedDevices is updated.
                            OnDeviceSelected.Invoke(chk.Checked, (KnownLibraryDevice)chk.Tag);
                        }
                        if (chk.Checked)
                        {
                            _selectedDevices.Add((KnownLibraryDevice)chk.Tag);
                        }
                        else
                        {
                            _selectedDevices.Remove((KnownLibraryDevice)chk.Tag);
                        }
                    }
                }
            }
        }



        private void chkSelectAll_CheckedChanged(object sender, EventArgs e)
        {
            return;
        }

        private void chkSelectNone_CheckedChanged(object sender, EventArgs e)
        {
            return;
        }

        /// <summary>
        /// Setting Checked fires each box's CheckedChanged, so every changed box raises
        /// OnDeviceSelected and updates _selectedDevices.
        /// </summary>
        private void ChangeAllCheckboxes(bool check)
        {
            foreach (Control c in flowLayoutPanel1.Controls)
            {
                if (c is CheckBox)
                {
                    ((CheckBox)c).Checked = check;
                }
            }
        }

        private void SelectDevices_Load(object sender, EventArgs e)
        {
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
        }

        private void btnLoad_Click(object sender, EventArgs e)
        {
            if (OnDevicesSelected != null)
            {
                // The live _selectedDevices list is passed, so later tick changes also show up in
                // what receivers hold.
                OnDevicesSelected.Invoke(_selectedDevices);
            }
        }
    }
}

/*
 * Hosts three drop-down menus (measurements, setup, devices) and two buttons, and turns their
 * clicks into OnMenuClicked events carrying a Sidemenu.MenuItems value plus optional data, or into
 * OnDeviceSelected for a device entry. The devices menu is rebuilt from Common.KnownDevices
 * whenever the static Common, Library or Gui events fire; each handler first marshals itself onto
 * the UI thread with Invoke. When one drop-down reports itself closed, the other two are closed as
 * well. A wireless receiver connection change decides whether the Define Settings button is
 * enabled.
 */
using ElreTec.DebugTools;
using ElreTec.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace ElreTec.View
{
    public partial class SidemenuMultiple : UserControl
    {

        /// <summary>
        /// Assigned through CloudProvider and used by btnCloud_Click to disconnect, so it has to be
        /// set before the cloud button is clicked.
        /// </summary>
        ElreTec.Controller.Mqtt.Se3Mqtt _mqtt;

        public delegate void DeviceSelected(KnownDevice device);

        public event Sidemenu.MenuClicked OnMenuClicked;
        public event DeviceSelected OnDeviceSelected;

        /// <summary>
        /// This control only hides the callout, on a click in the table layout.
        /// </summary>
        private Callout _help = new Callout();

        public SidemenuMultiple()
        {
            // Must run first, because the menus configured below are created here.
            InitializeComponent();

            mddMeasurement.ForeColor = Color.White;
            mddSetup.ForeColor = Color.White;
            mddDevices.ForeColor = Color.White;

            // Files
            mddMeasurement.AddMenuItem("Live measurement", Sidemenu.MenuItems.FileLive);
            mddMeasurement.AddMenuItem("Import Data From USB", Sidemenu.MenuItems.FileImport);
            mddMeasurement.AddMenuItem("Library", Sidemenu.MenuItems.FileOpenLib);
            mddMeasurement.AddMenuItem("Show measurements in folder", Sidemenu.MenuItems.ShowInFolder);
            mddMeasurement.AddMenuItem("Choose Destination folder", Sidemenu.MenuItems.SelectDestinationFolder);

            mddMeasurement.OnMenuClick += OnMeasurementItemClick;
            mddMeasurement.OnMenuDropDownChange += mddMeasurement_OnMenuDropDownChange;

            mddSetup.AddMenuItem("Device info", Sidemenu.MenuItems.DeviceInfo);
            // The item is addressed by its enum value, so it has to be added before it can be
            // disabled.
            mddSetup.MenuItemEnabled(Sidemenu.MenuItems.DeviceInfo, false);
            mddSetup.AddMenuItem("My devices", Sidemenu.MenuItems.MyDevices);
            mddSetup.AddMenuItem("Floor Plan", Sidemenu.MenuItems.FloorPlan);
            mddSetup.AddMenuItem("Wireless", Sidemenu.MenuItems.WirelessConfig);
            // Advanced
            mddSetup.AddMenuItem("Reporting", Sidemenu.MenuItems.Reporting);
            
            mddSetup.AddMenuItem("About AlnoTor 3", Sidemenu.MenuItems.FileAbout);
            mddSetup.AddMenuItem("User manual", Sidemenu.MenuItems.UserManual);
            mddSetup.AddMenuItem("Cloud", Sidemenu.MenuItems.SiteId);
            mddSetup.OnMenuClick += OnAdvancedItemClick;
            mddSetup.OnMenuDropDownChange += mddSetup_OnMenuDropDownChange;

            mddDevices.OnMenuClick += mddDevices_OnMenuClick;
            mddDevices.OnMenuDropDownChange += mddDevices_OnMenuDropDownChange;


            // These static events keep a reference to this control after subscription.
            WirelessDevices.ReceiverConnectionChange += WirelessDevices_ReceiverConnectionChange;

            Common.OnKnownDeviceAdded += new Common.KnownDeviceEvent(Common_OnKnownDeviceAdded);
            Common.OnKnownDeviceRemoved += new Common.KnownDeviceEvent(Common_OnKnownDeviceRemoved);
            Common.OnKnownDeviceUpdated += new Common.KnownDeviceEvent(Common_OnKnownDeviceUpdated);
            Library.OnLibraryDevicesChanged += Library_OnLibraryDevicesChanged;
            ElreTec.Model.Gui.OnRequestDeviceMenu += new Model.Gui.dRequestDeviceMenu(Gui_OnRequestDeviceMenu);

            // Fills the device menu once, so it is not empty until the first device event arrives.
            PopulateDeviceList();
        }

        private void Library_OnLibraryDevicesChanged()
        {
            // The event can arrive on another thread; the handler re-invokes itself on the UI
            // thread and returns, so the body runs only once.
            if (this.InvokeRequired)
            {
                this.Invoke(new Library.LibraryDevicesChanged(Library_OnLibraryDevicesChanged));
                return;
            }
            PopulateDeviceList();

            // The Cloud item is enabled only while the web service reports no login.
            mddSetup.MenuItemEnabled(Sidemenu.MenuItems.SiteId, !Common.NoiseWebService.IsLoggedIn());
        }

        public ElreTec.Controller.Mqtt.Se3Mqtt CloudProvider
        {
            get { return _mqtt; }
            set { _mqtt = value; }
        }

        private void Gui_OnRequestDeviceMenu(KnownDevice device)
        {
            if (this.InvokeRequired)
            {
                Invoke(new Model.Gui.dRequestDeviceMenu(Gui_OnRequestDeviceMenu), device);
                return;
            }

            // The device is chosen from outside this menu, so any highlighted device entry is
            // cleared first.
            mddDevices.ClearSelection();
            if (OnDeviceSelected != null)
            {
                OnDeviceSelected.Invoke(device);
            }
        }

        private void mddSetup_OnMenuDropDownChange(object item, object itemData)
        {
            // itemData carries the open state as a boxed bool; any other type makes this cast
            // throw. The measurement and devices handlers use the same pattern.
            bool bOpen = (bool)itemData;
            if (!bOpen)
            {
                mddMeasurement.CloseMenu();
                mddDevices.CloseMenu();
            }
        }

        /// <summary>
        /// Opens the measurements menu and selects index 0, which is Live measurement as added in
        /// the constructor.
        /// </summary>
        public void SelectDefault()
        {
            mddDevices.CloseMenu();
            mddSetup.CloseMenu();
            mddMeasurement.OpenMenu();
            mddMeasurement.SelectMenuItem(0);
        }

        private void Common_OnKnownDeviceUpdated(KnownDevice newDev)
        {
            if (this.InvokeRequired)
            {
                Invoke(new Common.KnownDeviceEvent(Common_OnKnownDeviceUpdated), newDev);
                return;
            }

            PopulateDeviceList();
        }

        private void Common_OnKnownDeviceRemoved(KnownDevice newDev)
        {
            if (this.InvokeRequired)
            {
                Invoke(new Common.KnownDeviceEvent(Common_OnKnownDeviceRemoved), newDev);
                return;
            }

            PopulateDeviceList();
        }

        private void Common_OnKnownDeviceAdded(KnownDevice newDev)
        {
            if (this.InvokeRequired)
            {
                Invoke(new Common.KnownDeviceEvent(Common_OnKnownDeviceAdded), newDev);
                return;
            }

            PopulateDeviceList();
        }

        private void mddDevices_OnMenuDropDownChange(object item, object itemData)
        {
            bool bOpen = (bool)itemData;
            if (!bOpen)
            {
                mddMeasurement.CloseMenu();
                mddSetup.CloseMenu();
            }
        }

        private void mddDevices_OnMenuClick(object item, object itemData)
        {
            mddDevices.ClearSelection();
            if (OnMenuClicked != null)
            {
                // Dummy is raised first, then OnDeviceSelected gets the KnownDevice that
                // PopulateDeviceList stored as the item's data.
                OnMenuClicked.Invoke(Sidemenu.MenuItems.Dummy, null);
            }

            if (OnDeviceSelected != null)
            {
                OnDeviceSelected.Invoke((KnownDevice)item);
            }
        }

        private void PopulateDeviceList()
        {

            // Reloads the known devices, then rebuilds the menu from scratch, so removed or
            // renamed devices do not linger.
            Common.LoadKnownDevices();

            mddDevices.RemoveAllMenuItems();
            foreach (var item in Common.KnownDevices)
            {
                // Receivers and devices whose wireless type is None get no entry; for example a
                // meter with type None is left out even if it is known.
                if (item.Variant != ElreTec.Model.LevelMeter.MountingVariant.WirelessReceiver && item.WirelessDeviceType != WirelessDevices.WirelessType.None)
                {

                    mddDevices.AddMenuItem(item.MeasPointName, item);
                }

            }

        }

        private void mddMeasurement_OnMenuDropDownChange(object item, object itemData)
        {
            bool bOpen = (bool)itemData;
            if (!bOpen)
            {
                mddSetup.CloseMenu();
                mddDevices.CloseMenu();
            }
        }

        private void WirelessDevices_ReceiverConnectionChange(bool isConnected, List<WirelessDevices.WirelessType> type)
        {

            try
            {

                if (this.InvokeRequired)
                {
                    // Re-enters this handler on the UI thread. An exception from either path is
                    // only logged by its message.
                    Invoke(new WirelessDevices.dWirelessConnectionChange(WirelessDevices_ReceiverConnectionChange), isConnected, type);
                }
                else
                {

                    // A disconnect leaves the button as it is. On connect, it is enabled only when
                    // the 868 MHz type is in the list.
                    if (isConnected)
                    {

                        btnDefineSettings.Enabled = type.Contains(WirelessDevices.WirelessType.f868MHz);
                    }

                }

            }
            catch (Exception ex)
            {
                DebugLog.Log(ex.Message);
            }

        }

        /// <summary>
        /// Unlike a measurement click, which only clears the other selections, a setup click also
        /// closes the measurements and devices menus.
        /// </summary>
        private void OnAdvancedItemClick(object item, object data)
        {
            mddMeasurement.ClearSelection();
            mddMeasurement.CloseMenu();
            mddDevices.ClearSelection();
            mddDevices.CloseMenu();

            var s = (Sidemenu.MenuItems)item; 

            // For the user manual, whatever data the menu supplied is replaced by a fixed document
            // address before listeners are called.
            if (s == Sidemenu.MenuItems.UserManual)
            {
                data = "https://www.alnotor.example/wp-content/uploads/2017/08/AlnoTor3_manual.pdf";
            }

            if (OnMenuClicked != null)
            {
                OnMenuClicked.Invoke((Sidemenu.MenuItems)item, data);
            }
        }

        private void OnMeasurementItemClick(object item, object data)
        {
            mddSetup.ClearSelection();
            mddDevices.ClearSelection();

            if (OnMenuClicked != null)
            {
                OnMenuClicked.Invoke((Sidemenu.MenuItems)item, data);
            }
        }

        private void btnDefineSettings_Click(object sender, EventArgs e)
        {
            mddSetup.ClearSelection();
            mddMeasurement.ClearSelection();
            mddDevices.ClearSelection();

            if (OnMenuClicked != null)
            {
                // Passes only wireless meters: not a receiver, WirelessId above 0 and not on USB.
                // A device with WirelessId 0, or one plugged in by USB, is excluded.
                var lst = Common.KnownDevices.Where(x => x.Variant != ElreTec.Model.LevelMeter.MountingVariant.WirelessReceiver &&
                                                            x.WirelessId > 0 &&
                                                            !x.ConnectedOnUsb).ToList();
                OnMenuClicked.Invoke(Sidemenu.MenuItems.DefineSettings, lst);
            }
        }

        private void btnQuickSetup_Click(object sender, EventArgs e)
        {
            mddSetup.ClearSelection();
            mddMeasurement.ClearSelection();
            mddDevices.ClearSelection();

            if (OnMenuClicked != null)
            {
                // Uses the same filter as btnDefineSettings_Click but raises QuickPredefined.
                var lst = Common.KnownDevices.Where(x => x.Variant != ElreTec.Model.LevelMeter.MountingVariant.WirelessReceiver &&
                                                            x.WirelessId > 0 &&
                                                            !x.ConnectedOnUsb).ToList();
                OnMenuClicked.Invoke(Sidemenu.MenuItems.QuickPredefined, lst);
            }
        }

        private void noFlickerTableLayout1_MouseClick(object sender, MouseEventArgs e)
        {
            _help.Hide();
        }

        public void JumpTo(Sidemenu.MenuItems item)
        {
            // The item is passed to all three menus in turn.
            mddSetup.JumpTo(item);
            mddDevices.JumpTo(item);
            mddMeasurement.JumpTo(item);


        }

        private void btnCloud_Click(object sender, EventArgs e)
        {
            SEdialog cloud = new SEdialog();

            cloud.Title = "Disconnect from your cloud devices?";
            cloud.Message = "Would you like to disconnect to the AlnoTor cloud?";

            // The cloud connection is dropped only when the dialog returns OK; any other result
            // leaves it unchanged.
            if (cloud.ShowDialog() == DialogResult.OK)
            {
                _mqtt.Disconnect();
            }
        }
    }
}

/*
 * Hosts a tabbed settings page for level meters. A bar of tab buttons chooses which settings view
 * fills the bottom row of the outer table, and each view receives the sockets and the device
 * selection passed down from here. Device state arrives through events from LevelMeter,
 * WirelessDevices, Common and the device picker. Each handler first moves itself onto the UI
 * thread, then updates the name label, the visible tabs or the shared device list. Which tabs show
 * depends on whether every selected device is an AlnoTor300 and whether a meter is connected. The
 * raw LED, night and display getters read from the view that matches the last reported mounting
 * variant.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ElreTec.Model;
using ElreTec.DebugTools;
using ElreTec.Controller.WirelessProtocol;

namespace ElreTec.View
{
    /// <summary>
    /// Keeps one instance of each settings view for its whole lifetime. Switching tabs moves an
    /// existing view into the layout instead of creating a new one, so entered values stay in the
    /// view until it is refreshed.
    /// </summary>
    public class DefineSettings : UserControl
    {
        #region Subsets
        /// <summary>
        /// Views are created as field initializers, so they exist before InitializeComponent runs
        /// and before any socket or device list is passed to them.
        /// </summary>
        DefineConnectivity _connectivity = new DefineConnectivity();
        LightSettingsSimple _light = new LightSettingsSimple();
        NightSettings _night = new NightSettings();
        DisplayConfig _display = new DisplayConfig();
        DefineAlarms _alarms = new DefineAlarms();
        ExportToUsb _exportToUsb = new ExportToUsb();
        DefineNoiseLevels _noise = new DefineNoiseLevels();
        LightSettingsFenlario _lightFenlario = new LightSettingsFenlario();
        DefineModbus _modbus = new DefineModbus();
        DefineLocation _location = new DefineLocation();
        SelectKnownDevices _selectDevices = new SelectKnownDevices();
        /// <summary>
        /// Shared by reference with the views. The setter and the picker handler give this same
        /// list instance to each view, so later Add and Remove calls are visible to them as well.
        /// </summary>
        List<KnownDevice> _selectedDevices = new List<KnownDevice>();
        #endregion

        /// <summary>
        /// The view whose tab was last activated. The connection handler compares it with the
        /// export view to decide whether to leave that tab.
        /// </summary>
        UserControl _activeCtrl;
        /// <summary>
        /// Last mounting variant reported for a single connected meter. It decides which view the
        /// raw configuration getters read from and whether a variant event changes the tabs.
        /// </summary>
        LevelMeter.MountingVariant _singleDeviceVariant;

        Controller.UsbSockets.MeterSocket _metersocket;
        Controller.WirelessProtocol.WirelessSocket _wirelessSocket;
        Controller.UsbSockets.FileSocket _fileSocket;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblName;
        private NoFlickerTableLayout noFlickerTableLayout1;
        private NoFlickerTableLayout noFlickerTableLayout2;
        private System.Windows.Forms.Button btnAlarm;
        private System.Windows.Forms.Button btnNight;
        private System.Windows.Forms.Button btnLight;
        private System.Windows.Forms.Button btnDisplay;
        private System.Windows.Forms.Button btnExport;
        private System.Windows.Forms.Button btnNoise;
        private MenuDropDown mddSelectDevices;
        private System.Windows.Forms.Panel pnlSep2;
        private System.Windows.Forms.Button btnWifi;
        private System.Windows.Forms.Button btnModbus;

        #region Properties
        /// <summary>
        /// Device name without the location suffix, kept apart so the name and location handlers
        /// can rebuild the label as "name, location".
        /// </summary>
        string _name = "";
        /// <summary>
        /// Setting this writes only the bare name to the label and drops any location suffix until
        /// the next name or location event.
        /// </summary>
        public string DeviceName
        {
            get { return _name; }
            set
            {
                _name = value;
                lblName.Text = _name;
            }
        }

        /// <summary>
        /// An empty value means no location is known, and the label then shows the name alone.
        /// </summary>
        string _levelMeterLocation = "";

        public WirelessSocket WirelessSocket
        {
            get { return _wirelessSocket; }
            set 
            { 
                // Only these subviews receive the wireless socket. Connectivity, Modbus, export
                // and the Fenlario light view do not.
                _wirelessSocket = value;
                _display.WirelessSocket = _wirelessSocket;
                _light.WirelessSocket = _wirelessSocket;
                _night.WirelessSocket = _wirelessSocket;
                _noise.WirelessSocket = _wirelessSocket;
                _alarms.WirelessSocket = _wirelessSocket;
                _location.WirelessSocket = _wirelessSocket;
            }
        }
        /// <summary>
        /// The file socket goes only to the connectivity and Modbus views, through their fileSocket
        /// method rather than a property.
        /// </summary>
        public Controller.UsbSockets.FileSocket FileSocket
        {
            get { return _fileSocket; }
            set 
            { 
                _connectivity.fileSocket(value);
                _modbus.fileSocket(value);
                _fileSocket = value; 
            }
        }
        /// <summary>
        /// Pushes the list to six views and to the picker, then picks the tab set and shows the
        /// device dropdown when more than one device is selected. An empty list leaves the tabs and
        /// the dropdown as they were.
        /// </summary>
        public List<KnownDevice> SelectedDevices
        {
            get { return _selectedDevices; }
            set 
            {
                _selectedDevices = value;
                _light.SelectedDevices = _selectedDevices;
                _night.SelectedDevices = _selectedDevices;
                _noise.SelectedDevices = _selectedDevices;
                _display.SelectedDevices = _selectedDevices;
                _alarms.SelectedDevices = _selectedDevices;
                _location.SelectedDevices = _selectedDevices;
              
                // Syncs the picker's check marks with this list so the dropdown shows the same
                // selection.
                _selectDevices.SelectDevices(_selectedDevices);

                // Example: a single selected device of variant AlnoTor310 gives numAlnoTor300 = 0,
                // which does not equal Count 1, so the mixed tab set is shown.
                if (_selectedDevices.Count >= 1)
                {
                    int numAlnoTor300 = _selectedDevices.Count(x => x.Variant == LevelMeter.MountingVariant.AlnoTor300);

                    if(numAlnoTor300 == _selectedDevices.Count)
                    {
                        PreferredSkin(LevelMeter.MountingVariant.AlnoTor300, false);
                    }
                    else
                    {
                        PreferredSkin(LevelMeter.MountingVariant.AlnoTor300, true);
                    }
                    // Rows 2 and 3 of the outer table are auto-sized, so adding or removing the
                    // dropdown and its separator opens or closes that space. ShowDevicesDropDown
                    // does the same two steps.
                    if (_selectedDevices.Count > 1)
                    {
                        noFlickerTableLayout1.Controls.Add(mddSelectDevices, 0, 2);
                        noFlickerTableLayout1.Controls.Add(pnlSep2, 0, 3);
                    }
                    else
                    {
                        noFlickerTableLayout1.Controls.Remove(mddSelectDevices);
                        noFlickerTableLayout1.Controls.Remove(pnlSep2);
                    }
                }
            }
        }

        #endregion
        

        #region Events

        /// <summary>
        /// Raised when the night, light, display or export view reports a menu click; see
        /// _sub_OnMenuClicked.
        /// </summary>
        public event Sidemenu.MenuClicked OnMenuClicked;

        #endregion

        /// <summary>
        /// Order matters here. InitializeComponent must create the layout and buttons first. The
        /// button Tags set below then replace the designer's string Tags with the views that
        /// UpdateButtons activates.
        /// </summary>
        public DefineSettings()
        {
            InitializeComponent();
            
            // Row 5 starts with the connectivity view, so ActivateView has a control in that cell
            // to swap out on the first tab click.
            noFlickerTableLayout1.Controls.Add(_connectivity, 0, 5);
            noFlickerTableLayout1.Controls.Remove(mddSelectDevices);
            noFlickerTableLayout1.Controls.Remove(pnlSep2);

            _activeCtrl = _light;

            

            // Each tab button carries its view in Tag, and UpdateButtons activates whatever
            // UserControl it finds there. _location gets no button, so the tab bar cannot show it.
            btnLight.Tag = _light;
            btnDisplay.Tag = _display;
            btnAlarm.Tag = _alarms;
            btnNight.Tag = _night;
            btnExport.Tag = _exportToUsb;
            btnNoise.Tag = _noise;
            btnWifi.Tag = _connectivity;
            btnModbus.Tag = _modbus;


            _light.Margin = new Padding(0, 0, 0, 0);
            _display.Margin = new Padding(0, 0, 0, 0);
            _alarms.Margin = new Padding(0, 0, 0, 0);
            _night.Margin = new Padding(0, 0, 0, 0);
            _location.Margin = new Padding(0, 0, 0, 0);
            _night.Dock = DockStyle.Fill;
            _light.Dock = DockStyle.Fill;
         
            // These are events on types, not instances. Each handler checks InvokeRequired and
            // re-runs itself on the UI thread through Invoke before touching controls.
            LevelMeter.OnNameOnlyConfiguration += LevelMeter_OnNameOnlyConfiguration;
            LevelMeter.OnLocationOnlyConfiguration += LevelMeter_OnLocationOnlyConfiguration;

            _night.OnMenuClicked += _sub_OnMenuClicked;
            _light.OnMenuClicked += _sub_OnMenuClicked;
            _display.OnMenuClicked += _sub_OnMenuClicked;
            _exportToUsb.OnMenuClicked += _sub_OnMenuClicked;

            mddSelectDevices.MenuPopup = _selectDevices;
            _selectDevices.OnDeviceSelected += _selectDevices_OnDeviceSelected;

            // The picker's OnDeviceSelected handler is attached just above, so any selection
            // events SelectAll raises already reach it.
            _selectDevices.SelectAll();

            LevelMeter.OnConnectionChange += LevelMeter_OnConnectionChange;
           

            Common.OnUserSelectedDevice += Common_OnUserSelectedDevice;
            WirelessDevices.ReceiverConnectionChange += WirelessDevices_ReceiverConnectionChange;
            LevelMeter.OnMountingVariant += LevelMeter_OnMountingVariant;
        }


         /// <summary>
         /// Switches to the single-variant tab set only when the variant differs from the stored
         /// one. It then stores the variant so the LED configuration getters route to the matching
         /// view.
         /// </summary>
         private void LevelMeter_OnMountingVariant(LevelMeter.MountingVariant variant)
        {
            // Invoke runs this same handler synchronously on the UI thread with the same argument.
            // The return keeps the calling thread from touching controls.
            if (this.InvokeRequired)
            {
                this.Invoke(new LevelMeter.dMountingVariant(LevelMeter_OnMountingVariant), new object[] { variant });
                return;
            }

            if (_singleDeviceVariant != variant)
            {
                PreferredSkin(variant, false);
            }
            _singleDeviceVariant = variant;
        }
      

        /// <summary>
        /// On connect, the multi-device dropdown is hidden. On disconnect, the variant is reset to
        /// Unknown through the variant handler, and the export tab is swapped for the day-light
        /// tab.
        /// </summary>
        void LevelMeter_OnConnectionChange(bool isConnected)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new LevelMeter.dConnectionChange(LevelMeter_OnConnectionChange), new object[] { isConnected });
                return;
            }

            if (isConnected)
            {
                ShowDevicesDropDown(false);
            }

            // Passing Unknown reuses the variant handler, so the tabs change only if the stored
            // variant was not already Unknown. Afterwards the LED getters read from the noise
            // view.
            if (!isConnected)
            {
                LevelMeter_OnMountingVariant(LevelMeter.MountingVariant.Unknown);

                // btn_Click goes through UpdateButtons, which highlights btnLight and puts its Tag
                // view into row 5.
                if (_activeCtrl == _exportToUsb)
                {
                    _activeCtrl = _light;
                    btn_Click(btnLight, null);
                }
            }
        }
        /// <summary>
        /// Adds or removes the device by UniqueId, so this handler never adds a second entry for an
        /// id already in the list. A different object with the same id still removes the stored
        /// entry.
        /// </summary>
        void _selectDevices_OnDeviceSelected(bool selected, KnownDevice device)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new SelectDevices.DeviceSelected(_selectDevices_OnDeviceSelected), new object[] { selected, device });
                return;
            }

            // While a meter is connected, picker changes are ignored and the list stays as it is.
            if (LevelMeter.IsConnected)
            {
                return;
            }


            // A deselect for an id not in the list, or a select for an id already in it, falls
            // through with no change.
            if (_selectedDevices.Exists(x => x.UniqueId == device.UniqueId) && selected == false)
            {
                KnownDevice dev = _selectedDevices.First(z => z.UniqueId == device.UniqueId);
                _selectedDevices.Remove(dev);
            }
            else if (_selectedDevices.Exists(x => x.UniqueId == device.UniqueId) == false && selected == true)
            {
                _selectedDevices.Add(device);
            }

            // An empty selection leaves the tabs as they were. The single-variant skin is used
            // only when every selected device is a AlnoTor300. For example, if 2 of 3 selected
            // devices are AlnoTor300, the skin is mixed.
            if (_selectedDevices.Count >= 1)
            {
                int numAlnoTor300 = _selectedDevices.Count(x => x.Variant == LevelMeter.MountingVariant.AlnoTor300);

                if (numAlnoTor300 == _selectedDevices.Count)
                {
                    PreferredSkin(LevelMeter.MountingVariant.AlnoTor300, false);
                }
                else
                {

                    PreferredSkin(LevelMeter.MountingVariant.AlnoTor300, true);
                }
            }

            // The views get the same list instance again after it was changed in place.
            _light.SelectedDevices = _selectedDevices;
            _night.SelectedDevices = _selectedDevices;
            _display.SelectedDevices = _selectedDevices;
            _noise.SelectedDevices = _selectedDevices;
            _alarms.SelectedDevices = _selectedDevices;
            _location.SelectedDevices = _selectedDevices;
   
        }

        /// <summary>
        /// Adds or removes the picker dropdown and its separator in rows 2 and 3. Both rows
        /// auto-size, so removing them closes the gap above the tab bar.
        /// </summary>
        public void ShowDevicesDropDown(bool show)
        {
            if (show)
            {
                noFlickerTableLayout1.Controls.Add(mddSelectDevices, 0, 2);
                noFlickerTableLayout1.Controls.Add(pnlSep2, 0, 3);
            }
            else
            {
                noFlickerTableLayout1.Controls.Remove(mddSelectDevices);
                noFlickerTableLayout1.Controls.Remove(pnlSep2);
            }
        }

        /// <summary>
        /// Shows the picker when a wireless receiver connects and hides it when the receiver
        /// disconnects, but only while no meter is connected. Any exception, including one from
        /// Invoke, is logged by its message and not rethrown.
        /// </summary>
        void WirelessDevices_ReceiverConnectionChange(bool isConnected, List<WirelessDevices.WirelessType> type)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new WirelessDevices.dWirelessConnectionChange(WirelessDevices_ReceiverConnectionChange), new object[] { isConnected, type });
                    return;
                }

                if (!LevelMeter.IsConnected)
                {
                    ShowDevicesDropDown(isConnected);
                } 
            }
            catch (Exception ex)
            {
                DebugLog.Log(ex.Message);
            }
        }
        /// <summary>
        /// A null device is ignored. Otherwise the label becomes the name, with ", " and
        /// MeasPointName appended when that is not empty. Each view gets a one-element list, and
        /// the single-variant tab set is applied for the device's variant.
        /// </summary>
        void Common_OnUserSelectedDevice(KnownDevice newDev)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Common.KnownDeviceEvent(Common_OnUserSelectedDevice), new object[] { newDev });
                return;
            }

            if (newDev != null)
            {
                lblName.Text = newDev.Name;

                if (newDev.MeasPointName != "")
                {
                    lblName.Text = lblName.Text + ", " + newDev.MeasPointName;
                }

                // Each view gets its own new list. These lists are not tied to _selectedDevices,
                // so later picker changes do not alter them.
                _light.SelectedDevices = new List<KnownDevice>() { newDev };
                _night.SelectedDevices = new List<KnownDevice>() { newDev };
                _display.SelectedDevices = new List<KnownDevice>() { newDev };
                _noise.SelectedDevices = new List<KnownDevice>() { newDev };
                _alarms.SelectedDevices = new List<KnownDevice>() { newDev };
                _location.SelectedDevices = new List<KnownDevice>() { newDev };
                PreferredSkin(newDev.Variant, false);
            }
        }

        /// <summary>
        /// Passes a view's menu click on to this control's subscribers. With no subscribers, the
        /// click is dropped.
        /// </summary>
        private void _sub_OnMenuClicked(Sidemenu.MenuItems menu, object data)
        {
            if (OnMenuClicked != null)
                OnMenuClicked(menu, data);
        }

        /// <summary>
        /// Stores the meter socket and passes it on through each view's meterSocket method.
        /// </summary>
        public void metersocket(Controller.UsbSockets.MeterSocket socket)
        {
            _metersocket = socket;
            // The meter socket goes to the light, night, display, noise and Fenlario light views
            // only.
            _light.meterSocket(_metersocket);
            _night.meterSocket(_metersocket);
            _display.meterSocket(_metersocket);
            _noise.meterSocket(_metersocket);
            _lightFenlario.meterSocket(_metersocket);         
        }


        /// <summary>
        /// Stores the location and rebuilds the label; an empty description removes the suffix.
        /// Example: with name "A" and location "B", the label reads "A, B".
        /// </summary>
        void LevelMeter_OnLocationOnlyConfiguration(string description)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new LevelMeter.dStringCallback(LevelMeter_OnLocationOnlyConfiguration), new object[] { description });
                return;
            }


            _levelMeterLocation = description;

            if (_levelMeterLocation == "")
            {
                lblName.Text = _name;
            }
            else
            {
                lblName.Text = _name + ", " + _levelMeterLocation;
            }
        }
        /// <summary>
        /// Uses the same label rule as the location handler but updates the stored name. It writes
        /// _name directly, not through DeviceName.
        /// </summary>
        void LevelMeter_OnNameOnlyConfiguration(string description)
        {


            if (this.InvokeRequired)
            {
                this.Invoke(new LevelMeter.dStringCallback(LevelMeter_OnNameOnlyConfiguration), new object[] { description });
                return;
            }

            _name = description;
            if (_levelMeterLocation == "")
            {
                lblName.Text = _name;
            }
            else
            {
                lblName.Text = _name + ", " + _levelMeterLocation;
            }
        }

        /// <summary>
        /// When mixedVariants is true, it shows the noise and alarm tabs, hides day and night
        /// light, and activates the Wifi/LAN tab; the display, Wifi/LAN, Modbus and export tabs
        /// keep their visibility. When it is false, every tab except Wifi/LAN is hidden. Wifi/LAN
        /// shows only while a meter is connected, and the active view is not changed.
        /// </summary>
        public void PreferredSkin(LevelMeter.MountingVariant variant, bool mixedVariants)
        {
            if (mixedVariants)
            {
                btnNoise.Visible = true;
                btnLight.Visible = false;
                btnNight.Visible = false;
                btnAlarm.Visible = true;
              
                // btn_Click overwrites this from btnWifi's Tag in UpdateButtons, which also swaps
                // row 5 to the connectivity view.
                _activeCtrl = _connectivity;
                btn_Click(btnWifi, null);
            }
            else
            {
                btnNoise.Tag = _noise;
                btnModbus.Visible = false;
                btnNoise.Visible = false;
                btnNight.Visible = false;
                btnAlarm.Visible = false;
                btnLight.Visible = false;
                btnDisplay.Visible = false;
                btnExport.Visible = false;

                
                btnWifi.Visible = LevelMeter.IsConnected;
            }
        }

        /// <summary>
        /// Shared Click handler for all eight tab buttons. PreferredSkin and the connection handler
        /// also call it with null EventArgs to switch tabs from code.
        /// </summary>
        private void btn_Click(object sender, EventArgs e)
        {
            Button btn = sender as Button;
            UpdateButtons(btn);
        }
        /// <summary>
        /// Resets every tab to the passive image with white text, then gives the sender the active
        /// image and black text. The export tab uses the wider 210-pixel images to match its larger
        /// button.
        /// </summary>
        private void UpdateButtons(Button sender)
        {
            btnNoise.Image = ElreTec.Properties.Resources.Fane_pasiv_154x34;
            btnNoise.ForeColor = Color.White;

            btnLight.Image = ElreTec.Properties.Resources.Fane_pasiv_154x34;
            btnLight.ForeColor = Color.White;

            btnNight.Image = ElreTec.Properties.Resources.Fane_pasiv_154x34;
            btnNight.ForeColor = Color.White;

            btnDisplay.Image = ElreTec.Properties.Resources.Fane_pasiv_154x34;
            btnDisplay.ForeColor = Color.White;

            btnAlarm.Image = ElreTec.Properties.Resources.Fane_pasiv_154x34;
            btnAlarm.ForeColor = Color.White;

            btnExport.Image = ElreTec.Properties.Resources.Fane_pasiv_210x34_pix;
            btnExport.ForeColor = Color.White;

            btnWifi.Image = ElreTec.Properties.Resources.Fane_pasiv_154x34;
            btnWifi.ForeColor = Color.White;

            btnModbus.Image = ElreTec.Properties.Resources.Fane_pasiv_154x34;
            btnModbus.ForeColor = Color.White;

            // The choice is made by control Name, not by reference, so the wide image depends on
            // the designer name staying "btnExport".
            if (sender.Name == "btnExport")
            {
                sender.Image = ElreTec.Properties.Resources.fane_aktiv_210x34_pix;
            }
            else
            {
                sender.Image = ElreTec.Properties.Resources.fane_aktiv_154x34;
            }

            sender.ForeColor = Color.Black;

            // A Tag that is not a UserControl only moves the highlight and leaves the view in row
            // 5 unchanged.
            if (sender.Tag != null && sender.Tag is UserControl)
            {
                _activeCtrl = sender.Tag as UserControl;
                ActivateView(_activeCtrl);
            }
        }

        /// <summary>
        /// Starts from the day-light view's bytes, then picks a source by _singleDeviceVariant.
        /// Example: after a disconnect the variant is Unknown, so the noise view's configuration is
        /// returned.
        /// </summary>
        public byte[] GetLedConfigRaw()
        {
            byte[] ledconfig = _light.GetRawConfig();

            // Fenlario reads from _lightFenlario, AlnoTor300/310 from _light, and Unknown/320/410/420
            // from _noise. Any other variant keeps the _light result read above.
            switch (_singleDeviceVariant)
            {
                case LevelMeter.MountingVariant.Fenlario:
                    ledconfig = _lightFenlario.GetRawConfig();
                    break;
                case LevelMeter.MountingVariant.AlnoTor300:
                case LevelMeter.MountingVariant.AlnoTor310:
                    ledconfig = _light.GetRawConfig();
                    break;
                case LevelMeter.MountingVariant.Unknown:
                case LevelMeter.MountingVariant.AlnoTor320:
                case LevelMeter.MountingVariant.AlnoTor420:
                case LevelMeter.MountingVariant.AlnoTor410:
                    ledconfig = _noise.GetRawConfig();
                    break;
            }
            return ledconfig;
        }

        /// <summary>
        /// Routes by variant the same way as GetLedConfigRaw, but reads GetRawConfig2. The night
        /// view is the default and serves AlnoTor300/310; Fenlario and Unknown/320/410/420 read
        /// from the Fenlario and noise views.
        /// </summary>
        public byte[] GetLedConfigRaw2()
        {
            byte[] ledconfig = _night.GetRawConfig2();


            switch (_singleDeviceVariant)
            {
                case LevelMeter.MountingVariant.Fenlario:
                    ledconfig = _lightFenlario.GetRawConfig2();
                    break;
                case LevelMeter.MountingVariant.AlnoTor300:
                case LevelMeter.MountingVariant.AlnoTor310:
                    ledconfig = _night.GetRawConfig2();
                    break;
                case LevelMeter.MountingVariant.Unknown:
                case LevelMeter.MountingVariant.AlnoTor320:
                case LevelMeter.MountingVariant.AlnoTor420:
                case LevelMeter.MountingVariant.AlnoTor410:
                    ledconfig = _noise.GetRawConfig2();
                    break;
            }
            return ledconfig;
        }

        /// <summary>
        /// Routes the night interval bytes by the same variant rule. The night view serves the
        /// default and AlnoTor300/310, the Fenlario view serves Fenlario, and the noise view serves
        /// Unknown/320/410/420.
        /// </summary>
        public byte[] GetNightIntervalRawConfig()
        {
            byte[] ledconfig = _night.GetNightInterval();


            switch (_singleDeviceVariant)
            {
                case LevelMeter.MountingVariant.Fenlario:
                    ledconfig = _lightFenlario.GetNightInterval();
                    break;
                case LevelMeter.MountingVariant.AlnoTor300:
                case LevelMeter.MountingVariant.AlnoTor310:
                    ledconfig = _night.GetNightInterval();
                    break;
                case LevelMeter.MountingVariant.Unknown:
                case LevelMeter.MountingVariant.AlnoTor320:
                case LevelMeter.MountingVariant.AlnoTor420:
                case LevelMeter.MountingVariant.AlnoTor410:
                    ledconfig = _noise.GetNightInterval();
                    break;
            }
            return ledconfig;
        }

        /// <summary>
        /// Always reads from the display view, whatever the mounting variant.
        /// </summary>
        public byte[] GetDisplayConfigRaw()
        {
            return _display.GetRawConfig();
        }

        /// <summary>
        /// Swaps the control in column 0, row 5 of the outer table, the row that takes all
        /// remaining height, then reloads the new view's settings.
        /// </summary>
        private void ActivateView(UserControl ctrl)
        {
            Control current = noFlickerTableLayout1.GetControlFromPosition(0, 5);
            noFlickerTableLayout1.Controls.Remove(current);

            noFlickerTableLayout1.Controls.Add(ctrl, 0, 5);

            RefreshControlsData(ctrl);
        }
        /// <summary>
        /// Calls RefreshSettings on the view by its concrete type. The alarm and export views match
        /// no branch and are shown without a refresh.
        /// </summary>
        private void RefreshControlsData(UserControl ctrl)
        {
            if (ctrl is LightSettingsSimple)
            {
                ((LightSettingsSimple)ctrl).RefreshSettings();
            }
            else if (ctrl is DisplayConfig)
            {
                ((DisplayConfig)ctrl).RefreshSettings();
            }
            else if (ctrl is NightSettings)
            {
                ((NightSettings)ctrl).RefreshSettings();
            }
            else if (ctrl is DefineNoiseLevels)
            {
                ((DefineNoiseLevels)ctrl).RefreshSettings();
            }
            else if (ctrl is LightSettingsFenlario)
            {
                ((LightSettingsFenlario)ctrl).RefreshSettings();
            }
            else if (ctrl is DefineConnectivity)
            {
                ((DefineConnectivity)ctrl).RefreshSettings();
            }
            else if (ctrl is DefineModbus)
            {
                ((DefineModbus)ctrl).RefreshSettings();
            }
            else if (ctrl is DefineLocation)
            {
                ((DefineLocation)ctrl).RefreshSettings();
            }
        }

        /// <summary>
        /// Re-applies the single-variant tab set for the stored variant when a meter is connected.
        /// Otherwise the tabs stay as they are.
        /// </summary>
        public void RefreshSettings()
        {
            if (LevelMeter.IsConnected)
            {
                PreferredSkin(_singleDeviceVariant, false);
            }
        }

        /// <summary>
        /// Disposes the designer component container only when called through Dispose(), then lets
        /// the base class dispose the control itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Outer table rows are the title (40 px), the name label (34 px), the picker dropdown and
        /// separator (auto-sized), the tab bar (39 px) and the active view (remaining height). The
        /// tab bar has eight columns: noise, night, day light, alarm, display, Wifi/LAN, Modbus and
        /// export. Every button is wired to btn_Click.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.lblName = new System.Windows.Forms.Label();
            this.noFlickerTableLayout1 = new NoFlickerTableLayout();
            this.mddSelectDevices = new MenuDropDown();
            this.pnlSep2 = new System.Windows.Forms.Panel();
            this.noFlickerTableLayout2 = new NoFlickerTableLayout();
            this.btnNoise = new System.Windows.Forms.Button();
            this.btnNight = new System.Windows.Forms.Button();
            this.btnLight = new System.Windows.Forms.Button();
            this.btnAlarm = new System.Windows.Forms.Button();
            this.btnDisplay = new System.Windows.Forms.Button();
            this.btnWifi = new System.Windows.Forms.Button();
            this.btnModbus = new System.Windows.Forms.Button();
            this.btnExport = new System.Windows.Forms.Button();
            this.noFlickerTableLayout1.SuspendLayout();
            this.noFlickerTableLayout2.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("Verdana", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.label1.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.label1.Location = new System.Drawing.Point(25, 15);
            this.label1.Margin = new System.Windows.Forms.Padding(25, 0, 3, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(190, 25);
            this.label1.TabIndex = 15;
            this.label1.Text = "Define settings";
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.lblName.BackColor = System.Drawing.Color.Transparent;
            this.lblName.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.lblName.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.lblName.Location = new System.Drawing.Point(30, 45);
            this.lblName.Margin = new System.Windows.Forms.Padding(30, 5, 0, 0);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(306, 18);
            this.lblName.TabIndex = 16;
            this.lblName.Text = "(Please attach a device to change settings)";
            // 
            // noFlickerTableLayout1
            // 
            this.noFlickerTableLayout1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.noFlickerTableLayout1.ColumnCount = 1;
            this.noFlickerTableLayout1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.noFlickerTableLayout1.Controls.Add(this.label1, 0, 0);
            this.noFlickerTableLayout1.Controls.Add(this.lblName, 0, 1);
            this.noFlickerTableLayout1.Controls.Add(this.mddSelectDevices, 0, 2);
            this.noFlickerTableLayout1.Controls.Add(this.pnlSep2, 0, 3);
            this.noFlickerTableLayout1.Controls.Add(this.noFlickerTableLayout2, 0, 4);
            this.noFlickerTableLayout1.Location = new System.Drawing.Point(3, 3);
            this.noFlickerTableLayout1.Name = "noFlickerTableLayout1";
            this.noFlickerTableLayout1.RowCount = 6;
            this.noFlickerTableLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.noFlickerTableLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 34F));
            this.noFlickerTableLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.noFlickerTableLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.noFlickerTableLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 39F));
            this.noFlickerTableLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.noFlickerTableLayout1.Size = new System.Drawing.Size(1079, 574);
            this.noFlickerTableLayout1.TabIndex = 17;
            // 
            // mddSelectDevices
            // 
            this.mddSelectDevices.BackColor = System.Drawing.Color.Transparent;
            this.mddSelectDevices.BorderWhenExpanded = false;
            this.mddSelectDevices.ButtonFont = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.mddSelectDevices.ButtonFrame = true;
            this.mddSelectDevices.ButtonImage = null;
            this.mddSelectDevices.ButtonSelectedColor = System.Drawing.Color.Black;
            this.mddSelectDevices.ButtonUnselectedColor = System.Drawing.Color.Black;
            this.mddSelectDevices.ButtonWidth = 155;
            this.mddSelectDevices.HeaderVisible = true;
            this.mddSelectDevices.HelpText = "";
            this.mddSelectDevices.HideIcon = ElreTec.Properties.Resources.up_black;
            this.mddSelectDevices.Highlight = false;
            this.mddSelectDevices.IconAlignment = System.Drawing.ContentAlignment.MiddleRight;
            this.mddSelectDevices.IsPopup = false;
            this.mddSelectDevices.Location = new System.Drawing.Point(30, 77);
            this.mddSelectDevices.Margin = new System.Windows.Forms.Padding(30, 3, 3, 3);
            this.mddSelectDevices.MaxHeight = 500;
            this.mddSelectDevices.MenuControl = null;
            this.mddSelectDevices.MenuPadding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.mddSelectDevices.MenuPopup = null;
            this.mddSelectDevices.MouseOverBackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.mddSelectDevices.Name = "mddSelectDevices";
            this.mddSelectDevices.ShowIcon = ElreTec.Properties.Resources.down_black;
            this.mddSelectDevices.Size = new System.Drawing.Size(183, 35);
            this.mddSelectDevices.TabIndex = 18;
            this.mddSelectDevices.Tag = "";
            this.mddSelectDevices.Title = "Select device(s)";
            this.mddSelectDevices.Underline = false;
            // 
            // pnlSep2
            // 
            this.pnlSep2.BackColor = System.Drawing.Color.FromArgb(58, 69, 76);
            this.noFlickerTableLayout1.SetColumnSpan(this.pnlSep2, 2);
            this.pnlSep2.Location = new System.Drawing.Point(30, 115);
            this.pnlSep2.Margin = new System.Windows.Forms.Padding(30, 0, 30, 30);
            this.pnlSep2.Name = "pnlSep2";
            this.pnlSep2.Size = new System.Drawing.Size(1019, 3);
            this.pnlSep2.TabIndex = 23;
            // 
            // noFlickerTableLayout2
            // 
            this.noFlickerTableLayout2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.noFlickerTableLayout2.ColumnCount = 8;
            this.noFlickerTableLayout2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.noFlickerTableLayout2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.noFlickerTableLayout2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.noFlickerTableLayout2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.noFlickerTableLayout2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.noFlickerTableLayout2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.noFlickerTableLayout2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.noFlickerTableLayout2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 95F));
            this.noFlickerTableLayout2.Controls.Add(this.btnNoise, 0, 0);
            this.noFlickerTableLayout2.Controls.Add(this.btnNight, 1, 0);
            this.noFlickerTableLayout2.Controls.Add(this.btnLight, 2, 0);
            this.noFlickerTableLayout2.Controls.Add(this.btnAlarm, 3, 0);
            this.noFlickerTableLayout2.Controls.Add(this.btnDisplay, 4, 0);
            this.noFlickerTableLayout2.Controls.Add(this.btnWifi, 5, 0);
            this.noFlickerTableLayout2.Controls.Add(this.btnModbus, 6, 0);
            this.noFlickerTableLayout2.Controls.Add(this.btnExport, 7, 0);
            this.noFlickerTableLayout2.Location = new System.Drawing.Point(30, 148);
            this.noFlickerTableLayout2.Margin = new System.Windows.Forms.Padding(30, 0, 0, 0);
            this.noFlickerTableLayout2.Name = "noFlickerTableLayout2";
            this.noFlickerTableLayout2.RowCount = 1;
            this.noFlickerTableLayout2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.noFlickerTableLayout2.Size = new System.Drawing.Size(1049, 39);
            this.noFlickerTableLayout2.TabIndex = 17;
            // 
            // btnNoise
            // 
            this.btnNoise.FlatAppearance.BorderSize = 0;
            this.btnNoise.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnNoise.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.btnNoise.Image = ElreTec.Properties.Resources.fane_aktiv_154x34;
            this.btnNoise.Location = new System.Drawing.Point(0, 0);
            this.btnNoise.Margin = new System.Windows.Forms.Padding(0, 0, 5, 0);
            this.btnNoise.Name = "btnNoise";
            this.btnNoise.Size = new System.Drawing.Size(154, 39);
            this.btnNoise.TabIndex = 19;
            this.btnNoise.Tag = "NoiseLevels";
            this.btnNoise.Text = "Noise Levels";
            this.btnNoise.UseVisualStyleBackColor = true;
            this.btnNoise.Click += new System.EventHandler(this.btn_Click);
            // 
            // btnNight
            // 
            this.btnNight.FlatAppearance.BorderSize = 0;
            this.btnNight.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnNight.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.btnNight.Image = ElreTec.Properties.Resources.fane_aktiv_154x34;
            this.btnNight.Location = new System.Drawing.Point(159, 0);
            this.btnNight.Margin = new System.Windows.Forms.Padding(0, 0, 5, 0);
            this.btnNight.Name = "btnNight";
            this.btnNight.Size = new System.Drawing.Size(154, 39);
            this.btnNight.TabIndex = 2;
            this.btnNight.Tag = "LightNight";
            this.btnNight.Text = "Light - Night";
            this.btnNight.UseVisualStyleBackColor = true;
            this.btnNight.Click += new System.EventHandler(this.btn_Click);
            // 
            // btnLight
            // 
            this.btnLight.FlatAppearance.BorderSize = 0;
            this.btnLight.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnLight.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.btnLight.Image = ElreTec.Properties.Resources.fane_aktiv_154x34;
            this.btnLight.Location = new System.Drawing.Point(318, 0);
            this.btnLight.Margin = new System.Windows.Forms.Padding(0, 0, 5, 0);
            this.btnLight.Name = "btnLight";
            this.btnLight.Size = new System.Drawing.Size(154, 39);
            this.btnLight.TabIndex = 1;
            this.btnLight.Tag = "LightDay";
            this.btnLight.Text = "Light - Day";
            this.btnLight.UseVisualStyleBackColor = true;
            this.btnLight.Click += new System.EventHandler(this.btn_Click);
            // 
            // btnAlarm
            // 
            this.btnAlarm.FlatAppearance.BorderSize = 0;
            this.btnAlarm.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnAlarm.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.btnAlarm.Image = ElreTec.Properties.Resources.fane_aktiv_154x34;
            this.btnAlarm.Location = new System.Drawing.Point(477, 0);
            this.btnAlarm.Margin = new System.Windows.Forms.Padding(0, 0, 5, 0);
            this.btnAlarm.Name = "btnAlarm";
            this.btnAlarm.Size = new System.Drawing.Size(154, 39);
            this.btnAlarm.TabIndex = 3;
            this.btnAlarm.Tag = "Alarm";
            this.btnAlarm.Text = "Alarm";
            this.btnAlarm.UseVisualStyleBackColor = true;
            this.btnAlarm.Click += new System.EventHandler(this.btn_Click);
            // 
            // btnDisplay
            // 
            this.btnDisplay.FlatAppearance.BorderSize = 0;
            this.btnDisplay.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDisplay.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.btnDisplay.Image = ElreTec.Properties.Resources.fane_aktiv_154x34;
            this.btnDisplay.Location = new System.Drawing.Point(636, 0);
            this.btnDisplay.Margin = new System.Windows.Forms.Padding(0, 0, 5, 0);
            this.btnDisplay.Name = "btnDisplay";
            this.btnDisplay.Size = new System.Drawing.Size(154, 39);
            this.btnDisplay.TabIndex = 4;
            this.btnDisplay.Tag = "Display";
            this.btnDisplay.Text = "Display";
            this.btnDisplay.UseVisualStyleBackColor = true;
            this.btnDisplay.Click += new System.EventHandler(this.btn_Click);
            // 
            // btnWifi
            // 
            this.btnWifi.FlatAppearance.BorderSize = 0;
            this.btnWifi.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnWifi.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.btnWifi.Image = ElreTec.Properties.Resources.fane_aktiv_154x34;
            this.btnWifi.Location = new System.Drawing.Point(795, 0);
            this.btnWifi.Margin = new System.Windows.Forms.Padding(0, 0, 5, 0);
            this.btnWifi.Name = "btnWifi";
            this.btnWifi.Size = new System.Drawing.Size(154, 39);
            this.btnWifi.TabIndex = 20;
            this.btnWifi.Tag = "Wifi/LAN";
            this.btnWifi.Text = "Wifi/LAN";
            this.btnWifi.UseVisualStyleBackColor = true;
            this.btnWifi.Click += new System.EventHandler(this.btn_Click);
            // 
            // btnModbus
            // 
            this.btnModbus.FlatAppearance.BorderSize = 0;
            this.btnModbus.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnModbus.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.btnModbus.Image = ElreTec.Properties.Resources.fane_aktiv_154x34;
            this.btnModbus.Location = new System.Drawing.Point(954, 0);
            this.btnModbus.Margin = new System.Windows.Forms.Padding(0, 0, 5, 0);
            this.btnModbus.Name = "btnModbus";
            this.btnModbus.Size = new System.Drawing.Size(154, 39);
            this.btnModbus.TabIndex = 20;
            this.btnModbus.Tag = "Modbus";
            this.btnModbus.Text = "Modbus";
            this.btnModbus.UseVisualStyleBackColor = true;
            this.btnModbus.Click += new System.EventHandler(this.btn_Click);
            // 
            // btnExport
            // 
            this.btnExport.FlatAppearance.BorderSize = 0;
            this.btnExport.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnExport.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.btnExport.Image = ElreTec.Properties.Resources.fane_aktiv_210x34_pix;
            this.btnExport.Location = new System.Drawing.Point(1113, 0);
            this.btnExport.Margin = new System.Windows.Forms.Padding(0, 0, 5, 0);
            this.btnExport.MinimumSize = new System.Drawing.Size(210, 0);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(210, 39);
            this.btnExport.TabIndex = 18;
            this.btnExport.Tag = "";
            this.btnExport.Text = "Export settings to USB";
            this.btnExport.UseVisualStyleBackColor = true;
            this.btnExport.Click += new System.EventHandler(this.btn_Click);
            // 
            // DefineSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.noFlickerTableLayout1);
            this.Name = "DefineSettings";
            this.Size = new System.Drawing.Size(1085, 580);
            this.noFlickerTableLayout1.ResumeLayout(false);
            this.noFlickerTableLayout1.PerformLayout();
            this.noFlickerTableLayout2.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}

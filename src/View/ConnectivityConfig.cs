/*
 * A WinForms user control that edits a device's connectivity settings: WiFi, DHCP or static IPv4,
 * modem APN, MQTT broker, site id, host name, update period and location, all kept in one
 * ConnectivityConfig model instance. Assigning Config stores that instance and calls UpdateConfig,
 * which copies each field into the controls on the UI thread. Reading Config copies the control
 * values back into the same stored instance and returns it. The checkbox handlers and the
 * Enable/Show helpers keep enabled states consistent between WiFi, modem, DHCP and broker options.
 * While the web service reports a login, the site id comes from a combo box filled by
 * RefreshSiteIdControl instead of the text box.
 */
using System;
using System.Net.Sockets;
using System.Net;
using System.Windows.Forms;

using ElreTec;
using ElreTec.DebugTools;
using System.Collections.Generic;
using System.Linq;

namespace ElreTec.View
{
    public class ConnectivityConfig : UserControl
    {
        /// <summary>
        /// Created lazily by CreateComboBoxForSiteIds and holds UserSites items; it is placed in
        /// the layout only by RefreshSiteIdControl while logged in.
        /// </summary>
        private ComboBox _siteIds;

        /// <summary>
        /// The getter has side effects: it overwrites fields of the stored _config from the
        /// controls, may rename the USB device's measuring point, and returns that same object
        /// rather than a copy.
        /// </summary>
        public Model.Common.ConnectivityConfig Config
        {
            get
            {
                // Octet boxes have a maximum of 255, so the byte casts in GetIp, GetGw and
                // GetSubnet cannot overflow.
                _config.Ip = GetIp();
                _config.Gw = GetGw();
                _config.Sub = GetSubnet();
                _config.Wifi = chkWifi.Checked;
                _config.Dhcp = chkDHCP.Checked;
                // When logged in with no combo selection, SiteId keeps whatever value _config
                // already held; the text box is consulted only when logged out.
                if (Model.Common.NoiseWebService.IsLoggedIn())
                {
                    if (_siteIds == null)
                        CreateComboBoxForSiteIds();

                    if (_siteIds.SelectedItem != null)
                        _config.SiteId = (_siteIds.SelectedItem as Model.NoiseWebService.UserSites).ID.ToString();
                }
                else
                    _config.SiteId = txtSiteId.Text;
                _config.SSID = txtSSID.Text;
                _config.HostName = txtHostName.Text;
                // The password is kept encrypted in the model; UpdateConfig decrypts it again for
                // display.
                _config.Password = Controller.Crypto.Encrypt(txtWifiPassword.Text);
                // The designer limits this box to 1..60, so the byte cast always fits.
                _config.UpdatePeriod = (byte)numericUpDownUpdatePeriod.Value;
                // In modem mode, an empty SSID becomes "modem" and an empty password is replaced
                // by an encrypted fixed value. Outside modem mode the APN is set to "", which
                // UpdateConfig later reads as modem off.
                if (chkModem.Checked)
                {
                    _config.APN = txtAPN.Text;
                    if(_config.SSID == "")
                        _config.SSID = "modem";
                    if (txtWifiPassword.Text == "")
                        _config.Password = Controller.Crypto.Encrypt("hack");
                }
                else
                    _config.APN = "";

                // UpdateBrokerConfig reads chkLocalBroker to choose between the local and cloud
                // broker settings. The checkbox value is captured before that call and written
                // back after it.
                bool isLocal = chkLocalBroker.Checked;
                UpdateBrokerConfig();
                chkLocalBroker.Checked = isLocal;

                // An empty location leaves both _config.Location and the USB device's measuring
                // point name unchanged.
                if (textLocation.Text != "")
                {
                    if (ElreTec.Model.LevelMeter.UsbDevice != null)
                        ElreTec.Model.LevelMeter.UsbDevice.MeasPointName = textLocation.Text;
                    _config.Location = textLocation.Text;
                }

                return _config;
            }
            set
            {
                _config = value;
                UpdateConfig(_config);
            }
        }

        private delegate void dUpdateConfig(Model.Common.ConnectivityConfig config);
        /// <summary>
        /// Calls from another thread are re-run on the UI thread through a synchronous Invoke. Any
        /// exception is only logged, and the remaining steps are skipped, so the controls can end
        /// up partly updated.
        /// </summary>
        public void UpdateConfig(Model.Common.ConnectivityConfig config)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new dUpdateConfig(UpdateConfig), new object[] { config });
                return;
            }
            try
            {
                DeviceInformation device = new DeviceInformation();
                // Ip, Gw and Sub must each have at least four elements; SetIp and the related
                // setters index [0] to [3].
                SetIp(config.Ip);
                SetGw(config.Gw);
                SetSubnet(config.Sub);
                chkWifi.Checked = config.Wifi;
                chkDHCP.Checked = config.Dhcp;
                // An empty SiteId keeps the text box's current content, for example a value set by
                // Common_OnSiteIdChanged.
                if (config.SiteId != "")
                    txtSiteId.Text = config.SiteId;
                txtSSID.Text = config.SSID;
                txtWifiPassword.Text = Controller.Crypto.Decrypt(config.Password);

                // BitConverter gives hyphen-separated hex, which is then turned into colon form;
                // for example, bytes 00 1A 2B 3C 4D 5E display as 00:1A:2B:3C:4D:5E. The getter
                // never writes MAC back.
                if(config.MAC != null)
                    txtMAC.Text = BitConverter.ToString(config.MAC).Replace("-", ":");
                else 
                    txtMAC.Text = "--:--:--:--:--:--";
                // An empty host name falls back to the connected USB device's name. With no device
                // attached, the box keeps its previous text.
                if (config.HostName == "")
                {
                    if (ElreTec.Model.LevelMeter.UsbDevice != null)
                        txtHostName.Text = ElreTec.Model.LevelMeter.UsbDevice.Name;
                }
                else
                    txtHostName.Text = config.HostName;
                txtHostName.Enabled = chkWifi.Checked;
                // Clamping is needed because assigning a NumericUpDown value outside
                // Minimum..Maximum throws. An UpdatePeriod of 0 becomes 1, and 200 becomes 60.
                int up = config.UpdatePeriod;
                if (up < numericUpDownUpdatePeriod.Minimum)
                    up = (int)numericUpDownUpdatePeriod.Minimum;
                else if (up > numericUpDownUpdatePeriod.Maximum)
                    up = (int)numericUpDownUpdatePeriod.Maximum;
                numericUpDownUpdatePeriod.Value = up;

                ShowIp(!chkDHCP.Checked);

                chkLocalBroker.Checked = !(config.Url == Model.Common.MqttCloudHost.Url || config.Url == Model.Common.MqttCloudHostWs.Url);
                if (chkLocalBroker.Checked)
                {
                    string[] ip;
                    if (config.Url == "")
                        ip = GetLocalIPAddress().Split('.');
                    else
                        ip = config.Url.Split('.');
                    numLocalIp1.Value = decimal.Parse(ip[0]);
                    numLocalIp2.Value = decimal.Parse(ip[1]);
                    numLocalIp3.Value = decimal.Parse(ip[2]);
                    numLocalIp4.Value = decimal.Parse(ip[3]);
                }

                // This selects the combo item whose ID string equals config.SiteId. If nothing
                // matches, or the combo has not yet been filled by RefreshSiteIdControl, the
                // selection stays as it was.
                if (Model.Common.NoiseWebService.IsLoggedIn())
                {
                    if (_siteIds == null)
                        CreateComboBoxForSiteIds();

                    foreach (var item in _siteIds.Items)
                    {
                        var siteId = item as ElreTec.Model.NoiseWebService.UserSites;
                        if (siteId.ID.ToString() == config.SiteId)
                        {
                            int index = _siteIds.Items.IndexOf(item);
                            _siteIds.SelectedIndex = index;
                            break;
                        }
                    }
                }
                // The APN alone decides modem mode here: a non-empty APN checks chkModem and
                // enables the APN fields.
                txtAPN.Text = config.APN;
                txtAPN.Enabled = txtAPN.Text != "";
                lblAPN.Enabled = txtAPN.Text != "";
                chkModem.Checked = txtAPN.Text != "";

                if (ElreTec.Model.LevelMeter.UsbDevice != null)
                    textLocation.Text = ElreTec.Model.LevelMeter.UsbDevice.MeasPointName;

                // These run after every value is loaded, so enabled states match the loaded
                // config. EnableModem runs last, so its disabling of the WiFi, DHCP and broker
                // controls takes precedence.
                EnableWiFi(chkWifi.Checked);
                EnableModem(chkModem.Checked);
            }
            catch (Exception ex)
            { DebugLog.Log(ex.Message); }
        }

        private void UpdateBrokerConfig()
        {
            if (numLocalIp1.Value == 0 && numLocalIp2.Value == 0 && numLocalIp3.Value == 0 && numLocalIp4.Value == 0)
                _config.Url = GetLocalIPAddress();
            else
                _config.Url = String.Format("{0}.{1}.{2}.{3}",
                    (byte)numLocalIp1.Value,
                    (byte)numLocalIp2.Value,
                    (byte)numLocalIp3.Value,
                    (byte)numLocalIp4.Value);

            if (chkLocalBroker.Checked)
            {
                _config.Port = Model.Common.MqttLocalHostForDevice.Port;
                _config.User = Model.Common.MqttLocalHostForDevice.User;
                _config.Pass = Model.Common.MqttLocalHostForDevice.Pass;
            }
            else
            {
                _config.Url = Model.Common.MqttCloudHost.Url;
                _config.Port = Model.Common.MqttCloudHost.Port;
                _config.User = Model.Common.MqttCloudHost.User;
                _config.Pass = Model.Common.MqttCloudHost.Pass;
            }
        }


        #region Ip:
        /// <summary>
        /// Each getter builds a new four-byte array from the boxes, left to right, in octet order.
        /// </summary>
        private byte[] GetIp()
        {
            return new byte[4] { (byte)numIp1.Value, (byte)numIp2.Value, (byte)numIp3.Value, (byte)numIp4.Value };
        }
        private byte[] GetGw()
        {
            return new byte[4] { (byte)numGw1.Value, (byte)numGw2.Value, (byte)numGw3.Value, (byte)numGw4.Value };
        }
        private byte[] GetSubnet()
        {
            return new byte[4] { (byte)numSub1.Value, (byte)numSub2.Value, (byte)numSub3.Value, (byte)numSub4.Value };
        }

        /// <summary>
        /// Only elements 0 to 3 are read, so extra elements are ignored and a shorter array throws
        /// IndexOutOfRangeException.
        /// </summary>
        private void SetIp(byte[] ip)
        {
            numIp1.Value = (decimal)ip[0];
            numIp2.Value = (decimal)ip[1];
            numIp3.Value = (decimal)ip[2];
            numIp4.Value = (decimal)ip[3];
        }
        private void SetGw(byte[] ip)
        {
            numGw1.Value = (decimal)ip[0];
            numGw2.Value = (decimal)ip[1];
            numGw3.Value = (decimal)ip[2];
            numGw4.Value = (decimal)ip[3];
        }
        private void SetSubnet(byte[] ip)
        {
            numSub1.Value = (decimal)ip[0];
            numSub2.Value = (decimal)ip[1];
            numSub3.Value = (decimal)ip[2];
            numSub4.Value = (decimal)ip[3];
        }
        #endregion

        /// <summary>
        /// This is the single model instance shared by the Config getter and setter; the getter
        /// mutates it in place.
        /// </summary>
        private Model.Common.ConnectivityConfig _config = new Model.Common.ConnectivityConfig();

        /// <summary>
        /// The local broker, site id, host name and location controls are hidden here and never
        /// made visible by this class's code. ClearFields runs last, so the default config flows
        /// through the Config setter into the controls.
        /// </summary>
        public ConnectivityConfig()
        {
            InitializeComponent();
            chkLocalBroker.Visible = false;
            lblLocalBroker.Visible = false;
            tblLocalBrokerIp.Visible = false;
            lblSiteID.Visible = false;
            txtSiteId.Visible = false;
            txtHostName.Visible = false;
            labelHostName.Visible = false;

            lblLocation.Visible = false;
            textLocation.Visible = false;

            chkWifi.Checked = false;
            chkDHCP.Checked = true;
            ShowWifi(chkWifi.Checked);
            ShowIp(!chkDHCP.Checked);

            txtSiteId.Text = Model.Common.SiteId;

            Model.Common.OnSiteIdChanged += Common_OnSiteIdChanged;
            EnableWiFi(false);
            EnableModem(false);
            ClearFields();
        }

        /// <summary>
        /// This only creates and styles the combo box; RefreshSiteIdControl is what adds it to the
        /// layout.
        /// </summary>
        private void CreateComboBoxForSiteIds()
        {
            _siteIds = new ComboBox();
            _siteIds.Font = new System.Drawing.Font("Arial", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
            _siteIds.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            _siteIds.ValueMember = "SiteName";
        }
        /// <summary>
        /// Both site-id controls are removed first, so exactly one is put back: the combo at column
        /// 1, row 6 when logged in, or the text box at column 3, row 6 otherwise. Sites are fetched
        /// from the web service on every call. For example, with site IDs 4, 7 and 9 and a login
        /// SiteId of "7", index 1 is selected. With no match the first site is selected, and an
        /// empty list leaves no selection.
        /// </summary>
        public void RefreshSiteIdControl()
        {
            if (_siteIds == null)
                CreateComboBoxForSiteIds();

            noFlickerTableLayout1.Controls.Remove(txtSiteId);
            noFlickerTableLayout1.Controls.Remove(_siteIds);

            if (Model.Common.NoiseWebService.IsLoggedIn())
            {
                var userSites = Model.Common.NoiseWebService.GetSites();
                _siteIds.Items.Clear();
                _siteIds.Items.AddRange(userSites.ToArray());
                noFlickerTableLayout1.Controls.Add(_siteIds, 1, 6);
                if (userSites.Exists(x => x.ID.ToString() == Model.NoiseWebService.Login.SiteId))
                    _siteIds.SelectedIndex = userSites.FindIndex(x => x.ID.ToString() == Model.NoiseWebService.Login.SiteId);
                else if (userSites.Count > 0)
                    _siteIds.SelectedIndex = 0;
            }
            else
                noFlickerTableLayout1.Controls.Add(txtSiteId, 3, 6);

        }

        /// <summary>
        /// Connecting a UDP socket sends no packet; it makes the OS pick a route to the probe
        /// address. LocalEndPoint then holds the IPv4 address of the interface that route would
        /// use. Any failure, such as having no route, returns "".
        /// </summary>
        public string GetLocalIPAddress()
        {
            var localIP = "";
            try
            {
                using (Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, 0))
                {
                    socket.Connect(Properties.Settings.Default.LocalIpProbeAddress, 65530);
                    IPEndPoint endPoint = socket.LocalEndPoint as IPEndPoint;
                    localIP = endPoint.Address.ToString();
                }
            }
            catch
            { }
            return localIP;
        }

        /// <summary>
        /// Builds a default config and assigns it through Config, so UpdateConfig repaints every
        /// control. The zero Ip, Sub and Gw arrays replace the designer's sample addresses with
        /// 0.0.0.0. The empty APN makes UpdateConfig uncheck the modem box, and chkModem is also
        /// set false explicitly afterwards.
        /// </summary>
        public void ClearFields()
        {
            Model.Common.ConnectivityConfig ConnectivityCfg = new Model.Common.ConnectivityConfig();
            DeviceInformation device = new DeviceInformation();

            ConnectivityCfg.Wifi = false;
            ConnectivityCfg.SSID = "";
            ConnectivityCfg.MAC = new byte[6];
            ConnectivityCfg.HostName = device.GetName;
            ConnectivityCfg.UpdatePeriod = 5;
            ConnectivityCfg.Location = "";
            ConnectivityCfg.Password = new byte[0];
            ConnectivityCfg.Dhcp = true;
            ConnectivityCfg.Ip = new byte[4];
            ConnectivityCfg.Sub = new byte[4];
            ConnectivityCfg.Gw = new byte[4];
            ConnectivityCfg.SiteId = ElreTec.Model.Common.SiteId;
            ConnectivityCfg.Url = Controller.Helpers.GetLocalIPAddress();
            ConnectivityCfg.User = "";
            ConnectivityCfg.Pass = "";
            ConnectivityCfg.Port = 1883;
            ConnectivityCfg.APN = "";
            Config = ConnectivityCfg;
            chkModem.Checked = false;
        }
        #region Event Handlers

        /// <summary>
        /// The event can be raised from another thread, so the call is marshalled with Invoke. The
        /// text is then read from Model.Common.SiteId rather than from the argument.
        /// </summary>
        private void Common_OnSiteIdChanged(string siteId)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Model.Common.SiteIdChanged(Common_OnSiteIdChanged), new object[] { siteId });
                return;
            }
            txtSiteId.Text = Model.Common.SiteId;
        }

        /// <summary>
        /// This toggles the WiFi and modem controls in opposition: checking WiFi calls
        /// EnableModem(false) and leaves chkModem disabled through EnableWiFi.
        /// </summary>
        private void chkWiifi_CheckedChanged(object sender, EventArgs e)
        {
            EnableWiFi(chkWifi.Checked);
            EnableModem(!chkWifi.Checked);
        }

        /// <summary>
        /// In modem mode the static address fields are disabled whatever the DHCP box says. Leaving
        /// modem mode re-enables DHCP and makes the address fields follow it again.
        /// </summary>
        private void chkModem_CheckedChanged(object sender, EventArgs e)
        {
            EnableModem(chkModem.Checked);
            EnableWiFi(false);
            chkWifi.Enabled = !chkModem.Checked;
            if (chkModem.Checked)
            {
                    ShowIp(false);
            }
            else
            {
                chkDHCP.Enabled = true;
                ShowIp(!chkDHCP.Checked);
            }
        }

        /// <summary>
        /// Enabling the modem disables the WiFi checkbox, all DHCP controls and the local broker
        /// checkbox; disabling it reverses each of these.
        /// </summary>
        private void EnableModem(bool enable)
        {
            txtAPN.Enabled = enable;
            lblAPN.Enabled = enable;
            chkWifi.Enabled = !enable;
            chkDHCP.Enabled = !enable;
            lblDHCP.Enabled = !enable;
            tblDHCP.Enabled = !enable;
            chkLocalBroker.Enabled = !enable;
        }

        /// <summary>
        /// ShowWifi and ShowIp read the checkboxes themselves; the argument only controls whether
        /// chkModem can be clicked.
        /// </summary>
        private void EnableWiFi(bool enable)
        {
            ShowWifi(chkWifi.Checked);
            ShowIp(!chkDHCP.Checked);
            chkModem.Enabled = !enable;
        }

        private void chkDhcp_CheckedChanged(object sender, EventArgs e)
        {
            ShowIp(!chkDHCP.Checked);
        }

        /// <summary>
        /// The local broker IP panel is enabled only when WiFi is shown and the local broker box is
        /// checked.
        /// </summary>
        private void ShowWifi(bool show)
        {
            lblSSID.Enabled = show;
            txtSSID.Enabled = show;
            lblWifiPassword.Enabled = show;
            txtWifiPassword.Enabled = show;
            btnWifiPassword.Enabled = show;
            labelHostName.Enabled = show;
            txtHostName.Enabled = show;
            labelMAC.Enabled = show;
            txtMAC.Enabled = show;

            tblWifiPassword.Enabled = show;
            chkDHCP.Enabled = show;
            chkLocalBroker.Enabled = show;
            tblLocalBrokerIp.Enabled = show ? chkLocalBroker.Checked : false;
        }

        /// <summary>
        /// Static address fields are enabled only when show is true, which callers pass as
        /// !chkDHCP.Checked.
        /// </summary>
        private void ShowIp(bool show)
        {
            lblIp.Enabled = show;
            lblSubnet.Enabled = show;
            lblGw.Enabled = show;
            tblGateway.Enabled = show;
            tblIp.Enabled = show;
            tblSubnet.Enabled = show;
        }

        /// <summary>
        /// The button text names the mode the next click switches to. A PasswordChar of '\0' shows
        /// the password in plain text.
        /// </summary>
        private void btnPassword_Click(object sender, EventArgs e)
        {
            if (txtWifiPassword.PasswordChar == '*')
            {
                btnWifiPassword.Text = "***";
                txtWifiPassword.PasswordChar = '\0';
            }
            else
            {
                btnWifiPassword.Text = "abc";
                txtWifiPassword.PasswordChar = '*';
            }
        }

        private void chkLocalBroker_CheckedChanged(object sender, EventArgs e)
        {
            tblLocalBrokerIp.Enabled = chkLocalBroker.Checked;
        }

        /// <summary>
        /// This handler is also attached to textLocation.Leave, so leaving the location box
        /// validates the site id text. An empty text and invalid characters each show their own
        /// dialog, and both can appear one after the other. IsValidSiteId returns the offending
        /// characters, or "" when the text is valid.
        /// </summary>
        private void txtSiteId_Leave(object sender, EventArgs e)
        {
            var invalidsiteids = Controller.Utility.IsValidSiteId(txtSiteId.Text);
            if (txtSiteId.Text == "")
            {
                SEdialog dlg = new SEdialog();
                dlg.ShowCancel = false;
                dlg.Title = "Site id cannot be empty";
                dlg.Message = "Please input a site id for your device.";
                dlg.ShowDialog();
            }
            if (invalidsiteids != "")
            {
                SEdialog dlg = new SEdialog();
                dlg.ShowCancel = false;
                dlg.Title = "Site id is not valid";
                dlg.Message = "Site id has some unsupported characters: " + invalidsiteids;
                dlg.ShowDialog();
            }
        }

        private void btnEAP_Click(object sender, EventArgs e)
        {
            EAP frm = new EAP();
            frm.ShowDialog();
        }

        private void txtSiteId_KeyPress(object sender, KeyPressEventArgs e)
        {
            System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex("[^a-zA-Z0-9\\b\\s]");
            if (r.IsMatch(e.KeyChar.ToString()))
                e.Handled = true;
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Designer layout: noFlickerTableLayout1 is a 4-column, 9-row grid, and row 6 holds the
        /// site-id slot that RefreshSiteIdControl swaps. The designer sets limits of 1..60 for the
        /// update period, 20 characters for site id, 15 for host name and 32 for location. It also
        /// wires the checkbox CheckChange handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConnectivityConfig));
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.txtAPN = new System.Windows.Forms.TextBox();
            this.tblLocalBroker = new NoFlickerTableLayout();
            this.chkLocalBroker = new SEcheckBox();
            this.lblLocalBroker = new System.Windows.Forms.Label();
            this.tblLocalBrokerIp = new NoFlickerTableLayout();
            this.numLocalIp4 = new System.Windows.Forms.NumericUpDown();
            this.numLocalIp2 = new System.Windows.Forms.NumericUpDown();
            this.numLocalIp1 = new System.Windows.Forms.NumericUpDown();
            this.numLocalIp3 = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownUpdatePeriod = new System.Windows.Forms.NumericUpDown();
            this.lblSiteID = new System.Windows.Forms.Label();
            this.chkModem = new SEcheckBox();
            this.lblAPN = new System.Windows.Forms.Label();
            this.txtSiteId = new System.Windows.Forms.TextBox();
            this.tblGateway = new NoFlickerTableLayout();
            this.numGw4 = new System.Windows.Forms.NumericUpDown();
            this.numGw3 = new System.Windows.Forms.NumericUpDown();
            this.numGw2 = new System.Windows.Forms.NumericUpDown();
            this.numGw1 = new System.Windows.Forms.NumericUpDown();
            this.lblGw = new System.Windows.Forms.Label();
            this.tblSubnet = new NoFlickerTableLayout();
            this.numSub4 = new System.Windows.Forms.NumericUpDown();
            this.numSub3 = new System.Windows.Forms.NumericUpDown();
            this.numSub2 = new System.Windows.Forms.NumericUpDown();
            this.numSub1 = new System.Windows.Forms.NumericUpDown();
            this.lblSubnet = new System.Windows.Forms.Label();
            this.tblIp = new NoFlickerTableLayout();
            this.numIp1 = new System.Windows.Forms.NumericUpDown();
            this.numIp2 = new System.Windows.Forms.NumericUpDown();
            this.numIp3 = new System.Windows.Forms.NumericUpDown();
            this.numIp4 = new System.Windows.Forms.NumericUpDown();
            this.lblIp = new System.Windows.Forms.Label();
            this.lblDHCP = new System.Windows.Forms.Label();
            this.chkDHCP = new SEcheckBox();
            this.tblWifiPassword = new NoFlickerTableLayout();
            this.btnWifiPassword = new System.Windows.Forms.Button();
            this.txtWifiPassword = new System.Windows.Forms.TextBox();
            this.lblWifiPassword = new System.Windows.Forms.Label();
            this.txtSSID = new System.Windows.Forms.TextBox();
            this.lblSSID = new System.Windows.Forms.Label();
            this.txtMAC = new System.Windows.Forms.TextBox();
            this.labelMAC = new System.Windows.Forms.Label();
            this.txtHostName = new System.Windows.Forms.TextBox();
            this.labelHostName = new System.Windows.Forms.Label();
            this.lblUpdatePeriod = new System.Windows.Forms.Label();
            this.chkWifi = new SEcheckBox();
            this.noFlickerTableLayout1 = new NoFlickerTableLayout();
            this.lblLocation = new System.Windows.Forms.Label();
            this.tblWiFi = new NoFlickerTableLayout();
            this.lblWiFi = new System.Windows.Forms.Label();
            this.textLocation = new System.Windows.Forms.TextBox();
            this.tblModem = new NoFlickerTableLayout();
            this.lblModem = new System.Windows.Forms.Label();
            this.tblDHCP = new NoFlickerTableLayout();
            this.tblLocalBroker.SuspendLayout();
            this.tblLocalBrokerIp.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numLocalIp4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numLocalIp2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numLocalIp1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numLocalIp3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownUpdatePeriod)).BeginInit();
            this.tblGateway.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numGw4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numGw3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numGw2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numGw1)).BeginInit();
            this.tblSubnet.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numSub4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numSub3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numSub2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numSub1)).BeginInit();
            this.tblIp.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numIp1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numIp2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numIp3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numIp4)).BeginInit();
            this.tblWifiPassword.SuspendLayout();
            this.noFlickerTableLayout1.SuspendLayout();
            this.tblWiFi.SuspendLayout();
            this.tblModem.SuspendLayout();
            this.tblDHCP.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtAPN
            // 
            this.txtAPN.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtAPN.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtAPN.Location = new System.Drawing.Point(228, 242);
            this.txtAPN.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.txtAPN.Name = "txtAPN";
            this.txtAPN.Size = new System.Drawing.Size(335, 22);
            this.txtAPN.TabIndex = 42;
            this.toolTip1.SetToolTip(this.txtAPN, "Give the APN name of your SIM card provider");
            // 
            // tblLocalBroker
            // 
            this.tblLocalBroker.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tblLocalBroker.ColumnCount = 2;
            this.tblLocalBroker.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 78.68021F));
            this.tblLocalBroker.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 21.3198F));
            this.tblLocalBroker.Controls.Add(this.chkLocalBroker, 1, 0);
            this.tblLocalBroker.Controls.Add(this.lblLocalBroker, 0, 0);
            this.tblLocalBroker.Location = new System.Drawing.Point(563, 168);
            this.tblLocalBroker.Margin = new System.Windows.Forms.Padding(0);
            this.tblLocalBroker.Name = "tblLocalBroker";
            this.tblLocalBroker.RowCount = 1;
            this.tblLocalBroker.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblLocalBroker.Size = new System.Drawing.Size(225, 38);
            this.tblLocalBroker.TabIndex = 7;
            this.toolTip1.SetToolTip(this.tblLocalBroker, "Local broker means sending the devices to a broker on this network. Typically this PC");
            // 
            // chkLocalBroker
            // 
            this.chkLocalBroker.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("chkLocalBroker.BackgroundImage")));
            this.chkLocalBroker.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.chkLocalBroker.Checked = true;
            this.chkLocalBroker.Location = new System.Drawing.Point(180, 3);
            this.chkLocalBroker.Name = "chkLocalBroker";
            this.chkLocalBroker.Size = new System.Drawing.Size(27, 30);
            this.chkLocalBroker.TabIndex = 8;
            this.chkLocalBroker.CheckedChanged += new SEcheckBox.CheckChange(this.chkLocalBroker_CheckedChanged);
            // 
            // lblLocalBroker
            // 
            this.lblLocalBroker.AutoSize = true;
            this.lblLocalBroker.BackColor = System.Drawing.Color.Transparent;
            this.lblLocalBroker.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLocalBroker.Location = new System.Drawing.Point(3, 6);
            this.lblLocalBroker.Margin = new System.Windows.Forms.Padding(3, 6, 3, 10);
            this.lblLocalBroker.Name = "lblLocalBroker";
            this.lblLocalBroker.Size = new System.Drawing.Size(150, 18);
            this.lblLocalBroker.TabIndex = 41;
            this.lblLocalBroker.Text = "Local broker IP Addr";
            this.toolTip1.SetToolTip(this.lblLocalBroker, "Local broker means sending the devices to a broker on this network. Typically this PC");
            // 
            // tblLocalBrokerIp
            // 
            this.tblLocalBrokerIp.AutoSize = true;
            this.tblLocalBrokerIp.ColumnCount = 4;
            this.tblLocalBrokerIp.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblLocalBrokerIp.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblLocalBrokerIp.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblLocalBrokerIp.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblLocalBrokerIp.Controls.Add(this.numLocalIp4, 3, 0);
            this.tblLocalBrokerIp.Controls.Add(this.numLocalIp2, 1, 0);
            this.tblLocalBrokerIp.Controls.Add(this.numLocalIp1, 0, 0);
            this.tblLocalBrokerIp.Controls.Add(this.numLocalIp3, 2, 0);
            this.tblLocalBrokerIp.Location = new System.Drawing.Point(788, 173);
            this.tblLocalBrokerIp.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.tblLocalBrokerIp.Name = "tblLocalBrokerIp";
            this.tblLocalBrokerIp.RowCount = 1;
            this.tblLocalBrokerIp.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblLocalBrokerIp.Size = new System.Drawing.Size(204, 26);
            this.tblLocalBrokerIp.TabIndex = 9;
            this.toolTip1.SetToolTip(this.tblLocalBrokerIp, "Local broker means sending the devices to a broker on this network. Typically this PC");
            // 
            // numLocalIp4
            // 
            this.numLocalIp4.Location = new System.Drawing.Point(156, 3);
            this.numLocalIp4.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.numLocalIp4.Name = "numLocalIp4";
            this.numLocalIp4.Size = new System.Drawing.Size(45, 20);
            this.numLocalIp4.TabIndex = 3;
            this.toolTip1.SetToolTip(this.numLocalIp4, "Local broker means sending the devices to a broker on this network. Typically this PC");
            this.numLocalIp4.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // numLocalIp2
            // 
            this.numLocalIp2.Location = new System.Drawing.Point(54, 3);
            this.numLocalIp2.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.numLocalIp2.Name = "numLocalIp2";
            this.numLocalIp2.Size = new System.Drawing.Size(45, 20);
            this.numLocalIp2.TabIndex = 1;
            this.toolTip1.SetToolTip(this.numLocalIp2, "Local broker means sending the devices to a broker on this network. Typically this PC");
            this.numLocalIp2.Value = new decimal(new int[] { 168, 0, 0, 0 });
            // 
            // numLocalIp1
            // 
            this.numLocalIp1.Location = new System.Drawing.Point(3, 3);
            this.numLocalIp1.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.numLocalIp1.Name = "numLocalIp1";
            this.numLocalIp1.Size = new System.Drawing.Size(45, 20);
            this.numLocalIp1.TabIndex = 0;
            this.toolTip1.SetToolTip(this.numLocalIp1, "Local broker means sending the devices to a broker on this network. Typically this PC");
            this.numLocalIp1.Value = new decimal(new int[] { 192, 0, 0, 0 });
            // 
            // numLocalIp3
            // 
            this.numLocalIp3.Location = new System.Drawing.Point(105, 3);
            this.numLocalIp3.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.numLocalIp3.Name = "numLocalIp3";
            this.numLocalIp3.Size = new System.Drawing.Size(45, 20);
            this.numLocalIp3.TabIndex = 2;
            this.toolTip1.SetToolTip(this.numLocalIp3, "Local broker means sending the devices to a broker on this network. Typically this PC");
            // 
            // numericUpDownUpdatePeriod
            // 
            this.numericUpDownUpdatePeriod.CausesValidation = false;
            this.numericUpDownUpdatePeriod.Location = new System.Drawing.Point(228, 3);
            this.numericUpDownUpdatePeriod.Maximum = new decimal(new int[] { 60, 0, 0, 0 });
            this.numericUpDownUpdatePeriod.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numericUpDownUpdatePeriod.Name = "numericUpDownUpdatePeriod";
            this.numericUpDownUpdatePeriod.Size = new System.Drawing.Size(45, 20);
            this.numericUpDownUpdatePeriod.TabIndex = 44;
            this.numericUpDownUpdatePeriod.Tag = "";
            this.toolTip1.SetToolTip(this.numericUpDownUpdatePeriod, "Update Period in seconds");
            this.numericUpDownUpdatePeriod.Value = new decimal(new int[] { 5, 0, 0, 0 });
            // 
            // lblSiteID
            // 
            this.lblSiteID.AutoSize = true;
            this.lblSiteID.BackColor = System.Drawing.Color.Transparent;
            this.lblSiteID.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSiteID.Location = new System.Drawing.Point(566, 210);
            this.lblSiteID.Margin = new System.Windows.Forms.Padding(3, 4, 3, 10);
            this.lblSiteID.Name = "lblSiteID";
            this.lblSiteID.Size = new System.Drawing.Size(59, 18);
            this.lblSiteID.TabIndex = 40;
            this.lblSiteID.Text = "Site ID:";
            // 
            // chkModem
            // 
            this.chkModem.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("chkModem.BackgroundImage")));
            this.chkModem.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.chkModem.Checked = true;
            this.chkModem.Location = new System.Drawing.Point(180, 3);
            this.chkModem.Name = "chkModem";
            this.chkModem.Size = new System.Drawing.Size(27, 27);
            this.chkModem.TabIndex = 8;
            this.chkModem.CheckedChanged += new SEcheckBox.CheckChange(this.chkModem_CheckedChanged);
            // 
            // lblAPN
            // 
            this.lblAPN.AutoSize = true;
            this.lblAPN.BackColor = System.Drawing.Color.Transparent;
            this.lblAPN.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAPN.Location = new System.Drawing.Point(3, 243);
            this.lblAPN.Margin = new System.Windows.Forms.Padding(3, 4, 3, 10);
            this.lblAPN.Name = "lblAPN";
            this.lblAPN.Size = new System.Drawing.Size(45, 18);
            this.lblAPN.TabIndex = 41;
            this.lblAPN.Text = "APN:";
            // 
            // txtSiteId
            // 
            this.txtSiteId.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSiteId.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtSiteId.Location = new System.Drawing.Point(791, 209);
            this.txtSiteId.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.txtSiteId.MaxLength = 20;
            this.txtSiteId.Name = "txtSiteId";
            this.txtSiteId.Size = new System.Drawing.Size(337, 22);
            this.txtSiteId.TabIndex = 7;
            this.txtSiteId.Leave += new System.EventHandler(this.txtSiteId_Leave);
            // 
            // tblGateway
            // 
            this.tblGateway.AutoSize = true;
            this.tblGateway.ColumnCount = 4;
            this.tblGateway.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblGateway.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblGateway.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblGateway.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblGateway.Controls.Add(this.numGw4, 3, 0);
            this.tblGateway.Controls.Add(this.numGw3, 2, 0);
            this.tblGateway.Controls.Add(this.numGw2, 1, 0);
            this.tblGateway.Controls.Add(this.numGw1, 0, 0);
            this.tblGateway.Location = new System.Drawing.Point(788, 130);
            this.tblGateway.Margin = new System.Windows.Forms.Padding(0);
            this.tblGateway.Name = "tblGateway";
            this.tblGateway.RowCount = 1;
            this.tblGateway.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblGateway.Size = new System.Drawing.Size(204, 26);
            this.tblGateway.TabIndex = 6;
            // 
            // numGw4
            // 
            this.numGw4.Location = new System.Drawing.Point(156, 3);
            this.numGw4.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.numGw4.Name = "numGw4";
            this.numGw4.Size = new System.Drawing.Size(45, 20);
            this.numGw4.TabIndex = 3;
            this.numGw4.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // numGw3
            // 
            this.numGw3.Location = new System.Drawing.Point(105, 3);
            this.numGw3.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.numGw3.Name = "numGw3";
            this.numGw3.Size = new System.Drawing.Size(45, 20);
            this.numGw3.TabIndex = 2;
            // 
            // numGw2
            // 
            this.numGw2.Location = new System.Drawing.Point(54, 3);
            this.numGw2.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.numGw2.Name = "numGw2";
            this.numGw2.Size = new System.Drawing.Size(45, 20);
            this.numGw2.TabIndex = 1;
            this.numGw2.Value = new decimal(new int[] { 168, 0, 0, 0 });
            // 
            // numGw1
            // 
            this.numGw1.Location = new System.Drawing.Point(3, 3);
            this.numGw1.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.numGw1.Name = "numGw1";
            this.numGw1.Size = new System.Drawing.Size(45, 20);
            this.numGw1.TabIndex = 0;
            this.numGw1.Value = new decimal(new int[] { 192, 0, 0, 0 });
            // 
            // lblGw
            // 
            this.lblGw.AutoSize = true;
            this.lblGw.BackColor = System.Drawing.Color.Transparent;
            this.lblGw.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblGw.Location = new System.Drawing.Point(566, 134);
            this.lblGw.Margin = new System.Windows.Forms.Padding(3, 4, 3, 10);
            this.lblGw.Name = "lblGw";
            this.lblGw.Size = new System.Drawing.Size(73, 18);
            this.lblGw.TabIndex = 38;
            this.lblGw.Text = "Gateway:";
            // 
            // tblSubnet
            // 
            this.tblSubnet.AutoSize = true;
            this.tblSubnet.ColumnCount = 4;
            this.tblSubnet.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblSubnet.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblSubnet.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblSubnet.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblSubnet.Controls.Add(this.numSub4, 3, 0);
            this.tblSubnet.Controls.Add(this.numSub3, 2, 0);
            this.tblSubnet.Controls.Add(this.numSub2, 1, 0);
            this.tblSubnet.Controls.Add(this.numSub1, 0, 0);
            this.tblSubnet.Location = new System.Drawing.Point(788, 98);
            this.tblSubnet.Margin = new System.Windows.Forms.Padding(0);
            this.tblSubnet.Name = "tblSubnet";
            this.tblSubnet.RowCount = 1;
            this.tblSubnet.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblSubnet.Size = new System.Drawing.Size(204, 26);
            this.tblSubnet.TabIndex = 5;
            // 
            // numSub4
            // 
            this.numSub4.Location = new System.Drawing.Point(156, 3);
            this.numSub4.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.numSub4.Name = "numSub4";
            this.numSub4.Size = new System.Drawing.Size(45, 20);
            this.numSub4.TabIndex = 3;
            // 
            // numSub3
            // 
            this.numSub3.Location = new System.Drawing.Point(105, 3);
            this.numSub3.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.numSub3.Name = "numSub3";
            this.numSub3.Size = new System.Drawing.Size(45, 20);
            this.numSub3.TabIndex = 2;
            this.numSub3.Value = new decimal(new int[] { 255, 0, 0, 0 });
            // 
            // numSub2
            // 
            this.numSub2.Location = new System.Drawing.Point(54, 3);
            this.numSub2.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.numSub2.Name = "numSub2";
            this.numSub2.Size = new System.Drawing.Size(45, 20);
            this.numSub2.TabIndex = 1;
            this.numSub2.Value = new decimal(new int[] { 255, 0, 0, 0 });
            // 
            // numSub1
            // 
            this.numSub1.Location = new System.Drawing.Point(3, 3);
            this.numSub1.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.numSub1.Name = "numSub1";
            this.numSub1.Size = new System.Drawing.Size(45, 20);
            this.numSub1.TabIndex = 0;
            this.numSub1.Value = new decimal(new int[] { 255, 0, 0, 0 });
            // 
            // lblSubnet
            // 
            this.lblSubnet.AutoSize = true;
            this.lblSubnet.BackColor = System.Drawing.Color.Transparent;
            this.lblSubnet.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSubnet.Location = new System.Drawing.Point(566, 102);
            this.lblSubnet.Margin = new System.Windows.Forms.Padding(3, 4, 3, 10);
            this.lblSubnet.Name = "lblSubnet";
            this.lblSubnet.Size = new System.Drawing.Size(103, 18);
            this.lblSubnet.TabIndex = 34;
            this.lblSubnet.Text = "Subnet mask:";
            // 
            // tblIp
            // 
            this.tblIp.AutoSize = true;
            this.tblIp.ColumnCount = 4;
            this.tblIp.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblIp.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblIp.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblIp.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblIp.Controls.Add(this.numIp1, 0, 0);
            this.tblIp.Controls.Add(this.numIp2, 1, 0);
            this.tblIp.Controls.Add(this.numIp3, 2, 0);
            this.tblIp.Controls.Add(this.numIp4, 3, 0);
            this.tblIp.Location = new System.Drawing.Point(788, 66);
            this.tblIp.Margin = new System.Windows.Forms.Padding(0);
            this.tblIp.Name = "tblIp";
            this.tblIp.RowCount = 1;
            this.tblIp.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblIp.Size = new System.Drawing.Size(204, 26);
            this.tblIp.TabIndex = 4;
            // 
            // numIp1
            // 
            this.numIp1.Location = new System.Drawing.Point(3, 3);
            this.numIp1.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.numIp1.Name = "numIp1";
            this.numIp1.Size = new System.Drawing.Size(45, 20);
            this.numIp1.TabIndex = 0;
            this.numIp1.Value = new decimal(new int[] { 192, 0, 0, 0 });
            // 
            // numIp2
            // 
            this.numIp2.Location = new System.Drawing.Point(54, 3);
            this.numIp2.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.numIp2.Name = "numIp2";
            this.numIp2.Size = new System.Drawing.Size(45, 20);
            this.numIp2.TabIndex = 1;
            this.numIp2.Value = new decimal(new int[] { 168, 0, 0, 0 });
            // 
            // numIp3
            // 
            this.numIp3.Location = new System.Drawing.Point(105, 3);
            this.numIp3.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.numIp3.Name = "numIp3";
            this.numIp3.Size = new System.Drawing.Size(45, 20);
            this.numIp3.TabIndex = 2;
            // 
            // numIp4
            // 
            this.numIp4.Location = new System.Drawing.Point(156, 3);
            this.numIp4.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.numIp4.Name = "numIp4";
            this.numIp4.Size = new System.Drawing.Size(45, 20);
            this.numIp4.TabIndex = 3;
            this.numIp4.Value = new decimal(new int[] { 2, 0, 0, 0 });
            // 
            // lblIp
            // 
            this.lblIp.AutoSize = true;
            this.lblIp.BackColor = System.Drawing.Color.Transparent;
            this.lblIp.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblIp.Location = new System.Drawing.Point(566, 70);
            this.lblIp.Margin = new System.Windows.Forms.Padding(3, 4, 3, 10);
            this.lblIp.Name = "lblIp";
            this.lblIp.Size = new System.Drawing.Size(87, 18);
            this.lblIp.TabIndex = 33;
            this.lblIp.Text = "IP address:";
            // 
            // lblDHCP
            // 
            this.lblDHCP.AutoSize = true;
            this.lblDHCP.BackColor = System.Drawing.Color.Transparent;
            this.lblDHCP.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDHCP.Location = new System.Drawing.Point(3, 4);
            this.lblDHCP.Margin = new System.Windows.Forms.Padding(3, 4, 3, 10);
            this.lblDHCP.Name = "lblDHCP";
            this.lblDHCP.Size = new System.Drawing.Size(58, 18);
            this.lblDHCP.TabIndex = 25;
            this.lblDHCP.Text = "DHCP:";
            // 
            // chkDHCP
            // 
            this.chkDHCP.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("chkDHCP.BackgroundImage")));
            this.chkDHCP.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.chkDHCP.Checked = true;
            this.chkDHCP.Location = new System.Drawing.Point(181, 3);
            this.chkDHCP.Name = "chkDHCP";
            this.chkDHCP.Size = new System.Drawing.Size(27, 27);
            this.chkDHCP.TabIndex = 3;
            this.chkDHCP.CheckedChanged += new SEcheckBox.CheckChange(this.chkDhcp_CheckedChanged);
            // 
            // tblWifiPassword
            // 
            this.tblWifiPassword.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tblWifiPassword.ColumnCount = 2;
            this.tblWifiPassword.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 75.24272F));
            this.tblWifiPassword.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 24.75728F));
            this.tblWifiPassword.Controls.Add(this.btnWifiPassword, 1, 0);
            this.tblWifiPassword.Controls.Add(this.txtWifiPassword, 0, 0);
            this.tblWifiPassword.Location = new System.Drawing.Point(225, 130);
            this.tblWifiPassword.Margin = new System.Windows.Forms.Padding(0);
            this.tblWifiPassword.Name = "tblWifiPassword";
            this.tblWifiPassword.RowCount = 1;
            this.tblWifiPassword.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tblWifiPassword.Size = new System.Drawing.Size(338, 38);
            this.tblWifiPassword.TabIndex = 2;
            // 
            // btnWifiPassword
            // 
            this.btnWifiPassword.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnWifiPassword.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnWifiPassword.Location = new System.Drawing.Point(257, 3);
            this.btnWifiPassword.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.btnWifiPassword.MaximumSize = new System.Drawing.Size(0, 22);
            this.btnWifiPassword.Name = "btnWifiPassword";
            this.btnWifiPassword.Size = new System.Drawing.Size(81, 22);
            this.btnWifiPassword.TabIndex = 4;
            this.btnWifiPassword.Text = "abc";
            this.btnWifiPassword.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnWifiPassword.UseVisualStyleBackColor = true;
            this.btnWifiPassword.Click += new System.EventHandler(this.btnPassword_Click);
            // 
            // txtWifiPassword
            // 
            this.txtWifiPassword.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtWifiPassword.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtWifiPassword.Location = new System.Drawing.Point(3, 3);
            this.txtWifiPassword.Name = "txtWifiPassword";
            this.txtWifiPassword.PasswordChar = '*';
            this.txtWifiPassword.Size = new System.Drawing.Size(248, 22);
            this.txtWifiPassword.TabIndex = 2;
            // 
            // lblWifiPassword
            // 
            this.lblWifiPassword.AutoSize = true;
            this.lblWifiPassword.BackColor = System.Drawing.Color.Transparent;
            this.lblWifiPassword.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblWifiPassword.Location = new System.Drawing.Point(3, 134);
            this.lblWifiPassword.Margin = new System.Windows.Forms.Padding(3, 4, 3, 10);
            this.lblWifiPassword.Name = "lblWifiPassword";
            this.lblWifiPassword.Size = new System.Drawing.Size(82, 18);
            this.lblWifiPassword.TabIndex = 27;
            this.lblWifiPassword.Text = "Password:";
            // 
            // txtSSID
            // 
            this.txtSSID.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSSID.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtSSID.Location = new System.Drawing.Point(228, 101);
            this.txtSSID.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.txtSSID.Name = "txtSSID";
            this.txtSSID.Size = new System.Drawing.Size(335, 22);
            this.txtSSID.TabIndex = 1;
            // 
            // lblSSID
            // 
            this.lblSSID.AutoSize = true;
            this.lblSSID.BackColor = System.Drawing.Color.Transparent;
            this.lblSSID.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSSID.Location = new System.Drawing.Point(3, 102);
            this.lblSSID.Margin = new System.Windows.Forms.Padding(3, 4, 3, 10);
            this.lblSSID.Name = "lblSSID";
            this.lblSSID.Size = new System.Drawing.Size(120, 18);
            this.lblSSID.TabIndex = 26;
            this.lblSSID.Text = "Network (SSID):";
            // 
            // txtMAC
            // 
            this.txtMAC.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtMAC.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtMAC.Location = new System.Drawing.Point(228, 69);
            this.txtMAC.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.txtMAC.Name = "txtMAC";
            this.txtMAC.ReadOnly = true;
            this.txtMAC.Size = new System.Drawing.Size(335, 22);
            this.txtMAC.TabIndex = 42;
            // 
            // labelMAC
            // 
            this.labelMAC.AutoSize = true;
            this.labelMAC.BackColor = System.Drawing.Color.Transparent;
            this.labelMAC.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelMAC.Location = new System.Drawing.Point(3, 70);
            this.labelMAC.Margin = new System.Windows.Forms.Padding(3, 4, 3, 10);
            this.labelMAC.Name = "labelMAC";
            this.labelMAC.Size = new System.Drawing.Size(48, 18);
            this.labelMAC.TabIndex = 28;
            this.labelMAC.Text = "MAC:";
            // 
            // txtHostName
            // 
            this.txtHostName.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtHostName.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtHostName.Location = new System.Drawing.Point(228, 171);
            this.txtHostName.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.txtHostName.MaxLength = 15;
            this.txtHostName.Name = "txtHostName";
            this.txtHostName.Size = new System.Drawing.Size(335, 22);
            this.txtHostName.TabIndex = 42;
            // 
            // labelHostName
            // 
            this.labelHostName.AutoSize = true;
            this.labelHostName.BackColor = System.Drawing.Color.Transparent;
            this.labelHostName.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelHostName.Location = new System.Drawing.Point(3, 172);
            this.labelHostName.Margin = new System.Windows.Forms.Padding(3, 4, 3, 10);
            this.labelHostName.Name = "labelHostName";
            this.labelHostName.Size = new System.Drawing.Size(171, 18);
            this.labelHostName.TabIndex = 28;
            this.labelHostName.Text = "Noisemeter HostName:";
            // 
            // lblUpdatePeriod
            // 
            this.lblUpdatePeriod.AutoSize = true;
            this.lblUpdatePeriod.BackColor = System.Drawing.Color.Transparent;
            this.lblUpdatePeriod.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblUpdatePeriod.Location = new System.Drawing.Point(3, 4);
            this.lblUpdatePeriod.Margin = new System.Windows.Forms.Padding(3, 4, 3, 10);
            this.lblUpdatePeriod.Name = "lblUpdatePeriod";
            this.lblUpdatePeriod.Size = new System.Drawing.Size(110, 18);
            this.lblUpdatePeriod.TabIndex = 28;
            this.lblUpdatePeriod.Text = "UpdatePeriod:";
            // 
            // chkWifi
            // 
            this.chkWifi.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("chkWifi.BackgroundImage")));
            this.chkWifi.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.chkWifi.Checked = false;
            this.chkWifi.Location = new System.Drawing.Point(180, 3);
            this.chkWifi.Name = "chkWifi";
            this.chkWifi.Size = new System.Drawing.Size(27, 26);
            this.chkWifi.TabIndex = 0;
            this.chkWifi.CheckedChanged += new SEcheckBox.CheckChange(this.chkWiifi_CheckedChanged);
            // 
            // noFlickerTableLayout1
            // 
            this.noFlickerTableLayout1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.noFlickerTableLayout1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.noFlickerTableLayout1.ColumnCount = 4;
            this.noFlickerTableLayout1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.noFlickerTableLayout1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 30F));
            this.noFlickerTableLayout1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.noFlickerTableLayout1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 30F));
            this.noFlickerTableLayout1.Controls.Add(this.lblUpdatePeriod, 0, 0);
            this.noFlickerTableLayout1.Controls.Add(this.numericUpDownUpdatePeriod, 1, 0);
            this.noFlickerTableLayout1.Controls.Add(this.labelMAC, 0, 2);
            this.noFlickerTableLayout1.Controls.Add(this.lblSSID, 0, 3);
            this.noFlickerTableLayout1.Controls.Add(this.lblWifiPassword, 0, 4);
            this.noFlickerTableLayout1.Controls.Add(this.txtMAC, 1, 2);
            this.noFlickerTableLayout1.Controls.Add(this.txtSSID, 1, 3);
            this.noFlickerTableLayout1.Controls.Add(this.tblWifiPassword, 1, 4);
            this.noFlickerTableLayout1.Controls.Add(this.txtSiteId, 3, 6);
            this.noFlickerTableLayout1.Controls.Add(this.lblLocation, 2, 7);
            this.noFlickerTableLayout1.Controls.Add(this.tblWiFi, 0, 1);
            this.noFlickerTableLayout1.Controls.Add(this.textLocation, 3, 7);
            this.noFlickerTableLayout1.Controls.Add(this.lblAPN, 0, 7);
            this.noFlickerTableLayout1.Controls.Add(this.txtAPN, 1, 7);
            this.noFlickerTableLayout1.Controls.Add(this.tblModem, 0, 6);
            this.noFlickerTableLayout1.Controls.Add(this.labelHostName, 0, 5);
            this.noFlickerTableLayout1.Controls.Add(this.txtHostName, 1, 5);
            this.noFlickerTableLayout1.Controls.Add(this.tblLocalBroker, 2, 5);
            this.noFlickerTableLayout1.Controls.Add(this.tblLocalBrokerIp, 3, 5);
            this.noFlickerTableLayout1.Controls.Add(this.lblGw, 2, 4);
            this.noFlickerTableLayout1.Controls.Add(this.lblSubnet, 2, 3);
            this.noFlickerTableLayout1.Controls.Add(this.lblIp, 2, 2);
            this.noFlickerTableLayout1.Controls.Add(this.tblGateway, 3, 4);
            this.noFlickerTableLayout1.Controls.Add(this.tblSubnet, 3, 3);
            this.noFlickerTableLayout1.Controls.Add(this.tblIp, 3, 2);
            this.noFlickerTableLayout1.Controls.Add(this.lblSiteID, 2, 6);
            this.noFlickerTableLayout1.Controls.Add(this.tblDHCP, 2, 1);
            this.noFlickerTableLayout1.Location = new System.Drawing.Point(0, 0);
            this.noFlickerTableLayout1.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.noFlickerTableLayout1.Name = "noFlickerTableLayout1";
            this.noFlickerTableLayout1.RowCount = 9;
            this.noFlickerTableLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.noFlickerTableLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.noFlickerTableLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.noFlickerTableLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.noFlickerTableLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.noFlickerTableLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.noFlickerTableLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.noFlickerTableLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.noFlickerTableLayout1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.noFlickerTableLayout1.Size = new System.Drawing.Size(1128, 265);
            this.noFlickerTableLayout1.TabIndex = 0;
            // 
            // lblLocation
            // 
            this.lblLocation.AutoSize = true;
            this.lblLocation.BackColor = System.Drawing.Color.Transparent;
            this.lblLocation.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLocation.Location = new System.Drawing.Point(566, 243);
            this.lblLocation.Margin = new System.Windows.Forms.Padding(3, 4, 3, 10);
            this.lblLocation.Name = "lblLocation";
            this.lblLocation.Size = new System.Drawing.Size(72, 18);
            this.lblLocation.TabIndex = 40;
            this.lblLocation.Text = "Location:";
            // 
            // tblWiFi
            // 
            this.tblWiFi.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tblWiFi.ColumnCount = 2;
            this.tblWiFi.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 78.71622F));
            this.tblWiFi.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 21.28378F));
            this.tblWiFi.Controls.Add(this.lblWiFi, 0, 0);
            this.tblWiFi.Controls.Add(this.chkWifi, 1, 0);
            this.tblWiFi.Location = new System.Drawing.Point(0, 32);
            this.tblWiFi.Margin = new System.Windows.Forms.Padding(0);
            this.tblWiFi.Name = "tblWiFi";
            this.tblWiFi.RowCount = 1;
            this.tblWiFi.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tblWiFi.Size = new System.Drawing.Size(225, 34);
            this.tblWiFi.TabIndex = 42;
            // 
            // lblWiFi
            // 
            this.lblWiFi.AutoSize = true;
            this.lblWiFi.BackColor = System.Drawing.Color.Transparent;
            this.lblWiFi.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblWiFi.Location = new System.Drawing.Point(3, 4);
            this.lblWiFi.Margin = new System.Windows.Forms.Padding(3, 4, 3, 10);
            this.lblWiFi.Name = "lblWiFi";
            this.lblWiFi.Size = new System.Drawing.Size(41, 18);
            this.lblWiFi.TabIndex = 40;
            this.lblWiFi.Text = "WiFi";
            // 
            // textLocation
            // 
            this.textLocation.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textLocation.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textLocation.Location = new System.Drawing.Point(791, 242);
            this.textLocation.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.textLocation.MaxLength = 32;
            this.textLocation.Name = "textLocation";
            this.textLocation.Size = new System.Drawing.Size(337, 22);
            this.textLocation.TabIndex = 7;
            this.textLocation.Leave += new System.EventHandler(this.txtSiteId_Leave);
            // 
            // tblModem
            // 
            this.tblModem.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tblModem.ColumnCount = 2;
            this.tblModem.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 78.71622F));
            this.tblModem.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 21.28378F));
            this.tblModem.Controls.Add(this.chkModem, 1, 0);
            this.tblModem.Controls.Add(this.lblModem, 0, 0);
            this.tblModem.Location = new System.Drawing.Point(0, 206);
            this.tblModem.Margin = new System.Windows.Forms.Padding(0);
            this.tblModem.Name = "tblModem";
            this.tblModem.RowCount = 1;
            this.tblModem.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tblModem.Size = new System.Drawing.Size(225, 33);
            this.tblModem.TabIndex = 42;
            // 
            // lblModem
            // 
            this.lblModem.AutoSize = true;
            this.lblModem.BackColor = System.Drawing.Color.Transparent;
            this.lblModem.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblModem.Location = new System.Drawing.Point(3, 4);
            this.lblModem.Margin = new System.Windows.Forms.Padding(3, 4, 3, 10);
            this.lblModem.Name = "lblModem";
            this.lblModem.Size = new System.Drawing.Size(61, 18);
            this.lblModem.TabIndex = 40;
            this.lblModem.Text = "Modem";
            // 
            // tblDHCP
            // 
            this.tblDHCP.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tblDHCP.ColumnCount = 2;
            this.tblDHCP.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 79.11111F));
            this.tblDHCP.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20.88889F));
            this.tblDHCP.Controls.Add(this.lblDHCP, 0, 0);
            this.tblDHCP.Controls.Add(this.chkDHCP, 1, 0);
            this.tblDHCP.Location = new System.Drawing.Point(563, 32);
            this.tblDHCP.Margin = new System.Windows.Forms.Padding(0);
            this.tblDHCP.Name = "tblDHCP";
            this.tblDHCP.RowCount = 1;
            this.tblDHCP.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tblDHCP.Size = new System.Drawing.Size(225, 34);
            this.tblDHCP.TabIndex = 42;
            // 
            // ConnectivityConfig
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.noFlickerTableLayout1);
            this.Name = "ConnectivityConfig";
            this.Size = new System.Drawing.Size(1128, 265);
            this.tblLocalBroker.ResumeLayout(false);
            this.tblLocalBroker.PerformLayout();
            this.tblLocalBrokerIp.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numLocalIp4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numLocalIp2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numLocalIp1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numLocalIp3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownUpdatePeriod)).EndInit();
            this.tblGateway.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numGw4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numGw3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numGw2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numGw1)).EndInit();
            this.tblSubnet.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numSub4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numSub3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numSub2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numSub1)).EndInit();
            this.tblIp.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numIp1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numIp2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numIp3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numIp4)).EndInit();
            this.tblWifiPassword.ResumeLayout(false);
            this.tblWifiPassword.PerformLayout();
            this.noFlickerTableLayout1.ResumeLayout(false);
            this.noFlickerTableLayout1.PerformLayout();
            this.tblWiFi.ResumeLayout(false);
            this.tblWiFi.PerformLayout();
            this.tblModem.ResumeLayout(false);
            this.tblModem.PerformLayout();
            this.tblDHCP.ResumeLayout(false);
            this.tblDHCP.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Label lblAPN;
        private System.Windows.Forms.TextBox txtAPN;
        private NoFlickerTableLayout tblLocalBroker;
        private System.Windows.Forms.Label lblLocalBroker;
        /// <summary>
        /// Hidden by the constructor; it is still read by UpdateBrokerConfig and set by
        /// UpdateConfig to choose between the local and cloud broker.
        /// </summary>
        private SEcheckBox chkLocalBroker;
        private SEcheckBox chkModem;
        private NoFlickerTableLayout tblLocalBrokerIp;
        private System.Windows.Forms.NumericUpDown numLocalIp4;
        private System.Windows.Forms.NumericUpDown numLocalIp3;
        private System.Windows.Forms.NumericUpDown numLocalIp2;
        private System.Windows.Forms.NumericUpDown numLocalIp1;
        private System.Windows.Forms.TextBox txtSiteId;
        private System.Windows.Forms.Label lblSiteID;
        private NoFlickerTableLayout tblGateway;
        private System.Windows.Forms.NumericUpDown numGw4;
        private System.Windows.Forms.NumericUpDown numGw3;
        private System.Windows.Forms.NumericUpDown numGw2;
        private System.Windows.Forms.NumericUpDown numGw1;
        private System.Windows.Forms.Label lblGw;
        private NoFlickerTableLayout tblSubnet;
        private System.Windows.Forms.NumericUpDown numSub4;
        private System.Windows.Forms.NumericUpDown numSub3;
        private System.Windows.Forms.NumericUpDown numSub2;
        private System.Windows.Forms.NumericUpDown numSub1;
        private System.Windows.Forms.Label lblSubnet;
        private NoFlickerTableLayout tblIp;
        private System.Windows.Forms.NumericUpDown numIp4;
        private System.Windows.Forms.NumericUpDown numIp3;
        private System.Windows.Forms.NumericUpDown numIp2;
        private System.Windows.Forms.NumericUpDown numIp1;
        private System.Windows.Forms.Label lblIp;
        private System.Windows.Forms.Label lblDHCP;
        private SEcheckBox chkDHCP;
        private NoFlickerTableLayout tblWifiPassword;
        private System.Windows.Forms.TextBox txtWifiPassword;
        private System.Windows.Forms.Button btnWifiPassword;
        private System.Windows.Forms.Label lblWifiPassword;
        private System.Windows.Forms.TextBox txtSSID;
        private System.Windows.Forms.Label lblSSID;
        /// <summary>
        /// Read-only; it is filled only by UpdateConfig and never read back into the model.
        /// </summary>
        private System.Windows.Forms.TextBox txtMAC;
        private System.Windows.Forms.Label labelMAC;
        private System.Windows.Forms.TextBox txtHostName;
        private System.Windows.Forms.Label labelHostName;
        private System.Windows.Forms.Label lblUpdatePeriod;
        private SEcheckBox chkWifi;
        /// <summary>
        /// The outer grid that holds every field; site-id controls are added to and removed from
        /// its row 6 at run time.
        /// </summary>
        private NoFlickerTableLayout noFlickerTableLayout1;
        /// <summary>
        /// The range of 1..60 set in the designer is what UpdateConfig clamps incoming UpdatePeriod
        /// values to.
        /// </summary>
        private System.Windows.Forms.NumericUpDown numericUpDownUpdatePeriod;
        private NoFlickerTableLayout tblDHCP;
        private System.Windows.Forms.Label lblLocation;
        private System.Windows.Forms.TextBox textLocation;
        private NoFlickerTableLayout tblWiFi;
        private System.Windows.Forms.Label lblWiFi;
        private NoFlickerTableLayout tblModem;
        private System.Windows.Forms.Label lblModem;
    }
}

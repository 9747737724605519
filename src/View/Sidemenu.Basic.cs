/*
 * Fills the side menu's three drop-down menus (measurements, setup, advanced) with their entries
 * and passes each item click, along with the define-settings and factory-setting button clicks, to
 * subscribers of OnMenuClicked as a Sidemenu.MenuItems value plus optional data. The drop-downs
 * are kept in step: a click in one clears the selection in the others, and closing the setup or
 * advanced menu also closes the other two. Connection changes reported by LevelMeter switch the
 * cloud and factory buttons between enabled and disabled. The cloud connection is made on a
 * background thread through the Se3Mqtt object supplied by CloudProvider. Signing in and out goes
 * through dialogs and async web-service calls.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using ElreTec.Model;
using ElreTec.Controller.Mqtt;
using System.Threading;
using System.Threading.Tasks;
using ElreTec.Model.NoiseWebService;
using ElreTec.Properties;

namespace ElreTec.View
{
    // Side menu where you can choose measurements, setups and advanced settings
    public partial class SidemenuBasic : UserControl
    {
        /// <summary>
        /// Set through CloudProvider. ConnectCloud calls Connect on it, so it must be assigned
        /// before the cloud button is used or a sign-in finishes.
        /// </summary>
        private Se3Mqtt _mqtt;
        /// <summary>
        /// Decides whether the next sign-in button click signs out or opens the login dialog. It is
        /// set from SignIn's result, which is true once the login and the site fetch succeed, even
        /// if the site dialog is then cancelled.
        /// </summary>
        bool _signedIn = false;
        /// <summary>
        /// Holds the most recent connect worker. ConnectCloud will not start another one while this
        /// thread is still alive.
        /// </summary>
        private Thread connectThread;
        private Callout _help = new Callout();
        public SidemenuBasic()
        {
            InitializeComponent();
            mddMeasurement.ForeColor = Color.White;
            mddSetup.ForeColor = Color.White;
            mddAdvanced.ForeColor = Color.White;

            mddMeasurement.AddMenuItem("Live measurement", Sidemenu.MenuItems.FileLive);
            mddMeasurement.AddMenuItem("Import Data From USB", Sidemenu.MenuItems.FileImport);
            mddMeasurement.AddMenuItem("Library", Sidemenu.MenuItems.FileOpenLib);
            mddMeasurement.AddMenuItem("Show measurements in folder", Sidemenu.MenuItems.ShowInFolder);
            mddMeasurement.AddMenuItem("Choose Destination folder", Sidemenu.MenuItems.SelectDestinationFolder);

            // Each handler receives the Sidemenu.MenuItems value registered with AddMenuItem as
            // its item argument.
            mddMeasurement.OnMenuClick += OnMeasurementItemClick;
            mddMeasurement.OnMenuDropDownChange += mddMeasurement_OnMenuDropDownChange;

            mddSetup.AddMenuItem("Device Info", Sidemenu.MenuItems.DeviceInfo);
            mddSetup.AddMenuItem("My devices", Sidemenu.MenuItems.MyDevices);
            mddSetup.AddMenuItem("Floor Plan", Sidemenu.MenuItems.FloorPlan);
            mddSetup.AddMenuItem("Wireless", Sidemenu.MenuItems.WirelessConfig);
            // WirelessConfig is added to both the setup list and the advanced list. Here it is
            // passed false to MenuItemEnabled, and in the advanced list it is passed false to
            // MenuItemVisible.
            mddSetup.MenuItemEnabled(Sidemenu.MenuItems.WirelessConfig, false);
            mddSetup.AddMenuItem("Reporting", Sidemenu.MenuItems.Reporting);
            mddSetup.AddMenuItem("About AlnoTor 3", Sidemenu.MenuItems.FileAbout);
            mddSetup.AddMenuItem("User Manual", Sidemenu.MenuItems.UserManual);
            mddSetup.AddMenuItem("Cloud", Sidemenu.MenuItems.SiteId);
            mddSetup.AddMenuItem("Email configuration",Sidemenu.MenuItems.Email);
            mddSetup.OnMenuClick += OnSetupItemClick;
            mddSetup.OnMenuDropDownChange += mddSetup_OnMenuDropDownChange;

            mddAdvanced.AddMenuItem("Analog Output", Sidemenu.MenuItems.AdvancedAnalog);
            mddAdvanced.AddMenuItem("Microphone Calibration", Sidemenu.MenuItems.AdvancedMicophone);
            mddAdvanced.AddMenuItem("Wireless", Sidemenu.MenuItems.WirelessConfig);
            mddAdvanced.AddMenuItem("Import legacy measurements", Sidemenu.MenuItems.ImportLegacy);
            mddAdvanced.MenuItemVisible(Sidemenu.MenuItems.WirelessConfig, false);
            mddAdvanced.OnMenuClick += OnAdvancedItemClick;
            mddAdvanced.OnMenuDropDownChange += mddAdvanced_OnMenuDropDownChange;

            // This is a static event, so it can be raised off the UI thread. That is why the
            // handler checks InvokeRequired before touching any controls.
            LevelMeter.OnConnectionChange += LevelMeter_OnConnectionChange;
            // The factory button stays disabled until a connection change reports true.
            btnFactorySetting.Enabled = false;
        }

        private void LevelMeter_OnConnectionChange(bool isConnected)
        {
            if (InvokeRequired)
            {
                // Calls the same handler again on the UI thread, then returns so the body runs
                // only once, on that thread.
                Invoke(new LevelMeter.dConnectionChange(LevelMeter_OnConnectionChange), isConnected);
                return;
            }

            // The two buttons are always in opposite states: when connected, factory setting is
            // enabled and cloud is disabled; when disconnected, the reverse.
            btnCloud.Enabled = !isConnected;
            btnFactorySetting.Enabled = isConnected;

            // On disconnect, the first measurement item is selected and all three menus are
            // closed.
            if (!isConnected)
            {
                mddMeasurement.SelectMenuItem(0);
                mddAdvanced.CloseMenu();
                mddSetup.CloseMenu();
                mddMeasurement.CloseMenu();
            }
        }

        public Se3Mqtt CloudProvider
        {
            get { return _mqtt; }
            set { _mqtt = value; }
        }

        public void SelectDefault()
        {
            mddAdvanced.CloseMenu();
            mddSetup.CloseMenu();

            mddMeasurement.OpenMenu();
            mddMeasurement.SelectMenuItem(0);
        }

        public void SelectConfigurator()
        {
            mddAdvanced.CloseMenu();
            mddSetup.CloseMenu();

            mddMeasurement.OpenMenu();
            // Raises the event directly instead of going through a menu click, so selections in
            // the other drop-downs are left as they are.
            OnMenuClicked(Sidemenu.MenuItems.DefineSettings, null);
        }

        private void mddAdvanced_OnMenuDropDownChange(object item, object itemData)
        {
            // The open state arrives as a boxed bool. Any other payload would make this cast
            // throw.
            var isOpen = (bool)itemData;

            if (!isOpen)
            {
                mddSetup.CloseMenu();
                mddMeasurement.CloseMenu();
                // The setup and advanced close handlers set the cloud button to visible; the
                // measurement handler leaves it as it is.
                btnCloud.Visible = true;
            }
        }

        private void mddSetup_OnMenuDropDownChange(object item, object itemData)
        {
            var isOpen = (bool)itemData;

            if (!isOpen)
            {
                mddAdvanced.CloseMenu();
                mddMeasurement.CloseMenu();
                btnCloud.Visible = true;
            }
        }

        private void mddMeasurement_OnMenuDropDownChange(object item, object itemData)
        {
            var isOpen = (bool)itemData;

            if (!isOpen)
            {
                mddAdvanced.CloseMenu();
                mddSetup.CloseMenu();
            }
        }

        public event Sidemenu.MenuClicked OnMenuClicked;

        private void OnMeasurementItemClick(object item, object data)
        {
            mddSetup.ClearSelection();
            mddAdvanced.ClearSelection();
            if (OnMenuClicked != null) OnMenuClicked((Sidemenu.MenuItems)item, data);
        }

        private void OnSetupItemClick(object item, object data)
        {
            mddMeasurement.ClearSelection();
            mddAdvanced.ClearSelection();
            // For the user manual entry, the data is replaced with a fixed document address before
            // the event is raised.
            if ((Sidemenu.MenuItems)item == Sidemenu.MenuItems.UserManual)
            {
                data = "https://vendor.example/downloads/device3_manual.pdf";
            }
            if (OnMenuClicked != null) OnMenuClicked((Sidemenu.MenuItems)item, data);
        }

        private void OnAdvancedItemClick(object item, object data)
        {
            // Unlike measurement and setup clicks, an advanced click also closes the other two
            // menus as well as clearing their selection.
            mddSetup.ClearSelection();
            mddSetup.CloseMenu();
            mddMeasurement.ClearSelection();
            mddMeasurement.CloseMenu();
            if (OnMenuClicked != null) OnMenuClicked((Sidemenu.MenuItems)item, data);
        }

        /// <summary>
        /// The item is passed to all three drop-downs, whichever of them actually holds it.
        /// </summary>
        public void JumpTo(Sidemenu.MenuItems item)
        {
            mddSetup.JumpTo(item);
            mddAdvanced.JumpTo(item);
            mddMeasurement.JumpTo(item);
        }

        private void btnDefineSettings_Click(object sender, EventArgs e)
        {
            mddSetup.ClearSelection();
            mddMeasurement.ClearSelection();
            mddAdvanced.ClearSelection();

            if (OnMenuClicked != null) OnMenuClicked(Sidemenu.MenuItems.DefineSettings, null);
        }

        /// <summary>
        /// Clears every selection, then raises QuickPredefined.
        /// </summary>
        private void btnQuickSetup_Click(object sender, EventArgs e)
        {
            mddSetup.ClearSelection();
            mddMeasurement.ClearSelection();
            mddAdvanced.ClearSelection();
            if (OnMenuClicked != null) OnMenuClicked(Sidemenu.MenuItems.QuickPredefined, null);
        }

        /// <summary>
        /// Does not clear any selection, so the current menu highlight stays in place.
        /// </summary>
        private void btnFactorySetting_Click(object sender, EventArgs e)
        {
            if (OnMenuClicked != null) OnMenuClicked(Sidemenu.MenuItems.FactoryConfig, null);
        }

        private void btnCloud_Click(object sender, EventArgs e)
        {
            var dlg = new SEdialog();
            dlg.Title = "Connect to your cloud devices?";
            dlg.Message = "Would you like to connect to the AlnoTor cloud and\r\ncollect measurements from your cloud devices?";
            // Connects only if the user confirms with OK.
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                ConnectCloud();
            }
        }

        private void ConnectCloud()
        {
            // Lets only one connect worker run at a time. A request made while one is alive
            // reports "Busy connecting..." through the error handler instead.
            if (connectThread == null || !connectThread.IsAlive)
            {

            connectThread = new Thread(() =>
            {
                // The broker and location ID default to Common.Broker and Common.SiteId. When the
                // web service reports a login, they switch to Common.MqttCloudHost and the site ID
                // chosen at sign-in.
                var broker = Common.Broker;
                if (Common.NoiseWebService.IsLoggedIn())
                {
                    broker = Common.MqttCloudHost;
                }
                ProgressIndicator.DescribeAction("Connecting to:\r\n" + broker.Url);
                ProgressIndicator.HandleProgress(10);

                var locationID = Common.SiteId;

                if (Common.NoiseWebService.IsLoggedIn())
                {
                    locationID = Login.SiteId;
                    if (locationID == "112343")
                    {
                        locationID = "Ringvejen";
                    }
                }

                // Runs on the worker thread, so the UI stays responsive. Progress goes to 100 on
                // success; on failure an error is shown instead.
                if (_mqtt.Connect(locationID, broker.Url, broker.User, broker.Pass, broker.Port))
                {
                    ProgressIndicator.HandleProgress(100);
                }
                else
                {
                    ProgressIndicator.HandleError("Could not connect.\r\nAre you connected to the internet and\r\nis the IP address for the broker correct?");
                }
            });
            connectThread.Start();
            }
            else
            {
                ProgressIndicator.HandleError("Busy connecting...");
            }
        }

        /// <summary>
        /// Toggles between signing in and signing out.
        /// </summary>
        private async void btnSignIn_Click(object sender, EventArgs e)
        {

            if (_signedIn)
            {
                SignOut();
                _signedIn = false;
            }
            else
            {
                _signedIn = await SignIn();
            }
            // Uses the web service's login state rather than _signedIn: the Cloud entry is enabled
            // only while logged out.
            mddSetup.MenuItemEnabled(Sidemenu.MenuItems.SiteId, !Common.NoiseWebService.IsLoggedIn());
        }
        /// <summary>
        /// Shows the login dialog pre-filled with the saved details. On OK it logs in, loads the
        /// sites and asks the user to pick one. It returns false if the dialog is cancelled or the
        /// login fails. An exception is shown as an error, and the method then returns whatever
        /// signedIn held at that point, which is true if the throw happened after the sites were
        /// loaded.
        /// </summary>
        private async Task<bool> SignIn()
        {
            var signedIn = false;
            var dlg = new LoginDialog();
            dlg.SetContent(Common.GetLoginDetails());

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                ProgressIndicator.DescribeAction("Signing in...");
                ProgressIndicator.HandleProgress(10);
                try
                {
                    var login = dlg.GetContent();
                    var ret = await Common.NoiseWebService.LoginAsync(login.Username, login.Password);

                    if (!ret)
                    {
                        return false;
                    }

                    // The login details are saved only after the login call succeeds.
                    Common.SaveLoginDetails(dlg.GetContent());

                    var sites = await Common.NoiseWebService.GetSitesAsync();
                    var names = sites.Select(x => x.SiteName).ToList();
                    btnSignIn.Text = "Sign out";
                    signedIn = true;
                    SEdialogWithList siteDialog = new SEdialogWithList
                    {
                        Title = "Select site",
                        ListSource = names,
                        Message = "Select your measurement site"
                    };
                    if (siteDialog.ShowDialog() == DialogResult.OK)
                    {
                        // Stores the ID of the first site whose name matches the selection. The
                        // library reload and ConnectCloud then run on a new thread, and the method
                        // returns at once, leaving the progress report to ConnectCloud.
                        Login.SiteId = sites.First(x => x.SiteName == siteDialog.SelectedItem).ID.ToString();
                        btnSignIn.Text = $"Sign out from: {siteDialog.SelectedItem}";
                        var t = new Thread(() =>
                        {
                            Library.LoadLibraryDevices();
                            Common.LoadKnownDevices();
                            Library.DeviceAdded();
                            ConnectCloud();
                        });
                        t.Start();
                        return signedIn;
                    }
                    // Reached when the site dialog is cancelled: progress is finished, but no
                    // cloud connection is started.
                    ProgressIndicator.HandleProgress(100);
                }
                catch (Exception ex)
                {
                    ProgressIndicator.HandleError(ex.Message);
                }
            }
            return signedIn;
        }

        /// <summary>
        /// Clears the token and logs out of the web service, then reloads the library and known
        /// devices so they match the signed-out state.
        /// </summary>
        private void SignOut()
        {
            ProgressIndicator.DescribeAction("Signing out...");
            ProgressIndicator.HandleProgress(10);
            Login.Token = "";
            Common.NoiseWebService.LogOut();
            Library.LoadLibraryDevices();
            Common.LoadKnownDevices();
            Library.DeviceAdded();
            btnSignIn.Text = "Sign in..";
            ProgressIndicator.HandleProgress(100);
        }
    }
}

/*
 * A side menu for one known wireless device. It shows the device's name and enables the
 * device-specific actions only for 868 MHz devices. Clicks in its three dropdown menus and its
 * buttons all become a single OnMenuClicked event carrying a Sidemenu.MenuItems value and optional
 * data. The Device property must be set before Identify is used, and WirelessSocket before
 * Identify can send anything. A receiver disconnect, reported through a static WirelessDevices
 * event, disables those actions after switching to the UI thread.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ElreTec.Controller.WirelessProtocol;
using ElreTec.DebugTools;
using ElreTec.Model;
using static ElreTec.Model.WirelessDevices;
using ElreTec.Properties;

namespace ElreTec.View
{
    public class SidemenuWirelessDevice : UserControl
    {
        private KnownDevice _device;
        private WirelessSocket _wirelessSocket;
        private IContainer components;
        private NoFlickerTableLayout noFlickerTableLayout1;
        private Panel panel3;
        private Panel panel2;
        private Panel panel1;
        private MenuDropDown mddMeasurement;
        private MenuDropDown mddSetup;
        private MenuDropDown mddAdvanced;
        private Button btnDefineSettings;
        private MenuDropDown mddDevice;
        private Button btnIdentify;
        private Panel panel5;
        private Label lblDevice;
        private Callout _help = new Callout();

        /// <summary>
        /// Raised whenever the "All devices" header dropdown changes, whether it opens or closes.
        /// </summary>
        public delegate void GoBack();
        
        /// <summary>
        /// InitializeComponent must run first because every following line uses the controls it
        /// creates; each menu item's data is a Sidemenu.MenuItems value that the click handlers
        /// cast back.
        /// </summary>
        public SidemenuWirelessDevice()
        {
            InitializeComponent();
            mddMeasurement.ForeColor = Color.White;
            mddSetup.ForeColor = Color.White;
            mddAdvanced.ForeColor = Color.White;

            mddMeasurement.AddMenuItem("Live measurement", Sidemenu.MenuItems.FileLive);
            mddMeasurement.AddMenuItem("Show measurements in folder", Sidemenu.MenuItems.ShowInFolder);

            mddMeasurement.OnMenuClick += OnMeasurementItemClick;
            mddMeasurement.OnMenuDropDownChange += mddMeasurement_OnMenuDropDownChange;

            mddSetup.AddMenuItem("Device Info", Sidemenu.MenuItems.DeviceInfo);
            mddSetup.AddMenuItem("About AlnoTor 3", Sidemenu.MenuItems.FileAbout);
            mddSetup.AddMenuItem("User Manual", Sidemenu.MenuItems.UserManual);

            mddSetup.OnMenuClick += OnSetupItemClick;
            mddSetup.OnMenuDropDownChange += mddSetup_OnMenuDropDownChange;

            mddAdvanced.AddMenuItem("Analog Output", Sidemenu.MenuItems.AdvancedAnalog);

            mddAdvanced.OnMenuClick += OnAdvancedItemClick;
            mddAdvanced.OnMenuDropDownChange += mddAdvanced_OnMenuDropDownChange;

            WirelessDevices.ReceiverConnectionChange += WirelessDevices_ReceiverConnectionChange;

            // Go back to all devices
            mddDevice.OnMenuDropDownChange += mddDevice_OnMenuDropDownChange;
        }

        public WirelessSocket WirelessSocket { get => _wirelessSocket; set => _wirelessSocket = value; }

        /// <summary>
        /// Index 0 is "Live measurement", because that item is added first in the constructor.
        /// </summary>
        public void SelectDefault()
        {
            mddMeasurement.OpenMenu();
            mddMeasurement.SelectMenuItem(0);
        }

        /// <summary>
        /// The itemData payload is ignored, so any state change of this header counts as going
        /// back.
        /// </summary>
        private void mddDevice_OnMenuDropDownChange(object item, object itemData)
        {
            OnGoBack?.Invoke();
        }

        public KnownDevice Device
        {
            get
            {
                return _device;
            }
            // Reads value's members after storing it, so assigning null stores null and then
            // throws NullReferenceException. A device whose WirelessDeviceType is anything other
            // than f868MHz gets Define Settings, Identify and Advanced disabled.
            set
            {
                _device = value;
                lblDevice.Text = _device.MeasPointName;
                btnDefineSettings.Enabled = _device.WirelessDeviceType == WirelessType.f868MHz;
                btnIdentify.Enabled = _device.WirelessDeviceType == WirelessType.f868MHz;
                mddAdvanced.Enabled = _device.WirelessDeviceType == WirelessType.f868MHz;
            }
        }

        /// <summary>
        /// When this dropdown reports false, the other two menus are closed; the payload must be a
        /// bool or the cast throws InvalidCastException.
        /// </summary>
        private void mddAdvanced_OnMenuDropDownChange(object item, object itemData)
        {
            bool open = (bool)itemData;
            if (!open)
            {
                mddSetup.CloseMenu();
                mddMeasurement.CloseMenu();
            }
        }

        private void mddSetup_OnMenuDropDownChange(object item, object itemData)
        {
            bool open = (bool)itemData;
            if (!open)
            {
                mddAdvanced.CloseMenu();
                mddMeasurement.CloseMenu();
            }
        }

        private void mddMeasurement_OnMenuDropDownChange(object item, object itemData)
        {
            bool open = (bool)itemData;
            if (!open)
            {
                mddAdvanced.CloseMenu();
                mddSetup.CloseMenu();
            }
        }

        /// <summary>
        /// A disconnect only disables the actions; nothing here re-enables them on reconnect, which
        /// happens only when Device is assigned again.
        /// </summary>
        private void WirelessDevices_ReceiverConnectionChange(bool isConnected, List<WirelessType> type)
        {
            try
            {
                // The event can arrive from a non-UI thread, so the handler re-enters itself
                // through Invoke with the same arguments before touching controls.
                if (InvokeRequired)
                {
                    Invoke(new WirelessDevices.dWirelessConnectionChange(WirelessDevices_ReceiverConnectionChange), new object[] { isConnected, type });
                    return;
                }

                if (!isConnected)
                {
                    btnDefineSettings.Enabled = false;
                    btnIdentify.Enabled = false;
                    mddAdvanced.Enabled = false;
                }
            }
            catch (Exception e)
            {
                DebugLog.Log(e.Message);
            }
        }

        public event Sidemenu.MenuClicked OnMenuClicked;
        public event GoBack OnGoBack;
        /// <summary>
        /// Clears the other two menus' selections so only one item looks selected, then forwards
        /// the item and its data.
        /// </summary>
        private void OnMeasurementItemClick(object item, object data)
        {
            mddSetup.ClearSelection();
            mddAdvanced.ClearSelection();
            OnMenuClicked?.Invoke((Sidemenu.MenuItems)item, data);
        }

        private void OnSetupItemClick(object item, object data)
        {
            mddMeasurement.ClearSelection();
            mddAdvanced.ClearSelection();
            // For the user manual entry, the item's data is replaced with a fixed download address
            // before the event is raised.
            if ((Sidemenu.MenuItems)item == Sidemenu.MenuItems.UserManual)
            {
                data = "https://vendor.example/downloads/device3_manual.pdf";
            }
            OnMenuClicked?.Invoke((Sidemenu.MenuItems)item, data);
        }

        /// <summary>
        /// Unlike the other handlers, this one also collapses the Setup and Measurement menus.
        /// </summary>
        private void OnAdvancedItemClick(object item, object data)
        {
            mddSetup.ClearSelection();
            mddSetup.CloseMenu();
            mddMeasurement.ClearSelection();
            mddMeasurement.CloseMenu();

            OnMenuClicked?.Invoke((Sidemenu.MenuItems)item, data);
        }

        /// <summary>
        /// Forwards to all three menus; each MenuDropDown handles the item in its own way.
        /// </summary>
        public void JumpTo(Sidemenu.MenuItems item)
        {
            mddMeasurement.JumpTo(item);
            mddSetup.JumpTo(item);
            mddAdvanced.JumpTo(item);
        }

        /// <summary>
        /// Sends DefineSettings with null data; the Advanced menu's selection is left as it is.
        /// </summary>
        private void btnDefineSettings_Click(object sender, EventArgs e)
        {
            mddSetup.ClearSelection();
            mddMeasurement.ClearSelection();
            OnMenuClicked?.Invoke(Sidemenu.MenuItems.DefineSettings, null);
        }

        /// <summary>
        /// Passes the current device wrapped in a one-element list as the event data.
        /// </summary>
        private void btnQuickSetup_Click(object sender, EventArgs e)
        {
            mddSetup.ClearSelection();
            mddMeasurement.ClearSelection();
            OnMenuClicked?.Invoke(Sidemenu.MenuItems.QuickPredefined, new List<KnownDevice>() { _device });
            
        }

        private void btnFactorySetting_Click(object sender, EventArgs e)
        {
            OnMenuClicked?.Invoke(Sidemenu.MenuItems.FactoryConfig, null);
        }

        /// <summary>
        /// Requires LongIdFromString to yield exactly three values. Any other length reports the
        /// two configuration errors instead of sending. Any exception, including one caused by an
        /// unset socket or device, is reported as "Device did not respond".
        /// </summary>
        private void btnIdentify_Click(object sender, EventArgs e)
        {
            try
            {
                ProgressIndicator.DescribeAction("Device is highlighted in its display..");
                // Progress is 10 before the request and 100 only after Identify returns.
                ProgressIndicator.HandleProgress(10);
                uint[] longId = _device.LongIdFromString();
                if (longId.Length == 3)
                {
                    _wirelessSocket.Identify((byte)_device.WirelessChannel, (byte)_device.WirelessNet, (byte)_device.WirelessId, longId);
                    ProgressIndicator.HandleProgress(100);
                    return;
                }
                ProgressIndicator.HandleError("Missing configuration...");
                ProgressIndicator.HandleError("The device configuration is incomplete. Please remove the device from the software in Setup -> My Devices, and connect it again with USB cable to reconfigure.");

            }
            catch
            {
                ProgressIndicator.HandleError("Device did not respond");
            }
        }

        /// <summary>
        /// Disposes the designer's component container only when called from Dispose() rather than
        /// from a finalizer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Stacks the controls in one 270-wide column. Rows 0 to 10 hold: the header, the label,
        /// Identify, a separator, Define Settings, a separator, Measurement, a separator, Setup, a
        /// separator and Advanced. Each separator is a 1-pixel-high grey panel.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SidemenuWirelessDevice));
            noFlickerTableLayout1 = new NoFlickerTableLayout();
            mddDevice = new MenuDropDown();
            panel3 = new Panel();
            panel2 = new Panel();
            panel1 = new Panel();
            mddMeasurement = new MenuDropDown();
            mddSetup = new MenuDropDown();
            mddAdvanced = new MenuDropDown();
            btnDefineSettings = new Button();
            btnIdentify = new Button();
            panel5 = new Panel();
            lblDevice = new Label();
            noFlickerTableLayout1.SuspendLayout();
            SuspendLayout();

            // noFlickerTableLayout1
            noFlickerTableLayout1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            noFlickerTableLayout1.ColumnCount = 1;
            noFlickerTableLayout1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            noFlickerTableLayout1.Controls.Add(mddDevice, 0, 0);
            noFlickerTableLayout1.Controls.Add(panel3, 0, 9);
            noFlickerTableLayout1.Controls.Add(panel2, 0, 7);
            noFlickerTableLayout1.Controls.Add(panel1, 0, 5);
            noFlickerTableLayout1.Controls.Add(mddMeasurement, 0, 6);
            noFlickerTableLayout1.Controls.Add(mddSetup, 0, 8);
            noFlickerTableLayout1.Controls.Add(mddAdvanced, 0, 10);
            noFlickerTableLayout1.Controls.Add(btnDefineSettings, 0, 4);
            noFlickerTableLayout1.Controls.Add(btnIdentify, 0, 2);
            noFlickerTableLayout1.Controls.Add(panel5, 0, 3);
            noFlickerTableLayout1.Controls.Add(lblDevice, 0, 1);
            noFlickerTableLayout1.Location = new Point(1, 0);
            noFlickerTableLayout1.Margin = new Padding(0);
            noFlickerTableLayout1.Name = "noFlickerTableLayout1";
            noFlickerTableLayout1.RowCount = 12;
            noFlickerTableLayout1.RowStyles.Add(new RowStyle(SizeType.Absolute, 40F));
            noFlickerTableLayout1.RowStyles.Add(new RowStyle(SizeType.Absolute, 40F));
            noFlickerTableLayout1.RowStyles.Add(new RowStyle(SizeType.Absolute, 50F));
            noFlickerTableLayout1.RowStyles.Add(new RowStyle(SizeType.Absolute, 10F));
            noFlickerTableLayout1.RowStyles.Add(new RowStyle());
            noFlickerTableLayout1.RowStyles.Add(new RowStyle(SizeType.Absolute, 10F));
            noFlickerTableLayout1.RowStyles.Add(new RowStyle());
            noFlickerTableLayout1.RowStyles.Add(new RowStyle(SizeType.Absolute, 10F));
            noFlickerTableLayout1.RowStyles.Add(new RowStyle());
            noFlickerTableLayout1.RowStyles.Add(new RowStyle(SizeType.Absolute, 10F));
            noFlickerTableLayout1.RowStyles.Add(new RowStyle());
            noFlickerTableLayout1.RowStyles.Add(new RowStyle());
            noFlickerTableLayout1.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            noFlickerTableLayout1.Size = new Size(270, 616);
            noFlickerTableLayout1.TabIndex = 2;

            // mddDevice
            mddDevice.BackColor = Color.FromArgb(78, 89, 96);
            mddDevice.BorderWhenExpanded = false;
            mddDevice.ButtonFont = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            mddDevice.ButtonFrame = false;
            mddDevice.ButtonImage = null;
            mddDevice.ButtonSelectedColor = Color.White;
            mddDevice.ButtonUnselectedColor = Color.White;
            mddDevice.ButtonWidth = 270;
            mddDevice.HeaderVisible = true;
            mddDevice.HelpText = "";
            mddDevice.HideIcon = Resources.green_left;
            mddDevice.Highlight = false;
            mddDevice.IconAlignment = ContentAlignment.MiddleLeft;
            mddDevice.IsPopup = false;
            mddDevice.Location = new Point(3, 0);
            mddDevice.Margin = new Padding(3, 0, 3, 0);
            mddDevice.MaxHeight = 500;
            mddDevice.MenuControl = null;
            mddDevice.MenuPadding = new Padding(30, 0, 0, 0);
            mddDevice.MenuPopup = null;
            mddDevice.MouseOverBackColor = Color.FromArgb(103, 104, 111);
            mddDevice.Name = "mddDevice";
            mddDevice.ShowIcon = Resources.green_left;
            mddDevice.Size = new Size(264, 40);
            mddDevice.TabIndex = 34;
            mddDevice.Title = "All devices";
            mddDevice.Underline = false;

            // panel3
            panel3.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            panel3.BackColor = Color.FromArgb(153, 153, 153);
            panel3.Location = new Point(0, 350);
            panel3.Margin = new Padding(0);
            panel3.Name = "panel3";
            panel3.Size = new Size(270, 1);
            panel3.TabIndex = 32;

            // panel2
            panel2.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            panel2.BackColor = Color.FromArgb(153, 153, 153);
            panel2.Location = new Point(0, 277);
            panel2.Margin = new Padding(0);
            panel2.Name = "panel2";
            panel2.Size = new Size(270, 1);
            panel2.TabIndex = 31;

            // panel1
            panel1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            panel1.BackColor = Color.FromArgb(153, 153, 153);
            panel1.Location = new Point(0, 204);
            panel1.Margin = new Padding(0);
            panel1.Name = "panel1";
            panel1.Size = new Size(270, 1);
            panel1.TabIndex = 30;

            // mddMeasurement
            mddMeasurement.BackColor = Color.FromArgb(58, 69, 76);
            mddMeasurement.BorderWhenExpanded = false;
            mddMeasurement.ButtonFont = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            mddMeasurement.ButtonFrame = false;
            mddMeasurement.ButtonImage = null;
            mddMeasurement.ButtonSelectedColor = Color.White;
            mddMeasurement.ButtonUnselectedColor = Color.White;
            mddMeasurement.ButtonWidth = 270;
            mddMeasurement.HeaderVisible = true;
            mddMeasurement.HelpText = "";
            mddMeasurement.HideIcon = (Image)resources.GetObject("mddMeasurement.HideIcon");
            mddMeasurement.Highlight = false;
            mddMeasurement.IconAlignment = ContentAlignment.MiddleLeft;
            mddMeasurement.IsPopup = false;
            mddMeasurement.Location = new Point(3, 220);
            mddMeasurement.Margin = new Padding(3, 15, 3, 15);
            mddMeasurement.MaxHeight = 500;
            mddMeasurement.MenuControl = null;
            mddMeasurement.MenuPadding = new Padding(30, 0, 0, 0);
            mddMeasurement.MenuPopup = null;
            mddMeasurement.MouseOverBackColor = Color.FromArgb(63, 74, 81);
            mddMeasurement.Name = "mddMeasurement";
            mddMeasurement.ShowIcon = (Image)resources.GetObject("mddMeasurement.ShowIcon");
            mddMeasurement.Size = new Size(264, 33);
            mddMeasurement.TabIndex = 0;
            mddMeasurement.Title = "MEASUREMENTS";
            mddMeasurement.Underline = false;

            // mddSetup
            mddSetup.BackColor = Color.FromArgb(58, 69, 76);
            mddSetup.BorderWhenExpanded = false;
            mddSetup.ButtonFont = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            mddSetup.ButtonFrame = false;
            mddSetup.ButtonImage = null;
            mddSetup.ButtonSelectedColor = Color.White;
            mddSetup.ButtonUnselectedColor = Color.White;
            mddSetup.ButtonWidth = 270;
            mddSetup.HeaderVisible = true;
            mddSetup.HelpText = "";
            mddSetup.HideIcon = (Image)resources.GetObject("mddSetup.HideIcon");
            mddSetup.Highlight = false;
            mddSetup.IconAlignment = ContentAlignment.MiddleLeft;
            mddSetup.IsPopup = false;
            mddSetup.Location = new Point(3, 293);
            mddSetup.Margin = new Padding(3, 15, 3, 15);
            mddSetup.MaxHeight = 500;
            mddSetup.MenuControl = null;
            mddSetup.MenuPadding = new Padding(30, 0, 0, 0);
            mddSetup.MenuPopup = null;
            mddSetup.MouseOverBackColor = Color.FromArgb(63, 74, 81);
            mddSetup.Name = "mddSetup";
            mddSetup.ShowIcon = (Image)resources.GetObject("mddSetup.ShowIcon");
            mddSetup.Size = new Size(264, 33);
            mddSetup.TabIndex = 1;
            mddSetup.Title = "SETUP";
            mddSetup.Underline = false;

            // mddAdvanced
            mddAdvanced.BackColor = Color.FromArgb(58, 69, 76);
            mddAdvanced.BorderWhenExpanded = false;
            mddAdvanced.ButtonFont = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            mddAdvanced.ButtonFrame = false;
            mddAdvanced.ButtonImage = null;
            mddAdvanced.ButtonSelectedColor = Color.White;
            mddAdvanced.ButtonUnselectedColor = Color.White;
            mddAdvanced.ButtonWidth = 270;
            mddAdvanced.HeaderVisible = true;
            mddAdvanced.HelpText = "";
            mddAdvanced.HideIcon = (Image)resources.GetObject("mddAdvanced.HideIcon");
            mddAdvanced.Highlight = false;
            mddAdvanced.IconAlignment = ContentAlignment.MiddleLeft;
            mddAdvanced.IsPopup = false;
            mddAdvanced.Location = new Point(3, 366);
            mddAdvanced.Margin = new Padding(3, 15, 3, 15);
            mddAdvanced.MaxHeight = 500;
            mddAdvanced.MenuControl = null;
            mddAdvanced.MenuPadding = new Padding(30, 0, 0, 0);
            mddAdvanced.MenuPopup = null;
            mddAdvanced.MouseOverBackColor = Color.FromArgb(63, 74, 81);
            mddAdvanced.Name = "mddAdvanced";
            mddAdvanced.ShowIcon = (Image)resources.GetObject("mddAdvanced.ShowIcon");
            mddAdvanced.Size = new Size(264, 33);
            mddAdvanced.TabIndex = 2;
            mddAdvanced.Title = "ADVANCED SETTINGS";
            mddAdvanced.Underline = false;

            // btnDefineSettings
            btnDefineSettings.BackgroundImage = Resources._212x26_menu_pasiv;
            btnDefineSettings.FlatAppearance.BorderSize = 0;
            btnDefineSettings.FlatStyle = FlatStyle.Flat;
            btnDefineSettings.Font = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            btnDefineSettings.ForeColor = Color.White;
            btnDefineSettings.Location = new Point(30, 160);
            btnDefineSettings.Margin = new Padding(30, 20, 3, 9);
            btnDefineSettings.Name = "btnDefineSettings";
            btnDefineSettings.Size = new Size(212, 26);
            btnDefineSettings.TabIndex = 26;
            btnDefineSettings.Text = "Define Settings";
            btnDefineSettings.UseVisualStyleBackColor = true;
            btnDefineSettings.Click += btnDefineSettings_Click;

            // btnIdentify
            btnIdentify.BackgroundImage = Resources._212x26_menu_pasiv;
            btnIdentify.FlatAppearance.BorderSize = 0;
            btnIdentify.FlatStyle = FlatStyle.Flat;
            btnIdentify.Font = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            btnIdentify.ForeColor = Color.White;
            btnIdentify.Location = new Point(30, 92);
            btnIdentify.Margin = new Padding(30, 12, 3, 3);
            btnIdentify.Name = "btnIdentify";
            btnIdentify.Size = new Size(212, 26);
            btnIdentify.TabIndex = 35;
            btnIdentify.Text = "Identify me...";
            btnIdentify.UseVisualStyleBackColor = true;
            btnIdentify.Click += btnIdentify_Click;

            // panel5
            panel5.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            panel5.BackColor = Color.FromArgb(153, 153, 153);
            panel5.Location = new Point(0, 130);
            panel5.Margin = new Padding(0);
            panel5.Name = "panel5";
            panel5.Size = new Size(270, 1);
            panel5.TabIndex = 36;

            // lblDevice
            lblDevice.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lblDevice.AutoSize = true;
            lblDevice.Font = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            lblDevice.ForeColor = Color.White;
            lblDevice.Location = new Point(30, 62);
            lblDevice.Margin = new Padding(30, 0, 0, 0);
            lblDevice.Name = "lblDevice";
            lblDevice.Size = new Size(57, 18);
            lblDevice.TabIndex = 37;
            lblDevice.Text = "Device";
            lblDevice.TextAlign = ContentAlignment.MiddleLeft;

            // SidemenuWirelessDevice
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.FromArgb(58, 69, 76);
            Controls.Add(noFlickerTableLayout1);
            DoubleBuffered = true;
            Name = "SidemenuWirelessDevice";
            Size = new Size(273, 616);
            noFlickerTableLayout1.ResumeLayout(false);
            noFlickerTableLayout1.PerformLayout();
            ResumeLayout(false);
        }
    }
}

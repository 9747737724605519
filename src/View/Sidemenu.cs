/*
 * Hosts four stacked sub-menus (default, basic, multiple-device and wireless-device) and keeps
 * only the right one visible as connection state changes. A USB level meter connection forces the
 * basic menu. A wireless receiver without USB shows the multiple-device list, and losing both
 * returns to the basic menu. Picking a device in the list slides over to the wireless-device menu,
 * and going back slides the list back in. Clicks from every sub-menu are re-raised through one
 * OnMenuClicked event. Connection events can arrive off the UI thread, so they are marshalled with
 * Invoke before any control is touched.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ElreTec.Controller;
using ElreTec.Controller.Mqtt;
using ElreTec.Controller.WirelessProtocol;
using ElreTec.DebugTools;
using ElreTec.Model;

namespace ElreTec.View
{
    public class Sidemenu : UserControl
    {
        /// <summary>
        /// Last USB state from LevelMeter; while true, receiver changes only update
        /// _wirelessConnected and never swap the visible menu.
        /// </summary>
        private bool _usbConnected;
        /// <summary>
        /// Last receiver state reported by WirelessDevices; only read together with _usbConnected
        /// in the receiver handler.
        /// </summary>
        private bool _wirelessConnected;
        /// <summary>
        /// Kept so the getter can return it; the setter also passes it to the wireless-device menu.
        /// </summary>
        private WirelessSocket _wirelessSocket;
        private IContainer components;

        public enum MenuItems
        {
            FileLive,
            FileOpenLib,
            FileImport,
            FileSaveConfig,
            FileCloseSoftware,
            FileAbout,
            DeviceInfo,
            DeviceLog,
            DisplaySettings,
            LightSettings,
            LEQ15Settings,
            AdvancedAnalog,
            AdvancedMicophone,
            UserManual,
            FactoryConfig,
            FenlarioQuickSetup,
            FenlarioQuickGuide,
            DefineSettings,
            QuickPredefined,
            ShowInFolder,
            SelectDestinationFolder,
            WirelessConfig,
            Reporting, 
            SiteId, 
            MyDevices,
            FloorPlan,
            Dummy,
            ImportLegacy,
            Email,
            ProdTester
        }

        /// <summary>
        /// Sub-menus raise this same signature, so their events can be chained straight into
        /// EventOnMenuClicked.
        /// </summary>
        public delegate void MenuClicked(MenuItems menu, object data);
        public event MenuClicked OnMenuClicked;

        /// <summary>
        /// All four are added as child controls in the constructor, and switching menus is done
        /// only by toggling Visible or by the slide animations.
        /// </summary>
        private readonly SidemenuDefault _menuDefault = new SidemenuDefault();
        private readonly SidemenuBasic _menuBasic = new SidemenuBasic();
        private readonly SidemenuMultiple _menuMultiple = new SidemenuMultiple();
        private readonly SidemenuWirelessDevice _menuWireless = new SidemenuWirelessDevice();

        public Sidemenu()
        {
            InitializeComponent();

            // The default menu gets no anchor here, so it keeps its designer default.
            _menuBasic.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            _menuMultiple.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            _menuWireless.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;

            _menuDefault.OnMenuClicked += EventOnMenuClicked;
            _menuBasic.OnMenuClicked += EventOnMenuClicked;
            _menuWireless.OnMenuClicked += EventOnMenuClicked;
            _menuMultiple.OnMenuClicked += EventOnMenuClicked;
            _menuMultiple.OnDeviceSelected += _menuMultiple_OnDeviceSelected;
            _menuWireless.OnGoBack += _menuWireless_OnGoBack;
            Controls.Add(_menuDefault);
            Controls.Add(_menuBasic);
            Controls.Add(_menuMultiple);
            Controls.Add(_menuWireless);

            // Both branches set the same state, so every variant starts on the basic menu alone.
            if (LevelMeter.CurrentVariant == LevelMeter.MountingVariant.Fenlario)
            {
                _menuDefault.Visible = false;
                _menuBasic.Visible = true;
                _menuMultiple.Visible = false;
                _menuWireless.Visible = false;
            }
            else
            {
                _menuDefault.Visible = false;
                _menuBasic.Visible = true;
                _menuMultiple.Visible = false;
                _menuWireless.Visible = false;
            }

            // These are static events, so they are raised for connection changes seen anywhere in
            // the program.
            LevelMeter.OnConnectionChange += LevelMeter_OnConnectionChange;
            WirelessDevices.ReceiverConnectionChange += WirelessDevices_ReceiverConnectionChange;
        }

        /// <summary>
        /// The getter reads only the basic menu, while the setter also pushes the provider to the
        /// multiple-device menu.
        /// </summary>
        public Se3Mqtt CloudProvider
        {
            get { return _menuBasic.CloudProvider; }
            set
            {
                _menuBasic.CloudProvider = value;
                _menuMultiple.CloudProvider = value;
            }
        }

        private void WirelessDevices_ReceiverConnectionChange(bool isConnected, List<WirelessDevices.WirelessType> type)
        {
            try
            {
                // Re-enters itself on the UI thread with the same arguments, then returns so the
                // body runs only once.
                if (InvokeRequired)
                {
                    Invoke(new WirelessDevices.dWirelessConnectionChange(WirelessDevices_ReceiverConnectionChange),
                        isConnected, type);
                    return;
                }

                _wirelessConnected = isConnected;

                // Example: with USB disconnected and a receiver connecting, the list replaces the
                // basic menu. With USB connected, neither branch matches and the view is left
                // unchanged.
                if(_wirelessConnected && !_usbConnected)
                {
                    _menuBasic.Visible = false;
                    _menuDefault.Visible = false;
                    _menuWireless.Visible = false;

                    _menuMultiple.Visible = true;

                    // Clears any previously selected device before the list picks its default
                    // entry.
                    Common.UserSelectedDevice(null);
                    _menuMultiple.SelectDefault();

                }else if (!_wirelessConnected && !_usbConnected)
                {
                    _menuMultiple.Visible = false;
                    _menuDefault.Visible = false;
                    _menuWireless.Visible = false;

                    Common.UserSelectedDevice(null);
                    _menuBasic.Visible = true;

                    _menuBasic.SelectDefault();
                }

            }
            catch (Exception e)
            {

                // Errors during switching are logged by message and not rethrown, so the event
                // source keeps running.
                DebugLog.Log(e.Message);
            }

        }

        /// <summary>
        /// Unlike the receiver handler, this one has no try/catch.
        /// </summary>
        private void LevelMeter_OnConnectionChange(bool isConnected)
        {
            if (InvokeRequired)
            {
                Invoke(new LevelMeter.dConnectionChange(LevelMeter_OnConnectionChange), isConnected);
                return;
            }
            _usbConnected = isConnected;

            DebugLog.Log("c " + isConnected);

            // A disconnect only clears the flag; the visible menu stays as it was until the next
            // receiver event changes it.
            if (_usbConnected)
            {
                _menuMultiple.Visible = false;
                _menuDefault.Visible = false;
                _menuWireless.Visible = false;
                _menuBasic.Visible = true;

                Common.UserSelectedDevice(null);
                // On USB connect the basic menu opens its configurator entry rather than its
                // default.
                _menuBasic.SelectConfigurator();

            }


        }

        public WirelessSocket WirelessSocket
        {
            get { return _wirelessSocket; }
            set
            {
                _wirelessSocket = value;
                _menuWireless.WirelessSocket = value;
            }
        }

        /// <summary>
        /// Reverses the device-selection slide. Common.GoBackToFloorPlan then decides between
        /// reopening the floor plan and resetting the selection.
        /// </summary>
        private void _menuWireless_OnGoBack()
        {
            Animations.SlideToRightAndHide(_menuWireless);
            Animations.SlideFromLeft(_menuMultiple, 0);
            if (Common.GoBackToFloorPlan)
            {
                // JumpTo sends this to the basic menu if it is visible, otherwise to the
                // multiple-device menu.
                JumpTo(MenuItems.FloorPlan);
            }
            else
            {
                Common.UserSelectedDevice(null);
                _menuMultiple.SelectDefault();
            }
           
        }

        /// <summary>
        /// The device is recorded globally and handed to the wireless menu before the slide, so
        /// that menu already has it when SelectDefault runs.
        /// </summary>
        private void _menuMultiple_OnDeviceSelected(KnownDevice device)
        {
            Common.UserSelectedDevice(device);
            _menuWireless.Device = device;

            Animations.SlideToLeftAndHide(_menuMultiple);
            Animations.SlideFromRight(_menuWireless, 0);

            _menuWireless.SelectDefault();
        }

        /// <summary>
        /// Re-raises every sub-menu click unchanged; with no subscriber the click is dropped.
        /// </summary>
        private void EventOnMenuClicked(MenuItems menu, object data)
        {
            if (OnMenuClicked != null)
                OnMenuClicked(menu, data);
        }


        /// <summary>
        /// Every listed variant shows the basic menu. Fenlario is the only one not passed to the
        /// default menu, and unlisted values change nothing.
        /// </summary>
        public void SetMountingVariant(LevelMeter.MountingVariant m)
        {
            switch (m)
            {
                case LevelMeter.MountingVariant.AlnoTor300:
                    _menuBasic.Visible = true;
                    _menuDefault.SetMountingVariant(m);
                    break;
                case LevelMeter.MountingVariant.AlnoTor320:
                case LevelMeter.MountingVariant.AlnoTor420:
                case LevelMeter.MountingVariant.AlnoTor410:
                    _menuBasic.Visible = true;
                    _menuDefault.SetMountingVariant(m);
                    break;
                case LevelMeter.MountingVariant.Fenlario:
                    _menuBasic.Visible = true;
                    break;
                case LevelMeter.MountingVariant.Unknown:
                    _menuBasic.Visible = true;
                    _menuDefault.SetMountingVariant(m);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// The basic menu takes priority. If neither it nor the list is visible, for example while
        /// the wireless-device menu is shown, the request is ignored.
        /// </summary>
        public void JumpTo(MenuItems menu)
        {
            if (_menuBasic.Visible)
            {
                _menuBasic.JumpTo(menu);
            }
            else if (_menuMultiple.Visible)
            {
                _menuMultiple.JumpTo(menu);
            }
        }

        /// <summary>
        /// Releases the designer container, then lets the base class dispose the child controls.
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
        /// Sets the control's name, its font-based scaling and its 273 by 616 default size, with
        /// layout suspended while they are applied.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Name = "Sidemenu";
            Size = new Size(273, 616);
            ResumeLayout(false);
        }
    }
}

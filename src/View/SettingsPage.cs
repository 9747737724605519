using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using ElreTec.Controller.UsbSockets;
using ElreTec.Controller.WirelessProtocol;
using ElreTec.DebugTools;
using ElreTec.Model;

namespace ElreTec.View
{
    /// <summary>
    /// What the meter settings pages share: a title, rows of label and field, a note and the
    /// Configure button, which is enabled while a meter is on the USB cable or, on pages that
    /// also work over the radio, while the 868 MHz receiver is connected. As on the other settings
    /// pages, the USB meter comes first, reads show the first selected device and writes go to
    /// every selected device, each on a worker thread that reports through ProgressIndicator.
    /// </summary>
    public class SettingsPage : UserControl
    {
        protected readonly ConfigButton Configure = new ConfigButton
        {
            Title = "Configure",
            ButtonImage = Properties.Resources._192x40_configuration_pasiv,
            ForeColor = Color.PaleGreen,
            Anchor = AnchorStyles.Top | AnchorStyles.Right,
            Enabled = false
        };
        protected readonly Label Note = new Label { AutoSize = true, MaximumSize = new Size(600, 0), Margin = new Padding(30, 10, 3, 3) };
        private readonly TableLayoutPanel _rows = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Margin = new Padding(30, 10, 3, 3) };
        private readonly bool _usesRadio;

        public SettingsPage(string title, bool usesRadio)
        {
            _usesRadio = usesRadio;
            BackColor = Color.White;
            Font = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            Size = new Size(1069, 510);
            NoFlickerTableLayout page = new NoFlickerTableLayout { Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 5 };
            page.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            page.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 222F));
            page.RowStyles.Add(new RowStyle(SizeType.Absolute, 29F));
            page.RowStyles.Add(new RowStyle(SizeType.Absolute, 45F));
            page.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            page.RowStyles.Add(new RowStyle(SizeType.Absolute, 34F));
            page.RowStyles.Add(new RowStyle(SizeType.Absolute, 69F));
            Panel top = Separator(AnchorStyles.Top), bottom = Separator(AnchorStyles.Bottom);
            page.Controls.Add(top, 0, 0);
            page.SetColumnSpan(top, 2);
            page.Controls.Add(new Label
            {
                Text = title,
                AutoSize = true,
                Font = new Font("Verdana", 15.75F, FontStyle.Bold, GraphicsUnit.Point, 0),
                ForeColor = Color.FromArgb(51, 51, 51),
                Margin = new Padding(25, 5, 3, 0)
            }, 0, 1);
            page.Controls.Add(_rows, 0, 2);
            page.Controls.Add(bottom, 0, 3);
            page.SetColumnSpan(bottom, 2);
            page.Controls.Add(Note, 0, 4);
            page.Controls.Add(Configure, 1, 4);
            Controls.Add(page);
            Configure.Enabled = CanConfigure;

            LevelMeter.OnConnectionChange += LevelMeter_OnConnectionChange;
            WirelessDevices.ReceiverConnectionChange += WirelessDevices_ReceiverConnectionChange;
        }

        private List<KnownDevice> _selectedDevices = new List<KnownDevice>();
        public List<KnownDevice> SelectedDevices
        {
            get { return _selectedDevices; }
            set
            {
                _selectedDevices = value;
                if (value != null && value.Count > 0)
                {
                    ShowDevice(value[0]);
                }
            }
        }

        /// <summary>
        /// Shows the stored settings of the first selected device when the selection is set.
        /// </summary>
        protected virtual void ShowDevice(KnownDevice first)
        {
        }

        /// <summary>
        /// Whether Configure can write: while a meter is on the USB cable or, on a radio page, the
        /// receiver is connected.
        /// </summary>
        protected virtual bool CanConfigure
        {
            get { return LevelMeter.IsConnected || (_usesRadio && WirelessAvailable); }
        }

        public WirelessSocket WirelessSocket { get; set; }

        /// <summary>True while the 868 MHz receiver is connected.</summary>
        protected bool WirelessAvailable { get; private set; }

        private static Panel Separator(AnchorStyles side)
        {
            return new Panel { Height = 3, BackColor = Color.FromArgb(58, 69, 76), Anchor = side | AnchorStyles.Left | AnchorStyles.Right, Margin = new Padding(30, 0, 30, 0) };
        }

        /// <summary>
        /// Adds a row: the label in the first column and the field in the second.
        /// </summary>
        protected T AddRow<T>(string label, T field) where T : Control
        {
            _rows.Controls.Add(new Label { Text = label, AutoSize = true, Anchor = AnchorStyles.Left, Margin = new Padding(3, 8, 20, 8) }, 0, _rows.RowCount);
            field.Anchor = AnchorStyles.Left;
            _rows.Controls.Add(field, 1, _rows.RowCount);
            _rows.RowCount++;
            return field;
        }

        /// <summary>
        /// Adds a control over the whole width of the rows.
        /// </summary>
        protected void AddContent(Control content)
        {
            _rows.Controls.Add(content, 0, _rows.RowCount);
            _rows.SetColumnSpan(content, 2);
            _rows.RowCount++;
        }

        /// <summary>
        /// A check box of the settings pages' kind (SEcheckBox), with its own frame.
        /// </summary>
        protected static SEcheckBox CheckBox()
        {
            return new SEcheckBox { Size = new Size(27, 27) };
        }

        /// <summary>
        /// True when a radio reply comes from the first selected device, the one the page shows.
        /// </summary>
        protected bool FromFirstDevice(int wirelessId)
        {
            return SelectedDevices != null && SelectedDevices.Count > 0 && SelectedDevices[0].WirelessId == wirelessId;
        }

        private void LevelMeter_OnConnectionChange(bool isConnected)
        {
            if (InvokeRequired)
            {
                Invoke(new LevelMeter.dConnectionChange(LevelMeter_OnConnectionChange), isConnected);
                return;
            }
            Configure.Enabled = CanConfigure;
        }

        private void WirelessDevices_ReceiverConnectionChange(bool isConnected, List<WirelessDevices.WirelessType> type)
        {
            if (InvokeRequired)
            {
                Invoke(new WirelessDevices.dWirelessConnectionChange(WirelessDevices_ReceiverConnectionChange), isConnected, type);
                return;
            }
            WirelessAvailable = isConnected && type.Contains(WirelessDevices.WirelessType.f868MHz);
            Configure.Enabled = CanConfigure;
        }

        /// <summary>
        /// Runs work on a worker thread between "action" at 0 % and 100 %; a failure is logged and
        /// reported as error.
        /// </summary>
        protected void Run(string action, string error, Action work)
        {
            new Thread(() =>
            {
                try
                {
                    ProgressIndicator.DescribeAction(action);
                    ProgressIndicator.HandleProgress(0);
                    work();
                    ProgressIndicator.HandleProgress(100);
                }
                catch (Exception ex)
                {
                    DebugLog.Log(ex.Message);
                    ProgressIndicator.HandleError(error);
                }
            }) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Writes data to the file path on the meter's drive and waits until it is written;
        /// throws when the meter did not take it.
        /// </summary>
        internal static void WriteFile(FileSocket socket, string path, byte[] data, FileSocket.Progress progress)
        {
            bool written = false;
            ManualResetEvent done = new ManualResetEvent(false);
            socket.WriteAsync(path, data, progress, ok => { written = ok; done.Set(); });
            done.WaitOne();
            if (!written)
            {
                throw new Exception("The meter did not take " + path);
            }
        }

        /// <summary>
        /// Reads the settings: from the USB meter with usb (unless null); else, on a radio page with the receiver
        /// connected, from the first selected device (channel, net, id, long id) with radio, and
        /// when it cannot be asked, its stored settings are shown with stored.
        /// </summary>
        protected void ReadSettings(Action usb, Action<KnownDevice, uint[]> radio, Action<KnownDevice> stored)
        {
            if (usb != null && LevelMeter.IsConnected)
            {
                Run("Reading settings from device..", "Error reading settings", usb);
            }
            else if (_usesRadio && WirelessAvailable && SelectedDevices != null && SelectedDevices.Count > 0)
            {
                KnownDevice d = SelectedDevices[0];
                Run("Reading settings from device..", "Error reading settings", () =>
                {
                    uint[] longId = d.LongIdFromString();
                    if (longId.Length != 3)
                    {
                        ProgressIndicator.HandleError("The device configuration is incomplete. Please remove the device from the software in Setup -> My Devices, and connect it again with USB cable to reconfigure.");
                        return;
                    }
                    try
                    {
                        radio(d, longId);
                    }
                    catch (Exception ex)
                    {
                        DebugLog.Log(ex.Message);
                        stored(d);
                    }
                });
            }
        }

        /// <summary>
        /// Writes the settings: to the USB meter with usb (unless null), and then into the selected device when
        /// it is the only one; else, on a radio page with the receiver connected, to every selected
        /// device in turn with radio (a device that fails is reported and, after a second, the next
        /// one follows). store (unless null) puts the settings into a device, which
        /// Common.UpdateKnownDevice then keeps.
        /// </summary>
        protected void WriteSettings(string error, Action usb, Action<KnownDevice> radio, Action<KnownDevice> store)
        {
            List<KnownDevice> devices = new List<KnownDevice>(SelectedDevices ?? new List<KnownDevice>());
            if (usb != null && LevelMeter.IsConnected)
            {
                Run("Writing settings to device..", error, () =>
                {
                    usb();
                    if (store != null && devices.Count == 1)
                    {
                        store(devices[0]);
                        Common.UpdateKnownDevice(devices[0]);
                    }
                });
            }
            else if (_usesRadio && WirelessAvailable)
            {
                Run("Writing settings to devices..", error, () =>
                {
                    foreach (KnownDevice d in devices)
                    {
                        try
                        {
                            ProgressIndicator.DescribeAction("Writing settings to " + d.Name + " (id: " + d.WirelessId + ")");
                            radio(d);
                            store(d);
                            Common.UpdateKnownDevice(d);
                        }
                        catch (Exception ex)
                        {
                            DebugLog.Log(ex.Message);
                            ProgressIndicator.HandleError(error + " on " + d.Name);
                            Thread.Sleep(1000);
                        }
                    }
                });
            }
        }
    }
}

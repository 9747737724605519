/*
 * Lets the user pick two measurement sources, an output type and a dB range for the analog
 * outputs, then reads or writes that configuration over a USB socket or a wireless socket. The
 * constructor subscribes to static model events. Connection events update two availability flags,
 * and the Configure button is enabled when either flag is set. Configurations that arrive by event
 * are copied into the controls. Clicking the button reads the controls on the UI thread and sends
 * the values from a worker thread, using wireless first when it is available. RefreshSettings only
 * sends a request; the reply comes back through the config events that fill the controls.
 */
using Microsoft.Win32;
using ElreTec.Controller;
using ElreTec.Controller.UsbSockets;
using ElreTec.Controller.WirelessProtocol;
using ElreTec.DebugTools;
using ElreTec.Model;
using System;
using System.Threading;
using System.Windows.Forms;
using static ElreTec.Model.AnalogOutput;
using static ElreTec.Model.Common;
using static ElreTec.Model.WirelessDevices;

namespace ElreTec.View
{
    public partial class AnalogOutput : UserControl
    {
        /// <summary>
        /// Only the USB paths use this socket, and it is set through Socket(). If it is still null,
        /// the worker's call throws and the error is reported through ProgressIndicator.
        /// </summary>
        AnalogSocket _socket;
        KnownDevice _selectedDevice;
        WirelessSocket _wirelessSocket;
        /// <summary>
        /// Set by receiver events; true only when the receiver is connected and offers the 868 MHz
        /// type.
        /// </summary>
        bool _wirelessAvailable;
        /// <summary>
        /// Tracks the level meter's USB connection state as reported by its connection event.
        /// </summary>
        bool _usbAvailable;

        public KnownDevice SelectedDevice
        {
            get
            {
                return _selectedDevice;
            }
            set
            {
                _selectedDevice = value;
            }
        }

        public WirelessSocket WirelessSocket
        {
            get
            {
                return _wirelessSocket;
            }
            set
            {
                _wirelessSocket = value;
            }
        }

        public AnalogOutput()
        {
            InitializeComponent();


            // These are static events that may be raised off the UI thread, so each handler that
            // touches controls re-invokes itself through Invoke first.
            ElreTec.Model.AnalogOutput.OnConfigChange += AnalogOutput_OnConfigChange;
            LevelMeter.OnConnectionChange += LevelMeter_OnConnectionChange;
            WirelessDevices.OnAnalogConfigReceived += WirelessDevices_OnAnalogConfigReceived;
            WirelessDevices.ReceiverConnectionChange += WirelessDevices_ReceiverConnectionChange;
            Common.OnUserSelectedDevice += Common_OnUserSelectedDevice;
            // Both combo boxes hold the same seven descriptions in the same order. The selected
            // text is later mapped back to a Measurement with GetValueFromDescription, so the
            // items must match TypeDescription output exactly.
            cmbDB1.Items.Add(Measurement.fastdBA.TypeDescription());
            cmbDB1.Items.Add(Measurement.slowdBA.TypeDescription());
            cmbDB1.Items.Add(Measurement.laeq1s.TypeDescription());
            cmbDB1.Items.Add(Measurement.LCpeak.TypeDescription());
            cmbDB1.Items.Add(Measurement.leq15min.TypeDescription());
            cmbDB1.Items.Add(Measurement.leq30min.TypeDescription());
            cmbDB1.Items.Add(Measurement.leq60min.TypeDescription());

            cmbDB2.Items.Add(Measurement.fastdBA.TypeDescription());
            cmbDB2.Items.Add(Measurement.slowdBA.TypeDescription());
            cmbDB2.Items.Add(Measurement.laeq1s.TypeDescription());
            cmbDB2.Items.Add(Measurement.LCpeak.TypeDescription());
            cmbDB2.Items.Add(Measurement.leq15min.TypeDescription());
            cmbDB2.Items.Add(Measurement.leq30min.TypeDescription());
            cmbDB2.Items.Add(Measurement.leq60min.TypeDescription());
            // Index 2 is the laeq1s description and index 3 is the LCpeak description. These
            // replace the text set in the designer.
            cmbDB1.SelectedIndex = 2;
            cmbDB2.SelectedIndex = 3;

        }

        private void Common_OnUserSelectedDevice(KnownDevice newDev)
        {
            if (InvokeRequired)
            {
                Invoke(new KnownDeviceEvent(Common_OnUserSelectedDevice), newDev);
                return;
            }

            // A null device is ignored, so the previous selection stays in use.
            if (newDev != null)
            {
                _selectedDevice = newDev;
            }
        }

        private void WirelessDevices_ReceiverConnectionChange(bool isConnected, System.Collections.Generic.List<WirelessDevices.WirelessType> type)
        {
            try
            {
                if (InvokeRequired)
                {
                    Invoke(new dWirelessConnectionChange(WirelessDevices_ReceiverConnectionChange), isConnected, type);
                }
                else
                {
                    // Example: connected with a type list that lacks f868MHz gives false, so the
                    // button depends on USB alone.
                    _wirelessAvailable = isConnected && type.Contains(WirelessType.f868MHz);
                    configButton1.Enabled = _usbAvailable || _wirelessAvailable;
                }
            }
            catch (Exception ex)
            {
                DebugLog.Log(ex.Message);
            }
        }

        private void WirelessDevices_OnAnalogConfigReceived(int id, Config config)
        {
            // Configs from all wireless devices arrive here, so only the one whose id matches the
            // selected device is applied. The UI-thread marshalling happens in
            // AnalogOutput_OnConfigChange.
            if (_selectedDevice != null && id == _selectedDevice.WirelessId)
            {
                AnalogOutput_OnConfigChange(config);
            }
        }


        public void Socket(AnalogSocket socket)
        {
            _socket = socket;
        }

        private void LevelMeter_OnConnectionChange(bool isConnected)
        {
            if (InvokeRequired)
            {
                Invoke(new LevelMeter.dConnectionChange(LevelMeter_OnConnectionChange), isConnected);
                return;
            }

            _usbAvailable = isConnected;
            configButton1.Enabled = _usbAvailable || _wirelessAvailable;

        }

        /// <summary>
        /// Copies a received configuration into the controls.
        /// </summary>
        private void AnalogOutput_OnConfigChange(Config config)
        {
            if (InvokeRequired)
            {
                Invoke(new ConfigChange(AnalogOutput_OnConfigChange), config);
                return;
            }
            try
            {
                // The combo boxes are matched by their description text, and outputType is used as
                // an index into cmbOut. This assumes the enum order matches the items "0-10V" and
                // "4-20mA".
                cmbDB1.SelectedItem = config.Out1.TypeDescription();
                cmbDB2.SelectedItem = config.Out2.TypeDescription();

                cmbOut.SelectedIndex = (int)config.outputType;
                // NumericUpDown throws if a value falls outside 0..140. The empty catch then stops
                // the rest of the steps, so the fields set before the failure keep their new
                // values.
                numMin.Value = (decimal)config.minimumDB;
                numMax.Value = (decimal)config.maximumDB;
            }
            catch { }
        }

        private void button1_Click(object sender, EventArgs e)
        {

            int out1;
            int out2;
            int type;
            float lower;
            float upper;

            try
            {
                // All values are read here on the UI thread, so the worker threads never touch the
                // controls.
                out1 = (int)((string)cmbDB1.SelectedItem).GetValueFromDescription<Measurement>();
                out2 = (int)((string)cmbDB2.SelectedItem).GetValueFromDescription<Measurement>();
                type = (int)cmbOut.SelectedIndex;
                lower = (float)numMin.Value;
                upper = (float)numMax.Value;

                // Wireless takes precedence: if both links are up, nothing is sent over USB.
                if (_wirelessAvailable)
                {
                    Config cfg = new Config
                    {
                        maximumDB = upper,
                        minimumDB = lower,
                        Out1 = ((string)cmbDB1.SelectedItem).GetValueFromDescription<Measurement>(),
                        Out2 = ((string)cmbDB2.SelectedItem).GetValueFromDescription<Measurement>(),
                        outputType = (OutputType)type
                    };

                    Thread a = new Thread(() =>
                    {
                        try
                        {
                            ProgressIndicator.DescribeAction("Writing analog settings to device..");
                            ProgressIndicator.HandleProgress(0);
                            // Channel, net and id are each narrowed to a byte for the wireless
                            // call.
                            _wirelessSocket.SetAnalogConfig((byte)_selectedDevice.WirelessChannel, (byte)_selectedDevice.WirelessNet, (byte)_selectedDevice.WirelessId, cfg);
                            
                            ProgressIndicator.HandleProgress(100);
                        }
                        catch
                        {
                            ProgressIndicator.HandleError("Failed to set analog output configuration");
                        }
                        
                    });

                    // Marked as background so it does not keep the process alive. The USB thread
                    // below is left as a foreground thread.
                    a.IsBackground = true;
                    a.Start();
                    
                    

                }
                else
                {

                    Thread t = new Thread(() =>
                    {
                        try
                        {
                            ProgressIndicator.DescribeAction("Writing analog settings to device..");
                            ProgressIndicator.HandleProgress(0);
                            // The USB call takes plain ints and floats where the wireless path
                            // uses a Config. The measurement codes are the Measurement values cast
                            // to int.
                            _socket.SetConfig(out1, out2, type, lower, upper);

                            ProgressIndicator.HandleProgress(100);
                        }
                        catch
                        {
                            ProgressIndicator.HandleError("Failed to set analog output configuration");
                        }
                        
                    });

                    t.Start();
                }
            }
            catch {
                // Catches only failures while reading the controls, before any thread starts. Send
                // failures are reported inside the threads.
                ProgressIndicator.HandleError("Error getting data to set analog output configuration");
            }
        }

        /// <summary>
        /// Builds the same Config as the Configure button from the current control values and
        /// serializes it with Helpers.SerializeMessage. Nothing is sent to a device.
        /// </summary>
        public byte[] GetRawConfig()
        {

            Config cfg = new Config
            {
                maximumDB = (float)numMax.Value,
                minimumDB = (float)numMin.Value,
                Out1 = ((string)cmbDB1.SelectedItem).GetValueFromDescription<Measurement>(),
                Out2 = ((string)cmbDB2.SelectedItem).GetValueFromDescription<Measurement>(),
                outputType = (OutputType)cmbOut.SelectedIndex
            };

            return Helpers.SerializeMessage(cfg);

        }

        public void RefreshSettings()
        {
            // USB is checked first, through LevelMeter.IsConnected directly rather than the cached
            // _usbAvailable flag.
            if (LevelMeter.IsConnected)
            {
                Thread fw = new Thread(() =>
                {
                    try
                    {
                        ProgressIndicator.DescribeAction("Reading analog settings from device..");
                        ProgressIndicator.HandleProgress(0);
                        // Only sends the request; the reply reaches the controls through the
                        // config-change event. The 500 ms sleep keeps the progress display open
                        // before it reports 100.
                        _socket.RequestConfig();
                        Thread.Sleep(500);
                        ProgressIndicator.HandleProgress(100);
                    }
                    catch
                    {
                        ProgressIndicator.HandleError("Error reading analog settings from device");
                    }
                });

                fw.Start();

            } 
            else if (_wirelessAvailable)
            {
                Thread fw = new Thread(() =>
                {
                    try
                    {
                        ProgressIndicator.DescribeAction("Reading settings from device..");
                        ProgressIndicator.HandleProgress(0);
                        _wirelessSocket.RequestAnalogConfig((byte)_selectedDevice.WirelessChannel, (byte)_selectedDevice.WirelessNet, (byte)_selectedDevice.WirelessId, _selectedDevice.LongIdFromString());
                        
                        ProgressIndicator.HandleProgress(100);
                    }
                    catch
                    {
                        // If the wireless request fails, the error is not reported. Instead, the
                        // selected device's stored AnalogConfig is passed through the normal
                        // receive handler, so the controls show the last known configuration.
                        ProgressIndicator.HandleProgress(100);
                        if(_selectedDevice != null) WirelessDevices_OnAnalogConfigReceived(_selectedDevice.WirelessId, _selectedDevice.AnalogConfig);
                    }
                });
                

                fw.Start();
            }

        }

        /// <summary>
        /// Empty handler attached to the button's Load event in the designer.
        /// </summary>
        private void configButton1_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Empty handler attached to the layout panel's Paint event in the designer.
        /// </summary>
        private void tableLayoutPanel1_Paint(object sender, PaintEventArgs e)
        {

        }
    }

}

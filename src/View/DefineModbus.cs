/*
 * A panel that reads and writes a device's connectivity settings, shown here for Modbus TCP,
 * through a FileSocket supplied by fileSocket. RefreshSettings reads the file 1:/connect.bin on a
 * worker thread. ReadComplete then moves back to the UI thread, decodes the bytes and fills the
 * Modbus editor. The Configure button follows LevelMeter's connection events; it encodes the
 * editor's settings and writes the same file on a worker thread, which waits on _waitWrite for
 * Complete to signal success. Progress and errors are reported through ProgressIndicator.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using ElreTec.Controller.UsbSockets;
using ElreTec.DebugTools;
using ElreTec.Model;
using static ElreTec.Model.Common;

namespace ElreTec.View
{
    public partial class DefineModbus : UserControl
    {
        private FileSocket _filesocket = null;
        /// <summary>
        /// Set by Complete when a write succeeds; the write thread blocks on it.
        /// </summary>
        private AutoResetEvent _waitWrite = new AutoResetEvent(false);
        public DefineModbus()
        {
            InitializeComponent();
            // The Configure button starts disabled and is switched on and off from here as the
            // connection changes.
            LevelMeter.OnConnectionChange += LevelMeter_OnConnectionChange;
        }

        private void LevelMeter_OnConnectionChange(bool isConnected)
        {
            // The event may arrive on a non-UI thread, so the call is re-invoked on the control's
            // own thread before the button is touched.
            if (this.InvokeRequired)
            {
                this.Invoke(new LevelMeter.dConnectionChange(LevelMeter_OnConnectionChange), isConnected);
                return;
            }

            configButton1.Enabled = isConnected;
        }

        /// <summary>
        /// Must be called before RefreshSettings or a write, since both use _filesocket.
        /// </summary>
        public void fileSocket(FileSocket socket)
        {
            _filesocket = socket;
        }

        public void RefreshSettings()
        {
            if (LevelMeter.IsConnected)
            {
                // Fields are cleared first so old values do not stay visible while the read runs.
                _modbusConfig.ClearFields();
                Thread thread = new Thread(() => {
                    try
                    {
                        ProgressIndicator.DescribeAction("Reading settings from device..");
                        ProgressIndicator.HandleProgress(0);
                        // The read goes on asynchronously: Progress reports the percent and
                        // ReadComplete gets the outcome. The catch covers only errors raised while
                        // starting the read.
                        _filesocket.ReaderAsync("1:/connect.bin", Progress, ReadComplete);
                    }
                    catch
                    {
                        ProgressIndicator.HandleError("Error reading connectivity settings");
                    }
                });
                thread.Start();
            }
            else
            {
                _modbusConfig.ClearFields();
            }
        }

        delegate void OnReadComplete(bool isSuccess, byte[] data);

        private void ReadComplete(bool isSuccess, byte[] data)
        {
            // The reader may call back on its own thread, so the result is handed to the UI thread
            // before the editor is updated.
            if (this.InvokeRequired)
            {
                this.Invoke(new OnReadComplete(ReadComplete), isSuccess, data);
                return;
            }

            try
            {
                if (isSuccess)
                {
                    // The raw file bytes are parsed into the device-side layout, then converted to
                    // the editor's model.
                    ConnectivityConfigTarget cfg = new ConnectivityConfigTarget(data);
                    _modbusConfig.Config = new ElreTec.Model.Common.ConnectivityConfig(cfg);
                    ProgressIndicator.HandleProgress(100);
                }
                else
                {
                    ProgressIndicator.HandleError("No connectivity settings on the device");
                }
            }
            catch (Exception e)
            {
                DebugLog.Log(e.Message);
                ProgressIndicator.HandleError("Error decoding connectivity settings");
            }
        }

        private ConnectivityConfigTarget GetConnectivityConfig()
        {
            ElreTec.Model.Common.ConnectivityConfig cfg = _modbusConfig.Config;
            return new ConnectivityConfigTarget(cfg);
        }

        private void configButton1_Click(object sender, EventArgs e)
        {
            // The settings are read from the editor on the UI thread, before the worker starts.
            ConnectivityConfigTarget cfg = GetConnectivityConfig();
            Thread thread = new Thread(() =>
            {
                try
                {
                    ProgressIndicator.DescribeAction("Writing LAN/WLAN configuration to the device...");
                    ProgressIndicator.HandleProgress(10);
                    Thread.Sleep(100);
                    // Clearing the event before the write keeps a signal left from an earlier
                    // write from ending this wait early.
                    _waitWrite.Reset();
                    _filesocket.WriteAsync("1:/connect.bin", cfg.GetBytes(), Progress, Complete);
                    // Waits up to 25,000 ms. A failed write does not set the event, so its wait
                    // also runs to the timeout. Progress is set to 100 in either case.
                    if (!_waitWrite.WaitOne(25 * 1000))
                    {
                        ProgressIndicator.HandleError("Failed to write connection info on device");
                    }
                    ProgressIndicator.HandleProgress(100);
                }
                catch (Exception e)
                {
                    DebugLog.Log(e.Message);
                    ProgressIndicator.HandleError("Failed transferring LAN/WLAN configuration to device");
                }
            });
            thread.Start();
        }

        private void Progress(float percent)
        {
            // The fraction is dropped, so 42.9 becomes 42.
            ProgressIndicator.HandleProgress((int) percent);
        }

        private void Complete(bool result)
        {
            if (result)
            {
                _waitWrite.Set();
            }
            else
            {
                // failed :()
                ProgressIndicator.HandleError("Failed transferring LAN/WLAN configuration to device");
            }
        }
    }
}

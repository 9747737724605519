// Stand-in for the port component of the USB library the program was built with (not served). It
// keeps the first present device with VendorId/ProductId open (see HIDDevice.cs for how devices are
// found) and raises the arrival and removal events. There are no Windows device messages under Mono:
// RegisterHandle starts watching the bus instead (the bus folder named then, as a machine keeps its
// bus), and ParseMessages has nothing to do.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace UsbLibrary
{
    public delegate void DataRecievedEventHandler(object sender, DataRecievedEventArgs args);

    public class DataRecievedEventArgs : EventArgs
    {
        public readonly byte[] data;

        public DataRecievedEventArgs(byte[] data)
        {
            this.data = data;
        }
    }

    public class UsbHidPort
    {
        private const int WatchIntervalMs = 200;

        private readonly object _lock = new object();
        private List<string> _present;
        private string _bus;
        private Thread _watcher;

        public int VendorId { get; set; }
        public int ProductId { get; set; }
        public SpecifiedDevice SpecifiedDevice { get; private set; }

        public event EventHandler OnSpecifiedDeviceArrived;
        public event EventHandler OnSpecifiedDeviceRemoved;
        public event EventHandler OnDeviceArrived;
        public event EventHandler OnDeviceRemoved;
        public event DataRecievedEventHandler OnDataRecieved;
        public event EventHandler OnDataSend;

        /// <summary>
        /// Starts watching for devices that come and go (on Windows: registers the window for device
        /// notifications).
        /// </summary>
        public void RegisterHandle(IntPtr hand)
        {
            lock (_lock)
            {
                if (_watcher != null)
                {
                    return;
                }
                _bus = HIDDevice.BusDirectory;
                _present = HIDDevice.GetAllDevices(_bus);
                _watcher = new Thread(Watch) { IsBackground = true, Name = "HID bus watcher" };
                _watcher.Start();
            }
        }

        public void ParseMessages(ref Message m)
        {
        }

        /// <summary>
        /// Opens the device unless one is open already; raises OnSpecifiedDeviceArrived when it opens.
        /// </summary>
        public void OpenSpecifiedDevice(string devicePath)
        {
            SpecifiedDevice device;
            lock (_lock)
            {
                if (SpecifiedDevice != null)
                {
                    return;
                }
                device = SpecifiedDevice.Open(devicePath);
                if (device == null)
                {
                    return;
                }
                device.DataRecieved += (sender, args) => OnDataRecieved?.Invoke(this, args);
                device.DataSend += (sender, args) => OnDataSend?.Invoke(this, args);
                device.Closed += (sender, args) => DeviceGone((SpecifiedDevice)sender);
                SpecifiedDevice = device;
            }
            OnSpecifiedDeviceArrived?.Invoke(this, EventArgs.Empty);
            device.StartReading();
        }

        private void DeviceGone(SpecifiedDevice device)
        {
            lock (_lock)
            {
                if (SpecifiedDevice != device)
                {
                    return;
                }
                SpecifiedDevice = null;
            }
            device.Close();
            OnSpecifiedDeviceRemoved?.Invoke(this, EventArgs.Empty);
        }

        private void Watch()
        {
            while (true)
            {
                Thread.Sleep(WatchIntervalMs);
                List<string> now = HIDDevice.GetAllDevices(_bus);
                foreach (string gone in _present.Except(now))
                {
                    OnDeviceRemoved?.Invoke(this, EventArgs.Empty);
                    SpecifiedDevice open = SpecifiedDevice;
                    if (open != null && open.DevicePath == gone)
                    {
                        DeviceGone(open);
                    }
                }
                foreach (string arrived in now.Except(_present))
                {
                    OnDeviceArrived?.Invoke(this, EventArgs.Empty);
                }
                _present = now;
                if (SpecifiedDevice == null)
                {
                    string match = now.FirstOrDefault(path => HIDDevice.Matches(path, VendorId, ProductId));
                    if (match != null)
                    {
                        OpenSpecifiedDevice(match);
                    }
                }
            }
        }
    }
}

// Stand-in for the opened HID device of the USB library the program was built with (not served):
// a loopback TCP connection to a stand-in meter (see HIDDevice.cs). Reports are 64 bytes each way.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace UsbLibrary
{
    public class SpecifiedDevice
    {
        public const int ReportLength = 64;

        private readonly TcpClient _client;
        private readonly NetworkStream _stream;
        private readonly object _writeLock = new object();

        internal event DataRecievedEventHandler DataRecieved;
        internal event EventHandler DataSend;
        internal event EventHandler Closed;

        private SpecifiedDevice(string devicePath, TcpClient client)
        {
            DevicePath = devicePath;
            _client = client;
            _stream = client.GetStream();
        }

        public string DevicePath { get; private set; }

        /// <summary>
        /// Connects to the device; null when it is not there (any more).
        /// </summary>
        internal static SpecifiedDevice Open(string devicePath)
        {
            int port = HIDDevice.PortOf(devicePath);
            if (port == 0)
            {
                return null;
            }
            TcpClient client = new TcpClient();
            try
            {
                client.Connect(IPAddress.Loopback, port);
                client.NoDelay = true;
                return new SpecifiedDevice(devicePath, client);
            }
            catch (SocketException)
            {
                client.Close();
                return null;
            }
        }

        /// <summary>
        /// Sends one output report; a shorter array is padded with zeros to 64 bytes.
        /// </summary>
        public void SendData(byte[] data)
        {
            byte[] report = new byte[ReportLength];
            Array.Copy(data, report, Math.Min(data.Length, ReportLength));
            lock (_writeLock)
            {
                _stream.Write(report, 0, ReportLength);
            }
            DataSend?.Invoke(this, EventArgs.Empty);
        }

        internal void StartReading()
        {
            new Thread(ReadReports) { IsBackground = true, Name = "HID read " + Path.GetFileName(DevicePath) }.Start();
        }

        internal void Close()
        {
            _client.Close();
        }

        private void ReadReports()
        {
            try
            {
                while (true)
                {
                    byte[] report = new byte[ReportLength];
                    for (int got = 0; got < ReportLength;)
                    {
                        int n = _stream.Read(report, got, ReportLength - got);
                        if (n == 0)
                        {
                            throw new IOException("device gone");
                        }
                        got += n;
                    }
                    DataRecieved?.Invoke(this, new DataRecievedEventArgs(report));
                }
            }
            catch (Exception)
            {
                _client.Close();
                // At the program's end the runtime finalizes the connection: that is no unplug.
                if (!Environment.HasShutdownStarted)
                    Closed?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}

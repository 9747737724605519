/*
 * Creates the socket handlers, gives each a fixed channel number as its Id and registers it with
 * the protocol host, so incoming frames reach it. RefreshModel runs a background sequence that
 * requests the device's variant, versions, configuration, name, location, LED, log, display and
 * calibration settings while reporting progress. The requests run in order on one thread. A
 * request that throws, such as UsbDeviceSocket.RequestVersion after 5 seconds without a reply,
 * skips all the later ones, and the error is only logged.
 */
using ElreTec.DebugTools;
using ElreTec.Model;
using static ElreTec.Model.Common;
using ElreTec.Controller.UsbProtocol;
using System;
using System.Threading;
namespace ElreTec.Controller.UsbSockets
{
    public class Sockets
    {
        /// <summary>
        /// These numbers are used as the socket byte of frames. TestSocket also writes the value 10
        /// into its outgoing frames directly.
        /// </summary>
        public const int TestSocket = 10;
        public const int UsbDeviceSocket = 11;
        public const int BasicSocket = 12;
        public const int EthernetSocket = 13;
        public const int AnalogSocket = 14;
        public const int FileSocket = 15;
        UsbDeviceSocket _usbDeviceSocket;
        MeterSocket _meterSocket;
        AnalogSocket _analogSocket;
        FileSocket _fileSocket;
        TestSocket _testSocket;
        IProtocolInterface _protocolHost;
        Thread _refresher;
        private object _refreshLock = new object();

        /// <summary>
        /// Each socket gets its Id before registration, because routing of replies depends on it,
        /// and UsbDeviceSocket also puts its Id into the frames it sends.
        /// </summary>
        public Sockets(IProtocolInterface protocolHost)
        {
            _protocolHost = protocolHost;
            _usbDeviceSocket = new UsbDeviceSocket(protocolHost);
            _usbDeviceSocket.Id = UsbDeviceSocket;
            protocolHost.RegisterSocket(_usbDeviceSocket);

            _meterSocket = new MeterSocket(protocolHost);
            _meterSocket.Id = BasicSocket;
            protocolHost.RegisterSocket(_meterSocket);

            _analogSocket = new AnalogSocket(protocolHost);
            _analogSocket.Id = AnalogSocket;
            protocolHost.RegisterSocket(_analogSocket);

            _fileSocket = new FileSocket(protocolHost);
            _fileSocket.Id = FileSocket;
            protocolHost.RegisterSocket(_fileSocket);

            _testSocket = new TestSocket(protocolHost);
            _testSocket.Id = TestSocket;
            protocolHost.RegisterSocket(_testSocket);
        }

        public UsbDeviceSocket SocketUsbDevice
        {
            get
            {
                return _usbDeviceSocket;
            }
        }

        public MeterSocket SocketMeter
        {
            get
            {
                return _meterSocket;
            }
        }

        public AnalogSocket SocketAnalog
        {
            get
            {
                return _analogSocket;
            }
        }

        public FileSocket SocketFile
        {
            get
            {
                return _fileSocket;
            }
        }

        public TestSocket SocketTest
        {
            get
            {
                return _testSocket;
            }
        }        

        public void RefreshModel()
        {
            // A new worker is started only when none exists or the last one has finished. A call
            // during a running refresh is only logged.
            if ((_refresher == null) || (!_refresher.IsAlive))
            {
                _refresher = new Thread(new ThreadStart(RefreshModelWorker));
                _refresher.Start();
            }
            else
            {
                DebugLog.Log("Refresher already running");
            }

        }

        public void RefreshModelWorker()
        {
            // RefreshModelWorker is public and can also be called directly. The lock keeps two
            // refresh sequences from interleaving.
            lock (_refreshLock)
            {
                try
                {
                    DebugLog.Log("Refreshing device model...");

                    ProgressIndicator.HandleError("Getting device information");
                    // Progress goes through 10, 30, 45, 60 and finally 100. The final value is
                    // only reached if no request throws.
                    ProgressIndicator.HandleProgress(10);
                    Thread.Sleep(50);

                    SocketMeter.RequestVariant();


                    Thread.Sleep(50);
                    SocketMeter.RequestVersion();
                    // This call holds the host's SyncTxLock and blocks until the firmware reply
                    // arrives or 5 seconds pass. A timeout throws ProtExceptions and lands in the
                    // catch below.
                    SocketUsbDevice.RequestVersion();
                    SocketAnalog.RequestConfig();

                    Thread.Sleep(50);
                    SocketMeter.RequestName();

                    Thread.Sleep(50);
                    SocketMeter.RequestLocation();

                    ProgressIndicator.HandleProgress(30);
                    // Requests each LED setting in the order green, yellow, red, once per request
                    // method.
                    SocketMeter.RequestLedConfig(LED.Green);
                    SocketMeter.RequestLedConfig(LED.Yellow);
                    SocketMeter.RequestLedConfig(LED.Red);

                    Thread.Sleep(100);
                    ProgressIndicator.HandleProgress(45);
                    SocketMeter.RequestLedConfig2(LED.Green);
                    SocketMeter.RequestLedConfig2(LED.Yellow);
                    SocketMeter.RequestLedConfig2(LED.Red);


                    ProgressIndicator.HandleProgress(60);
                    Thread.Sleep(100);
                    SocketMeter.RequestLogConfig();

                    // get display mode and so on
                    SocketMeter.RequestDisplayConfig();

                    SocketMeter.RequestCalibration();

                    ProgressIndicator.HandleProgress(100);
                }
                catch (Exception ex)
                {
                    // Any exception ends the sequence here, so progress is not set to 100 and the
                    // remaining settings are not requested.
                    DebugLog.Log(ex.Message);
                }
            }

        }

        
        /// <summary>
        /// A failed read clears the model's name configuration by passing null instead of the reply
        /// bytes.
        /// </summary>
        private void NameReadComplete(bool isSuccess, byte[] data)
        {
            if (isSuccess)
            {
                Model.LevelMeter.SetNameConfiguration(data);
            }
            else
            {
                Model.LevelMeter.SetNameConfiguration(null);
            }
        }

    }
}

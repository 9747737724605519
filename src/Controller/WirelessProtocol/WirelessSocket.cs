/*
 * Drives a radio link to remote measurement devices through one AmberProtocol instance. Each
 * outgoing command is packed by WLmessage as socket, property, length byte and payload, with a
 * one-byte transmit id from _txId as the last payload byte, and sent with SendMode2Data. Received
 * frames arrive through _amber_OnWirelessMessage, which drops repeated transmit ids per sender,
 * signals _waitOnAck for acks and configuration answers, and passes answer payloads to
 * WirelessDevices. Sending methods hold _txLock, so only one exchange at a time uses the shared
 * ack event and transmit-id counter. A background thread requests measurements once a minute and
 * asks silent devices to repeat, and file uploads run as close, open, framed writes and close.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using ElreTec.DebugTools;
using ElreTec.Model;
using static ElreTec.Model.Common;

namespace ElreTec.Controller.WirelessProtocol
{
    /// <summary>
    /// Each instance owns one AmberProtocol and subscribes to its events in the constructor.
    /// Callers address a device by radio channel, net and id bytes, and many commands also carry
    /// the device's three-word unique id.
    /// </summary>
    public class WirelessSocket
    {
        /// <summary>
        /// Goes into the last payload byte of every outgoing frame and is incremented after each
        /// use; as a byte it wraps from 255 to 0. The ack check compares against _txId - 1, so it
        /// is only advanced while _txLock is held.
        /// </summary>
        private byte _txId = 68;
        private AmberProtocol _amber = new AmberProtocol();

        private Thread _measurementsThread;
        private Thread _fileUploadThread;
        private bool _cancelFileUpload;

        /// <summary>
        /// Set by the receive handler for matching acks and for configuration answers. As an
        /// AutoResetEvent, each signal releases one WaitOne and then clears itself, and senders
        /// call Reset to drop signals left from earlier exchanges.
        /// </summary>
        private AutoResetEvent _waitOnAck = new AutoResetEvent(false);
        /// <summary>
        /// Serialises every outgoing exchange, including its wait for an answer, so only one
        /// request at a time is pending on _waitOnAck.
        /// </summary>
        private object _txLock = new object();

        /// <summary>
        /// Radio settings for listening to advertising devices; ListenForNewDevices tunes the local
        /// module to this channel and net.
        /// </summary>
        public const byte AdvertiseChannel = 112;
        public const byte AdvertiseNet = 17;
        public const byte AdvertiseId = 1;

        /// <summary>
        /// Last transmit id accepted from each sender, indexed by the sender id byte, so 256 slots
        /// cover every id. The value -1 marks a slot with no history; no byte can equal it, so the
        /// next frame from that sender is always accepted.
        /// </summary>
        private int[] _lastTxIds = new int[256];

        /// <summary>
        /// Network ids of devices whose measurement answer arrived since the last minute's request.
        /// The receive handler adds to it, and the measurement thread clears it each minute and
        /// checks it at second 30.
        /// </summary>
        public List<int> _answerIds = new List<int>();

        /// <summary>
        /// Forwards the module's device events and routes its received frames into
        /// _amber_OnWirelessMessage. Every sender starts with no recorded transmit id.
        /// </summary>
        public WirelessSocket()
        {
            _amber.OnWirelessMessage += new AmberProtocol.WirelessMessage(_amber_OnWirelessMessage);
            _amber.OnDeviceArrived += new AmberProtocol.DeviceChange(_amber_OnDeviceArrived);
            _amber.OnDeviceRemoved += new AmberProtocol.DeviceRemoved(_amber_OnDeviceRemoved);

            for (int i = 0; i < _lastTxIds.Length; i++)
            {
                _lastTxIds[i] = -1;
            }
        }

        #region Events
        /// <summary>
        /// Raised with the module's arrival and removal events, forwarded unchanged by the handlers
        /// in the AmberEvents region.
        /// </summary>
        public event AmberProtocol.DeviceChange OnDeviceArrived;
        public event AmberProtocol.DeviceRemoved OnDeviceRemoved;
        public AmberProtocol AmberProtocol
        {
            get { return _amber; }
            set { _amber = value; }
        }

        /// <summary>
        /// Opens the radio module identified by serial and completes when StartFromSerial
        /// completes.
        /// </summary>
        public async Task OpenDevice(string serial)
        {
            await _amber.StartFromSerial(serial);
        }

        public void StartFindDevices()
        {
            _amber.StartFindDevices();
        }

        #endregion

        /// <summary>
        /// Reports the end of a file upload. id is the target's net id, isSuccess is false after an
        /// exception or an incomplete write, and desc holds the exception message or is empty.
        /// </summary>
        public delegate void Complete(int id, bool isSuccess, string desc);

        /// <summary>
        /// Reports upload progress; WriteContents passes whole-number percentages and only when the
        /// value changes.
        /// </summary>
        public delegate void Progress(int id, float percent);

        /// <summary>
        /// Property codes carried in the frame's second byte. Commands that write to a device are
        /// sent with 0x80 added, and received frames mark answers with the same top bit, which the
        /// receive handler strips before matching these values.
        /// </summary>
        enum WLcommands
        {
            ack = 0x01,
            measurements = 0x02,
            name = 0x03,
            location = 0x04,
            ledconfig = 0x05,
            version = 0x06,
            reboot = 0x07,
            identify = 0x08,
            repeatMeasurement = 0x09,
            nightConfig = 0x0A,
            displayConfig = 0x0B,
            analogConfig = 0x0C,
            ledconfig2 = 0x0D,
            emailAlarmConfig = 0x0E,

            /// <summary>
            /// File transfer commands used by OpenFile, CloseFile and WriteSingleFrame.
            /// </summary>
            openFile = 0x0F,
            closeFile = 0x10,
            writeFileGroup = 0x11,
            writeFile = 0x12,

            /// <summary>
            /// Advertise answers register new devices; setNet is sent by SetWirelessConfig.
            /// </summary>
            advertise = 100,
            setNet = 101
        }

        /// <summary>
        /// One outgoing frame. length must equal the payload size, because GetBytes sizes the
        /// buffer from it and stores it in a single header byte.
        /// </summary>
        class WLmessage
        {
            public byte Socket
            {
                set; get;
            }

            public byte Property
            {
                set; get;
            }

            public int length
            {
                set; get;
            }

            public byte[] data
            {
                set; get;
            }

            /// <summary>
            /// Lays out the frame as socket, property, length byte, then payload. Example: socket
            /// 0x10, property 0x06 and a one-byte payload holding transmit id 70 give the four
            /// bytes 0x10, 0x06, 0x01, 70. A null or empty payload leaves the bytes after the
            /// header zero.
            /// </summary>
            public byte[] GetBytes()
            {
                byte[] buffer = new byte[length + 3];

                buffer[0] = Socket;
                buffer[1] = Property;
                // The cast keeps only the low eight bits, so the length byte is exact for payloads
                // of up to 255 bytes.
                buffer[2] = (byte)length;

                try
                {
                    if (data != null && data.Length > 0)
                        Array.Copy(data, 0, buffer, 3, data.Length);
                }
                catch
                {
                }

                return buffer;
            }
        }

        /// <summary>
        /// Pushes each qualifying device's stored alarm measurement, threshold and delay, then asks
        /// it to repeat its measurement. SetEmailAlarmConfig throws once its retries run out; the
        /// catch logs that and moves on, so one silent device does not stop the others. The
        /// _terminate check lets StopGettingMeasurements end the pass between devices.
        /// </summary>
        private void SendAlarmInfo()
        {
            foreach(var device in Common.KnownDevices)
            {
                if (_terminate)
                    return;

                // Only 868 MHz devices with a network id below 30 are configured, which is the
                // same id bound the measurement loop uses for repeat requests.
                if(device.WirelessDeviceType == WirelessDevices.WirelessType.f868MHz && device.WirelessId < 30)
                {
                    try
                    {
                        DebugLog.Log($"Setting alarm info {device.WirelessId}");
                        SetEmailAlarmConfig((byte)device.WirelessChannel, (byte)device.WirelessNet, (byte)device.WirelessId, device.AlarmMeasurement, device.AlarmThreshold, (int)device.AlarmDelay);
                        RequestRepeatMeasurement((byte)device.WirelessChannel, (byte)device.WirelessNet, (byte)device.WirelessId);
                        // Half a second between devices. With a silent device, the
                        // SetEmailAlarmConfig retries alone take about 12 seconds.
                        Thread.Sleep(500);
                    }
                    catch(Exception ex)
                    {
                        DebugLog.Log(ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Starts the polling thread, first stopping one that is still alive. Returns true once the
        /// new thread has started and false if setup throws, in which case the exception is only
        /// logged.
        /// </summary>
        public bool StartGettingMeasurements()
        {
            bool ret = false;
            // An old thread is told to stop through _terminate, aborted, and given up to two
            // seconds to end before its state is reused.
            if (_measurementsThread != null && _measurementsThread.IsAlive)
            {
                _terminate = true;
                _measurementsThread.Abort();
                _measurementsThread.Join(2000);
            }

            DebugLog.Log("starting getting measurements");

            _terminate = false;
            try
            {
                // Forgets all recorded transmit ids, so the first answers after a restart are
                // never dropped as repeats.
                for (int i = 0; i < _lastTxIds.Length; i++)
                {
                    _lastTxIds[i] = -1;
                }

                // The receiver is read once here, so the thread keeps addressing this channel and
                // net until it is restarted.
                KnownDevice recv = WirelessDevices.CurrentReceiver;
                _measurementsThread = new Thread(() =>
                {
                    // Startup sequence: wait 1 s, send the alarm settings, wait 2 s, then send the
                    // first measurement request to id 0xFF on the receiver's channel and net.
                    Thread.Sleep(1000);
                    SendAlarmInfo();
                    Thread.Sleep(2000);
                    RequestMeasurement((byte)recv.WirelessChannel, (byte)recv.WirelessNet, 0xFF);
                    DateTime last = DateTime.Now;
                    while (!_terminate)
                    {
                        Thread.Sleep(500);
                        DateTime current = DateTime.Now;
                        // Polls every 500 ms and sends one request per minute, a few seconds into
                        // it. Example: with last at 10:05:03, the checks from 10:06:00 through
                        // 10:06:02 fail on the second, and the first check from 10:06:03 on sends
                        // the request and stores the new time.
                        if(current.Minute != last.Minute && current.Second > 2)
                        {
                            // Clearing before the request makes _answerIds hold only answers to
                            // this minute's request.
                            _answerIds.Clear();
                            RequestMeasurement((byte)recv.WirelessChannel, (byte)recv.WirelessNet, 0xFF);
                            last = current;
                        }

                        // for anything that has not sent a reply, request again!
                        if (current.Second == 30)
                        {
                            try
                            {
                                // Up to three passes over the known devices; a device that answers
                                // during a pass appears in _answerIds and is skipped in later
                                // passes. The empty catch swallows any exception from these
                                // passes, so the polling loop keeps running.
                                for (int i = 0; i < 3; i++)
                                {
                                    if (_terminate)
                                        break;

                                    foreach (KnownDevice k in Common.KnownDevices)
                                    {
                                        if (_terminate)
                                            break;
                                        // only request repeats of wifi module devices
                                        if (k.ConnectedOnUsb == false)
                                        {
                                            if (k.WirelessId < 30)
                                            {
                                                if (!_answerIds.Contains(k.WirelessId))
                                                {
                                                    DebugLog.Log("Req rep from " + k.WirelessId);
                                                    // Clearing the recorded transmit id lets the receive
                                                    // handler accept the repeated answer even if it
                                                    // carries the same transmit id as the one already
                                                    // seen.
                                                    _lastTxIds[k.WirelessId] = -1;
                                                    RequestRepeatMeasurement((byte)k.WirelessChannel, (byte)k.WirelessNet, (byte)k.WirelessId);
                                                    Thread.Sleep(500);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            catch { }
                        }
                    }
                });
                // A background thread does not keep the process alive when the application exits.
                _measurementsThread.IsBackground = true;
                _measurementsThread.Start();
                ret = true;
            }
            catch (Exception ex)
            {
                DebugLog.Log(ex.Message);
            }
            return ret;
        }

        /// <summary>
        /// Only sets the stop flag and does not wait. The thread notices the flag after its current
        /// sleep, or between devices during a repeat pass.
        /// </summary>
        public void StopGettingMeasurements()
        {
            if (_measurementsThread != null && _measurementsThread.IsAlive)
            {
                _terminate = true;
            }
        }

        #region AmberEvents

        private void _amber_OnDeviceRemoved()
        {
            if (OnDeviceRemoved != null)
                OnDeviceRemoved();
        }

        private void _amber_OnDeviceArrived(AmberProtocol.AmberDevice device)
        {
            if (OnDeviceArrived != null)
                OnDeviceArrived(device);
        }

        /// <summary>
        /// Parses a received frame laid out as channel, sender id, net, property with answer flag,
        /// socket, payload and a trailing transmit id. Frames shorter than five bytes are ignored,
        /// repeats of the last transmit id from the same sender are dropped, and only answer frames
        /// are dispatched.
        /// </summary>
        private void _amber_OnWirelessMessage(AmberProtocol.WirelessRx msg)
        {
            if (msg == null || msg.Message == null || msg.Message.Length < 5)
                return;

            var radioChannel = msg.Message[0];
            int id = msg.Message[1];
            var radioNet = msg.Message[2];

            // The low seven bits select the command, and bit 7 marks an answer.
            byte property = (byte)(msg.Message[3] & 0x7f);
            bool isAnswer = ((msg.Message[3] & 0x80) >> 7) > 0;
            int socket = msg.Message[4];

            // The payload is everything between the socket byte and the final transmit-id byte.
            // Example: an 8-byte message gives dataLen 2, payload from bytes 5 and 6, and the
            // transmit id from byte 7. A 5- or 6-byte message leaves the payload empty, and with 5
            // bytes the socket byte also serves as the transmit id.
            int dataLen = msg.Message.Length - 6;
            byte[] data = new byte[0];
            if (dataLen > 0)
            {
                data = new byte[dataLen];
                Array.Copy(msg.Message, 5, data, 0, data.Length);
            }
            byte txId = msg.Message[msg.Message.Length - 1];

            // Drops a frame whose transmit id equals the last one accepted from the same sender.
            // Only one id is stored per sender, so only a repeat of the most recent frame is
            // caught.
            if (_lastTxIds[id] == txId)
            {
                DebugLog.Log("Rep-ignore from id: " + id.ToString() + " - " + txId.ToString());
                return;
            }
            // don't mirror my own messages on the receiving id, this will fail.
            if (id == WirelessDevices.CurrentReceiver.WirelessId)
                return;

            // Recorded only after both filters, so frames that are ignored do not change the
            // repeat check.
            _lastTxIds[id] = txId;
            Console.Write(" rx id: " +id.ToString()+"," + txId.ToString() + "\t");

            // Frames without the answer bit stop here after updating the repeat record.
            if (isAnswer)
            {
                switch ((WLcommands)property)
                {
                    case WLcommands.ack:
                        // An ack only counts when it carries the transmit id of the latest frame
                        // sent, which is _txId - 1 in byte arithmetic. Example: after sending id
                        // 68, _txId is 69 and only an ack carrying 68 signals; after sending 255,
                        // _txId is 0 and id2 wraps back to 255.
                        byte id2 = (byte)(_txId-1);
                        if(id2 == txId)
                        {
                            _waitOnAck.Set();       
                            DebugLog.Log("A " + txId.ToString());
                        }
                        break;
                    // Measurement answers do not signal _waitOnAck, because the request that
                    // triggers them is sent without waiting.
                    case WLcommands.measurements:
                        // Recorded under the network id, which the measurement loop compares with
                        // WirelessId, before id is replaced below.
                        _answerIds.Add(id);

                        // Switches id to the device's UniqueId when a known device has this
                        // network id and its UniqueId parses as an int. On any failure, the
                        // network id is passed on instead.
                        try
                        {
                            var device = Common.DeviceFromNetId(id);
                            id = int.Parse(device.UniqueId);
                        }
                        catch { }
                        WirelessDevices.NewMeasurement(id, data, msg.RSSI);
                        break;
                    // Configuration answers signal _waitOnAck whatever their transmit id, which
                    // ends the wait of the matching request method, and hand the payload to
                    // WirelessDevices.
                    case WLcommands.name:
                        _waitOnAck.Set();
                        WirelessDevices.NewName((byte)id, data);
                        break;
                    case WLcommands.location:
                        _waitOnAck.Set();
                        WirelessDevices.NewLocation((byte)id, data);
                        break;
                    case WLcommands.ledconfig:
                        _waitOnAck.Set();
                        WirelessDevices.NewLedConfig((byte)id, data);
                        break;
                    case WLcommands.ledconfig2:
                        _waitOnAck.Set();
                        WirelessDevices.NewLedConfig2((byte)id, data);
                        break;
                    // Advertisements register a new device as the 868 MHz type and do not signal
                    // any waiting request.
                    case WLcommands.advertise:
                        var device1 = WirelessDevices.NewDevice(id, data, WirelessDevices.WirelessType.f868MHz);
                        break;
                    case WLcommands.version:
                        _waitOnAck.Set();
                        WirelessDevices.NewVersion(id, data, msg.RSSI);
                        break;
                    case WLcommands.analogConfig:
                        _waitOnAck.Set();
                        WirelessDevices.NewAnalogConfig((byte)id, data);
                        break;
                    case WLcommands.displayConfig:
                        _waitOnAck.Set();
                        WirelessDevices.NewDisplayConfiguration((byte)id, data);
                        break;
                    case WLcommands.nightConfig:
                        _waitOnAck.Set();
                        WirelessDevices.NewNightConfiguration((byte)id, data);
                        break;
                    case WLcommands.repeatMeasurement:
                        DebugLog.Log("repeat!");
                        break;
                    default:
                        break;
                }   
            }
        }
        #endregion

        #region Requests
        /// <summary>
        /// Asks the device for its name and waits up to one second for the answer; the name itself
        /// reaches WirelessDevices.NewName through the receive handler. Throws WirelessException on
        /// timeout. uniqueId must hold at least three words.
        /// </summary>
        public void RequestName(byte channel, byte net, byte id, uint[] uniqueId)
        {

            lock (_txLock)
            {
                WLmessage msg2Tx = new WLmessage();
                msg2Tx.Socket = 0x10;
                msg2Tx.Property = (byte)WLcommands.name; // send node name
                // 13-byte payload: the three unique-id words in machine byte order at offsets 0, 4
                // and 8, then the transmit id at offset 12.
                msg2Tx.length = 13;
                msg2Tx.data = new byte[13];

                Array.Copy(BitConverter.GetBytes(uniqueId[0]), 0, msg2Tx.data, 0, 4);
                Array.Copy(BitConverter.GetBytes(uniqueId[1]), 0, msg2Tx.data, 4, 4);
                Array.Copy(BitConverter.GetBytes(uniqueId[2]), 0, msg2Tx.data, 8, 4);

                msg2Tx.data[msg2Tx.length - 1] = _txId++;

                _amber.SendMode2Data(channel, net, id, msg2Tx.GetBytes());
                // AwaitAnswer clears the event and waits; any answer for this property ends the
                // wait, not only an ack.
                AwaitAnswer(1000);
            }
        }
        /// <summary>
        /// Same exchange as RequestName under the location property; the answer goes to
        /// WirelessDevices.NewLocation.
        /// </summary>
        public void RequestLocation(byte channel, byte net, byte id, uint[] uniqueId)
        {
            lock (_txLock)
            {

                WLmessage msg2Tx = new WLmessage();
                msg2Tx.Socket = 0x10;
                msg2Tx.Property = (byte)WLcommands.location;
                msg2Tx.length = 13;
                msg2Tx.data = new byte[13];

                Array.Copy(BitConverter.GetBytes(uniqueId[0]), 0, msg2Tx.data, 0, 4);
                Array.Copy(BitConverter.GetBytes(uniqueId[1]), 0, msg2Tx.data, 4, 4);
                Array.Copy(BitConverter.GetBytes(uniqueId[2]), 0, msg2Tx.data, 8, 4);

                msg2Tx.data[msg2Tx.length - 1] = _txId++;

                _amber.SendMode2Data(channel, net, id, msg2Tx.GetBytes());
                AwaitAnswer(1000);
            }
        }
        /// <summary>
        /// Like RequestName but with a 14-byte payload: the unique-id words, then the LED selector
        /// at offset 12 and the transmit id at offset 13.
        /// </summary>
        public void RequestLedConfig(byte channel, byte net, byte id, ElreTec.Model.Common.LED led, uint[] uniqueId)
        {
            lock (_txLock)
            {

                WLmessage msg2Tx = new WLmessage();
                msg2Tx.Socket = 0x10;
                msg2Tx.Property = (byte)WLcommands.ledconfig; // send led config
                msg2Tx.length = 14;
                msg2Tx.data = new byte[14];

                Array.Copy(BitConverter.GetBytes(uniqueId[0]), 0, msg2Tx.data, 0, 4);
                Array.Copy(BitConverter.GetBytes(uniqueId[1]), 0, msg2Tx.data, 4, 4);
                Array.Copy(BitConverter.GetBytes(uniqueId[2]), 0, msg2Tx.data, 8, 4);

                msg2Tx.data[msg2Tx.length - 2] = (byte)led;

                msg2Tx.data[msg2Tx.length - 1] = _txId++;

                _amber.SendMode2Data(channel, net, id, msg2Tx.GetBytes());
                AwaitAnswer(1000);
            }
        }
        /// <summary>
        /// Same request as RequestLedConfig under the ledconfig2 property; its answer goes to
        /// NewLedConfig2.
        /// </summary>
        public void RequestLedConfig2(byte channel, byte net, byte id, ElreTec.Model.Common.LED led, uint[] uniqueId)
        {
            lock (_txLock)
            {

                WLmessage msg2Tx = new WLmessage();
                msg2Tx.Socket = 0x10;
                msg2Tx.Property = (byte)WLcommands.ledconfig2; // send led config
                msg2Tx.length = 14;
                msg2Tx.data = new byte[14];

                Array.Copy(BitConverter.GetBytes(uniqueId[0]), 0, msg2Tx.data, 0, 4);
                Array.Copy(BitConverter.GetBytes(uniqueId[1]), 0, msg2Tx.data, 4, 4);
                Array.Copy(BitConverter.GetBytes(uniqueId[2]), 0, msg2Tx.data, 8, 4);

                msg2Tx.data[msg2Tx.length - 2] = (byte)led;

                msg2Tx.data[msg2Tx.length - 1] = _txId++;

                _amber.SendMode2Data(channel, net, id, msg2Tx.GetBytes());
                AwaitAnswer(1000);
            }
        }
        /// <summary>
        /// Version request whose payload is only the transmit id. Waits one second for the answer,
        /// which reaches WirelessDevices.NewVersion together with the frame's RSSI.
        /// </summary>
        public void RequestVersion(byte channel, byte net, byte id)
        {
            lock (_txLock)
            {

                WLmessage msg2Tx = new WLmessage();
                msg2Tx.Socket = 0x10;
                msg2Tx.Property = (byte)WLcommands.version;
                msg2Tx.length = 1;
                msg2Tx.data = new byte[1];

                msg2Tx.data[msg2Tx.length - 1] = _txId++;

                _amber.SendMode2Data(channel, net, id, msg2Tx.GetBytes());
                AwaitAnswer(1000);
            }
        }

        /// <summary>
        /// Same 13-byte unique-id request as RequestName, for the analog configuration; the answer
        /// goes to NewAnalogConfig.
        /// </summary>
        public void RequestAnalogConfig(byte channel, byte net, byte id, uint[] uniqueId)
        {
            lock (_txLock)
            {

                WLmessage msg2Tx = new WLmessage();
                msg2Tx.Socket = 0x10;
                msg2Tx.Property = (byte)WLcommands.analogConfig;
                msg2Tx.length = 13;
                msg2Tx.data = new byte[13];

                Array.Copy(BitConverter.GetBytes(uniqueId[0]), 0, msg2Tx.data, 0, 4);
                Array.Copy(BitConverter.GetBytes(uniqueId[1]), 0, msg2Tx.data, 4, 4);
                Array.Copy(BitConverter.GetBytes(uniqueId[2]), 0, msg2Tx.data, 8, 4);

                msg2Tx.data[msg2Tx.length - 1] = _txId++;

                _amber.SendMode2Data(channel, net, id, msg2Tx.GetBytes());
                AwaitAnswer(1000);
            }
        }
        /// <summary>
        /// Same 13-byte unique-id request, for the night configuration; the answer goes to
        /// NewNightConfiguration.
        /// </summary>
        public void RequestNightConfig(byte channel, byte net, byte id, uint[] uniqueId)
        {
            lock (_txLock)
            {

                WLmessage msg2Tx = new WLmessage();
                msg2Tx.Socket = 0x10;
                msg2Tx.Property = (byte)WLcommands.nightConfig;
                msg2Tx.length = 13;
                msg2Tx.data = new byte[13];

                Array.Copy(BitConverter.GetBytes(uniqueId[0]), 0, msg2Tx.data, 0, 4);
                Array.Copy(BitConverter.GetBytes(uniqueId[1]), 0, msg2Tx.data, 4, 4);
                Array.Copy(BitConverter.GetBytes(uniqueId[2]), 0, msg2Tx.data, 8, 4);

                msg2Tx.data[msg2Tx.length - 1] = _txId++;

                _amber.SendMode2Data(channel, net, id, msg2Tx.GetBytes());
                AwaitAnswer(1000);
            }
        }
        /// <summary>
        /// Same 13-byte unique-id request, for the display configuration; the answer goes to
        /// NewDisplayConfiguration.
        /// </summary>
        public void RequestDisplayConfig(byte channel, byte net, byte id, uint[] uniqueId)
        {
            lock (_txLock)
            {

                WLmessage msg2Tx = new WLmessage();
                msg2Tx.Socket = 0x10;
                msg2Tx.Property = (byte)WLcommands.displayConfig;
                msg2Tx.length = 13;
                msg2Tx.data = new byte[13];

                Array.Copy(BitConverter.GetBytes(uniqueId[0]), 0, msg2Tx.data, 0, 4);
                Array.Copy(BitConverter.GetBytes(uniqueId[1]), 0, msg2Tx.data, 4, 4);
                Array.Copy(BitConverter.GetBytes(uniqueId[2]), 0, msg2Tx.data, 8, 4);

                msg2Tx.data[msg2Tx.length - 1] = _txId++;

                _amber.SendMode2Data(channel, net, id, msg2Tx.GetBytes());
                AwaitAnswer(1000);
            }
        }

        /// <summary>
        /// Sends the reboot command without waiting for an answer, so it returns as soon as the
        /// frame is handed to the module.
        /// </summary>
        public void ResetDevice(byte channel, byte net, byte id)
        {
            lock (_txLock)
            {

                WLmessage msg2Tx = new WLmessage();
                msg2Tx.Socket = 0x10;
                msg2Tx.Property = 0x80 + (byte)WLcommands.reboot;
                msg2Tx.length = 5;

                int magic = 0x35065683;
                msg2Tx.data = new byte[5];
                // Payload: the first four bytes of the int constant in machine byte order, then
                // the transmit id in the fifth byte.
                Array.Copy(BitConverter.GetBytes(magic), msg2Tx.data, msg2Tx.data.Length-1);

                msg2Tx.data[msg2Tx.length - 1] = _txId++;

                _amber.SendMode2Data(channel, net, id, msg2Tx.GetBytes());
            }
        }
        /// <summary>
        /// Sends the identify command with the same 13-byte unique-id payload as the requests, and
        /// does not wait for an answer.
        /// </summary>
        public void Identify(byte channel, byte net, byte id, uint[] uniqueId)
        {
            lock (_txLock)
            {

                WLmessage msg2Tx = new WLmessage();
                msg2Tx.Socket = 0x10;
                msg2Tx.Property = 0x80 + (byte)WLcommands.identify; // id 
                msg2Tx.length = 13;
                msg2Tx.data = new byte[13];

                Array.Copy(BitConverter.GetBytes(uniqueId[0]), 0, msg2Tx.data, 0, 4);
                Array.Copy(BitConverter.GetBytes(uniqueId[1]), 0, msg2Tx.data, 4, 4);
                Array.Copy(BitConverter.GetBytes(uniqueId[2]), 0, msg2Tx.data, 8, 4);

                msg2Tx.data[msg2Tx.length - 1] = _txId++;

                _amber.SendMode2Data(channel, net, id, msg2Tx.GetBytes());
            }
        }

        /// <summary>
        /// Writes the analog output settings and waits for an acknowledgement, resending up to
        /// three times. The payload is the AnalogOutput.AnalogToBytes output followed by the
        /// transmit id. Throws WirelessException when no ack arrives.
        /// </summary>
        public void SetAnalogConfig(byte channel, byte net, byte id, AnalogOutput.Config config)
        {
            lock (_txLock)
            {

                WLmessage msg2Tx = new WLmessage();
                msg2Tx.Socket = 0x10;
                msg2Tx.Property = 0x80 + (byte)WLcommands.analogConfig; // send analog config
                byte[] data = AnalogOutput.AnalogToBytes(config);
                msg2Tx.length = data.Length + 1;
                msg2Tx.data = new byte[data.Length + 1];

                Array.Copy(data, msg2Tx.data, msg2Tx.data.Length - 1);

                msg2Tx.data[msg2Tx.length - 1] = _txId++;

                // Reset drops any signal left from an earlier exchange before the first send.
                _waitOnAck.Reset();
                _amber.SendMode2Data(channel, net, id, msg2Tx.GetBytes());
                bool answer = false;
                // Three waits of 4 s each. After each timeout the frame gets a new transmit id and
                // is sent again, so a silent device receives four frames over about 12 seconds
                // before the exception. Because the ack check compares against _txId - 1, an ack
                // for an older copy does not end the wait.
                for (int i = 0; i < 3; i++)
                {
                    if (!_waitOnAck.WaitOne(4000))
                    {
                        msg2Tx.data[msg2Tx.length - 1] = _txId++;
                        _waitOnAck.Reset();
                        _amber.SendMode2Data(channel, net, id, msg2Tx.GetBytes());
                    }
                    else
                    {
                        answer = true;
                        break;
                    }
                }
                if (!answer)
                    throw new WirelessException("No answer from device");
            }
        }

        /// <summary>
        /// Writes one LED's configuration with the same ack-and-retry exchange as SetAnalogConfig.
        /// Payload: the LED selector byte, then the serialized LedConfig, then the transmit id, so
        /// length is the serialized size plus two.
        /// </summary>
        public void SetLedConfig(byte channel, byte net, byte id, ElreTec.Model.Common.LED led, Model.Common.LedConfig config)
        {
            lock (_txLock)
            {
                WLmessage msg2Tx = new WLmessage();
                msg2Tx.Socket = 0x10;
                msg2Tx.Property = 0x80 + (byte)WLcommands.ledconfig;
                byte[] data = Helpers.SerializeMessage<Model.Common.LedConfig>(config);
                msg2Tx.length = data.Length + 2;
                msg2Tx.data = new byte[data.Length + 2];

                msg2Tx.data[0] = (byte)led;
                Array.Copy(data, 0, msg2Tx.data, 1, data.Length);

                msg2Tx.data[msg2Tx.length - 1] = _txId++;

                _waitOnAck.Reset();
                _amber.SendMode2Data(channel, net, id, msg2Tx.GetBytes());
                bool answer = false;
                for (int i = 0; i < 3; i++)
                {
                    if (!_waitOnAck.WaitOne(4000))
                    {
                        msg2Tx.data[msg2Tx.length - 1] = _txId++;
                        _waitOnAck.Reset();
                        _amber.SendMode2Data(channel, net, id, msg2Tx.GetBytes());
                    }
                    else
                    {
                        answer = true;
                        break;
                    }
                }
                if (!answer)
                    throw new WirelessException("No answer from device");
            }
        }
        /// <summary>
        /// Same exchange and layout as SetLedConfig under the ledconfig2 property.
        /// </summary>
        public void SetLedConfig2(byte channel, byte net, byte id, ElreTec.Model.Common.LED led, Model.Common.LedConfig config)
        {
            lock (_txLock)
            {
                WLmessage msg2Tx = new WLmessage();
                msg2Tx.Socket = 0x10;
                msg2Tx.Property = 0x80 + (byte)WLcommands.ledconfig2;
                byte[] data = Helpers.SerializeMessage<Model.Common.LedConfig>(config);
                msg2Tx.length = data.Length + 2;
                msg2Tx.data = new byte[data.Length + 2];

                msg2Tx.data[0] = (byte)led;
                Array.Copy(data, 0, msg2Tx.data, 1, data.Length);

                msg2Tx.data[msg2Tx.length - 1] = _txId++;

                _waitOnAck.Reset();
                _amber.SendMode2Data(channel, net, id, msg2Tx.GetBytes());
                bool answer = false;
                for (int i = 0; i < 3; i++)
                {
                    if (!_waitOnAck.WaitOne(4000))
                    {
                        msg2Tx.data[msg2Tx.length - 1] = _txId++;
                        _waitOnAck.Reset();
                        _amber.SendMode2Data(channel, net, id, msg2Tx.GetBytes());
                    }
                    else
                    {
                        answer = true;
                        break;
                    }
                }
                if (!answer)
                    throw new WirelessException("No answer from device");
            }
        }

        /// <summary>
        /// Writes the night configuration from LevelMeter.NightConfigToBytes with the transmit id
        /// appended, using the same three-retry ack wait.
        /// </summary>
        public void SetNightConfig(byte channel, byte net, byte id, Model.Common.NightConfig config)
        {
            lock (_txLock)
            {
                WLmessage msg2Tx = new WLmessage();
                msg2Tx.Socket = 0x10;
                msg2Tx.Property = 0x80 + (byte)WLcommands.nightConfig;
                byte[] data = LevelMeter.NightConfigToBytes(config);
                msg2Tx.length = data.Length + 1;
                msg2Tx.data = new byte[data.Length + 1];

                Array.Copy(data, msg2Tx.data, msg2Tx.data.Length - 1);

                msg2Tx.data[msg2Tx.length - 1] = _txId++;

                _waitOnAck.Reset();
                _amber.SendMode2Data(channel, net, id, msg2Tx.GetBytes());
                bool answer = false;
                for (int i = 0; i < 3; i++)
                {
                    if (!_waitOnAck.WaitOne(4000))
                    {
                        msg2Tx.data[msg2Tx.length - 1] = _txId++;
                        _waitOnAck.Reset();
                        _amber.SendMode2Data(channel, net, id, msg2Tx.GetBytes());
                    }
                    else
                    {
                        answer = true;
                        break;
                    }
                }
                if (!answer)
                    throw new WirelessException("No answer from device");
            }
        }
        /// <summary>
        /// Writes a single display configuration byte followed by the transmit id, with the same
        /// ack wait and retries.
        /// </summary>
        public void SetDisplayConfig(byte channel, byte net, byte id, byte config)
        {
            lock (_txLock)
            {
                WLmessage msg2Tx = new WLmessage();
                msg2Tx.Socket = 0x10;
                msg2Tx.Property = 0x80 + (byte)WLcommands.displayConfig;
                byte[] data = new byte[] { config };
                msg2Tx.length = data.Length + 1;
                msg2Tx.data = new byte[data.Length + 1];

                Array.Copy(data, msg2Tx.data, msg2Tx.data.Length - 1);

                msg2Tx.data[msg2Tx.length - 1] = _txId++;

                _waitOnAck.Reset();
                _amber.SendMode2Data(channel, net, id, msg2Tx.GetBytes());
                bool answer = false;
                for (int i = 0; i < 3; i++)
                {
                    if (!_waitOnAck.WaitOne(4000))
                    {
                        msg2Tx.data[msg2Tx.length - 1] = _txId++;
                        _waitOnAck.Reset();
                        _amber.SendMode2Data(channel, net, id, msg2Tx.GetBytes());
                    }
                    else
                    {
                        answer = true;
                        break;
                    }
                }
                if (!answer)
                    throw new WirelessException("No answer from device");
            }
        }
        /// <summary>
        /// Writes the device name with the ack-and-retry exchange. The payload length counts
        /// characters, and exactly name.Length bytes of the Encoding.Default form are copied, so
        /// each character is expected to encode to one byte.
        /// </summary>
        public void SetName(byte channel, byte net, byte id, string name)
        {
            lock (_txLock)
            {
                WLmessage msg2Tx = new WLmessage();
                msg2Tx.Socket = 0x10;
                msg2Tx.Property = 0x80+(byte)WLcommands.name;
                msg2Tx.length = name.Length+1;
                msg2Tx.data = new byte[name.Length + 1];

                Array.Copy(System.Text.Encoding.Default.GetBytes(name), msg2Tx.data, msg2Tx.data.Length - 1);

                msg2Tx.data[msg2Tx.length - 1] = _txId++;

                _waitOnAck.Reset();
                _amber.SendMode2Data(channel, net, id, msg2Tx.GetBytes());
                bool answer = false;
                for (int i = 0; i < 3; i++)
                {
                    if (!_waitOnAck.WaitOne(4000))
                    {
                        msg2Tx.data[msg2Tx.length - 1] = _txId++;
                        _waitOnAck.Reset();
                        _amber.SendMode2Data(channel, net, id, msg2Tx.GetBytes());
                    }
                    else
                    {
                        answer = true;
                        break;
                    }
                }
                if (!answer)
                    throw new WirelessException("No answer from device");
            }
        }

        /// <summary>
        /// Same exchange as SetName for the location text, with the same one-byte-per-character
        /// expectation.
        /// </summary>
        public void SetLocation(byte channel, byte net, byte id, string location)
        {
            lock (_txLock)
            {
                WLmessage msg2Tx = new WLmessage();
                msg2Tx.Socket = 0x10;
                msg2Tx.Property = 0x80 + (byte)WLcommands.location;
                msg2Tx.length = location.Length + 1;
                msg2Tx.data = new byte[location.Length + 1];

                Array.Copy(System.Text.Encoding.Default.GetBytes(location), msg2Tx.data, msg2Tx.data.Length - 1);

                msg2Tx.data[msg2Tx.length - 1] = _txId++;

                _waitOnAck.Reset();
                _amber.SendMode2Data(channel, net, id, msg2Tx.GetBytes());
                bool answer = false;
                for (int i = 0; i < 3; i++)
                {
                    if (!_waitOnAck.WaitOne(4000))
                    {
                        msg2Tx.data[msg2Tx.length - 1] = _txId++;
                        _waitOnAck.Reset();
                        _amber.SendMode2Data(channel, net, id, msg2Tx.GetBytes());
                    }
                    else
                    {
                        answer = true;
                        break;
                    }
                }
                if (!answer)
                    throw new WirelessException("No answer from device");
            }
        }
        
        /// <summary>
        /// Sets the alarm rule pushed by SendAlarmInfo. The payload holds the threshold as a 4-byte
        /// float, the delay in milliseconds as a 4-byte int and the measurement enum as a 4-byte
        /// int, all in machine byte order, with the transmit id at offset 12. Waits for an ack with
        /// three 4-second retries and throws WirelessException if none arrives.
        /// </summary>
        public void SetEmailAlarmConfig(byte channel, byte net, byte id, Measurement meas, float threshold, int delayMs)
        {
            lock (_txLock)
            {
                WLmessage msg2Tx = new WLmessage();
                msg2Tx.Socket = 0x10;
                msg2Tx.Property = 0x80 + (byte)WLcommands.emailAlarmConfig;
                msg2Tx.length = 13;
                msg2Tx.data = new byte[msg2Tx.length]; //threshold, delay, meas type

                Array.Copy(BitConverter.GetBytes(threshold), 0, msg2Tx.data, 0, 4);
                Array.Copy(BitConverter.GetBytes(delayMs), 0, msg2Tx.data, 4, 4);
                Array.Copy(BitConverter.GetBytes((int)meas), 0, msg2Tx.data, 8, 4);

                msg2Tx.data[msg2Tx.length - 1] = _txId++;

                _waitOnAck.Reset();
                _amber.SendMode2Data(channel, net, id, msg2Tx.GetBytes());
                bool answer = false;
                for (int i = 0; i < 3; i++)
                {
                    if (!_waitOnAck.WaitOne(4000))
                    {
                        msg2Tx.data[msg2Tx.length - 1] = _txId++;
                        _waitOnAck.Reset();
                        _amber.SendMode2Data(channel, net, id, msg2Tx.GetBytes());
                    }
                    else
                    {
                        answer = true;
                        break;
                    }
                }
                if (!answer)
                    throw new WirelessException("No answer from device");
            }
        }

        /// <summary>
        /// Sends the measurement request carrying the host's current time; the measurement thread
        /// calls it with id 0xFF.
        /// </summary>
        public void RequestMeasurement(byte channel, byte net, byte id)
        {
            // Sent without waiting for an answer; replies arrive as measurement frames. _txLock
            // keeps the txId from moving while a locked exchange waits for its ack.
            lock (_txLock)
            {
                WLmessage msg2Tx = new WLmessage();
                msg2Tx.Socket = 0x10;
                msg2Tx.Property = (byte)WLcommands.measurements; // send measurement
                msg2Tx.length = 7;
                msg2Tx.data = new byte[7];

                // Payload bytes 0 to 5 are year minus 2000, month, day, hour, minute and second of
                // the local clock, and byte 6 is the transmit id.
                DateTime now = DateTime.Now;
                msg2Tx.data[0] = (byte)(now.Year - 2000);
                msg2Tx.data[1] = (byte)(now.Month);
                msg2Tx.data[2] = (byte)(now.Day);
                msg2Tx.data[3] = (byte)(now.Hour);
                msg2Tx.data[4] = (byte)(now.Minute);
                msg2Tx.data[5] = (byte)(now.Second);
                DebugLog.Log("req id: " + _txId.ToString());
                msg2Tx.data[msg2Tx.length - 1] = _txId++;

                _amber.SendMode2Data(channel, net, id, msg2Tx.GetBytes());
            }
        }
        /// <summary>
        /// Asks a device to send its measurement again. The payload is only the transmit id, and
        /// the call does not wait; any reply goes through the receive handler.
        /// </summary>
        public void RequestRepeatMeasurement(byte channel, byte net, byte id)
        {
            lock (_txLock)
            {
                WLmessage msg2Tx = new WLmessage();
                msg2Tx.Socket = 0x10;
                msg2Tx.Property = 0x80 + (byte)WLcommands.repeatMeasurement; // send measurement
                msg2Tx.length = 1;
                msg2Tx.data = new byte[1];

                msg2Tx.data[msg2Tx.length - 1] = _txId++;

                _amber.SendMode2Data(channel, net, id, msg2Tx.GetBytes());
            }
        }
        /// <summary>
        /// Gives a device a new channel, net, address, destination and report interval. Payload: 12
        /// unique-id bytes, the WirelessConfig bytes at offset 12, then the transmit id. Waits up
        /// to six seconds for the answer and throws WirelessException on timeout.
        /// </summary>
        public void SetWirelessConfig(byte channel, byte net, byte id,
                    uint[] uniqueId, byte newChannel, byte newNet, byte newId, byte destination, uint reportInterval)
        {
            lock (_txLock)
            {

                WLmessage msg2Tx = new WLmessage();
                msg2Tx.Socket = 0x10;
                msg2Tx.Property = 0x80 + (byte)WLcommands.setNet; // set network
                msg2Tx.length = 12 + Common.WirelessConfig.InvariantLength + 1;
                msg2Tx.data = new byte[12 + Common.WirelessConfig.InvariantLength + 1];

                Array.Copy(BitConverter.GetBytes(uniqueId[0]), 0, msg2Tx.data, 0, 4);
                Array.Copy(BitConverter.GetBytes(uniqueId[1]), 0, msg2Tx.data, 4, 4);
                Array.Copy(BitConverter.GetBytes(uniqueId[2]), 0, msg2Tx.data, 8, 4);

                Common.WirelessConfig config = new Common.WirelessConfig();
                config.Channel = newChannel;
                config.NetworkId = newNet;
                config.Address = newId;
                config.Destination = destination;
                config.StreamInterval = reportInterval;
                Array.Copy(config.GetBytes(), 0, msg2Tx.data, 12, Common.WirelessConfig.InvariantLength);

                msg2Tx.data[msg2Tx.length - 1] = _txId++;

                _amber.SendMode2Data(channel, net, id, msg2Tx.GetBytes());
                AwaitAnswer(6000);
            }
        }

        /// <summary>
        /// Opens a file on the device with a mode built from the FA_ flag constants. Waits up to
        /// three seconds for the answer and throws WirelessException on timeout.
        /// </summary>
        public void OpenFile(byte channel, byte net, byte id, uint[] uniqueId, string path, OpenMode openMode)
        {
            lock (_txLock)
            {
                // Any OpenMode not listed below keeps the read mode.
                byte mode = FA_READ;

                switch (openMode)
                {
                    case OpenMode.CreateAlways:
                        mode = (byte)(FA_WRITE | FA_CREATE_ALWAYS);
                        break;
                    case OpenMode.CreateNew:
                        mode = (byte)(FA_WRITE | FA_CREATE_NEW);
                        break;
                    case OpenMode.OpenAlways:
                        mode = (byte)(FA_WRITE | FA_OPEN_ALWAYS);
                        break;
                    case OpenMode.Rd_OpenExisting:
                        mode = (byte)(FA_READ | FA_OPEN_EXISTING);
                        break;
                    case OpenMode.Wr_OpenExisting:
                        mode = (byte)(FA_WRITE | FA_OPEN_EXISTING);
                        break;
                    default:
                        break;
                }

                int index = 0;
                WLmessage msg2Tx = new WLmessage();
                msg2Tx.Socket = 0x10;
                msg2Tx.Property = 0x80 + (byte)WLcommands.openFile;
                // Payload: 12 unique-id bytes, the path, a zero terminator, the mode byte and the
                // transmit id. Example: a 5-character path gives length 20, with the path at 12 to
                // 16, the zero at 17, the mode at 18 and the transmit id at 19. The path's
                // character count must equal its encoded byte count.
                msg2Tx.length = 12 + path.Length + 2 + 1;
                msg2Tx.data = new byte[msg2Tx.length];

                Array.Copy(BitConverter.GetBytes(uniqueId[0]), 0, msg2Tx.data, 0, 4);
                Array.Copy(BitConverter.GetBytes(uniqueId[1]), 0, msg2Tx.data, 4, 4);
                Array.Copy(BitConverter.GetBytes(uniqueId[2]), 0, msg2Tx.data, 8, 4);

                Array.Copy(System.Text.Encoding.Default.GetBytes(path), 0, msg2Tx.data, 12, path.Length);
                index = 12 + path.Length;

                msg2Tx.data[index++] = 0;
                msg2Tx.data[index] = mode;

                msg2Tx.data[msg2Tx.length - 1] = _txId++;

                _amber.SendMode2Data(channel, net, id, msg2Tx.GetBytes());
                AwaitAnswer(3000);
            }
        }

        /// <summary>
        /// Sends one chunk of file data with the transmit id appended and waits for its ack,
        /// throwing WirelessException when none arrives.
        /// </summary>
        private void WriteSingleFrame(byte channel, byte net, byte id, byte[] data)
        {
            lock (_txLock)
            {
                WLmessage msg2Tx = new WLmessage();
                msg2Tx.Socket = 0x10;
                msg2Tx.Property = 0x80 + (byte)WLcommands.writeFile;
                msg2Tx.length = data.Length + 1;
                msg2Tx.data = new byte[msg2Tx.length];

                Array.Copy(data, msg2Tx.data, data.Length);
              
                Console.Write("#tx "+_txId.ToString()+"#");

                msg2Tx.data[msg2Tx.length - 1] = _txId++;
                DateTime now = DateTime.Now;

                _amber.SendMode2Data(channel, net, id, msg2Tx.GetBytes());
                bool answer = false;
                // Five waits growing by 537 ms each: 1000, 1537, 2074, 2611 and 3148 ms, about
                // 10.4 seconds in total. Each timeout resends the identical bytes with the same
                // transmit id, which keeps _txId - 1 equal to that id, so an ack for any copy ends
                // the wait.
                for (int i = 0; i < 5; i++)
                {
                    if (!_waitOnAck.WaitOne(1000 + 537 * i))
                    {
                        DebugLog.Log("rtx");
                        _amber.SendMode2Data(channel, net, id, msg2Tx.GetBytes());
                    }
                    else
                    {
                        answer = true;
                        break;
                    }
                }
                if (!answer)
                    throw new WirelessException("No answer from device");
            }
        }

        /// <summary>
        /// Closes the device's open file and waits up to three seconds for the answer; uploads call
        /// it both before opening and after writing.
        /// </summary>
        public void CloseFile(byte channel, byte net, byte id)
        {

            lock (_txLock)
            {
                WLmessage msg2Tx = new WLmessage();
                msg2Tx.Socket = 0x10;
                msg2Tx.Property = 0x80 + (byte)WLcommands.closeFile;
                msg2Tx.length = 1;
                msg2Tx.data = new byte[msg2Tx.length];

                msg2Tx.data[msg2Tx.length - 1] = _txId++;

                _amber.SendMode2Data(channel, net, id, msg2Tx.GetBytes());
                AwaitAnswer(3000);
            }
        }

        /// <summary>
        /// Writes data as consecutive frames of at most 59 bytes, each a blocking WriteSingleFrame
        /// call. It stops at the first failed frame or when _cancelFileUpload is set, and returns
        /// true only when every byte was sent. Example: 150 bytes go out as 59, 59 and 32 bytes,
        /// reporting 39, 78 and 100 percent.
        /// </summary>
        private bool WriteContents(byte channel, byte net, byte id, byte[] data, Progress progressCallback)
        {
            int percent = 0;
            int lastPercent = 0;
            int _index = 0;
            // With the transmit id and the three header bytes added, a full chunk makes a 63-byte
            // frame.
            var maxFrameSize = 59; // 59 is OK

            do
            {
                int length = data.Length - _index;
                int dataLen = Math.Min(length, maxFrameSize);
                byte[] buffer = new byte[dataLen];
                Array.Copy(data, _index, buffer, 0, dataLen);
                int count = 0;
                try
                {
                    WriteSingleFrame(channel, net, id, buffer);
                }
                catch
                {
                    break;
                }
                if (count >= 5)
                    break;

                _index += dataLen;
                // Integer division rounds down. Example: 118 of 150 bytes gives 11800 / 150 = 78.
                percent = (_index * 100) / data.Length;

                // The callback runs only when the whole-number percentage changes, so on a large
                // file many frames pass without a report.
                if (percent != lastPercent && progressCallback != null)
                {
                    progressCallback(id, percent);
                }
                lastPercent = percent;
            } while (_index < data.Length && !_cancelFileUpload);

            // False after a failed frame, or after a cancel before the end.
            return _index >= data.Length;
        }

        /// <summary>
        /// Runs the upload on a new thread: read the local source file, close any open file on the
        /// device, open dest with CreateAlways using the unique id looked up from the net id, write
        /// the contents and close again. An exception reports failure through completionCallback
        /// and the whole sequence runs once more, so completion can be reported twice. A run
        /// without exceptions ends the loop even when the write stopped early, and that result goes
        /// to completionCallback.
        /// </summary>
        public void StartFileUpload(byte channel, byte net, byte id, string source, string dest, Progress progressCallback, Complete completionCallback)
        {
            // An upload that is still running is asked to stop and given up to two seconds to
            // finish before the new thread is created.
            if (_fileUploadThread != null && _fileUploadThread.IsAlive)
            {
                _cancelFileUpload = true;
                _fileUploadThread.Join(2000);
            }
            _fileUploadThread = new Thread(() =>
            {
                // Cleared inside the new thread, so a cancel requested before the thread starts
                // running is discarded.
                _cancelFileUpload = false;
                for (int i = 0; i < 2; i++)
                {
                    try
                    {
                        DateTime start = DateTime.Now;

                        bool success = false;
                        byte[] data = File.ReadAllBytes(source);

                        CloseFile(channel, net, id);

                        // DeviceFromNetId must find a device with this id; otherwise the exception
                        // counts as a failed attempt.
                        OpenFile(channel, net, id, Common.DeviceFromNetId(id).LongIdFromString(), dest, OpenMode.CreateAlways);
                        success = WriteContents(channel, net, id, data, progressCallback);

                        CloseFile(channel, net, id);

                        if (completionCallback != null)
                        {
                            completionCallback(id, success, "");
                        }

                        DebugLog.Log("Completed upload in " + (DateTime.Now - start).TotalSeconds.ToString());
                    }
                    catch (Exception ex)
                    {
                        if (completionCallback != null)
                        {
                            completionCallback(id, false, ex.Message);
                        }

                        continue;
                    }
                    break; // ok to break out now no exeptions
                }
                
            });
            _fileUploadThread.Start();
        }

        /// <summary>
        /// Sets the flag that WriteContents checks after each frame; the upload then still closes
        /// the file and reports isSuccess false.
        /// </summary>
        public void RequestUploadCancel()
        {
            _cancelFileUpload = true;
        }

        /// <summary>
        /// Runs the same upload as StartFileUpload on the calling thread, once, with one-second
        /// pauses between steps. Returns true whenever no exception occurred, even if the write was
        /// cancelled or failed; the write result goes only to completionCallback.
        /// </summary>
        public bool FileUpload(byte channel, byte net, byte id, string source, string dest, Progress progressCallback, Complete completionCallback)
        {
            bool ret = false;
            _cancelFileUpload = false;

            try
            {
                DateTime start = DateTime.Now;

                bool success = false;
                byte[] data = File.ReadAllBytes(source);
                
                CloseFile(channel, net, id);
                Thread.Sleep(1000);

                OpenFile(channel, net, id, Common.DeviceFromNetId(id).LongIdFromString(), dest, OpenMode.CreateAlways);
                Thread.Sleep(1000);
                success = WriteContents(channel, net, id, data, progressCallback);
                Thread.Sleep(1000);
                CloseFile(channel, net, id);

                if (completionCallback != null)
                {
                    completionCallback(id, success, "");
                }

                ret = true;
            }
            catch(Exception ex)
            {
                if (completionCallback != null)
                {
                    completionCallback(id, false, ex.Message);
                }
            }
            return ret;
        }

        /// <summary>
        /// Stop flag shared by StartGettingMeasurements, StopGettingMeasurements, SendAlarmInfo and
        /// the polling thread.
        /// </summary>
        private bool _terminate = false;

        #endregion

        #region Configuration
        /// <summary>
        /// Sets the local module's channel to the advertising channel, its own and destination net
        /// to the advertising net, and its own address to 99, then calls ResetDevice without
        /// awaiting it.
        /// </summary>
        public async Task ListenForNewDevices()
        {
            byte advChannel = AdvertiseChannel;
            byte advNet = AdvertiseNet;
            byte advDest = 99;

            await _amber.SetRadioChannel(advChannel);
            await _amber.SetOwnNetId(advNet);
            await _amber.SetDestNetId(advNet);
            await _amber.SetOwnAddr(advDest);
            _amber.ResetDevice();
        }

        /// <summary>
        /// Moves the local module onto the given channel, net and address. It resets, pauses one
        /// second, writes the channel, own and destination net and address, resets again, and
        /// pauses another second before logging the new setting.
        /// </summary>
        public async Task SetupOwnNet(byte channel, byte net, byte id)
        {
            _amber.ResetDevice();

            await Task.Delay(1000);

            await _amber.SetRadioChannel(channel);
            await _amber.SetOwnNetId(net);
            await _amber.SetDestNetId(net);
            await _amber.SetOwnAddr(id);
            _amber.ResetDevice();

            await Task.Delay(1000);
            DebugLog.Log("Net set to " + channel.ToString()+ " "+ net.ToString()+" "+id.ToString());
        }
        #endregion

        /// <summary>
        /// Clears the ack event, then blocks for up to timeoutMs and throws WirelessException when
        /// no signal arrives. Request methods call it after sending, while still holding _txLock.
        /// </summary>
        private void AwaitAnswer(int timeoutMs)
        {
            _waitOnAck.Reset();
            DebugLog.Log("wait");
            if (!_waitOnAck.WaitOne(timeoutMs))
            {
                throw new WirelessException("No answer from device");
            }
        }
    }
}

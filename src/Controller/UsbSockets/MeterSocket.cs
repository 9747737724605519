/*
 * Drives one meter device over a shared framed protocol. Each public request builds a CommandFrame
 * stamped with this socket's Id and a property byte whose top bit marks a write, sends it through
 * the protocol host and blocks until ParseMessage reports the device's answer or a timeout.
 * ParseMessage decodes incoming frames, pushes decoded values into the static LevelMeter model and
 * releases the waiting request through the shared _waitAck event and _lastOperation flag. Every
 * waiting request holds the host's SyncTxLock from send through wait, so that single event and
 * flag pair is never used by two requests at once. A background thread can also stream a generated
 * sine tone to the device as testData frames.
 */
using ElreTec.Model;
using static ElreTec.Model.Common;
using ElreTec.Controller.UsbProtocol;
using System;
using System.Linq;
using System.Text;
using System.Threading;

namespace ElreTec.Controller.UsbSockets
{
    /// <summary>
    /// Holds the acknowledgement state for one socket number on one protocol host; Id is copied
    /// into every outgoing frame, so it has to match the device's socket before any request is
    /// sent.
    /// </summary>
    public class MeterSocket:ISocketInterface
    {
        /// <summary>
        /// Property codes occupy the low 7 bits of the frame's property byte, because bit 7 carries
        /// the command type; that is why the largest codes, ok and error, are 127 and 126. Codes 16
        /// and 17 have no name here, yet ParseMessage still recognizes and ignores them.
        /// </summary>
        public enum Properties:int
        {
            firmwareVersion = 1,
            config = 2,
            measurement = 3,
            time = 4,
            rms = 5,
            micCalibration = 6,
            leq = 7,
            usbStatus = 8,
            hardwareVariant = 9,
            name = 10,
            location = 11,
            refreshName = 12,
            usbActive = 13,
            MAC = 14,
            SSID = 15,
            otaStart = 18,
            otaProgress = 19,
            otaCancel = 20,            
            /// <summary>
            /// Carries the 60-byte sample blocks built by TestSignalThread.
            /// </summary>
            testData = 32,
            /// <summary>
            /// ok and error are generic acknowledgements; they are the only frames that release
            /// requests without a dedicated answer case, such as SetTime, RefreshNameAndLocation
            /// and RequestOTACancel.
            /// </summary>
            ok = 127,
            error = 126
        }

        /// <summary>
        /// Signalled by ParseMessage when an answer arrives and waited on by AwaitAnswer; being
        /// auto-reset, each Set releases one wait and then clears itself.
        /// </summary>
        private AutoResetEvent _waitAck = new AutoResetEvent(false);
        private IProtocolInterface _prot;
        /// <summary>
        /// Outcome of the current request: pending before the send, then success or fail written by
        /// ParseMessage just before it signals _waitAck, so AwaitAnswer reads the value belonging
        /// to that signal.
        /// </summary>
        private LastOperation _lastOperation;
        private Thread _testSignalThread;
        /// <summary>
        /// Checked only after each frame is sent, so stopping the tone takes up to one frame's
        /// round trip, bounded by the 1000 ms ack timeout in SendTestData.
        /// </summary>
        private bool _endTestSignal = false;
        /// <summary>
        /// _amplitude and _frequency are read on every sample by the generator thread, so
        /// SetAmplitude and SetFrequency change a running tone from the next sample on.
        /// </summary>
        private float _amplitude = 1f;
        private float _frequency = 1000f;
        private int _sampleIndex = 0;
        /// <summary>
        /// Sample rate in Hz that turns the sample counter into phase.
        /// </summary>
        private double fs = 48000;
        private double vmax = 2.1;
        /// <summary>
        /// vmax and resolution scale a unit sine into counts: resolution is 2^24, so a sample of
        /// 1.0 becomes 16777216 / 2.1 ≈ 7,989,150 before the final shift.
        /// </summary>
        private double resolution = 16777216;
        private byte[] testArray = new byte[60];

        public MeterSocket(IProtocolInterface protocolHost)
        {
            this._prot = protocolHost;
        }

        /// <summary>
        /// Socket number written into every frame; the byte cast keeps only its low 8 bits.
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// Last OTA progress value reported by the device, written by ParseMessage when an
        /// otaProgress answer arrives.
        /// </summary>
        public float Progress { get; set; }

        /// <summary>
        /// Asks the generator loop to finish and waits up to 2000 ms for it; the empty catch also
        /// absorbs a call made before any start, when the thread field is still null.
        /// </summary>
        public void StopTestSignal()
        {
            try
            {
                this._endTestSignal = true;
                this._testSignalThread.Join(2000);
            }
            catch { }
        }

        /// <summary>
        /// Starts the tone only when no generator thread is alive; otherwise the call does nothing
        /// and its arguments are dropped, so a running tone is changed through SetFrequency and
        /// SetAmplitude.
        /// </summary>
        public void StartTestSignal(float frequency, float amplitude)
        {
            if ((this._testSignalThread == null) || !this._testSignalThread.IsAlive)
            {
                this._amplitude = amplitude;
                this._frequency = frequency;
                this._testSignalThread = new Thread(this.TestSignalThread);
                // The stop flag is cleared before Start so that a flag left set by an earlier
                // StopTestSignal does not end the new thread after its first frame.
                this._endTestSignal = false;
                this._testSignalThread.Start();
            }
        }
        public void SetFrequency(float f)
        {
            _frequency = f;
        }
        public void SetAmplitude(float a)
        {
            _amplitude = a;
        }

        /// <summary>
        /// Each pass builds 15 samples, packs them as 32-bit integers into 60 bytes and sends them
        /// as one testData frame, so the loop is paced by the device's acknowledgements. Being a
        /// do-while loop, it sends at least one frame even if a stop was requested before it first
        /// ran.
        /// </summary>
        private void TestSignalThread(object param)
        {
            do
            {
                int[] i24 = new int[15];
                byte[] testDataBytes;
                for (int k = 0; k < i24.Length; k++)
                {
                    // Example: at fs 48000 and 1000 Hz the phase step is 2π·1000/48000, so one
                    // period spans 48 samples, a little over three 15-sample frames.
                    float tmpVal = (float)(_amplitude * Math.Sin(2 * Math.PI * _frequency / fs * _sampleIndex));
                    tmpVal = (float)(tmpVal * resolution / vmax);
                    // Multiplying by 256 moves the 24-bit sample into the upper three bytes of a
                    // 32-bit int: with amplitude 1, a peak of about 7,989,150 becomes about
                    // 2,045,222,400, just under int.MaxValue.
                    tmpVal = tmpVal * 256;
                    // _sampleIndex is never reset, so the phase 2π·f·n/fs carries on across frames.
                    // It jumps only when the frequency is changed while the tone is running.
                    _sampleIndex++;
                    i24[k] = (int)tmpVal;
                }
                // BitConverter writes each int in the machine's byte order, four bytes per sample,
                // giving 15 × 4 = 60 bytes.
                testDataBytes = i24.SelectMany(i => BitConverter.GetBytes(i)).ToArray();
                try
                {
                    // SendTestData waits up to 1000 ms for an ack and throws on timeout or
                    // refusal; the empty catch lets the loop carry on with the next frame.
                    this.SendTestData(testDataBytes);
                }
                catch
                {

                }

            } while (this._endTestSignal == false);
        }

        /// <summary>
        /// Acts only on frames whose top bit decodes to Commands.set. Answers to requests store
        /// their payload through LevelMeter, set _lastOperation and signal _waitAck. Streamed
        /// measurement and leq frames and usbActive notifications update the model without
        /// signalling, so they never release a waiting request. Any exception, such as a payload
        /// too short for BitConverter, is logged and swallowed, which leaves the waiting request to
        /// time out.
        /// </summary>
        public void ParseMessage(CommandFrame cmdFrame)
        {
            try
            {
                // Example: property byte 0x83 yields command bit 1 and property 3, measurement.
                Commands commandType = (Commands)((cmdFrame.property & 0x80) >> 7);
                Properties property = (Properties)(cmdFrame.property & 0x7F);
                float tmpF;

                if (Commands.set == commandType)
                {
                    switch (property)
                    {
                        // These codes are accepted without signalling; a request waiting on one of
                        // them is released only by a later ok or error frame, or by its timeout.
                        case Properties.time:
                        case Properties.usbStatus:
                        case Properties.refreshName:
                        case Properties.MAC:
                        case Properties.SSID:
                        case (Properties)16:
                        case (Properties)17:
                            break;
                        case Properties.otaStart:
                            this._lastOperation = LastOperation.success;
                            this._waitAck.Set();
                            break;
                        case Properties.otaProgress:                            
                            // Progress arrives as a float in the first four payload bytes.
                            tmpF = BitConverter.ToSingle(cmdFrame.data, 0);
                            this.Progress = tmpF;
                            this._lastOperation = LastOperation.success;
                            this._waitAck.Set();
                            break;
                        case Properties.hardwareVariant:
                            LevelMeter.SetMountingVariant(cmdFrame.data, cmdFrame.dataLength);
                            this._lastOperation = LastOperation.success;
                            this._waitAck.Set();
                            break;
                        case Properties.firmwareVersion:
                            FwVersion fw = new FwVersion(cmdFrame.data);
                            string version = fw.ToString();
                            // Example: Id values 0x10, 0x20 and 0x01 give the hex form "10-20-1",
                            // and their XOR, 0x31, gives the decimal serial "49".
                            string serialHex = string.Format("{0:X}-{1:X}-{2:X}", fw.Id[0], fw.Id[1], fw.Id[2]);
                            int tmpSerial = (int)(fw.Id[0] ^ fw.Id[1] ^ fw.Id[2]);
                            string serial = tmpSerial.ToString();
                            LevelMeter.SetFwVersion(version, serial, serialHex);
                            this._lastOperation = LastOperation.success;
                            this._waitAck.Set();
                            break;
                        case Properties.config:
                            // The first payload byte selects the configuration block: 0 to 2 LED,
                            // 3 log, 4 display, 5 to 7 the second LED set, 8 night. Any other
                            // selector stores nothing, yet the request is still acknowledged as
                            // successful below.
                            if (2 >= cmdFrame.data[0])
                            {
                                LevelMeter.SetLedConfiguration(cmdFrame.data);
                            }
                            else if (3 == cmdFrame.data[0])
                            {
                                LevelMeter.SetLogConfiguration(cmdFrame.data);
                            }
                            else if (4 == cmdFrame.data[0])
                            {
                                LevelMeter.SetDisplayConfiguration(cmdFrame.data);
                            }
                            else if ((cmdFrame.data[0] >= 5) && (cmdFrame.data[0] <= 7))
                            {
                                LevelMeter.SetLedConfiguration2(cmdFrame.data);
                            }
                            else if (8 == cmdFrame.data[0])
                            {
                                LevelMeter.SetNightConfiguration(cmdFrame.data);
                            }
                            this._lastOperation = LastOperation.success;
                            this._waitAck.Set();
                            break;
                        case Properties.measurement:
                            // Layout: leq, peak, rms and battery as floats at offsets 0, 4, 8 and
                            // 12. Bytes 16 to 23 are skipped. Temperature and humidity at 24 and
                            // 28 need at least 32 bytes, pressure at 32 needs 36, and any absent
                            // value stays 0.
                            float leq = BitConverter.ToSingle(cmdFrame.data, 0);
                            float peak = BitConverter.ToSingle(cmdFrame.data, 4);
                            float rms = BitConverter.ToSingle(cmdFrame.data, 8);
                            float batt = BitConverter.ToSingle(cmdFrame.data, 12);
                            float tmpTemp = 0;
                            float tmpHum = 0;
                            float tmpPress = 0;
                            if (cmdFrame.dataLength >= 32)
                            {
                                tmpTemp = BitConverter.ToSingle(cmdFrame.data, 24);
                                tmpHum = BitConverter.ToSingle(cmdFrame.data, 28);
                            }
                            if (cmdFrame.dataLength >= 36)
                            {
                                tmpPress = BitConverter.ToSingle(cmdFrame.data, 32);
                            }

                            // The timestamp is the host's local receive time, not a time sent by
                            // the device.
                            DateTime tmpDate = DateTime.MinValue;
                            tmpDate = DateTime.Now;
                            LevelMeter.SetRealTimeData(tmpDate, leq, peak, rms, batt, tmpTemp, tmpHum, tmpPress);
                            break;
                        case Properties.micCalibration:
                            LevelMeter.SetMicrophoneConfiguration(cmdFrame.data);
                            this._lastOperation = LastOperation.success;
                            this._waitAck.Set();
                            break;
                        case Properties.rms:
                            tmpF = BitConverter.ToSingle(cmdFrame.data, 0);
                            LevelMeter.SetRms(tmpF);
                            this._lastOperation = LastOperation.success;
                            this._waitAck.Set();
                            break;
                        case Properties.leq:
                            // Layout: leq_A, leq_Peak and leq_C at 0, 4 and 8; a 4-byte origin tag
                            // at 12 once at least 16 bytes are present; the five band levels from
                            // 125 to 2000 at 16 through 32 only with at least 36 bytes. Shorter
                            // frames leave the tag zero-filled and the bands at 0.
                            float leq_A = BitConverter.ToSingle(cmdFrame.data, 0);
                            float leq_Peak = BitConverter.ToSingle(cmdFrame.data, 4);
                            float leq_C = BitConverter.ToSingle(cmdFrame.data, 8);
                            float leq_125 = 0;
                            float leq_250 = 0;
                            float leq_500 = 0;
                            float leq_1000 = 0;
                            float leq_2000 = 0;
                            byte[] originTag = new byte[4];
                            //filter bands for spectrum extension
                            if (cmdFrame.dataLength >= 16)
                            {
                                Array.Copy(cmdFrame.data, 12, originTag, 0, 4);
                            }
                            if (cmdFrame.dataLength >= 36)
                            {
                                leq_125 = BitConverter.ToSingle(cmdFrame.data, 16);
                                leq_250 = BitConverter.ToSingle(cmdFrame.data, 20);
                                leq_500 = BitConverter.ToSingle(cmdFrame.data, 24);
                                leq_1000 = BitConverter.ToSingle(cmdFrame.data, 28);
                                leq_2000 = BitConverter.ToSingle(cmdFrame.data, 32);
                            }
                            Model.LevelMeter.SetLeqs(leq_A, leq_125, leq_Peak, leq_C, leq_250, leq_500, leq_1000, leq_2000, originTag);
                            break;
                        case Properties.name:
                            ElreTec.DebugTools.DebugLog.Log("name rx");
                            LevelMeter.SetNameOnlyConfiguration(cmdFrame.data, cmdFrame.dataLength);
                            this._lastOperation = LastOperation.success;
                            this._waitAck.Set();

                            break;
                        case Properties.location:
                            LevelMeter.SetLocationOnlyConfiguration(cmdFrame.data, cmdFrame.dataLength);
                            this._lastOperation = LastOperation.success;
                            this._waitAck.Set();
                            break;
                        case Properties.usbActive:
                            // Updates the model without signalling, so any request in progress
                            // keeps waiting.
                            LevelMeter.SetUsbState(cmdFrame.data, cmdFrame.dataLength);
                            break;
                        case Properties.ok:
                            Console.Write(".");
                            this._lastOperation = LastOperation.success;
                            this._waitAck.Set();
                            break;
                        case Properties.error:
                            // fail is stored before the signal, so AwaitAnswer throws "Operation
                            // refused by device" for the request in progress.
                            this._lastOperation = LastOperation.fail;
                            this._waitAck.Set();
                            DebugTools.DebugLog.Log("-");
                            break;
                    }
                }
            }
            catch(Exception e)
            {
                DebugTools.DebugLog.Log("Exception fw socket: parsing msg - " + e.Message);
            }
        }
        
        /// <summary>
        /// The firmwareVersion case of ParseMessage stores version and serial in LevelMeter before
        /// this call returns. Every following request repeats this lock, reset, send and wait
        /// sequence with its own property, payload and timeout.
        /// </summary>
        public void RequestVersion()
        {
            // The lock is held through the wait, so no other request can send until this one is
            // answered or times out; ParseMessage signals without taking it.
            lock (this._prot.SyncTxLock)
            {
                DateTime tStart = DateTime.Now;
                //Wait for data from level meter
                CommandFrame tmpFrame = new CommandFrame();
                tmpFrame.socket = (byte)this.Id;
                tmpFrame.property = (byte)Properties.firmwareVersion;                
                tmpFrame.dataLength = 0;


                // Pending state and event reset come before the send, so a stale signal cannot
                // release this wait, and a fast reply arriving right after SendFrame is not wiped
                // out.
                this._lastOperation = LastOperation.pending;
                this._waitAck.Reset();
                this._prot.SendFrame(tmpFrame);

                // Throws ProtExceptions on timeout or refusal; a normal return means the device
                // answered with success.
                this.AwaitAnswer(5000);
            }
        }

        public void RequestOTAStart()
        {
            lock (this._prot.SyncTxLock)
            {
                DateTime tStart = DateTime.Now;
                //Wait for data from level meter
                CommandFrame tmpFrame = new CommandFrame();
                tmpFrame.socket = (byte)this.Id;
                // Starting OTA is a write, so bit 7 is set; the device's otaStart answer releases
                // the wait.
                tmpFrame.property = (byte)Properties.otaStart | 0x80;
                tmpFrame.dataLength = 0;


                this._lastOperation = LastOperation.pending;
                this._waitAck.Reset();
                this._prot.SendFrame(tmpFrame);

                this.AwaitAnswer(5000);
            }
        }

        public void RequestOTAProgress()
        {
            lock (this._prot.SyncTxLock)
            {
                DateTime tStart = DateTime.Now;
                //Wait for data from level meter
                CommandFrame tmpFrame = new CommandFrame();
                tmpFrame.socket = (byte)this.Id;
                // Polled as a read, without bit 7; the reply's float ends up in Progress.
                tmpFrame.property = (byte)Properties.otaProgress;
                tmpFrame.dataLength = 0;


                this._lastOperation = LastOperation.pending;
                this._waitAck.Reset();
                this._prot.SendFrame(tmpFrame);

                this.AwaitAnswer(5000);
            }
        }

        public void RequestOTACancel()
        {
            lock (this._prot.SyncTxLock)
            {
                DateTime tStart = DateTime.Now;
                //Wait for data from level meter
                CommandFrame tmpFrame = new CommandFrame();
                tmpFrame.socket = (byte)this.Id;
                // ParseMessage has no otaCancel case, so this request completes only through an ok
                // or error answer.
                tmpFrame.property = (byte)Properties.otaCancel | 0x80;
                tmpFrame.dataLength = 0;


                this._lastOperation = LastOperation.pending;
                this._waitAck.Reset();
                this._prot.SendFrame(tmpFrame);

                this.AwaitAnswer(5000);
            }
        }

        public void RequestVariant()
        {
            lock (this._prot.SyncTxLock)
            {
                DateTime tStart = DateTime.Now;

                CommandFrame tmpFrame = new CommandFrame();
                tmpFrame.socket = (byte)this.Id;
                tmpFrame.property = (byte)Properties.hardwareVariant;
                tmpFrame.dataLength = 0;

                this._lastOperation = LastOperation.pending;
                this._waitAck.Reset();
                this._prot.SendFrame(tmpFrame);

                this.AwaitAnswer(5000);
            }
        }
        public void RequestName()
        {
            lock (this._prot.SyncTxLock)
            {
                CommandFrame tmpFrame = new CommandFrame();
                tmpFrame.socket = (byte)this.Id;
                tmpFrame.property = (byte)Properties.name;
                tmpFrame.dataLength = 0;

                this._lastOperation = LastOperation.pending;
                this._waitAck.Reset();
                this._prot.SendFrame(tmpFrame);
                this.AwaitAnswer(5000);
            }
        }
        public void RequestLocation()
        {
            lock (this._prot.SyncTxLock)
            {
                CommandFrame tmpFrame = new CommandFrame();
                tmpFrame.socket = (byte)this.Id;
                tmpFrame.property = (byte)Properties.location;
                tmpFrame.dataLength = 0;

                this._lastOperation = LastOperation.pending;
                this._waitAck.Reset();
                this._prot.SendFrame(tmpFrame);
                this.AwaitAnswer(5000);
            }
        }
        public void RefreshNameAndLocation()
        {
            lock (this._prot.SyncTxLock)
            {
                CommandFrame tmpFrame = new CommandFrame();
                tmpFrame.socket = (byte)this.Id;
                // refreshName answers are ignored by ParseMessage, so completion depends on an ok
                // or error frame.
                tmpFrame.property = (byte)Properties.refreshName| 0x80;
                tmpFrame.dataLength = 0;

                this._lastOperation = LastOperation.pending;
                this._waitAck.Reset();
                this._prot.SendFrame(tmpFrame);
                this.AwaitAnswer(5000);
            }
        }
        public void RequestRms()
        {
            lock (this._prot.SyncTxLock)
            {
                CommandFrame tmpFrame = new CommandFrame();
                tmpFrame.socket = (byte)this.Id;
                tmpFrame.property = (byte)Properties.rms;
                tmpFrame.dataLength = 0;

                this._lastOperation = LastOperation.pending;
                this._waitAck.Reset();
                this._prot.SendFrame(tmpFrame);
                // RMS polling waits only 1000 ms, less than the other reads.
                this.AwaitAnswer(1000);
            }
        }

        /// <summary>
        /// Sends the calibration float as four bytes in machine byte order and allows the longest
        /// wait here, 10000 ms; a micCalibration, ok or error answer releases it.
        /// </summary>
        public void WriteCalibration(float calibValue)
        {
            lock (this._prot.SyncTxLock)
            {
                CommandFrame tmpFrame = new CommandFrame();
                tmpFrame.socket = (byte)this.Id;
                tmpFrame.property = (byte)Properties.micCalibration| 0x80;
                tmpFrame.dataLength = 4;
                byte[] tmp = BitConverter.GetBytes(calibValue);
                Array.Copy(tmp, tmpFrame.data, 4);

                this._lastOperation = LastOperation.pending;
                this._waitAck.Reset();
                this._prot.SendFrame(tmpFrame);
                this.AwaitAnswer(10000);
            }
        }

        public void RequestCalibration()
        {
            lock (this._prot.SyncTxLock)
            {
                CommandFrame tmpFrame = new CommandFrame();
                tmpFrame.socket = (byte)this.Id;
                tmpFrame.property = (byte)Properties.micCalibration;
                tmpFrame.dataLength = 0;

                this._lastOperation = LastOperation.pending;
                this._waitAck.Reset();
                this._prot.SendFrame(tmpFrame);
                this.AwaitAnswer(2000);
            }
        }

        public void RequestLedConfig(LED led)
        {
            lock (this._prot.SyncTxLock)
            {
                CommandFrame tmpFrame = new CommandFrame();
                tmpFrame.socket = (byte)this.Id;
                tmpFrame.property = (byte)Properties.config;
                tmpFrame.dataLength = 1;
                // The single payload byte is the LED value, used directly as the config selector.
                tmpFrame.data[0] = (byte)led;

                this._lastOperation = LastOperation.pending;
                this._waitAck.Reset();
                this._prot.SendFrame(tmpFrame);
                this.AwaitAnswer(5000);
            }
        }      

        public void RequestLedConfig2(LED led)
        {
            lock (this._prot.SyncTxLock)
            {
                CommandFrame tmpFrame = new CommandFrame();
                tmpFrame.socket = (byte)this.Id;
                tmpFrame.property = (byte)Properties.config;
                tmpFrame.dataLength = 1;
                // Adding 5 moves the LED value into the selector range ParseMessage routes to
                // SetLedConfiguration2: an LED value of 1 becomes selector 6.
                tmpFrame.data[0] = (byte)((byte)led + 5);

                this._lastOperation = LastOperation.pending;
                this._waitAck.Reset();
                this._prot.SendFrame(tmpFrame);
                this.AwaitAnswer(5000);
            }
        }

        public void RequestNightConfig()
        {
            lock (this._prot.SyncTxLock)
            {
                CommandFrame tmpFrame = new CommandFrame();
                tmpFrame.socket = (byte)this.Id;
                tmpFrame.property = (byte)Properties.config;
                tmpFrame.dataLength = 1;
                // Selector 8 asks for the night block.
                tmpFrame.data[0] = 8;

                this._lastOperation = LastOperation.pending;
                this._waitAck.Reset();
                this._prot.SendFrame(tmpFrame);
                this.AwaitAnswer(5000);
            }
        }

        public void RequestDisplayConfig()
        {
            lock (this._prot.SyncTxLock)
            {
                CommandFrame tmpFrame = new CommandFrame();
                tmpFrame.socket = (byte)this.Id;
                tmpFrame.property = (byte)Properties.config;
                tmpFrame.dataLength = 1;
                // Selector 4 asks for the display block.
                tmpFrame.data[0] = 4;

                this._lastOperation = LastOperation.pending;
                this._waitAck.Reset();
                this._prot.SendFrame(tmpFrame);
                this.AwaitAnswer(5000);
            }
        }

        public void WriteLedConfig(LED led, LedConfig ledConfig)
        {
            lock (this._prot.SyncTxLock)
            {
                byte[] data = Helpers.SerializeMessage<LedConfig>(ledConfig);
                CommandFrame tmpFrame = new CommandFrame();
                tmpFrame.socket = (byte)this.Id;
                tmpFrame.property = (byte)Properties.config | 0x80;
                // The payload is the selector byte followed by the serialized struct, so
                // dataLength is one more than the serialized size.
                tmpFrame.dataLength = (byte)(data.Length + 1);
                tmpFrame.data[0] = (byte)led;
                Array.Copy(data, 0, tmpFrame.data, 1, data.Length);

                this._lastOperation = LastOperation.pending;
                this._waitAck.Reset();
                this._prot.SendFrame(tmpFrame);
                this.AwaitAnswer(6000);
            }
        }

        public void WriteLedConfig2(LED led, LedConfig ledConfig)
        {
            lock (this._prot.SyncTxLock)
            {
                byte[] data = Helpers.SerializeMessage<LedConfig>(ledConfig);
                CommandFrame tmpFrame = new CommandFrame();
                tmpFrame.socket = (byte)this.Id;
                tmpFrame.property = (byte)Properties.config | 0x80;
                tmpFrame.dataLength = (byte)(data.Length + 1);
                tmpFrame.data[0] = (byte)((byte)led + 5);
                Array.Copy(data, 0, tmpFrame.data, 1, data.Length);

                this._lastOperation = LastOperation.pending;
                this._waitAck.Reset();
                this._prot.SendFrame(tmpFrame);
                this.AwaitAnswer(6000);
            }
        }

        /// <summary>
        /// Packs start and end times as hour, minute and second. The two enable flags share the
        /// start-hour byte in bits 7 and 6, which stay free because an hour is at most 23 and needs
        /// only 5 bits. Example: start 22:30:00 with both flags gives a first byte of 22 | 0x80 |
        /// 0x40 = 0xD6.
        /// </summary>
        public void WriteNightConfig(DateTime dtStart, DateTime dtEnd, bool enabledTop, bool enabledBottom)
        {
            lock (this._prot.SyncTxLock)
            {
                byte[] data = new byte[6];
                data[0] = (byte)dtStart.Hour;
                if (enabledTop)
                {
                    data[0] |= (1 << 7);
                }
                if (enabledBottom)
                {
                    data[0] |= (1 << 6);
                }
                data[1] = (byte)dtStart.Minute;
                data[2] = (byte)dtStart.Second;
                data[3] = (byte)dtEnd.Hour;
                data[4] = (byte)dtEnd.Minute;
                data[5] = (byte)dtEnd.Second;
                CommandFrame tmpFrame = new CommandFrame();
                tmpFrame.socket = (byte)this.Id;
                tmpFrame.property = (byte)Properties.config | 0x80;
                tmpFrame.dataLength = (byte)(data.Length + 1);
                // Night selector 8 goes first and the six packed bytes follow from offset 1,
                // making dataLength 7.
                tmpFrame.data[0] = 8;

                Array.Copy(data, 0, tmpFrame.data, 1, data.Length);

                this._lastOperation = LastOperation.pending;
                this._waitAck.Reset();
                this._prot.SendFrame(tmpFrame);
                this.AwaitAnswer(6000);
            }
        }

        public void RequestLogConfig()
        {
            lock (this._prot.SyncTxLock)
            {
                CommandFrame tmpFrame = new CommandFrame();
                tmpFrame.socket = (byte)this.Id;
                tmpFrame.property = (byte)Properties.config;
                tmpFrame.dataLength = 1;
                tmpFrame.data[0] = 3;

                this._lastOperation = LastOperation.pending;
                this._waitAck.Reset();
                this._prot.SendFrame(tmpFrame);
                this.AwaitAnswer(5000);
            }
        }


        public void WriteLogConfig(LogConfig logConfig)
        {
            lock (this._prot.SyncTxLock)
            {
                byte[] data = Helpers.SerializeMessage<LogConfig>(logConfig);
                CommandFrame tmpFrame = new CommandFrame();
                tmpFrame.socket = (byte)this.Id;
                tmpFrame.property = (byte)Properties.config | 0x80;
                tmpFrame.dataLength = (byte)(data.Length + 1);
                // Selector 3 marks the log block, followed by the serialized LogConfig.
                tmpFrame.data[0] = 3;
                Array.Copy(data, 0, tmpFrame.data, 1, data.Length);

                this._lastOperation = LastOperation.pending;
                this._waitAck.Reset();
                this._prot.SendFrame(tmpFrame);
                this.AwaitAnswer(6000);
            }
        }

        public void WriteDisplayConfig(byte option)
        {
            lock (this._prot.SyncTxLock)
            {
                CommandFrame tmpFrame = new CommandFrame();
                tmpFrame.socket = (byte)this.Id;
                tmpFrame.property = (byte)Properties.config | 0x80;
                // Two-byte payload: display selector 4, then the option byte.
                tmpFrame.dataLength = 2;
                tmpFrame.data[0] = 4;

                tmpFrame.data[1] = option;

                this._lastOperation = LastOperation.pending;
                this._waitAck.Reset();
                this._prot.SendFrame(tmpFrame);
                this.AwaitAnswer(5000);
            }
        }


        /// <summary>
        /// ParseMessage ignores time answers, so this call completes only through an ok or error
        /// frame, or its timeout.
        /// </summary>
        public void SetTime(DateTime dt)
        {
            lock (this._prot.SyncTxLock)
            {
                DebugTools.DebugLog.Log("set time");
                BoardTime tmpTime = new BoardTime();
                CommandFrame tmpFrame = new CommandFrame();
                tmpFrame.socket = (byte)this.Id;
                tmpFrame.property = (byte)Properties.time | 0x80;
                // BoardTime stores the year as an offset from 2000 in one byte; the serialized
                // struct is copied from offset 0 and its size becomes dataLength.
                tmpTime.Year = (byte)(dt.Year - 2000);
                tmpTime.Month = (byte)dt.Month;
                tmpTime.Day = (byte)dt.Day;
                tmpTime.Hour = (byte)dt.Hour;
                tmpTime.Minute = (byte)dt.Minute;
                tmpTime.Second = (byte)dt.Second;
                byte[] data = Helpers.SerializeMessage<BoardTime>(tmpTime);
                Array.Copy(data, tmpFrame.data, data.Length);
                tmpFrame.dataLength = (byte)data.Length;

                this._lastOperation = LastOperation.pending;
                this._waitAck.Reset();
                this._prot.SendFrame(tmpFrame);
                this.AwaitAnswer(5000);
            }
        }

        /// <summary>
        /// Used by the generator thread for each block; dataLength is the array length cast to a
        /// byte, which holds the 60-byte blocks it sends.
        /// </summary>
        public void SendTestData(byte[] testData)
        {
            lock (this._prot.SyncTxLock)
            {
                CommandFrame tmpFrame = new CommandFrame();
                tmpFrame.socket = (byte)this.Id;
                tmpFrame.property = (byte)Properties.testData | 0x80;
                tmpFrame.dataLength = (byte)testData.Length;
                Array.Copy(testData, 0, tmpFrame.data, 0, testData.Length);

                this._lastOperation = LastOperation.pending;
                this._waitAck.Reset();
                this._prot.SendFrame(tmpFrame);
                this.AwaitAnswer(1000);
            }
        }

        /// <summary>
        /// Takes neither SyncTxLock nor touches _waitAck or _lastOperation, so the state of a
        /// request already waiting stays unchanged. The 200 ms sleep delays the caller's return
        /// after handing the frame to the host.
        /// </summary>
        public void RequestSilence()
        {            
            CommandFrame tmpFrame = new CommandFrame();
            tmpFrame.socket = (byte)this.Id;
            tmpFrame.property = (byte)Properties.measurement|0x80;
            tmpFrame.dataLength = 0;
           
            //We will not wait for answer since we are disconnecting
            this._prot.SendFrame(tmpFrame);
            System.Threading.Thread.Sleep(200);
        }


        /// <summary>
        /// Blocking function to wait for ack of processed data frame
        /// </summary>
        /// <param name="timeoutMs"></param>
        private void AwaitAnswer(int timeoutMs)
        {
            // On timeout the host is reset before throwing; if the answer still arrives later it
            // leaves _waitAck signalled, which the next request's Reset call clears before it
            // sends.
            if (false == this._waitAck.WaitOne(timeoutMs))
            {
                this._prot.Reset();
                throw new ProtExceptions("No answer from device");
            }
            // Reached only after a signal, when ParseMessage has already written success or fail.
            if (LastOperation.fail == this._lastOperation)
            {
                throw new ProtExceptions("Operation refused by device");
            }
        }
    }
}

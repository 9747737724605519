/*
 * Drives an analog output socket on a device over a shared frame protocol. Each public call builds
 * a CommandFrame addressed to Id, sends it while holding the protocol's SyncTxLock, and blocks
 * until ParseMessage signals _waitAck or the timeout runs out. ParseMessage decodes replies: it
 * records success or failure in _lastOperation, and it hands incoming config data to
 * Model.AnalogOutput. AwaitAnswer turns a silent device into a protocol reset plus a
 * ProtExceptions, and a refused request into a ProtExceptions, so callers see either a normal
 * return or that exception.
 */
using System;
using System.Threading;
using ElreTec.Controller.UsbProtocol;

namespace ElreTec.Controller.UsbSockets
{
    public class AnalogSocket : ISocketInterface
    {
        private IProtocolInterface _prot;
        /// <summary>
        /// ParseMessage writes this field and AwaitAnswer reads it after the event fires. It is set
        /// to pending before each send, so a fail left by an earlier request is not taken for the
        /// current one.
        /// </summary>
        private LastOperation _lastOperation;

        /// <summary>
        /// This event auto-resets: one Set releases exactly one wait. Calling Reset before each
        /// send drops any stray signal left from an earlier reply.
        /// </summary>
        private readonly AutoResetEvent _waitAck = new AutoResetEvent(false);

        /// <summary>
        /// These are the low seven bits of the frame's property byte. 0x7F and 0x7E are the
        /// device's acknowledge and refusal codes; the other values name the feature being set or
        /// requested.
        /// </summary>
        private enum Properties {
            isAvailable = 1,
            config = 2,
            sensorBridge = 3,
            output = 4,
            calibrate = 5,
            ok = 0x7F,
            error = 0x7E,
        }

        public AnalogSocket(IProtocolInterface protocolHost)
        {
            _prot = protocolHost;
        }

        public int Id { get; set; }

        public void ParseMessage(CommandFrame cmdFrame)
        {
            try
            {
                // Bit 7 carries the command kind and bits 0–6 carry the property. For example, a
                // property byte of 0xFF splits into kind 1 and Properties.ok (0x7F).
                Commands cmd = (Commands)((cmdFrame.property & 0x80) >> 7);
                Properties property = (Properties)(cmdFrame.property & 0x7F);

                if (cmd == Commands.set)
                {
                    switch (property)
                    {
                        case Properties.config:
                            // A config reply hands its payload to the model and releases the
                            // waiter without touching _lastOperation. RequestConfig's AwaitAnswer
                            // therefore sees pending rather than fail and returns normally.
                            Model.AnalogOutput.SetConfig(cmdFrame.data);
                            _waitAck.Set();
                            break;

                        case Properties.ok:
                            Console.Write(".");
                            _lastOperation = LastOperation.success;
                            _waitAck.Set();
                            break;

                        case Properties.error:
                            _lastOperation = LastOperation.fail;
                            _waitAck.Set();
                            DebugTools.DebugLog.Log("-");
                            break;

                        default:
                            break;
                    }
                }

            }
            catch (Exception e)
            {
                // Malformed frames are only logged; if the exception came before a Set, the
                // waiting sender runs into its timeout.
                DebugTools.DebugLog.Log("Exception fw socket: parsing msg - " + e.Message);
            }
        }

        public void RequestConfig()
        {
            // SyncTxLock is held across both send and wait, so no other code locking SyncTxLock
            // can transmit until this answer arrives or the timeout expires. The answer must reach
            // ParseMessage on another thread.
            lock (_prot.SyncTxLock)
            {
                // The property has no 0x80 bit, which makes this a request; the device's answer
                // comes back through the config case of ParseMessage.
                CommandFrame cmdFrame = new CommandFrame()
                {
                    socket = (byte)Id,
                    property = (byte)Properties.config,
                    dataLength = 0
                };

                _waitAck.Reset();
                _lastOperation = LastOperation.pending;
                _prot.SendFrame(cmdFrame);

                AwaitAnswer(1000);
            }
        }

        public void SetConfig(int out1, int out2, int outputType, float min, float max)
        {
            lock (_prot.SyncTxLock)
            {
                CommandFrame cmd = new CommandFrame();

                // Array.Copy throws if the serialized Config is longer than cmd.data.
                byte[] serialBytes = Helpers.SerializeMessage<Model.AnalogOutput.Config>(new Model.AnalogOutput.Config() {
                    Out1 = (Model.Common.Measurement)out1,
                    Out2 = (Model.Common.Measurement)out2,
                    outputType = (Model.AnalogOutput.OutputType)outputType,
                    minimumDB = min,
                    maximumDB = max
                } );

                Array.Copy(serialBytes, cmd.data, serialBytes.Length);

                cmd.dataLength = (byte)serialBytes.Length;
                cmd.socket = (byte)Id;
                cmd.property = (byte)(0x80 | (byte)Properties.config); //set command
                _waitAck.Reset();
                _lastOperation = LastOperation.pending;

                _prot.SendFrame(cmd);

                // A config write gets a 2000 ms window, twice that of the other requests.
                AwaitAnswer(2000);
            }
        }

        public void SetOutput(byte output, float value)
        {
            lock (_prot.SyncTxLock)
            {
                CommandFrame cmd = new CommandFrame();

                cmd.socket = (byte)Id;
                cmd.property = (byte)(0x80 | (byte)Properties.output);
                // The payload is 5 bytes: the float in BitConverter's machine byte order at 0–3,
                // then the output index at 4.
                cmd.dataLength = 5;

                var valueBytes = BitConverter.GetBytes(value);
                Array.Copy(valueBytes, cmd.data, 4);
                cmd.data[4] = output;
                _waitAck.Reset();
                _lastOperation = LastOperation.pending;

                _prot.SendFrame(cmd);

                AwaitAnswer(1000);
            }

        }

        public void SetSensorBridge(bool doEnable)
        {
            lock (_prot.SyncTxLock)
            {
                CommandFrame cmd = new CommandFrame();

                cmd.socket = (byte)Id;
                cmd.property = (byte)(0x80 | (byte)Properties.sensorBridge);
                cmd.dataLength = 1;

                // BitConverter.GetBytes(bool) yields one byte, 1 for true and 0 for false.
                cmd.data[0] = BitConverter.GetBytes(doEnable)[0];
                _waitAck.Reset();
                _lastOperation = LastOperation.pending;

                _prot.SendFrame(cmd);

                AwaitAnswer(1000);
            }
        }
        
        public void SetCalibration(byte channel, double a, double b)
        {
            lock (_prot.SyncTxLock)
            {
                CommandFrame cmd = new CommandFrame();

                cmd.socket = (byte)Id;
                cmd.property = (byte)(0x80 | (byte)Properties.calibrate);
                // The payload is 17 bytes: a at 0–7, b at 8–15 and channel at 16, with both
                // doubles in machine byte order.
                cmd.dataLength = 1 + 8 + 8;

                Array.Copy(BitConverter.GetBytes(a), cmd.data, 8);
                Array.Copy(BitConverter.GetBytes(b), 0, cmd.data, 8, 8);
                cmd.data[16] = channel;
                _waitAck.Reset();
                _lastOperation = LastOperation.pending;

                _prot.SendFrame(cmd);

                AwaitAnswer(1000);
            }
        }

        private void AwaitAnswer(int timeoutMs)
        {
            // A timeout calls _prot.Reset() before throwing, while a fail reply throws without a
            // reset. Pending or success returns normally.
            if (!_waitAck.WaitOne(timeoutMs))
            {
                _prot.Reset();
                throw new ProtExceptions("No answer from device");
            }

            if (_lastOperation == LastOperation.fail)
            {
                throw new ProtExceptions("Operation refused by device");
            }
        }

    }
}

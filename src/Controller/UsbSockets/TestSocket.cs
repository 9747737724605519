/*
 * Handles the test channel, socket number 10. Each Request method holds the host's SyncTxLock,
 * builds a frame with no payload, queues it and blocks up to 1 second for the reply. ParseMessage
 * runs on the protocol's receive path. It updates _lastOperation and signals _waitAck, so the
 * blocked request either returns or throws ProtExceptions. Status text and device id replies are
 * handed to the callbacks set through SetStatusCallback and SetDeviceIdCallback.
 */
using ElreTec.DebugTools;
using static ElreTec.Model.Common;
using System;
using System.Text;
using System.Threading;
using ElreTec.Controller.UsbProtocol;
namespace ElreTec.Controller.UsbSockets
{
    public class TestSocket : ISocketInterface
    {
        enum Properties
        {
            start = 1,
            ledsOk,
            status,
            getDeviceId,
            reboot,
            ok = 127,
            error = 126,
        }

        public delegate void StatusCallback(string message);

        public delegate void DevIdCallback(uint  devId);

        private IProtocolInterface _prot;
        private LastOperation _lastOperation;
        private StatusCallback _statusCallBack;
        private DevIdCallback _devIdCallBack;
        /// <summary>
        /// Auto-reset, so each reply releases exactly one wait. A reply that arrives with no waiter
        /// leaves the event signalled until the next request resets it before sending.
        /// </summary>
        AutoResetEvent _waitAck = new AutoResetEvent(false);
        public int Id { get; set; }

        public TestSocket(IProtocolInterface protocolHost)
        {
            this._prot = protocolHost;
        }

        public void SetStatusCallback(StatusCallback cb)
        {
            this._statusCallBack = cb;
        }
        public void SetDeviceIdCallback(DevIdCallback cb)
        {
            this._devIdCallBack = cb;
        }

        /// <summary>
        /// Called for every incoming frame whose socket byte equals this socket's Id. Exceptions
        /// are logged, not passed on.
        /// </summary>
        public void ParseMessage(CommandFrame cmdFrame)
        {
            try
            {
                // Bit 7 of the property byte holds the command and bits 0 to 6 the property. For
                // example, 0x85 decodes to property reboot (5) with bit 7 set.
                Commands command = (Commands)((cmdFrame.property & 0x80) >> 7);
                Properties propertyType = (Properties)(cmdFrame.property & 0x7F);
                // Every parsed frame first marks success. Only an error reply turns it into fail,
                // and that happens before the waiter is released.
                _lastOperation = LastOperation.success;

                // handle here
                switch (command)
                {
                    case Commands.get:
                        switch (propertyType)
                        {
                            case Properties.status:
                                // Decodes dataLength payload bytes as UTF-8. A status frame
                                // signals no waiter. If no status callback is set, the call throws
                                // and the catch logs it.
                                string message = Encoding.UTF8.GetString(cmdFrame.data, 0, (int)cmdFrame.dataLength);
                                DebugLog.Log("Received " + message);
                                _statusCallBack(message);
                                break;

                            case Properties.getDeviceId:
                                // Reads the first four payload bytes in machine byte order. On a
                                // little-endian machine, 01 00 00 00 gives 1.
                                uint devId = BitConverter.ToUInt32(cmdFrame.data, 0);
                                DebugLog.Log("DeviceID " + devId.ToString());
                                // The callback runs before Set, so the id is delivered before
                                // RequestDeviceId returns. If the callback throws, Set is skipped
                                // and the request times out.
                                _devIdCallBack(devId);
                                _waitAck.Set();
                                break;
                            default:
                                break;
                        }

                        break;
                    case Commands.set:
                        switch (propertyType)
                        {
                            // Echoes of start, ledsOk and reboot release nothing. Only ok or error
                            // replies wake a waiting request.
                            case Properties.start:
                                break;
                            case Properties.ledsOk:
                                break;
                            case Properties.reboot: 
                            break;
                            case Properties.ok:
                                Console.Write("OK");
                                _waitAck.Set();
                                break;
                            case Properties.error:
                                // _lastOperation is set to fail before Set, so the woken thread
                                // sees it and throws.
                                _lastOperation = LastOperation.fail;
                                _waitAck.Set();
                                DebugLog.Log("Err");
                                break;
                            default:
                                break;
                        }
                        break;
                }

            }
            catch (Exception ex)
            {
                DebugLog.Log("Exception test socket: parsing msg - " + ex.Message);
            }
        }

        public void RequestStart()
        {
            lock (_prot.SyncTxLock)
            {
                // Puts the command in bit 7 above property start (1). The cast to byte keeps the
                // low 8 bits.
                ushort commandValue = (ushort)(((ushort)Commands.set << 7) + ((ushort)Properties.start));
                _waitAck.Reset();
                CommandFrame cmdFrame = new CommandFrame();
                cmdFrame.socket = Sockets.TestSocket;
                cmdFrame.property = (byte)commandValue;
                cmdFrame.dataLength = 0x00;

                _lastOperation = LastOperation.pending;
                // The return value of SendFrame is ignored. A frame the queue refuses shows up as
                // the 1-second timeout.
                _prot.SendFrame(cmdFrame);

                // The wait happens while SyncTxLock is still held, so requests from other sockets
                // are held back until this one ends.
                AwaitAnswer(1000);
            }
        }

        public void RequestLedsOk()
        {
            lock (_prot.SyncTxLock)
            {
                ushort commandValue = (ushort)(((ushort)Commands.set << 7) + ((ushort)Properties.ledsOk));
                _waitAck.Reset();
                CommandFrame cmdFrame = new CommandFrame();
                cmdFrame.socket = Sockets.TestSocket;
                cmdFrame.property = (byte)commandValue;
                cmdFrame.dataLength = 0x00;

                _lastOperation = LastOperation.pending;
                _prot.SendFrame(cmdFrame);

                AwaitAnswer(1000);
            }
        }
        
        public void RequestDeviceId()
        {
            lock (_prot.SyncTxLock)
            {
                // The device id comes back through ParseMessage and the device id callback, not as
                // a return value.
                ushort commandValue = (ushort)(((ushort)Commands.get << 7) + ((ushort)Properties.getDeviceId));
                _waitAck.Reset();
                CommandFrame cmdFrame = new CommandFrame();
                cmdFrame.socket = Sockets.TestSocket;
                cmdFrame.property = (byte)commandValue;
                cmdFrame.dataLength = 0x00;
                _lastOperation = LastOperation.pending;
                _prot.SendFrame(cmdFrame);

                AwaitAnswer(1000);
            }
        }

        public void RequestReboot()
        {
            lock (_prot.SyncTxLock)
            {
                ushort commandValue = (ushort)(((ushort)Commands.set << 7) + ((ushort)Properties.reboot));
                _waitAck.Reset();
                CommandFrame cmdFrame = new CommandFrame();
                cmdFrame.socket = Sockets.TestSocket;
                cmdFrame.property = (byte)commandValue;
                cmdFrame.dataLength = 0x00;
                _lastOperation = LastOperation.pending;
                _prot.SendFrame(cmdFrame);

                AwaitAnswer(1000);
            }
        }

        /// <summary>
        /// On timeout, calls the host's Reset and throws. If the reply was an error, throws
        /// "refused". Otherwise returns normally.
        /// </summary>
        private void AwaitAnswer(int timeoutMs)
        {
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

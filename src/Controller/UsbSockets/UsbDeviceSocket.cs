/*
 * Requests the firmware version of the USB device and stores the reply in the model.
 * RequestVersion holds the host's SyncTxLock, sends a get for property firmwareVersion with its
 * own Id as the socket byte, and blocks up to 5 seconds. ParseMessage, on the receive path,
 * handles only frames whose command bit matches Commands.set. It decodes the firmware reply into
 * Model.UsbDevice and releases the waiter. Ok and error replies set _lastOperation, so AwaitAnswer
 * can throw when the device refuses.
 */
using ElreTec.DebugTools;
using static ElreTec.Model.Common;
using System;
using System.Linq;
using ElreTec.Model;
using ElreTec.Controller.UsbProtocol;
using System.Threading;

namespace ElreTec.Controller.UsbSockets
{
    public class UsbDeviceSocket : ISocketInterface
    {
        enum Properties
        {
            firmwareVersion = 1,
            config = 2,
            ok = 127,
            error = 126,
        }

        private IProtocolInterface _prot;
        LastOperation _lastOperation;
        AutoResetEvent _waitAck = new AutoResetEvent(false);
        public int Id { get; set; }
        
        public UsbDeviceSocket(IProtocolInterface protocolHost)
        {
            this._prot = protocolHost;
        }

        public void ParseMessage(CommandFrame cmdFrame)
        {
            try
            {
                // Bit 7 is the command and bits 0 to 6 the property. Frames whose command bit
                // matches Commands.get are ignored.
                Commands command = (Commands)((cmdFrame.property & 0x80) >> 7);
                Properties propertyType = (Properties)(cmdFrame.property & 0x7F);
                if (command == Commands.set)
                {
                    switch (propertyType)
                    {
                        // This case leaves _lastOperation at pending, so AwaitAnswer returns
                        // normally. If decoding throws, finally still releases the waiter, and the
                        // outer catch logs the error.
                        case Properties.firmwareVersion:
                            try
                            {
                                // The waiter is released only after the model holds the new version.
                                FwVersion ver = new FwVersion(cmdFrame.data);
                                string strVersion = ver.ToString();
                                // Formats the three id parts as unpadded uppercase hex. For
                                // example, 0x1A, 0x02 and 0xFF give "1A-2-FF".
                                string strDevid = string.Format("{0:X}-{1:X}-{2:X}", ver.Id[0],ver.Id[1], ver.Id[2]);
                                Model.UsbDevice.SetFwVersion(strVersion, strDevid);
                                DebugLog.Log("Got " + strVersion);
                            }
                            finally
                            {
                                // unlock waiting thread
                                _waitAck.Set();
                            }
                            break;
                        case Properties.ok:
                            Console.Write(".");
                            _lastOperation = LastOperation.success;
                            _waitAck.Set();
                            break;
                        case Properties.error:
                            // fail is stored before Set, so the released request throws "Operation
                            // refused by device".
                            _lastOperation = LastOperation.fail;
                            _waitAck.Set();
                            DebugLog.Log("-");
                            break;
                        default:
                            break;
                    }
                }

            }
            catch (Exception ex)
            {
                DebugLog.Log("Exception fw socket: parsing msg - " + ex.Message);
            }
        }

        public void RequestVersion()
        {
            lock (_prot.SyncTxLock)
            {
                ushort commandValue = (ushort)(((ushort)Commands.get << 7) + ((ushort)Properties.firmwareVersion));
                CommandFrame cmdFrame = new CommandFrame();
                cmdFrame.socket = (byte)Id;
                cmdFrame.property = (byte)commandValue;
                cmdFrame.dataLength = 0x00;

                // wait for ack
                _waitAck.Reset();
                _lastOperation = LastOperation.pending;
                _prot.SendFrame(cmdFrame);

                // A timeout calls the host's Reset and throws ProtExceptions. This ends a running
                // refresh sequence in Sockets.
                AwaitAnswer(5000);
            }
        }

        /// <summary>
        /// Decides only from the signal and _lastOperation. A firmware reply leaves the state at
        /// pending, which counts as success.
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

/*
 * Connects the socket objects to a USB HID device. SendFrame puts outgoing frames into a queue
 * guarded by a mutex, and a semaphore counts them. A worker thread, started in the constructor,
 * waits on that semaphore, takes one frame off the queue and writes it to the device with a
 * leading 0x01 byte. Each incoming report loses its first byte, is decoded into a CommandFrame and
 * goes to every registered socket whose Id equals the frame's socket byte. Arrival and removal of
 * the configured VID/PID device raise evUsbStatus, and a frame dequeued while no specified device
 * is set is dropped.
 */
using ElreTec.DebugTools;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using UsbLibrary;
using System.Windows.Forms;

namespace ElreTec.Controller.UsbProtocol
{
    public class USBProtocol : IProtocolInterface
    {
        public delegate void UsbStatus(bool isConnected);

        private List<ISocketInterface> _sockets = new List<ISocketInterface>();
        private UsbHidPort _usbPort = new UsbHidPort();
        private List<String> _usbConnectedDevices;
        /// <summary>
        /// The initial capacity of 10 only presizes the queue. SendFrame enforces the limit of 20.
        /// </summary>
        private Queue<CommandFrame> _cmdQueue = new Queue<CommandFrame>(10);
        /// <summary>
        /// Counts frames waiting in the queue. Each Release in SendFrame lets the worker dequeue
        /// exactly one frame.
        /// </summary>
        SemaphoreSlim _semTxQueueCount = new SemaphoreSlim(0);
        Mutex _lockQueue = new Mutex(false);
        private Thread _threadTransmit;
        private bool _terminate = false;
        public AutoResetEvent _waitOnAck = new AutoResetEvent(false);
        private object _syncTxLock = new object();

        /// <summary>
        /// The sockets lock this object around their send-and-wait sequences. This keeps one
        /// request outstanding at a time, even across different sockets.
        /// </summary>
        public object SyncTxLock {
            get {return _syncTxLock;}
            set { _syncTxLock = value;} 
        }

        public event UsbStatus evUsbStatus;

        public enum CommunicationStatus
        {
            idle = 0,
            send,
            waitOk,
            answer,
            ok,
            fail,
            timeout
        }

        public enum GlobalProperty
        {
            ok = 0xC8,
            fail = 0xC9,
        }

        public USBProtocol(int iVid, int iPid)
        {
            // The device list is read once, here. OpenUsbConnection only uses its first entry, so
            // a matching device plugged in later is not in this list.
            _usbConnectedDevices = HIDDevice.GetAllDevices(iVid,iPid);

            _usbPort = new UsbHidPort();
            _usbPort.ProductId = iPid;
            _usbPort.VendorId = iVid;
            _usbPort.OnSpecifiedDeviceRemoved += new EventHandler(usbPort_OnSpecifiedDeviceRemoved);
            _usbPort.OnSpecifiedDeviceArrived += new EventHandler(usbPort_OnSpecifiedDeviceArrived);
            _usbPort.OnDeviceArrived += new EventHandler(usbPort_OnDeviceArrived);
            _usbPort.OnDeviceRemoved += new EventHandler(usbPort_OnDeviceRemoved);
            _usbPort.OnDataRecieved += new DataRecievedEventHandler(usbPort_OnDataRecieved);
            _usbPort.OnDataSend += new EventHandler(usbPort_OnDataSend);
            
            // The worker starts at once and blocks on the semaphore until the first frame is
            // queued.
            _threadTransmit = new Thread(TransmitWorker);
            _threadTransmit.Start();
        }

        public void Close()
        {
            _threadTransmit.Abort();
            // Waits at most 2 seconds for the worker to end after the abort.
            _threadTransmit.Join(2000);
        }

        public void RegisterSocket(ISocketInterface socket)
        {
            _sockets.Add(socket);
        }

        public void Reset()
        { 
        
        }

        #region event handler

        private void usbPort_OnDeviceRemoved(object sender, EventArgs e)
        {
            DebugLog.Log("USB device removed ");
        }

        private void usbPort_OnDeviceArrived(object sender, EventArgs e)
        {
            DebugLog.Log("USB device arrived ");
        }

        private void usbPort_OnSpecifiedDeviceArrived(object sender, EventArgs e)
        {
            if (evUsbStatus != null)
            {
                evUsbStatus(true);
            }
        }

        private void usbPort_OnSpecifiedDeviceRemoved(object sender, EventArgs e)
        {
            DebugLog.Log("USB specified device removed");
            if (evUsbStatus != null)
            {
                evUsbStatus(false);
            }
        }

        private void usbPort_OnDataSend(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Incoming frames are routed by comparing frame.socket with each socket's Id. A socket
        /// receives nothing until its Id is set and it has been registered.
        /// </summary>
        private void usbPort_OnDataRecieved(object sender, DataRecievedEventArgs args)
        {

            byte[] data = args.data;
            try
            {
                // The first byte of the report is skipped, mirroring the 0x01 that Transmit puts
                // in front of outgoing frames. A report shorter than 64 bytes makes Array.Copy
                // throw, and the catch logs it.
                byte[] cleanedData = new byte[63];
                Array.Copy(data,1,cleanedData,0,63);
                CommandFrame frame = new CommandFrame();
                frame.InitWithBytes(cleanedData);

                foreach (ISocketInterface sock in this._sockets)
                {
                    if (sock.Id == frame.socket)
                    {
                        sock.ParseMessage(frame);
                    }
                }
            }
            catch (Exception ex)
            {
                DebugLog.Log("Error decoding usb message: " + ex.Message);
            }
        }

        #endregion

        #region operations
        /// <summary>
        /// Passes window messages to the HID port, which uses the handle from RegisterHandle to
        /// receive device notifications.
        /// </summary>
        public void MessageParser(Message m)
        {
            _usbPort.ParseMessages(ref m);
        }

        public void RegisterHandle(IntPtr newHandle)
        {
            _usbPort.RegisterHandle(newHandle);
        }

        public bool OpenUsbConnection()
        {
            bool isSuccess  = false;
            // True only means an open was attempted on the first device listed at construction.
            // False means no matching device was listed.
            if (_usbConnectedDevices.Count > 0)
            {
                _usbPort.OpenSpecifiedDevice(_usbConnectedDevices[0]);
                isSuccess = true;
            }
            
            return isSuccess;
        }

        /// <summary>
        /// Returns false without waiting when 20 or more frames are queued or the mutex is not
        /// obtained within 1 second. True means the frame was queued, not that it was sent.
        /// </summary>
        public bool SendFrame(CommandFrame cmdFrame)
        {
            bool success = false;
            
            try
            {
                if (_cmdQueue.Count < 20)
                {
                    if (_lockQueue.WaitOne(1000))
                    {
                        Console.Write("+");
                        _cmdQueue.Enqueue(cmdFrame);
                        // Enqueue and Release both happen under the mutex, so the worker never
                        // takes a semaphore unit for a frame that is not yet in the queue.
                        _semTxQueueCount.Release();
                        success = true;
                        _lockQueue.ReleaseMutex();
                    }
                    else
                    { 
                        DebugLog.Log("Could not obtain lock on tx queue");
                    }
                }
                else
                {
                    // tx queue full
                    DebugLog.Log("Tx queue full");
                }
            }
            catch
            {
            }

            return success;
        }
        #endregion


        private void TransmitWorker()
        {
            while (true)
            {
                
                // Blocks until SendFrame has released one unit for a queued frame.
                _semTxQueueCount.Wait();
             
                if (_terminate)
                {
                    // exit thread
                    break;
                }

                // Only the dequeue is guarded. The USB write happens outside the mutex, so
                // SendFrame can keep queueing while a frame is being sent.
                _lockQueue.WaitOne();
                CommandFrame frame = _cmdQueue.Dequeue();
                _lockQueue.ReleaseMutex();
               
                Transmit(frame);

                Thread.Sleep(1);
            }
            
        }

        private void Transmit(CommandFrame cmdFrame)
        {
            try
            {
                if (_usbPort.SpecifiedDevice != null)
                {
                    // The 64-byte report holds 0x01 followed by the first 63 bytes of GetBytes.
                    // The last, always-zero byte of the frame image falls off.
                    byte[] normFrame = new byte[64];
                    normFrame[0] = 0x01;
                    Array.Copy(cmdFrame.GetBytes(), 0, normFrame, 1, (normFrame.Length - 1));
                    _usbPort.SpecifiedDevice.SendData(normFrame);
                }
            }
            catch (Exception ex)
            {
                DebugLog.Log("USB: send exception: " + ex.Message);
            }
        }

    }
}

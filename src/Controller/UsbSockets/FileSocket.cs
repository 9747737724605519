/*
 * Runs a file system on the device through request/answer frames: open, read, write, close, size,
 * format and reboot requests are built as CommandFrames addressed to Id and sent under the
 * protocol's SyncTxLock. ParseMessage receives the device's answers. It appends read data to
 * readBytes, passes a reported size to the stored _responseSize callback, and signals _waitAck so
 * AwaitAnswer can release the sender or throw. ReaderAsync and WriteAsync each start a thread
 * whose Reader or Writer method holds _fileLock, so transfers on one socket run one after another.
 * Each transfer follows the sequence size, open, per-frame reads or writes, close, and reports
 * back only through the caller's progress and completion delegates.
 */
using System;
using System.Text;
using System.Threading;
using ElreTec.Controller.UsbProtocol;

namespace ElreTec.Controller.UsbSockets
{
    public class FileSocket : ISocketInterface
    {
        #region Declarations
        private IProtocolInterface _prot;
        /// <summary>
        /// This field is set to pending before each send. ParseMessage then overwrites it (success
        /// on ok or read data, fail on error), and AwaitAnswer checks it.
        /// </summary>
        private LastOperation _lastOperation;

        /// <summary>
        /// These mode flag bits are combined into the single open-mode byte sent with Open.
        /// FA_OPEN_EXISTING is 0, so OR-ing it changes nothing and only the read or write bit
        /// remains.
        /// </summary>
        private const byte FA_READ = 0x01;
        private const byte FA_OPEN_EXISTING = 0x00;

        private const byte FA_WRITE = 0x02;
        private const byte FA_CREATE_NEW = 0x04;
        private const byte FA_CREATE_ALWAYS = 0x08;
        private const byte FA_OPEN_ALWAYS = 0x10;


        /// <summary>
        /// This is the state of the current read, shared between the Reader thread, ParseMessage
        /// and CancelRead. readBytes grows as read frames arrive, readBytesIndex is the next free
        /// position in it, isReadComplete ends the loop, and _cancelRead stops it early.
        /// </summary>
        private Thread _reader;
        private byte[] readBytes;
        private int readBytesIndex;
        private bool isReadComplete;
        private bool _cancelRead;

        private readonly AutoResetEvent _waitAck = new AutoResetEvent(false);
        /// <summary>
        /// Only SizeCallback signals _waitSize, separately from _waitAck, so the size answer can be
        /// awaited without any ok frame.
        /// </summary>
        private readonly AutoResetEvent _waitSize = new AutoResetEvent(false);
        /// <summary>
        /// _fileLock is held for a whole read or write transfer, while SyncTxLock is held only per
        /// frame, so other code can still transmit between frames.
        /// </summary>
        private readonly object _fileLock = new object();
        private ResponseSize _responseSize;
        private int _filesize;

        /// <summary>
        /// These are the result codes reported in byte 0 of an error frame, numbered from FR_OK = 0
        /// upward; they are used only for the log text.
        /// </summary>
        private enum FResult
        {
            FR_OK = 0,
            FR_DISK_ERR,
            FR_INT_ERR,
            FR_NOT_READY,
            FR_NO_FILE,
            FR_NO_PATH,
            FR_INVALID_NAME,
            FR_DENIED,
            FR_EXIST,
            FR_INVALID_OBJECT,
            FR_WRITE_PROTECTED,
            FR_INVALID_DRIVE,
            FR_NOT_ENABLED,
            FR_NO_FILESYSTEM,
            FR_MKFS_ABORTED,
            FR_TIMEOUT,
            FR_LOCKED,
            FR_NOT_ENOUGH_CORE,
            FR_TOO_MANY_OPEN_FILES,
            FR_INVALID_PARAMETER
        }
        #endregion Declarations


        public enum OpenMode
        {
            CreateNew,
            CreateAlways,
            OpenAlways,
            Wr_OpenExisting,
            Rd_OpenExisting,
        }
        /// <summary>
        /// These are the low seven bits of the property byte. ok and error are the device's
        /// answers, and read and size also arrive as answers carrying data.
        /// </summary>
        private enum Properties
        {
            format = 15,
            open = 16,
            close = 17,
            write = 18,
            read = 19,
            size = 20,
            reboot = 0x20,
            deepFormat = 0x21,
            ok = 0x7F,
            error = 0x7E,
        }

        public delegate void ReadComplete(bool isSuccess, byte[] data);
        public delegate void Progress(float percent);
        public delegate void Complete(bool isSuccess);
        public delegate void ResponseSize(int size);

        public FileSocket(IProtocolInterface protocolHost)
        {
            _prot = protocolHost;
        }

        public int Id { get; set; }

        /// <summary>
        /// Nothing waits for the device's answer, and true is returned whatever SendFrame reports.
        /// </summary>
        public bool Format()
        {
            lock (_prot.SyncTxLock)
            {
                CommandFrame cmdFrame = new CommandFrame()
                {
                    socket = (byte)Id,
                    property = (byte)(0x80 | (byte)Properties.format),
                    dataLength = 0
                };

                _lastOperation = LastOperation.pending;
                _prot.SendFrame(cmdFrame);
            }
            return true;
        }

        /// <summary>
        /// Sends the reboot property; like Format, it does not wait and always returns true.
        /// </summary>
        public bool Reset()
        {
            lock (_prot.SyncTxLock)
            {
                CommandFrame cmdFrame = new CommandFrame()
                {
                    socket = (byte)Id,
                    property = (byte)(0x80 | (byte)Properties.reboot),
                    dataLength = 0
                };

                _lastOperation = LastOperation.pending;
                _prot.SendFrame(cmdFrame);
            }
            return true;
        }

        /// <summary>
        /// Unlike Format, this returns SendFrame's result and leaves _lastOperation unchanged.
        /// </summary>
        public bool DeepFormat()
        {
            bool result = false;
            lock (_prot.SyncTxLock)
            {
                CommandFrame cmdFrame = new CommandFrame()
                {
                    socket = (byte)Id,
                    property = (byte)(0x80 | (byte)Properties.deepFormat),
                    dataLength = 0
                };

                result =  _prot.SendFrame(cmdFrame);
            }

            return result;
        }

        public bool Open(string path, OpenMode openMode)
        {
            lock (_prot.SyncTxLock)
            {
                // Paths of 58 or more characters are refused with false before anything is sent.
                // The payload is the path bytes, a 0 terminator and the mode byte: "log.txt" (7
                // characters) gives dataLength 9, with data[7] = 0 and data[8] = the mode.
                if (path.Length >= 58)
                {
                    return false;
                }

                CommandFrame cmdFrame = new CommandFrame();
                // FA_READ is the fallback for any OpenMode value not matched below. For example,
                // CreateAlways gives 0x08 | 0x02 = 0x0A.
                byte openByte = FA_READ;

                switch (openMode)
                {
                    case OpenMode.CreateAlways:
                        openByte = (byte)(FA_CREATE_ALWAYS | FA_WRITE);
                        break;
                    case OpenMode.CreateNew:
                        openByte = (byte)(FA_CREATE_NEW | FA_WRITE);
                        break;
                    case OpenMode.OpenAlways:
                        openByte = (byte)(FA_OPEN_ALWAYS | FA_WRITE);
                        break;
                    case OpenMode.Rd_OpenExisting:
                        openByte = (byte)(FA_READ | FA_OPEN_EXISTING);
                        break;
                    case OpenMode.Wr_OpenExisting:
                        openByte = (byte)(FA_WRITE | FA_OPEN_EXISTING);
                        break;
                }

                cmdFrame.socket = (byte)Id;
                cmdFrame.property = (byte)(0x80 | (byte)Properties.open);
                cmdFrame.dataLength = (byte)(path.Length + 1 +1);

                Array.Copy(Encoding.Default.GetBytes(path), cmdFrame.data, path.Length);
                int i = path.Length;
                cmdFrame.data[i++] = 0;
                cmdFrame.data[i] = openByte;
                _lastOperation = LastOperation.pending;

                _prot.SendFrame(cmdFrame);

                // AwaitAnswer throws on a timeout or a fail, so true is returned only after the
                // event was signalled without a refusal.
                AwaitAnswer(1000);
            }
            return true;
        }

        public bool Close()
        {
            lock (_prot.SyncTxLock)
            {
                CommandFrame cmdFrame = new CommandFrame()
                {
                    socket = (byte)Id,
                    property = (byte)(0x80 | (byte)Properties.close),
                    dataLength = 0
                };

                _lastOperation = LastOperation.pending;
                _prot.SendFrame(cmdFrame);

                AwaitAnswer(1000);
            }
            return true;
        }

        /// <summary>
        /// Sends close without calling AwaitAnswer, so a silent device does not make it throw. The
        /// one-second sleep holds SyncTxLock, which keeps other transmissions off the link
        /// meanwhile.
        /// </summary>
        private bool QuickClose()
        {
            lock (_prot.SyncTxLock)
            {
                CommandFrame cmdFrame = new CommandFrame()
                {
                    socket = (byte)Id,
                    property = (byte)(0x80 | (byte)Properties.close),
                    dataLength = 0
                };

                _lastOperation = LastOperation.pending;
                _prot.SendFrame(cmdFrame);

                Thread.Sleep(1000);
            }

            return true;
        }

        /// <summary>
        /// Does not wait: the size arrives later in ParseMessage, which passes it to
        /// responseCallback. The property lacks the 0x80 bit, which marks the frame as a request.
        /// </summary>
        public bool Size(string path, ResponseSize responseCallback)
        {
            lock (_prot.SyncTxLock)
            {
                if (path.Length >= 58)
                {
                    return false;
                }

                // The callback is stored before the frame goes out, so an early answer already
                // finds it.
                _responseSize = responseCallback;

                CommandFrame cmdFrame = new CommandFrame();

                cmdFrame.socket = (byte)Id;
                cmdFrame.property = (byte)Properties.size;
                cmdFrame.dataLength = (byte)(path.Length + 1);

                Array.Copy(Encoding.Default.GetBytes(path), cmdFrame.data, path.Length);
                int i = path.Length;
                cmdFrame.data[i++] = 0; //null-terminator

                //Send frame
                _lastOperation = LastOperation.pending;
                _prot.SendFrame(cmdFrame);
            }
            return true;
        }

        /// <summary>
        /// Bridges the asynchronous size answer to the Reader thread waiting on _waitSize.
        /// </summary>
        private void SizeCallback(int size)
        {
            _filesize = size;
            _waitSize.Set();
        }

        #region Reader Methods
        /// <summary>
        /// Each request asks for the next chunk. The reply is a read frame handled in ParseMessage,
        /// which appends the data and signals _waitAck.
        /// </summary>
        private void ReadSingleFrame()
        {
            lock (_prot.SyncTxLock)
            {
                CommandFrame cmdFrame = new CommandFrame()
                {
                    socket = (byte)Id,
                    property = (byte)(0x80 | (byte)Properties.read),
                    dataLength = 0
                };

                _lastOperation = LastOperation.pending;
                _prot.SendFrame(cmdFrame);

                AwaitAnswer(1000);
            }
        }

        private class ReaderSetup
        {
            public string filename;
            public Progress OnProgress;
            public ReadComplete OnComplete;
        }

        private void Reader(object args)
        {
            lock (_fileLock)
            {
                ReaderSetup setup = (ReaderSetup)args;

                try
                {
                    // Clearing readBytes matters because ParseMessage allocates a fresh buffer
                    // only when it is null.
                    _cancelRead = false;
                    readBytes = null;
                    readBytesIndex = 0;

                    DateTime start = DateTime.Now;
                    // Both events are reset so that signals left from an earlier transfer cannot
                    // release the waits below.
                    _waitAck.Reset();
                    _waitSize.Reset();

                    //Get size
                    Size(setup.filename, SizeCallback);
                    // The size answer gets up to 10 s; without it, the read reports failure and
                    // ends before the file is opened.
                    if (!_waitSize.WaitOne(10000))
                    {
                        setup.OnComplete?.Invoke(false, null);
                        return;
                    }

                    // A negative reported size is replaced by 1 before it is used as the progress
                    // divisor.
                    if (_filesize < 0)
                    {
                        _filesize = 1;
                    }

                    //Wait
                    Thread.Sleep(100);

                    //Start process
                    Open(setup.filename, OpenMode.Rd_OpenExisting);
                    Thread.Sleep(100);

                    isReadComplete = false;
                    int progressCounter = 0;
                    // Each pass requests one frame. The loop ends when ParseMessage sees a frame
                    // shorter than CommandFrame.maxDataLength, or when CancelRead sets
                    // _cancelRead. A file whose length is an exact multiple of the maximum
                    // therefore ends only when a shorter, possibly empty, frame arrives.
                    do
                    {
                        ReadSingleFrame();

                        if (setup.OnProgress != null)
                        {
                            // The post-increment compares the old value, so progress is reported
                            // on every 102nd frame (old value 101) before the count restarts at 0.
                            // The percentage is bytes received × 100 / _filesize; for example,
                            // 5000 of 20000 bytes gives 25.
                            if (progressCounter++ > 100)
                            {
                                progressCounter = 0;
                                setup.OnProgress((float)(readBytes.Length * 100) / (float)_filesize);
                            }
                        }
                    } while (!isReadComplete && !_cancelRead);

                    // 100 is reported on every exit from the loop, including a cancelled one, and
                    // OnComplete then gets true with the bytes gathered so far.
                    setup.OnProgress?.Invoke(100.0f);

                    Close();

                    DebugTools.DebugLog.Log("Read " + readBytes.Length.ToString() + " bytes in " + (DateTime.Now - start).TotalMilliseconds.ToString() + "ms");

                    if (setup.OnComplete != null)
                    {
                        setup.OnComplete(true, readBytes);
                    }
                    return;
                }
                catch
                {
                    // Any exception, such as a timeout or refusal thrown by AwaitAnswer, ends the
                    // read with OnComplete(false, null).
                    setup.OnComplete?.Invoke(false, null);
                    return;
                }
            }
        }
        #endregion

        public void ReaderAsync(string path, Progress progressCallback, ReadComplete completeCallback)
        {
            // Failures to create or start the thread are swallowed, and the callbacks are then
            // never invoked.
            try
            {
                ReaderSetup setup = new ReaderSetup()
                {
                    filename = path,
                    OnComplete = completeCallback,
                    OnProgress = progressCallback
                };

                // The thread is kept in _reader so that CancelRead can join it.
                _reader = new Thread(Reader);
                _reader.Start(setup);
            }
            catch
            {

            }
        }

        public void CancelRead()
        {
            try
            {
                // The Reader loop checks this flag after each frame, and Join waits at most 3 s
                // for the thread to finish. Errors are swallowed, such as the one from a null
                // _reader when no read was ever started.
                _cancelRead = true;

                _reader.Join(3000);
            }
            catch
            {

            }
        }

        private void WriteSingleFrame(byte[] data)
        {
            lock (_prot.SyncTxLock)
            {
                CommandFrame cmdFrame = new CommandFrame();
                // A frame carries at most cmdFrame.data.Length bytes, and longer input is cut to
                // that length. Writer already splits data into chunks of
                // CommandFrame.maxDataLength.
                byte dataLength = (byte)Math.Min(cmdFrame.data.Length, data.Length);

                cmdFrame.socket = (byte)Id;
                cmdFrame.property = (byte)(0x80 | (byte)Properties.write);
                cmdFrame.dataLength = dataLength;

                Array.Copy(data, cmdFrame.data, dataLength);

                _lastOperation = LastOperation.pending;
                _prot.SendFrame(cmdFrame);

                AwaitAnswer(2000);
            }
        }

        private class WriterSetup
        {
            public string filename;
            public byte[] data;
            public Progress OnProgress;
            public Complete OnComplete;
        }

        private void Writer(object args)
        {
            lock (_fileLock)
            {
                int retryCnt = 0;
                WriterSetup setup = (WriterSetup)args;

                // There are up to three attempts. Each one restarts from the first byte and opens
                // the file in CreateAlways mode.
                for (retryCnt = 0; retryCnt < 3; retryCnt++)
                {
                    try
                    {
                        _waitAck.Reset();
                        DateTime start = DateTime.Now;
                        int numBytes = setup.data.Length;
                        int pDataCnt = 0;

                        DebugTools.DebugLog.Log("Writing " + setup.data.Length.ToString() + " bytes to " + setup.filename);

                        Open(setup.filename, OpenMode.CreateAlways);

                        // Data is sent in chunks of at most CommandFrame.maxDataLength, and
                        // progress is a whole-number percentage. If the limit were 60, 150 bytes
                        // would go out as 60, 60 and 30, with progress 40, 80 and 100. Empty data
                        // skips the loop, so the file is opened and closed and progress is never
                        // reported.
                        while (numBytes > 0)
                        {
                            //Write single frame
                            int numWriteBytes = Math.Min(CommandFrame.maxDataLength, setup.data.Length - pDataCnt);
                            byte[] writeData = new byte[numWriteBytes];
                            Array.Copy(setup.data, pDataCnt, writeData, 0, numWriteBytes);

                            WriteSingleFrame(writeData);

                            //Decrease size, increment pointer
                            numBytes -= numWriteBytes;
                            pDataCnt += numWriteBytes;

                            //Progress
                            setup.OnProgress?.Invoke((pDataCnt * 100) / setup.data.Length);
                        }

                        // Close waits for the answer, so a refused or missing close also fails the
                        // attempt and leads to a retry.
                        Close();

                        DebugTools.DebugLog.Log("Wrote " + setup.data.Length.ToString() + " bytes in " + (DateTime.Now - start).TotalMilliseconds.ToString() + "ms");
                        setup.OnComplete?.Invoke(true);
                        break;
                    }
                    catch (Exception e)
                    {
                        // After a failure the code logs, pauses, sends a close without waiting,
                        // pauses again, and then retries from the start.
                        DebugTools.DebugLog.Log(e.Message);
                        Thread.Sleep(1000);
                        QuickClose();//Close
                        Thread.Sleep(1000);
                    }
                }

                // retryCnt reaches 3 only if no attempt hit the break, so the failure callback
                // runs once, after the last attempt.
                if ((retryCnt >= 3) && (setup.OnComplete != null))
                {
                    setup.OnComplete(false);
                }
            }
        }

        /// <summary>
        /// Each call starts its own thread, and these threads take _fileLock one at a time. The
        /// thread is not stored and Writer never checks _cancelRead, so CancelRead has no effect on
        /// writes.
        /// </summary>
        public void WriteAsync(string path, byte[] data, Progress progressCallback, Complete completeCallback)
        {
            try
            {
                WriterSetup setup = new WriterSetup()
                {
                    filename = path,
                    data = data,
                    OnComplete = completeCallback,
                    OnProgress = progressCallback
                };

                Thread writer = new Thread(Writer);
                writer.Start(setup);
            }
            catch
            {

            }
        }

        public void ParseMessage(CommandFrame cmdFrame)
        {
            try
            {
                // This uses the same split as outgoing frames: bit 7 for the command kind and bits
                // 0–6 for the property.
                Commands cmd = (Commands)((cmdFrame.property & 0x80) >> 7);
                Properties property = (Properties)(cmdFrame.property & 0x7F);

                if (cmd == Commands.set)
                {
                    switch (property)
                    {
                        case Properties.ok:
                            Console.Write(".");
                            _lastOperation = LastOperation.success;
                            _waitAck.Set();
                            break;

                        case Properties.error:
                            _lastOperation = LastOperation.fail;
                            _waitAck.Set();
                            // data[0] is logged as an FResult name; for example, 4 becomes
                            // FR_NO_FILE.
                            DebugTools.DebugLog.Log("FRES: " + ((FResult)(cmdFrame.data[0])).ToString());
                            break;

                        case Properties.read:
                            // The first read frame sizes the buffer exactly, and later frames
                            // enlarge it only by their own length. For example, a 64-byte buffer
                            // filled to 64 grows to 104 for a 40-byte frame, which is copied in at
                            // offset 64.
                            if (readBytes == null)
                            {
                                readBytes = new byte[cmdFrame.dataLength];
                                readBytesIndex = 0;
                            }
                            else if (readBytes.Length < (readBytesIndex + cmdFrame.dataLength))
                            {
                                Array.Resize(ref readBytes, readBytes.Length + cmdFrame.dataLength);
                            }

                            Array.Copy(cmdFrame.data, 0, readBytes, readBytesIndex, cmdFrame.dataLength);
                            readBytesIndex += cmdFrame.dataLength;
                            _lastOperation = LastOperation.success;
                            // A full-size frame means more data may follow; anything shorter,
                            // including zero bytes, marks the end of the file.
                            isReadComplete = !(cmdFrame.dataLength == CommandFrame.maxDataLength);

                            _waitAck.Set();
                            break;

                        case Properties.size:
                            // Size answers are passed on only when Size has stored a callback, and
                            // they touch neither _waitAck nor _lastOperation.
                            if (_responseSize != null)
                            {
                                int filesize = BitConverter.ToInt32(cmdFrame.data, 0);
                                _responseSize(filesize);
                            }
                            break;
                    }
                }

            }
            catch (Exception e)
            {
                DebugTools.DebugLog.Log("Exception fw socket: parsing msg - " + e.Message);
            }
        }

        private void AwaitAnswer(int timeoutMs)
        {
            // A timeout resets the protocol and throws, as does a refusal.
            if (!_waitAck.WaitOne(timeoutMs))
            {
                _prot.Reset();
                throw new ProtExceptions("No answer from device");
            }

            // Error frames signal the same event as ok and read frames, so _lastOperation is what
            // tells a refusal apart.
            if (_lastOperation == LastOperation.fail)
            {
                throw new ProtExceptions("Operation refused by device");
            }
        }


    }
}

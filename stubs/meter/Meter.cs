// Stand-in meter: the device side of the program's USB protocol. Reports are 64 bytes: a report
// byte, then socket, property (bit 7 set = write, or the meter's answer), data length and 60 data
// bytes. It answers sockets 10 (production test), 11 (USB MCU), 12 (meter, with the firmware update
// over the air from 1:/firmware.bin), 14 (analog output) and 15 (files on drive 1:/), keeps what is
// written, and streams measurement and leq frames.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace StandInMeter
{
    internal class Meter
    {
        private const int Vid = 0x0C17, Pid = 0x0901;
        private const byte Ok = 0xFF, Error = 0xFE;
        private const int OtaMs = 3000;
        private const byte FR_NO_FILE = 4, FR_DENIED = 7, FR_EXIST = 8, FR_INVALID_OBJECT = 9, FR_INVALID_DRIVE = 11;
        private static readonly Encoding Ansi = Encoding.GetEncoding(28591);

        private readonly MeterState _factory;
        private readonly MeterState _state;
        private readonly string _savePath;
        private readonly string _announcePath;
        private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);
        private readonly List<Link> _links = new List<Link>();
        private readonly Levels _levels;
        private readonly float[] _testSamples = new float[960];
        private int _testSampleCount;
        private TimeSpan _clockOffset = TimeSpan.Zero;
        private DateTime? _otaStart;
        private volatile bool _plugged;
        private volatile bool _streaming;

        private class Link
        {
            public TcpClient Client;
            public NetworkStream Stream;
            public readonly object WriteLock = new object();
            public string FilePath;
            public byte FileMode;
            public int FilePosition;
        }

        public Meter(MeterState state, string savePath, Levels levels, string busDir, string name)
        {
            _factory = state.Clone();
            _state = state;
            _savePath = savePath;
            _levels = levels;
            Directory.CreateDirectory(busDir);
            _announcePath = Path.Combine(busDir, name + ".dev");
            _listener.Start();
            new Thread(Accept) { IsBackground = true }.Start();
            new Thread(Stream) { IsBackground = true }.Start();
        }

        private DateTime Now => DateTime.Now + _clockOffset;

        /// <summary>
        /// Announces the meter on the bus: the host sees it arrive.
        /// </summary>
        public void Plug()
        {
            if (_plugged)
            {
                return;
            }
            string tmp = _announcePath + ".tmp";
            File.WriteAllText(tmp, string.Format("{0:X4} {1:X4} {2}\n", Vid, Pid, ((IPEndPoint)_listener.LocalEndpoint).Port));
            // Taken before the host can see the file, which it may connect to at once.
            _plugged = true;
            File.Delete(_announcePath);
            File.Move(tmp, _announcePath);
            Console.WriteLine("meter: plugged in as " + _announcePath);
        }

        /// <summary>
        /// Leaves the bus and drops the host's connection: the host sees it removed.
        /// </summary>
        public void Unplug()
        {
            _plugged = false;
            File.Delete(_announcePath);
            lock (_links)
            {
                _links.ForEach(l => l.Client.Close());
                _links.Clear();
            }
            Console.WriteLine("meter: unplugged");
        }

        public void Reboot()
        {
            new Thread(() =>
            {
                Thread.Sleep(200);
                Unplug();
                Thread.Sleep(2000);
                Plug();
            }) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Plays the meter's own copy to or from a USB stick: the usbActive frames of one copy.
        /// </summary>
        public void UsbCopy(bool fail)
        {
            new Thread(() =>
            {
                SendUsbState(1, 0);
                Thread.Sleep(300);
                if (fail)
                {
                    SendUsbState(0, 0);
                    return;
                }
                SendUsbState(5, 0);
                for (int percent = 10; percent <= 100; percent += 10)
                {
                    Thread.Sleep(300);
                    SendUsbState(6, percent);
                }
                SendUsbState(7, 100);
            }) { IsBackground = true }.Start();
        }

        private void SendUsbState(byte state, int percent)
        {
            Console.WriteLine("meter: usb stick state " + state + " " + percent + "%");
            Broadcast(12, 0x8D, new byte[] { state, (byte)percent });
        }

        private void Accept()
        {
            while (true)
            {
                TcpClient client = _listener.AcceptTcpClient();
                if (!_plugged)
                {
                    client.Close();
                    continue;
                }
                client.NoDelay = true;
                Link link = new Link { Client = client, Stream = client.GetStream() };
                lock (_links)
                {
                    _links.Add(link);
                }
                _streaming = true;
                new Thread(() => Serve(link)) { IsBackground = true }.Start();
            }
        }

        private void Serve(Link link)
        {
            try
            {
                byte[] report = new byte[64];
                while (true)
                {
                    for (int got = 0; got < report.Length;)
                    {
                        int n = link.Stream.Read(report, got, report.Length - got);
                        if (n == 0)
                        {
                            throw new IOException("host closed");
                        }
                        got += n;
                    }
                    lock (_state)
                    {
                        Handle(link, report[1], report[2], report[3], report.Skip(4).Take(60).ToArray());
                    }
                }
            }
            catch (Exception)
            {
                lock (_links)
                {
                    _links.Remove(link);
                }
                link.Client.Close();
            }
        }

        private void Send(Link link, int socket, int property, byte[] payload)
        {
            byte[] report = new byte[64];
            report[1] = (byte)socket;
            report[2] = (byte)property;
            report[3] = (byte)Math.Min(payload.Length, 60);
            Array.Copy(payload, 0, report, 4, report[3]);
            try
            {
                lock (link.WriteLock)
                {
                    link.Stream.Write(report, 0, report.Length);
                }
            }
            catch (Exception)
            {
                link.Client.Close();
            }
        }

        private void Broadcast(int socket, int property, byte[] payload)
        {
            Link[] links;
            lock (_links)
            {
                links = _links.ToArray();
            }
            foreach (Link link in links)
            {
                Send(link, socket, property, payload);
            }
        }

        private void Handle(Link link, int socket, int property, int length, byte[] data)
        {
            bool write = (property & 0x80) != 0;
            int code = property & 0x7F;
            if (!(socket == 12 && code == 32))
            {
                Console.WriteLine("meter: socket {0} {1} {2} ({3} bytes)", socket, write ? "write" : "read", code, length);
            }
            bool done;
            switch (socket)
            {
                case 10: done = TestSocket(link, write, code); break;
                case 11: done = UsbSocket(link, write, code); break;
                case 12: done = MeterSocket(link, write, code, length, data); break;
                case 14: done = AnalogSocket(link, write, code, length, data); break;
                case 15: done = FileSocket(link, write, code, length, data); break;
                default: return;
            }
            if (!done)
            {
                Console.WriteLine("meter: refused");
                Send(link, socket, Error, new byte[1]);
            }
        }

        private void Save()
        {
            if (_savePath != null)
            {
                _state.Save(_savePath);
            }
        }

        private bool MeterSocket(Link link, bool write, int code, int length, byte[] data)
        {
            switch (write ? code | 0x80 : code)
            {
                case 0x01:
                    Send(link, 12, 0x81, MeterState.VersionRecord(_state.Firmware, _state.Product, _state.Id));
                    return true;
                case 0x09:
                    Send(link, 12, 0x89, BitConverter.GetBytes(_state.Variant));
                    return true;
                case 0x0A:
                case 0x0B:
                    Send(link, 12, 0x80 | code, NameLine(code == 0x0A ? 0 : 1));
                    return true;
                case 0x02:
                    byte[] block = ConfigBlock(data[0]);
                    if (block == null)
                    {
                        return false;
                    }
                    Send(link, 12, 0x82, MeterState.Concat(new[] { data[0] }, block));
                    return true;
                case 0x82:
                    block = ConfigBlock(data[0]);
                    if (block == null || length - 1 != block.Length)
                    {
                        return false;
                    }
                    Array.Copy(data, 1, block, 0, block.Length);
                    Save();
                    break;
                case 0x84:
                    _clockOffset = new DateTime(2000 + data[0], data[1], data[2], data[3], data[4], data[5]) - DateTime.Now;
                    Console.WriteLine("meter: clock set to " + Now);
                    break;
                case 0x8C:
                    break;
                case 0x06:
                    Send(link, 12, 0x86, _state.CalibrationRecord());
                    return true;
                case 0x86:
                    _state.Calibration = BitConverter.ToSingle(data, 0);
                    _state.CalibrationTime = Now;
                    Save();
                    Send(link, 12, 0x86, _state.CalibrationRecord());
                    return true;
                case 0x05:
                    Send(link, 12, 0x85, BitConverter.GetBytes(TestSignalRms()));
                    return true;
                case 0xA0:
                    for (int i = 0; i + 4 <= length; i += 4)
                    {
                        // 24-bit samples in the upper three bytes, 2.1 V full scale.
                        _testSamples[_testSampleCount++ % _testSamples.Length] = BitConverter.ToInt32(data, i) / 256f * 2.1f / 16777216f;
                    }
                    break;
                case 0x83:
                    _streaming = false;
                    return true;
                case 0x92:
                    // The update starts from the firmware file on the drive; there must be one.
                    if (!_state.Files.ContainsKey("1:/firmware.bin"))
                        return false;
                    _otaStart = Now;
                    Send(link, 12, 0x92, new byte[0]);
                    return true;
                case 0x13:
                    Send(link, 12, 0x93, BitConverter.GetBytes(OtaProgress()));
                    return true;
                case 0x94:
                    _otaStart = null;
                    Console.WriteLine("meter: firmware update cancelled");
                    break;
                default:
                    return false;
            }
            Send(link, 12, Ok, new byte[0]);
            return true;
        }

        /// <summary>
        /// Percent of the running update (0 when none runs). At 100 the meter takes the file's
        /// version (the three bytes before its product id "SE ..."), drops the file and reboots.
        /// </summary>
        private float OtaProgress()
        {
            if (_otaStart == null)
                return 0;
            float percent = (float)Math.Min(100, (Now - _otaStart.Value).TotalMilliseconds * 100 / OtaMs);
            if (percent == 100)
            {
                byte[] file = _state.Files["1:/firmware.bin"];
                int at = Ansi.GetString(file).IndexOf("SE ", 3, StringComparison.Ordinal);
                if (at > 0)
                    _state.Firmware = file.Skip(at - 3).Take(3).ToArray();
                _state.Files.Remove("1:/firmware.bin");
                _otaStart = null;
                Console.WriteLine("meter: firmware updated to " + string.Join(".", _state.Firmware));
                Save();
                Reboot();
            }
            return percent;
        }

        /// <summary>
        /// Config blocks by selector: 0-2 LED day, 3 log, 4 display, 5-7 LED night, 8 night window.
        /// </summary>
        private byte[] ConfigBlock(byte selector)
        {
            if (selector <= 2)
            {
                return _state.Leds[selector];
            }
            if (selector >= 5 && selector <= 7)
            {
                return _state.Leds[selector - 2];
            }
            switch (selector)
            {
                case 3: return _state.Log;
                case 4: return _state.Display;
                case 8: return _state.Night;
                default: return null;
            }
        }

        /// <summary>
        /// Line 0 (name) or 1 (location) of 1:/name.txt.
        /// </summary>
        private byte[] NameLine(int line)
        {
            byte[] text;
            if (!_state.Files.TryGetValue("1:/name.txt", out text))
            {
                return new byte[0];
            }
            string[] lines = Ansi.GetString(text).Replace("\r\n", "\n").Split('\n', '\r');
            return line < lines.Length ? Ansi.GetBytes(lines[line]) : new byte[0];
        }

        private float TestSignalRms()
        {
            int n = Math.Min(_testSampleCount, _testSamples.Length);
            return n == 0 ? 0f : (float)Math.Sqrt(_testSamples.Take(n).Sum(v => (double)v * v) / n);
        }

        private bool UsbSocket(Link link, bool write, int code)
        {
            if (write || code != 1)
            {
                return false;
            }
            Send(link, 11, 0x81, MeterState.VersionRecord(_state.UsbFirmware, _state.Product, _state.UsbId));
            return true;
        }

        private bool AnalogSocket(Link link, bool write, int code, int length, byte[] data)
        {
            switch (write ? code | 0x80 : code)
            {
                case 0x02:
                    Send(link, 14, 0x82, _state.Analog);
                    return true;
                case 0x82:
                    if (length != _state.Analog.Length)
                    {
                        return false;
                    }
                    Array.Copy(data, _state.Analog, length);
                    Save();
                    break;
                case 0x83:
                    Console.WriteLine("meter: sensor bridge " + (data[0] != 0 ? "on" : "off"));
                    break;
                case 0x84:
                    Console.WriteLine("meter: analog output " + data[4] + " set to " + BitConverter.ToSingle(data, 0));
                    break;
                case 0x85:
                    Console.WriteLine("meter: analog channel " + data[16] + " calibrated a=" + BitConverter.ToDouble(data, 0) + " b=" + BitConverter.ToDouble(data, 8));
                    break;
                default:
                    return false;
            }
            Send(link, 14, Ok, new byte[0]);
            return true;
        }

        private bool FileSocket(Link link, bool write, int code, int length, byte[] data)
        {
            byte result = 0;
            switch (write ? code | 0x80 : code)
            {
                case 0x8F:
                case 0xA1:
                    // Format: the drive is erased and the settings go back to their first state; then
                    // the meter reboots. No answer.
                    _state.Files.Clear();
                    _state.Leds = _factory.Clone().Leds;
                    _state.Log = (byte[])_factory.Log.Clone();
                    _state.Display = (byte[])_factory.Display.Clone();
                    _state.Night = (byte[])_factory.Night.Clone();
                    _state.Analog = (byte[])_factory.Analog.Clone();
                    Save();
                    Reboot();
                    return true;
                case 0xA0:
                    Reboot();
                    return true;
                case 0x90:
                    string path = CString(data, length, out int end).ToLowerInvariant();
                    byte mode = data[end + 1];
                    bool exists = _state.Files.ContainsKey(path);
                    if (!path.StartsWith("1:/"))
                        result = FR_INVALID_DRIVE;
                    else if (exists && (mode & 0x04) != 0)
                        result = FR_EXIST;
                    else if (!exists && (mode & 0x1C) == 0)
                        result = FR_NO_FILE;
                    else
                    {
                        if (!exists || (mode & 0x08) != 0)
                        {
                            _state.Files[path] = new byte[0];
                        }
                        link.FilePath = path;
                        link.FileMode = mode;
                        link.FilePosition = 0;
                    }
                    break;
                case 0x91:
                    if (link.FilePath == null)
                        result = FR_INVALID_OBJECT;
                    link.FilePath = null;
                    Save();
                    break;
                case 0x92:
                    if (link.FilePath == null)
                        result = FR_INVALID_OBJECT;
                    else if ((link.FileMode & 0x02) == 0)
                        result = FR_DENIED;
                    else
                    {
                        byte[] file = _state.Files[link.FilePath];
                        byte[] grown = new byte[Math.Max(file.Length, link.FilePosition + length)];
                        file.CopyTo(grown, 0);
                        Array.Copy(data, 0, grown, link.FilePosition, length);
                        link.FilePosition += length;
                        _state.Files[link.FilePath] = grown;
                    }
                    break;
                case 0x93:
                    if (link.FilePath == null)
                        result = FR_INVALID_OBJECT;
                    else if ((link.FileMode & 0x01) == 0)
                        result = FR_DENIED;
                    else
                    {
                        byte[] chunk = _state.Files[link.FilePath].Skip(link.FilePosition).Take(60).ToArray();
                        link.FilePosition += chunk.Length;
                        Send(link, 15, 0x93, chunk);
                        return true;
                    }
                    break;
                case 0x14:
                    byte[] content;
                    int size = _state.Files.TryGetValue(CString(data, length, out end).ToLowerInvariant(), out content) ? content.Length : -1;
                    Send(link, 15, 0x94, BitConverter.GetBytes(size));
                    return true;
                default:
                    return false;
            }
            if (result != 0)
            {
                Console.WriteLine("meter: file error " + result);
            }
            Send(link, 15, result == 0 ? Ok : Error, new[] { result });
            return true;
        }

        private static string CString(byte[] data, int length, out int end)
        {
            end = Array.IndexOf(data, (byte)0, 0, Math.Min(length, data.Length));
            if (end < 0)
            {
                end = Math.Min(length, data.Length);
            }
            return Ansi.GetString(data, 0, end);
        }

        private bool TestSocket(Link link, bool write, int code)
        {
            uint deviceId = _state.Id[0] ^ _state.Id[1] ^ _state.Id[2];
            switch (write ? code | 0x80 : code)
            {
                case 0x81:
                    Send(link, 10, Ok, new byte[0]);
                    Status(link, "Production test started");
                    Status(link, "Microphone: " + _levels.Current[1].ToString("0.0") + " dB(A)");
                    Status(link, "Check the LEDs: green, yellow, red");
                    return true;
                case 0x82:
                    Send(link, 10, Ok, new byte[0]);
                    string result = "Device " + deviceId + "\r\nTested " + Now.ToString("yyyy-MM-dd HH:mm:ss")
                        + "\r\nMicrophone: OK\r\nLEDs: OK\r\nResult: PASSED\r\n";
                    _state.Files["1:/result.txt"] = Ansi.GetBytes(result);
                    Save();
                    Status(link, "LEDs confirmed");
                    Status(link, "Test passed");
                    return true;
                case 0x04:
                    Send(link, 10, 0x04, BitConverter.GetBytes(deviceId));
                    return true;
                case 0x85:
                    Send(link, 10, Ok, new byte[0]);
                    Reboot();
                    return true;
                default:
                    return false;
            }
        }

        private void Status(Link link, string text)
        {
            Send(link, 10, 0x03, Encoding.UTF8.GetBytes(text));
        }

        /// <summary>
        /// One row of levels a tick: a measurement frame each row, a leq frame each 60 rows.
        /// </summary>
        private void Stream()
        {
            while (true)
            {
                Thread.Sleep(_levels.IntervalMs);
                float[] m = _levels.Next();
                if (_streaming)
                {
                    Broadcast(12, 0x83, Floats(m[0], m[1], m[2], m[3], 0, 0, m[4], m[5], m[6]));
                }
                if (_levels.Count % 60 == 0 && _streaming)
                {
                    byte[] leq = Floats(_levels.LeqA(60), _levels.LeqA(900), _levels.LeqA(3600), 0,
                        _levels.LeqA(600), _levels.LeqC(60), _levels.LeqC(600), _levels.LeqC(900), _levels.LeqC(3600));
                    _levels.PeakCounts(60).CopyTo(leq, 12);
                    Broadcast(12, 0x87, leq);
                }
            }
        }

        private static byte[] Floats(params float[] values)
        {
            return values.SelectMany(BitConverter.GetBytes).ToArray();
        }
    }
}

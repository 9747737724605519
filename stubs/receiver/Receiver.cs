// Stand-in for the 868 MHz receiver (a radio module behind an FTDI USB serial port) and for the
// wireless meters it hears. It serves a pseudo-terminal (socat) that the program opens with
// SerialPort at 115200 8N1, lists itself for the FTD2XX_NET replacement (stubs/FTD2XX_NET) while
// it runs, answers the module's frames and, for the meters of a JSON input file, the program's
// radio requests (Controller/WirelessProtocol). Meters keep in memory what is set.
// Commands on standard input, one a line (METER is a meter's unique id or name):
//   advertise METER   the meter moves to the enrolment net and advertises itself every 2 s
//   silent METER      the meter answers nothing until "wake METER"
//   unplug            the receiver is removed: its port and its listing go, and the program ends
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Newtonsoft.Json;

namespace ReceiverStandIn
{
    /// <summary>
    /// The input file: the receiver and its meters.
    /// </summary>
    public class Input
    {
        public ReceiverInfo Receiver { get; set; }
        public List<Meter> Meters { get; set; } = new List<Meter>();
    }

    public class ReceiverInfo
    {
        /// <summary>
        /// The FTDI serial number, under which the program registers the receiver.
        /// </summary>
        public string FtdiSerial { get; set; }
        public string Description { get; set; } = "AMB8465";
        /// <summary>
        /// The radio module's own serial number; the program takes zero for no answer.
        /// </summary>
        public uint SerialNumber { get; set; }
        /// <summary>
        /// The pseudo-terminal's path: the COM port that the program opens.
        /// </summary>
        public string Port { get; set; } = "/tmp/ttyAMB0";
    }

    /// <summary>
    /// One wireless meter: who it is, where it listens, its settings as the bytes the program
    /// writes (hex), and the levels it sends, one entry a poll, in turn.
    /// </summary>
    public class Meter
    {
        public string UniqueId { get; set; }
        public string Name { get; set; } = "";
        public string Location { get; set; } = "";
        public byte Variant { get; set; }
        public string Firmware { get; set; } = "1.0.0";
        public string ProductId { get; set; } = "SE 3";
        public string RadioFirmware { get; set; } = "1.0.0";
        public byte Channel { get; set; }
        public byte Net { get; set; }
        public byte Address { get; set; }
        public int Rssi { get; set; } = -60;
        public string[] LedDay { get; set; } = { "", "", "" };
        public string[] LedNight { get; set; } = { "", "", "" };
        public string Night { get; set; } = "";
        public byte Display { get; set; }
        public string Analog { get; set; } = "";
        public float AlarmThreshold { get; set; }
        public int AlarmDelayMs { get; set; }
        public int AlarmMeasurement { get; set; }
        public List<Dictionary<string, float>> Levels { get; set; } = new List<Dictionary<string, float>>();

        [JsonIgnore] public bool Silent;
        [JsonIgnore] public bool Advertising;
        private int _next;
        private byte[] _last;
        private byte _lastTxId;
        private byte _ownTxId;
        private MemoryStream _file;
        private string _filePath;

        private static readonly string[] Levels16 = { "LAFmax", "LAeq1sMax", "LASmax", "LCpeak", "LAeq1min", "LAeq15min", "LAeq60min" };
        private static readonly string[] Counters = { "LCpeakAbove105", "LCpeakAbove110", "LCpeakAbove115", "LCpeakAbove120", "EmailAlarmCounter" };

        /// <summary>
        /// Serves one request: property, its data without the transaction id, and that id.
        /// Requests with bit 7 set write; the others read.
        /// </summary>
        public void Serve(byte property, byte[] body, byte txId)
        {
            switch (property)
            {
                case 0x02:
                    _last = Measurement(body);
                    _lastTxId = txId;
                    Reply(0x82, _last, txId);
                    break;
                case 0x89:
                    // The last measurement goes again as it was, transaction id and all.
                    if (_last != null)
                        Reply(0x82, _last, _lastTxId);
                    break;
                case 0x03:
                    Reply(0x83, Encoding.ASCII.GetBytes(Name), txId);
                    break;
                case 0x04:
                    Reply(0x84, Encoding.ASCII.GetBytes(Location), txId);
                    break;
                case 0x05:
                    Reply(0x85, new[] { body[12] }.Concat(Program.FromHex(LedDay[body[12]])).ToArray(), txId);
                    break;
                case 0x0D:
                    Reply(0x8D, new[] { body[12] }.Concat(Program.FromHex(LedNight[body[12]])).ToArray(), txId);
                    break;
                case 0x06:
                    Reply(0x86, Version(Firmware).Concat(Encoding.ASCII.GetBytes(ProductId.PadRight(20, '\0'))).Concat(Id())
                        .Concat(Version(RadioFirmware)).Concat(Id()).ToArray(), txId);
                    break;
                case 0x0A:
                    Reply(0x8A, Program.FromHex(Night), txId);
                    break;
                case 0x0B:
                    Reply(0x8B, new[] { Display }, txId);
                    break;
                case 0x0C:
                    Reply(0x8C, Program.FromHex(Analog), txId);
                    break;
                case 0x83:
                    Name = Encoding.ASCII.GetString(body);
                    Ack(txId, "name " + Name);
                    break;
                case 0x84:
                    Location = Encoding.ASCII.GetString(body);
                    Ack(txId, "location " + Location);
                    break;
                case 0x85:
                    LedDay[body[0]] = Program.ToHex(body.Skip(1));
                    Ack(txId, $"day LED {body[0]} {LedDay[body[0]]}");
                    break;
                case 0x8D:
                    LedNight[body[0]] = Program.ToHex(body.Skip(1));
                    Ack(txId, $"night LED {body[0]} {LedNight[body[0]]}");
                    break;
                case 0x8A:
                    Night = Program.ToHex(body);
                    Ack(txId, "night window " + Night);
                    break;
                case 0x8B:
                    Display = body[0];
                    Ack(txId, "display " + Display);
                    break;
                case 0x8C:
                    Analog = Program.ToHex(body);
                    Ack(txId, "analog " + Analog);
                    break;
                case 0x8E:
                    AlarmThreshold = BitConverter.ToSingle(body, 0);
                    AlarmDelayMs = BitConverter.ToInt32(body, 4);
                    AlarmMeasurement = BitConverter.ToInt32(body, 8);
                    Ack(txId, $"e-mail alarm {AlarmThreshold} dB, {AlarmDelayMs} ms, measurement {AlarmMeasurement}");
                    break;
                case 0xE5:
                    // Unique id, channel, net, address, destination, report interval: the answer
                    // still goes out on the old net.
                    Ack(txId, $"net: channel {body[12]} net {body[13]} address {body[14]}");
                    Channel = body[12];
                    Net = body[13];
                    Address = body[14];
                    Advertising = false;
                    break;
                case 0x88:
                    Program.Log(this, "identify: the display blinks");
                    break;
                case 0x87:
                    Program.Log(this, "reboot");
                    break;
                case 0x8F:
                    int end = Array.IndexOf(body, (byte)0, 12);
                    _filePath = Encoding.ASCII.GetString(body, 12, end - 12);
                    _file = new MemoryStream();
                    Ack(txId, $"file {_filePath} opened, mode 0x{body[end + 1]:X2}");
                    break;
                case 0x92:
                    if (_file != null)
                        _file.Write(body, 0, body.Length);
                    Ack(txId, null);
                    break;
                case 0x90:
                    string closed = null;
                    if (_file != null)
                    {
                        byte[] content = _file.ToArray();
                        closed = $"file {_filePath} written, {content.Length} bytes, sha1 {Program.ToHex(SHA1.Create().ComputeHash(content))}";
                        _file = null;
                    }
                    Ack(txId, closed);
                    break;
                default:
                    Program.Log(this, $"property 0x{property:X2} not served");
                    break;
            }
        }

        /// <summary>
        /// The advertisement: radio firmware and unique id, variant, name.
        /// </summary>
        public void Advertise()
        {
            Reply(0xE4, Version(RadioFirmware).Concat(Id()).Concat(new[] { Variant }).Concat(Encoding.ASCII.GetBytes(Name)).ToArray(), ++_ownTxId);
        }

        private void Ack(byte txId, string what)
        {
            if (what != null)
                Program.Log(this, what);
            Reply(0x81, new byte[0], txId);
        }

        private void Reply(byte property, byte[] data, byte txId)
        {
            Program.Answer(this, property, data, txId);
        }

        /// <summary>
        /// Time of the request, seven levels in tenths of a dB, the peak counters and the e-mail
        /// alarm counter: 25 bytes.
        /// </summary>
        private byte[] Measurement(byte[] time)
        {
            Dictionary<string, float> levels = Levels.Count > 0 ? Levels[_next++ % Levels.Count] : new Dictionary<string, float>();
            List<byte> raw = new List<byte>(time.Take(6));
            foreach (string name in Levels16)
                raw.AddRange(BitConverter.GetBytes((ushort)Math.Round(Level(levels, name) * 10)));
            foreach (string name in Counters)
                raw.Add((byte)Level(levels, name));
            return raw.ToArray();
        }

        private static float Level(Dictionary<string, float> levels, string name)
        {
            float value;
            return levels.TryGetValue(name, out value) ? value : 0;
        }

        private static byte[] Version(string version)
        {
            return version.Split('.').Select(byte.Parse).ToArray();
        }

        private byte[] Id()
        {
            return UniqueId.Split('-').SelectMany(x => BitConverter.GetBytes(uint.Parse(x, System.Globalization.NumberStyles.HexNumber))).ToArray();
        }
    }

    public static class Program
    {
        private const byte EnrolChannel = 112;
        private const byte EnrolNet = 17;
        private const byte EnrolAddress = 1;

        private static Input _input;
        private static Process _socat;
        private static Stream _port;
        private static readonly object _portLock = new object();
        private static string _listing;
        /// <summary>
        /// The module's registers as set; channel and own net come into force at a reset.
        /// </summary>
        private static readonly byte[] _registers = new byte[256];
        private static byte _channel;
        private static byte _net;

        public static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: mono Receiver.exe INPUT.json");
                return 2;
            }
            _input = JsonConvert.DeserializeObject<Input>(File.ReadAllText(args[0]));
            ReceiverInfo receiver = _input.Receiver;

            File.Delete(receiver.Port);
            _socat = Process.Start(new ProcessStartInfo("socat", $"pty,raw,echo=0,link={receiver.Port} STDIO")
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true
            });
            for (int i = 0; i < 50 && !File.Exists(receiver.Port); i++)
                Thread.Sleep(100);
            _port = _socat.StandardInput.BaseStream;

            string folder = Environment.GetEnvironmentVariable("FTD2XX_DEVICES") ?? Path.Combine(Path.GetTempPath(), "ftd2xx-devices");
            Directory.CreateDirectory(folder);
            _listing = Path.Combine(folder, receiver.FtdiSerial);
            File.WriteAllLines(_listing, new[] { receiver.Description, receiver.Port });

            Console.CancelKeyPress += (s, e) => Unplug();
            new Thread(() =>
            {
                ReadFrames(_socat.StandardOutput.BaseStream);
                Unplug();
            }) { IsBackground = true }.Start();
            new Thread(() =>
            {
                while (true)
                {
                    foreach (Meter m in _input.Meters.Where(x => x.Advertising && !x.Silent))
                        m.Advertise();
                    Thread.Sleep(2000);
                }
            }) { IsBackground = true }.Start();

            Console.WriteLine($"receiver: ready on {receiver.Port}, serial {receiver.FtdiSerial}");
            string line;
            while ((line = Console.ReadLine()) != null)
                Command(line.Trim());
            // Without standard input it serves until it is stopped.
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }

        private static void Command(string line)
        {
            string[] parts = line.Split(new[] { ' ' }, 2);
            if (parts[0] == "unplug")
                Unplug();
            Meter m = parts.Length > 1 ? _input.Meters.FirstOrDefault(x => x.UniqueId == parts[1] || x.Name == parts[1]) : null;
            if (m == null || (parts[0] != "advertise" && parts[0] != "silent" && parts[0] != "wake"))
            {
                Console.WriteLine("commands: advertise METER, silent METER, wake METER, unplug");
                return;
            }
            if (parts[0] == "advertise")
            {
                m.Channel = EnrolChannel;
                m.Net = EnrolNet;
                m.Address = EnrolAddress;
                m.Advertising = true;
            }
            m.Silent = parts[0] == "silent";
            Log(m, parts[0]);
        }

        private static void Unplug()
        {
            File.Delete(_listing);
            _port.Close();
            _socat.WaitForExit(2000);
            Console.WriteLine("receiver: unplugged");
            Environment.Exit(0);
        }

        /// <summary>
        /// Module frames: 0x02, command, payload length, payload, XOR of all bytes before.
        /// </summary>
        private static void ReadFrames(Stream from)
        {
            List<byte> buffer = new List<byte>();
            byte[] chunk = new byte[512];
            int n;
            while ((n = from.Read(chunk, 0, chunk.Length)) > 0)
            {
                buffer.AddRange(chunk.Take(n));
                while (true)
                {
                    int start = buffer.IndexOf(0x02);
                    buffer.RemoveRange(0, start < 0 ? buffer.Count : start);
                    if (buffer.Count < 4 || buffer.Count < buffer[2] + 4)
                        break;
                    byte[] frame = buffer.Take(buffer[2] + 4).ToArray();
                    buffer.RemoveRange(0, frame.Length);
                    if (frame.Take(frame.Length - 1).Aggregate((a, b) => (byte)(a ^ b)) == frame[frame.Length - 1])
                        Module(frame[1], frame.Skip(3).Take(frame[2]).ToArray());
                    else
                        Console.WriteLine("receiver: frame with a bad checksum dropped");
                }
            }
        }

        private static void Module(byte command, byte[] payload)
        {
            switch (command)
            {
                case 0x0B:
                    Send(0x4B, BitConverter.GetBytes(_input.Receiver.SerialNumber));
                    break;
                case 0x09:
                    // Register, length 1, value.
                    _registers[payload[0]] = payload[2];
                    Send(0x49, new byte[] { 0x00 });
                    break;
                case 0x05:
                    _channel = _registers[0x2A];
                    _net = _registers[0x1C];
                    Console.WriteLine($"receiver: reset, channel {_channel} net {_net} address {_registers[0x1D]}");
                    break;
                case 0x01:
                    // Channel, net, address (0xFF: all), then socket, property, length, data and
                    // the transaction id.
                    byte[] data = payload.Skip(3).ToArray();
                    foreach (Meter m in _input.Meters.Where(x => !x.Silent && x.Channel == payload[0] && x.Net == payload[1] && (payload[2] == 0xFF || payload[2] == x.Address)))
                        m.Serve(data[1], data.Skip(3).Take(data[2] - 1).ToArray(), data[2 + data[2]]);
                    break;
                default:
                    Console.WriteLine($"receiver: command 0x{command:X2} not served");
                    break;
            }
        }

        /// <summary>
        /// A meter's frame, heard when the receiver is on the meter's channel and net: channel,
        /// sender address, net, property, socket, data, transaction id, then the RSSI.
        /// </summary>
        public static void Answer(Meter m, byte property, byte[] data, byte txId)
        {
            if (m.Channel != _channel || m.Net != _net)
                return;
            byte[] head = { m.Channel, m.Address, m.Net, property, 0x10 };
            Send(0x81, head.Concat(data).Concat(new[] { txId, (byte)m.Rssi }).ToArray());
        }

        private static void Send(byte command, byte[] payload)
        {
            byte[] frame = new byte[] { 0x02, command, (byte)payload.Length }.Concat(payload).Concat(new byte[1]).ToArray();
            frame[frame.Length - 1] = frame.Take(frame.Length - 1).Aggregate((a, b) => (byte)(a ^ b));
            lock (_portLock)
            {
                try
                {
                    _port.Write(frame, 0, frame.Length);
                    _port.Flush();
                }
                catch (IOException)
                {
                    // The port is gone: the receiver is being removed.
                }
            }
        }

        public static void Log(Meter m, string text)
        {
            Console.WriteLine($"{m.UniqueId}: {text}");
        }

        public static byte[] FromHex(string hex)
        {
            return Enumerable.Range(0, hex.Length / 2).Select(i => Convert.ToByte(hex.Substring(2 * i, 2), 16)).ToArray();
        }

        public static string ToHex(IEnumerable<byte> bytes)
        {
            return string.Concat(bytes.Select(b => b.ToString("X2")));
        }
    }
}

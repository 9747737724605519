// Stand-in meter: what the meter holds (identity, settings, the files on its drive 1:/), read from and
// written to a plain "key = value" text file. '#' at the start of a line is a comment. In file contents
// \r \n \t \\ and \xHH stand for those characters.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace StandInMeter
{
    internal class MeterState
    {
        private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        private static readonly string[] LedNames = { "green", "yellow", "red" };

        public byte[] Firmware = { 1, 0, 0 };
        public string Product = "";
        public uint[] Id = new uint[3];
        public byte[] UsbFirmware = { 1, 0, 0 };
        public uint[] UsbId = new uint[3];
        public int Variant;
        public float Calibration;
        public DateTime CalibrationTime = DateTime.MinValue;
        public byte[] CalibrationLot = new byte[8];
        /// <summary>LedConfig blocks (24 bytes): 0-2 day green/yellow/red, 3-5 night (selectors 5-7).</summary>
        public byte[][] Leds = Enumerable.Range(0, 6).Select(i => new byte[24]).ToArray();
        public byte[] Log = new byte[1];
        public byte[] Display = new byte[1];
        /// <summary>Night window: start hour (bit 7 top, bit 6 bottom), minute, second, end hour, minute, second.</summary>
        public byte[] Night = new byte[6];
        /// <summary>Analog output config: Out1, Out2, output type (int32 each), minimum and maximum dB (float).</summary>
        public byte[] Analog = new byte[20];
        /// <summary>The drive 1:/, by lower-case path.</summary>
        public SortedDictionary<string, byte[]> Files = new SortedDictionary<string, byte[]>(StringComparer.Ordinal);

        public static MeterState Load(string path)
        {
            MeterState s = new MeterState();
            int lineNo = 0;
            foreach (string raw in File.ReadAllLines(path))
            {
                lineNo++;
                string line = raw.Trim();
                int eq = line.IndexOf('=');
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                if (eq < 0)
                {
                    throw new FormatException(path + ":" + lineNo + ": no '='");
                }
                string key = line.Substring(0, eq).Trim();
                string value = line.Substring(eq + 1).Trim();
                string[] v = value.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                try
                {
                    s.Set(key, value, v);
                }
                catch (Exception e) when (!(e is FormatException))
                {
                    throw new FormatException(path + ":" + lineNo + ": " + e.Message);
                }
            }
            return s;
        }

        private void Set(string key, string value, string[] v)
        {
            if (key.StartsWith("file "))
            {
                Files[key.Substring(5).Trim().ToLowerInvariant()] = Unescape(value);
                return;
            }
            if (key.StartsWith("led."))
            {
                string[] parts = key.Split('.');
                int led = Array.IndexOf(LedNames, parts[2]) + (parts[1] == "night" ? 3 : 0);
                Leds[led] = LedBytes(v);
                return;
            }
            switch (key)
            {
                case "firmware": Firmware = v[0].Split('.').Select(byte.Parse).ToArray(); break;
                case "product": Product = value; break;
                case "id": Id = v.Select(x => uint.Parse(x, NumberStyles.HexNumber)).ToArray(); break;
                case "usb.firmware": UsbFirmware = v[0].Split('.').Select(byte.Parse).ToArray(); break;
                case "usb.id": UsbId = v.Select(x => uint.Parse(x, NumberStyles.HexNumber)).ToArray(); break;
                case "variant": Variant = int.Parse(v[0], Inv); break;
                case "calibration": Calibration = float.Parse(v[0], Inv); break;
                case "calibration.time":
                    CalibrationTime = value == "none" ? DateTime.MinValue : DateTime.ParseExact(value, "yyyy-MM-dd HH:mm:ss", Inv);
                    break;
                case "calibration.lot": CalibrationLot = v.Select(x => byte.Parse(x, NumberStyles.HexNumber)).ToArray(); break;
                case "log": Log[0] = byte.Parse(v[0], Inv); break;
                case "display": Display[0] = byte.Parse(v[0], Inv); break;
                case "night":
                    TimeSpan start = TimeSpan.Parse(v[0], Inv), end = TimeSpan.Parse(v[1], Inv);
                    Night = new byte[] { (byte)start.Hours, (byte)start.Minutes, (byte)start.Seconds, (byte)end.Hours, (byte)end.Minutes, (byte)end.Seconds };
                    Night[0] |= (byte)((v.Contains("top") ? 0x80 : 0) | (v.Contains("bottom") ? 0x40 : 0));
                    break;
                case "analog":
                    Analog = Concat(Int(v[0]), Int(v[1]), Int(v[2]), Float(v[3]), Float(v[4]));
                    break;
                default: throw new FormatException("unknown key " + key);
            }
        }

        public void Save(string path)
        {
            StringBuilder b = new StringBuilder();
            b.AppendLine("# Stand-in meter state, written " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", Inv));
            b.AppendLine("firmware = " + string.Join(".", Firmware));
            b.AppendLine("product = " + Product);
            b.AppendLine("id = " + string.Join(" ", Id.Select(x => x.ToString("X"))));
            b.AppendLine("usb.firmware = " + string.Join(".", UsbFirmware));
            b.AppendLine("usb.id = " + string.Join(" ", UsbId.Select(x => x.ToString("X"))));
            b.AppendLine("variant = " + Variant);
            b.AppendLine("calibration = " + Calibration.ToString("R", Inv));
            b.AppendLine("calibration.time = " + (CalibrationTime == DateTime.MinValue ? "none" : CalibrationTime.ToString("yyyy-MM-dd HH:mm:ss", Inv)));
            b.AppendLine("calibration.lot = " + BitConverter.ToString(CalibrationLot).Replace("-", " "));
            for (int led = 0; led < 6; led++)
            {
                b.AppendLine("led." + (led < 3 ? "day." : "night.") + LedNames[led % 3] + " = " + LedText(Leds[led]));
            }
            b.AppendLine("log = " + Log[0]);
            b.AppendLine("display = " + Display[0]);
            b.AppendLine(string.Format(Inv, "night = {0:00}:{1:00}:{2:00} {3:00}:{4:00}:{5:00}{6}{7}", Night[0] & 0x3F, Night[1], Night[2],
                Night[3], Night[4], Night[5], (Night[0] & 0x80) != 0 ? " top" : "", (Night[0] & 0x40) != 0 ? " bottom" : ""));
            b.AppendLine(string.Format(Inv, "analog = {0} {1} {2} {3:R} {4:R}", BitConverter.ToInt32(Analog, 0), BitConverter.ToInt32(Analog, 4),
                BitConverter.ToInt32(Analog, 8), BitConverter.ToSingle(Analog, 12), BitConverter.ToSingle(Analog, 16)));
            foreach (var file in Files)
            {
                b.AppendLine("file " + file.Key + " = " + Escape(file.Value));
            }
            string tmp = path + ".tmp";
            File.WriteAllText(tmp, b.ToString());
            File.Copy(tmp, path, true);
            File.Delete(tmp);
        }

        public MeterState Clone()
        {
            MeterState c = (MeterState)MemberwiseClone();
            c.Leds = Leds.Select(l => (byte[])l.Clone()).ToArray();
            c.Log = (byte[])Log.Clone();
            c.Display = (byte[])Display.Clone();
            c.Night = (byte[])Night.Clone();
            c.Analog = (byte[])Analog.Clone();
            c.Files = new SortedDictionary<string, byte[]>(Files, StringComparer.Ordinal);
            return c;
        }

        /// <summary>
        /// The firmware version record: major, minor, build, product id (20 bytes), three id words.
        /// </summary>
        public static byte[] VersionRecord(byte[] version, string product, uint[] id)
        {
            byte[] productBytes = new byte[20];
            Encoding.ASCII.GetBytes(product, 0, Math.Min(product.Length, 20), productBytes, 0);
            return Concat(version, productBytes, BitConverter.GetBytes(id[0]), BitConverter.GetBytes(id[1]), BitConverter.GetBytes(id[2]));
        }

        /// <summary>
        /// The calibration record: value, calibration time (year - 2000, 0 for none; month, day, hour,
        /// minute, second), two spare bytes, the lot number.
        /// </summary>
        public byte[] CalibrationRecord()
        {
            byte[] record = new byte[20];
            BitConverter.GetBytes(Calibration).CopyTo(record, 0);
            if (CalibrationTime != DateTime.MinValue)
            {
                DateTime t = CalibrationTime;
                new byte[] { (byte)(t.Year - 2000), (byte)t.Month, (byte)t.Day, (byte)t.Hour, (byte)t.Minute, (byte)t.Second }.CopyTo(record, 4);
            }
            CalibrationLot.CopyTo(record, 12);
            return record;
        }

        private static byte[] LedBytes(string[] v)
        {
            return Concat(Float(v[0]), Float(v[1]), BitConverter.GetBytes(uint.Parse(v[2], Inv)), BitConverter.GetBytes(uint.Parse(v[3], Inv)),
                Int(v[4]), v.Skip(5).Take(4).Select(x => byte.Parse(x, Inv)).ToArray());
        }

        private static string LedText(byte[] b)
        {
            return string.Format(Inv, "{0:R} {1:R} {2} {3} {4} {5} {6} {7} {8}", BitConverter.ToSingle(b, 0), BitConverter.ToSingle(b, 4),
                BitConverter.ToUInt32(b, 8), BitConverter.ToUInt32(b, 12), BitConverter.ToInt32(b, 16), b[20], b[21], b[22], b[23]);
        }

        private static byte[] Int(string s) => BitConverter.GetBytes(int.Parse(s, Inv));

        private static byte[] Float(string s) => BitConverter.GetBytes(float.Parse(s, Inv));

        public static byte[] Concat(params byte[][] parts) => parts.SelectMany(p => p).ToArray();

        private static byte[] Unescape(string s)
        {
            List<byte> bytes = new List<byte>();
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    char e = s[++i];
                    switch (e)
                    {
                        case 'r': bytes.Add(13); break;
                        case 'n': bytes.Add(10); break;
                        case 't': bytes.Add(9); break;
                        case 'x': bytes.Add(byte.Parse(s.Substring(i + 1, 2), NumberStyles.HexNumber)); i += 2; break;
                        default: bytes.Add((byte)e); break;
                    }
                }
                else
                {
                    bytes.Add((byte)c);
                }
            }
            return bytes.ToArray();
        }

        private static string Escape(byte[] data)
        {
            StringBuilder b = new StringBuilder();
            for (int i = 0; i < data.Length; i++)
            {
                byte c = data[i];
                bool edgeSpace = c == ' ' && (i == 0 || i == data.Length - 1);
                if (c == 13) b.Append("\\r");
                else if (c == 10) b.Append("\\n");
                else if (c == '\\') b.Append("\\\\");
                else if (c < 32 || c > 126 || edgeSpace) b.Append("\\x").Append(c.ToString("X2"));
                else b.Append((char)c);
            }
            return b.ToString();
        }
    }
}

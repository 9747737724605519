/*
 * Helper routines for a sound-level measurement program, with values in dB(A), dB(C) and counts.
 * They cover file and folder names built from measurement file names, culture selection, and
 * per-measurement-type lookups. Those lookups feed time converters and expected-sample counts.
 * Further helpers handle struct and BinaryFormatter serialization, per-user string protection,
 * local network identity and thinning samples to one per hour, alongside three comparers. Lden
 * sorts timed samples into day, evening and night by time of day and hands each group to LEQ,
 * which keeps running energy sums; LEQ must be reset before each total, as its TotalLAeq overloads
 * do.
 */
using ElreTec.DebugTools;
using static ElreTec.Model.Common;
using static ElreTec.Model.Library;
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace ElreTec.Controller
{
    /// <summary>
    /// Stateless apart from the protection entropy and the e-mail pattern, so every member can be
    /// called from anywhere in any order.
    /// </summary>
    public static class Helpers
    {
        /// <summary>
        /// Extra entropy given to both ProtectedData.Protect and Unprotect; the two calls must use
        /// identical bytes, so changing this makes every stored string fail to decrypt and
        /// DecryptString then returns an empty SecureString.
        /// </summary>
        private static byte[] entropy = System.Text.Encoding.Unicode.GetBytes("Salt Is Not A Password");
        /// <summary>
        /// Pattern used only by IsValidEmail and matched case-insensitively; it is anchored at both
        /// ends, so the whole input must match, not just part of it.
        /// </summary>
        private const string emailRegex = @"^(?(\"")(\"".+?(?<!\\)\""@)|(([0-9a-z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-z])@))(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-z][-\w]*[0-9a-z]*\.)+[a-z0-9][\-a-z0-9]{0,22}[a-z0-9]))$";

        /// <summary>
        /// Finds the local IPv4 address the operating system would use to reach the configured
        /// probe address, and returns an empty string when no such route or address can be found.
        /// </summary>
        public static string GetLocalIPAddress()
        {
            string localIp = "";
            try
            {
                using (Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.IP))
                {
                    // Connecting a UDP socket sends nothing on the wire; it only makes the system
                    // pick a route and bind a local endpoint, which is what gets read back. Port
                    // 65530 is only part of the destination and needs no listener.
                    socket.Connect(Properties.Settings.Default.LocalIpProbeAddress, 65530);
                    IPEndPoint endPoint = socket.LocalEndPoint as IPEndPoint;
                    localIp = endPoint.Address.ToString();
                }
            }
            catch
            {
            }
            // Any exception above is swallowed, so callers must treat an empty string as "unknown"
            // rather than expect an error.
            return localIp;
        }

        public static bool IsValidEmail(string strIn)
        {
            // Null and empty input return false before the regex runs, because Regex.IsMatch would
            // throw on a null input.
            if (strIn == null || strIn == String.Empty)
            {
                return false;
            }
            // Return true if strIn is in valid e-mail format.
            return Regex.IsMatch(strIn, emailRegex, RegexOptions.IgnoreCase);
        }
        /// <summary>
        /// Get the subfolder name from the measurement name.
        /// The subfolder name will be the same as device name.
        /// </summary>
        /// <param name="filename">full filename of the measurement</param>
        /// <param name="origin"></param>
        /// <returns></returns>
        public static string GetFileAndSubDir(string filename, string origin)
        {
            // Builds origin, then the device name as a folder, then the device name again as the
            // file base name without extension. For "abc-x1-p-q-r.csv" and origin "root" the
            // device name is "abcx1", giving "root\abcx1\abcx1".
            string deviceName = GetDeviceNameFromFile(filename);
            return origin + "\\" + deviceName + "\\" + deviceName;
        }
        /// <summary>
        /// Like GetFileAndSubDir, but it always drops exactly the last three dash-separated parts,
        /// keeps the dashes between the remaining parts, and never looks for the "full" marker.
        /// </summary>
        public static string GetFileAndSubDirNoDate(string filename, string origin)
        {
            filename = Path.GetFileNameWithoutExtension(filename);
            string[] parts = filename.Split('-');
            string device = "";
            // Keeps parts 0 to Length-4. For "abc-x1-p-q-r" the five parts give i = 0 and 1, so
            // "abc-x1-" is built and trimmed to "abc-x1".
            for (int i = 0; i < parts.Length - 3; i++)
            {
                device += parts[i] + "-";
            }
            device = device.TrimEnd('-');
            // With three or fewer parts nothing is collected, so the whole name without extension
            // becomes the device folder and file name.
            if (device == "")
                device = filename;
            return origin + "\\" + device + "\\" + device;
        }
        
        /// <summary>
        /// Strips the extension, splits on '-', drops the trailing three parts (four when the
        /// fourth from the end is "full", in any case), and joins what is left with no separator,
        /// so any dashes inside the device name are lost.
        /// </summary>
        public static string GetDeviceNameFromFile(string path)
        {
            string name = Path.GetFileNameWithoutExtension(path);
            string[] parts = name.Split('-');
            int skip = 3;
            // For "abc-full-p-q-r" there are five parts and parts[1] is "full", so four are
            // skipped and "abc" is returned. For "abc-x1-p-q-r" only three are skipped, giving
            // "abcx1".
            if (parts.Length > 4 && parts[parts.Length - 4].ToLower() == "full")
                skip = 4;
            if (parts.Length > skip)
                return string.Join("", parts.Take(parts.Length - skip));
            // When the name has no more parts than would be skipped, the full extension-less name
            // is used as the device name.
            return name;
        }

        /// <summary>
        /// Picks a culture for writing or reading delimited numbers, so that the list separator can
        /// never be confused with the decimal mark.
        /// </summary>
        public static System.Globalization.CultureInfo GetCulture()
        {
            string separatorList = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator;
            string separatorNumber = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;

            // If the current culture uses the same character for both, for example ',' as list
            // separator and ',' as decimal mark, the invariant culture is returned instead, with
            // '.' as decimal mark and ',' as list separator.
            if (separatorList != separatorNumber)
            {
                return System.Globalization.CultureInfo.CurrentCulture;
            }
            else
            {
                return System.Globalization.CultureInfo.InvariantCulture;
            }
        }

        /// <summary>
        /// Creates a "close enough" legal filename from the input.
        /// </summary>
        /// <param name="inputName"></param>
        /// <returns></returns>
        public static string LegalFilename(string inputName)
        {
            // Joins both platform sets of forbidden characters; a character found in both is
            // simply removed twice, which has no further effect. Empty input comes back empty, and
            // an input made only of forbidden characters also comes back empty.
            string invalidChars = new string(Path.GetInvalidFileNameChars()) + new string(Path.GetInvalidPathChars());

            string invalidReStr = invalidChars;
            foreach (char c in invalidReStr)
            {
                inputName = inputName.Replace(c.ToString(), "");
            }
            return inputName;
        }

        /// <summary>
        /// Opens a file, folder or web address in the program the desktop has for it. Mono (6.8)'s
        /// shell execute finds the desktop's opener, xdg-open, but does not start it: under Mono
        /// xdg-open is started with the path (or the address as it is) itself.
        /// </summary>
        public static void OpenInDefaultProgram(string path)
        {
            // Mono is detected by its runtime type being loadable. Anything containing "://" is
            // passed to xdg-open unchanged, while other paths are made absolute first. The
            // argument is wrapped in quotes so a path with spaces stays a single argument.
            if (Type.GetType("Mono.Runtime") != null)
                System.Diagnostics.Process.Start("xdg-open", "\"" + (path.Contains("://") ? path : System.IO.Path.GetFullPath(path)) + "\"");
            else
                System.Diagnostics.Process.Start(path);
        }

        /// <summary>
        /// Get the string of physical units from the Measurement.
        /// </summary>
        /// <param name="m"></param>
        /// <returns></returns>
        public static string UnitFromMeasurement(this Measurement m)
        {
            // Values not listed in any case, if the enum has any, keep this dB(A) default. For
            // example, lceq10min gives "dB(C)" and peaksAbove110 gives "Counts".
            string unit = "dB(A)";
            switch (m)
            {
                case Measurement.fastdBA:
                case Measurement.laeq1s:
                case Measurement.slowdBA:
                case Measurement.leq15min:
                case Measurement.leq30min:
                case Measurement.leq60min:
                case Measurement.leq1min:
                case Measurement.leq2min:
                case Measurement.leq3min:
                case Measurement.leq4min:
                case Measurement.leq5min:
                case Measurement.leq6min:
                case Measurement.leq7min:
                case Measurement.leq8min:
                case Measurement.leq9min:
                case Measurement.leq10min:
                case Measurement.leq8h:
                case Measurement.leq24h:
                case Measurement.leqall:
                    unit = "dB(A)";
                    break;
                case Measurement.LCpeak:
                case Measurement.fastdBC:
                case Measurement.slowdBC:
                case Measurement.lceq1s:
                case Measurement.lceq1min:
                case Measurement.lceq10min:
                case Measurement.lceq15min:
                case Measurement.lceq60min:
                    unit = "dB(C)";
                    break;
                case Measurement.peaksAbove105:
                case Measurement.peaksAbove110:
                case Measurement.peaksAbove115:
                case Measurement.peaksAbove120:
                    unit = "Counts";
                    break;
                case Measurement.unknown:
                    unit = "?";
                    break;
            }

            return unit;
        }

        /// <summary>
        /// Get the string of the time resolution from the Measurement.
        /// </summary>
        /// <param name="m"></param>
        /// <returns></returns>
        public static string ResolutionFromMeasurement(Measurement m)
        {
            // The result is always "sec", "min" or "hour", because unlisted values keep this
            // default. GetTimeConverter depends on exactly these three strings.
            string res = "sec";
            switch (m)
            {
                case Measurement.fastdBA:
                case Measurement.laeq1s:
                case Measurement.slowdBA:
                    res = "sec";
                    break;
                case Measurement.leq15min:
                case Measurement.leq30min:
                case Measurement.leq1min:
                case Measurement.leq2min:
                case Measurement.leq3min:
                case Measurement.leq4min:
                case Measurement.leq5min:
                case Measurement.leq6min:
                case Measurement.leq7min:
                case Measurement.leq8min:
                case Measurement.leq9min:
                case Measurement.leq10min:
                case Measurement.lceq1min:
                case Measurement.lceq10min:
                case Measurement.lceq15min:
                    res = "min";
                    break;
                // Sixty-minute and longer averages count as hour resolution, while shorter
                // minute-based averages, peak counts and unknown count as minute resolution.
                case Measurement.leq60min:
                case Measurement.lceq60min:
                case Measurement.leq8h:
                case Measurement.leq24h:
                case Measurement.leqall:
                    res = "hour";
                    break;
                case Measurement.LCpeak:
                    res = "sec";
                    break;
                case Measurement.peaksAbove105:
                case Measurement.peaksAbove110:
                case Measurement.peaksAbove115:
                case Measurement.peaksAbove120:
                    res = "min";
                    break;
                case Measurement.unknown:
                    res = "min";
                    break;
            }

            return res;
        }

        /// <summary>
        /// Get the TimeSpan from the Measurement.
        /// </summary>
        /// <param name="m"></param>
        /// <returns></returns>
        public static TimeSpan TimeSpanFromMeasurement(Measurement m)
        {
            // Gives the nominal spacing between samples of each type, with a one-second default
            // for unlisted values. ExpectedMeasurementsCount divides a date range by this spacing.
            TimeSpan ts = new TimeSpan(0, 0, 1);
            switch (m)
            {
                case Measurement.fastdBA:
                case Measurement.laeq1s:
                case Measurement.slowdBA:
                case Measurement.fastdBC:
                case Measurement.slowdBC:
                    ts = new TimeSpan(0, 0, 1);
                    break;
                case Measurement.leq15min:
                case Measurement.lceq15min:
                    ts = new TimeSpan(0, 15, 0);
                    break;
                case Measurement.leq30min:
                    ts = new TimeSpan(0, 30, 0);
                    break;
                case Measurement.leq1min:
                case Measurement.lceq1min:
                    ts = new TimeSpan(0, 1, 0);
                    break;
                case Measurement.leq2min:
                    ts = new TimeSpan(0, 2, 0);
                    break;
                case Measurement.leq3min:
                    ts = new TimeSpan(0, 3, 0);
                    break;
                case Measurement.leq4min:
                    ts = new TimeSpan(0, 4, 0);
                    break;
                case Measurement.leq5min:
                    ts = new TimeSpan(0, 5, 0);
                    break;
                case Measurement.leq6min:
                    ts = new TimeSpan(0, 6, 0);
                    break;
                case Measurement.leq7min:
                    ts = new TimeSpan(0, 7, 0);
                    break;
                case Measurement.leq8min:
                    ts = new TimeSpan(0, 8, 0);
                    break;
                case Measurement.leq9min:
                    ts = new TimeSpan(0, 9, 0);
                    break;
                case Measurement.leq10min:
                case Measurement.lceq10min:
                    ts = new TimeSpan(0, 10, 0);
                    break;
                case Measurement.leq60min:
                case Measurement.lceq60min:
                    ts = new TimeSpan(1, 0, 0);
                    break;
                case Measurement.leq8h:
                    ts = new TimeSpan(8, 0, 0);
                    break;
                case Measurement.leq24h:
                    ts = new TimeSpan(24, 0, 0);
                    break;
                // The whole-run average is given the same 24-hour spacing as the 24-hour average.
                case Measurement.leqall:
                    ts = new TimeSpan(24, 0, 0);
                    break;
                case Measurement.LCpeak:
                    ts = new TimeSpan(0, 0, 1);
                    break;
                case Measurement.peaksAbove105:
                case Measurement.peaksAbove110:
                case Measurement.peaksAbove115:
                case Measurement.peaksAbove120:
                    ts = new TimeSpan(0, 1, 0);
                    break;
                case Measurement.unknown:
                    ts = new TimeSpan(0, 1, 0);
                    break;
            }

            return ts;
        }

        /// <summary>
        /// Signature shared by the three resolution converters, so that GetTimeConverter can return
        /// one of them for a measurement type.
        /// </summary>
        public delegate DateTime ToTime(double value, TimeSpan ts);

        /// <summary>
        /// Converts from double to DateTime with specified resolution.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="ts"></param>
        /// <returns></returns>
        public static DateTime ToTimeSecondsResolution(double value, TimeSpan ts)
        {
            // Turns an OLE Automation date into a DateTime and passes it to Utility.DateTimeFloor
            // with a one-second span. The minute and hour variants below differ only in the span
            // they pass.
            return Utility.DateTimeFloor(DateTime.FromOADate(value), new TimeSpan(0, 0, 1));
        }

        /// <summary>
        /// Converts from double to DateTime with specified resolution.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="ts"></param>
        /// <returns></returns>
        public static DateTime ToTimeMinutesResolution(double value, TimeSpan ts)
        {
            // Same conversion as the seconds variant, but with a one-minute span.
            return Utility.DateTimeFloor(DateTime.FromOADate(value), new TimeSpan(0, 1, 0));
        }

        /// <summary>
        /// Converts from double to DateTime with specified resolution.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="ts"></param>
        /// <returns></returns>
        public static DateTime ToTimeHoursResolution(double value, TimeSpan ts)
        {
            // Same conversion as the seconds variant, but with a one-hour span.
            return Utility.DateTimeFloor(DateTime.FromOADate(value), new TimeSpan(1, 0, 0));
        }

        /// <summary>
        /// Return a converter, depending on the measurement type.
        /// </summary>
        /// <param name="m"></param>
        /// <returns></returns>
        public static ToTime GetTimeConverter(Measurement m)
        {
            // Maps the resolution string to a converter. For example, leq60min gives "hour" and
            // therefore ToTimeHoursResolution, while lceq1min gives ToTimeMinutesResolution.
            ToTime func = ToTimeSecondsResolution;
            if (ResolutionFromMeasurement(m) == "sec")
            {
                func = ToTimeSecondsResolution;
            }
            else if (ResolutionFromMeasurement(m) == "min")
            {
                func = ToTimeMinutesResolution;
            }
            else if (ResolutionFromMeasurement(m) == "hour")
            {
                func = ToTimeHoursResolution;
            }
            return func;
        }

        /// <summary>
        /// Estimates the sample spacing as the most frequent whole-second gap between consecutive X
        /// values (OLE Automation dates), looking at no more than the first 100 gaps.
        /// </summary>
        public static int GetIntervalInSeconds(MeasurementCollection m)
        {
            List<int> list = new List<int>();
            // With n values this reads min(100, n-2) gaps, from index 0 onward. With fewer than
            // three values the list stays empty and the result is the default of 1 second.
            for (int i = 0; i < Math.Min(100, m.Xvalues.Length - 2); i++)
            {
                // The gap is cut to whole seconds by the int cast, so 59.9 s counts as 59.
                list.Add((int)(DateTime.FromOADate(m.Xvalues[i + 1]) - DateTime.FromOADate(m.Xvalues[i])).TotalSeconds);
            }
            IEnumerable<int> distinct = list.Distinct();
            int topcount = 0;
            int toprecord = 1;
            foreach (int d in distinct)
            {
                int count = list.Count(x => x == d);
                // The strict comparison keeps the first distinct gap that reaches the highest
                // count. For gaps 60, 60, 120 the result is 60. For gaps 60, 120 the result is
                // also 60, because it comes first and the counts tie.
                if (topcount < count)
                {
                    topcount = count;
                    toprecord = d;
                }
            }
            return toprecord;
        }

        public static int ExpectedMeasurementsCount(DateTime startDate, DateTime endDate, MeasurementCollection m)
        {
            int interval = GetIntervalInSeconds(m);
            TimeSpan span = endDate - startDate;
            // Counts samples including both ends. For 10:00 to 11:00 with a 60 s spacing, 3600 /
            // 60 = 60, plus 1 gives 61. Math.Round absorbs small jitter in the span.
            return (int)Math.Round(span.TotalSeconds / interval) + 1;
        }

        /// <summary>
        /// Same count as the overload above, but the spacing comes from the measurement type's
        /// nominal TimeSpan rather than from the data. For example, one hour of leq15min gives 3600
        /// / 900 + 1 = 5.
        /// </summary>
        public static int ExpectedMeasurementsCount(DateTime startDate, DateTime endDate, Measurement type)
        {
            TimeSpan interval = TimeSpanFromMeasurement(type);
            TimeSpan span = endDate - startDate;
            return (int)Math.Round(span.TotalSeconds / interval.TotalSeconds) + 1;
        }

        #region Serialization

        /// <summary>
        /// Deserializes array of bytes into an object T.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="data"></param>
        /// <returns></returns>
        public static T DeserializeMsg<T>(byte[] data) where T : struct
        {
            // Reads a blittable or marshalable struct from the start of the byte array. Bytes
            // beyond Marshal.SizeOf(T) are ignored, and a shorter array makes Marshal.Copy throw.
            // Any exception, including a null array, yields a zero-initialised T instead of an
            // error.
            T obj;
            try
            {
                // Get size of structure.
                int size = Marshal.SizeOf(typeof(T));
                // Allocate global memory.
                IntPtr ptr = Marshal.AllocHGlobal(size);
                int length = data.Length;
                // Copy data to memory.
                Marshal.Copy(data, 0, ptr, size);
                // Create an object from memory.
                obj = (T)Marshal.PtrToStructure(ptr, typeof(T));
                // Free memory.
                Marshal.FreeHGlobal(ptr);
            }
            catch (Exception)
            {
                // Callers cannot tell this default value apart from a message whose bytes really
                // were all zero.
                obj = new T();
            }
            return obj;
        }

        /// <summary>
        /// Serialzes an object T into byte array.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="msg"></param>
        /// <returns></returns>
        public static byte[] SerializeMessage<T>(T msg) where T : struct
        {
            // The output length always equals Marshal.SizeOf(T), matching the number of bytes
            // DeserializeMsg reads, so the two methods round-trip the same struct layout.
            int rawsize = Marshal.SizeOf(typeof(T));
            byte[] rawdatas = new byte[rawsize];
            //Marshal 内存空间分配函数
            IntPtr buffer = Marshal.AllocHGlobal(rawsize);
            //复制数据
            Marshal.StructureToPtr(msg, buffer, true);
            Marshal.Copy(buffer, rawdatas, 0, rawsize);
            //释放内存空间
            Marshal.FreeHGlobal(buffer);
            return rawdatas;
        }

        /// <summary>
        /// Serializes object into the binary format to path.
        /// </summary>
        /// <param name="path"></param>
        /// <param name="obj"></param>
        public static void SerializeToFile(string path, object obj)
        {
            // FileMode.Create makes a new file or truncates an existing one, so a failed
            // serialization can leave a truncated or partial file behind.
            FileStream fs = new FileStream(path, FileMode.Create);
            BinaryFormatter bf = new BinaryFormatter();

            try
            {
                bf.Serialize(fs, obj);
            }
            catch (System.Runtime.Serialization.SerializationException e)
            {
                // Only SerializationException is re-wrapped, which keeps its message but turns it
                // into a plain Exception. I/O errors pass through unchanged, and the stream is
                // closed in every case.
                throw new Exception("Failed to serialize. Reason: " + e.Message);
            }
            finally
            {
                fs.Close();
            }
        }

        /// <summary>
        /// Restores the object from the binary format from path.
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static object DeserializeFromFile(string path)
        {
            object obj = null;
            // Opening happens before the try block, so a missing file raises FileNotFoundException
            // directly rather than the wrapped message below.
            FileStream fs = new FileStream(path, FileMode.Open);

            try
            {
                BinaryFormatter bf = new BinaryFormatter();
                obj = bf.Deserialize(fs);
            }
            catch (System.Runtime.Serialization.SerializationException e)
            {
                // Wraps deserialization failures the same way SerializeToFile does. The returned
                // object is untyped and must be cast by the caller to whatever type was written.
                throw new Exception("Failed to deserialize. Reason: " + e.Message);
            }
            finally
            {
                fs.Close();
            }

            return obj;
        }
        #endregion

        #region Encryption

        /// <summary>
        /// Encrypts the secure string into encrypted base 64 string.
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static string EncryptString(SecureString input)
        {
            // Protection is scoped to the current Windows user, so only the same user account can
            // decrypt the result. The text is encoded as UTF-16 bytes, the same encoding
            // DecryptString uses to decode it.
            byte[] encryptedData = ProtectedData.Protect(
                Encoding.Unicode.GetBytes(ToInsecureString(input)),
                entropy,
                DataProtectionScope.CurrentUser);
            // Base64 turns the protected bytes into text that can be kept in string settings.
            return Convert.ToBase64String(encryptedData);
        }

        /// <summary>
        /// Decrypts the encrypted base 64 string into SecureString.
        /// </summary>
        /// <param name="encryptedData"></param>
        /// <returns></returns>
        public static SecureString DecryptString(string encryptedData)
        {
            try
            {
                // Reverses EncryptString; it needs the same user account and the same entropy
                // bytes.
                byte[] decryptedData = ProtectedData.Unprotect(
                    Convert.FromBase64String(encryptedData),
                    entropy,
                    DataProtectionScope.CurrentUser);
                return ToSecureString(Encoding.Unicode.GetString(decryptedData));
            }
            catch
            {
                // Bad base64, another user's data or a change of entropy all end up here,
                // returning an empty SecureString that, unlike ToSecureString's result, is not
                // read-only.
                return new SecureString();
            }
        }

        /// <summary>
        /// Converts plain string to SecureString.
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static SecureString ToSecureString(string input)
        {
            // Copies the characters one by one; a null input throws when the loop starts.
            SecureString secure = new SecureString();
            foreach (char c in input)
            {
                secure.AppendChar(c);
            }
            // After this call any further AppendChar on the returned value throws.
            secure.MakeReadOnly();
            return secure;
        }

        /// <summary>
        /// Converts SecureString to plain string.
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static string ToInsecureString(SecureString input)
        {
            string returnValue = string.Empty;
            // The SecureString is copied into an unmanaged BSTR, from which a managed string is
            // made.
            IntPtr ptr = Marshal.SecureStringToBSTR(input);
            try
            {
                returnValue = Marshal.PtrToStringBSTR(ptr);
            }
            finally
            {
                // The unmanaged copy is zeroed and freed even if the conversion throws; the
                // returned managed string is not affected.
                Marshal.ZeroFreeBSTR(ptr);
            }
            return returnValue;
        }
        #endregion

        /// <summary>
        /// Returns the MAC address of local network interfaces.
        /// </summary>
        /// <returns></returns>
        public static string GetMACAddress()
        {
            // Returns the physical address, as hex digits without separators, of the first
            // interface in enumeration order that has a non-empty address. If none has one, the
            // result is an empty string.
            NetworkInterface[] nics = NetworkInterface.GetAllNetworkInterfaces();
            String sMacAddress = string.Empty;

            foreach (NetworkInterface adapter in nics)
            {
                // After the first non-empty address is found, the loop keeps running but never
                // replaces it.
                if (sMacAddress == String.Empty)
                    sMacAddress = adapter.GetPhysicalAddress().ToString();
            }

            return sMacAddress;
        }

        /// <summary>
        /// For seconds / minutes resolution, output just samples on hours.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public static void SelectHoursOnly(double[] x, double[] y, ref double[] outX, ref double[] outY)
        {
            // Thins sample series to one point per clock hour. x holds OLE Automation dates, and y
            // must be at least as long as x, because it is indexed in step with it. Results are
            // written to outX and outY.
            List<double> ListX = new List<double>();
            List<double> ListY = new List<double>();
            // These start values differ from any real sample's hour and date, so the first sample
            // always opens a new hour.
            int prevHour = 0;
            DateTime prevDate = DateTime.MinValue;
            bool hourly = false;
            for (int i = 0; i < x.Length; i++)
            {
               
                DateTime d = DateTime.FromOADate(x[i]);
                // A change of hour or date re-arms the flag, so the first sample of every new hour
                // is emitted.
                if (d.Hour != prevHour || d.Date != prevDate)
                {
                    hourly = false;
                }
                // Both branches store the time cut to the start of the hour with the sample's own
                // y value. For samples at 10:00:00, 10:00:01 and 11:00:05, the output is 10:00
                // with the first y and 11:00 with the third.
                if (d.Minute == 0 && !hourly)
                {
                    DateTime t = new DateTime(d.Year, d.Month, d.Day, d.Hour, 0, 0);
                    ListX.Add(t.ToOADate());
                    ListY.Add(y[i]);
                    hourly = true;
                }
                else
                {
                    // Covers series whose hour starts later than minute 0. For example, 10:07:00
                    // as the first sample of its hour is still output as 10:00.
                    if (!hourly)
                    {
                        d = new DateTime(d.Year, d.Month, d.Day, d.Hour, 0, 0);
                        ListX.Add(d.ToOADate());
                        ListY.Add(y[i]);
                        hourly = true;
                    }
                    else if (d.Hour == 23 && d.Minute == 59)
                    {
                        // Within minute 23:59, every sample after the hour's first one is also
                        // kept, at its exact time rather than cut to the hour, so a
                        // second-resolution series gains up to 60 extra points at the end of each
                        // day.
                        ListX.Add(d.ToOADate());
                        ListY.Add(y[i]);
                    }
                }
                // Cutting d to the hour above does not change its hour or date, so these
                // comparisons are unaffected by that cut.
                prevHour = d.Hour;
                prevDate = d.Date;
            }

            outX = ListX.ToArray();
            outY = ListY.ToArray();
        }
    }

    /// <summary>
    /// Semi numeric comparer for configuration file.
    /// </summary>
    public class SemiNumericComparer : IComparer<string>
    {
        /// <summary>
        /// Orders integer strings numerically and before all other strings, which are ordered
        /// alphabetically ignoring case. Sorting "10", "2", "b", "A" gives "2", "10", "A", "b".
        /// </summary>
        public int Compare(string s1, string s2)
        {
            if (IsNumeric(s1) && IsNumeric(s2))
            {

                if (Convert.ToInt32(s1) > Convert.ToInt32(s2)) return 1;

                if (Convert.ToInt32(s1) < Convert.ToInt32(s2)) return -1;

                if (Convert.ToInt32(s1) == Convert.ToInt32(s2)) return 0;
            }

            // Mixed pairs are decided by kind alone, so any number sorts before any text.
            if (IsNumeric(s1) && !IsNumeric(s2))
                return -1;

            if (!IsNumeric(s1) && IsNumeric(s2))
                return 1;

            // Reached only when neither string parses as an Int32.
            return string.Compare(s1, s2, true);
        }

        /// <summary>
        /// A value counts as numeric if its ToString parses as Int32 in the current culture, which
        /// allows a sign and surrounding white space. Values outside the Int32 range and decimals
        /// such as "1.5" are not numeric, and null is not numeric.
        /// </summary>
        public static bool IsNumeric(object value)
        {
            if (value == null)
                return false;
            int result = 0;
            if (Int32.TryParse(value.ToString(), out result))
                return true;
            else
                return false;
        }
    }
    /// <summary>
    /// Treats two night configurations as equal when Start, End, TopEnabled and BottomEnabled all
    /// match.
    /// </summary>
    public class NightConfigComparer : IEqualityComparer<NightConfig>
    {
        public bool Equals(NightConfig s1, NightConfig s2)
        {
            if (s1.Start != s2.Start) return false;
            if (s1.End != s2.End) return false;
            if (s1.TopEnabled != s2.TopEnabled) return false;
            if (s1.BottomEnabled != s2.BottomEnabled) return false;
            return true;
        }

        /// <summary>
        /// Every configuration gets the same hash, which keeps hashing consistent with Equals; the
        /// comparison of the four fields then decides equality.
        /// </summary>
        public int GetHashCode(NightConfig config)
        {
            return 0;
        }
    }

    /// <summary>
    /// Lists are equal only when they have the same length and the same strings in the same
    /// positions, compared by value and case-sensitively.
    /// </summary>
    public class StringListComparer : IEqualityComparer<List<string>>
    {
        public bool Equals(List<string> s1, List<string> s2)
        {
            if (s1.Count != s2.Count) return false;
            for (var i = 0; i < s1.Count; i++)
            {
                // String != compares contents, not references, so separately built but identical
                // strings count as equal.
                if (s1[i] != s2[i]) return false;
            }
            return true;
        }

        /// <summary>
        /// The hash is the sum of the element hashes, so lists that are equal under Equals always
        /// get the same hash. Lists with the same elements in another order also collide, and
        /// Equals then tells them apart.
        /// </summary>
        public int GetHashCode(List<string> lst)
        {
            var val = 0;
            foreach (var item in lst)
            {
                val += item.GetHashCode();
            }
            return val;
        }
    }

    /// <summary>
    /// Computes day-evening-night levels from a timed series of decibel samples by energy
    /// averaging.
    /// </summary>
    public class Lden
    {
        /// <summary>
        /// Holds the three unpenalised period levels, the combined penalised level and the time
        /// range covered. IsSet is true only when the whole calculation finished without an
        /// exception.
        /// </summary>
        public class LdenResult
        {
            public DateTime Start { get; set; }
            public DateTime End { get; set; }
            public double Day { get; set; }
            public double Evening { get; set; }
            public double Night { get; set; }
            public double Lden { get; set; }
            public bool IsSet { get; set; }
        }

        /// <summary>
        /// Calculate the Lden from selected measurements.
        /// Lden works in three specific time periods: day, evening and night.
        /// Day is 7:01 - 19:01, evening is after 19:01 until 22:01 (+ noise penalty) and night is 22:01 - 7:01 (+ noise penalty).
        /// </summary>
        /// <param name="measurements"></param>
        /// <returns></returns>
        public static LdenResult CalculateLden(MeasurementCollection measurements)
        {
            // Default period starts one minute past the hour. They are used with the default
            // penalties of 5 and 10 dB.
            TimeSpan dayStart = new TimeSpan(7, 1, 0);
            TimeSpan eveningStart = new TimeSpan(19, 1, 0); 
            TimeSpan nightStart = new TimeSpan(22, 1, 0);
            return CalculateLden(measurements, dayStart, eveningStart, nightStart, (float)_penaltyEvening, (float)_penaltyNight);
        }
        private const double _penaltyEvening = 5;
        private const double _penaltyNight = 10;
        /// <summary>
        /// Each sample goes into exactly one period by its time of day. The three levels are then
        /// computed, the penalties are added per sample, and all samples are averaged together into
        /// Lden.
        /// </summary>
        public static LdenResult CalculateLden(MeasurementCollection measurements, TimeSpan dayStart, TimeSpan eveningStart, TimeSpan nightStart, float eveningPenalty = 5, float nightPenalty = 10)
        {
            LdenResult result = new LdenResult();
            try
            {
                List<double> day = new List<double>();
                List<double> evening = new List<double>();
                List<double> night = new List<double>();
                for (int i = 0; i < measurements.Xvalues.Length; i++)
                {
                    DateTime dt = DateTime.FromOADate(measurements.Xvalues[i]);

                    // day
                    if (dt.TimeOfDay >= dayStart && dt.TimeOfDay <= eveningStart)
                    {
                        // Both bounds are inclusive, so a sample at exactly 19:01:00 counts as
                        // day, while 19:01:30 falls to evening.
                        day.Add(measurements.Yvalues[i]);
                    }
                    // night
                    else if ((dt.Hour >= 0 && dt.TimeOfDay < dayStart) || dt.TimeOfDay >= nightStart)
                    {
                        // The hour test is always true, so night is every time before dayStart or
                        // from nightStart on. For example, 07:00:59 and 22:01:00 are night, and
                        // 22:00:59 is evening.
                        night.Add(measurements.Yvalues[i]);
                    }
                    // evening
                    else
                    {
                        // Evening is whatever is left: after eveningStart and before nightStart.
                        evening.Add(measurements.Yvalues[i]);
                    }
                }
                LEQ calculator = new LEQ();
                // These levels are taken before penalties are added. A period with no samples gets
                // 0 from CalculateMean.
                result.Day = calculator.TotalLAeq(day);
                result.Evening = calculator.TotalLAeq(evening);
                result.Night = calculator.TotalLAeq(night);
                
                // Penalties are added in decibels to each sample, which multiplies its energy.
                // Night 50 dB plus 10 becomes 60 dB.
                evening = evening.Select(x => x + eveningPenalty).ToList(); // apply noise penalty
                night = night.Select(x => x + nightPenalty).ToList(); // apply noise penalty

                List<double> concatenated = new List<double>();
                concatenated.AddRange(day);
                concatenated.AddRange(evening);
                concatenated.AddRange(night);
                // The combined level weights each period by its number of samples. One day sample
                // at 60 dB and one penalised night sample at 60 dB give Lden 60, while Night still
                // reports 50.
                result.Lden = calculator.TotalLAeq(concatenated);
                // With no X values this indexing throws after the period levels were already set
                // to 0. The result then keeps those zeros but IsSet stays false.
                result.Start = DateTime.FromOADate(measurements.Xvalues[0]);
                result.End = DateTime.FromOADate(measurements.Xvalues[measurements.Xvalues.Length - 1]);
                result.IsSet = true;
              
            }
            catch (Exception ex)
            {
                // Exceptions are only logged, so callers must check IsSet rather than expect an
                // error.
                DebugLog.Log(ex.ToString());
            }
            return result;
        }
    }

    /// <summary>
    /// Accumulates decibel samples as linear energy, 10^(L/10), and reports the level of the
    /// average energy. It also tracks the highest peak value and a plain arithmetic running
    /// average.
    /// </summary>
    public class LEQ
    {
        private double _mean = 0; // the mean value
        private double _peak = 0; // peak value
        /// <summary>
        /// Sum of linear energies, turned back into decibels by CalculateMean or by NewLAEQ when it
        /// is asked to calculate at once.
        /// </summary>
        private double _leqTmp; // Leq temporary var
        private double _avgTmp; // avg temporary var
        /// <summary>
        /// One count is shared by NewLAEQ and NewMeas, so using both on one instance changes the
        /// divisor of each.
        /// </summary>
        private ulong _sampleCount; // sample count

        /// <summary>
        /// Mean value of last few measured values.
        /// </summary>
        public double Mean
        {
            get { return _mean; }
            set { _mean = value; }
        }

        /// <summary>
        /// Peak value of last few measured values.
        /// </summary>
        public double Peak
        {
            get { return _peak; }
            set { _peak = value; }
        }

        // New LAEQ in 1s resolution. Ideally calculates one measurement, or 10 minutes of measurements 
        public void NewLAEQ(double LAeq1s, bool calculateNow)
        {
            // add to avg value
            _leqTmp += Math.Pow(10, (LAeq1s / 10));
            // Samples at 60 and 70 dB add 1e6 and 1e7. Their mean energy, 5.5e6, is 67.4 dB,
            // higher than the arithmetic mean of 65 because louder samples dominate.
            _sampleCount++;

            // leq calculating now?
            if (calculateNow)
            {
                // set Mean
                _mean = 10 * Math.Log10((_leqTmp / _sampleCount));
            }
        }
        /// <summary>
        /// Returns the arithmetic mean of every value passed in so far, using the raw sum and the
        /// shared sample count.
        /// </summary>
        public double NewMeas(double meas)
        {
            _avgTmp += meas;
            _sampleCount++;
            return _avgTmp / _sampleCount;
        }

        /// <summary>
        /// Calculates LAVG or LEQ for specified list of points.
        /// </summary>
        /// <param name="points"></param>
        /// <returns></returns>
        public double TotalLAeq(System.Collections.ObjectModel.Collection<System.Windows.Forms.DataVisualization.Charting.DataPoint> points)
        {
            // Reset clears the level state first, so the total covers only these points; the peak
            // is also cleared.
            Reset();

            foreach (var p in points)
            {
                // Only the first Y value of each chart point is used.
                NewLAEQ(p.YValues[0], false);
            }
            CalculateMean();
            return _mean;
        }

        /// <summary>
        /// Calculates LAVG or LEQ for specified list of laeqs.
        /// </summary>
        /// <param name="laeqs"></param>
        /// <returns></returns>
        public double TotalLAeq(List<double> laeqs)
        {
            Reset();

            foreach (var p in laeqs)
            {
                NewLAEQ(p, false);
            }
            CalculateMean();
            return _mean;
        }

        /// <summary>
        /// Calculates mean value of leqs. Use if calculateNow == false in NewLAEQ.
        /// </summary>
        public void CalculateMean()
        {
            // An empty set gives 0 instead of the negative infinity that Log10(0) would give, so
            // callers see 0 dB for periods with no data.
            if (_sampleCount > 0)
                _mean = 10 * Math.Log10((_leqTmp / _sampleCount));
            else
                _mean = 0;
        }

        // New LCpeak in 1ms resolution
        public void NewLCpeak(double LCpeak)
        {
            // Keeps a running maximum. Because the peak starts at 0 after a reset, negative values
            // never replace it.
            if (LCpeak > _peak)
            {
                _peak = LCpeak;
            }
        }

        /// <summary>
        /// Clears the level, peak, energy sum and sample count; the TotalLAeq overloads call it
        /// before they add samples.
        /// </summary>
        public void Reset()
        {
            _mean = 0;
            _peak = 0;
            _leqTmp = 0;
            _sampleCount = 0;
        }
    }
 }

/*
 * Imports binary sound-level logs into the measurement database on a worker thread. CopyWithLEQ
 * starts DecodeLog, which reads each source file in 4096-byte sectors and passes each sector to
 * DecodeSector. The per-minute entries that come back are spread over fourteen
 * MeasurementCollection series, keyed by OLE Automation date. Once a file is read, the series are
 * bundled into one DeviceMeasurements, and AddMeasurementsToDatabase derives the device name and
 * id from the matching destination base name. Progress and errors are reported only through
 * ProgressIndicator, and the shared DataFileCommon has its LEQ state reset before each file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using ElreTec.Model;
using static ElreTec.Model.Common;
using static ElreTec.Model.Library;

namespace ElreTec.Controller
{
    class DataFileBin
    {
        /// <summary>
        /// Shared LEQ accumulator; DecodeLog resets it at the start of every file so no state
        /// carries over between files.
        /// </summary>
        DataFileCommon _datafileCommon = new DataFileCommon();


        /// <summary>
        /// Get the size of the measurenments log entry style the log type is defined in the lowest for bits
        /// </summary>
        /// <param name="bitfield">The logs bitfield defining the size of the log</param>
        /// <returns>The size of the log entry</returns>
        private int LogsEntryLogSize(byte bitfield)
        {
            // Indexed by the low four bits of the bitfield, one entry for each value from 0 to 15.
            int[] sizes = {   0, // 0000
                            2, // 0001
                            2, // 0010
                            4, // 0011
                            2, // 0100
                            18, // 0101
                            18, // 0110
                            34, // 0111
                            2, // 1000
                            18, // 1001
                            18, // 1010
                            34, // 1011
                            4, // 1100
                            20, // 1101
                            20, // 1110
                            36}; // 1111
            // The mask keeps the index within the sixteen entries whatever the high bits hold.
            return sizes[bitfield & 0x0f];
        }

        /// <summary>
        /// Decode binary log files on a background thread and import them into the measurement database
        /// </summary>
        /// <param name="path">The files to open</param>
        /// <param name="destPath">Destination base names naming the devices</param>
        /// <returns>True when the import has been started</returns>
        public bool CopyWithLEQ(List<string> path, List<string> destPath)
        {
            bool success = false;

            // The caller does not wait for this thread. The true returned below means only that
            // the thread was started, and DecodeLog's own result is discarded, so the outcome
            // reaches the user only through ProgressIndicator.
            System.Threading.Thread thr = new System.Threading.Thread(
                () => DecodeLog(path, destPath));
            thr.Start();
            success = true;

            return success;
        }


        /// <summary>
        /// The two lists are parallel: dstBaseNames[i] names the device for srcFiles[i], so
        /// dstBaseNames needs at least as many entries. Any exception stops the whole batch, so
        /// later files are not imported, and its message goes to ProgressIndicator.HandleError.
        /// </summary>
        bool DecodeLog(List<string> srcFiles, List<string> dstBaseNames)
        {
            bool pulsposFound = false;
            try
            {
                int i = 0;
                foreach (string filepath in srcFiles)
                {
                    ProgressIndicator.DescribeAction("Processing " + filepath);
                    // Overall progress before a file starts; for example, the third of four files
                    // shows 2 * 100 / 4 = 50.
                    ProgressIndicator.HandleProgress(i * 100 / srcFiles.Count);
                    this._datafileCommon.ResetLeq();

                    BinaryReader sr = new BinaryReader(File.Open(filepath, FileMode.Open));

                    long flen = sr.BaseStream.Length;
                    // An empty file gives an empty array here, and the index below then throws,
                    // which ends the batch.
                    Byte[] firstbytes = sr.ReadBytes(3);
                    // If the first byte is 0 or 255, the three bytes stay consumed and sectors are
                    // read from offset 3. Any other first byte rewinds, so sectors start at offset
                    // 0.
                    if (firstbytes[0] != 0 && firstbytes[0] != 255)
                    {
                        sr.BaseStream.Seek(0, SeekOrigin.Begin);
                    }
                    byte[] data;

                    LEQ leq60 = new LEQ();

                    DateTime tmpminute = DateTime.MinValue;

                    List<LogMeasurement> measurements = new List<LogMeasurement>();

                    // Initial capacity for every series, one slot per 11 bytes of file; a
                    // 1,048,576-byte file gives 95,325.
                    int collcount = (int)flen / 11;

                    MeasurementCollection LAF = new MeasurementCollection(collcount) { Type = Measurement.fastdBA };
                    MeasurementCollection LAeq = new MeasurementCollection(collcount) { Type = Measurement.laeq1s };
                    MeasurementCollection LAS = new MeasurementCollection(collcount) { Type = Measurement.slowdBA };
                    MeasurementCollection LCpeak = new MeasurementCollection(collcount) { Type = Measurement.LCpeak };
                    MeasurementCollection LEQ1min = new MeasurementCollection(collcount) { Type = Measurement.leq1min };
                    MeasurementCollection LEQ15min = new MeasurementCollection(collcount) { Type = Measurement.leq15min };
                    MeasurementCollection LEQ60min = new MeasurementCollection(collcount) { Type = Measurement.leq60min };
                    MeasurementCollection Above105dB = new MeasurementCollection(collcount) { Type = Measurement.peaksAbove105 };
                    MeasurementCollection Above110dB = new MeasurementCollection(collcount) { Type = Measurement.peaksAbove110 };
                    MeasurementCollection Above115dB = new MeasurementCollection(collcount) { Type = Measurement.peaksAbove115 };
                    MeasurementCollection Above120dB = new MeasurementCollection(collcount) { Type = Measurement.peaksAbove120 };
                    MeasurementCollection LCfast = new MeasurementCollection(collcount) { Type = Measurement.fastdBC };
                    MeasurementCollection LCslow = new MeasurementCollection(collcount) { Type = Measurement.slowdBC };
                    MeasurementCollection LCeq1min = new MeasurementCollection(collcount) { Type = Measurement.lceq1min };

                    int progressCounter = 0;
                    // Reads whole sectors until a short read; a trailing part shorter than 4096
                    // bytes is ignored.
                    do
                    {

                        data = sr.ReadBytes(4096);
                        if (data == null || data.Length != 4096)
                            break;

                        List<LogMeasurement> sectorMeasurements = DecodeSector(data);

                        // A sector that yields two or fewer entries is dropped completely.
                        if (sectorMeasurements.Count > 2)
                        {
                            TimeSpan tspan = sectorMeasurements[1].Time - sectorMeasurements[0].Time;
                            measurements.AddRange(sectorMeasurements);
                            foreach (LogMeasurement lm in sectorMeasurements)
                            {
                                // The entry time is cut to the whole minute and converted to an
                                // OLE Automation date, which keys every series.
                                double oadate = (new DateTime(lm.Time.Year, lm.Time.Month, lm.Time.Day, lm.Time.Hour, lm.Time.Minute, 0)).ToOADate();
                                LAF.Add(oadate, lm.LAF);
                                LAeq.Add(oadate, lm.LAeq);
                                LAS.Add(oadate, lm.LAS);
                                LCpeak.Add(oadate, lm.LCpeak);
                                // The one-minute series is filled with the same LAeq value as the
                                // LAeq series.
                                LEQ1min.Add(oadate, lm.LAeq);
                                LEQ15min.Add(oadate, lm.LEQ15);
                                LEQ60min.Add(oadate, lm.LEQ60);
                                // PeakCounters indexes 0 to 3 feed the 105, 110, 115 and 120 dB
                                // series, in that order.
                                Above105dB.Add(oadate, lm.PeakCounters[0]);
                                Above110dB.Add(oadate, lm.PeakCounters[1]);
                                Above115dB.Add(oadate, lm.PeakCounters[2]);
                                Above120dB.Add(oadate, lm.PeakCounters[3]);
                                LCfast.Add(oadate, lm.LCF);
                                LCslow.Add(oadate, lm.LCS);
                                LCeq1min.Add(oadate, lm.LCeq);
                            }
                        }
                        // Because of the post-increment, the check first passes when the counter
                        // reaches 21. Progress within the current file, as a percentage of stream
                        // position, is therefore reported every 22nd sector.
                        if (progressCounter++ > 20)
                        {
                            progressCounter = 0;
                            ProgressIndicator.HandleProgress((int)(sr.BaseStream.Position * 100 / sr.BaseStream.Length));
                        }
                    }
                    while (data != null && data.Length == 4096);

                    sr.Close();

                    List<DeviceMeasurements> deviceMeasurements = new List<DeviceMeasurements>();
                    DeviceMeasurements dbItem = new DeviceMeasurements();
                    dbItem.Measurements.Add(LAF);
                    dbItem.Measurements.Add(LAeq);
                    dbItem.Measurements.Add(LAS);
                    dbItem.Measurements.Add(LCpeak);
                    dbItem.Measurements.Add(LEQ1min);
                    dbItem.Measurements.Add(LEQ15min);
                    dbItem.Measurements.Add(LEQ60min);
                    dbItem.Measurements.Add(Above105dB);
                    dbItem.Measurements.Add(Above110dB);
                    dbItem.Measurements.Add(Above115dB);
                    dbItem.Measurements.Add(Above120dB);
                    dbItem.Measurements.Add(LCfast);
                    dbItem.Measurements.Add(LCslow);
                    dbItem.Measurements.Add(LCeq1min);

                    // All fourteen series are stored once per file, only after the whole file has
                    // been read.
                    AddMeasurementsToDatabase(dstBaseNames[i], dbItem);

                    ++i;
                }

                ProgressIndicator.HandleProgress(100);

            }
            catch (Exception e)
            {
                ProgressIndicator.HandleError(e.Message);
            }

            if (pulsposFound)
            {
                ProgressIndicator.HandleInfo("File was imported, but problems where found in the file");
            }
            return pulsposFound;
        }

        /// <summary>
        /// Splits the file name without extension at '_'. With two or more parts, the last part is
        /// the numeric device id and the rest is the name. With no underscore, the whole name is
        /// used and the device is looked up by that name.
        /// </summary>
        private void AddMeasurementsToDatabase(string destBase, DeviceMeasurements deviceMeasurements)
        {
            string deviceName = System.IO.Path.GetFileNameWithoutExtension(destBase);
            string[] nameSplit = deviceName.Split('_');
            int deviceId = 0;
            if (nameSplit.Length >= 2)
            {
                // int.Parse throws when the last part is not numeric, as for "Hall_A", and that
                // exception ends the batch in DecodeLog.
                deviceId = int.Parse(nameSplit[nameSplit.Length - 1]);
                string name = "";
                // Both branches join every part except the last with "_": "Hall_A_42" gives
                // "Hall_A" and id 42, while "Meter_7" gives "Meter" and id 7.
                if (nameSplit.Length > 2)
                {
                    name = string.Join("_", nameSplit.Take(nameSplit.Length - 1));
                }
                else
                {
                    name = nameSplit[0];
                }
                // An unknown id creates the device before its measurements are added.
                if (!MeasurementDatabase.DeviceExists(deviceId))
                {
                    MeasurementDatabase.AddDevice(name, deviceId);
                }
                deviceMeasurements.Name = name;
                deviceMeasurements.Id = deviceId.ToString();
                MeasurementDatabase.AddSlowMeasurements(new List<DeviceMeasurements>() { deviceMeasurements });
            }
            else
            {
                // The lookup by name fills deviceId through ref when the device is found.
                // Otherwise a new device gets a random non-negative id.
                if (!MeasurementDatabase.DeviceExists(deviceName, ref deviceId))
                {
                    Random rand = new Random();
                    deviceId = rand.Next();
                    MeasurementDatabase.AddDevice(deviceName, deviceId);
                }
                deviceMeasurements.Name = deviceName;
                deviceMeasurements.Id = deviceId.ToString();
                MeasurementDatabase.AddSlowMeasurements(new List<DeviceMeasurements>() { deviceMeasurements });
            }
        }

        /// <summary>
        /// Writes one CSV per calendar day into destBase's folder, named
        /// "&lt;base&gt;-yyyy-MM-dd.csv". Rows are buffered in wrt and written at each date change
        /// and at the end.
        /// </summary>
        private void AddMeasurementsToFile(string destBase, List<LogMeasurement> measurements)
        {
            string folderName = Path.GetDirectoryName(destBase);
            string filenameBase = Path.GetFileNameWithoutExtension(destBase);

            if (measurements.Count > 0)
            {
                System.Globalization.CultureInfo ci = Helpers.GetCulture();
                string listSep = ci.TextInfo.ListSeparator;
                DateTime tmpDT = DateTime.MinValue;
                string destfilename = folderName + "\\" + filenameBase + String.Format("-{0:yyyy-MM-dd}.csv", tmpDT);
                List<string> times = new List<string>();
                string wrt = "";

                foreach (LogMeasurement lm in measurements)
                {
                    // Because tmpDT starts at DateTime.MinValue, the first entry opens its day
                    // file. Each later date change flushes the buffer to the previous file,
                    // deletes any existing file for the new date and writes the header. Entries
                    // for one date must therefore be contiguous, because returning to a date
                    // recreates its file.
                    if (tmpDT.Date != lm.Time.Date)
                    {
                        if (wrt != "")
                        {
                            File.AppendAllText(destfilename, wrt);
                        }
                        destfilename = folderName + "\\" + filenameBase + String.Format("-{0:yyyy-MM-dd}.csv", lm.Time);
                        ProgressIndicator.DescribeAction("Saving to " + Path.GetFileName(destfilename));
                        if (File.Exists(destfilename))
                        {
                            File.Delete(destfilename);
                        }
                        File.WriteAllText(destfilename, ElreTec.Model.Common.LogHeaderSlow + "\r\n");
                        wrt = "";
                    }
                    tmpDT = lm.Time;
                    // Each row holds the short date, long time and milliseconds, then the values
                    // with one decimal, all separated by the culture's list separator.
                    wrt += tmpDT.ToShortDateString() + listSep + tmpDT.ToLongTimeString() + listSep + tmpDT.Millisecond.ToString();
                    wrt += String.Format(ci, "{0}{1:0.0}{0}{2:0.0}{0}{3:0.0}{0}{4:0.0}{0}{5:0.0}{0}{6:0.0}{0}{7}{0}{8}{0}{9}{0}{10}", listSep, lm.LAF, lm.LAeq, lm.LAS, lm.LCpeak, lm.LEQ15, lm.LEQ60, lm.PeakCounters[0], lm.PeakCounters[1], lm.PeakCounters[2], lm.PeakCounters[3]);
                    wrt += String.Format(ci, "{0}{1:0.0}\r\n", listSep, lm.LCeq);
                }

                // Flushes the rows of the last day.
                File.AppendAllText(destfilename, wrt);
            }
        }

        /// <summary>
        /// Decodes one 4096-byte sector into one-minute entries; a first byte of 0 or 255 yields an
        /// empty list. Any exception, such as an invalid header date or a read past the sector end,
        /// is logged, and the entries decoded so far are returned.
        /// </summary>
        private List<LogMeasurement> DecodeSector(byte[] sector)
        {
            List<LogMeasurement> sectorMeasurements = new List<LogMeasurement>();
            try
            {
                if (sector[0] == 0 || sector[0] == 255)
                {
                    return sectorMeasurements;
                }

                // Bytes 6 and 7 form a 16-bit field read in the machine's byte order. The low 12
                // bits are read as logSize, and the top 4 bits select the entry layout.
                ushort bitfield = BitConverter.ToUInt16(sector, 6);
                int logSize = bitfield & 0x0FFF;
                int logtype = (bitfield >> 12) & 0x0f;

                // Bytes 0 to 4 hold the year after 2000, month, day, hour and minute of the first
                // entry.
                DateTime time = new DateTime(2000 + (int)sector[0], (int)sector[1], (int)sector[2], (int)sector[3], (int)sector[4], 0);

                // Entries start at byte 8, and a new entry is begun only while the index is below
                // 0xFF8 (4088).
                int sectorEnd = 0xFF8;

                int index = 8;

                while (index < sectorEnd)
                {
                    LogMeasurement measure = new LogMeasurement();
                    measure.Time = time;
                    // Levels are stored as tenths of a dB, so a raw 853 becomes 85.3. An LAF of 0
                    // or above 200 ends the sector.
                    measure.LAF = BitConverter.ToUInt16(sector, index) / 10.0f;
                    if (measure.LAF == 0 || measure.LAF > 200)
                    {
                        break;
                    }
                    index += 2;
                    measure.LAeq = BitConverter.ToUInt16(sector, index) / 10.0f;
                    index += 2;
                    measure.LAS = BitConverter.ToUInt16(sector, index) / 10.0f;
                    index += 2;
                    measure.LCpeak = BitConverter.ToUInt16(sector, index) / 10.0f;
                    index += 2;
                    measure.LEQ15 = BitConverter.ToUInt16(sector, index) / 10.0f;
                    index += 2;
                    measure.LEQ60 = BitConverter.ToUInt16(sector, index) / 10.0f;
                    index += 2;

                    // Four one-byte counters follow six 16-bit values, so a base entry is 16
                    // bytes. With logtype 0, a sector holds 4080 / 16 = 255 entries.
                    measure.PeakCounters[0] = sector[index++];
                    measure.PeakCounters[1] = sector[index++];
                    measure.PeakCounters[2] = sector[index++];
                    measure.PeakCounters[3] = sector[index++];

                    // Types 1 and 2 add LCF and LCS, for 20 bytes per entry, and type 2 also adds
                    // LCeq, for 22 bytes. Every other type uses the base layout.
                    if (logtype == 1 || logtype == 2)
                    {
                        measure.LCF = BitConverter.ToUInt16(sector, index) / 10.0f;
                        index += 2;
                        measure.LCS = BitConverter.ToUInt16(sector, index) / 10.0f;
                        index += 2;
                    }

                    if (logtype == 2)
                    {
                        measure.LCeq = BitConverter.ToUInt16(sector, index) / 10.0f;
                        index += 2;
                    }

                    // Each following entry is one minute later than the one before.
                    time = time.AddMinutes(1.0);
                    sectorMeasurements.Add(measure);
                }

            }
            catch (Exception e)
            {
                DebugTools.DebugLog.Log("DecodeSector: " + e.Message);
            }

            return sectorMeasurements;
        }
    }
}

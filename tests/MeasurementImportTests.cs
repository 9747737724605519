using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Helpers = ElreTec.Controller.Helpers;
using ElreTec.Model;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Import from a USB stick: the files under MeasurementFiles/ are handed to the importers as
    /// Form1.ImportFromUsb hands them (CopyWithLEQ on its own thread), with the destinations it
    /// builds from their names.
    /// </summary>
    public class MeasurementImportTests
    {
        internal static string Input(string name)
        {
            return Path.GetFullPath(Path.Combine("MeasurementFiles", name));
        }

        /// <summary>
        /// Starts the importer (DataFileBin or DataFileCsv, both internal) and waits for its
        /// closing progress report; the info messages it gave come back.
        /// </summary>
        static List<string> Import(string importer, List<string> sources, List<string> destinations)
        {
            var info = new List<string>();
            var progress = new List<int>();
            string error = null;
            var done = new ManualResetEventSlim();
            ProgressIndicator.ProgressCallback onProgress = p =>
            {
                lock (progress)
                {
                    progress.Add(p);
                    // The CSV import reports 90 before its closing 100; the binary import only 100.
                    if (p == 100 && (importer == "DataFileBin" || progress.Contains(90)))
                        done.Set();
                }
            };
            ProgressIndicator.StringCallback onInfo = s => info.Add(s);
            ProgressIndicator.StringCallback onError = s => { error = s; done.Set(); };
            ProgressIndicator.OnProgressCallback += onProgress;
            ProgressIndicator.OnInfoCallback += onInfo;
            ProgressIndicator.OnErrorCallback += onError;
            try
            {
                Type type = typeof(Common).Assembly.GetType("ElreTec.Controller." + importer);
                object file = Activator.CreateInstance(type);
                Assert.True((bool)type.GetMethod("CopyWithLEQ").Invoke(file, new object[] { sources, destinations }));
                Assert.True(done.Wait(30000), importer + " did not finish");
                Assert.Null(error);
            }
            finally
            {
                ProgressIndicator.OnProgressCallback -= onProgress;
                ProgressIndicator.OnInfoCallback -= onInfo;
                ProgressIndicator.OnErrorCallback -= onError;
            }
            return info;
        }

        static Library.MeasurementCollection Load(int id, string name, DateTime day, int days, Common.Measurement type)
        {
            var device = new Library.KnownLibraryDevice { UniqueId = id.ToString(), Name = name, MeasPointName = "" };
            var loaded = Common.MeasurementDatabase.LoadMeasurements(new List<Library.KnownLibraryDevice> { device }, day, day.AddDays(days),
                TimeSpan.Zero, new TimeSpan(23, 59, 59), new List<Common.Measurement> { type });
            return loaded.Single().MeasurementsFromType(type);
        }

        [Fact]
        public void EarFileIsDecodedIntoTheDatabaseUnderTheDeviceOfItsName()
        {
            var db = Common.MeasurementDatabase;
            db.RemoveDevice("hall", 12);
            string ear = Input("hall_12-2024-03-04.ear");

            Import("DataFileBin", new List<string> { ear },
                new List<string> { Common.DataDir + Helpers.GetFileAndSubDir(Path.GetFileName(ear), "Internal") + ".csv" });

            Assert.Contains(db.GetDevices(), d => d.UniqueId == "12" && d.Name == "hall");
            // Two sectors: a type 2 one of four minutes from 4 March 10:00, a type 0 one of three
            // minutes from 5 March 08:00.
            var leq = Load(12, "hall", new DateTime(2024, 3, 4), 2, Common.Measurement.leq1min);
            Assert.Equal(new double[] { 60, 61, 62, 63, 50, 51, 52 }, leq.Yvalues);
            // A sector's LAeq also stands for its LAeq,1s, the third column of the database export.
            Common.SelectedRange = new Common.SelectedDateRange { start = new DateTime(2024, 3, 4), end = new DateTime(2024, 3, 5), timeStart = TimeSpan.Zero, timeEnd = new TimeSpan(23, 59, 59) };
            string csv = Path.GetTempFileName();
            db.ExportTableToCSV("12", csv);
            Assert.Equal(leq.Yvalues.Select(v => v.ToString("F1")), File.ReadAllLines(csv).Skip(1).Select(l => l.Split(';')[2]));
            File.Delete(csv);
            Assert.Equal(new DateTime(2024, 3, 5, 8, 2, 0), DateTime.FromOADate(leq.Xvalues.Last()));
            Assert.Equal(new double[] { 70, 71, 72, 73, 0, 0, 0 }, Load(12, "hall", new DateTime(2024, 3, 4), 2, Common.Measurement.fastdBC).Yvalues);
            Assert.Equal(new double[] { 0, 1, 2, 0, 0, 0, 0 }, Load(12, "hall", new DateTime(2024, 3, 4), 2, Common.Measurement.peaksAbove105).Yvalues);
            db.RemoveDevice("hall", 12);
        }

        [Fact]
        public void CsvFilesOfEachLayoutGoToTheirOwnDestinationAndTheMeterLayoutToTheDatabase()
        {
            var db = Common.MeasurementDatabase;
            db.RemoveDevice("room", 7);
            foreach (string dev in new[] { "desk_3", "hall_5", "other_1", "room_7" })
            {
                if (Directory.Exists(Common.DataDir + "USB\\" + dev))
                    Directory.Delete(Common.DataDir + "USB\\" + dev, true);
            }
            // As selected on the stick, in name order: high-resolution first layout, a minute log,
            // an unknown layout, the meter's own high-resolution layout.
            var sources = new[] { "desk_3-2024-03-04.csv", "hall_5-2024-03-06.csv", "other_1-2024-03-04.csv", "room_7-2024-03-04.csv" }.Select(Input).ToList();
            var destinations = sources.Select(s => Common.DataDir + Helpers.GetFileAndSubDir(Path.GetFileNameWithoutExtension(s), "USB") + ".csv").ToList();

            var info = Import("DataFileCsv", sources, destinations);

            Assert.Equal(new[] { "It seems that there are no valid measurements in this file" }, info);
            Assert.False(Directory.Exists(Common.DataDir + "USB\\other_1"));
            // The minute log is copied as it is.
            Assert.Equal(File.ReadAllText(sources[1]), File.ReadAllText(Common.DataDir + "USB\\hall_5\\hall_5-2024-03-06.csv"));
            Assert.Single(Directory.GetFiles(Common.DataDir + "USB\\hall_5"));
            // Rows every 10 s from 10:00:00 to 10:03:00 are reduced to minutes; a minute is closed
            // by the first row of the next, so the maxima of 10:00 to 10:02 are stamped 10:01 to
            // 10:03.
            string sep = Helpers.GetCulture().TextInfo.ListSeparator;
            var desk = File.ReadAllLines(Common.DataDir + "USB\\desk_3\\desk_3-2024-03-04.csv");
            Assert.Equal(Common.LogHeaderSlow, desk[0]);
            Assert.Equal(4, desk.Length);
            Assert.Equal(new DateTime(2024, 3, 4, 10, 1, 0).ToLongTimeString(), desk[1].Split(new[] { sep }, StringSplitOptions.None)[1]);
            Assert.Equal(65.0.ToString("0.0", Helpers.GetCulture()), desk[1].Split(new[] { sep }, StringSplitOptions.None)[3]);
            Assert.Equal(77.0.ToString("0.0", Helpers.GetCulture()), desk[3].Split(new[] { sep }, StringSplitOptions.None)[3]);
            Assert.Equal(4, File.ReadAllLines(Common.DataDir + "USB\\room_7\\room_7-2024-03-04.csv").Length);

            // The meter's layout names its device in a column: "room_7" is device room, id 7.
            Assert.Contains(db.GetDevices(), d => d.UniqueId == "7" && d.Name == "room");
            var laf = Load(7, "room", new DateTime(2024, 3, 4), 1, Common.Measurement.fastdBA);
            Assert.Equal(new double[] { 65, 71, 77 }, laf.Yvalues);
            Assert.Equal(new DateTime(2024, 3, 4, 10, 3, 0), DateTime.FromOADate(laf.Xvalues[2]));
            // LAeq over the minute by energy: LAeq,1s 58..63 dB in 10:00.
            double energy = Enumerable.Range(58, 6).Average(v => Math.Pow(10, v / 10.0));
            Assert.Equal(10 * Math.Log10(energy), Load(7, "room", new DateTime(2024, 3, 4), 1, Common.Measurement.leq1min).Yvalues[0], 1);
            db.RemoveDevice("room", 7);
        }
    }
}

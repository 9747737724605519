/*
 * Checks that old per-day device folders are imported in two ways: through CsvImporter into the
 * measurement database, and by calling the internal DataFileCsv loader directly. The first test
 * copies a test folder into the data directory, reloads the legacy device list and clears that
 * device from the database. It then imports the device and waits for the closing "ALL" report.
 * Finally it reads four measurement types back over 7 to 9 March. The second test loads one day's
 * file, then writes a porch folder holding only 12 March to show that a day without a file adds
 * nothing.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms.DataVisualization.Charting;
using ElreTec.Controller.Database;
using ElreTec.Model;
using Xunit;

namespace Tests
{
    public class LegacyImportTests
    {
        /// <summary>
        /// Copies only the top-level files of the folder and overwrites files of the same name;
        /// subfolders are not copied.
        /// </summary>
        static void CopyFolder(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string file in Directory.GetFiles(from))
                File.Copy(file, Path.Combine(to, Path.GetFileName(file)), true);
        }

        /// <summary>
        /// The import dialog's job: a device of the old library folders (one minute file a day) is
        /// read day by day through MeasurementsLoader into the database.
        /// </summary>
        [Fact]
        public void LegacyFolderIsImportedDayByDayIntoTheDatabase()
        {
            CopyFolder(MeasurementImportTests.Input("Legacy/Wireless/yard"), Common.DataDir + "Wireless\\yard");
            // Runs after the copy so that the legacy device list includes the yard folder.
            Library.LoadLibraryDevicesLegacy();
            var yard = Library.LibraryDevicesLegacy.Single(d => d.Name == "yard");
            Assert.False(yard.ConnectedOnUsb);
            int id = int.Parse(yard.UniqueId);
            // Clears any earlier import of this device, so the series loaded later hold only this
            // run's rows.
            Common.MeasurementDatabase.RemoveDevice("yard", id);

            var finished = new ManualResetEventSlim();
            var reported = new List<string>();
            var importer = new CsvImporter();
            // The callback can run on another thread, so the list is locked; the "ALL" report
            // closes the whole import and releases the wait below.
            importer.ImportDevices(new List<string> { yard.UniqueId }, (uid, percent) =>
            {
                lock (reported) reported.Add(uid + " " + percent);
                if (uid == "ALL") finished.Set();
            });
            Assert.True(finished.Wait(60000));
            Assert.False(importer.IsBusy());
            // With one device, the reports expected are 50 and 100 for that device, then ALL 100.
            Assert.Equal(new[] { yard.UniqueId + " 50", yard.UniqueId + " 100", "ALL 100" }, reported);

            Assert.Contains(Common.MeasurementDatabase.GetDevices(), d => d.UniqueId == yard.UniqueId && d.Name == "yard");
            var device = new List<Library.KnownLibraryDevice> { new Library.KnownLibraryDevice { UniqueId = yard.UniqueId, Name = "yard", MeasPointName = "" } };
            var types = new List<Common.Measurement> { Common.Measurement.leq1min, Common.Measurement.leq60min, Common.Measurement.fastdBA, Common.Measurement.peaksAbove105 };
            // The range 7 to 9 March, over the full day, yields six minutes: three on 7 March and
            // three on 8 March.
            var loaded = Common.MeasurementDatabase.LoadMeasurements(device, new DateTime(2024, 3, 7), new DateTime(2024, 3, 9), TimeSpan.Zero, new TimeSpan(23, 59, 59), types).Single();
            Assert.Equal(new double[] { 55, 56, 57, 65, 66, 67 }, loaded.MeasurementsFromType(Common.Measurement.leq1min).Yvalues);
            Assert.Equal(new DateTime(2024, 3, 8, 12, 2, 0), DateTime.FromOADate(loaded.MeasurementsFromType(Common.Measurement.leq1min).Xvalues.Last()));
            Assert.Equal(new double[] { 60, 61, 62, 70, 71, 72 }, loaded.MeasurementsFromType(Common.Measurement.fastdBA).Yvalues);
            // The empty LAeq,15min cell of 8 March 12:01 leaves the columns after it in place.
            Assert.Equal(new double[] { 53, 53, 53, 63, 63, 63 }, loaded.MeasurementsFromType(Common.Measurement.leq60min).Yvalues);
            // The peak counter is kept per minute, so each day's three minutes carry 0, 1 and 2.
            Assert.Equal(new double[] { 0, 1, 2, 0, 1, 2 }, loaded.MeasurementsFromType(Common.Measurement.peaksAbove105).Yvalues);
            // Removes the imported device from the database; the copied folder stays in the data
            // directory.
            Common.MeasurementDatabase.RemoveDevice("yard", id);
        }

        /// <summary>
        /// The old library folders read straight from their files: a day's load of every column
        /// keeps the columns after an empty cell in place, and a day without a file adds nothing
        /// to a series of several days.
        /// </summary>
        [Fact]
        public void LegacyFilesAreReadStraightFromTheDeviceFolder()
        {
            // DataFileCsv is internal, so it is looked up by name in the assembly that holds
            // Common and called by reflection.
            Type type = typeof(Common).Assembly.GetType("ElreTec.Controller.DataFileCsv");
            object csv = Activator.CreateInstance(type);
            var all = new Library.DeviceMeasurements();
            Assert.True((bool)type.GetMethod("LoadAllMeasurements").Invoke(csv, new object[] { MeasurementImportTests.Input("Legacy/Wireless/yard/yard-2024-03-08.csv"), all, new DateTime(2024, 3, 8), TimeSpan.Zero, new TimeSpan(23, 59, 59) }));
            Assert.Equal(new double[] { 63, 63, 63 }, all.MeasurementsFromType(Common.Measurement.leq60min).Yvalues);

            // The test lines use the culture's list separator, so the loader splits them as it
            // splits the program's own files.
            string sep = ElreTec.Controller.Helpers.GetCulture().TextInfo.ListSeparator;
            Directory.CreateDirectory(Common.DataDir + "Wireless\\porch");
            File.WriteAllLines(Common.DataDir + "Wireless\\porch\\porch-2024-03-12.csv", new[] { "Date;Time;Ms;LAeq1min", "2024-03-12;12:00:00;0;55", "2024-03-12;12:01:00;0;56" }.Select(l => l.Replace(";", sep)));
            // 11 March has no file in the porch folder, so only 12 March's two values come back.
            var dates = new List<DateTime> { new DateTime(2024, 3, 11), new DateTime(2024, 3, 12) };
            var points = (Collection<DataPoint>)type.GetMethod("LoadFromDevice").Invoke(csv, new object[] { new KnownDevice { Name = "porch", ConnectedOnUsb = false }, dates, TimeSpan.Zero, new TimeSpan(23, 59, 59), Common.Measurement.leq1min });
            Assert.Equal(new double[] { 55, 56 }, points.Select(p => p.YValues[0]));
            Directory.Delete(Common.DataDir + "Wireless\\porch", true);
        }
    }
}

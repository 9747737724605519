using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using ElreTec.Controller.Database;
using ElreTec.Model;
using Xunit;

namespace Tests
{
    public class LegacyImportTests
    {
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
            Library.LoadLibraryDevicesLegacy();
            var yard = Library.LibraryDevicesLegacy.Single(d => d.Name == "yard");
            Assert.False(yard.ConnectedOnUsb);
            int id = int.Parse(yard.UniqueId);
            // Removes rows from an earlier run first so the loaded values below hold only this
            // import.
            Common.MeasurementDatabase.RemoveDevice("yard", id);

            var finished = new ManualResetEventSlim();
            var reported = new List<string>();
            var importer = new CsvImporter();
            importer.ImportDevices(new List<string> { yard.UniqueId }, (uid, percent) =>
            {
                lock (reported) reported.Add(uid + " " + percent);
                if (uid == "ALL") finished.Set();
            });
            Assert.True(finished.Wait(60000));
            Assert.False(importer.IsBusy());
            // Each device reports 50 and then 100. "ALL 100" comes last and is the only signal
            // that the import is done.
            Assert.Equal(new[] { yard.UniqueId + " 50", yard.UniqueId + " 100", "ALL 100" }, reported);

            Assert.Contains(Common.MeasurementDatabase.GetDevices(), d => d.UniqueId == yard.UniqueId && d.Name == "yard");
            var device = new List<Library.KnownLibraryDevice> { new Library.KnownLibraryDevice { UniqueId = yard.UniqueId, Name = "yard", MeasPointName = "" } };
            var types = new List<Common.Measurement> { Common.Measurement.leq1min, Common.Measurement.leq60min, Common.Measurement.fastdBA, Common.Measurement.peaksAbove105 };
            // Loads all of 7 to 9 March. Six values come back, three per imported day, and the
            // last is at 8 March 12:02.
            var loaded = Common.MeasurementDatabase.LoadMeasurements(device, new DateTime(2024, 3, 7), new DateTime(2024, 3, 9), TimeSpan.Zero, new TimeSpan(23, 59, 59), types).Single();
            Assert.Equal(new double[] { 55, 56, 57, 65, 66, 67 }, loaded.MeasurementsFromType(Common.Measurement.leq1min).Yvalues);
            Assert.Equal(new DateTime(2024, 3, 8, 12, 2, 0), DateTime.FromOADate(loaded.MeasurementsFromType(Common.Measurement.leq1min).Xvalues.Last()));
            Assert.Equal(new double[] { 60, 61, 62, 70, 71, 72 }, loaded.MeasurementsFromType(Common.Measurement.fastdBA).Yvalues);
            // The empty LAeq,15min cell of 8 March 12:01 leaves the columns after it in place.
            Assert.Equal(new double[] { 53, 53, 53, 63, 63, 63 }, loaded.MeasurementsFromType(Common.Measurement.leq60min).Yvalues);
            // peaksAbove105 counts 0, 1, 2 on each of the two days.
            Assert.Equal(new double[] { 0, 1, 2, 0, 1, 2 }, loaded.MeasurementsFromType(Common.Measurement.peaksAbove105).Yvalues);
            Common.MeasurementDatabase.RemoveDevice("yard", id);
        }
    }
}

/*
 * Tests removing known devices from the device page and moving the known-device list through .se3
 * files. Devices are seeded into Common's shared known list and measurement database, and a
 * MyDevices page is built over them. Deletion clicks a row's delete button while a WinForms timer
 * answers the SEdialog questions, and a queued synchronization context runs the page's posted
 * continuations. Because all this state is static and shared, each test's finally block removes
 * every id it added.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ElreTec.Model;
using ElreTec.View;
using Xunit;

namespace Tests
{
    public class MyDevicesTests
    {
        /// <summary>
        /// Holds posted callbacks in a queue instead of running them, so the page's await
        /// continuations run only when RunPosted is called on the test thread.
        /// </summary>
        class PumpedContext : SynchronizationContext
        {
            readonly System.Collections.Concurrent.ConcurrentQueue<Action> _posted = new System.Collections.Concurrent.ConcurrentQueue<Action>();

            public override void Post(SendOrPostCallback d, object state)
            {
                _posted.Enqueue(() => d(state));
            }

            public void RunPosted()
            {
                // Callbacks posted while the queue is being drained are also run before this
                // returns.
                while (_posted.TryDequeue(out Action a))
                    a();
            }
        }

        /// <summary>
        /// RemoveDevice before AddDevice makes the device start without an earlier run's database
        /// entry.
        /// </summary>
        static void AddDeviceWithMeasurements(string name, int id, string point = "")
        {
            Common.AddKnownDevice(new KnownDevice { Name = name, MeasPointName = point, UniqueId = id.ToString() });
            Common.MeasurementDatabase.RemoveDevice(name, id);
            Common.MeasurementDatabase.AddDevice(name, id);
            var stored = new Library.DeviceMeasurements { Id = id.ToString(), Name = name };
            // Three readings of 55 at 09:00, 09:01 and 09:02 on one day give exactly one available
            // date, which the test checks with Assert.Single.
            for (int m = 0; m < 3; m++)
                stored.MeasurementsFromType(Common.Measurement.leq1min).Add(new DateTime(2024, 3, 9, 9, m, 0).ToOADate(), 55);
            Common.MeasurementDatabase.AddSlowMeasurements(new List<Library.DeviceMeasurements> { stored });
        }

        static List<string> Rows(MyDevices page)
        {
            return All(page).OfType<RemovableListItem>().Select(r => r.ItemText).ToList();
        }

        static IEnumerable<Control> All(Control c)
        {
            // Depth-first: each child is followed by all of its descendants, at any depth.
            return c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x)));
        }

        /// <summary>
        /// Presses a row's delete button and answers the two questions that follow ("Remove
        /// device?", "Remove measurements also?") as the user would, pumping messages until the
        /// page has dropped the row.
        /// </summary>
        static void Delete(MyDevices page, string name, DialogResult measurementsAlso)
        {
            // The first visible dialog gets OK (remove the device); the second gets the caller's
            // answer about the measurements.
            var answers = new Queue<DialogResult>(new[] { DialogResult.OK, measurementsAlso });
            // The page's awaits come back to this thread, as to the program's one UI thread (Mono's
            // WinForms context posts to the first thread that used WinForms).
            var context = SynchronizationContext.Current;
            var pumped = new PumpedContext();
            // Without this, WinForms could install its own context when the timer is created and
            // replace the pumped one. The finally block sets it back.
            WindowsFormsSynchronizationContext.AutoInstall = false;
            SynchronizationContext.SetSynchronizationContext(pumped);
            // The timer only ticks while DoEvents pumps messages in the loop below, so dialogs are
            // answered between pumps.
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                // LastOrDefault picks the newest visible dialog, so the second question is
                // answered rather than the first.
                var dialog = Application.OpenForms.OfType<SEdialog>().LastOrDefault(f => f.Visible);
                if (dialog != null && answers.Count > 0)
                    dialog.DialogResult = answers.Dequeue();
            };
            try
            {
                timer.Start();
                var row = All(page).OfType<RemovableListItem>().Single(r => r.ItemText == name);
                // The delete button is the row's only Button that is not a DoubleClickButton;
                // Single throws if there are none or several.
                ViewControlTests.Raise(All(row).OfType<Button>().Single(b => !(b is DoubleClickButton)), "OnClick", EventArgs.Empty);
                var until = DateTime.Now.AddSeconds(20);
                // The loop runs until the row is gone and both answers are used. After 20 seconds
                // it gives up and lets the assertion below fail.
                while ((Rows(page).Contains(name) || answers.Count > 0) && DateTime.Now < until)
                {
                    Application.DoEvents();
                    pumped.RunPosted();
                    Thread.Sleep(10);
                }
            }
            finally
            {
                // The context and AutoInstall are restored even when the click or the wait throws.
                timer.Dispose();
                SynchronizationContext.SetSynchronizationContext(context);
                WindowsFormsSynchronizationContext.AutoInstall = true;
            }
            Assert.DoesNotContain(name, Rows(page));
        }

        [Fact]
        public void DeviceIsRemovedWithOrWithoutItsMeasurements()
        {
            AddDeviceWithMeasurements("Removable A", 9201);
            AddDeviceWithMeasurements("Removable B", 9202);
            AddDeviceWithMeasurements("Removable C", 9203, "Hall C");
            var page = new MyDevices();
            // Reading Handle creates the page's window before its rows are read and deleted.
            var handle = page.Handle;
            try
            {
                Assert.Contains("Removable A", Rows(page));
                Assert.Contains("Removable B", Rows(page));

                // With Cancel, the device is forgotten in memory and in the known-device file. Its
                // database entry and its one date of measurements stay.
                Delete(page, "Removable A", DialogResult.Cancel);
                Assert.DoesNotContain(Common.KnownDevices, d => d.UniqueId == "9201");
                Assert.DoesNotContain(Common.LoadKnownDevices(Common.KnownDeviceFile), d => d.UniqueId == "9201");
                Assert.Contains(Common.MeasurementDatabase.GetDevices(), d => d.UniqueId == "9201");
                Assert.Single(Common.MeasurementDatabase.GetAvailableDates("9201"));

                // With OK, the device is also dropped from the database and from the library,
                // along with its table.
                Delete(page, "Removable B", DialogResult.OK);
                Assert.DoesNotContain(Common.KnownDevices, d => d.UniqueId == "9202");
                Assert.DoesNotContain(Common.MeasurementDatabase.GetDevices(), d => d.UniqueId == "9202");
                Assert.DoesNotContain(Library.LibraryDevices, d => d.UniqueId == "9202");
                // Its table went with it.
                Assert.Empty(Common.MeasurementDatabase.GetAvailableDates("9202"));

                // The row of a device with a measuring point shows the point's name.
                Delete(page, "Hall C", DialogResult.OK);
                Assert.DoesNotContain(Common.KnownDevices, d => d.UniqueId == "9203");
                Assert.Empty(Common.MeasurementDatabase.GetAvailableDates("9203"));
            }
            finally
            {
                LibraryTests.Unsubscribe(page, typeof(Common));
                LibraryTests.Unsubscribe(page, typeof(Library));
                page.Dispose();
                // Every seeded id and name is removed whether or not its delete step succeeded.
                Common.RemoveKnownDevice("9201");
                Common.RemoveKnownDevice("9202");
                Common.RemoveKnownDevice("9203");
                Common.MeasurementDatabase.RemoveDevice("Removable A", 9201);
                Common.MeasurementDatabase.RemoveDevice("Removable B", 9202);
                Common.MeasurementDatabase.RemoveDevice("Removable C", 9203);
            }
        }

        /// <summary>
        /// "Export device list" writes the ticked known devices to a .se3 file; "Import device
        /// list" reads one and adds the ticked devices to the known ones.
        /// </summary>
        [Fact]
        public void DeviceListIsExportedToAndImportedFromASe3File()
        {
            // The Guid keeps each run's file apart; the finally block deletes it.
            string se3 = Path.Combine(Path.GetTempPath(), "device list " + Guid.NewGuid() + ".se3");
            try
            {
                Common.AddKnownDevice(new KnownDevice { Name = "Listed meter", UniqueId = "9301", WirelessId = 4 });
                var export = new ImportDevicesDialog();
                // The export dialog lists all known devices, and GetSelectedDevices returns the
                // ticked ones, including 9301.
                export.SetExportDialog();
                export.LoadAllDevices();
                Common.SaveDeviceList(se3, export.GetSelectedDevices());
                // Removed here so that only the import can bring 9301 back.
                Common.RemoveKnownDevice("9301");

                var import = new ImportDevicesDialog();
                import.LoadDeviceList(se3);
                foreach (KnownDevice d in import.GetSelectedDevices().Where(d => d.UniqueId == "9301"))
                    Common.AddKnownDevice(d);
                // A WirelessId of 4, read back from the saved file, shows the field came through
                // export, import and save.
                Assert.Equal(4, Common.LoadKnownDevices(Common.KnownDeviceFile).Single(d => d.UniqueId == "9301").WirelessId);

                // A list that could not be read at load is read again before the next add saves it.
                using (File.Open(Common.KnownDeviceFile, FileMode.Open, FileAccess.Read, FileShare.None))
                    Common.LoadLocalKnownDevices();
                // The exclusive handle is closed by now. The next check shows that 9301, known
                // before the failed load, is still in the file this add writes.
                Common.AddKnownDevice(new KnownDevice { Name = "Next meter", UniqueId = "9302" });
                Assert.Contains(Common.LoadKnownDevices(Common.KnownDeviceFile), d => d.UniqueId == "9301");

                // The example list of two meters.
                import.LoadDeviceList(MeasurementImportTests.Input("devices.se3"));
                // The example file's two devices come out in file order, each as name and id.
                Assert.Equal(new[] { "Hall (12)", "Yard (7)" }, import.GetSelectedDevices().Select(d => d.Name + " (" + d.UniqueId + ")"));
            }
            finally
            {
                // Both ids are removed even if an assertion failed before they were.
                Common.RemoveKnownDevice("9301");
                Common.RemoveKnownDevice("9302");
                File.Delete(se3);
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ElreTec;
using ElreTec.Model;
using ElreTec.View;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The data jobs of the main window's side menu, run from the window as Program builds it:
    /// import from a USB stick, the data folder shown, legacy folders imported.
    /// </summary>
    public class DataJobTests
    {
        static void Until(Func<bool> done)
        {
            for (int i = 0; i < 300 && !done(); i++)
                Thread.Sleep(100);
            Assert.True(done());
        }

        static void CopyFolder(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string file in Directory.GetFiles(from))
                File.Copy(file, Path.Combine(to, Path.GetFileName(file)), true);
        }

        /// <summary>
        /// "Import Data From USB": the files chosen in the file dialog go each to its own importer,
        /// the meter's log (.ear) and the meter's CSV layout both into the database.
        /// </summary>
        [Fact]
        public void FilesChosenOnTheStickAreImportedIntoTheDatabase()
        {
            var db = Common.MeasurementDatabase;
            db.RemoveDevice("hall", 12);
            db.RemoveDevice("room", 7);
            try
            {
                using (var main = new MainWindow())
                {
                    main.Window.WirelessUp();
                    main.Window.Page("LiveMultiple");
                    // The dialog opens on the data folder (no removable drive here): the user goes
                    // to the stick's folder, then picks two files.
                    string closed = main.Window.ChooseAnswering(Sidemenu.MenuItems.FileImport,
                        Path.GetFullPath("MeasurementFiles"), "\"hall_12-2024-03-04.ear\" \"room_7-2024-03-04.csv\"");
                    Assert.Equal("", closed);
                    Until(() => MainWindowJobs.Rows("12") == 7 && MainWindowJobs.Rows("7") == 3);
                }
                Assert.Equal(new[] { new DateTime(2024, 3, 4), new DateTime(2024, 3, 5) }, db.GetAvailableDates("12").OrderBy(d => d));
                Assert.Contains(db.GetDevices(), d => d.UniqueId == "7" && d.Name == "room");
            }
            finally
            {
                db.RemoveDevice("hall", 12);
                db.RemoveDevice("room", 7);
            }
        }

        /// <summary>
        /// "Show measurements in folder" hands the data folder to the desktop's opener; here an
        /// opener of the test's own, first on the path, notes what it was given.
        /// </summary>
        [Fact]
        public void DataFolderIsHandedToTheDesktopsOpener()
        {
            using (var opener = new DesktopOpener())
            {
                using (var main = new MainWindow())
                {
                    main.Window.WirelessUp();
                    main.Window.Page("LiveMultiple");
                    Assert.Equal("", main.Window.ChooseAnswering(Sidemenu.MenuItems.ShowInFolder));
                    Until(() => opener.Opened != null);
                }
                Assert.Equal(Path.GetFullPath("data") + "/", opener.Opened);
            }
        }

        /// <summary>
        /// "Import legacy measurements" (the basic menu's Advanced item, run through the main
        /// window's menu handler): the ticked device folders of the old library are imported. The
        /// office's minute file is one the program wrote with a culture whose list separator is
        /// ',' (American dates and times).
        /// </summary>
        [Fact]
        public void LegacyFoldersAreImportedThroughTheImportDialog()
        {
            var db = Common.MeasurementDatabase;
            Action remove = () =>
            {
                foreach (var d in db.GetDevices().Where(d => d.Name == "yard" || d.Name == "office").ToList())
                    db.RemoveDevice(d.Name, int.Parse(d.UniqueId));
            };
            remove();
            CopyFolder(MeasurementImportTests.Input("Legacy/Wireless/yard"), Common.DataDir + "Wireless\\yard");
            CopyFolder(MeasurementImportTests.Input("Legacy/USB/office"), Common.DataDir + "USB\\office");
            try
            {
                using (var main = new MainWindow())
                {
                    main.Window.Handle(Sidemenu.MenuItems.ImportLegacy);
                    Assert.Equal("Import finished.", main.Window.ImportLegacy("yard", "office"));
                }
                var yard = db.GetDevices().Single(d => d.Name == "yard");
                Assert.Equal(new[] { new DateTime(2024, 3, 7), new DateTime(2024, 3, 8) }, db.GetAvailableDates(yard.UniqueId).OrderBy(d => d));
                var office = db.GetDevices().Single(d => d.Name == "office");
                office.MeasPointName = "";
                var leq = db.LoadMeasurements(new List<Library.KnownLibraryDevice> { office }, new DateTime(2024, 3, 4), new DateTime(2024, 3, 5),
                    TimeSpan.Zero, new TimeSpan(23, 59, 59), new List<Common.Measurement> { Common.Measurement.leq1min }).Single().MeasurementsFromType(Common.Measurement.leq1min);
                Assert.Equal(new[] { 60.8, 66.8, 72.8 }, leq.Yvalues.Select(v => Math.Round(v, 1)));
                Assert.Equal(new DateTime(2024, 3, 4, 10, 1, 0), DateTime.FromOADate(leq.Xvalues[0]));
            }
            finally
            {
                remove();
                Directory.Delete(Common.DataDir + "USB\\office", true);
            }
        }
    }

    public sealed partial class WindowDriver
    {
        /// <summary>
        /// Runs a side-menu item through the main window's menu handler, as the item does (for
        /// items that the menu shown hides).
        /// </summary>
        public void Handle(Sidemenu.MenuItems item)
        {
            MainWindowJobs.Handle(_form, item);
            Wait(() => false, 200);
        }

        /// <summary>
        /// Chooses the item and answers the dialogs it opens as a user does: a file dialog gets
        /// the texts in turn typed into its file name box, each followed by Open (a folder opens
        /// it, names choose files in it), and is cancelled when none is left; any other dialog
        /// (a message box) is closed. The titles of the dialogs closed so, and the errors the job
        /// reports within 2 s, come back.
        /// </summary>
        public string ChooseAnswering(Sidemenu.MenuItems item, params string[] typed)
        {
            var answers = new Queue<string>(typed);
            var closed = new List<string>();
            var timer = new System.Windows.Forms.Timer { Interval = 300 };
            timer.Tick += (s, e) =>
            {
                foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Modal).ToList())
                {
                    var name = All(dialog).OfType<ComboBox>().FirstOrDefault(c => c.DropDownStyle == ComboBoxStyle.DropDown);
                    var open = All(dialog).OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == "Open");
                    if (name != null && open != null && answers.Count > 0)
                    {
                        name.Text = answers.Dequeue();
                        open.PerformClick();
                    }
                    else
                    {
                        closed.Add(dialog.Text);
                        dialog.DialogResult = DialogResult.Cancel;
                    }
                }
            };
            ProgressIndicator.StringCallback onError = text => { lock (closed) closed.Add(text); };
            ProgressIndicator.OnErrorCallback += onError;
            timer.Start();
            try
            {
                Choose(item);
                Wait(() => false, 2000);
            }
            finally
            {
                timer.Dispose();
                ProgressIndicator.OnErrorCallback -= onError;
            }
            return string.Join("\n", closed);
        }

        /// <summary>
        /// In the open import dialog, ticks the devices of these names alone, presses Import and
        /// waits for the import's end (60 s at most); the dialog's status comes back.
        /// </summary>
        public string ImportLegacy(params string[] names)
        {
            var dialog = Application.OpenForms.OfType<ImportDialog>().Single();
            var list = All(dialog).OfType<CheckedListBox>().Single();
            for (int i = 0; i < list.Items.Count; i++)
                list.SetItemChecked(i, names.Any(n => ((string)list.Items[i]).StartsWith(n + " (")));
            ((Button)Find(dialog, c => c is Button && c.Text == "Import")).PerformClick();
            var status = Find(dialog, c => c.Name == "lblStatus");
            Wait(() => status.Text == "Import finished.", 60000);
            dialog.Close();
            return status.Text;
        }
    }
}

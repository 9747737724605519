/*
 * Drives the program's dialogs by setting their controls as a user would, then checks what each
 * hands back or writes: login details, noise limits, daily limits, a quick report, an exported
 * device list and the legacy folder import. The last two tests write files under the test folders
 * and delete them in finally blocks, whether or not the asserts pass.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ElreTec.Model;
using ElreTec.Model.Reporting;
using Common = ElreTec.Model.Common;
using ElreTec.View;
using Xunit;

namespace Tests
{
    public class PageDialogTests
    {
        [Fact]
        public void LoginDialogRefillsThePasswordOnlyWhenKeptAndHandsBackWhatWasTyped()
        {
            var dlg = new LoginDialog();
            // Ordering by UseSystemPasswordChar puts the plain box first, so boxes[0] is the user
            // name and boxes[1] the password; the dialog must hold exactly these two text boxes.
            var boxes = dlg.Controls.OfType<TextBox>().OrderBy(b => b.UseSystemPasswordChar).ToList();
            var keep = dlg.Controls.OfType<CheckBox>().Single();

            // With KeepSignedIn false the password box stays empty even though a password is
            // given.
            dlg.SetContent(new Common.LoginDetails { Username = "ann", Password = "secret", KeepSignedIn = false });
            Assert.Equal("ann", boxes[0].Text);
            Assert.Equal("", boxes[1].Text);

            dlg.SetContent(new Common.LoginDetails { Username = "ann", Password = "secret", KeepSignedIn = true });
            Assert.Equal("secret", boxes[1].Text);

            // The user name comes back trimmed ("bob"), while the password comes back as typed,
            // inner space included.
            boxes[0].Text = " bob ";
            boxes[1].Text = "pw 2";
            keep.Checked = false;
            var typed = dlg.GetContent();
            Assert.Equal("bob", typed.Username);
            Assert.Equal("pw 2", typed.Password);
            Assert.False(typed.KeepSignedIn);
        }
    
        [Fact]
        public void NoiseLimitsDialogHandsBackTheLimitsAndTheMeasurementEvenOneOutsideItsList()
        {
            var dlg = new NoiseLimitsDialog();
            dlg.ShowGreenButon(false);
            // The asserts read 55 back as the yellow limit and 70 as the red one.
            dlg.SetLimits(0, 55, 70);
            dlg.SetMeasurement(Common.Measurement.leq15min);
            Assert.Equal((55f, 70f), (dlg.GetValue(Common.LED.Yellow), dlg.GetValue(Common.LED.Red)));
            Assert.Equal(Common.Measurement.leq15min, dlg.GetMeasurement());

            // The test name says lceq1min lies outside the dialog's measurement list;
            // GetMeasurement still returns it.
            dlg.SetMeasurement(Common.Measurement.lceq1min);
            Assert.Equal(Common.Measurement.lceq1min, dlg.GetMeasurement());
        }

        [Fact]
        public void DailyLimitsEditedComeBackAsANewObjectAndHiddenPenaltiesAreKept()
        {
            // Only NightPenalty is set. The other values asserted below (evening penalty 5, Sunday
            // night from 22:00, Saturday evening from 14:00) are the ones a new
            // DailyLimitsDetailed starts with.
            var given = new DailyLimitsDetailed { NightPenalty = 7 };
            var dlg = new DailyLimitsDialogDetails { DailyLimits = given };
            // With the penalties hidden, the given NightPenalty of 7 must still come back
            // unchanged.
            dlg.ShowPenalty(false);
            var table = dlg.Controls.OfType<NoFlickerTableLayout>().Single();
            // Saturday's evening start and limit (row 2; columns 2 and 5).
            ((DateTimePicker)table.GetControlFromPosition(2, 2)).Value = DateTime.Today.AddHours(15.5);
            ((NumericUpDown)table.GetControlFromPosition(5, 2)).Value = 43;

            // Reading DailyLimits builds a new object from the controls. The given one keeps its
            // 14:00 start, as the last assert checks.
            var edited = dlg.DailyLimits;
            // 15.5 hours after midnight in the picker reads back as 15:30.
            Assert.Equal(new TimeSpan(15, 30, 0), edited.Sat_EveningStart.TimeOfDay);
            Assert.Equal(43f, edited.Sat_EveningLimit);
            Assert.Equal((7f, 5f), (edited.NightPenalty, edited.EveningPenalty));
            Assert.Equal(new TimeSpan(22, 0, 0), edited.Sun_NightStart.TimeOfDay);
            Assert.Equal(new TimeSpan(14, 0, 0), given.Sat_EveningStart.TimeOfDay);
        }

        [Fact]
        public void QuickReportOkWritesTitleAndTickedSectionsIntoTheReportHandedIn()
        {
            // The report spans 1 March 08:00 to 4 March 18:00.
            var report = new PeriodicReport { StartTime = new DateTime(2024, 3, 1, 8, 0, 0), EndTime = new DateTime(2024, 3, 4, 18, 0, 0) };
            report.Sections.Add(new ReportSection { Type = SectionType.DeviceSummary, Measurements = new List<Common.Measurement> { Common.Measurement.leq1min, Common.Measurement.LCpeak } });
            var dlg = new ReportGeneratorSimple { ReportGenerator = report };
            // Check boxes are keyed by their text, so each text must be unique in the dialog.
            var boxes = dlg.Controls.OfType<CheckBox>().ToDictionary(c => c.Text);
            // The box starts ticked because the report handed in already has a DeviceSummary
            // section.
            Assert.True(boxes["Device summary"].Checked);
            boxes["Device summary"].Checked = false;
            boxes["Daily averages"].Checked = true;
            boxes["Lden"].Checked = true;
            dlg.Controls.OfType<TextBox>().Single().Text = "Site A";
            dlg.Show();
            ((Button)dlg.AcceptButton).PerformClick();
            dlg.Close();

            Assert.Equal("Site A", report.Title);
            // After OK only the ticked sections remain: unticking Device summary removed its
            // section. Sorting by enum value makes the check independent of list order.
            Assert.Equal(new[] { SectionType.DayColumns, SectionType.Lden }, report.Sections.Select(x => x.Type).OrderBy(x => x).ToArray());
            // The Daily averages section is written with leq60min as its first measurement.
            Assert.Equal(Common.Measurement.leq60min, report.Sections.Single(x => x.Type == SectionType.DayColumns).Measurements[0]);
            Assert.NotNull(report.Sections.Single(x => x.Type == SectionType.Lden).LimitsDetailed);
        }

        [Fact]
        public void DeviceListExportedFromTheTickedDevicesImportsThemAgain()
        {
            // Resolved against the current directory, so the file sits beside the tests.
            string file = Path.GetFullPath("devices-test.se3");
            var devices = new List<KnownDevice>
            {
                new KnownDevice { Name = "North", UniqueId = "1-2-3" },
                new KnownDevice { Name = "South", UniqueId = "4-5-6" },
                new KnownDevice { Name = "West", UniqueId = "7-8-9" }
            };
            Common.SaveDeviceList(file, devices);
            try
            {
                var dlg = new ImportDevicesDialog();
                dlg.LoadDeviceList(file);
                var list = dlg.Controls.OfType<CheckedListBox>().Single();
                // Unticks index 1, South. GetSelectedDevices then yields North and West, and only
                // those are saved back to the file.
                list.SetItemChecked(1, false);
                Common.SaveDeviceList(file, dlg.GetSelectedDevices());

                // A fresh dialog loading the saved file returns both devices as selected, so
                // nothing is lost on the round trip.
                var again = new ImportDevicesDialog();
                again.LoadDeviceList(file);
                Assert.Equal(new[] { "North", "West" }, again.GetSelectedDevices().Select(d => d.Name));
            }
            finally
            {
                File.Delete(file);
            }
        }
    
        [Fact]
        public void ImportDialogTakesOnlyTheTickedLegacyFoldersIntoTheDatabase()
        {
            // An eight-character random suffix makes the folder names unique, so devices left in
            // the database by earlier runs cannot satisfy the asserts.
            string run = Guid.NewGuid().ToString("N").Substring(0, 8);
            string ticked = "ticked" + run, unticked = "unticked" + run;
            foreach (string name in new[] { ticked, unticked })
            {
                Directory.CreateDirectory(Path.Combine(Common.DataDir + "PC", name));
                // Each legacy folder under DataDir + "PC" gets one CSV named after the folder and
                // a date, copied from the shared test input.
                File.Copy(MeasurementImportTests.Input("room_7-2024-03-04.csv"), Path.Combine(Common.DataDir + "PC", name, name + "-2024-03-04.csv"));
            }
            try
            {
                // Reads the legacy folders before the dialog opens, so its list can include the
                // two just made.
                Library.LoadLibraryDevicesLegacy();
                var dlg = new ImportDialog();
                dlg.Show();
                var list = dlg.Controls.OfType<CheckedListBox>().Single();
                for (int i = 0; i < list.Items.Count; i++)
                    list.SetItemChecked(i, ((string)list.Items[i]).StartsWith(ticked + " "));
                dlg.Controls.OfType<Button>().Single(b => b.Text == "Import").PerformClick();
                var status = dlg.Controls.Find("lblStatus", false).Single();
                // Polls for up to 60 s. DoEvents lets the dialog process its messages, including
                // the status label update, between 20 ms sleeps.
                DateTime end = DateTime.Now.AddSeconds(60);
                while (status.Text != "Import finished." && DateTime.Now < end)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(20);
                }
                dlg.Close();

                // A timeout leaves the status text unchanged, and this assert fails.
                Assert.Equal("Import finished.", status.Text);
                var names = Common.MeasurementDatabase.GetDevices().Select(d => d.Name).ToList();
                Assert.Contains(ticked, names);
                Assert.DoesNotContain(unticked, names);
            }
            finally
            {
                foreach (string name in new[] { ticked, unticked })
                    Directory.Delete(Path.Combine(Common.DataDir + "PC", name), true);
            }
        }
    }
}

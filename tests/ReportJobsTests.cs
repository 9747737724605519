using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ElreTec.Controller;
using ElreTec.Model;
using ElreTec.Model.Reporting;
using ElreTec.View;
using Xunit;
using Common = ElreTec.Model.Common;
using Library = ElreTec.Model.Library;
using Reports = ElreTec.Model.Reporting.Common;

namespace Tests
{
    /// <summary>
    /// The reporting jobs as a user runs them: the e-mail account set on the page of the side
    /// menu's Email item, a periodic report defined on the Reporting page and mailed at its time by
    /// the monitor the main window starts, and the library's one-off report opened in the desktop's
    /// viewer.
    /// </summary>
    public class ReportJobsTests
    {
        /// <summary>
        /// A device in the database with a level every five minutes from yesterday's start until
        /// now.
        /// </summary>
        static void AddMeasuredDevice(int id, string name)
        {
            Common.MeasurementDatabase.AddDevice(name, id);
            var dm = new Library.DeviceMeasurements { Id = id.ToString(), Name = name, MeasPointName = "" };
            for (DateTime t = DateTime.Today.AddDays(-1); t < DateTime.Now; t = t.AddMinutes(5))
            {
                dm.MeasurementsFromType(Common.Measurement.leq1min).Add(t.ToOADate(), 60 + t.Hour % 10);
                dm.MeasurementsFromType(Common.Measurement.LCpeak).Add(t.ToOADate(), 100);
            }
            Common.MeasurementDatabase.AddSlowMeasurements(new List<Library.DeviceMeasurements> { dm });
        }

        [Fact]
        public void ReportDefinedOnTheReportingPageIsMailedAtItsTimeThroughTheAccountOfTheEmailPage()
        {
            const int id = 913101;
            string title = "Hall " + Guid.NewGuid().ToString("N").Substring(0, 8);
            var alarm = Common.EmailAlarmSettingsWireless;
            AddMeasuredDevice(id, "Hall meter");
            Common.AddKnownDevice(new KnownDevice { UniqueId = id.ToString(), Name = "Hall meter", ConnectedOnUsb = false });
            using (var sink = new MailSink())
            {
                var main = new MainWindow();
                try
                {
                    main.Window.ChooseHidden(Sidemenu.MenuItems.Email);
                    Assert.Equal("DefineEmailConfiguration", main.Window.Page("DefineEmailConfiguration"));
                    main.Window.SaveEmailAccount(sink.Port, "ops@example.org");

                    main.Window.WirelessUp();
                    main.Window.Choose(Sidemenu.MenuItems.Reporting);
                    Assert.Equal("DefineReport", main.Window.Page("DefineReport"));
                    if (DateTime.Now.Second > 45)
                        Thread.Sleep((61 - DateTime.Now.Second) * 1000);
                    main.Window.AddReport(title, "team@example.org", id.ToString());
                    // The limits of both dialogs, the device ticked in the list, due this minute.
                    Assert.Equal("65/85 Hall meter team@example.org DeviceSummary LAeq,1min, Lden 66 " + DateTime.Now.ToString("HH:mm"), main.Window.StoredReport(title));

                    for (int i = 0; i < 600 && sink.Mails.Length == 0; i++)
                        Thread.Sleep(100);
                    string mail = Assert.Single(sink.Mails);
                    Assert.Contains("Subject: Noise report from ", mail);
                    Assert.Contains("X-RcptTo: team@example.org", mail);
                    Assert.Contains("(Hall meter)", ReportingTests.PdfText(ReportingTests.Attachment(mail)));

                    // A second later, as the PDF's name holds the time to the second.
                    Thread.Sleep(1000);
                    main.Window.SendNow(title);
                    // The window's thread runs what the sending hands to it (its progress).
                    for (int i = 0; i < 300 && sink.Mails.Length < 2; i++)
                        main.Window.Pump(100);
                    Assert.Equal(2, sink.Mails.Length);
                    Assert.Equal("", main.Window.Errors());
                }
                finally
                {
                    main.Window.RemoveReport(title);
                    main.Dispose();
                    Common.SaveCustomEmailConfig(new Common.EmailConfig { UseDefault = true });
                    Common.EmailAlarmSettingsWireless = alarm;
                    Common.RemoveKnownDevice(id.ToString());
                    Common.MeasurementDatabase.RemoveDevice("Hall meter", id);
                }
            }
        }

        [Fact]
        public void LibraryReportIsWrittenAndOpenedInTheDesktopsViewer()
        {
            const int id = 913102;
            AddMeasuredDevice(id, "Library report meter");
            var opener = new DesktopOpener();
            var page = new LibrarySelect();
            var handle = page.Handle;
            page.IsActive = true;
            var chart = LibraryTests.Field<LibraryChart>(page, "libraryChart1");
            string pdf = null;
            try
            {
                Library.DevicesMeasurements.Clear();
                var dates = LibraryTests.Field<DateSelect>(page, "_selectStartDate");
                LibraryTests.Field<FlowLayoutPanel>(LibraryTests.Field<SelectDevices>(page, "_selectDevices"), "flowLayoutPanel1").Controls.OfType<CheckBox>()
                    .Single(c => ((Library.KnownLibraryDevice)c.Tag).UniqueId == id.ToString()).Checked = true;
                LibraryTests.PumpUntil(() => dates.AvailableDates.Count == 2);
                ViewControlTests.Raise(dates.Controls.OfType<Button>().Single(b => b.Tag is DateTime d && d == DateTime.Today), "OnClick", EventArgs.Empty);
                ViewControlTests.Raise(LibraryTests.Field<Button>(page, "btnLoad"), "OnClick", EventArgs.Empty);
                LibraryTests.PumpUntil(() => chart.AreAnySeriesLoaded());

                PageTests.WhenOpen<ReportGeneratorSimple>(d => ((Button)d.AcceptButton).PerformClick());
                ViewControlTests.Raise(LibraryTests.Field<Button>(page, "btnReport"), "OnClick", EventArgs.Empty);
                LibraryTests.PumpUntil(() => opener.Opened != null);

                pdf = opener.Opened;
                Assert.StartsWith("Alnotor report ", Path.GetFileName(pdf.Replace('\\', '/')));
                Assert.Contains("(Library report meter)", ReportingTests.PdfText(File.ReadAllBytes(pdf)));
            }
            finally
            {
                opener.Dispose();
                if (pdf != null)
                    File.Delete(pdf);
                LibraryTests.Unsubscribe(page, typeof(Library));
                LibraryTests.Unsubscribe(chart, typeof(Library));
                LibraryTests.Unsubscribe(LibraryTests.Field<object>(chart, "realTimeData1"), typeof(Common));
                LibraryTests.Unsubscribe(LibraryTests.Field<object>(chart, "_peaks"), typeof(Common));
                LibraryTests.Unsubscribe(LibraryTests.Field<object>(page, "_selectDevices"), typeof(Library));
                page.Dispose();
                Common.MeasurementDatabase.RemoveDevice("Library report meter", id);
            }
        }
    }

    /// <summary>The reporting pages of the main window, acted on in its domain.</summary>
    public sealed partial class WindowDriver
    {
        /// <summary>
        /// Chooses the item in a hidden drop-down of the side menu, as its click handler does (the
        /// basic menu hides its drop-downs).
        /// </summary>
        public void ChooseHidden(Sidemenu.MenuItems item)
        {
            foreach (var mdd in All(Find(_form, c => c is Sidemenu)).OfType<MenuDropDown>().Where(c => !c.Visible))
                mdd.JumpTo(item);
            Wait(() => false, 200);
        }

        T Shown<T>() where T : Control
        {
            return (T)_form.Controls.OfType<NoFlickerTableLayout>().Single().GetControlFromPosition(1, 1).Controls[0];
        }

        /// <summary>An own account on this machine's mail server (SSL off) and the offline alarm's recipient, saved.</summary>
        public void SaveEmailAccount(int port, string recipient)
        {
            var page = Shown<DefineEmailConfiguration>();
            PageTests.Find<CheckBox>(page, "chkUseDefault").Checked = false;
            PageTests.Find<TextBox>(page, "txtSender").Text = "noise@site.example";
            PageTests.Find<TextBox>(page, "txtPassword").Text = "pw";
            PageTests.Find<TextBox>(page, "txtHost").Text = "127.0.0.1";
            PageTests.Find<NumericUpDown>(page, "numPort").Value = port;
            PageTests.Find<CheckBox>(page, "chkUseSsl").Checked = false;
            PageTests.Find<TextBox>(page, "txtRecipients").Text = recipient;
            PageTests.Click(page, "Save");
        }

        static void ClickCell(DataGridView grid, int column, int row)
        {
            var cell = grid.GetCellDisplayRectangle(column, row, false);
            var at = new MouseEventArgs(MouseButtons.Left, 1, cell.X + cell.Width / 2, cell.Y + cell.Height / 2, 0);
            ViewControlTests.Raise(grid, "OnMouseMove", at);
            ViewControlTests.Raise(grid, "OnMouseDown", at);
            ViewControlTests.Raise(grid, "OnMouseUp", at);
            ViewControlTests.Raise(grid, "OnMouseClick", at);
        }

        /// <summary>
        /// Adds a daily report on the Reporting page, due this minute: its summary and Lden
        /// sections, noise limits 65/85 and a weekday day limit of 66 in their dialogs, a recipient
        /// and a device ticked in the device list.
        /// </summary>
        public void AddReport(string title, string recipient, string deviceId)
        {
            PageTests.WhenOpen<NoiseLimitsDialog>(d =>
            {
                d.SetLimits(0, 65, 85);
                ((Button)d.AcceptButton).PerformClick();
            });
            PageTests.WhenOpen<DailyLimitsDialogDetails>(d =>
            {
                ((NumericUpDown)d.Controls.OfType<NoFlickerTableLayout>().Single().GetControlFromPosition(4, 1)).Value = 66;
                ((Button)d.AcceptButton).PerformClick();
            });
            PageTests.WhenOpen<ReportGeneratorDialog>(d =>
            {
                PageTests.Find<TextBox>(d, "txtName").Text = title;
                PageTests.Find<CheckBox>(d, "chkDeviceAverage").Checked = true;
                PageTests.Find<CheckBox>(d, "chkLden").Checked = true;
                PageTests.Find<Button>(d, "btnDevNoiseLimits").PerformClick();
                PageTests.Find<Button>(d, "btnConfigLden").PerformClick();
                PageTests.Find<DateTimePicker>(d, "dtpStart").Value = DateTime.Now;
                PageTests.Find<DataGridView>(d, "dataGridView1").Rows.Add(recipient);
                var devices = PageTests.Find<DataGridView>(d, "dataGridView2");
                int row = devices.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[2].Value == deviceId).Index;
                ClickCell(devices, 0, row);
                // Clicking the name beside it ends the edit of the box.
                ClickCell(devices, 1, row);
                PageTests.Find<Button>(d, "btnOk").PerformClick();
            });
            PageTests.Click(Shown<DefineReport>(), "Add");
        }

        /// <summary>The report selected in the page's list and "Send now" pressed.</summary>
        public void SendNow(string title)
        {
            var page = Shown<DefineReport>();
            page.Controls.OfType<ListView>().Single().Items.Cast<ListViewItem>().Single(i => i.Text == title).Selected = true;
            PageTests.Click(page, "Send now");
        }

        /// <summary>The report as stored: limits, devices, recipients, sections and time.</summary>
        public string StoredReport(string title)
        {
            Reports.LoadReports();
            PeriodicReport r = Reports.Reports.Single(x => x.Title == title);
            var summary = r.Sections.Single(s => s.Type == SectionType.DeviceSummary);
            var lden = r.Sections.Single(s => s.Type == SectionType.Lden);
            return string.Format("{0}/{1} {2} {3} DeviceSummary {4}, Lden {5} {6:HH:mm}", r.LowerLimit, r.UpperLimit,
                string.Join(",", r.Devices.Select(x => x.Name)), string.Join(",", r.Emails), summary.Measurements[0].TypeDescription(),
                lden.LimitsDetailed.WD_DayLimit, r.GenerateTime);
        }

        /// <summary>Removes the report and the PDFs made of it.</summary>
        public void RemoveReport(string title)
        {
            foreach (PeriodicReport r in Reports.Reports.Where(x => x.Title == title).ToList())
                Reports.RemoveReport(r.Id);
            foreach (string pdf in Directory.GetFiles(Common.CommonGeneratedReportsDir, title + "*"))
                File.Delete(pdf);
        }
    }
}

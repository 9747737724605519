/*
 * Each test builds a report around one meter whose minute levels the first instance writes to the
 * measurement database; the static flag makes later instances skip that step. Reports are then
 * made as PDFs by PdfCreator, or made and mailed by ReportMonitor, and checked through the page
 * text that PdfText pulls out. Every instance first points the e-mail configuration at its own
 * MailSink, and Dispose restores the default configuration. WaitForMails polls the sink, and
 * Attachment decodes the PDF out of a received mail.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using ElreTec.Controller;
using ElreTec.Controller.Reporting;
using ElreTec.Model;
using ElreTec.Model.Reporting;
using Common = ElreTec.Model.Common;
using iTextSharp.text.pdf;
using Xunit;
using static ElreTec.Model.Common;
using static ElreTec.Model.Library;

namespace Tests
{
    /// <summary>
    /// The PDF reports (periodic by ReportMonitor, one-off by PdfCreator) from the local database,
    /// and the mails of reports and offline meters, against the local mail server.
    /// </summary>
    public class ReportingTests : IDisposable
    {
        const int MeterId = 913001;
        static readonly KnownLibraryDevice Meter = new KnownLibraryDevice { UniqueId = MeterId.ToString(), Name = "Report meter" };
        /// <summary>
        /// Static so that it is shared by every instance, since xUnit makes a new instance for each
        /// test; the database is filled only once.
        /// </summary>
        static bool _filled;
        readonly MailSink _mail = new MailSink();

        public ReportingTests()
        {
            // This is set before the early return, so every test mails to this instance's sink,
            // including those that find the data already stored.
            Common.SaveCustomEmailConfig(new Common.EmailConfig { Sender = "noise@site.example", Password = "pw", Host = "127.0.0.1", Port = _mail.Port, UseSSL = false });
            if (_filled)
                return;
            // Four days of minute levels up to now: a daily swing between about 40 and 70 dB.
            var dm = new DeviceMeasurements { Id = Meter.UniqueId, Name = Meter.Name, MeasPointName = "" };
            // One level per minute, starting four days before today's midnight and running up to
            // now.
            for (DateTime t = DateTime.Today.AddDays(-4); t < DateTime.Now; t = t.AddMinutes(1))
            {
                // A sine with a 24-hour period: at 15:00 it gives 55+15·sin(π/2)=70, at 03:00 it
                // gives 40, and at 09:00 it gives 55.
                double level = 55 + 15 * Math.Sin(2 * Math.PI * (t.TimeOfDay.TotalHours - 9) / 24);
                dm.MeasurementsFromType(Measurement.leq1min).Add(t.ToOADate(), level);
                // Hourly levels are written every minute too, because hour-column sections read
                // leq60min.
                dm.MeasurementsFromType(Measurement.leq60min).Add(t.ToOADate(), level);
                // The peaks run 40 dB above the level, so they top out at 110.
                dm.MeasurementsFromType(Measurement.LCpeak).Add(t.ToOADate(), level + 40);
            }
            Common.MeasurementDatabase.AddSlowMeasurements(new List<DeviceMeasurements> { dm });
            // This is set only after the write succeeds, so a failed fill is tried again by the
            // next instance.
            _filled = true;
        }

        public void Dispose()
        {
            Common.SaveCustomEmailConfig(new Common.EmailConfig { UseDefault = true });
            _mail.Dispose();
        }

        /// <summary>
        /// The mails received once count have arrived, or after the timeout.
        /// </summary>
        string[] WaitForMails(int count, int timeoutSeconds = 60)
        {
            // Makes ten 100 ms polls per second, so the default allows 600 polls. It returns
            // whatever has arrived even if fewer than count, so callers must check the length.
            for (int i = 0; i < timeoutSeconds * 10 && _mail.Mails.Length < count; i++)
                Thread.Sleep(100);
            return _mail.Mails;
        }

        /// <summary>
        /// The decoded attachment of a mail: the base64 MIME part after "filename=".
        /// </summary>
        internal static byte[] Attachment(string mail)
        {
            // Only the first "filename=" is used. The part's headers end at the next "\n\n", and
            // the base64 body runs up to the following "--" boundary.
            string part = mail.Substring(mail.IndexOf("filename=", StringComparison.Ordinal));
            part = part.Substring(part.IndexOf("\n\n", StringComparison.Ordinal) + 2);
            // Convert.FromBase64String ignores the line breaks inside the body.
            return Convert.FromBase64String(part.Substring(0, part.IndexOf("--", StringComparison.Ordinal)));
        }

        static PeriodicReport NewReport(string title, params SectionType[] sections)
        {
            // A report for the single test meter with one recipient, written to the temp folder.
            // Its daily window runs from 00:00 to 23:59:01.
            var report = new PeriodicReport
            {
                Title = title,
                Devices = new List<KnownLibraryDevice> { Meter },
                Path = Path.GetTempPath(),
                Emails = new List<string> { "team@example.org" },
                MeasurementsFrom = TimeSpan.Zero,
                MeasurementsTo = new TimeSpan(23, 59, 1),
            };
            foreach (var type in sections)
                report.Sections.Add(new ReportSection
                {
                    Type = type,
                    // As the report dialog sets them: hour columns from hourly levels.
                    Measurements = type == SectionType.HourColumns ? new List<Measurement> { Measurement.leq60min } : new List<Measurement> { Measurement.leq1min, Measurement.LCpeak },
                    LimitsDetailed = new DailyLimitsDetailed()
                });
            return report;
        }

        /// <summary>
        /// Decodes each page's content stream as Windows-1252. Shown strings then appear as PDF
        /// literals in parentheses, which is why the asserts wrap their text in "(...)".
        /// </summary>
        internal static string PdfText(byte[] pdf)
        {
            var reader = new PdfReader(pdf);
            var text = new StringBuilder();
            for (int page = 1; page <= reader.NumberOfPages; page++)
                text.Append(Encoding.GetEncoding(1252).GetString(reader.GetPageContent(page)));
            return text.ToString();
        }

        [Fact]
        public void OneOffReportHoldsEverySectionFromTheDatabase()
        {
            DateTime first = DateTime.Today.AddDays(-3);
            var report = NewReport("Library report", SectionType.DeviceSummary, SectionType.LineChart, SectionType.DayColumns,
                SectionType.HourColumns, SectionType.Lden, SectionType.DailyLineChart);
            report.StartTime = first;
            // Starts at midnight three days ago and ends two days later at 23:59:01, so the report
            // covers three whole days.
            report.EndTime = first.AddDays(2).Add(report.MeasurementsTo);
            report.Filename = "one-off.pdf";

            new PdfCreator().GenerateReport(report, null, false);

            string text = PdfText(File.ReadAllBytes(report.FullPath));
            Assert.Contains("(Library report)", text);
            // The device's lowest and highest minute levels, and its highest peak.
            Assert.Contains("(40.0)", text);
            Assert.Contains("(70.0)", text);
            Assert.Contains("(110.0)", text);
            Assert.Contains("(Device averages [", text);
            Assert.Contains("(Chart [", text);
            Assert.Contains("(Hours)", text);
            Assert.Contains("(Days)", text);
            // The daily chart is expected for the middle day of the three.
            Assert.Contains("(Daily noise: Report meter, " + first.AddDays(1).ToString("dddd, dd MMMM yyyy"), text);
            Assert.Contains("(Report meter: Average from " + first.ToString("yyyy-MM-dd") + " to ", text);
        }

        [Fact]
        public void ReportUpToNowChartsItsLastDayFromTheDayStart()
        {
            var report = NewReport("Up to now", SectionType.DailyLineChart);
            report.StartTime = DateTime.Today.AddDays(-1);
            report.EndTime = DateTime.Now;
            report.Filename = "up-to-now.pdf";

            new PdfCreator().GenerateReport(report, null, false);

            // The last day runs from its 07:00 day start to now.
            DateTime lastDay = DateTime.Now.Hour >= 7 ? DateTime.Today : DateTime.Today.AddDays(-1);
            Assert.Contains("(Daily noise: Report meter, " + lastDay.ToString("dddd, dd MMMM yyyy"), PdfText(File.ReadAllBytes(report.FullPath)));
        }

        /// <summary>
        /// Expects exactly two mails: one from the daily report and one from the weekly report due
        /// today. The weekly report due tomorrow must not send.
        /// </summary>
        [Fact]
        public void MonitorMailsTheDailyAndWeeklyReportsDueThisMinute()
        {
            // Near the end of a minute, it sleeps into the next one: at :55 it sleeps 61−55=6 s
            // and wakes at :01. That keeps GenerateTime and the monitor's check in the same
            // minute.
            if (DateTime.Now.Second > 50)
                Thread.Sleep((61 - DateTime.Now.Second) * 1000);
            DateTime now = DateTime.Now;
            // Goes back to this week's Monday. Sunday (0) gives (0+6)%7=6 days back, Wednesday (3)
            // gives 2, and Monday gives 0.
            DateTime monday = DateTime.Today.AddDays(-(((int)DateTime.Today.DayOfWeek + 6) % 7));

            var daily = NewReport("Daily", SectionType.DeviceSummary);
            daily.GenerateTime = now;
            daily.Emails.Add("not an address");
            var weekly = NewReport("Weekly", SectionType.HourColumns);
            weekly.GenerateInterval = PeriodicReport.Interval.Week;
            weekly.GenerateTime = now;
            weekly.StartTime = monday;
            weekly.EndTime = monday.AddDays(6).Add(weekly.MeasurementsTo);
            var otherDay = NewReport("Other day", SectionType.HourColumns);
            otherDay.GenerateInterval = PeriodicReport.Interval.Week;
            // Due tomorrow, so the monitor must leave it alone this minute.
            otherDay.GenerateTime = now.AddDays(1);
            otherDay.StartTime = weekly.StartTime;
            otherDay.EndTime = weekly.EndTime;
            var reports = new[] { daily, weekly, otherDay };
            foreach (var r in reports)
                ElreTec.Model.Reporting.Common.AddReport(r);
            try
            {
                new ReportMonitor().StartMonitor();
                WaitForMails(2);
                // Waits a further three seconds so that a third, unexpected mail would be counted.
                Thread.Sleep(3000);
                var mails = _mail.Mails;

                Assert.Equal(2, mails.Length);
                Assert.All(mails, m => Assert.Contains("Subject: Noise report from ", m));
                // The trailing "\n" requires the recipient line to end right after the valid
                // address.
                Assert.All(mails, m => Assert.Contains("X-RcptTo: team@example.org\n", m));
                // The attachment name may appear with or without quotes.
                string weeklyMail = mails.Single(m => m.Contains("filename=\"Weekly") || m.Contains("filename=Weekly"));
                Assert.Contains("Noise report from Monday, 00:00 to Sunday, 23:59", weeklyMail);
                // Sending moves the weekly period back to the last whole week: Monday of the
                // previous week up to Sunday at 23:59:01.
                Assert.Equal(monday.AddDays(-7), weekly.StartTime);
                Assert.Equal(monday.AddDays(-1).Add(weekly.MeasurementsTo), weekly.EndTime);
                string dailyMail = mails.Single(m => m != weeklyMail);
                Assert.Contains("(Report meter)", PdfText(Attachment(dailyMail)));
                Assert.Equal(DateTime.Today.AddDays(-1), daily.StartTime);
            }
            finally
            {
                // Runs even when an assert fails, so the stored reports do not reach other tests.
                foreach (var r in reports)
                    ElreTec.Model.Reporting.Common.RemoveReport(r.Id);
            }
        }

        [Fact]
        public void ReportOfAPeriodWithoutDataIsStillMailedAndNoValidRecipientFailsTheSend()
        {
            var empty = NewReport("Nothing measured", SectionType.DeviceSummary, SectionType.LineChart, SectionType.Lden, SectionType.DailyLineChart);
            // A device with no measurements stored, so every section is built from empty data.
            empty.Devices = new List<KnownLibraryDevice> { new KnownLibraryDevice { UniqueId = "913999", Name = "Silent meter" } };
            // Overnight window: the period ends at 06:00 of today or yesterday, eight hours long.
            empty.MeasurementsFrom = new TimeSpan(22, 0, 0);
            empty.MeasurementsTo = new TimeSpan(6, 0, 0);
            // Both ends are on today, so the end (06:00) comes before the start (22:00). After
            // sending, the stored period must be the eight hours that end at the latest 06:00 that
            // has passed.
            empty.StartTime = DateTime.Today.Add(empty.MeasurementsFrom);
            empty.EndTime = DateTime.Today.Add(empty.MeasurementsTo);
            new ReportMonitor().SendReport(empty);
            // Sent again a second later (the file name holds the second), from the period the
            // first send stored.
            Thread.Sleep(1000);
            new ReportMonitor().SendReport(empty);

            Assert.Equal(2, WaitForMails(2).Length);
            Assert.True(File.Exists(empty.FullPath));
            Assert.Equal(TimeSpan.FromHours(8), empty.EndTime - empty.StartTime);
            Assert.Equal(new TimeSpan(6, 0, 0), empty.EndTime.TimeOfDay);
            // The end must fall within the last 24 hours and not after now.
            Assert.True(empty.EndTime <= DateTime.Now && empty.EndTime > DateTime.Now.AddDays(-1));

            var unreachable = NewReport("Nobody", SectionType.HourColumns);
            // There is no usable address, so the send must throw.
            unreachable.Emails = new List<string> { "nobody at example.org" };
            Assert.ThrowsAny<Exception>(() => new ReportMonitor().SendReport(unreachable));
            Thread.Sleep(1000);
            // After a second, still only the two earlier mails, so nothing was delivered for this
            // report.
            Assert.Equal(2, _mail.Mails.Length);
        }

        [Fact]
        public void SilentWirelessMeterGetsOneOfflineMailPerOutage()
        {
            const int id = 913002;
            Common.AddKnownDevice(new KnownDevice { UniqueId = id.ToString(), Name = "Roof meter" });
            // An offline period of 0 lets a single silence raise the alarm at once.
            Common.EmailAlarmSettingsWireless = new AlarmSettingsWireless { Emails = new List<string> { "ops@example.org" }, OfflinePeriod = 0 };
            try
            {
                // Constructing it starts the monitoring; no reference is kept.
                new DeviceMonitor();
                var now = DateTime.Now;
                // 25 bytes, with the date and time in the first six bytes (year counted from 2000)
                // and zero in the rest.
                var raw = new byte[25];
                raw[0] = (byte)(now.Year - 2000); raw[1] = (byte)now.Month; raw[2] = (byte)now.Day;
                raw[3] = (byte)now.Hour; raw[4] = (byte)now.Minute; raw[5] = (byte)now.Second;
                WirelessDevices.NewMeasurement(id, raw, -60);

                WaitForMails(1, 15);
                // Waits three more seconds so that a repeated offline mail would break
                // Assert.Single.
                Thread.Sleep(3000);

                string mail = Assert.Single(_mail.Mails);
                Assert.Contains("Subject: Device Roof meter is not sending measurements", mail);
                Assert.Contains("X-RcptTo: ops@example.org", mail);

                // Data again ends the outage, and the next silence is mailed again.
                WirelessDevices.NewMeasurement(id, raw, -60);
                WaitForMails(2, 15);
                Thread.Sleep(3000);
                // Exactly two mails: one per outage, with the data in between ending the first
                // outage.
                Assert.Equal(2, _mail.Mails.Length);
            }
            finally
            {
                // Back to the program's defaults: the monitor keeps running for the other tests.
                Common.EmailAlarmSettingsWireless = new AlarmSettingsWireless { OfflinePeriod = 10 };
                Common.RemoveKnownDevice(id.ToString());
                // Drops the device's tables written by the measurements sent above.
                Common.MeasurementDatabase.DropAllTables(id);
            }
        }
    }
}

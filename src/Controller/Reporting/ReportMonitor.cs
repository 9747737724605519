/*
 * Runs a background loop that checks once a second whether any configured periodic report is due
 * and, if so, builds its PDF and e-mails it. The loop cuts the clock to the current minute and
 * compares it with each report's daily or weekly generate time. A short in-thread history of
 * (minute, report) pairs stops a report from being sent again during the same minute. Sending
 * first works out the measurement window, writes it back onto the report, then creates the PDF and
 * mails it as an attachment over SMTP using the shared e-mail configuration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElreTec.Model;
using ElreTec.Model.Reporting;
using System.Threading;
using System.Net;
using System.Net.Mail;
using ElreTec.DebugTools;

namespace ElreTec.Controller.Reporting
{
    public class ReportMonitor
    {
        /// <summary>
        /// One entry in the monitor's duplicate-send history: the minute a report was handled and
        /// which report it was.
        /// </summary>
        internal class RecentSent
        {
            public DateTime Time { get; set; }
            public PeriodicReport Report { get; set; }
        }

        /// <summary>
        /// Held so the thread object stays reachable; StartMonitor replaces it on each call, so
        /// calling it twice runs two independent loops with separate histories.
        /// </summary>
        private Thread _threadMonitor;

        public ReportMonitor()
        {
            
        }

        public void StartMonitor()
        {
            _threadMonitor = new Thread(() =>
            {
                // Local to the thread, so the history lives only as long as this loop and is never
                // shared with other threads.
                List<RecentSent> recentHistory = new List<RecentSent>();

                while (true)
                {
                    DateTime now = DateTime.Now;
                    // Seconds are dropped so every pass within the same minute gets the same key;
                    // for a report due at 07:30 the loop wakes about sixty times in that minute,
                    // but only the first pass finds no matching history entry and sends.
                    DateTime freeze = new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, 00);
                    try
                    {
                        List<ElreTec.Model.Reporting.PeriodicReport> reports = new List<PeriodicReport>();
                        foreach (var report in ElreTec.Model.Reporting.Common.Reports)
                        {
                            if (report.GenerateInterval == PeriodicReport.Interval.Day)
                            {
                                if (report.GenerateTime.Hour == freeze.Hour)
                                {
                                    if (report.GenerateTime.Minute == freeze.Minute)
                                    {
                                        if (recentHistory.Exists(s => s.Time == freeze && s.Report.Id == report.Id) == false)
                                        {
                                            reports.Add(report);
                                        }
                                    }
                                }
                            }
                            else if (report.GenerateInterval == PeriodicReport.Interval.Week)
                            {
                                // Weekly reports match on weekday plus hour and minute of
                                // GenerateTime; its date part is otherwise ignored.
                                if (report.GenerateTime.DayOfWeek == freeze.DayOfWeek)
                                {
                                    if (report.GenerateTime.Hour == freeze.Hour)
                                    {
                                        if (report.GenerateTime.Minute == freeze.Minute)
                                        {
                                            if (recentHistory.Exists(s => s.Time == freeze && s.Report.Id == report.Id) == false)
                                            {
                                                reports.Add(report);
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        foreach (var report in reports)
                        {
                            try
                            {
                                SendReport(report);
                            }
                            catch (Exception er)
                            {
                                ProgressIndicator.HandleError("An error occurred: " + er.Message);
                                DebugLog.Log(er.Message);
                            }
                            // Recorded even when SendReport threw, so a failing report is not
                            // retried again within the same minute.
                            recentHistory.Add(new RecentSent() { Time = freeze, Report = report });
                            // Keeps only the 30 most recent entries; the oldest is dropped first,
                            // which is ample because entries only matter during their own minute.
                            if (recentHistory.Count > 30)
                            {
                                recentHistory.RemoveAt(0);
                            }
                        }
                    }
                    catch (Exception er)
                    {
                        ProgressIndicator.HandleError("Error sending report: " + er.Message);
                    }
                    // Sending runs on this thread, so a slow SMTP send, up to its two-minute
                    // timeout, delays checks for every other report.
                    Thread.Sleep(1000);
                }
            });
            _threadMonitor.IsBackground = true;
            _threadMonitor.Start();
        }

        /// <summary>
        /// Returns a two-element list [start, end] for the report's measurement window, built from
        /// MeasurementsFrom and MeasurementsTo, which are times of day. The span of the report's
        /// current StartTime/EndTime picks the case; because SendReport overwrites those with this
        /// result, the next call tests the previous window's span. If that span is over one day and
        /// the interval is not Week, the list stays empty.
        /// </summary>
        private List<DateTime> GetStartAndEndDate(PeriodicReport generator)
        {
            var result = new List<DateTime>();


            DateTime now = DateTime.Now;

            TimeSpan measurDif = generator.EndTime - generator.StartTime;

            if (measurDif.TotalDays > 1)
            {
                if (generator.GenerateInterval == PeriodicReport.Interval.Week)
                {
                    // do-while steps back at least one day, so if today is the end weekday the end
                    // falls a week earlier. Example: today Wednesday, end weekday Sunday, start
                    // weekday Monday gives end = last Sunday and start = the Monday six days
                    // before it.
                    do
                    {
                        now = now.AddDays(-1);
                    }
                    while (now.DayOfWeek != generator.EndTime.DayOfWeek);
                    DateTime endDate = new DateTime(now.Year, now.Month, now.Day, generator.MeasurementsTo.Hours, generator.MeasurementsTo.Minutes, generator.MeasurementsTo.Seconds);

                    do
                    {
                        now = now.AddDays(-1);
                    }
                    while (now.DayOfWeek != generator.StartTime.DayOfWeek);
                    DateTime startDate = new DateTime(now.Year, now.Month, now.Day, generator.MeasurementsFrom.Hours, generator.MeasurementsFrom.Minutes, generator.MeasurementsFrom.Seconds);
                    result.Add(startDate);
                    result.Add(endDate);
                    DebugLog.Log("Dates starting from " + startDate.ToString() + " to " + endDate.ToString());
                }
            }
            else if (measurDif.TotalDays < 0 || generator.MeasurementsTo < generator.MeasurementsFrom)
            {
                DateTime startDate = new DateTime(now.Year, now.Month, now.Day, generator.MeasurementsFrom.Hours, generator.MeasurementsFrom.Minutes, 0);
                DateTime endDate = new DateTime(now.Year, now.Month, now.Day, generator.MeasurementsTo.Hours, generator.MeasurementsTo.Minutes, 0);

                startDate = startDate.AddDays(-1);

                if (now.TimeOfDay < generator.MeasurementsTo)
                {
                    startDate = startDate.AddDays(-1);
                    endDate = endDate.AddDays(-1);
                }
                DebugLog.Log("Dates starting from " + startDate.ToString() + " to " + endDate.ToString());

                result.Add(startDate);
                result.Add(endDate);
            }
            else
            {
                // Same-day window, e.g. 08:00 to 16:00: at 17:00 it is today's window, at 10:00
                // today's end has not been reached, so yesterday's window is used.
                DateTime startDate = new DateTime(now.Year, now.Month, now.Day, generator.MeasurementsFrom.Hours, generator.MeasurementsFrom.Minutes, 0);
                DateTime endDate = new DateTime(now.Year, now.Month, now.Day, generator.MeasurementsTo.Hours, generator.MeasurementsTo.Minutes, 0);
                if (now.TimeOfDay < generator.MeasurementsTo)
                {
                    startDate = startDate.AddDays(-1);
                    endDate = endDate.AddDays(-1);
                }
                DebugLog.Log("Dates starting from " + startDate.ToString() + " to " + endDate.ToString());

                result.Add(startDate);
                result.Add(endDate);
            }
            return result;
        }

        /// <summary>
        /// Also called directly with openInReader to show the PDF after it is written;
        /// fakeMeasurements is passed straight through to PdfCreator. Exceptions from date
        /// calculation, PDF creation or mailing reach the caller.
        /// </summary>
        public void SendReport(PeriodicReport generator, bool openInReader = false, bool fakeMeasurements = false)
        {
            DebugLog.Log("Sending report: " + generator.Title);
            var dates = GetStartAndEndDate(generator);

            // Written onto the report before the PDF is built, so the generator and the e-mail
            // body both see the computed window.
            generator.StartTime = dates[0];
            generator.EndTime = dates[1];

            // The timestamp keeps each generated file name distinct; the whole name is passed
            // through Helpers.LegalFilename before use.
            generator.Filename = Helpers.LegalFilename(generator.Title + " " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + ".pdf");
            ReportMonitor reportHandler = new ReportMonitor();
            PdfCreator creator = new PdfCreator();
            creator.GenerateReport(generator, null, true, fakeMeasurements);
            if (openInReader)
            {
                Helpers.OpenInDefaultProgram(generator.FullPath);
            }
            reportHandler.SendMessage("Noise report from AlnoTor Software", generator);

        }

        /// <summary>
        /// Mails the already generated PDF at report.Path plus report.Filename to every address in
        /// report.Emails that passes Helpers.IsValidEmail; addresses that fail are skipped
        /// silently. The send blocks until it completes or the timeout passes.
        /// </summary>
        public void SendMessage(string messageTitle, PeriodicReport report)
        {
            MailMessage message = new MailMessage();

            var emailConfig = ElreTec.Model.Common.GetEmailConfig();
            foreach (var email in report.Emails)
            {
                if (Helpers.IsValidEmail(email))
                {
                    message.To.Add(email);
                }
            }


            MailAddress senderAddress = new MailAddress(emailConfig.Sender, "AlnoTor Noise Reporter");
            message.From = senderAddress;

            message.Subject = messageTitle;
            if (report.GenerateInterval == PeriodicReport.Interval.Day)
            {

                // {0:00} pads to two digits, so 7:05 prints as 07:05; daily mails show times only,
                // weekly ones add the weekday.
                message.Body = string.Format("Noise report from {0:00}:{1:00} to {2:00}:{3:00}\r\nThis is an auto-generated message - please do not reply!!",
                    report.MeasurementsFrom.Hours, report.MeasurementsFrom.Minutes,
                    report.MeasurementsTo.Hours, report.MeasurementsTo.Minutes);

            }
            else
            {
                message.Body = string.Format("Noise report from {0}, {1:00}:{2:00} to {3}, {4:00}:{5:00}\r\nThis is an auto-generated message - please do not reply!!",
                report.StartTime.DayOfWeek, report.MeasurementsFrom.Hours, report.MeasurementsFrom.Minutes,
                    report.EndTime.DayOfWeek, report.MeasurementsTo.Hours, report.MeasurementsTo.Minutes);

            }

            SmtpClient client = new SmtpClient();
            client.Port = emailConfig.Port;
            client.Host = emailConfig.Host;
            client.EnableSsl = emailConfig.UseSSL;
            // Milliseconds, i.e. two minutes before Send gives up.
            client.Timeout = 120000;
            client.DeliveryMethod = SmtpDeliveryMethod.Network;
            client.Credentials = new NetworkCredential(emailConfig.Sender, emailConfig.Password);

            message.DeliveryNotificationOptions = DeliveryNotificationOptions.OnFailure;

            string file = System.IO.Path.Combine(report.Path, report.Filename);
            Attachment attachedFile = new Attachment(file);
            message.Attachments.Add(attachedFile);

            DebugLog.Log("Sending an e-mail message by using the SMTP host=" + client.Host);
            client.Send(message);


        }
    }
}

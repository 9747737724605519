/*
 * Builds an A4 PDF noise report from a PeriodicReport with iTextSharp. GenerateReport loads
 * measurement data once: simulated data, data from NoiseWebService when a login session exists, or
 * data from MeasurementDatabase. It then opens the document with a header handed to PageEvents and
 * calls each Add…Section method in a fixed order. Each section method checks whether the report
 * has a section of its type, draws charts to System.Drawing bitmaps, scales them to the page
 * content area and wraps them in a titled table through AddSection. Every piece of text uses the
 * one BaseFont loaded by the constructor, so _titleFont must be set before any table is built.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using iTextSharp.text.pdf.draw;
using Newtonsoft.Json;
using static ElreTec.Model.Common;
using static ElreTec.Model.Library;
using ElreTec.Model.Reporting;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Font = iTextSharp.text.Font;
using Image = iTextSharp.text.Image;
using Rectangle = iTextSharp.text.Rectangle;

namespace ElreTec.Controller.Reporting
{
    public class PdfCreator
    {
        /// <summary>
        /// One row of the table built by MinMaxCriticalLevels, holding one device's extreme values
        /// of a single measurement type, when each occurred, and how many values went over the
        /// upper limit.
        /// </summary>
        private class DeviceMinMaxCritical
        {
            public double Max { get; set; }
            public DateTime MaxDate { get; set; }
            public double Min { get; set; }
            public DateTime MinDate { get; set; }
            /// <summary>
            /// Number of individual samples strictly above the upper limit given to
            /// MinMaxCriticalLevels. Samples in a row each count, so this is not a count of
            /// separate episodes.
            /// </summary>
            public int CriticalCount { get; set; }
            /// <summary>
            /// Holds the measurement point name when the device has one, otherwise the device name.
            /// </summary>
            public string Name { get; set; }
        }

        /// <summary>
        /// Base font for every phrase in the document, including body text and tables as well as
        /// titles. CreateFonts sets it from the constructor, and GenerateReport also passes it to
        /// PageEvents.
        /// </summary>
        private BaseFont _titleFont;

        #region Methods (18)

        /// <summary>
        /// Loads the font before anything else, because every table builder below creates Font
        /// objects from _titleFont.
        /// </summary>
        public PdfCreator()
        {
            CreateFonts();
        }

        /// <summary>
        /// Writes the whole report to report.Path combined with report.Filename. progressCallback
        /// may be null, and every stage checks it before reporting. silent is used only when
        /// loading from the web service. fakeMeasurements switches to simulated data and marks the
        /// title.
        /// </summary>
        public void GenerateReport(PeriodicReport report, Model.ProgressIndicator.StringCallback progressCallback, bool silent, bool fakeMeasurements = false)
        {

            // Sets the culture of the calling thread, not only of this call, to invariant. Number
            // formats such as {0:0.0} and ToLongDateString in section titles then look the same on
            // every machine.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;

            //cache the used settings stored in sections  
            if (progressCallback != null)
                progressCallback("Loading measurements...");
            // Collects each measurement type named by any section once, so a type shared by
            // several sections is loaded a single time.
            var usedsettings = report.Sections.SelectMany(x => x.Measurements).Distinct().ToList();

            //load data from device libraries for current time period.
            var loader = new MeasurementsLoader();
            // Loads one day past report.EndTime. Most sections filter back to StartTime–EndTime
            // when they read the data, and the daily charts skip chunks that begin at or after
            // EndTime.
            var endTime = report.EndTime.AddDays(1);
            List<DeviceMeasurements> data = new List<DeviceMeasurements>();
            // Source order: simulated data first, then the web service when logged in, then the
            // local database. All three get the same devices, time range,
            // MeasurementsFrom/MeasurementsTo and measurement types.
            if (fakeMeasurements)
            {
                data = loader.LoadFake(report.Devices, report.StartTime, endTime, report.MeasurementsFrom, report.MeasurementsTo, usedsettings);
            }
            else if (NoiseWebService.IsLoggedIn())
            {
                // The session token is read from Model.NoiseWebService.Login, and silent is passed
                // only on this path.
                data = NoiseWebService.LoadMeasurements(report.Devices, report.StartTime, endTime, report.MeasurementsFrom, report.MeasurementsTo, usedsettings, Model.NoiseWebService.Login.Token, silent);
            }
            else
            {
                data = MeasurementDatabase.LoadMeasurements(report.Devices, report.StartTime, endTime, report.MeasurementsFrom, report.MeasurementsTo, usedsettings);
            }


            //create PDF
            //create file
            var filename = Path.Combine(report.Path, report.Filename);
            // FileMode.Create overwrites an existing report with the same name. FileShare.None
            // stops other processes from opening the file until the stream is closed at the end.
            var fs = new FileStream(filename, FileMode.Create, FileAccess.Write, FileShare.None);

            //create document
            Rectangle pagesize = new Rectangle(PageSize.A4);            
            // The document starts with the default margins for its page size. Only the top margin
            // is changed below, after the header exists.
            var doc = new Document(pagesize);

            //create writer and set page template
            var writer = PdfWriter.GetInstance(doc, fs);

            // The title goes into the header table handed to PageEvents, so the simulated marker
            // appears wherever that header is drawn.
            string title = "Noise Report";
            if(fakeMeasurements) {
                title += " [SIMULATED]";
            }

            // The header is built before the document is opened because PageEvents takes it in its
            // constructor.
            var headerTable = CreateReportHeader(title, report);

            // The events are attached before doc.Open so they are in place for the first page.
            PageEvents events = new PageEvents(doc, _titleFont, headerTable, report.CompanyImage);            
            writer.PageEvent = events;
            // Adds 80 points to the top margin on every page. GetContentRect subtracts this too,
            // so all chart scaling below sees the reduced height.
            doc.SetMargins(doc.LeftMargin, doc.RightMargin, doc.TopMargin + 80, doc.BottomMargin);

            // Opening must come after the writer, the page events and the margins are set up.
            // Content then reaches the file in the order the section methods below are called.
            doc.Open();

            #region device averages section
            // Sections appear in this fixed order whatever their order in report.Sections. A
            // method whose section type is missing from the report adds nothing.
            if (progressCallback != null)
                progressCallback("Creating Device averages section...");
            AddDeviceSummarySection(doc, report, data);
            #endregion

            #region line chart section
            if (progressCallback != null)
                progressCallback("Creating Line chart section...");
            // The overall line chart comes right after the device summary.
            AddLineChartSection(doc, report, data);
            #endregion

            #region Columns section

            if (progressCallback != null)
                progressCallback("Creating Hours column chart section...");
            // Hourly columns come before daily columns. The daily column chart adds nothing for
            // reports that span only one calendar date.
            AddHourColumnsSection(doc, report, data);

            if (progressCallback != null)
                progressCallback("Creating Day columns section...");
            AddDayColumnsSection(doc, report, data);
            #endregion

            #region Daily Charts Section
            if (progressCallback != null)
                progressCallback("Creating Daily charts section...");
            // Only the daily section gets the callback, because it reports progress once for each
            // chart it draws.
            AddDailyChartsSection(doc, report, data, progressCallback);
            #endregion

            #region Lden section
            if (progressCallback != null)
                progressCallback("Creating Lden section...");
            // The Lden section comes last and adds one chart for each device with a valid Lden
            // result.
            AddLdenSection(doc, report, data);
            #endregion

            //close document and stream
            doc.Close();
            // doc.Close writes the finished PDF through the writer into fs, so it has to run
            // before the stream is closed.
            fs.Close();
            doc.Dispose();
            return;
        }

        
        /// <summary>
        /// Uses only the first DeviceSummary section and only the first measurement type it lists.
        /// It adds an average column chart for all devices, the min/max/critical table, and then
        /// one DeviceAverage block per device. A section with an empty Measurements list throws at
        /// First().
        /// </summary>
        private void AddDeviceSummarySection(Document doc, PeriodicReport report, List<DeviceMeasurements> measurements)
        {
            if (report.Sections.Exists(x => x.Type == SectionType.DeviceSummary))
            {
                // Exists followed by First means that when several sections have the same type,
                // only the first one is used.
                var section = report.Sections.First(x => x.Type == SectionType.DeviceSummary);
                //create average chart for all devices
                var averagechart = new Bitmap(ColumnChart.CreateAverageChart(new Size(800, 500), "", "dB SPL", "Device", report.LowerLimit, report.UpperLimit, report.Devices, measurements, section.Measurements.First(), report.StartTime, report.EndTime));
                var averagechartimg = ReportingHelpers.PdfImage(averagechart, ImageFormat.Bmp);
                // ScaleToFit keeps the aspect ratio. On A4 with 36-point margins and the extra 80
                // at the top, the content area is 523 by 690. An 800 by 500 chart is limited by
                // width and becomes about 523 by 327.
                averagechartimg.ScaleToFit(GetContentRect(doc).Width, GetContentRect(doc).Height);
                AddSection(doc, "Device averages [" + section.Measurements.First().TypeDescription() + "]", averagechartimg);

                // Uses the same first measurement type, with report.UpperLimit as the threshold
                // for critical counts.
                doc.Add(MinMaxCriticalLevels(report, measurements, section.Measurements.First(), report.UpperLimit));


                //create detail for each device
                int colorindex = 0;
                foreach (KnownLibraryDevice device in report.Devices)
                {
                    // Both the summary type and LCpeak are clipped to StartTime–EndTime for each
                    // device. LCpeak is only used by the statistics table inside DeviceAverage.
                    var m = MeasurementsLoader.GetMeasurements(measurements, device, section.Measurements.First(), report.StartTime, report.EndTime);
                    doc.Add(DeviceAverage(device,
                                          m,
                                          MeasurementsLoader.GetMeasurements(measurements, device, Measurement.LCpeak, report.StartTime, report.EndTime),
                                          report.StartTime,
                                          report.EndTime,
                                          report.LowerLimit,
                                          report.UpperLimit,
                                          ref colorindex));
                                                                  

                }
                // The summary bitmap is disposed after every table built from the same data has
                // been added.
                averagechart.Dispose();
            }
        }

        /// <summary>
        /// For each device, splits the 1-minute LAeq series into day chunks and adds one section
        /// per chunk. Each section holds a line chart with stepped day/evening/night limits,
        /// vertical lines at the evening and night starts, shaded blocks for the highest averages,
        /// and a table of those averages and the period averages. Weekday, Saturday or Sunday
        /// settings are chosen from a date counter. The counter starts at report.StartTime's date
        /// and moves forward by one for each chunk; it is not read from the chunk's timestamps.
        /// </summary>
        private void AddDailyChartsSection(Document doc, PeriodicReport report, List<DeviceMeasurements> measurements, Model.ProgressIndicator.StringCallback progressCallback)
        {
            if (report.Sections.Exists(x => x.Type == SectionType.DailyLineChart))
            {
                var section = report.Sections.First(x => x.Type == SectionType.DailyLineChart);

                //create linechart for each day for each device
                int colorindex = 0;
                foreach (KnownLibraryDevice device in report.Devices)
                {

                    // Reads the whole loaded leq1min series without clipping to StartTime–EndTime,
                    // so it includes the extra day loaded by GenerateReport.
                    var m = MeasurementsLoader.GetMeasurements(measurements, device, Measurement.leq1min);
                    // date is the calendar day assumed for the current chunk. It decides which
                    // group of weekday or weekend settings applies below.
                    var date = new DateTime(report.StartTime.Year, report.StartTime.Month, report.StartTime.Day);
                    // One split time is used for the whole device. It is the weekday day start
                    // unless the report's first date falls on a Saturday or Sunday, in which case
                    // that day's day start is used.
                    var days = Library.SplitInDays(m.Xvalues, m.Yvalues, section.LimitsDetailed.WD_DayStart.TimeOfDay);
                    if (date.DayOfWeek == DayOfWeek.Saturday)
                        days = Library.SplitInDays(m.Xvalues, m.Yvalues, section.LimitsDetailed.Sat_DayStart.TimeOfDay);
                    else if (date.DayOfWeek == DayOfWeek.Sunday)
                        days = Library.SplitInDays(m.Xvalues, m.Yvalues, section.LimitsDetailed.Sun_DayStart.TimeOfDay);

                    // When the first sample of the first chunk falls before the weekday day-start
                    // time, that chunk is dropped. For example, with a day start of 07:00 and data
                    // beginning at 00:00, the 00:00 chunk is removed. The weekday time is used
                    // here even when a weekend split was chosen above.
                    if (days.Count > 0)
                        if (DateTime.FromOADate(days[0].Xvalues[0]).TimeOfDay < section.LimitsDetailed.WD_DayStart.TimeOfDay)
                            days.RemoveAt(0);


                    // Each chunk becomes at most one section, and the date counter moves on after
                    // every chunk, including skipped ones.
                    foreach (var day in days)
                    {
                        // A new chart is made for each chunk. Create and the overlay and underlay
                        // calls below all act on this instance, and each return value replaces
                        // dateday, so only the last bitmap goes into the PDF.
                        var linechart = new LineChart(800, 400, 0, 0);
                        // An empty chunk, or one from the extra day loaded past the report's end,
                        // produces no chart or section.
                        if (day.Count > 0 && DateTime.FromOADate(day.Xvalues[0]) < report.EndTime)
                        {
                            if (progressCallback != null)
                                progressCallback("Daily chart for " + DateTime.FromOADate(day.Xvalues[0]).Date.ToString("yyyy-MM-dd"));

                            // Period boundaries are the calendar date of the chunk's first sample
                            // plus the configured times of day. Saturday or Sunday times replace
                            // them when the date counter says so.
                            var startday = DateTime.FromOADate(day.Xvalues[0]).Date.Add(section.LimitsDetailed.WD_DayStart.TimeOfDay);
                            var startevening = DateTime.FromOADate(day.Xvalues[0]).Date.Add(section.LimitsDetailed.WD_EveningStart.TimeOfDay);
                            var startnight = DateTime.FromOADate(day.Xvalues[0]).Date.Add(section.LimitsDetailed.WD_NightStart.TimeOfDay);
                            if (date.DayOfWeek == DayOfWeek.Saturday)
                            {
                                startday = DateTime.FromOADate(day.Xvalues[0]).Date.Add(section.LimitsDetailed.Sat_DayStart.TimeOfDay);
                                startevening = DateTime.FromOADate(day.Xvalues[0]).Date.Add(section.LimitsDetailed.Sat_EveningStart.TimeOfDay);
                                startnight = DateTime.FromOADate(day.Xvalues[0]).Date.Add(section.LimitsDetailed.Sat_NightStart.TimeOfDay);
                            }
                            else if (date.DayOfWeek == DayOfWeek.Sunday)
                            {
                                startday = DateTime.FromOADate(day.Xvalues[0]).Date.Add(section.LimitsDetailed.Sun_DayStart.TimeOfDay);
                                startevening = DateTime.FromOADate(day.Xvalues[0]).Date.Add(section.LimitsDetailed.Sun_EveningStart.TimeOfDay);
                                startnight = DateTime.FromOADate(day.Xvalues[0]).Date.Add(section.LimitsDetailed.Sun_NightStart.TimeOfDay);
                            }
                            // A night start at or before the day start's time of day means the
                            // night runs past midnight, so it moves to the next date. For example,
                            // day 07:00 with night 23:00 stays on the same date, while day 07:00
                            // with night 00:00 becomes 00:00 of the following day.
                            if (startnight.TimeOfDay <= startday.TimeOfDay)
                                startnight = startnight.AddDays(1);
                            // The chart's x range and the night period both end exactly 24 hours
                            // after the day start.
                            var end = startday.AddDays(1);

                            // GetHighestAverage gets each period's bounds, a window length of 8
                            // hours for day, 1 hour for evening and 30 minutes for night, and the
                            // full series m rather than the chunk. Each result's Start, End and
                            // Value feed both the shaded blocks and the table.
                            var avgDay = NoiseCalculator.GetHighestAverage(startday, startevening, new TimeSpan(8, 0, 0), m);
                            var avgEvening = NoiseCalculator.GetHighestAverage(startevening, startnight, new TimeSpan(1, 0, 0), m);
                            var avgNight = NoiseCalculator.GetHighestAverage(startnight, end, new TimeSpan(0, 30, 0), m);

                            Bitmap dateday;
                            // The chart title is the measurement point name, or the device name
                            // when that is an empty string.
                            if (device.MeasPointName != "")
                                dateday = linechart.Create(device.MeasPointName, "LAeq, 1 min", day, startday, end, ref colorindex);
                            else
                                dateday = linechart.Create(device.Name, "LAeq, 1 min", day, startday, end, ref colorindex);


                            // Each limit is added at the start and at the end of its period, and
                            // the next period starts at the same x, which gives a stepped line.
                            // For example, weekday limits of 55, 50 and 45 give the points
                            // (day,55), (evening,55), (evening,50), (night,50), (night,45),
                            // (end,45).
                            var limits = new MeasurementCollection(100000);
                            if (date.DayOfWeek == DayOfWeek.Saturday)
                            {
                                limits.Add(startday.ToOADate(), section.LimitsDetailed.Sat_DayLimit);
                                limits.Add(startevening.ToOADate(), section.LimitsDetailed.Sat_DayLimit);
                                limits.Add(startevening.ToOADate(), section.LimitsDetailed.Sat_EveningLimit);
                                limits.Add(startnight.ToOADate(), section.LimitsDetailed.Sat_EveningLimit);
                                limits.Add(startnight.ToOADate(), section.LimitsDetailed.Sat_NightLimit);                                
                                limits.Add(end.ToOADate(), section.LimitsDetailed.Sat_NightLimit);
                            }
                            else if (date.DayOfWeek == DayOfWeek.Sunday)
                            {
                                limits.Add(startday.ToOADate(), section.LimitsDetailed.Sun_DayLimit);
                                limits.Add(startevening.ToOADate(), section.LimitsDetailed.Sun_DayLimit);
                                limits.Add(startevening.ToOADate(), section.LimitsDetailed.Sun_EveningLimit);
                                limits.Add(startnight.ToOADate(), section.LimitsDetailed.Sun_EveningLimit);
                                limits.Add(startnight.ToOADate(), section.LimitsDetailed.Sun_NightLimit);                                
                                limits.Add(end.ToOADate(), section.LimitsDetailed.Sun_NightLimit);
                            }
                            else
                            {
                                limits.Add(startday.ToOADate(), section.LimitsDetailed.WD_DayLimit);
                                limits.Add(startevening.ToOADate(), section.LimitsDetailed.WD_DayLimit);
                                limits.Add(startevening.ToOADate(), section.LimitsDetailed.WD_EveningLimit);
                                limits.Add(startnight.ToOADate(), section.LimitsDetailed.WD_EveningLimit);
                                limits.Add(startnight.ToOADate(), section.LimitsDetailed.WD_NightLimit);                                
                                limits.Add(end.ToOADate(), section.LimitsDetailed.WD_NightLimit);
                            }
                            limits.Truncate();

                            // The limit line is drawn in red, 2 wide, with Color.Empty as the last
                            // argument, over the same startday–end range as the measured curve.
                            dateday = linechart.OverlayData("Limits", limits, startday, end, Color.Red, 2f, Color.Empty);

                            // Two points at the same x, from 0 to 140 dB, make a vertical black
                            // line at the evening start. The same shape at the night start
                            // follows.
                            var endDay = new MeasurementCollection(100000);
                            endDay.Add(startevening.ToOADate(), 0);
                            endDay.Add(startevening.ToOADate(), 140);
                            endDay.Truncate();
                            dateday = linechart.OverlayData("EndDay", endDay, startday, end, Color.Black, 2f, Color.Empty);

                            var endEv = new MeasurementCollection(100000);
                            endEv.Add(startnight.ToOADate(), 0);
                            endEv.Add(startnight.ToOADate(), 140);
                            endEv.Truncate();
                            dateday = linechart.OverlayData("EndEv", endEv, startday, end, Color.Black, 2f, Color.Empty);

                            // Each shaded block is a rectangle outline. It goes up at the window
                            // start, across at the average value and down at the window end. For
                            // example, a day result from 09:00 to 17:00 at 62.3 gives (09:00,0),
                            // (09:00,62.3), (17:00,62.3), (17:00,0).
                            var shadeddayarea = new MeasurementCollection(100000);
                            shadeddayarea.Add(avgDay.Start.ToOADate(), 0);
                            shadeddayarea.Add(avgDay.Start.ToOADate(), avgDay.Value);
                            shadeddayarea.Add(avgDay.End.ToOADate(), avgDay.Value);
                            shadeddayarea.Add(avgDay.End.ToOADate(), 0);
                            shadeddayarea.Truncate();

                            var shadedeveningarea = new MeasurementCollection(100000);
                            shadedeveningarea.Add(avgEvening.Start.ToOADate(), 0);
                            shadedeveningarea.Add(avgEvening.Start.ToOADate(), avgEvening.Value);
                            shadedeveningarea.Add(avgEvening.End.ToOADate(), avgEvening.Value);
                            shadedeveningarea.Add(avgEvening.End.ToOADate(), 0);
                            shadedeveningarea.Truncate();

                            var shadednightarea = new MeasurementCollection(100000);
                            shadednightarea.Add(avgNight.Start.ToOADate(), 0);
                            shadednightarea.Add(avgNight.Start.ToOADate(), avgNight.Value);
                            shadednightarea.Add(avgNight.End.ToOADate(), avgNight.Value);
                            shadednightarea.Add(avgNight.End.ToOADate(), 0);
                            shadednightarea.Truncate();

                            // The three blocks share the blue outline and the translucent fill
                            // given as the last argument, over the same x range as the chart.
                            dateday = linechart.UnderlayData("AvgD", shadeddayarea, startday, end, Color.Blue, 2f, Color.FromArgb(50, 0, 0, 100));
                            dateday = linechart.UnderlayData("AvgE", shadedeveningarea, startday, end, Color.Blue, 2f, Color.FromArgb(50, 0, 0, 100));
                            dateday = linechart.UnderlayData("AvgN", shadednightarea, startday, end, Color.Blue, 2f, Color.FromArgb(50, 0, 0, 100));

                            //create table and add to report

                            var dateimg = ReportingHelpers.PdfImage(dateday, ImageFormat.Bmp);
                            // Scaled to the page content area like the other charts. The image
                            // then sits in a nested table that AddSection wraps again.
                            dateimg.ScaleToFit(GetContentRect(doc).Width, GetContentRect(doc).Height);
                            // This one-column table holds the chart row first, then an empty cell
                            // that only draws a light grey rule along its top, then the averages
                            // table.
                            var dateTable = new PdfPTable(1);
                            var datecell1 = new PdfPCell(dateimg) { Colspan = 1, BorderWidth = 0, PaddingTop = 10f, PaddingBottom = 10f };
                            // The weekday table is built first and rebuilt with Saturday or Sunday
                            // period starts on weekend dates. All three versions pass showLden
                            // false and zero penalties, and the averages come from this chunk
                            // only.
                            var datecell2 = new PdfPCell(DeviceHighestAverageAndTotal(avgDay,
                                                                                      avgEvening,
                                                                                      avgNight,
                                                                                      day,
                                                                                        section.LimitsDetailed.WD_DayStart.TimeOfDay,
                                                                                        section.LimitsDetailed.WD_EveningStart.TimeOfDay,
                                                                                        section.LimitsDetailed.WD_NightStart.TimeOfDay, false, 0 , 0
                                                                                      )) { Colspan = 1, BorderWidth = 0, PaddingTop = 10f, PaddingBottom = 10f, BorderWidthTop = 1, BorderColorTop = BaseColor.LightGray };
                            if (date.DayOfWeek == DayOfWeek.Saturday)
                                datecell2 = new PdfPCell(DeviceHighestAverageAndTotal(avgDay,
                                                                                          avgEvening,
                                                                                          avgNight,
                                                                                          day,
                                                                                          section.LimitsDetailed.Sat_DayStart.TimeOfDay,
                                                                                          section.LimitsDetailed.Sat_EveningStart.TimeOfDay,
                                                                                          section.LimitsDetailed.Sat_NightStart.TimeOfDay, false, 0 , 0
                                                                                          )) { Colspan = 1, BorderWidth = 0, PaddingTop = 10f, PaddingBottom = 10f, BorderWidthTop = 1, BorderColorTop = BaseColor.LightGray };
                            else if (date.DayOfWeek == DayOfWeek.Sunday)
                                datecell2 = new PdfPCell(DeviceHighestAverageAndTotal(avgDay,
                                                                                         avgEvening,
                                                                                         avgNight,
                                                                                         day,
                                                                                         section.LimitsDetailed.Sun_DayStart.TimeOfDay,
                                                                                         section.LimitsDetailed.Sun_EveningStart.TimeOfDay,
                                                                                         section.LimitsDetailed.Sun_NightStart.TimeOfDay, false, 0 , 0
                                                                                         )) { Colspan = 1, BorderWidth = 0, PaddingTop = 10f, PaddingBottom = 10f, BorderWidthTop = 1, BorderColorTop = BaseColor.LightGray };


                            var datecell3 = new PdfPCell() { BorderWidth = 0, BorderWidthTop = 1, BorderColorTop = BaseColor.LightGray };

                            dateTable.AddCell(datecell1);
                            dateTable.AddCell(datecell3);
                            dateTable.AddCell(datecell2);
                            // The title uses startday's long date, which follows the invariant
                            // culture set in GenerateReport.
                            if (device.MeasPointName != "")
                                AddSection(doc, "Daily noise: " + device.MeasPointName + ", " + startday.ToLongDateString(), dateTable);
                            else
                                AddSection(doc, "Daily noise: " + device.Name + ", " + startday.ToLongDateString(), dateTable);

                            dateday.Dispose();
                        }

                        // The counter moves on once per chunk, including empty chunks and those
                        // after EndTime, so it follows the chunk's position rather than the dates
                        // in the data.
                        var tmp = date.AddDays(1);
                        date = tmp;
                    }

                }
            }

        }

        /// <summary>
        /// For each device, works out day, evening, night and Lden values over the whole loaded
        /// leq1min series. It uses the weekday period starts and the section's evening and night
        /// penalties, then adds a four-column chart. Devices whose result has IsSet false get no
        /// section.
        /// </summary>
        private void AddLdenSection(Document doc, PeriodicReport report, List<DeviceMeasurements> measurements)
        {

            if (report.Sections.Exists(x => x.Type == SectionType.Lden))
            {
                var section = report.Sections.First(x => x.Type == SectionType.Lden);

                //create column chart for Lden for each device
                foreach (KnownLibraryDevice device in report.Devices)
                {
                    // This series is not clipped to StartTime–EndTime, so the extra day loaded by
                    // GenerateReport is included.
                    var leq1min = MeasurementsLoader.GetMeasurements(measurements, device, Measurement.leq1min);

                    var chartdata = new Dictionary<string, double>();

                    var lden = Lden.CalculateLden(leq1min, section.LimitsDetailed.WD_DayStart.TimeOfDay, section.LimitsDetailed.WD_EveningStart.TimeOfDay, section.LimitsDetailed.WD_NightStart.TimeOfDay, section.LimitsDetailed.EveningPenalty, section.LimitsDetailed.NightPenalty);



                    if(lden.IsSet)
                    {
                        // The period starts are DateTime values formatted as HH:mm:ss, so only
                        // their time of day appears. The night label runs from the night start
                        // back round to the day start.
                        chartdata.Add(string.Format("Device average day\r\nfrom {0}-{1}", section.LimitsDetailed.WD_DayStart.ToString("HH:mm:ss"), section.LimitsDetailed.WD_EveningStart.ToString("HH:mm:ss")), lden.Day);
                        chartdata.Add(string.Format("Device average evening\r\nfrom {0}-{1}", section.LimitsDetailed.WD_EveningStart.ToString("HH:mm:ss"), section.LimitsDetailed.WD_NightStart.ToString("HH:mm:ss")), lden.Evening);
                        chartdata.Add(string.Format("Device average night\r\nfrom {0}-{1}", section.LimitsDetailed.WD_NightStart.ToString("HH:mm:ss"), section.LimitsDetailed.WD_DayStart.ToString("HH:mm:ss")), lden.Night);
                        chartdata.Add("Device average, Lden \r\n(Day, evening, night sound level)", lden.Lden);

                        // Each dictionary entry becomes one column, with its label as the key and
                        // its value in dB(A).
                        var columnchart = new Bitmap(ColumnChart.CreateDeviceColumnChart(new Size(800, 425), "", "dB(A) SPL", "Averages", chartdata));
                        var columnchartimg = ReportingHelpers.PdfImage(columnchart, ImageFormat.Bmp);
                        columnchartimg.ScaleToFit(GetContentRect(doc).Width, GetContentRect(doc).Height);

                        // The title dates are the first and last points of leq1min, read at index
                        // 0 and Count - 1, so they cover the loaded range rather than the report
                        // range.
                        if (device.MeasPointName != "")
                            AddSection(doc, device.MeasPointName + ": Average from " + DateTime.FromOADate(leq1min.Xvalues[0]).ToString("yyyy-MM-dd") + " to " + DateTime.FromOADate(leq1min.Xvalues[leq1min.Count - 1]).ToString("yyyy-MM-dd"), columnchartimg);
                        else
                            AddSection(doc, device.Name + ": Average from " + DateTime.FromOADate(leq1min.Xvalues[0]).ToString("yyyy-MM-dd") + " to " + DateTime.FromOADate(leq1min.Xvalues[leq1min.Count - 1]).ToString("yyyy-MM-dd"), columnchartimg);

                        columnchart.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Adds one column chart of the hourly leq60min values for all devices over
        /// StartTime–EndTime, with false as the last argument. The measurement type is fixed here;
        /// it is not read from the section.
        /// </summary>
        private void AddHourColumnsSection(Document doc, PeriodicReport report, List<DeviceMeasurements> measurements)
        {
            if (report.Sections.Exists(x => x.Type == SectionType.HourColumns))
            {
                var section = report.Sections.First(x => x.Type == SectionType.HourColumns);

                //create Columns for each hours for each device
                var chart = new ColumnChart(800, 400);
                // The 800 by 400 chart returns a bitmap that is disposed once the section has been
                // added.
                var acChart = chart.Create(report.Devices, measurements, Measurement.leq60min, report.StartTime, report.EndTime, false);
                var acImg = ReportingHelpers.PdfImage(acChart, ImageFormat.Bmp);
                acImg.ScaleToFit(GetContentRect(doc).Width, GetContentRect(doc).Height);
                AddSection(doc, "Hours", acImg);
                acChart.Dispose();
            }
        }

        /// <summary>
        /// Adds a per-day column chart only when the report spans more than one calendar date.
        /// Daily averages of the section's first measurement type are worked out first and then
        /// charted.
        /// </summary>
        private void AddDayColumnsSection(Document doc, PeriodicReport report, List<DeviceMeasurements> measurements)
        {
            if (report.Sections.Exists(x => x.Type == SectionType.DayColumns))
            {
                // Only the dates are compared. A report that starts and ends on the same date
                // gives zero and returns. Ending on the next date gives exactly 24 hours, which is
                // more than 23:59:59, so the chart is drawn.
                if (report.EndTime.Date - report.StartTime.Date <= new TimeSpan(23, 59, 59)) return;

                var section = report.Sections.First(x => x.Type == SectionType.DayColumns);
                // GetDaysAverage works over the whole loaded data, including the extra day; the
                // chart below limits the range to whole dates.
                var usemeasurements = Library.GetDaysAverage(measurements, section.Measurements.First());

                //create Columns for each day for each device
                var chart = new ColumnChart(800, 400);
                // The averaged data is read under Measurement.leq24h, with whole dates as the
                // range and true as the last argument, unlike the hourly chart.
                var acChart = chart.Create(report.Devices, usemeasurements, Measurement.leq24h, report.StartTime.Date, report.EndTime.Date, true);
                var acImg = ReportingHelpers.PdfImage(acChart, ImageFormat.Bmp);
                acImg.ScaleToFit(GetContentRect(doc).Width, GetContentRect(doc).Height);
                AddSection(doc, "Days", acImg);

                acChart.Dispose();
            }
        }

        /// <summary>
        /// Adds one line chart of the first measurement type listed in the section, for all devices
        /// across StartTime–EndTime, with the report's lower and upper limits given to the chart.
        /// </summary>
        private void AddLineChartSection(Document doc, PeriodicReport report, List<DeviceMeasurements> measurements)
        {
            if (report.Sections.Exists(x => x.Type == SectionType.LineChart))
            {
                var section = report.Sections.First(x => x.Type == SectionType.LineChart);

                //create linechart for entire time period
                var linechart = new LineChart(800, 400, report.LowerLimit, report.UpperLimit);
                var linechartbmp = linechart.Create(report.Devices, measurements, section.Measurements.First(), report.StartTime, report.EndTime);

                var linechartimg = ReportingHelpers.PdfImage(linechartbmp, ImageFormat.Bmp);
                linechartimg.ScaleToFit(GetContentRect(doc).Width, GetContentRect(doc).Height);

                // The subtitle shows the measurement's TypeDescription in brackets.
                AddSection(doc, "Chart [" + section.Measurements.First().TypeDescription() + "]", linechartimg);

                linechartbmp.Dispose();
            }
        }

        /// <summary>
        /// Returns a rectangle holding only a size, worked out again from the current margins on
        /// every call. For example, A4 (595 by 842 points) with 36-point margins and the extra 80
        /// at the top gives 523 wide by 690 high.
        /// </summary>
        private Rectangle GetContentRect(Document doc)
        {
            var maxwidth = doc.PageSize.Width - doc.RightMargin - doc.LeftMargin;
            var maxheight = doc.PageSize.Height - doc.TopMargin - doc.BottomMargin;
            return new Rectangle(maxwidth, maxheight);
        }

        /// <summary>
        /// Puts a subtitle row and the image in a full-width one-column table. With KeepTogether
        /// set and SplitRows false, the title and image go onto a new page together when they do
        /// not fit in the space left.
        /// </summary>
        private void AddSection(Document doc, string subtitle, iTextSharp.text.Image image)
        {
            var tmp = new PdfPTable(1);
            var divider = new iTextSharp.text.pdf.draw.LineSeparator(2f, 100f, BaseColor.Black, 0, 0);
            var divider2 = new iTextSharp.text.pdf.draw.LineSeparator(2f, 100f, BaseColor.Gray, 0, 0);
            tmp.WidthPercentage = 100;

            // The title row uses 16-point text. Its rules come from cell borders: 2 points on top,
            // and a grey 2-point rule below.
            var cell1 = new PdfPCell(new Paragraph(new Chunk(subtitle, new Font(_titleFont, 16f))))
            {
                BorderWidth = 0,
                BorderWidthTop = 2,
                BorderWidthBottom = 2,
                BorderColorBottom = BaseColor.Gray,
                PaddingTop = 15,
                PaddingBottom = 15
            };

            // The image row has no borders and 12 points of padding below, which spaces it from
            // the next section.
            var cell = new PdfPCell(image)
            {
                PaddingTop = 5,
                PaddingBottom = 12,
                BorderWidth = 0
            };
            tmp.AddCell(cell1);
            tmp.AddCell(cell);
            tmp.KeepTogether = true;
            tmp.SplitRows = false;
            doc.Add(tmp);
        }

        /// <summary>
        /// Same layout as the image overload, but with a nested table as content. The daily chart
        /// section uses it so a chart and its averages table stay together.
        /// </summary>
        private void AddSection(Document doc, string subtitle, PdfPTable content)
        {
            var tmp = new PdfPTable(1);
            var divider = new iTextSharp.text.pdf.draw.LineSeparator(2f, 100f, BaseColor.Black, 0, 0);
            var divider2 = new iTextSharp.text.pdf.draw.LineSeparator(2f, 100f, BaseColor.Gray, 0, 0);
            tmp.WidthPercentage = 100;

            var cell1 = new PdfPCell(new Paragraph(new Chunk(subtitle, new Font(_titleFont, 16f))))
            {
                BorderWidth = 0,
                BorderWidthTop = 2,
                BorderWidthBottom = 2,
                BorderColorBottom = BaseColor.Gray,
                PaddingTop = 15,
                PaddingBottom = 15
            };

            var cell = new PdfPCell(content)
            {
                PaddingTop = 5,
                PaddingBottom = 12,
                BorderWidth = 0
            };
            tmp.AddCell(cell1);
            tmp.AddCell(cell);
            tmp.KeepTogether = true;
            tmp.SplitRows = false;
            doc.Add(tmp);
        }

        /// <summary>
        /// Loads a TrueType file from the system Fonts folder with the CP1252 code page and does
        /// not embed it. The PDF therefore relies on the viewer having a matching font, and
        /// characters outside that code page cannot be shown.
        /// </summary>
        private void CreateFonts()
        {
            string winDir = Environment.GetFolderPath(Environment.SpecialFolder.Fonts);
            _titleFont = BaseFont.CreateFont(winDir + @"\arial.ttf", BaseFont.CP1252, BaseFont.NOT_EMBEDDED);
        }

        /// <summary>
        /// Builds the three-column header passed to PageEvents. The first row holds the title and
        /// the start date, followed by label/value rows for location (report.Title) and the report
        /// period. Each label takes one column and each value spans two, so each added row fills
        /// three columns.
        /// </summary>
        private PdfPTable CreateReportHeader(string docTitle, PeriodicReport report)
        {
            // Shared bottom padding. The title row adds 3 points to it.
            var standardpadding = 8;

            var cell1 = new PdfPCell(new Phrase(docTitle, new Font(_titleFont, 18f)))
            {
                BorderWidth = 0,
                BorderWidthBottom = 2,
                PaddingTop = 15,
                Colspan = 1,
                PaddingBottom = standardpadding + 3,
                VerticalAlignment = Element.ALIGN_BOTTOM
            };
            // Shows only the start date. The full range is printed in the report period row.
            var cell2 = new PdfPCell(new Phrase("Date: " + report.StartTime.ToString("yyyy-MM-dd"), new Font(_titleFont, 14f)))
            {
                BorderWidth = 0,
                BorderWidthBottom = 2,
                HorizontalAlignment = Element.ALIGN_RIGHT,
                Colspan = 2,
                PaddingBottom = standardpadding + 3,
                VerticalAlignment = Element.ALIGN_BOTTOM
            };
            var cell3 = new PdfPCell(new Phrase("Location: ", new Font(_titleFont, 14f)))
            {
                BorderWidth = 0,
                BorderWidthBottom = 1,
                BorderWidthRight = 1,
                Colspan = 1,
                PaddingBottom = standardpadding
            };
            var cell4 = new PdfPCell(new Phrase(report.Title, new Font(_titleFont, 14f)))
            {
                BorderWidth = 0,
                BorderWidthBottom = 1,
                Colspan = 2,
                PaddingBottom = standardpadding
            };
            var cell5 = new PdfPCell(new Phrase("Report period: ", new Font(_titleFont, 14f)))
            {
                BorderWidth = 0,
                BorderWidthBottom = 1,
                BorderWidthRight = 1,
                Colspan = 1,
                PaddingBottom = standardpadding
            };
            var cell6 = new PdfPCell(new Phrase(report.StartTime.ToString("yyyy-MM-dd HH:mm:ss") + " to " + report.EndTime.ToString("yyyy-MM-dd HH:mm:ss"), new Font(_titleFont, 14f)))
            {
                BorderWidth = 0,
                BorderWidthBottom = 1,
                Colspan = 2,
                PaddingBottom = standardpadding
            };
            var cell7 = new PdfPCell(new Phrase("Noise limits: ", new Font(_titleFont, 14f)))
            {
                BorderWidth = 0,
                BorderWidthBottom = 1,
                BorderWidthRight = 1,
                Colspan = 1,
                PaddingBottom = standardpadding
            };


            // The three columns share the table width equally by default, so each label gets a
            // third and each value two thirds.
            var headerTable = new PdfPTable(3)
            {
                WidthPercentage = 100
            };
            headerTable.AddCell(cell1);
            headerTable.AddCell(cell2);
            headerTable.AddCell(cell3);
            headerTable.AddCell(cell4);
            headerTable.AddCell(cell5);
            headerTable.AddCell(cell6);
            return headerTable;
        }

        /// <summary>
        /// Draws a legend strip on a white bitmap at 600 dpi, left to right: four colour boxes
        /// labelled 0 to lower, lower to upper, above upper, and no measurements. The caller owns
        /// the returned bitmap and has to dispose it.
        /// </summary>
        private Bitmap CreateNoiseLimits(int width, int height, float lower, float upper)
        {
            Color ngreen = Color.FromArgb(114, 172, 72);
            Color nyellow = Color.FromArgb(254, 217, 102);
            Color nred = Color.FromArgb(182, 5, 5);
            Color noDataColor = Color.FromArgb(186, 221, 225);

            Bitmap icon = new Bitmap(width, height);
            icon.SetResolution(600, 600);
            icon.MakeTransparent(Color.White);
            Graphics gfx = Graphics.FromImage(icon);
            ReportingHelpers.Clear(gfx, Color.White);
            gfx.SmoothingMode = SmoothingMode.HighQuality;
            gfx.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;


            System.Drawing.Font smallfont = new System.Drawing.Font("Arial", ReportingHelpers.FontWorldSize(10), GraphicsUnit.World);
            var xpos = 0;
            var boxheight = 15;
            // Each box is a square whose side is the height of a capital T, centred on y = 15
            // where the labels are drawn. For example, a T height of 10 places the boxes from y 10
            // to 20.
            var boxwidth = ReportingHelpers.TextHeight(gfx, "T", smallfont);
            var boxypos = boxheight - (boxwidth / 2);
            var space = 20;

            ReportingHelpers.ClearRectangle(gfx, new RectangleF(xpos, boxypos, boxwidth, boxwidth), ngreen);
            xpos += boxwidth;
            // xpos moves past the box, then past the label width returned by AddText plus 20 of
            // spacing, so each entry starts where the last one ended. The {0:0} format rounds
            // limits to whole dB, so 54.6 shows as 55.
            xpos = xpos + space + ReportingHelpers.AddText(gfx, new Point(xpos, boxheight), string.Format("0-{0:0} dB", lower), smallfont, Color.Black);

            ReportingHelpers.ClearRectangle(gfx, new RectangleF(xpos, boxypos, boxwidth, boxwidth), nyellow);
            xpos += boxwidth;
            xpos = xpos + space + ReportingHelpers.AddText(gfx, new Point(xpos, boxheight), string.Format("{0:0}-{1:0} dB", lower, upper), smallfont, Color.Black);

            ReportingHelpers.ClearRectangle(gfx, new RectangleF(xpos, boxypos, boxwidth, boxwidth), nred);
            xpos += boxwidth;
            xpos = xpos + space + ReportingHelpers.AddText(gfx, new Point(xpos, boxheight), string.Format("above {0:0}", upper), smallfont, Color.Black);

            ReportingHelpers.ClearRectangle(gfx, new RectangleF(xpos, boxypos, boxwidth, boxwidth), noDataColor);
            xpos += boxwidth;
            xpos = xpos + space + ReportingHelpers.AddText(gfx, new Point(xpos, boxheight), "no measurements", smallfont, Color.Black);


            return icon;
        }


        /// <summary>
        /// Builds a three-column table. It shows the lowest and highest mtype values across all
        /// devices, each with the device and date, and a per-device count of values above upper.
        /// Devices with no data in StartTime–EndTime are left out. When none have data, all three
        /// rows read "None found..." and the note below stays empty.
        /// </summary>
        public PdfPTable MinMaxCriticalLevels(PeriodicReport report, List<DeviceMeasurements> measurements, Measurement mtype, float upper)
        {
            //create list of device min, max and critical levels
            var list = new List<DeviceMinMaxCritical>();
            foreach (KnownLibraryDevice device in report.Devices)
            {
                var data = new DeviceMinMaxCritical();
                if (device.MeasPointName != "")
                    data.Name = device.MeasPointName;
                else
                    data.Name = device.Name;

                var m = MeasurementsLoader.GetMeasurements(measurements, device, mtype, report.StartTime, report.EndTime);
                if (m != null && m.Count > 0)
                {
                    // IndexOf finds the first occurrence of the maximum, so when several samples
                    // tie, the first one in stored order provides the date. The Count check above
                    // guarantees that Max has a value to find.
                    var index = m.Yvalues.ToList().IndexOf(m.Yvalues.Max());
                    if (index >= 0)
                    {
                        data.Max = m.Yvalues[index];
                        data.MaxDate = DateTime.FromOADate(m.Xvalues[index]);
                    }

                    index = m.Yvalues.ToList().IndexOf(m.Yvalues.Min());
                    if (index >= 0)
                    {
                        data.Min = m.Yvalues[index];
                        data.MinDate = DateTime.FromOADate(m.Xvalues[index]);
                    }

                    // The comparison is strictly greater than. For example, values 64, 65 and 66
                    // with upper set to 65 give a count of 1.
                    data.CriticalCount = m.Yvalues.Count(x => x > upper);

                    list.Add(data);
                }
            }

            // These defaults are what the table shows when no device had data.
            var min = "None found...";
            var max = "None found...";
            var critical = "None found...";
            var color = "";
            //add to table
            if (list.Count > 0)
            {
                // A tie goes to the first device in report.Devices order whose extreme equals the
                // overall extreme.
                var minData = list.First(y => y.Min == list.Min(x => x.Min));
                var maxData = list.First(y => y.Max == list.Max(x => x.Max));
                // Values are printed with one decimal and only the date of the occurrence, not its
                // time.
                min = string.Format("Device {0} at {1}, {2:0.0}", minData.Name, minData.MinDate.ToString("yyyy-MM-dd"), minData.Min);
                max = string.Format("Device {0} at {1}, {2:0.0}", maxData.Name, maxData.MaxDate.ToString("yyyy-MM-dd"), maxData.Max);
                critical = "";
                // One line per device with data, including devices whose count is zero.
                foreach (var data in list)
                {
                    critical += string.Format("{0} times at device {1}\r\n", data.CriticalCount, data.Name);

                }
                color = "\r\n'Critical noise level' indicates that noise levels set for the red indicator for this report has been exceeded";
            }

            var largefont = new Font(_titleFont, 14f);
            var smallfont = new Font(_titleFont, 12f);

            // Each row is a label cell plus a value spanning two columns. Borders on the outer
            // edges are set to zero, so mostly the inner rules show.
            var table = new PdfPTable(3) { WidthPercentage = 100 };


            table.AddCell(new PdfPCell(new Phrase("Lowest noise level: ", largefont))
            {
                BorderWidthLeft = 0,
                BorderWidthTop = 0,
                PaddingBottom = 8f,
                PaddingTop = 12f
            });
            table.AddCell(new PdfPCell(new Phrase(min, largefont))
            {
                BorderWidthTop = 0,
                BorderWidthRight = 0,
                Colspan = 2,
                PaddingBottom = 8f,
                PaddingTop = 12f

            });
            table.AddCell(new PdfPCell(new Phrase("Highest noise level: ", largefont))
            {
                BorderWidthLeft = 0,                
                PaddingBottom = 8f,
                PaddingTop = 8f
            });
            table.AddCell(new PdfPCell(new Phrase(max, largefont))
            {
                BorderWidthRight = 0,
                Colspan = 2,
                PaddingTop = 8f

                        });
            table.AddCell(new PdfPCell(new Phrase("Critical noise levels: ", largefont))
            {
                BorderWidthLeft = 0,
                BorderWidthBottom = 0,
                PaddingBottom = 8f,
                PaddingTop = 8f

            });
            table.AddCell(new PdfPCell(new Phrase(critical, largefont))
            {
                BorderWidthRight = 0,
                BorderWidthBottom = 0,
                Colspan = 2,
                PaddingTop = 8f

            });
            //add red information                                     
            table.AddCell(new PdfPCell(new Phrase("", largefont))
            {
                BorderWidthLeft = 0,
                BorderWidthBottom = 0,
                BorderWidthTop = 0,
                PaddingBottom = 8f,
                PaddingTop = 0f
            });
            table.AddCell(new PdfPCell(new Phrase(color, smallfont))
            {
                BorderWidthRight = 0,
                BorderWidthBottom = 0,
                BorderWidthTop = 0,
                Colspan = 2,
                PaddingTop = 0f


            });
            return table;
        }


        /// <summary>
        /// Builds one device's block as a two-column table. A title row spans both columns, a pie
        /// chart on the left spans two rows, and the right column holds the line chart above the
        /// statistics table. colorIndex is passed by ref to LineChart.Create, so the caller's
        /// counter keeps whatever value the chart leaves in it.
        /// </summary>
        public PdfPTable DeviceAverage(KnownLibraryDevice device,
                                        MeasurementCollection m,
                                        MeasurementCollection lcPeak,
                                        DateTime start,
                                        DateTime end,
                                        float lower,
                                        float upper,
                                        ref int colorIndex)
        {
            string title;
            if (device.MeasPointName != "")
                title = device.MeasPointName;
            else
                title = device.Name;
            var cell1 = new PdfPCell(new Phrase(title, new Font(_titleFont, 14f)))
            {
                Colspan = 2,
                BorderWidth = 0,
                PaddingTop = 10f,
                PaddingBottom = 10f,
                BorderWidthTop = 1,
                BorderColorTop = BaseColor.LightGray
            };

            //piechart
            var piechart = new PieChart(400, 400, lower, upper);
            // The pie chart gets the actual series plus the number of samples that
            // Helpers.ExpectedMeasurementsCount works out for start to end.
            var piechartbmp = new Bitmap(piechart.Generate("", m, Helpers.ExpectedMeasurementsCount(start, end, m)));
            // The true argument scales the image to fit the cell width. The Rowspan of 2 makes the
            // pie sit beside both the line chart and the statistics.
            var cell2 = new PdfPCell(ReportingHelpers.PdfImage(piechartbmp, ImageFormat.Bmp), true)
            {
                Rowspan = 2,
                BorderWidth = 0
            };

            var linechart = new LineChart(400, 200, lower, upper);
            var linechartbmp = linechart.Create(title, "dB(SPL)", m, start, end, ref colorIndex);
            var cell3 = new PdfPCell(ReportingHelpers.PdfImage(linechartbmp, ImageFormat.Bmp), true)
            {
                BorderWidth = 0
            };

            // Both bitmaps are disposed here, after their PDF images are built and before the
            // table is returned.
            linechartbmp.Dispose();
            piechartbmp.Dispose();

            var stats = new StatisticsTable();
            // The statistics use the same title and range, and add the LCpeak series given by the
            // caller.
            var statstable = stats.Create(title, m, lcPeak, start, end);
            statstable.WidthPercentage = 100;
            // The last row keeps its natural height. The cell below aligns the statistics table to
            // its bottom edge.
            statstable.ExtendLastRow = false;
            var cell4 = new PdfPCell { BorderWidth = 0, VerticalAlignment = Element.ALIGN_BOTTOM };

            cell4.AddElement(statstable);

            var table = new PdfPTable(2);
            table.AddCell(cell1);
            table.AddCell(cell2);
            table.AddCell(cell3);
            table.AddCell(cell4);
            table.WidthPercentage = 100;
            table.SpacingBefore = 15f;
            table.KeepTogether = true;
            table.SplitRows = false;

            return table;
        }

        /// <summary>
        /// Builds a three-column table of the span and value of the highest day, evening and night
        /// averages. Cells fill the table row by row, so the AddCell order below decides the
        /// layout, not the cell numbers.
        /// </summary>
        public PdfPTable DeviceHighestAverage(NoiseCalculator.HighestAverage day, NoiseCalculator.HighestAverage evening, NoiseCalculator.HighestAverage night)
        {
            var largefont = new Font(_titleFont, 14f);
            var smallfont = new Font(_titleFont, 12f);

            //add peak averages
            var cell1 = new PdfPCell(new Phrase("Highest Peak Averages", largefont))
            {
                Colspan = 3,
                BorderWidth = 0,
                PaddingTop = 10f,
                PaddingBottom = 10f,
                HorizontalAlignment = Element.ALIGN_CENTER,
                BackgroundColor = BaseColor.LightGray
            };

            var cell2 = new PdfPCell(new Phrase("Interval", smallfont))
            {
                Colspan = 1,
                PaddingTop = 10f,
                PaddingBottom = 10f,
                PaddingLeft = 10f
            };
            var cell3 = new PdfPCell(new Phrase("Time", smallfont))
            {
                Colspan = 1,
                PaddingTop = 10f,
                PaddingBottom = 10f,
                PaddingLeft = 10f
            };
            var cell4 = new PdfPCell(new Phrase("Average", smallfont))
            {
                Colspan = 1,
                PaddingTop = 10f,
                PaddingBottom = 10f,
                PaddingLeft = 10f
            };

            var cell5 = new PdfPCell(new Phrase("Day:", smallfont))
            {
                Colspan = 1,
                PaddingTop = 10f,
                PaddingBottom = 10f,
                PaddingLeft = 10f
            };
            var cell6 = new PdfPCell(new Phrase("Evening:", smallfont))
            {
                Colspan = 1,
                PaddingTop = 10f,
                PaddingBottom = 10f,
                PaddingLeft = 10f
            };
            var cell7 = new PdfPCell(new Phrase("Night:", smallfont))
            {
                Colspan = 1,
                PaddingTop = 10f,
                PaddingBottom = 10f,
                PaddingLeft = 10f
            };

            // Only times of day are printed, so a night window that runs past midnight shows an
            // end earlier than its start.
            var cell8 = new PdfPCell(new Phrase(day.Start.ToString("HH:mm:ss") + " - " + day.End.ToString("HH:mm:ss"), smallfont))
            {
                Colspan = 1,
                PaddingTop = 10f,
                PaddingBottom = 10f,
                PaddingLeft = 10f
            };
            var cell9 = new PdfPCell(new Phrase(evening.Start.ToString("HH:mm:ss") + " - " + evening.End.ToString("HH:mm:ss"), smallfont))
            {
                Colspan = 1,
                PaddingTop = 10f,
                PaddingBottom = 10f,
                PaddingLeft = 10f
            };
            var cell10 = new PdfPCell(new Phrase(night.Start.ToString("HH:mm:ss") + " - " + night.End.ToString("HH:mm:ss"), smallfont))
            {
                Colspan = 1,
                PaddingTop = 10f,
                PaddingBottom = 10f,
                PaddingLeft = 10f
            };

            var cell11 = new PdfPCell(new Phrase(string.Format("{0:0.0} dB", day.Value), smallfont))
            {
                Colspan = 1,
                PaddingTop = 10f,
                PaddingBottom = 10f
            };
            var cell12 = new PdfPCell(new Phrase(string.Format("{0:0.0} dB", evening.Value), smallfont))
            {
                Colspan = 1,
                PaddingTop = 10f,
                PaddingBottom = 10f
            };
            var cell13 = new PdfPCell(new Phrase(string.Format("{0:0.0} dB", night.Value), smallfont))
            {
                Colspan = 1,
                PaddingTop = 10f,
                PaddingBottom = 10f
            };

            // Row order is a title spanning 3 columns, then the Interval/Time/Average header, then
            // Day, Evening and Night, each with label, span and value.
            var table = new PdfPTable(3);
            table.AddCell(cell1);
            table.AddCell(cell2);
            table.AddCell(cell3);
            table.AddCell(cell4);
            table.AddCell(cell5);
            table.AddCell(cell8);
            table.AddCell(cell11);
            table.AddCell(cell6);
            table.AddCell(cell9);
            table.AddCell(cell12);
            table.AddCell(cell7);
            table.AddCell(cell10);
            table.AddCell(cell13);
            // The table takes half the available width and is centred by default. KeepTogether
            // with SplitRows false keeps it from breaking across pages.
            table.WidthPercentage = 50;
            table.SpacingBefore = 15f;
            table.KeepTogether = true;
            table.SplitRows = false;

            return table;
        }

        /// <summary>
        /// Builds a four-column table that sets the highest averages (span and value) beside the
        /// period averages Lden.CalculateLden works out from m for the given starts and penalties.
        /// The "Peak Average" header spans two columns, so it sits over both the span and the value
        /// columns.
        /// </summary>
        public PdfPTable DeviceHighestAverageAndTotal(NoiseCalculator.HighestAverage day, NoiseCalculator.HighestAverage evening, NoiseCalculator.HighestAverage night, MeasurementCollection m, TimeSpan dayStart, TimeSpan eveningStart, TimeSpan nightStart, bool showLden = false, float penaltyEvening = 0, float penaltyNight = 0)
        {

            var largefont = new Font(_titleFont, 14f);
            var smallfont = new Font(_titleFont, 12f);

            //calculate lden
            var lden = Lden.CalculateLden(m, dayStart, eveningStart, nightStart, penaltyEvening, penaltyNight);

            //add peak averages
            var cell1 = new PdfPCell(new Phrase("Averages", largefont))
            {
                Colspan = 4,
                BorderWidth = 0,
                PaddingTop = 10f,
                PaddingBottom = 10f,
                HorizontalAlignment = Element.ALIGN_CENTER,
                BackgroundColor = BaseColor.LightGray
            };

            var cell2 = new PdfPCell(new Phrase("Period", smallfont))
            {
                Colspan = 1,
                PaddingTop = 10f,
                PaddingBottom = 10f,
                PaddingLeft = 10f
            };
            var cell4 = new PdfPCell(new Phrase("Peak Average", smallfont))
            {
                Colspan = 2,
                PaddingTop = 10f,
                PaddingBottom = 10f,
                PaddingLeft = 10f
            };
            var cell5 = new PdfPCell(new Phrase("Period Average", smallfont))
            {
                Colspan = 1,
                PaddingTop = 10f,
                PaddingBottom = 10f,
                PaddingLeft = 10f
            };

            var cell6 = new PdfPCell(new Phrase("Day:", smallfont))
            {
                Colspan = 1,
                PaddingTop = 10f,
                PaddingBottom = 10f,
                PaddingLeft = 10f
            };
            var cell7 = new PdfPCell(new Phrase("Evening:", smallfont))
            {
                Colspan = 1,
                PaddingTop = 10f,
                PaddingBottom = 10f,
                PaddingLeft = 10f
            };
            var cell8 = new PdfPCell(new Phrase("Night:", smallfont))
            {
                Colspan = 1,
                PaddingTop = 10f,
                PaddingBottom = 10f,
                PaddingLeft = 10f
            };

            var cell9 = new PdfPCell(new Phrase(day.Start.ToString("HH:mm:ss") + " - " + day.End.ToString("HH:mm:ss"), smallfont))
            {
                Colspan = 1,
                PaddingTop = 10f,
                PaddingBottom = 10f,
                PaddingLeft = 10f
            };
            var cell10 = new PdfPCell(new Phrase(evening.Start.ToString("HH:mm:ss") + " - " + evening.End.ToString("HH:mm:ss"), smallfont))
            {
                Colspan = 1,
                PaddingTop = 10f,
                PaddingBottom = 10f,
                PaddingLeft = 10f
            };
            var cell11 = new PdfPCell(new Phrase(night.Start.ToString("HH:mm:ss") + " - " + night.End.ToString("HH:mm:ss"), smallfont))
            {
                Colspan = 1,
                PaddingTop = 10f,
                PaddingBottom = 10f,
                PaddingLeft = 10f
            };

            var cell12 = new PdfPCell(new Phrase(string.Format("{0:0.0} dB", day.Value), smallfont))
            {
                Colspan = 1,
                PaddingTop = 10f,
                PaddingBottom = 10f
            };
            var cell13 = new PdfPCell(new Phrase(string.Format("{0:0.0} dB", evening.Value), smallfont))
            {
                Colspan = 1,
                PaddingTop = 10f,
                PaddingBottom = 10f
            };
            var cell14 = new PdfPCell(new Phrase(string.Format("{0:0.0} dB", night.Value), smallfont))
            {
                Colspan = 1,
                PaddingTop = 10f,
                PaddingBottom = 10f
            };

            // Day, evening and night values from the Lden result fill the last column of each
            // period row.
            var cell15 = new PdfPCell(new Phrase(string.Format("{0:0.0} dB", lden.Day), smallfont))
            {
                Colspan = 1,
                PaddingTop = 10f,
                PaddingBottom = 10f
            };
            var cell16 = new PdfPCell(new Phrase(string.Format("{0:0.0} dB", lden.Evening), smallfont))
            {
                Colspan = 1,
                PaddingTop = 10f,
                PaddingBottom = 10f
            };
            var cell17 = new PdfPCell(new Phrase(string.Format("{0:0.0} dB", lden.Night), smallfont))
            {
                Colspan = 1,
                PaddingTop = 10f,
                PaddingBottom = 10f
            };

            // Row order is a title spanning 4 columns, the header row (Period, Peak Average across
            // two columns, Period Average), then Day, Evening and Night. Each period row holds a
            // label, span, peak value and period average, 4 cells in all.
            var table = new PdfPTable(4);
            table.AddCell(cell1);
            table.AddCell(cell2);
            table.AddCell(cell4);
            table.AddCell(cell5);
            table.AddCell(cell6);
            table.AddCell(cell9);
            table.AddCell(cell12);
            table.AddCell(cell15);
            table.AddCell(cell7);
            table.AddCell(cell10);
            table.AddCell(cell13);
            table.AddCell(cell16);
            table.AddCell(cell8);
            table.AddCell(cell11);
            table.AddCell(cell14);
            table.AddCell(cell17);
            // Half width, centred by default, and kept on one page like the other averages tables.
            table.WidthPercentage = 50;
            table.SpacingBefore = 15f;
            table.KeepTogether = true;
            table.SplitRows = false;

            return table;
        }

        /// <summary>
        /// Builds a two-column table of the period averages of m from Lden.CalculateLden, one row
        /// per period. When showLden is true, an extra Lden row is added at the end.
        /// </summary>
        public PdfPTable DeviceAverages(MeasurementCollection m, TimeSpan dayStart, TimeSpan eveningStart, TimeSpan nightStart, bool showLden = false, float penaltyEvening = 0, float penaltyNight = 0)
        {
            var largefont = new Font(_titleFont, 14f);
            var smallfont = new Font(_titleFont, 12f);

            //add peak averages
            var cell1 = new PdfPCell(new Phrase("Period Averages", largefont))
            {
                Colspan = 2,
                BorderWidth = 0,
                PaddingTop = 10f,
                PaddingBottom = 10f,
                HorizontalAlignment = Element.ALIGN_CENTER,
                BackgroundColor = BaseColor.LightGray
            };

            var cell2 = new PdfPCell(new Phrase("Period", smallfont))
            {
                Colspan = 1,
                PaddingTop = 10f,
                PaddingBottom = 10f,
                PaddingLeft = 10f
            };

            var cell4 = new PdfPCell(new Phrase("Average", smallfont))
            {
                Colspan = 1,
                PaddingTop = 10f,
                PaddingBottom = 10f,
                PaddingLeft = 10f
            };

            var cell5 = new PdfPCell(new Phrase("Day:", smallfont))
            {
                Colspan = 1,
                PaddingTop = 10f,
                PaddingBottom = 10f,
                PaddingLeft = 10f
            };
            var cell6 = new PdfPCell(new Phrase("Evening:", smallfont))
            {
                Colspan = 1,
                PaddingTop = 10f,
                PaddingBottom = 10f,
                PaddingLeft = 10f
            };
            var cell7 = new PdfPCell(new Phrase("Night:", smallfont))
            {
                Colspan = 1,
                PaddingTop = 10f,
                PaddingBottom = 10f,
                PaddingLeft = 10f
            };

            // CalculateLden runs once, and its Day, Evening and Night values (plus Lden when
            // shown) fill the value column.
            var lden = Lden.CalculateLden(m, dayStart, eveningStart, nightStart, penaltyEvening, penaltyNight);

            var cell8 = new PdfPCell(new Phrase(string.Format("{0:0.0} dB", lden.Day), smallfont))
            {
                Colspan = 1,
                PaddingTop = 10f,
                PaddingBottom = 10f
            };
            var cell9 = new PdfPCell(new Phrase(string.Format("{0:0.0} dB", lden.Evening), smallfont))
            {
                Colspan = 1,
                PaddingTop = 10f,
                PaddingBottom = 10f
            };
            var cell10 = new PdfPCell(new Phrase(string.Format("{0:0.0} dB", lden.Night), smallfont))
            {
                Colspan = 1,
                PaddingTop = 10f,
                PaddingBottom = 10f
            };

            var table = new PdfPTable(2);
            table.AddCell(cell1);
            table.AddCell(cell2);
            table.AddCell(cell4);
            table.AddCell(cell5);
            table.AddCell(cell8);
            table.AddCell(cell6);
            table.AddCell(cell9);
            table.AddCell(cell7);
            table.AddCell(cell10);

            // The optional row comes after the three fixed rows. The width and keep-together
            // settings below apply whether or not it is added.
            if (showLden)
            {
                var cell12 = new PdfPCell(new Phrase("Lden:", smallfont))
                {
                    Colspan = 1,
                    PaddingTop = 10f,
                    PaddingBottom = 10f,
                    PaddingLeft = 10f
                };
                var cell13 = new PdfPCell(new Phrase(string.Format("{0:0.0} dB", lden.Lden), smallfont))
                {
                    Colspan = 1,
                    PaddingTop = 10f,
                    PaddingBottom = 10f
                };
                table.AddCell(cell12);
                table.AddCell(cell13);
            }

            table.WidthPercentage = 50;
            table.SpacingBefore = 15f;
            table.KeepTogether = true;
            table.SplitRows = false;
            return table;
        }

        #endregion Methods

        
    }
}

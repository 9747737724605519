/*
 * Keeps the program's periodic report configurations in a lazily loaded static list, backed by a
 * BinaryFormatter file in the data directory. Loading first copies the file over from the old
 * program directory if needed. LoadReports then takes in reports from the legacy ReportGenerator
 * store, converts each one whose Id is missing, saves the merged list and deletes the legacy file.
 * Add, update and remove change the cached list and rewrite the whole file each time. Most
 * failures are logged through DebugLog rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElreTec.DebugTools;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using static ElreTec.Model.Common;
using static ElreTec.Model.Library;
using System.Runtime.InteropServices;
using ElreTec.Controller;

namespace ElreTec.Model.Reporting
{
    public static class Common
    {

        #region:[Report configuration]
        //
        // The old location for our Periodic Report settings file
        private static string _reportsFileOldLocation = Model.Common.CommonProgramDir + "periodicreports.bin";       // Replaced with DataDir
        /// <summary>
        /// Both paths are built from Model.Common's directories when this class is first used.
        /// </summary>
        private static string _reportsFile = Model.Common.DataDir + "periodicreports.bin";
        //
        // Cashed list of reports so we don't have to read each time from file
        private static List<PeriodicReport> _periodicReports;
        //
        // Load all report configurations from file
        public static void LoadReports()
        {
            try
            {
                // Reloading from file discards any cached list, so the comparison below runs
                // against what is stored on disk.
                LoadPeriodicReports();
                Model.Common.LoadReports();
                bool converted = false;
                foreach (ReportGenerator report in Model.Common.Reports)
                {
                    // Only legacy reports whose Id is not yet present are converted, and
                    // ConvertToNew keeps that Id, so running LoadReports again adds no duplicates.
                    if (!Reports.Exists(x => x.Id == report.Id))
                    {
                        Reports.Add(ConvertToNew(report));
                        converted = true;
                    }
                }
                // The file is rewritten only when something was added.
                if (converted)
                {
                    // Make sure path exists
                    if (!Directory.Exists(Path.GetDirectoryName(_reportsFile)))
                        Directory.CreateDirectory(Path.GetDirectoryName(_reportsFile));
                    using (Stream stream = File.Open(_reportsFile, FileMode.Create))
                    {
                        var bformatter = new BinaryFormatter();
                        bformatter.Serialize(stream, _periodicReports);
                    }
                }
                // The legacy file is deleted even when nothing was converted; if saving threw, the
                // catch skips this delete, so the legacy data remains for the next run.
                File.Delete(Model.Common.ReportsFile);
            }
            catch (Exception ex)
            {
                DebugLog.Log(ex.Message);
            }
        }

        /// <summary>
        /// Maps a legacy ReportGenerator to a PeriodicReport with one DeviceSummary section;
        /// YellowStart becomes LowerLimit, RedStart becomes UpperLimit and Name becomes Title.
        /// </summary>
        public static PeriodicReport ConvertToNew(ReportGenerator r)
        {
            PeriodicReport newreport = new PeriodicReport();
            newreport.Devices = new List<Model.Library.KnownLibraryDevice>();
            foreach (KnownDevice dev in r.Devices)
            {
                // Legacy devices are matched to library devices by both Name and ConnectedOnUsb; a
                // device with no match is dropped without notice.
                if (LibraryDevices.Exists(x => x.Name == dev.Name && x.ConnectedOnUsb == dev.ConnectedOnUsb))
                {
                    // With duplicate library entries only the first match is used.
                    KnownLibraryDevice d = LibraryDevices.First(x => x.Name == dev.Name && x.ConnectedOnUsb == dev.ConnectedOnUsb);
                    if(d != null)
                        newreport.Devices.Add(d);
                }
            }
            newreport.Emails = r.EmailRecipients;
            newreport.EndTime = r.MeasurementsTo;
            newreport.StartTime = r.MeasurementsFrom;
            // StartTime and EndTime keep the full timestamps, while MeasurementsFrom and
            // MeasurementsTo keep only the time of day of the same values.
            newreport.MeasurementsFrom = r.MeasurementsFrom.TimeOfDay;
            newreport.MeasurementsTo = r.MeasurementsTo.TimeOfDay;
            // The cast goes by underlying number, so it relies on both enums numbering their
            // members the same way.
            newreport.GenerateInterval = (PeriodicReport.Interval)r.GenerateInterval;
            newreport.GenerateTime = r.GenerateTime;
            newreport.Id = r.Id;
            newreport.LowerLimit = r.YellowStart;
            newreport.UpperLimit = r.RedStart;
            newreport.Title = r.Name;
            TimeSpan duration = newreport.EndTime - newreport.StartTime;
            ReportSection defaultSection = new ReportSection()
            {
                Measurements = new List<Model.Common.Measurement>()
                    { Model.Common.Measurement.laeq1s },
                Type = SectionType.DeviceSummary
            };
            // Over 24 h gives leq60min, over 1 h up to 24 h gives leq1min, otherwise laeq1s stays;
            // 08:00 to 20:00 on the same day is 12 h, so leq1min, and exactly 24 h also gives
            // leq1min.
            if (duration.TotalHours > 24)
            {
                defaultSection.Measurements = new List<Model.Common.Measurement>() { Model.Common.Measurement.leq60min };
            }
            else if (duration.TotalHours > 1)
            {
                defaultSection.Measurements = new List<Model.Common.Measurement>() { Model.Common.Measurement.leq1min };
            }
            newreport.Sections = new List<ReportSection>() { defaultSection };
            newreport.Filename = newreport.Title + ".pdf";
            // The report is written as Title.pdf in CommonGeneratedReportsDir.
            newreport.Path = CommonGeneratedReportsDir;
            return newreport;
        }


        public static List<PeriodicReport> Reports
        {
            get
            {
                // The first read loads from file; after that the cached list is returned and the
                // methods below change it in place.
                if (_periodicReports == null)
                {
                    LoadPeriodicReports();
                }
                return _periodicReports;
            }
        }



        // Load all report configurations from file
        private static void LoadPeriodicReports()
        {
            try
            {
                // Move the report file if it doesn't exist at new location
                if (File.Exists(_reportsFileOldLocation) && !File.Exists(_reportsFile))      // Only check for the old location once
                {
                    // The old file is copied, not moved, and stays where it was.
                    File.Copy(_reportsFileOldLocation, _reportsFile, true);
                }
                if (File.Exists(_reportsFile))
                {
                    using (Stream stream = File.Open(_reportsFile, FileMode.Open))
                    {
                        var bformatter = new BinaryFormatter();
                        _periodicReports = (List<PeriodicReport>)bformatter.Deserialize(stream);
                        // Sorted by Title with SemiNumericComparer, so anything saved from this
                        // cache afterwards keeps that order.
                        _periodicReports = _periodicReports.OrderBy(x => x.Title, new SemiNumericComparer())
                            .ToList();
                    }
                }
                else
                {
                    // With no file yet the cache becomes an empty list, not null, so callers can
                    // add to it at once.
                    _periodicReports = new List<PeriodicReport>();
                }
            }
            catch (Exception ex)
            {
                DebugLog.Log(ex.Message);
                // Keep a copy of the unreadable file so a later save does not lose its contents
                try
                {
                    if (File.Exists(_reportsFile))
                        File.Copy(_reportsFile, _reportsFile + ".bak", true);
                }
                catch (Exception copyEx)
                {
                    DebugLog.Log(copyEx.Message);
                }
                // Even if the backup copy fails, the cache is reset to an empty list, so later
                // calls do not hit null.
                _periodicReports = new List<PeriodicReport>();
            }
        }


        // Update a report configuration
        public static void UpdateReport(PeriodicReport k)
        {
            if (_periodicReports == null)
            {
                LoadPeriodicReports();
            }
            // Remove then add saves the file twice, and the report comes out with a new Id from
            // AddReport.
            RemoveReport(k.Id, false);
            AddReport(k, false);
            
        }
        //
        // Add a report configuration
        public static void AddReport(PeriodicReport k)
        {
            AddReport(k, true);
        }
        //
        // Add a report configuration and save the list
        private static void AddReport(PeriodicReport k, bool notify)
        {
            try
            {
                if (_periodicReports == null)
                {
                    LoadPeriodicReports();
                }
                // Any existing entry with the same Id is removed first; only the first match is
                // removed.
                if (_periodicReports.Exists(x => x.Id == k.Id)) {
                    PeriodicReport old = _periodicReports.First(x => x.Id == k.Id);
                    _periodicReports.Remove(old);
                }
                // A fresh Guid replaces whatever Id k had, on the caller's object too, so callers
                // must read k.Id after this call to find the stored report.
                k.Id = Guid.NewGuid();
                _periodicReports.Add(k);

                // Make sure path exists
                if (!Directory.Exists(Path.GetDirectoryName(_reportsFile)))
                    Directory.CreateDirectory(Path.GetDirectoryName(_reportsFile));
                // FileMode.Create truncates any existing file, so the whole list is written each
                // time.
                using (Stream stream = File.Open(_reportsFile, FileMode.Create))
                {
                    var bformatter = new BinaryFormatter();
                    bformatter.Serialize(stream, _periodicReports);
                }

            }
            catch (Exception ex)
            {
                DebugLog.Log(ex.Message);
            }
        }

        // Remove a report by guid
        public static void RemoveReport(Guid guid)
        {
           RemoveReport(guid, true);
        }
        //
        // Remove a report by guid and save the list
        private static void RemoveReport(Guid guid, bool notify)
        {
            // The log line is written before the lookup, so it appears even when no report has
            // that Id.
            DebugLog.Log("Removing " + guid);
            try
            {
                if (_periodicReports == null)
                {
                    LoadPeriodicReports();
                }
                // An unknown Guid removes nothing, but the file is still rewritten below.
                if (_periodicReports.Exists(x => x.Id == guid))
                {
                    PeriodicReport r = _periodicReports.First(x => x.Id == guid);
                    _periodicReports.Remove(r);
                    Console.Write(" | removed");
                }

                // Make sure path exists
                if (!Directory.Exists(Path.GetDirectoryName(_reportsFile)))
                    Directory.CreateDirectory(Path.GetDirectoryName(_reportsFile));
                using (Stream stream = File.Open(_reportsFile, FileMode.Create))
                {
                    var bformatter = new BinaryFormatter();
                    bformatter.Serialize(stream, _periodicReports);
                    Console.Write(" | saved");
                }

            }
            catch (Exception ex)
            {
                DebugLog.Log(ex.Message);
            }
        }




        // Save the current list of periodic reports
        public static void SavePeriodicReports()
        {
            try
            {
                // Writes the cached list as it is, without loading or sorting it first; a failure
                // such as a missing directory is only logged.
                using (Stream stream = File.Open(_reportsFile, FileMode.Create))
                {
                    var bformatter = new BinaryFormatter();
                    bformatter.Serialize(stream, _periodicReports);
                }

            }
            catch (Exception ex)
            {
                DebugLog.Log(ex.Message);
            }
        }
        #endregion

        
    }

    /// <summary>
    /// BinaryFormatter requires [Serializable] because sections are written with the report list;
    /// LimitsDetailed can stay null, as in the section ConvertToNew builds.
    /// </summary>
    [Serializable]
    public class ReportSection
    {
        public List<Model.Common.Measurement> Measurements { get; set; }
        public SectionType Type { get; set; }
        public DailyLimitsDetailed LimitsDetailed { get; set; }

        public ReportSection()
        {

        }
    }

}

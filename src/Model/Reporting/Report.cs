/*
 * Holds the settings of a measurement report: title, lower and upper limits, devices, a time
 * range, sections and an image. A subclass adds a repeat interval, an output location and a
 * recipient list. The constructors fill defaults so every list is non-null and every value usable.
 */
using System;
using System.Collections.Generic;
using static ElreTec.Model.Library;
using System.Drawing;
using System.IO;

namespace ElreTec.Model.Reporting
{
    [Serializable]
    public class Report
    {
        public Report()
        {
            Sections = new List<ReportSection>();
            Devices = new List<KnownLibraryDevice>();

            Title = "Default";
            // The default band is 60 to 80; nothing here checks that LowerLimit stays below
            // UpperLimit.
            LowerLimit = 60;
            UpperLimit = 80;
            // Both ends start at the same moment, so a new report covers an empty range until set.
            StartTime = DateTime.Now;
            EndTime = DateTime.Now;
            CompanyImage = Properties.Resources.AlnoTor_logo;
        }

        public string Title { get; set; }
        public float LowerLimit { get; set; }
        public float UpperLimit { get; set; }
        public List<KnownLibraryDevice> Devices { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public List<ReportSection> Sections { get; set; }
        
        /// <summary>
        /// Currently selected company image
        /// </summary>
        public Image CompanyImage { get; set; }
    }

    [Serializable]
    public class PeriodicReport : Report
    {
        public PeriodicReport()
        {
            GenerateTime = DateTime.Now;
            MeasurementsFrom = DateTime.Now.TimeOfDay;
            MeasurementsTo = DateTime.Now.TimeOfDay;
            Path = Model.Common.CommonProgramDir;
            Filename = "DefaultReport.pdf";
            Emails = new List<string>();
        }
        
        /// <summary>
        /// The constructor leaves Id as Guid.Empty.
        /// </summary>
        public Guid Id { get; set; }

        public Interval GenerateInterval { get; set; }
        public DateTime GenerateTime { get; set; }
        public TimeSpan MeasurementsFrom { get; set; }
        public TimeSpan MeasurementsTo { get; set; }
        public string Filename { get; set; }
        public string Path { get; set; }

        public List<String> Emails { get; set; }

        public string FullPath
        {
            get
            {
                // With the defaults this gives the program directory plus DefaultReport.pdf; a
                // rooted Filename replaces Path entirely.
                return System.IO.Path.Combine(Path, Filename);
            }
        }

        public enum Interval
        {
            Day,
            Week,
        }
    }


}

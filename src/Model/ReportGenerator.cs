/*
 * A serializable settings record for a scheduled report. It holds the name, the daily or weekly
 * interval and generation time, the measurement window, email recipients, an id, the devices
 * covered and two float thresholds, with no behaviour of its own.
 */
using static ElreTec.Model.Common;
using System;
using System.Collections.Generic;

namespace ElreTec.Model
{
    [Serializable]
    public class ReportGenerator 
    {
        public enum Interval { Day, Week };

        public string Name { get; set; }
        public Interval GenerateInterval { get; set; }
        public DateTime GenerateTime { get; set; }
        public DateTime MeasurementsFrom { get; set; }
        public DateTime MeasurementsTo { get; set; }
        public List<string> EmailRecipients { get; set; }
        public Guid Id { get; set; }
        public List<KnownDevice> Devices { get; set; } 
        public float YellowStart { get; set; }
        public float RedStart { get; set; }
    }
}
